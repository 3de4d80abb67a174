// Stand-in for the Unity engine: the project's layers and LayerMask.
namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers, then the project's own (GUI, Court, Character, Ground).
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "GUI", "Court", "Character", "Ground" };

		public static int NameToLayer(string layerName) => System.Array.IndexOf(names, layerName);
	}

	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
}
