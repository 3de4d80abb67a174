/*
 * A ScriptableObject asset holding two groups of GUI tuning values: one for the swiped ball's
 * motion and one for the timing gauge's end delay. It has no logic.
 */
using UnityEngine;

/// <summary>
/// GUI設定用パラメータクラス.
/// </summary>
public class GUISettingParameter : ScriptableObject
{
	[System.Serializable]
	public class SubControlParameter
	{
		// スワイプ後のボールの移動と縮小の速さ
		public float BallSwapSpeed;
		public float BallSwapScaleSpeed;
	}

	[System.Serializable]
	public class TimingGaugeParameter
	{
		// ボールがゲージを抜けてから消えるまでの秒数
		public float EndWaitTime;
	}

	public SubControlParameter SubControlParame;
	public TimingGaugeParameter TimingGaugeParame;
}
