// Stand-in for the Unity engine: the project's layers and LayerMask.
namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers, then the project's own (GUI, Court, Character, Ground).
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "GUI", "Court", "Character", "Ground" };

		public int value;

		public static int NameToLayer(string layerName) => System.Array.IndexOf(names, layerName);

		public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] ?? "" : "";

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
			return mask;
		}

		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
}
