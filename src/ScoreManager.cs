/// <summary>
/// サーブ練習の成功数.
/// </summary>
public static class ScoreManager
{
	public static int Success_Num_score;
}

/// <summary>
/// サーブ練習のボール数.
/// </summary>
public static class ScoreManager_ballcount
{
	public static int BallCount_Num_score;
}

/// <summary>
/// サーブ練習のボール数の初期値.
/// </summary>
public static class ScoreManager_ballmaxcount
{
	public static int BallCount_MaxNum_score;
}
