using UnityEngine;

/// <summary>
/// 1点ごとの結果GUI. 両チームの得点とサーブ権を出し、次へボタンで次のサーブに進む.
/// </summary>
public class PointResultGUI : GUIBase
{
	// チーム情報(0:プレイヤー 1:エネミー).
	[SerializeField]
	private TeamInfoGUI[] teamInfo = null;

	// サーブ練習の情報.
	[SerializeField]
	private TrainingInfoGUI trainingInfo = null;

	// 次へボタン. TeamInfoGUI shows it once the serve icon has settled.
	[SerializeField]
	private GameObject nextButton = null;

	// GUIを開く時の処理.
	public override void OpenStart()
	{
		nextButton.SetActive(false);
		teamInfo[0].Init(CharacterSingleton<PlayerManager>.Instance);
		teamInfo[1].Init(CharacterSingleton<EnemyManager>.Instance);
		if (Singleton<GameManager>.Instance.TrainingNum == TrainingNumType.TrainingServe)
		{
			trainingInfo.Init(CharacterSingleton<PlayerManager>.Instance);
		}
	}
}
