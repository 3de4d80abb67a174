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
	static void Match(TrainingNumType training = TrainingNumType.TrainingOff)
	{
		Support.Start();
		// The game reseeds from the clock after some shots; each test starts from the same draws.
		UnityEngine.Random.InitState(1);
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
	public void NetTouchSlowsTheBallAndPredictsTheDropAgain()
	{
		Match(TrainingNumType.TrainingServe);
		Animator net = GameObject.Find("net_defaultpos/Net").GetComponent<Animator>();
		for (int i = 0; i < 5 && !Ball.IsNetHitFlag; i++)
		{
			if (i > 0) NextPoint();
			Serve(true, -150f);
			Until(() => Ball.IsNetHitFlag || Stage.IsStatus == StageManager.Status.PointGet);
		}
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

	[Fact]
	public void ServeTheEnemyFailsToReceiveIsCalledMissForThePlayer()
	{
		Match();
		GameObject call = null;
		int players = 0, enemies = 0;
		for (int i = 0; i < 5 && call == null && Players.ServeRight; i++)
		{
			if (i > 0) NextPoint();
			players = Stage.GetTeamPoint(Players);
			enemies = Stage.GetTeamPoint(Enemies);
			Serve(true);
			Until(() => Stage.IsStatus != StageManager.Status.Play, 1800);
			call = GameObject.Find("GameGUI/MainGUI/GUI/Miss");
		}
		// An enemy touched the ball without playing it, and it came down: the point is the player's.
		Assert.NotNull(call);
		Assert.True(Ball.PlayerHitFlg);
		Assert.Equal(players + 1, Stage.GetTeamPoint(Players));
		Assert.Equal(enemies, Stage.GetTeamPoint(Enemies));
	}
}
