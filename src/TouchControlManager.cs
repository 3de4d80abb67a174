using UnityEngine;

/// <summary>
/// 画面タッチのスワイプ判定.
/// </summary>
public class TouchControlManager
{
	public enum TYPE_SWIPE
	{
		NOTHING,	// 触れていない
		OK,			// スワイプ中
		UP,			// 指を離した
	}

	private static TouchControlManager mInstance;

	// スワイプを始めた位置.
	private Vector3 mStartPos;

	public static TouchControlManager GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new TouchControlManager();
		}
		return mInstance;
	}

	/// <summary>
	/// Follows the first finger: its touch-down point is the start, and direct is the unit vector
	/// from there to the finger, in the camera's world space. Returns UP on the frame the finger
	/// lifts.
	/// </summary>
	public TYPE_SWIPE Swipe(Camera camera, out Vector3 direct)
	{
		direct = Vector3.zero;
		foreach (Touch touch in Input.touches)
		{
			Vector3 pos = camera.ScreenToWorldPoint(touch.position);
			if (touch.phase == TouchPhase.Began)
			{
				mStartPos = pos;
			}
			direct = (pos - mStartPos).normalized;
			return touch.phase == TouchPhase.Ended ? TYPE_SWIPE.UP : TYPE_SWIPE.OK;
		}
		return TYPE_SWIPE.NOTHING;
	}
}
