/*
 * Holds animation settings as a ScriptableObject asset: two arrays whose entries follow the order
 * of their CharacterAnimation enums, plus two movement thresholds for the sand effect.
 */
using UnityEngine;

/// <summary>
/// アニメーションの再生速度の設定データ.
/// </summary>
public class AnimationSettingParameter : ScriptableObject
{
	// CharacterAnimation.AnimationState の順
	public CharacterAnimation.AnimeInfo[] CharacterAnimeInfo;
	// CharacterAnimation.AnimationParameterStatus の順
	public CharacterAnimation.AnimeParameterInfo[] CharacterParameterInfo;
	// 砂エフェクトを出す移動量と止める移動量
	public float MonitoringMoveRate;
	public float MonitoringStopRate;
}
