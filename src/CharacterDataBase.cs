/*
 * Holds inspector-assigned data shared by all characters: the animator controller, the player and
 * enemy models, default character settings, animation speed settings and the per-team character
 * managers.
 */
using UnityEngine;

public class CharacterDataBase : Singleton<CharacterDataBase>
{
	[SerializeField]
	public RuntimeAnimatorController animatorController;          // AnimatorController が割り当てられる

	//モデル管理用
	//プレイヤーとエネミーの2つ情報を保存
	[SerializeField]
	public GameObject[] characterModel;

	[SerializeField]
	public CharacterInfoExcelData.CharacterInfo defaultData;	//工業キャラクターの詳細設定データ
	[SerializeField]
	public AnimationSettingParameter animationSettingParameter; //アニメーションの再生速度の設定データ

	[SerializeField]
	public CharacterSingletonBase[] CharacterManager;			//キャラクター配列

}
