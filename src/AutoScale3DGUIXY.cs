/*
 * Does the same once-at-Start resolution scaling as AutoScale3DGUI, except that x and y scale each
 * take their own ratio in every mode. When ZScaleFlag is set, z position and z scale are left
 * untouched. The min/max part of the mode only affects z.
 */
using UnityEngine;

public class AutoScale3DGUIXY : MonoBehaviour
{	
	public enum ScalingMode
	{
		UseMin,
		UseMax,
		UseMin3D,
		UseMax3D,
	}
	
	public enum PositionScalingMode
	{
		Global,
		Local,
	}
	
	[SerializeField]
	private tk2dCamera viewCamera;
	[SerializeField]
	private ScalingMode scalingMode = ScalingMode.UseMin;
	[SerializeField]
	private PositionScalingMode positionScalingMode = PositionScalingMode.Global;
	[SerializeField]
	private bool ZScaleFlag;	

	private void Start()
	{
		// With no camera assigned, an object named GUICamera holding a tk2dCamera must exist;
		// otherwise GetComponent is called on null and throws.
		if(viewCamera == null)
		{
			GameObject guiCameraObj = GameObject.Find("GUICamera");
			viewCamera = guiCameraObj.GetComponent<tk2dCamera>();
		}
		Vector2 scale;
		scale.x = viewCamera.TargetResolution.x / viewCamera.NativeResolution.x;
		scale.y = viewCamera.TargetResolution.y / viewCamera.NativeResolution.y;
		Vector3 position;
		if(positionScalingMode == PositionScalingMode.Global)
		{
			position = transform.position;
		}
		else
		{
			position = transform.localPosition;
		}
		position.x *= scale.x;
		position.y *= scale.y;
		// With ZScaleFlag set, the z factor is 1 in every mode; otherwise the 3D modes use the x
		// ratio and the others a fixed 1.125.
		if(scalingMode == ScalingMode.UseMin3D || scalingMode == ScalingMode.UseMax3D)
		{
			position.z *= ZScaleFlag ? 1f : scale.x;
		}
		else
		{
			position.z *= ZScaleFlag ? 1f : 1.125f;
		}
		if(positionScalingMode == PositionScalingMode.Global)
		{
			transform.position = position;
		}
		else
		{
			transform.localPosition = position;
		}
		
		Vector2 temporaryScale;
		float z;
		if(scalingMode == ScalingMode.UseMin || scalingMode == ScalingMode.UseMin3D)
		{
			temporaryScale = scale;
			z = ZScaleFlag ? 1f : 1.125f;
		}
		else
		{
			temporaryScale = scale;
			z = ZScaleFlag ? 1f : 1.333333f;
		}
		if(scalingMode == ScalingMode.UseMin3D)
		{
			z = ZScaleFlag ? 1f : Mathf.Min(scale.x, scale.y);
		}
		else if(scalingMode == ScalingMode.UseMax3D)
		{
			z = ZScaleFlag ? 1f : Mathf.Max(scale.x, scale.y);
		}
		Vector3 resultScale = transform.localScale;
		// Example: scale (2, 1.6875) turns localScale (1, 1, 1) into (2, 1.6875, z), so unlike
		// AutoScale3DGUI the object can stretch unevenly.
		transform.localScale = new Vector3(resultScale.x * temporaryScale.x, resultScale.y * temporaryScale.y, resultScale.z * z);  
	}
}
