// Stand-in for the Unity engine: SceneManager.LoadScene runs the scene builder the host registered.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Destroys what DontDestroyOnLoad does not keep, then builds the named scene (at the end of the frame when called during one).</summary>
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
	}
}
