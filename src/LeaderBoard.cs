/*
 * Fills a ranking screen of up to 100 prebuilt frames when it opens, and passes profile-button
 * presses on to a user info screen. On the first open, OpenProces caches each consecutive Frame_NN
 * under parentObject plus the player's own frame, and subscribes PushProfileButton to their
 * buttons. Each open writes rank, name, wins and win rate from GameManager into the cached frames
 * and blanks rows past UserList. PushProfileButton maps the pressed button back to its list index,
 * then hides this screen and calls UserInfoGUI.InitShow.
 */
using UnityEngine;
using System.Collections.Generic;


//!< ランキング表示処理
public class LeaderBoard : StageSelectBase
{
	[SerializeField] GameObject parentObject;					//!< ランキング画面親オブジェクト
	[SerializeField] GameObject myParentObject;					//!< 自分のランキング画面親オブジェクト
	[SerializeField] GameObject transferObject;					//!< ユーザー情報表示処理オブジェクト

	/// <summary>
	/// Set once the frame and button lists are built, so later opens neither add to them nor
	/// subscribe again.
	/// </summary>
	private bool fastStep;

	/// <summary>
	/// Caps the frame search; two-digit padding gives names Frame_00 through Frame_99.
	/// </summary>
	private const int ListNum = 100;															//!< 表示数
	private List<GameObject> rankObject = new List<GameObject>();								//!< 各ユーザーのフレーム
	private List<tk2dButton> profileButton = new List<tk2dButton>();							//!< 各ユーザーのプロフィールボタン



	void Start()
	{
	}

	
	//!< Update is called once per frame
	void Update ()
	{
	}

	protected override void OpenProces()
	{

		// スクロールバーを一番上に持っていく
		Vector3 listPosition = parentObject.GetComponent<RectTransform>().localPosition;
		listPosition.y = 0f;
		parentObject.GetComponent<RectTransform>().localPosition = listPosition;


		//!< 表示するユーザーの枠を探して配列にたなごころ
		for(int i = 0; i < LeaderBoard.ListNum; i++)
		{
			// 存在すれば
			if(parentObject.transform.Find("Frame_" + i.ToString().PadLeft(2, '0')))
			{
				// ※一回押すと元あった場所から次ランキング番号にズレるので、必要な要素のみ初回起動時に格納しておく
				if(!fastStep)
				{
					rankObject.Add(parentObject.transform.Find("Frame_" + i.ToString().PadLeft(2, '0')).gameObject);
					// Buttons are added in the same iteration as frames, so profileButton[i]
					// matches rankObject[i] while frames run unbroken from Frame_00.
					profileButton.Add(rankObject[i].transform.Find("Button_profile").GetComponent<tk2dButton>());
					profileButton[i].ButtonPressedEvent += PushProfileButton;
				}
			}
			else
			{
				// 自分の枠も入る
				if(!fastStep)
				{
					// The player's frame goes after the last ranked frame, but its button is not
					// put in profileButton, so pressing it matches nothing in PushProfileButton.
					rankObject.Add(myParentObject);
					rankObject[i].transform.Find("Button_profile").GetComponent<tk2dButton>().ButtonPressedEvent += PushProfileButton;
				}
				fastStep = true;
				break;
			}

			//!< 表示するユーザーがあれば表示、無ければ表示しない
			if(i < Singleton<GameManager>.Instance.UserList.Count)
			{
				profileButton[i].gameObject.SetActive(true);
				rankObject[i].transform.Find("RankNum").GetComponent<UnityEngine.UI.Text>().text = (i+1).ToString();					// ランキング
				rankObject[i].transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = Singleton<GameManager>.Instance.UserList[i];		// 名前
				rankObject[i].transform.Find("Wins").GetComponent<UnityEngine.UI.Text>().text = Singleton<GameManager>.Instance.IsWinNumber.ToString();			// 勝利数
				float winRate = 0;
				// Win rate stays 0 unless both counts are nonzero; for example 3 wins in 12
				// matches gives 25, shown as 25.00.
				if(Singleton<GameManager>.Instance.IsWinNumber != 0 && Singleton<GameManager>.Instance.IsMatchNumber != 0)
					winRate = ((float)Singleton<GameManager>.Instance.IsWinNumber / (float)Singleton<GameManager>.Instance.IsMatchNumber * 100f);				//!< 勝率
				rankObject[i].transform.Find("WinRate").GetComponent<UnityEngine.UI.Text>().text = winRate.ToString("f2");					// 勝率
			}
			else
			{
				// Frames beyond the user count stay in the list but show as blank rows with no
				// profile button.
				profileButton[i].gameObject.SetActive(false);
				rankObject[i].transform.Find("RankNum").GetComponent<UnityEngine.UI.Text>().text = string.Empty;					// ランキング
				rankObject[i].transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = string.Empty;						// 名前
				rankObject[i].transform.Find("Wins").GetComponent<UnityEngine.UI.Text>().text = string.Empty;						// 勝利数
				rankObject[i].transform.Find("WinRate").GetComponent<UnityEngine.UI.Text>().text = string.Empty;					// 勝率
			}
		}

		//!< 自分自身の要素を加える
		myParentObject.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = Singleton<GameManager>.Instance.IsPlayerName;					// 名前
		// A rank of -1 is shown as a dash.
		myParentObject.transform.Find("RankNum").GetComponent<UnityEngine.UI.Text>().text = Singleton<GameManager>.Instance.playerRank == -1 ? "-" : Singleton<GameManager>.Instance.playerRank.ToString();		// ランキング
		myParentObject.transform.Find("Wins").GetComponent<UnityEngine.UI.Text>().text = Singleton<GameManager>.Instance.IsWinNumber.ToString();			// 勝利数
		float myWinRate = 0;
		if(Singleton<GameManager>.Instance.IsWinNumber != 0 && Singleton<GameManager>.Instance.IsMatchNumber != 0)
			myWinRate = ((float)Singleton<GameManager>.Instance.IsWinNumber / (float)Singleton<GameManager>.Instance.IsMatchNumber * 100f);				//!< 勝率
		myParentObject.transform.Find("WinRate").GetComponent<UnityEngine.UI.Text>().text = myWinRate.ToString("f2");					// 勝率

		this.gameObject.SetActive(true);
	}

	void PushProfileButton(tk2dButton source)
	{
		// 押されたオブジェクトがリストの何番目か調べる
		int buttonIndex = 0;
		// The button's position in the list is its index. If no match is found, buttonIndex ends up equal
		// to Count.
		for(int i = 0; i < profileButton.Count; i++)
		{
			if(profileButton[i] == source)
				break;
			buttonIndex++;
		}

		// SE再生
		Singleton<SoundManager>.Instance.PlaySE("SE_Decide");
		this.gameObject.SetActive(false);
		// With 10 ranked frames, pressing the player's own button passes 10 and 9, while a ranked
		// row passes its zero-based index and 9.
		transferObject.GetComponent<UserInfoGUI>().InitShow(buttonIndex, profileButton.Count - 1);
	}

}
