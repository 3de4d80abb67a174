/*
 * Fills a two-window team screen with each chosen character's portrait, name plate and three stat
 * gauges. For windows 0 and 1, OpenProces reads the character number from
 * GameManager.IsUseCharaNum and copies that character's row from the ParametersInfo resource. It
 * then draws attack, speed and defence from that row. Each stat gets a Meter00 bar from the base
 * value alone and a Meter01 bar that also adds the matching IsPowerUpCharacter bonus, with the
 * total written as text out of 100.
 */
using UnityEngine;

public class TeamEdit : StageSelectBase
{
	protected override void OpenProces()
	{
		tk2dSprite sprite;
		string CharaNameSufix = "_jp";
		GameObject[] CharaParameter = new GameObject[3];
		//---Player
		mParametersExcelData = Resources.Load<ParametersInfoExcelData>( "ParametersInfo" );
		// One instance is reused for both windows and refilled by CopyData at the start of each
		// pass.
		ParametersInfoExcelData.ParametersInfo ParameterCharacter = new ParametersInfoExcelData.ParametersInfo();
		for(int WindowNum = 0; WindowNum < 2; WindowNum++)
		{
			// The character number doubles as the row index into ParmetersDataArry, so a number
			// outside the array's range throws here.
			ParameterCharacter.CopyData( mParametersExcelData.ParmetersDataArry[Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum]] );
			sprite = (tk2dSprite)windowObject[WindowNum].transform.Find("Chara").gameObject.GetComponent("tk2dSprite");
			// Sprite names append the character number as two digits, so character 3 looks up
			// charaimage_03.
			sprite.spriteId = sprite.GetSpriteIdByName("charaimage_"+Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum].ToString("D2"));
			sprite = (tk2dSprite)windowObject[WindowNum].transform.Find("Name").gameObject.GetComponent("tk2dSprite");
			sprite.spriteId = sprite.GetSpriteIdByName("button_change_name_"+Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum].ToString("D2")+CharaNameSufix);
			CharaParameter[0] = canvasObject[WindowNum].transform.Find("Attack_Num").gameObject;
			CharaParameter[1] = canvasObject[WindowNum].transform.Find("Speed_Num").gameObject;
			CharaParameter[2] = canvasObject[WindowNum].transform.Find("Defence_Num").gameObject;
			// Attack Gage
			GameObject MeterObject = windowObject[WindowNum].transform.Find("Attack").transform.Find("Gage").gameObject;
			// Base bar: the stat times ten is taken as a share of 100 and scaled by MAX_SIZE.
			MeterObject.transform.Find("Meter0"+0).transform.localScale = new Vector3(MAX_SIZE*((ParameterCharacter._Attack*10)/100), 1, 1);
			MeterObject.transform.Find("Meter0"+1).transform.localScale = new Vector3(MAX_SIZE*((Singleton<GameManager>.Instance.IsPowerUpCharacter[0, Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum]] + ParameterCharacter._Attack*10)/100), 1, 1);
			// The first index of IsPowerUpCharacter selects the stat (0 attack, 1 speed, 2 defence
			// here) and the second the character; a base attack of 5 with a bonus of 20 shows
			// 70/100.
			CharaParameter[0].GetComponent<UnityEngine.UI.Text>().text= (Singleton<GameManager>.Instance.IsPowerUpCharacter[0, Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum]] + (int)(ParameterCharacter._Attack*10)).ToString(  ) + "/100";
			// Speed Gage
			MeterObject = windowObject[WindowNum].transform.Find("Speed").transform.Find("Gage").gameObject;
			MeterObject.transform.Find("Meter0"+0).transform.localScale = new Vector3(MAX_SIZE*((ParameterCharacter._Speed*10)/100), 1, 1);
			MeterObject.transform.Find("Meter0"+1).transform.localScale = new Vector3(MAX_SIZE*((Singleton<GameManager>.Instance.IsPowerUpCharacter[1, Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum]] + ParameterCharacter._Speed*10)/100), 1, 1);
			CharaParameter[1].GetComponent<UnityEngine.UI.Text>().text= (Singleton<GameManager>.Instance.IsPowerUpCharacter[1, Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum]] + (int)(ParameterCharacter._Speed*10)).ToString(  ) + "/100";
			// Defence Gage
			MeterObject = windowObject[WindowNum].transform.Find("Defence").transform.Find("Gage").gameObject;
			MeterObject.transform.Find("Meter0"+0).transform.localScale = new Vector3(MAX_SIZE*((ParameterCharacter._Defence*10)/100), 1, 1);
			MeterObject.transform.Find("Meter0"+1).transform.localScale = new Vector3(MAX_SIZE*((Singleton<GameManager>.Instance.IsPowerUpCharacter[2, Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum]] + ParameterCharacter._Defence*10)/100), 1, 1);
			CharaParameter[2].GetComponent<UnityEngine.UI.Text>().text= (Singleton<GameManager>.Instance.IsPowerUpCharacter[2, Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum]] + (int)(ParameterCharacter._Defence*10)).ToString(  ) + "/100";
		}
	}
	private static ParametersInfoExcelData mParametersExcelData = null;
	private const float MAX_SIZE = 43f;
	/// <summary>
	/// Read with the same WindowNum as canvasObject, so the two arrays must line up. A missing
	/// child path makes Transform.Find return null and the next access throw.
	/// </summary>
	[SerializeField] protected GameObject[] windowObject = new GameObject[2];
	[SerializeField] protected GameObject[] canvasObject = new GameObject[2];
	void Start () {
	
	}

	void Update () {
	
	}
}
