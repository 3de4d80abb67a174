/*
 * Scales an object once at Start by the ratio of a tk2dCamera's target resolution to its native
 * resolution. Position x and y each take their own ratio. The mode picks the smaller or larger
 * ratio for a uniform x/y scale and decides how z is handled. Results multiply the current values,
 * so applying them again compounds.
 */
using UnityEngine;

public class AutoScale3DGUI : MonoBehaviour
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

	private void Start()
	{
		if(viewCamera == null)
		{
			GameObject guiCameraObj = GameObject.Find("GUICamera");
			viewCamera = guiCameraObj.GetComponent<tk2dCamera>();
		}
		Vector2 scale;
		// Example: a target of 1920x1080 over a native 960x640 gives scale (2, 1.6875).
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
		if(scalingMode == ScalingMode.UseMin3D || scalingMode == ScalingMode.UseMax3D)
		{
			position.z *= scale.x;
		}
		else
		{
			position.z *= 1.125f;
		}
		if(positionScalingMode == PositionScalingMode.Global)
		{
			transform.position = position;
		}
		else
		{
			transform.localPosition = position;
		}
		
		float temporaryScale;
		float z;
		// With scale (2, 1.6875), UseMin gives 1.6875 and UseMax gives 2 for both x and y, so the
		// object keeps its proportions.
		if(scalingMode == ScalingMode.UseMin || scalingMode == ScalingMode.UseMin3D)
		{
			temporaryScale = Mathf.Min(scale.x, scale.y);
			z = 1.125f;
		}
		else
		{
			temporaryScale = Mathf.Max(scale.x, scale.y);
			z = 1.333333f;
		}
		// The 3D modes replace the fixed z factor with the same min or max ratio, so z scales
		// along with x and y.
		if(scalingMode == ScalingMode.UseMin3D)
		{
			z = Mathf.Min(scale.x, scale.y);
		}
		else if(scalingMode == ScalingMode.UseMax3D)
		{
			z = Mathf.Max(scale.x, scale.y);
		}
		Vector3 resultScale = transform.localScale;
		transform.localScale = new Vector3(resultScale.x * temporaryScale, resultScale.y * temporaryScale, resultScale.z * z);  
	}
}
