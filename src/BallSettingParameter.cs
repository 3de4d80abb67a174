/*
 * Holds the ball tuning values as a ScriptableObject asset. It has fixed distances and heights,
 * plus ShakeRateTable with one ShakeRateInfo per timing colour, each pairing a speed rate with
 * min–max ranges; it contains no logic.
 */
using UnityEngine;

/// <summary>
/// 最小値と最大値.
/// </summary>
[System.Serializable]
public struct RangeParameter
{
	public float Min;
	public float Max;
}

/// <summary>
/// ボール用パラメーターのアセットデータ.
/// </summary>
public class BallSettingParameter : ScriptableObject
{
	// タイミングの色ごとのブレ (SubControllerGUI.COLOR_STATE の順)
	[System.Serializable]
	public class ShakeRateInfo
	{
		public float BallSpeedRate;
		public RangeParameter NetClashRate;
		public RangeParameter ShotShakeRate;
		public RangeParameter CortOutRate;
	}

	public float Attack_FallPointCorrectionHeight;
	public float CortOutDistance;
	public float NetClashZPos;
	public float ShakeRate;
	public ShakeRateInfo[] ShakeRateTable;
}
