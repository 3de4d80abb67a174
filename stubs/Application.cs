// Stand-in for the Unity engine: Application, RuntimePlatform, Screen and Debug, set by the host through Engine.
namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
		/// <summary>
		/// Always false in this stub, unlike Unity, which gives true when running inside the
		/// Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
	}

	public static class Screen
	{
		public static int width { get { return Engine.screenWidth; } }
		public static int height { get { return Engine.screenHeight; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Output(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log("Warning: " + (message ?? "Null")); }
		public static void LogError(object message) { Log("Error: " + (message ?? "Null")); }
	}
}
