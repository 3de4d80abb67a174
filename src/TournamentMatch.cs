/*
 * Shows one tournament's details: its level number, rank stars, two opponents' portraits and
 * stats, description text and clear mark. OpenProces turns the pressed button into a tournament
 * index, stores it as GameManager.StageNo, and uses it to pick a row from the TournamentInfo
 * resource. The opponents listed in that row select rows from ParametersInfo. Their attack, speed
 * and defence are drawn as base-only gauges with no power-up bonus.
 */
using UnityEngine;

public class TournamentMatch : StageSelectBase {

	protected override void OpenProces()
    {
		//ワールドマップの各ポリゴンの名前から引っ張ってくる
		string _buttonNum = "";
		if(pushButtonName!= string.Empty)
		{
			// Only the last character of the button name is used, so the button's index must be a
			// single digit; a non-digit makes int.Parse below throw.
			_buttonNum = pushButtonName.Substring(pushButtonName.Length - 1);
		}
		else//TOP画面から操作した場合（テストを兼ねて）
		{
			_buttonNum = "0";
		}
		// Four buttons per page: on page 2, a button ending in 3 gives 2 * 4 + 3 = 11.
		mTournamentNum = Singleton<GameManager>.Instance.PageNum * 4 + int.Parse(_buttonNum);
		Singleton<GameManager>.Instance.StageNo = mTournamentNum;

		//----------------------------------------------------
		//大会情報を取ってきてステージ説明とキャラ選択画面を表示する
		mTournamentExcelData = Resources.Load<TournamentInfoExcelData>( "TournamentInfo" );
		TournamentInfoExcelData.TournamentInfo tournamentData = new TournamentInfoExcelData.TournamentInfo();
		// The tournament index is used directly as the row index, so it must be within
		// TournamentDataArry.
		tournamentData.CopyData( mTournamentExcelData.TournamentDataArry[mTournamentNum] );

		//----共通-----
		tk2dSprite sprite;
		Vector3 localPos = Vector3.zero;
		GameObject[] CharaParameter = new GameObject[3];
		// Titleの描画
		sprite = (tk2dSprite)this.transform.Find("Title").gameObject.GetComponent("tk2dSprite");
		sprite.spriteId = sprite.GetSpriteIdByName("menu_titile_pointmatch"+Singleton<LanguageManager>.Instance.ReturnLanguageString());
		//----表示用の描画_試合名
		if(mTournamentNum<9)
		{
			//----大会名
			sprite = (tk2dSprite)windowObject.transform.Find("Level").gameObject.GetComponent("tk2dSprite");
			sprite.spriteId = sprite.GetSpriteIdByName("m_level");
			localPos = windowObject.transform.Find("Level").gameObject.transform.localPosition;
			localPos.x = -196f*Singleton<AppInfo>.Instance.ResolutionScaleMin;
			windowObject.transform.Find("Level").transform.Find("Num00").gameObject.SetActive(true);
			sprite = (tk2dSprite)windowObject.transform.Find("Level").transform.Find("Num00").gameObject.GetComponent("tk2dSprite");
			sprite.spriteId = sprite.GetSpriteIdByName("num_d_"+(mTournamentNum+1));
			windowObject.transform.Find("Level").transform.Find("Num01").gameObject.SetActive(false);
		}
		else
		{
			//----大会名
			sprite = (tk2dSprite)windowObject.transform.Find("Level").gameObject.GetComponent("tk2dSprite");
			sprite.spriteId = sprite.GetSpriteIdByName("m_level");
			localPos = windowObject.transform.Find("Level").gameObject.transform.localPosition;
			localPos.x = -196*Singleton<AppInfo>.Instance.ResolutionScaleMin;
			windowObject.transform.Find("Level").transform.Find("Num00").gameObject.SetActive(true);
			sprite = (tk2dSprite)windowObject.transform.Find("Level").transform.Find("Num00").gameObject.GetComponent("tk2dSprite");
			// Division and remainder bind before the string concatenation, so index 11 shows 12 as
			// num_d_1 in Num00 and num_d_2 in Num01.
			sprite.spriteId = sprite.GetSpriteIdByName("num_d_"+(mTournamentNum+1)/10);
			windowObject.transform.Find("Level").transform.Find("Num01").gameObject.SetActive(true);
			sprite = (tk2dSprite)windowObject.transform.Find("Level").transform.Find("Num01").gameObject.GetComponent("tk2dSprite");
			sprite.spriteId = sprite.GetSpriteIdByName("num_d_"+(mTournamentNum+1)%10);
		}
		//----ランクの描画
		for(int j = 0; j < 5; j++)
		{
			sprite = (tk2dSprite)windowObject.transform.Find("Rank").transform.Find("Icon0"+j).gameObject.GetComponent("tk2dSprite");
			int starStyle = 0;
			// Up to Rank 5, the first Rank icons use style 1 and the rest style 0. Above 5, every
			// icon is at least style 1 and the first Rank % 5 use style 2, so Rank 7 gives
			// 2,2,1,1,1. Rank 10 needs its own test because 10 % 5 is 0, and it makes all five
			// icons style 2.
			if(tournamentData._Rank>5)
			{
				if(tournamentData._Rank%5>j||tournamentData._Rank==10)
				{
					starStyle = 2;
				}
				else
				{
					starStyle = 1;
				}
			}
			else if(tournamentData._Rank>j)
			{
				starStyle = 1;
			}
			else
			{
				starStyle = 0;
			}
			sprite.spriteId = sprite.GetSpriteIdByName("m_rank_srar0"+starStyle);
		}
		//---Player
		mParametersExcelData = Resources.Load<ParametersInfoExcelData>( "ParametersInfo" );
		ParametersInfoExcelData.ParametersInfo ParameterCharacter = new ParametersInfoExcelData.ParametersInfo();
		// Indexed by opponent number, so _Opponent values must stay below its 16 entries.
		int[] CharaNum = {11,10,6,2,3,4,8,1,1,12,5,13,7,0,0,2};

		for(int WindowNum = 0; WindowNum < 2; WindowNum++)
		{
			// When the table entry for the opponent equals StageNo, the row is opponent + 16;
			// otherwise it is opponent + 32. Opponent 2 reads entry 6, so stage 6 uses row 18 and
			// any other stage uses row 34.
			if(CharaNum[tournamentData._Opponent[WindowNum]] == Singleton<GameManager>.Instance.StageNo)
			{
				ParameterCharacter.CopyData( mParametersExcelData.ParmetersDataArry[tournamentData._Opponent[WindowNum]+16] );
			}
			else
			{
				ParameterCharacter.CopyData( mParametersExcelData.ParmetersDataArry[tournamentData._Opponent[WindowNum]+32] );
			}
			sprite = (tk2dSprite)windowObject.transform.Find("Chara0"+WindowNum).gameObject.transform.Find("Chara").GetComponent("tk2dSprite");
			sprite.spriteId = sprite.GetSpriteIdByName("charaimage_"+tournamentData._Opponent[WindowNum].ToString("D2"));
			sprite = (tk2dSprite)windowObject.transform.Find("Chara0"+WindowNum).transform.Find("Name").gameObject.GetComponent("tk2dSprite");
			sprite.spriteId = sprite.GetSpriteIdByName("button_change_name_"+tournamentData._Opponent[WindowNum].ToString("D2")+Singleton<LanguageManager>.Instance.ReturnLanguageString());
			CharaParameter[0] = canvasObject[WindowNum].transform.Find("Attack_Num").gameObject;
			CharaParameter[1] = canvasObject[WindowNum].transform.Find("Speed_Num").gameObject;
			CharaParameter[2] = canvasObject[WindowNum].transform.Find("Defence_Num").gameObject;

			// Attack Gage
			GameObject MeterObject = windowObject.transform.Find("Chara0"+WindowNum+"/Attack").transform.Find("Gage").gameObject;
			MeterObject.transform.Find("Meter0"+0).transform.localScale = new Vector3(MAX_SIZE*((ParameterCharacter._Attack*10)/100), 1, 1);
			// The text is the stat times ten cast to int, with no bonus added, so a stat of 7
			// shows 70/100.
			CharaParameter[0].GetComponent<UnityEngine.UI.Text>().text= (int)(ParameterCharacter._Attack*10) + "/100";
			// Speed Gage
			MeterObject = windowObject.transform.Find("Chara0"+WindowNum+"/Speed").transform.Find("Gage").gameObject;
			MeterObject.transform.Find("Meter0"+0).transform.localScale = new Vector3(MAX_SIZE*((ParameterCharacter._Speed*10)/100), 1, 1);
			CharaParameter[1].GetComponent<UnityEngine.UI.Text>().text= (int)(ParameterCharacter._Speed*10) + "/100";
			// Defence Gage
			MeterObject = windowObject.transform.Find("Chara0"+WindowNum+"/Defence").transform.Find("Gage").gameObject;
			MeterObject.transform.Find("Meter0"+0).transform.localScale = new Vector3(MAX_SIZE*((ParameterCharacter._Defence*10)/100), 1, 1);
			CharaParameter[2].GetComponent<UnityEngine.UI.Text>().text=  (int)(ParameterCharacter._Defence*10) + "/100";
		}
		// 大会タイトルの文章描画
		this.gameObject.transform.Find("Canvas/GameObject/Text").GetComponent<AutoTextSetter>().LoadText( mTournamentNum, 2, false );
		// クリア表示
		if( Singleton<GameManager>.Instance.GetClearData( mTournamentNum ) )
		{
			// Set in both branches so the marker never keeps its state from a previous call.
			windowObject.transform.Find("Clear").gameObject.SetActive(true);
		}
		else
		{
			windowObject.transform.Find("Clear").gameObject.SetActive(false);
		}

    }
	/// <summary>
	/// Static, so it is shared across instances, yet reloaded on every OpenProces call.
	/// </summary>
	private static TournamentInfoExcelData mTournamentExcelData = null;

	private static ParametersInfoExcelData mParametersExcelData;

	private const float MAX_SIZE = 43f;
	private int mTournamentNum;
	[SerializeField] protected GameObject windowObject;
	[SerializeField] protected GameObject[] canvasObject = new GameObject[2];

	private void Start ()
	{
	}

	private void Update ()
	{
	}
}
