using UnityEngine;

/// <summary>
/// 敵用パラメーターのアセットデータ.
/// </summary>
public class EnemySettingParameter : ScriptableObject
{
	// ネットからの前衛の位置
	public float DefaultZPos;
	// カーブをかける確率(%)
	public int CurvesRate;
}
