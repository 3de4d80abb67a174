/*
 * A ScriptableObject asset of player tuning values. GetActionCenter and GetActionSpeed index their
 * arrays by the ActionTypeBass value, from Serve = 0 to AttackReceive = 4, so both arrays need at
 * least five entries in that order.
 */
using UnityEngine;

/// <summary>
/// プレイヤー用パラメーターのアセットデータ.
/// </summary>
public class PlayerSettingParameter : ScriptableObject
{
	// 行動の種類 (m_ActionCenter / m_ActionSpeed の添え字)
	public enum ActionTypeBass
	{
		Serve,
		Receive,
		Toss,
		Attack,
		AttackReceive,
	}

	// タイミングゲージの GREAT / GOOD の幅(%)
	public TimingGaugeGUI.GageDefaultWidth GreatWidth;
	public TimingGaugeGUI.GageDefaultWidth GoodWidth;
	// スーパースパイクゲージの増える割合(%)
	public RangeParameter SuperSpikeRate;
	// NPC のアタック方向を決める割合
	public float[] AttackDirectionPercentage;
	public float ControlReceiveCollisionHeight;
	// 相手のターン中に前に出る距離
	public float OtherTurn_ForwardPosZ;
	// サーブのトスから打つまでの時間
	public float ServeTimingTime;
	// 行動ごとのゲージ中央までの時間と、ゲージの移動時間
	[SerializeField]
	float[] m_ActionCenter;
	[SerializeField]
	float[] m_ActionSpeed;

	public float GetActionCenter(ActionTypeBass type)
	{
		return m_ActionCenter[(int)type];
	}

	public float GetActionSpeed(ActionTypeBass type)
	{
		return m_ActionSpeed[(int)type];
	}
}
