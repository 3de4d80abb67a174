/*
 * Init builds the sprite names from the model number padded to two digits, so 3 gives
 * charaimage_03. It also appends the language string from LanguageManager to the name sprite.
 */
using UnityEngine;

/// <summary>
/// チーム情報の中のキャラクター1人分の表示(顔と名前).
/// </summary>
public class CharactorInfoGUI : MonoBehaviour
{
	[SerializeField]
	private tk2dSprite faceSprite = null;

	[SerializeField]
	private tk2dSprite nameSprite = null;

	// モデル番号のキャラクターを表示する.
	public void Init(int modelNo)
	{
		faceSprite.SetSprite("charaimage_" + modelNo.ToString("D2"));
		nameSprite.SetSprite("button_change_name_" + modelNo.ToString("D2") + Singleton<LanguageManager>.Instance.ReturnLanguageString());
	}
}
