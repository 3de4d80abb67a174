// Stand-in for the Unity engine: Time (frames of 1/60 s, scaled by timeScale).
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>1/60 s times timeScale a frame; the fixed step (1/60 s) inside FixedUpdate and physics.</summary>
		public static float deltaTime { get { return Engine.inFixed ? Engine.FixedStep : Engine.FixedStep * timeScale; } }
		public static float unscaledDeltaTime { get { return Engine.FixedStep; } }
		public static float time { get { return (float)Engine.time; } }
		public static float timeScale { get; set; } = 1f;
	}
}
