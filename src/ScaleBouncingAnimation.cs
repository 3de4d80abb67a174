/*
 * StartAnimation stores the current scale as the end value, so it must be called while the object
 * is at full size. Apply then multiplies that scale by Bounce(rate).
 */
using UnityEngine;

/// <summary>
/// 大きさ0から跳ねるように元の大きさになるアニメーション.
/// </summary>
public class ScaleBouncingAnimation : BouncingAnimation
{
	private Vector3 mEndScale;

	public void StartAnimation()
	{
		mEndScale = transform.localScale;
		Play();
	}

	protected override void Apply(float rate)
	{
		transform.localScale = mEndScale * Bounce(rate);
	}
}
