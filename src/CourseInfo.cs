/*
 * Holds one course's settings as a serializable record: a scene name, limit and clear conditions
 * with their amounts, and per-platform leaderboard IDs, plus a class type and stage number that
 * code fills in.
 */
using UnityEngine;


// 使いまわし注意
[System.Serializable]
public class CourseInfo
{
	// ステージのデータはStageInfoManagerにあるので、そこから呼ぶ
	[SerializeField] public string				sceneName;
	[SerializeField] public StageSelectManager.LimitType	limitType;
	[SerializeField] public float				limitNum;
	[SerializeField] public StageSelectManager.ClearType	clearType;
	[SerializeField] public int					clearNum;
	[SerializeField] public string				leaderBoardID_iPhone;
	[SerializeField] public string				leaderBoardID_android;

	// ↑ DataBaseから渡ってきて設定されるデータ
	// ↓ コード内で設定するデータ
	public StageSelectManager.ClassType			classType;
	public int									stageNo;	// 1.2.3.4.5 の数字。ステージ名の頭も同じ数字
}
