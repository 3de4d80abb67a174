/*
 * Fills the profile from GameManager and shows it; its private Close hides the profile again and
 * shows the ranking object it came from. InitShow chooses the rank text by row index: index 0
 * shows 1, and an index past lastIndex, which is the own row, shows playerRank, or - when that is
 * -1.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ランキングで選んだユーザーのプロフィール表示。閉じるとランキングに戻る。
/// </summary>
public class UserInfoGUI : MonoBehaviour
{
	[SerializeField] GameObject leaderBoardObject;	//!< 戻り先のランキング画面
	[SerializeField] Text rankText;
	[SerializeField] Text nameText;
	[SerializeField] Text winsText;

	// index が lastIndex より大きければ自分の枠
	public void InitShow(int index, int lastIndex)
	{
		if(index > lastIndex)
		{
			rankText.text = Singleton<GameManager>.Instance.playerRank == -1 ? "-" : Singleton<GameManager>.Instance.playerRank.ToString();
		}
		else
		{
			rankText.text = (index + 1).ToString();
		}
		// ランキングの枠と同じく名前と勝利数は自分のもの
		nameText.text = Singleton<GameManager>.Instance.IsPlayerName;
		winsText.text = Singleton<GameManager>.Instance.IsWinNumber.ToString();
		this.gameObject.SetActive(true);
	}

	private void Close()
	{
		this.gameObject.SetActive(false);
		leaderBoardObject.SetActive(true);
	}
}
