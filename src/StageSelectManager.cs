/*
 * Switches between the stage select screens. Each Open method first hides every screen through
 * CloseAll and then shows one, and the two start methods set the training mode in GameManager
 * before loading BaseGameMain. Most methods are private and called by button messages; tournament
 * buttons come in through the pressed event hooked in Start.
 */
using UnityEngine;

/// <summary>
/// ステージ選択シーンの画面遷移。どのボタンがどの画面を開くか、試合・練習の開始。
/// </summary>
public class StageSelectManager : MonoBehaviour
{
	// 制限の種類（CourseInfo.limitNum の読み方）。GameLimitNumbers が時間かストローク数で表示する
	public enum LimitType
	{
		Time,
		Stroke,
	}

	// クリア条件の種類（値はデータベースから）
	public enum ClearType
	{
	}

	// コースの分類（値はコード内で設定）
	public enum ClassType
	{
	}

	[SerializeField] GameObject topMenu;						//!< モード選択画面
	[SerializeField] SelectBase tournamentSelect;				//!< 大会選択
	[SerializeField] StageSelectBase tournamentMatch;			//!< 試合の説明
	[SerializeField] StageSelectBase teamEdit;					//!< チーム編成
	[SerializeField] StageSelectBase trainingSelect;			//!< 練習選択
	[SerializeField] StageSelectBase leaderBoard;				//!< ランキング
	[SerializeField] GameObject optionMenu;						//!< 設定（音量・名前）
	[SerializeField] tk2dButton[] tournamentButtons;			//!< 大会ボタン（名前の最後の数字がページ内の番号）

	void Start()
	{
		for(int i = 0; i < tournamentButtons.Length; i++)
		{
			// The tournament buttons carry no message, so this event is their only handler.
			tournamentButtons[i].ButtonPressedEvent += PushTournamentButton;
		}
	}

	// 全画面を閉じてから一つ開く
	void CloseAll()
	{
		// StageSelectBase screens are hidden through Close and the rest with SetActive;
		// tournamentSelect is a SelectBase, so it is toggled directly.
		topMenu.SetActive(false);
		tournamentSelect.gameObject.SetActive(false);
		tournamentMatch.Close();
		teamEdit.Close();
		trainingSelect.Close();
		leaderBoard.Close();
		optionMenu.SetActive(false);
	}

	void OpenTop()
	{
		CloseAll();
		topMenu.SetActive(true);
	}

	void OpenTournamentSelect()
	{
		CloseAll();
		tournamentSelect.gameObject.SetActive(true);
	}

	void PushTournamentButton(tk2dButton source)
	{
		CloseAll();
		// The button name, such as Page1Tournament2, becomes pushButtonName in TournamentMatch.
		tournamentMatch.Open(source.name);
	}

	void OpenTeamEdit()
	{
		CloseAll();
		teamEdit.Open();
	}

	void OpenTrainingSelect()
	{
		CloseAll();
		trainingSelect.Open();
	}

	// 練習するキャラクターを入れ替える
	void ChangeTrainingPlayer()
	{
		Singleton<GameManager>.Instance.TrainingPlayer = !Singleton<GameManager>.Instance.TrainingPlayer;
		// Reopening reruns OpenProces, so the screen then shows the other character.
		trainingSelect.Open();
	}

	void OpenLeaderBoard()
	{
		CloseAll();
		leaderBoard.Open();
	}

	void OpenOption()
	{
		CloseAll();
		optionMenu.SetActive(true);
	}

	// 設定を閉じるときに音量・名前を保存する
	void CloseOption()
	{
		Singleton<GameManager>.Instance.Save();
		OpenTop();
	}

	// 大会の試合開始（StageNo は TournamentMatch が設定済み）
	void StartMatch()
	{
		Singleton<GameManager>.Instance.TrainingNum = TrainingNumType.TrainingOff;
		Singleton<GameManager>.Instance.LoadNextScene("BaseGameMain");
	}

	// サーブ練習の開始。練習するキャラクターを先頭にする（終了時と保存時に元へ戻される）
	void StartTraining()
	{
		Singleton<GameManager>.Instance.TrainingNum = TrainingNumType.TrainingServe;
		if(Singleton<GameManager>.Instance.TrainingPlayer)
		{
			int[] chara = Singleton<GameManager>.Instance.IsUseCharaNum;
			// With two characters {3, 7}, this gives {7, 3}, putting the training character first.
			Common.Swap(ref chara[0], ref chara[1]);
		}
		Singleton<GameManager>.Instance.LoadNextScene("BaseGameMain");
	}
}
