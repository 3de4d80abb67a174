/*
 * Scales tk2d sprite hierarchies once to the camera's target-to-native resolution ratio. Only a
 * sprite with no tk2dSprite above it acts. It moves its world position per axis and multiplies its
 * sprite x/y scale by the smaller ratio. It then walks all descendants and applies that same
 * uniform ratio to each one that has both a tk2dSprite and this component, marking each as done so
 * its later Start does nothing.
 */
using UnityEngine;

public class AutoScaleSprite : MonoBehaviour
{	
	[SerializeField]
	private tk2dCamera viewCamera;
	private bool mIsScaling;
	private Vector2 mScale;
	
	public Vector2 Scale
	{
		get{ return mScale; }
	}
	
	private void Start()
	{
		Scaling();
	}
	
	public void Scaling()
	{
		if(mIsScaling)
		{
			return;
		}
	
		tk2dSprite selfSprite = GetComponent<tk2dSprite>();
		if(selfSprite == null)
		{
			return;
		}
		
		// Any tk2dSprite above this one means an ancestor will scale it through SetChildScale, so
		// it returns without marking itself.
		for(Transform parent = transform.parent;
		    parent != null; parent = parent.transform.parent)
		{
			tk2dSprite sprite = parent.gameObject.GetComponent<tk2dSprite>();
			if(sprite != null)
			{
				return;
			}
		}
		
		
		if(viewCamera == null)
		{
			GameObject guiCameraObj = GameObject.Find("GUICamera");
			viewCamera = guiCameraObj.GetComponent<tk2dCamera>();
		}
		Vector2 scale;
		scale.x = viewCamera.TargetResolution.x / viewCamera.NativeResolution.x;
		scale.y = viewCamera.TargetResolution.y / viewCamera.NativeResolution.y;
		
		Vector3 position = selfSprite.transform.position;
		position.x *= scale.x;
		position.y *= scale.y;
		selfSprite.transform.position = position;
		
		Vector3 resultScale = selfSprite.scale;
		float minScale = Mathf.Min(scale.x, scale.y);
		selfSprite.scale = new Vector3(resultScale.x * minScale, resultScale.y * minScale, resultScale.z); 

		mIsScaling = true;
		
		mScale = scale;
		
		for(int i = 0; i < transform.childCount; i++)
		{
			SetChildScale(transform.GetChild(i), minScale);
		}
				
	}
	
	/// <summary>
	/// Children get their local position scaled by the single minimum ratio, not per axis.
	/// Recursion continues through objects lacking the components, so deeper sprites are still
	/// reached.
	/// </summary>
	public void SetChildScale(Transform child, float scale)
	{		
		tk2dSprite childSprite = child.gameObject.GetComponent<tk2dSprite>();
		AutoScaleSprite childScale = child.gameObject.GetComponent<AutoScaleSprite>();
		if(childSprite != null && childScale != null && !childScale.mIsScaling)
		{
			Vector3 position = child.transform.localPosition;
			position.x *= scale;
			position.y *= scale;
			child.transform.localPosition = position;
			
			Vector3 resultScale = childSprite.scale;
			childSprite.scale = new Vector3(resultScale.x * scale, resultScale.y * scale, resultScale.z); 
			
			childScale.mIsScaling = true;
			childScale.mScale = new Vector2(scale, scale);
		}
		for(int i = 0; i < child.transform.childCount; i++)
		{
			SetChildScale(child.GetChild(i), scale);
		}
	}
}
