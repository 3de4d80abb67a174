/*
 * Works like AutoScaleSprite but runs in Awake and also resizes a BoxCollider on the same objects
 * so the hit area follows the sprite. The topmost sprite with this component scales itself. It
 * then pushes the smaller resolution ratio down to descendants that carry both a tk2dSprite and
 * this component, flagging them so they skip their own pass.
 */
using UnityEngine;

public class AutoScaleSpriteButton : MonoBehaviour
{	
	[SerializeField]
	private tk2dCamera viewCamera;
	private bool mIsScaling;
	private Vector2 mScale;
	
	public Vector2 Scale
	{
		get{ return mScale; }
	}
	
	private void Awake()
	{
		Scaling();
	}
	
	public void Scaling()
	{
		if(mIsScaling)
		{
			return;
		}
		
		// The collider is optional, but the sprite is required: without a sprite nothing is
		// scaled.
		tk2dSprite selfSprite = GetComponent<tk2dSprite>();
		BoxCollider bCol = null;
		if(GetComponent<BoxCollider>())
			bCol = GetComponent<BoxCollider>();
		if(selfSprite == null)
		{
			return;
		}
		
		// An ancestor sprite means this object will be scaled through that ancestor's
		// SetChildScale, so it stops here without setting mIsScaling.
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
		// The collider center follows the per-axis position ratios while its size takes the
		// uniform minimum. Example: scale (2, 1.6875) turns center (1, 1, 0) into (2, 1.6875, 0)
		// and size (4, 2, 1) into (6.75, 3.375, 1).
		if(bCol != null){
			Vector3 colPosition = bCol.center;
			colPosition.x *= scale.x;
			colPosition.y *= scale.y;
			bCol.center = colPosition;
			Vector3 colResultScale = bCol.size;
			float colMinScale = Mathf.Min(scale.x, scale.y);
			bCol.size = new Vector3(colResultScale.x * colMinScale, colResultScale.y * colMinScale, colResultScale.z); 
		}
		mIsScaling = true;
		
		mScale = scale;
		
		for(int i = 0; i < transform.childCount; i++)
		{
			SetChildScale(transform.GetChild(i), minScale);
		}
				
	}
	
	public void SetChildScale(Transform child, float scale)
	{		
		tk2dSprite childSprite = child.gameObject.GetComponent<tk2dSprite>();
		AutoScaleSpriteButton childScale = child.gameObject.GetComponent<AutoScaleSpriteButton>();
		BoxCollider childBCol = null;
		if(child.gameObject.GetComponent<BoxCollider>())
			childBCol = child.gameObject.GetComponent<BoxCollider>();
		// For descendants, both the collider center and size use the one uniform ratio, and z is
		// never changed.
		if(childSprite != null && childScale != null && !childScale.mIsScaling)
		{
			Vector3 position = child.transform.localPosition;
			position.x *= scale;
			position.y *= scale;
			child.transform.localPosition = position;
			
			Vector3 resultScale = childSprite.scale;
			childSprite.scale = new Vector3(resultScale.x * scale, resultScale.y * scale, resultScale.z); 
			if(childBCol != null){
				Vector3 childBColPosition = childBCol.center;
				childBColPosition.x *= scale;
				childBColPosition.y *= scale;
				childBCol.center = childBColPosition;
				Vector3 childBColScale = childBCol.size;
				childBCol.size = new Vector3(childBColScale.x * scale, childBColScale.y * scale, childBColScale.z);
			}
			childScale.mIsScaling = true;
			childScale.mScale = new Vector2(scale, scale);
		}
		for(int i = 0; i < child.transform.childCount; i++)
		{
			SetChildScale(child.GetChild(i), scale);
		}
	}
}
