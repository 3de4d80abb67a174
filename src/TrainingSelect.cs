/*
 * Shows one character for training: its portrait, field name plate, three stat gauges and
 * description text. OpenProces picks slot 0 or 1 of GameManager.IsUseCharaNum depending on
 * TrainingPlayer. It uses that character number as the row into the ParametersInfo resource. Each
 * of attack, speed and defence gets a base bar, a bar that adds the IsPowerUpCharacter bonus, and
 * a total out of 100. Here windowObject and canvasObject are single objects rather than arrays.
 */
using UnityEngine;

public class TrainingSelect : StageSelectBase {

	protected override void OpenProces()
    {
		int SlotOffset;
		// SlotOffset shifts the slot read from IsUseCharaNum, so TrainingPlayer selects the second
		// chosen character.
		if(Singleton<GameManager>.Instance.TrainingPlayer)
		{
			SlotOffset = 1;
		}
		else
		{
			SlotOffset = 0;
		}
		//---Player
		mParametersExcelData = Resources.Load<ParametersInfoExcelData>( "ParametersInfo" );
		ParametersInfoExcelData.ParametersInfo ParameterCharacter = new ParametersInfoExcelData.ParametersInfo();
		tk2dSprite sprite;
		// The suffix is fixed, so the plate looked up is always the _jp one, e.g.
		// field_name_ply_04_jp for character 4.
		string CharaNameSufix = "_jp";
		GameObject[] CharaParameter = new GameObject[3];
		// The loop runs once. WindowNum is always 0, so the slot is SlotOffset.
		for(int WindowNum = 0; WindowNum < 1; WindowNum++)
		{
			// The slot is 0 or 1, so IsUseCharaNum needs two entries when TrainingPlayer is set,
			// and the character number must be a valid row.
			ParameterCharacter.CopyData( mParametersExcelData.ParmetersDataArry[Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum+SlotOffset]] );
			sprite = (tk2dSprite)windowObject.transform.Find("Chara").gameObject.GetComponent("tk2dSprite");
			sprite.spriteId = sprite.GetSpriteIdByName("charaimage_"+Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum+SlotOffset].ToString("D2"));
			sprite = (tk2dSprite)windowObject.transform.Find("Name").gameObject.GetComponent("tk2dSprite");
			sprite.spriteId = sprite.GetSpriteIdByName("field_name_ply_"+Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum+SlotOffset].ToString("D2")+CharaNameSufix);
			CharaParameter[0] = canvasObject.transform.Find("Attack_Num").gameObject;
			CharaParameter[1] = canvasObject.transform.Find("Speed_Num").gameObject;
			CharaParameter[2] = canvasObject.transform.Find("Defence_Num").gameObject;
			// Attack Gage
			GameObject MeterObject = windowObject.transform.Find("Attack").transform.Find("Gage").gameObject;
			MeterObject.transform.Find("Meter0"+0).transform.localScale = new Vector3(MAX_SIZE*((ParameterCharacter._Attack*10)/100), 1, 1);
			// Meter01 adds IsPowerUpCharacter[stat, character] before scaling, so with a positive
			// bonus it is longer than Meter00 by the bonus share of MAX_SIZE; first index 0 is
			// attack, 1 speed, 2 defence.
			MeterObject.transform.Find("Meter0"+1).transform.localScale = new Vector3(MAX_SIZE*((Singleton<GameManager>.Instance.IsPowerUpCharacter[0, Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum+SlotOffset]] + ParameterCharacter._Attack*10)/100), 1, 1);
			// A base attack of 6 with a bonus of 15 shows 75/100.
			CharaParameter[0].GetComponent<UnityEngine.UI.Text>().text= (Singleton<GameManager>.Instance.IsPowerUpCharacter[0, Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum+SlotOffset]] + (int)(ParameterCharacter._Attack*10)).ToString(  ) + "/100";
			// Speed Gage
			MeterObject = windowObject.transform.Find("Speed").transform.Find("Gage").gameObject;
			MeterObject.transform.Find("Meter0"+0).transform.localScale = new Vector3(MAX_SIZE*((ParameterCharacter._Speed*10)/100), 1, 1);
			MeterObject.transform.Find("Meter0"+1).transform.localScale = new Vector3(MAX_SIZE*((Singleton<GameManager>.Instance.IsPowerUpCharacter[1, Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum+SlotOffset]] + ParameterCharacter._Speed*10)/100), 1, 1);
			CharaParameter[1].GetComponent<UnityEngine.UI.Text>().text= (Singleton<GameManager>.Instance.IsPowerUpCharacter[1, Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum+SlotOffset]] + (int)(ParameterCharacter._Speed*10)).ToString(  ) + "/100";
			// Defence Gage
			MeterObject = windowObject.transform.Find("Defence").transform.Find("Gage").gameObject;
			MeterObject.transform.Find("Meter0"+0).transform.localScale = new Vector3(MAX_SIZE*((ParameterCharacter._Defence*10)/100), 1, 1);
			MeterObject.transform.Find("Meter0"+1).transform.localScale = new Vector3(MAX_SIZE*((Singleton<GameManager>.Instance.IsPowerUpCharacter[2, Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum+SlotOffset]] + ParameterCharacter._Defence*10)/100), 1, 1);
			CharaParameter[2].GetComponent<UnityEngine.UI.Text>().text= (Singleton<GameManager>.Instance.IsPowerUpCharacter[2, Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum+SlotOffset]] + (int)(ParameterCharacter._Defence*10)).ToString(  ) + "/100";
			// The description text is chosen by the same character number as the stats.
			canvasObject.transform.Find("Chara_Text").GetComponent<AutoTextSetter>().LoadText( Singleton<GameManager>.Instance.IsUseCharaNum[WindowNum+SlotOffset], 2, true);
		}
    }
	private static ParametersInfoExcelData mParametersExcelData = null;
	private const float MAX_SIZE = 43f;
	/// <summary>
	/// Needs children Chara, Name, and Attack, Speed and Defence, each with Gage/Meter00 and
	/// Meter01; a missing one makes Find return null and the next access throw.
	/// </summary>
	[SerializeField] protected GameObject windowObject;
	[SerializeField] protected GameObject canvasObject;
    // Use this for initialization
    void Start () {
	}
    
    // Update is called once per frame
    void Update () {
		
	}
}
