using UnityEngine;

/// <summary>
/// 跳ねるアニメーションの共通部分. 時間を進めて見た目に反映し、終わったら指定のメソッドを名前で呼ぶ.
/// </summary>
public class BouncingAnimation : MonoBehaviour
{
	// アニメーションの時間(秒).
	[SerializeField]
	private float animationTime = 0.5f;

	// 終了時に呼ぶオブジェクトとメソッド名(無ければ呼ばない).
	[SerializeField]
	private GameObject callbackTarget = null;
	[SerializeField]
	private string callbackName = null;

	private float mTime;
	private bool mPlaying;

	/// <summary>
	/// Starts from the beginning; the first change shows on the next Update, so a Start of the
	/// same frame still sees the object as it was.
	/// </summary>
	protected void Play()
	{
		mTime = 0f;
		mPlaying = true;
	}

	void Update()
	{
		if (!mPlaying)
		{
			return;
		}
		// Time.deltaTime follows timeScale, so a pause holds the animation.
		mTime += Time.deltaTime;
		float rate = Mathf.Clamp01(mTime / animationTime);
		Apply(rate);
		if (rate >= 1f)
		{
			mPlaying = false;
			if (callbackTarget != null)
			{
				callbackTarget.SendMessage(callbackName);
			}
		}
	}

	// 進み具合(0..1)を見た目に反映する.
	protected virtual void Apply(float rate)
	{
	}

	/// <summary>
	/// Ease-out bounce: 0 at the start, 1 at the end, touching 1 three times on the way as a
	/// dropped ball does.
	/// </summary>
	protected static float Bounce(float t)
	{
		if (t < 1f / 2.75f)
		{
			return 7.5625f * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
