// Issue 6: the match's jobs, driven through the host in the BaseGameMain scene.
using System;
using UnityEngine;
using Xunit;

public class MatchTests
{
	static StageManager Stage { get { return Singleton<StageManager>.Instance; } }
	static BallManager Ball { get { return Singleton<BallManager>.Instance; } }
	static PlayerManager Players { get { return CharacterSingleton<PlayerManager>.Instance; } }
	static EnemyManager Enemies { get { return CharacterSingleton<EnemyManager>.Instance; } }

	static void Until(Func<bool> done, int frames = 900)
	{
		for (int i = 0; i < frames && !done(); i++) Support.Run("wait 1");
		Assert.True(done());
	}

	/// <summary>The match (or the serve training) after Ready/Go, the player's serve button up.</summary>
	static void Match(TrainingNumType training = TrainingNumType.TrainingOff, int seed = 1)
	{
		Support.Start();
		// The game reseeds from the clock after some shots; each test starts from the same draws.
		UnityEngine.Random.InitState(seed);
		Singleton<GameManager>.Instance.TrainingNum = training;
		Support.Run("scene BaseGameMain");
		Until(() => GameObject.Find("PlayerController0/ServeButton") != null);
	}

	/// <summary>Taps serve; with swipe, swipes up on the pad and lets go when the gauge ball passes x (-5: great, -150: bad).</summary>
	static void Serve(bool swipe, float x = -5f, float right = 0f)
	{
		Support.Run("tap ServeButton");
		Until(() => GameObject.Find("TimingGauge/BallIcon") != null);
		if (!swipe) return;
		Vector2 pad = Program.ScreenPoint(GameObject.Find("SubController"));
		Vector2 to = new Vector2(pad.x + right, pad.y + 150f - right);
		Support.Run($"down 0 {pad.x} {pad.y}", $"move 0 {to.x} {to.y}");
		Until(() => GameObject.Find("TimingGauge/BallIcon").transform.position.x >= x);
		Support.Run($"up 0 {to.x} {to.y}");
	}

	/// <summary>Where a ball thrown from p with velocity v comes down to the ground (y = 0).</summary>
	static Vector3 Landing(Vector3 p, Vector3 v)
	{
		float g = -Physics.gravity.y;
		float t = (v.y + Mathf.Sqrt(v.y * v.y + 2f * g * p.y)) / g;
		return new Vector3(p.x + v.x * t, 0f, p.z + v.z * t);
	}

	static void NextPoint()
	{
		Until(() => GameObject.Find("NextButton") != null);
		Support.Run("tap NextButton", "wait 2");
	}

	[Fact]
	public void PlayerServeFliesIntoTheEnemyCourtWhereItWasAimed()
	{
		Match();
		Serve(true);
		Until(() => Stage.NowTurn == StageManager.Turn.Enemy);
		Support.Run("wait 1");
		Vector3 aim = Landing(Ball.transform.position, Ball.GetComponent<Rigidbody>().velocity);
		Assert.True(Stage.IsInCourt(aim, 1));
		// The enemy touches it there, or it lands there and the player scores.
		Until(() => Enemies.BallTouchCount > 0 || Stage.GetTeamPoint(Players) == 1);
		Vector3 at = Ball.transform.position;
		Assert.True(new Vector3(at.x - aim.x, 0f, at.z - aim.z).magnitude < 2.5f);
	}

	[Fact]
	public void PlayerAttackAimsInDepthWithTheSwipeAndAShakeRollIsNotSentOut()
	{
		Match();
		Serve(true);
		Until(() => Stage.NowTurn == StageManager.Turn.Enemy);
		Player hitter = (Player)Players.GetCharacter(0);
		CharacterInfoExcelData.CharacterInfo data = hitter.MyData;
		Func<Vector3, SubControllerGUI.COLOR_STATE, float> aim = (swipe, color) =>
		{
			Ball.AddAttack_Player(ref data, Players, hitter.transform.localPosition, Vector3.up, swipe, 1, color, false, false);
			return Ball.FallPoint.localPosition.z;
		};
		// The swipe's y aims in depth: up the pad lands deeper than down it.
		Assert.True(aim(Vector3.up, SubControllerGUI.COLOR_STATE.GREEN) > aim(Vector3.down, SubControllerGUI.COLOR_STATE.GREEN) + 1f);
		// A roll in the shake band shakes the aim, one in the out band sends it long: every roll in the one band, then the other.
		BallSettingParameter.ShakeRateInfo red = Resources.Load<BallSettingParameter>("BallSettingParameter").ShakeRateTable[(int)SubControllerGUI.COLOR_STATE.RED];
		red.NetClashRate = red.CortOutRate = new RangeParameter();
		red.ShotShakeRate = new RangeParameter { Min = 100, Max = 100 };
		float shaken = aim(Vector3.up, SubControllerGUI.COLOR_STATE.RED);
		red.ShotShakeRate = new RangeParameter();
		red.CortOutRate = new RangeParameter { Min = 100, Max = 100 };
		float sentLong = aim(Vector3.up, SubControllerGUI.COLOR_STATE.RED);
		Assert.True(Mathf.Abs(shaken - sentLong) > 1f);
	}

	[Fact]
	public void ReceiveTowardAPartnerRunningOffIsKeptInsideItsCourt()
	{
		Match();
		CharacterBase receiver = Players.GetCharacter(0), partner = Players.GetCharacter(1);
		Players.AddBallTouchCount();
		typeof(CharacterBase).GetField("mMoveSpeed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(partner, new Vector3(30f, 0f, 0f));
		Vector3 court = Stage.MyCourt(0).transform.localPosition;
		Assert.Equal(Stage.controlBallRange, (receiver.CalcDestination() - court).magnitude, 3);
	}

	[Fact]
	public void FaultServeIsCalledInForTheEnemyWhoServesNext()
	{
		Match();
		Serve(false);
		Until(() => Stage.IsStatus == StageManager.Status.PointGet);
		// The unstruck toss drops on the server's own court: "In", the point and the serve to the enemy.
		Assert.NotNull(GameObject.Find("GameGUI/MainGUI/GUI/In"));
		Assert.Equal(1, Stage.GetTeamPoint(Enemies));
		Assert.Equal(0, Stage.GetTeamPoint(Players));
		Assert.True(Enemies.ServeRight);
		Assert.False(Players.ServeRight);
		NextPoint();
		Assert.Equal(CharacterBase.State.ServeWait, Enemies.ServeCharacter.NowState);
		// The enemy serves by itself; once struck the turn is the player's and the ball comes down in the player's court.
		Until(() => Stage.NowTurn == StageManager.Turn.Player);
		Assert.True(Stage.IsInCourt(Ball.FallPoint.position, 0));
		Assert.True(Ball.GetComponent<Rigidbody>().velocity.z < 0f);
	}

	[Fact]
	public void ServeTrainingCountsEveryHitAndFiveWinBackToTheStageSelect()
	{
		Match(TrainingNumType.TrainingServe);
		FlashPanel panel = GameObject.Find("StageManager/Court").GetComponent<FlashPanel>();
		int success = ScoreManager.Success_Num_score;
		for (int i = 1; i <= 5; i++)
		{
			Serve(true);
			Until(() => Stage.GetTeamPoint(Players) == i);
			Assert.Equal(panel.HitColor, panel.rend.material.color);
			Until(() => Stage.IsStatus == StageManager.Status.Result);
			Assert.Equal(success + i, ScoreManager.Success_Num_score);
			NextPoint();
		}
		Until(() => GameObject.Find("ResultButton") != null);
		Assert.True(Stage.GameEndFlg && Stage.GameClearFlg);
		Support.Run("tap ResultButton");
		Until(() => GameObject.Find("StageSelectManager") != null, 300);
		Assert.Null(GameObject.Find("StageManager"));
		Assert.Equal(0, Singleton<GameManager>.Instance.IsMatchNumber);
	}

	[Fact]
	public void FiveMissedServesLoseTheMatchToMissionFalde()
	{
		Match(TrainingNumType.TrainingServe);
		for (int i = 1; i <= 5; i++)
		{
			Serve(false);
			Until(() => Stage.GetTeamPoint(Enemies) == i);
			NextPoint();
		}
		Until(() => GameObject.Find("ResultButton") != null);
		Assert.True(Stage.GameEndFlg);
		Assert.False(Stage.GameClearFlg);
		Support.Run("tap ResultButton", "wait 2");
		Assert.NotNull(GameObject.Find("MissionFaldeGUI/GUI"));
		Assert.NotNull(GameObject.Find("StageManager"));
	}

	[Fact]
	public void DebugSwitchesShowTheHitCircleUnderTheChaserAndTheOnGuiLabels()
	{
		Match();
		Serve(false);
		NextPoint();
		Until(() => Players.ChaseCharactor != null);
		GameObject circle = GameObject.Find("HitCircleBest");
		Assert.False(circle.GetComponent<MeshRenderer>().enabled);
		Support.Run("debug isHitCircle true", "wait 1");
		CharacterBase chaser = Players.ChaseCharactor;
		Assert.True(circle.GetComponent<MeshRenderer>().enabled);
		Assert.True(new Vector3(circle.transform.position.x - chaser.transform.position.x, 0f, circle.transform.position.z - chaser.transform.position.z).magnitude < 0.2f);
		Assert.Equal(chaser.ReceiveDiveCollision.size.x, circle.transform.localScale.x);
		Assert.Equal(chaser.ReceiveDiveCollision.size.z, circle.transform.localScale.z);
		Support.Run("debug isHitCircle false", "wait 1");
		Assert.False(circle.GetComponent<MeshRenderer>().enabled);
		// The debug mode's labels, drawn by the one OnGUI pass of "look".
		var drawn = new System.Collections.Generic.List<string>();
		Engine.Output = drawn.Add;
		try { Support.Run("debug DebugParam.IsDebugMode true", "look"); }
		finally { Engine.Output = Console.WriteLine; }
		Assert.Contains(drawn, line => line.StartsWith("カメラの状態:"));
		Assert.Contains(drawn, line => line.StartsWith("Player0 : "));
	}

	/// <summary>A tournament match played to its end (the player's serves faulted, nothing received); true when won.</summary>
	static bool PlayToTheEnd(int stage, Action atPoint)
	{
		Singleton<GameManager>.Instance.StageNo = stage;
		Support.Run("scene BaseGameMain");
		while (GameObject.Find("ResultButton") == null)
		{
			Until(() => GameObject.Find("PlayerController0/ServeButton") != null || Stage.IsStatus == StageManager.Status.PointGet, 1200);
			if (Stage.IsStatus != StageManager.Status.PointGet) Serve(false);
			Until(() => Stage.IsStatus == StageManager.Status.PointGet, 1200);
			atPoint();
			NextPoint();
		}
		bool won = Stage.GameClearFlg;
		Support.Run("tap ResultButton", "wait 150");
		return won;
	}

	[Fact]
	public void ATournamentMatchsEndIsCountedAndAWinClearsItsTournament()
	{
		string dir = Support.Start();
		bool won = PlayToTheEnd(5, () => { });
		Program.Start(dir);
		SaveData.PlayerData data = Singleton<GameManager>.Instance.PlayerData;
		Assert.Equal(1, data.IsMatchNumber);
		Assert.Equal(won ? 1 : 0, data.IsWinNumber);
		Assert.Equal(won, Singleton<GameManager>.Instance.GetClearData(5));
		// Played again and won: the rallies are the other tests' matter, so the first point ends with the player at five.
		Assert.True(PlayToTheEnd(5, () => typeof(StageManager).GetField("mPlayerPoint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(Stage, 5)));
		Program.Start(dir);
		data = Singleton<GameManager>.Instance.PlayerData;
		Assert.Equal(2, data.IsMatchNumber);
		Assert.Equal(won ? 2 : 1, data.IsWinNumber);
		Assert.True(Singleton<GameManager>.Instance.GetClearData(5));
		Assert.False(Singleton<GameManager>.Instance.GetClearData(4));
	}

	[Fact]
	public void NetTouchSlowsTheBallAndPredictsTheDropAgain()
	{
		// Bad serves, a training of five per seed, until one meets the net.
		for (int seed = 1; seed <= 10 && (seed == 1 || !Ball.IsNetHitFlag); seed++)
		{
			Match(TrainingNumType.TrainingServe, seed);
			for (int i = 0; i < 5 && !Ball.IsNetHitFlag; i++)
			{
				if (i > 0) NextPoint();
				Serve(true, -150f);
				Until(() => Ball.IsNetHitFlag || Stage.IsStatus == StageManager.Status.PointGet);
			}
		}
		Animator net = GameObject.Find("net_defaultpos/Net").GetComponent<Animator>();
		Assert.True(Ball.IsNetHitFlag);
		Assert.NotNull(GameObject.Find("GameGUI/MainGUI/GUI/Net"));
		Assert.True(net.GetCurrentAnimatorStateInfo(0).IsName("ball_hit"));
		Assert.True(Ball.GetComponent<Rigidbody>().velocity.magnitude < 3f);
		// The drop is predicted again under the net: the ball comes down there.
		Vector3 fall = Ball.FallPoint.position;
		Assert.True(Mathf.Abs(fall.z - 5.07f) < 1f);
		Until(() => Stage.IsStatus == StageManager.Status.PointGet);
		Vector3 at = Ball.transform.position;
		Assert.True(new Vector3(at.x - fall.x, 0f, at.z - fall.z).magnitude < 1f);
	}

	[Fact]
	public void ServeWideOfTheTargetIsCalledOutAndFails()
	{
		Match(TrainingNumType.TrainingServe);
		GameObject call = null;
		int players = 0, enemies = 0;
		for (int i = 0; i < 5 && call == null; i++)
		{
			if (i > 0) NextPoint();
			players = Stage.GetTeamPoint(Players);
			enemies = Stage.GetTeamPoint(Enemies);
			Serve(true, -150f, 150f);
			Until(() => Stage.IsStatus != StageManager.Status.Play);
			call = GameObject.Find("GameGUI/MainGUI/GUI/Out");
		}
		Assert.NotNull(call);
		Assert.False(Stage.IsInCourt(Ball.transform.position, 1));
		Assert.Equal(players, Stage.GetTeamPoint(Players));
		Assert.Equal(enemies + 1, Stage.GetTeamPoint(Enemies));
	}

	/// <summary>Serves (great) point after point until the enemy has received and tossed; returns the one sent to
	/// the ball after the receive.</summary>
	static CharacterBase ServeUntilTheEnemyTosses()
	{
		Func<bool> over = () => Stage.IsStatus != StageManager.Status.Play;
		for (int i = 0; i < 5; i++)
		{
			if (i > 0) NextPoint();
			Serve(true);
			Until(() => Enemies.BallTouchCount == 1 || over(), 1200);
			CharacterBase setter = Enemies.ChaseCharactor;
			Until(() => Enemies.BallTouchCount == 2 || over(), 1200);
			if (Enemies.BallTouchCount == 2) return setter;
		}
		throw new Exception("the enemy never tossed");
	}

	[Fact]
	public void EnemyRallyReceiveTossSpikeAndTheTurnPasses()
	{
		Match();
		Assert.Equal(StageManager.Turn.Player, Stage.NowTurn);
		// Receive: the other enemy is sent to the ball; toss: the receiver goes again for the spike.
		CharacterBase setter = ServeUntilTheEnemyTosses();
		Assert.Equal(StageManager.Turn.Enemy, Stage.NowTurn);
		CharacterBase spiker = Enemies.ChaseCharactor;
		Assert.NotSame(setter, spiker);
		// The spike passes the turn and starts the count again.
		Until(() => Stage.NowTurn != StageManager.Turn.Enemy);
		Assert.Equal(0, Enemies.BallTouchCount);
		Assert.True(spiker.IsSpikeShoted);
	}

	[Fact]
	public void PlayerBlockerJumpsAgainstTheEnemySpikeAndSendsItBack()
	{
		// The blocker lines up with the toss, but the spike's aim and the blocker's drift in the air decide whether
		// the ball comes within its reach: a block in about one fresh match in three (95 of 300 measured: a great
		// serve the enemy tosses, then the spike blocked). 80 matches at most: 0.7^80 < 1e-12.
		Func<bool> over = () => Stage.IsStatus != StageManager.Status.Play;
		Player blocker = null;
		for (int i = 1; i <= 80 && blocker == null; i++)
		{
			Match(TrainingNumType.TrainingOff, i);
			Serve(true);
			Until(() => Enemies.BallTouchCount == 2 || over(), 1200);
			if (over()) continue;
			// The spiker jumps, and with it the player's blocker near the net.
			Until(() => over() || Enemies.ChaseCharactor != null && Enemies.ChaseCharactor.NowState == CharacterBase.State.Jump);
			Player jumper = Players.BlockPlayer;
			Until(() => jumper.transform.localPosition.y > 0.3f || over(), 60);
			Assert.Equal(CharacterBase.State.Block, jumper.NowState);
			Assert.True(Mathf.Abs(jumper.transform.localPosition.z) < 2.5f);
			Until(() => Stage.NowTurn == StageManager.Turn.Player || over());
			Until(() => Stage.NowTurn == StageManager.Turn.Enemy || over());
			if (!over()) blocker = jumper;
		}
		Assert.NotNull(blocker);
		// Blocked: the count starts again, the turn is the enemy's and the ball flies back over the net to their court.
		Assert.Equal(0, Players.BallTouchCount);
		Assert.Equal(CharacterBase.State.Wait, blocker.NowState);
		Assert.True(Ball.GetComponent<Rigidbody>().velocity.z > 0f);
		Assert.True(Stage.IsInCourt(Ball.FallPoint.position, 1));
		Until(() => Enemies.BallTouchCount == 1 || over());
		Assert.False(Ball.IsNetHitFlag);
		Assert.True(Enemies.BallTouchCount == 1 || Stage.GetTeamPoint(Players) == 1);
	}

	/// <summary>After a fault serve the enemy serves; runs the player's receiver to the drop with the analog key (finger 1)
	/// and, with swipe, swipes up on the pad (finger 0) in the great zone each time the gauge runs, until the turn
	/// passes or the point ends; step runs after each frame.</summary>
	static Player ReceiveTheEnemyServe(bool swipe, Action step)
	{
		Match();
		Serve(false);
		NextPoint();
		Until(() => Stage.NowTurn == StageManager.Turn.Player);
		Player receiver = (Player)Players.GetCharacter(0);
		bool key = false;
		int finger = swipe ? -1 : 1;
		Vector2 pad = Vector2.zero;
		for (int f = 0; f < 600 && Stage.NowTurn == StageManager.Turn.Player && Stage.IsStatus == StageManager.Status.Play; f++)
		{
			GameObject stick = GameObject.Find("PlayerController0/AnalogKey");
			Vector3 d = Ball.FallPoint.position - receiver.transform.position;
			d.y = 0f;
			if (stick != null && d.magnitude > 0.4f && Players.BallTouchCount != 1)
			{
				Vector2 at = Program.ScreenPoint(stick);
				Engine.Touch(1, key ? TouchPhase.Moved : TouchPhase.Began, new Vector2(at.x + d.normalized.x * 70f, at.y + d.normalized.z * 70f));
				key = true;
			}
			else if (key)
			{
				Engine.Touch(1, TouchPhase.Ended, Vector2.zero);
				key = false;
			}
			GameObject icon = GameObject.Find("TimingGauge/BallIcon");
			if (finger < 0 && icon != null)
			{
				pad = Program.ScreenPoint(GameObject.Find("SubController"));
				Engine.Touch(0, TouchPhase.Began, pad);
				finger = 0;
			}
			else if (finger == 0)
			{
				bool release = icon == null || icon.transform.position.x >= -5f;
				Engine.Touch(0, release ? TouchPhase.Ended : TouchPhase.Moved, new Vector2(pad.x, pad.y + 150f));
				if (release) finger = 1;
			}
			int touches = Players.BallTouchCount;
			Engine.Step();
			if (swipe && touches < 2 && Players.BallTouchCount == 2) finger = -1;
			step();
		}
		return receiver;
	}

	[Fact]
	public void PlayerReceivesThePartnerTossesAndThePlayerSpikes()
	{
		int touches = 0;
		// The count goes 0, 1 (the receive), 2 (the partner's toss: the receiver waits to attack), on the player's turn.
		Player receiver = ReceiveTheEnemyServe(true, () =>
		{
			if (Players.BallTouchCount <= touches) return;
			Assert.Equal(++touches, Players.BallTouchCount);
			Assert.Equal(StageManager.Turn.Player, Stage.NowTurn);
			if (touches == 2) Assert.Equal(CharacterBase.State.AttackWait, Players.GetCharacter(0).NowState);
		});
		// The spike starts the count again and passes the turn.
		Assert.Equal(2, touches);
		Assert.True(receiver.IsSpikeShoted);
		Assert.Equal(0, Players.BallTouchCount);
		Assert.Equal(StageManager.Turn.Enemy, Stage.NowTurn);
		// The great spike comes over the net (local z 0, 10 cm thick) clear of its 1.5 m top, never touching it, into the
		// enemy side: the enemy blocks it there (the turn comes back), plays it, or it comes down there (in or out).
		float height = 0f;
		Until(() =>
		{
			if (height == 0f && Ball.transform.localPosition.z > -0.2f) height = Ball.transform.localPosition.y;
			return Stage.NowTurn == StageManager.Turn.Player || Enemies.BallTouchCount > 0 || Stage.IsStatus != StageManager.Status.Play;
		}, 300);
		Assert.False(Ball.IsNetHitFlag);
		Assert.True(height - Ball.GetComponent<SphereCollider>().radius > 1.5f);
	}

	[Fact]
	public void ReceiverWithoutASwipeLetsTheBallDropOnHimMissForTheEnemy()
	{
		ReceiveTheEnemyServe(false, () => Assert.Equal(0, Players.BallTouchCount));
		// The receiver touched the ball without playing it, and it came down: Miss, the enemy's second point.
		Assert.NotNull(GameObject.Find("GameGUI/MainGUI/GUI/Miss"));
		Assert.True(Ball.PlayerHitFlg);
		Assert.Equal(2, Stage.GetTeamPoint(Enemies));
		Assert.Equal(0, Stage.GetTeamPoint(Players));
	}
}
