/*
 * Multiplies only the local position, per axis, by Utility.GetResolutionScale when the object
 * wakes, leaving the scale alone.
 */
using UnityEngine;


/*
	ポジションだけオートスケールかけるスクリプト
*/
public class AutoScalePosition : MonoBehaviour  
{	
	private tk2dBaseSprite mSprite;
	private bool mIsScaling;
	private Vector2 mScale;
	
	public Vector2 Scale
	{
		get{ return mScale; }
	}
	
	/// <summary>
	/// Setting this to false lets a later Scaling(false) run again, and that second multiplication
	/// compounds on the already scaled position.
	/// </summary>
	public bool IsScaling
	{
		set{ mIsScaling = value; }
	}
	
	private void Start()
	{
	}
	
	private void Awake()
	{
		Scaling(false);		
	}
	
	public void Scaling(bool isReset)
	{
		if(mIsScaling && !isReset){
			return;
		}
		
		Vector2 scale = Utility.GetResolutionScale();
		
		Vector3 position = transform.localPosition;
		position.x *= scale.x;
		position.y *= scale.y;
		transform.localPosition = position;

		mScale = scale;
		
		mIsScaling = true;		
	}
	
	public void ReScaling()
	{
		Scaling(true);
	}
}
