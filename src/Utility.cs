using UnityEngine;

public static class Utility
{
	/// <summary>
	/// Per-axis screen scale against the GUI camera's native resolution (AppInfo).
	/// </summary>
	public static Vector2 GetResolutionScale()
	{
		return Singleton<AppInfo>.Instance.ResolutionScale;
	}

	/// <summary>
	/// Per-axis target over native resolution of the "GUICamera" tk2dCamera.
	/// </summary>
	public static Vector2 GetScreenResolutionScale()
	{
		tk2dCamera guiCamera = GameObject.Find("GUICamera").GetComponent<tk2dCamera>();
		return new Vector2(guiCamera.TargetResolution.x / guiCamera.NativeResolution.x, guiCamera.TargetResolution.y / guiCamera.NativeResolution.y);
	}

	/// <summary>
	/// Cuts value down to the given number of decimals: ToRoundDown(1.239, 2) = 1.23.
	/// </summary>
	public static double ToRoundDown(double value, int digits)
	{
		double coef = System.Math.Pow(10, digits);
		return System.Math.Floor(value * coef) / coef;
	}

	public static class TrajectoryCalculate
	{
		/// <summary>
		/// Position after time t of a body thrown from start with the given velocity under
		/// gravity times gravityScale.
		/// </summary>
		public static Vector3 Velocity(Vector3 start, Vector3 velocity, Vector3 gravity, float gravityScale, float t)
		{
			return start + velocity * t + gravity * (0.5f * gravityScale * t * t);
		}
	}
}
