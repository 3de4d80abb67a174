/*
 * Each frame turns the object to face the target camera with its up matching the camera's up,
 * optionally placing it first just beyond the camera's near clip plane.
 */
using UnityEngine;

public class CameraBillboard : MonoBehaviour {

	[SerializeField]
	private float offset = 0.001f;

	[SerializeField]
	private bool positionInFrontOfCamera;

	private Camera mTargetCamera;

	public Camera TargetCamera
	{
		// The camera given to the setter, or the main camera while none is given.
		get { return mTargetCamera != null ? mTargetCamera : Camera.main; }
		set { mTargetCamera = value; }
	}

	void Update()
	{
		Vector3 forward = TargetCamera.transform.forward;
		forward.Normalize();
		if(positionInFrontOfCamera) {
			// Example: a near plane of 0.3 and an offset of 0.001 put the object 0.301 units
			// ahead, just past the clip distance.
			transform.position = TargetCamera.transform.position + forward * (TargetCamera.nearClipPlane + offset);
		}
		transform.LookAt(transform.position + TargetCamera.transform.rotation * Vector3.back, TargetCamera.transform.rotation * Vector3.up);
	}
}
