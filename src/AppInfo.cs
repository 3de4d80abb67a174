using UnityEngine;

/// <summary>
/// Screen scale against the GUI camera's native resolution; a 1920 x 1280 screen on a 960 x 640
/// camera gives 2 on both axes.
/// </summary>
public class AppInfo : Singleton<AppInfo>
{
	public Vector2 ResolutionScale
	{
		get
		{
			// The GUI camera's target resolution is the screen.
			return Utility.GetScreenResolutionScale();
		}
	}

	public float ResolutionScaleMin
	{
		get
		{
			Vector2 scale = ResolutionScale;
			return Mathf.Min(scale.x, scale.y);
		}
	}
}
