/*
 * Keeps a name tag over each of four characters: two from PlayerManager in slots 0 and 1 and two
 * from EnemyManager in slots 2 and 3. Start picks each tag's sprite name and initialises the main
 * GUI's sub-controller. While name display is on, Update moves every tag to its character's
 * on-screen position each frame. SetActiveCharacterName shows or hides all tags and turns that
 * per-frame tracking on or off.
 */
using UnityEngine;

/// <summary>
/// ゲーム中に常に表示しておくGUI.
/// </summary>
public class GeneralGUI : MonoBehaviour
{
	// *******************************
	// private variable.
	// *******************************

	// ネームタグに乗せるために持っておく.
	[SerializeField]
	private tk2dSprite[] nameSprite = null;

	[SerializeField]
	private tk2dSprite serveIcon = null;
	
	[SerializeField]
	private float serveIconoffset = 0.0f;

	// UI用カメラ.
	[SerializeField]
	private Camera GUICamera;

	[SerializeField][Header("ブロック用アイコン")]
	private tk2dSprite blockIcon = null;

	// プレイヤーのネーム表示スプライト.
	static private string mPlayerSpriteName = "field_name_ply_";

	// エネミーのネーム表示スプライト.
	static private string mEnemySpriteName = "field_name_npc_";
	
	// ネーム表示か否か.
	private bool namedisp = false;

	// サーブアイコンのデフォルト位置取得用変数
	private Vector3 mServeanimationDefaultPos;

	[SerializeField]
	private Vector3 playerScale = new Vector3(1, 1, 1);
	[SerializeField]
	private Vector3 enemyScale = new Vector3(0.6f, 0.6f, 1);

	// start method.
	void Start () {
		// ネーム
		SetNameSprite(0, CharacterSingleton<PlayerManager>.Instance.GetCharacter(0));
		// nameSprite needs at least four entries, since slots 0 to 3 are filled by index here and
		// in Update.
		SetNameSprite(1, CharacterSingleton<PlayerManager>.Instance.GetCharacter(1));
		SetNameSprite(2, CharacterSingleton<EnemyManager>.Instance.GetCharacter(0));
		SetNameSprite(3, CharacterSingleton<EnemyManager>.Instance.GetCharacter(1));
		// CPU収集サブコントローラー
		Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().AllInit();
		// Tracking starts only after the sprite names are set and the sub-controller is
		// initialised.
		namedisp = true;
	}

	/// <summary>
	/// 文字表示.
	/// </summary>
	/// <param name="active"></param>
	public void SetActiveCharacterName(bool active)
	{
		// 各スプライト表示処理
		foreach (tk2dSprite sprite in nameSprite)
		{
			// 表示位置の設定.
			sprite.gameObject.SetActive(active);
		}
		
		// ネーム表示状態を保持
		namedisp = active;
	}
	
	// update method	
	void Update () {
		if (namedisp)
		{
			// 表示位置の設定
			SetSpritePosition(0, CharacterSingleton<PlayerManager>.Instance.GetCharacter(0), playerScale);
			SetSpritePosition(1, CharacterSingleton<PlayerManager>.Instance.GetCharacter(1), playerScale);
			SetSpritePosition(2, CharacterSingleton<EnemyManager>.Instance.GetCharacter(0), enemyScale);
			SetSpritePosition(3, CharacterSingleton<EnemyManager>.Instance.GetCharacter(1), enemyScale);
		}
	}

	/// <summary>
	/// スプライトのセット.
	/// </summary>
	private void SetNameSprite(int number, CharacterBase character)
	{
		string characterName;
		// Example: an enemy with ModelNo 7 gives "field_name_npc_07" followed by the language
		// suffix; the D2 format pads the number to two digits.
		if (character.myType == StageManager.Turn.Player)
		{
			// 名前をセット
			characterName = mPlayerSpriteName;
		}
		else
		{
			// 名前をセット
			characterName = mEnemySpriteName;
		}
		// キャラ番号
		characterName += character.ModelNo.ToString("D2");
		// 言語設定
		characterName += Singleton<LanguageManager>.Instance.ReturnLanguageString();

		// スプライトをセット
		nameSprite[number].SetSprite(characterName);
	}

	/// <summary>
	/// 名前の表示位置変更.
	/// </summary>
	/// <param name="character"></param>
	private void SetSpritePosition(int number, CharacterBase character, Vector3 scale)
	{
		// Projects the character's namePoint through the stage camera into screen pixels, then
		// back into the GUI camera's world space, so the tag overlays the 3D character.
		var pos = Singleton<StageCameraManager>.Instance.CurrentCamera.GetComponent<Camera>().WorldToScreenPoint(character.namePoint.position);
		pos = GUICamera.ScreenToWorldPoint(pos);
		if (character.myType == StageManager.Turn.Player)
		{
			// Player and enemy tags get different depths, -2 and -1, so the two groups sit at
			// separate depths wherever they overlap.
			pos.z = -2;
		}
		else
		{
			pos.z = -1;
		}
		nameSprite[number].transform.position = pos;
		nameSprite[number].scale = scale;
	}

	private void SetServeIconPosition(CharacterBase character, Vector3 scale)
	{
	}

	public void SetblockIconPosition(CharacterBase character, Vector3 scale)
	{
	}

	public void BlockIconActive(bool Active)
	{
	}

	public void ChangeBlockIcon(string name)
	{
	}
}
