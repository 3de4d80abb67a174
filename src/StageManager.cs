/*
 * Holds the score and status of one match and moves the match along through four methods that the
 * GUI calls by name. StartMatch runs only in GameStart, PointGet only in PointGet, PointResultEnd
 * only in Result before the match has ended, and ResultEnd only in Result after it has ended.
 * AddPlayerPoint and AddEnemyPoint enter PointGet, and ReturnWait returns to Play. The end of the
 * match is decided only in PointResultEnd through ClearJudge, never at the moment a point is
 * scored.
 */
using UnityEngine;

/// <summary>
/// 試合の審判と進行役: ターン、得点、コート、キャラクターの調整値を持ち、
/// シーンのフロー(StageFlowBase)を サーブ → 得点 → 得点結果 → 次のサーブ、最後にリザルトと呼ぶ.
/// </summary>
public class StageManager : Singleton<StageManager>
{
	public enum Turn
	{
		Player = 0,
		Enemy = 1,
		NULL,
	}

	public enum PointGetType
	{
		In,
		Out,
		Miss,
	}

	// GameStart: 開始演出中, Play: ラリー中, PointGet: 得点が入り演出中, Result: 得点結果・リザルト表示中, End: 試合終了後.
	public enum Status
	{
		GameStart,
		Play,
		PointGet,
		Result,
		End,
	}

	// 試合の進行
	[SerializeField]
	StageFlowBase flow;
	[SerializeField]
	BlockCollisionManager blockCollisionManager;
	// 勝利に必要な得点
	[SerializeField]
	int pointsToWin = 5;
	[SerializeField]
	bool tutorialFlg;

	// コート (0: プレイヤー, 1: 敵)
	[SerializeField]
	GameObject[] court;
	[SerializeField]
	GameObject trainingCourt;
	public GameObject[] servePoint;
	public GameObject[] playerDefaultPos;
	public GameObject[] enemyDefaultPos;
	public GameObject netDefaultpos;
	// コートの半分の大きさ(x: 横, z: 縦), y は地面の高さ
	public Vector3 courtSize = new Vector3(4.0f, 0.0f, 8.0f);
	// サーブ位置がコートの外に出られる大きさ
	public Vector3 serveSize = new Vector3(1.0f, 0.0f, 2.0f);

	// キャラクターの調整値
	public float gravity = -20.0f;
	public float jumpHeight = 6.0f;
	public float moveRate = 1.0f;
	public float sideMoveSpeed = 1.0f;
	public float frontMoveSpeed = 1.0f;
	public float backMoveSpeed = 0.8f;
	public float decay = 0.8f;
	[SerializeField]
	float maxSpeed = 5.0f;
	[SerializeField]
	float stopAnimeSpeed = 0.5f;
	[SerializeField]
	float fallPointSize = 3.0f;
	public float controlBallRange = 2.5f;
	[SerializeField]
	float blockRange = 1.5f;
	public float destinationWaitingTime = 0.3f;
	public float tossBallHitFrame = 30.0f;
	public float receiveBallHitFrame = 20.0f;

	/// <summary>
	/// The turn stays NULL until one is set. ChangeTurn() on NULL keeps NULL, and the ball count
	/// and block collision then give 0 and null.
	/// </summary>
	Turn mNowTurn = Turn.NULL;
	Status mStatus = Status.GameStart;
	bool mGetPointFlg;
	int mPlayerPoint;
	int mEnemyPoint;
	int mServeCounter;
	int mServeCounterCP;
	/// <summary>
	/// Both flags are written only by ClearJudge.
	/// </summary>
	bool mGameEndFlg;
	bool mGameClearFlg;

	void Start()
	{
		// GeneralGUI などが毎フレーム CurrentCamera を読むので最初に決める.
		Singleton<StageCameraManager>.Instance.ChangeCamera(StageCameraManager.CameraType.PlayerCamera);
		flow.GameInitCommon();
	}

	// 以下の4つは GUI から名前で呼ばれる.

	/// <summary>
	/// 開始演出(Ready/Go)の後、最初のサーブ.
	/// </summary>
	void StartMatch()
	{
		if (mStatus == Status.GameStart)
		{
			flow.ServeStartCommon();
		}
	}

	/// <summary>
	/// 得点演出の後、得点結果を出す.
	/// </summary>
	void PointGet()
	{
		if (mStatus != Status.PointGet)
		{
			return;
		}
		// Both sides are reset before the status becomes Result, so PointResultCommon already sees
		// them reset.
		CharacterSingleton<PlayerManager>.Instance.LarryEndInit();
		CharacterSingleton<EnemyManager>.Instance.LarryEndInit();
		mStatus = Status.Result;
		flow.PointResultCommon();
	}

	/// <summary>
	/// 得点結果の次へ: 試合が終わっていれば結果を記録してリザルト、でなければ次のサーブ.
	/// </summary>
	void PointResultEnd()
	{
		// Once the end flag is set, further calls do nothing, so the match result is recorded only
		// once.
		if (mStatus != Status.Result || mGameEndFlg)
		{
			return;
		}
		// With pointsToWin 5, a 5–3 score sets both clear and end, and 4–5 sets end without clear.
		// A 4–4 score sets neither, and the next serve starts.
		ClearJudge();
		if (mGameEndFlg)
		{
			// The result is stored through GameManager before the flow shows it.
			Singleton<GameManager>.Instance.MatchEnd(mGameClearFlg);
			flow.ResultCheckCommon();
			flow.ResultStartCommon();
		}
		else
		{
			flow.ServeStartCommon();
		}
	}

	/// <summary>
	/// リザルトの後、試合の終了処理.
	/// </summary>
	void ResultEnd()
	{
		if (mStatus == Status.Result && mGameEndFlg)
		{
			mStatus = Status.End;
			flow.ResultEndCommon();
		}
	}

	// サーブ前の待機状態に戻す
	public void ReturnWait()
	{
		mStatus = Status.Play;
		mGetPointFlg = false;
		mServeCounterCP = mServeCounter;
		Singleton<InGameGUIManager>.Instance.pointResultGUI = false;
	}

	public void ClearJudge()
	{
		// The player's score is checked first, so if both sides had reached pointsToWin, the match
		// would count as cleared.
		mGameClearFlg = mPlayerPoint >= pointsToWin;
		mGameEndFlg = mGameClearFlg || mEnemyPoint >= pointsToWin;
	}

	public void ChangeTurn()
	{
		ChangeTurn(OtherTurn(mNowTurn));
	}

	public void ChangeTurn(Turn turn)
	{
		mNowTurn = turn;
	}

	public Turn OtherTurn(Turn turn)
	{
		// NULL has no opposite and maps to itself.
		if (turn == Turn.NULL)
		{
			return Turn.NULL;
		}
		return turn == Turn.Player ? Turn.Enemy : Turn.Player;
	}

	public int GetNowTurnBallCount()
	{
		CharacterSingletonBase manager = TurnManager(mNowTurn);
		// No manager exists for NULL, so the count is 0 outside a turn.
		return manager == null ? 0 : manager.BallTouchCount;
	}

	public GameObject GetNowTurnBlockActionCollision()
	{
		// The enum values 0 and 1 index the block collision array, with Player first.
		return mNowTurn == Turn.NULL ? null : blockCollisionManager.BlockCollision[(int)mNowTurn];
	}

	public void PointTypeSet(PointGetType type)
	{
		// This only logs the kind of point and the current score; the score itself changes in
		// AddPlayerPoint and AddEnemyPoint.
		Debug.Log("Point " + type + " " + mPlayerPoint + " - " + mEnemyPoint);
	}

	public void AddPlayerPoint()
	{
		// Scoring does not end the match; the end is decided in PointResultEnd, after the point
		// result.
		mPlayerPoint++;
		CharacterSingleton<PlayerManager>.Instance.GetPointFlg = true;
		mStatus = Status.PointGet;
	}

	public void AddEnemyPoint()
	{
		mEnemyPoint++;
		CharacterSingleton<EnemyManager>.Instance.GetPointFlg = true;
		mStatus = Status.PointGet;
	}

	public int GetTeamPoint(CharacterSingletonBase manager)
	{
		// Any manager other than the player's, including null, gets the enemy's score.
		return manager == TurnManager(Turn.Player) ? mPlayerPoint : mEnemyPoint;
	}

	CharacterSingletonBase TurnManager(Turn turn)
	{
		if (turn == Turn.Player)
		{
			return CharacterSingleton<PlayerManager>.Instance;
		}
		if (turn == Turn.Enemy)
		{
			return CharacterSingleton<EnemyManager>.Instance;
		}
		return null;
	}

	public GameObject MyCourt(int court_no)
	{
		return court[court_no];
	}

	public GameObject OtherCourt(int court_no)
	{
		// 1 - court_no swaps 0 and 1, so only those two court numbers are valid.
		return court[1 - court_no];
	}

	public GameObject OtherCourt_trainig()
	{
		return trainingCourt;
	}

	public GameObject MyServePoint(int court_no)
	{
		return servePoint[court_no];
	}

	// 位置がコートの中か(コートの大きさは localScale)
	public bool IsInCourt(Vector3 pos, int court_no)
	{
		Transform c = court[court_no].transform;
		// Compares against half the court's scale on x and z, so the edges count as inside and
		// height is ignored. For example, a court at x 0 with scale x 8 accepts x from -4 to 4.
		return Mathf.Abs(pos.x - c.position.x) <= c.localScale.x / 2.0f && Mathf.Abs(pos.z - c.position.z) <= c.localScale.z / 2.0f;
	}

	public Turn NowTurn
	{
		get { return mNowTurn; }
		set { mNowTurn = value; }
	}

	public bool GetPointFlg
	{
		get { return mGetPointFlg; }
		set { mGetPointFlg = value; }
	}

	public int ServeCounter
	{
		get { return mServeCounter; }
		set { mServeCounter = value; }
	}

	// サーブ開始時の ServeCounter (ラリー中に変わらない)
	public int ServeCounterCP
	{
		get { return mServeCounterCP; }
	}

	public bool GameEndFlg { get { return mGameEndFlg; } }
	public bool GameClearFlg { get { return mGameClearFlg; } }
	public Status IsStatus { get { return mStatus; } }
	public bool TutorialFlg { get { return tutorialFlg; } }

	/// <summary>
	/// Squared values let callers compare against squared distances without a square root; maxSpeed
	/// 5 gives 25.
	/// </summary>
	public float MaxSpeedSqr { get { return maxSpeed * maxSpeed; } }
	public float StopAnimeSpeedSqr { get { return stopAnimeSpeed * stopAnimeSpeed; } }
	public float FallPointSizeSqr { get { return fallPointSize * fallPointSize; } }
	public float ControlBallRangeSqr { get { return controlBallRange * controlBallRange; } }
	public float BlockRangeSqr { get { return blockRange * blockRange; } }
}
