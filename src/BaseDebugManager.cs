/*
 * Serves as the base for debug screens whose immediate-mode GUI controls are laid out in reference
 * coordinates. Each helper moves the rectangle by AppInfo's per-axis resolution scale and sizes it
 * by ResolutionScaleMin before drawing.
 */
using UnityEngine;

public class BaseDebugManager : MonoBehaviour 
{
	protected bool DebugGUIButton(Rect rect, string text)
	{
		Vector2 scale = Singleton<AppInfo>.Instance.ResolutionScale;
		// Example: (100, 50, 200, 40) with scale (2, 1.5) and ResolutionScaleMin 1.5 becomes (200,
		// 75, 300, 60).
		Rect rect2 = rect;
		rect2.x *= scale.x;
		rect2.y *= scale.y;
		float minScale = Singleton<AppInfo>.Instance.ResolutionScaleMin;
		rect2.width *= minScale;
		rect2.height *= minScale;
		return GUI.Button(rect2, text);	
	}
	
	protected void DebugGUIBox(Rect rect, string text)
	{
		Vector2 scale = Singleton<AppInfo>.Instance.ResolutionScale;
		Rect rect2 = rect;
		rect2.x *= scale.x;
		rect2.y *= scale.y;
		float minScale = Singleton<AppInfo>.Instance.ResolutionScaleMin;
		rect2.width *= minScale;
		rect2.height *= minScale;
		GUI.Box(rect2, text);	
	}
	
	protected void DebugGUILabel(Rect rect, string text)
	{
		Vector2 scale = Singleton<AppInfo>.Instance.ResolutionScale;
		Rect rect2 = rect;
		rect2.x *= scale.x;
		rect2.y *= scale.y;
		float minScale = Singleton<AppInfo>.Instance.ResolutionScaleMin;
		rect2.width *= minScale;
		rect2.height *= minScale;
		GUI.Label(rect2, text);	
	}	
}
