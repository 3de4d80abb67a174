/*
 * StartAnimation takes the current local position as the landing point and starts fallHeight ×
 * resolutionScale.y above it, so 400 × 1.5 gives 600 units up. Apply then lerps between the two
 * points by Bounce(rate).
 */
using UnityEngine;

/// <summary>
/// 上から落ちてきて跳ねるアニメーション. 始めた時の位置に着地する.
/// </summary>
public class FallBouncingAnimation : BouncingAnimation
{
	// 落ち始める高さ(基準解像度の単位).
	[SerializeField]
	private float fallHeight = 400f;

	private Vector3 mStartPos;
	private Vector3 mEndPos;

	// 解像度の倍率に合わせた高さから落とす.
	public void StartAnimation(Vector2 resolutionScale)
	{
		mEndPos = transform.localPosition;
		mStartPos = mEndPos + new Vector3(0f, fallHeight * resolutionScale.y, 0f);
		Play();
	}

	protected override void Apply(float rate)
	{
		transform.localPosition = Vector3.Lerp(mStartPos, mEndPos, Bounce(rate));
	}
}
