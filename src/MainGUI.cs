using UnityEngine;

/// <summary>
/// 試合中のメインGUI. 操作GUI(コントローラー、スワイプ、タイミングゲージ)をまとめ、得点表示とサーブ表示を行う.
/// 試合の進行はStageManagerに名前で知らせる.
/// </summary>
public class MainGUI : GUIBase
{
	// サーブ練習の演出.
	public enum Animation
	{
		TimeUp,
		Failed,
	}

	// スワイプ用コントローラー.
	[SerializeField]
	private SubControllerGUI subController = null;

	// キャラクター番号ごとのコントローラー.
	[SerializeField]
	private PlayerControllerGUI[] controller = null;

	// タイミングゲージ.
	[SerializeField]
	private TimingGaugeGUI timingGaugeGUI = null;

	// 得点表示(0:プレイヤー 1:エネミー).
	[SerializeField]
	private NumberCounter[] pointCounter = null;

	// 演出のスプライト(Animationの順).
	[SerializeField]
	private SpriteAlphaBouncingAnimation[] animationSprite = null;

	// 試合の進行を知らせる先(StageManagerのオブジェクト).
	[SerializeField]
	private GameObject stageManager = null;

	private bool mPointGet;

	void Start()
	{
		// 試合はReady/Goから始まる. 終わるとGameStartGUIがこのGUIに切り替える.
		Singleton<InGameGUIManager>.Instance.SetStringChangeGUI("GameStartGUI");
	}

	// GUIを開く時の処理.
	public override void OpenStart()
	{
		// Opened once, by GameStartGUI at the end of Ready/Go: the match's first serve starts there.
		stageManager.SendMessage("StartMatch");
	}

	public SubControllerGUI GetSubController()
	{
		return subController;
	}

	public PlayerControllerGUI GetController(int characterNo)
	{
		return controller[characterNo];
	}

	public TimingGaugeGUI TimingGaugeGUI
	{
		get { return timingGaugeGUI; }
	}

	/// <summary>
	/// The serve UI of the player's server: its serve button, and the swipe pad readied so the toss
	/// arms the timing gauge.
	/// </summary>
	public void ServeStart(int characterNo)
	{
		controller[characterNo].DispServeButton();
		subController.SetActive(true);
	}

	// サーブボタンを消す.
	public void ServeEnd()
	{
		foreach (PlayerControllerGUI playerController in controller)
		{
			playerController.HideServeButton();
		}
	}

	/// <summary>
	/// Shows both teams' points. It runs at every serve start, so it also re-arms the point
	/// result for the coming rally.
	/// </summary>
	public void UpdatePoint()
	{
		pointCounter[0].SetNum(Singleton<StageManager>.Instance.GetTeamPoint(CharacterSingleton<PlayerManager>.Instance));
		pointCounter[1].SetNum(Singleton<StageManager>.Instance.GetTeamPoint(CharacterSingleton<EnemyManager>.Instance));
		mPointGet = false;
	}

	/// <summary>
	/// Starts the point result. A landing can report the point twice (the ball and the In/Out
	/// call), so only the first call of a rally is passed on.
	/// </summary>
	public void PointGetAnimation()
	{
		if (mPointGet)
		{
			return;
		}
		mPointGet = true;
		stageManager.SendMessage("PointGet");
	}

	// サーブ練習の成功/失敗の演出.
	public void StartAnimation(Animation animation)
	{
		SpriteAlphaBouncingAnimation sprite = animationSprite[(int)animation];
		sprite.gameObject.SetActive(true);
		sprite.StartAnimation();
	}
}
