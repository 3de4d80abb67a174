/*
 * Scales a sprite's world position and sprite scale per axis by AppInfo's resolution scale when
 * the object wakes, and records the factor in Scale.
 */
using UnityEngine;


public class AutoScaleBG : MonoBehaviour
{	
	private tk2dBaseSprite mSprite;
	private bool mIsScaling;
	private Vector2 mScale;
	
	public Vector2 Scale
	{
		get{ return mScale; }
	}
	
	private void Awake()
	{
		mSprite = GetComponent<tk2dSprite>();
		
		Scaling(false);		
	}
	
	/// <summary>
	/// mIsScaling makes repeat calls do nothing; passing true multiplies again on top, so a ratio
	/// of 2 applied twice gives 4.
	/// </summary>
	public void Scaling(bool isReset = false)
	{
		if(mIsScaling && !isReset){
			return;
		}
		
		Vector2 scale = Singleton<AppInfo>.Instance.ResolutionScale;
			
		Vector3 position = transform.position;
		position.x *= scale.x;
		position.y *= scale.y;
		transform.position = position;
		
		Vector3 resultScale = mSprite.scale;
		mSprite.scale = new Vector3(resultScale.x * scale.x, resultScale.y * scale.y, resultScale.z); 

		mIsScaling = true;
		
		mScale = scale;	
	}
	
	public void ReScaling()
	{
		Scaling(true);
	}
}
