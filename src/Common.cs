using UnityEngine;

public static class Common
{
	/// <summary>
	/// The save folder with a trailing separator, so a file name can be appended directly.
	/// </summary>
	public static string GetDocumentPath()
	{
		return Application.persistentDataPath + "/";
	}

	public static Vector3 GetTouchPosition()
	{
		return GetTouchPosition(0);
	}

	/// <summary>
	/// Screen position of the given touch; without that many touches (editor) the mouse position.
	/// </summary>
	public static Vector3 GetTouchPosition(int touchIndex)
	{
		if(Input.touchCount > touchIndex)
		{
			return Input.GetTouch(touchIndex).position;
		}
		return Input.mousePosition;
	}

	public static void Swap<T>(ref T a, ref T b)
	{
		T tmp = a;
		a = b;
		b = tmp;
	}

	/// <summary>
	/// The widest horizontal angle (degrees, about the Y axis) between the forward of t and the
	/// direction to any target.
	/// </summary>
	public static float AngleChack(Transform t, Transform[] targets)
	{
		Vector3 forward = t.forward;
		forward.y = 0f;
		float maxAngle = 0f;
		foreach(Transform target in targets)
		{
			Vector3 dir = target.position - t.position;
			dir.y = 0f;
			maxAngle = Mathf.Max(maxAngle, Vector3.Angle(forward, dir));
		}
		return maxAngle;
	}

	/// <summary>
	/// The offset from t to the nearest target.
	/// </summary>
	public static Vector3 MinDistanceChack(Transform t, Transform[] targets)
	{
		Vector3 minDistance = Vector3.zero;
		float minSqr = float.MaxValue;
		foreach(Transform target in targets)
		{
			Vector3 distance = target.position - t.position;
			if(distance.sqrMagnitude < minSqr)
			{
				minSqr = distance.sqrMagnitude;
				minDistance = distance;
			}
		}
		return minDistance;
	}
}
