/*
 * Apply looks up the tk2dSprite on every step and sets only its alpha, lerped between fromAlpha
 * and toAlpha by Bounce(rate), while keeping the RGB. A tk2dSprite must be on the same object.
 */
using UnityEngine;

/// <summary>
/// スプライトの透明度を跳ねるように変えるアニメーション(初期値は消えていく).
/// </summary>
public class SpriteAlphaBouncingAnimation : BouncingAnimation
{
	[SerializeField]
	private float fromAlpha = 1f;
	[SerializeField]
	private float toAlpha = 0f;

	public void StartAnimation()
	{
		Play();
	}

	protected override void Apply(float rate)
	{
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		Color color = sprite.color;
		color.a = Mathf.Lerp(fromAlpha, toAlpha, Bounce(rate));
		sprite.color = color;
	}
}
