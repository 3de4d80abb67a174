using UnityEngine;

/// <summary>
/// スーパースパイクのゲージ. 溜まった割合だけゲージのスプライトを伸ばす.
/// </summary>
public class SuperSpikeGUI : MonoBehaviour
{
	// ゲージのスプライト.
	[SerializeField]
	private tk2dSprite gauge = null;

	// 満タンの時のゲージの横幅(スプライトのscale.x).
	[SerializeField]
	private float fullScale = 1f;

	// 満タンの時に出す表示.
	[SerializeField]
	private GameObject maxSprite = null;

	private bool mMaxFlag;

	// ゲージが満タンか.
	public bool MaxFlag
	{
		get { return mMaxFlag; }
		set { mMaxFlag = value; }
	}

	/// <summary>
	/// Shows the rate (0..1) on the gauge; a full gauge raises MaxFlag.
	/// </summary>
	public float SaveGaugeRate
	{
		set
		{
			Vector3 scale = gauge.scale;
			scale.x = fullScale * value;
			gauge.scale = scale;
			mMaxFlag = value >= 1f;
			maxSprite.SetActive(mMaxFlag);
		}
	}

	// ゲージを空にする.
	public void Init()
	{
		SaveGaugeRate = 0f;
	}
}
