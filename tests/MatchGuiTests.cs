// Issue 7: the match GUI's jobs, driven through the host in the BaseGameMain scene.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MatchGuiTests : IDisposable
{
	public void Dispose() { Engine.Output = Console.WriteLine; }

	static GameObject Find(string path) { return GameObject.Find(path); }
	static InGameGUIManager Gui { get { return Singleton<InGameGUIManager>.Instance; } }
	static string Sprite(string path) { return Find(path).GetComponent<tk2dSprite>().CurrentSprite.name; }
	static string Point(string counter) { return Sprite(counter + "/Digit0"); }

	/// <summary>Steps frame by frame until the condition holds (at most the given frames).</summary>
	static void Until(Func<bool> done, int frames = 600)
	{
		for (int i = 0; i < frames && !done(); i++) Support.Run("wait 1");
		Assert.True(done());
	}

	/// <summary>Exceptions the engine caught in the game's messages (it prints them and goes on).</summary>
	static readonly List<string> Errors = new List<string>();

	static void Start()
	{
		Support.Start();
		Errors.Clear();
		Engine.Output = line => { if (line.StartsWith("Error")) Errors.Add(line); };
		Support.Run("scene BaseGameMain");
	}

	/// <summary>The match after Ready/Go, the player's serve button up.</summary>
	static void Match()
	{
		Start();
		Until(() => Find("PlayerController0/ServeButton") != null);
	}

	/// <summary>Serves, then swipes up on the pad and lets go (or the system cancels the touch) once the gauge ball is past x (x null: no swipe).</summary>
	static void Serve(float? x, bool cancel = false)
	{
		Support.Run("tap ServeButton");
		Until(() => Find("SubController/ActionPushButton") != null && Find("TimingGauge/BallIcon") != null);
		if (x == null) return;
		Vector2 pad = Program.ScreenPoint(Find("SubController"));
		Support.Run($"down 0 {pad.x} {pad.y}", $"move 0 {pad.x} {pad.y + 150}");
		Until(() => Find("TimingGauge/BallIcon").transform.position.x >= x.Value);
		if (cancel) Engine.Touch(0, TouchPhase.Canceled, new Vector2(pad.x, pad.y + 150));
		else Support.Run($"up 0 {pad.x} {pad.y + 150}");
		Support.Run("wait 30");
	}

	[Fact]
	public void ReadyGoThenTheMainGui()
	{
		Start();
		Support.Run("wait 2");
		Assert.NotNull(Find("GameStartGUI/GUI/Ready"));
		Assert.Null(Find("MainGUI/HUD"));
		Support.Run("wait 30");
		Assert.NotNull(Find("GameStartGUI/GUI/Go"));
		Until(() => Find("MainGUI/HUD") != null);
		Assert.Null(Find("GameStartGUI/GUI"));
		Assert.NotNull(Find("PlayerController0/ServeButton"));
		Assert.Empty(Errors);
	}

	[Theory]
	[InlineData(-5f, "evaluation_great")]
	[InlineData(-100f, "evaluation_good")]
	[InlineData(null, "evaluation_bad")]
	[InlineData(-5f, "evaluation_great", true)]
	public void ServeSwipeIsRatedByTheTimingGauge(float? x, string rating, bool cancel = false)
	{
		Match();
		Serve(x, cancel);
		Until(() => Find("EvaluationGUI/Evaluation") != null);
		Assert.Equal(rating, Sprite("EvaluationGUI/Evaluation"));
		// The super-spike meter shows the stored good shots (full width 1 at a full gauge).
		float meter = Gui.MainGUI.GetSubController().goodNum;
		Assert.Equal(meter, Find("SuperSpikeGauge/Gauge").GetComponent<tk2dSprite>().scale.x, 3);
		if (x == null) Assert.Equal(0f, meter);
		else Assert.True(meter > 0f);
		Assert.Empty(Errors);
	}

	[Fact]
	public void GaugeBallFollowsTimePastTheMiddleAndAShortTimingStillEnds()
	{
		Match();
		Serve(null);
		Transform ball = Find("TimingGauge/BallIcon").transform;
		Until(() => ball.position.x > 0f);
		float x = ball.position.x;
		Support.Run("wait 1");
		float step = ball.position.x - x;
		Time.timeScale = 0.5f;
		Support.Run("wait 1");
		Assert.Equal(step / 2, ball.position.x - x - step, 3);
		// A timing time shorter than a frame: the ball still crosses and the gauge hides.
		Match();
		Support.Run("tap ServeButton");
		Until(() => Find("TimingGauge/BallIcon") != null);
		Find("TimingGauge").GetComponent<TimingGaugeGUI>().ShootTimingTime = 0.01f;
		Until(() => Find("TimingGauge") == null, 120);
		Assert.Empty(Errors);
	}

	[Fact]
	public void AnalogKeyMovesTheReceiverInsideTheCourt()
	{
		// A missed serve gives the enemy the next serve; the player's receiver gets the analog key.
		Match();
		Serve(null);
		Until(() => Find("NextButton") != null, 900);
		Support.Run("tap NextButton");
		Until(() => Find("AnalogKey") != null);
		PlayerControllerGUI key = Find("AnalogKey").transform.parent.GetComponent<PlayerControllerGUI>();
		Transform player = CharacterSingleton<PlayerManager>.Instance.GetCharacter(key == Gui.MainGUI.GetController(0) ? 0 : 1).transform;
		Vector3 before = player.position;
		Vector2 at = Program.ScreenPoint(Find("AnalogKey"));
		Support.Run($"hold {at.x + 80} {at.y} 30");
		Assert.True(player.position.x > before.x + 0.3f);
		Support.Run($"hold {at.x + 80} {at.y} 300");
		Assert.True(Singleton<StageManager>.Instance.IsInCourt(player.position, 0));
		Assert.Equal(Singleton<StageManager>.Instance.courtSize.x, player.localPosition.x, 1);
		Assert.Empty(Errors);
	}

	[Fact]
	public void PointResultCountsThePointPassesTheServeAndGoesOn()
	{
		Match();
		Serve(null);
		Until(() => Find("PointResultGUI/GUI") != null, 900);
		int model = CharacterSingleton<EnemyManager>.Instance.GetCharacter(1).ModelNo;
		Assert.Equal("charaimage_" + model.ToString("D2"), Sprite("EnemyTeam/Chara1/Face"));
		Assert.NotNull(Find("PlayerTeam/ServeRight"));
		Assert.Null(Find("EnemyTeam/ServeRight"));
		Until(() => Find("NextButton") != null);
		Assert.Equal("num_d_1", Point("EnemyTeam/Point"));
		Assert.Equal("num_d_0", Point("PlayerTeam/Point"));
		Assert.Null(Find("PlayerTeam/ServeRight"));
		Assert.NotNull(Find("EnemyTeam/ServeRight"));
		Support.Run("tap NextButton", "wait 2");
		Assert.Null(Find("PointResultGUI/GUI"));
		Assert.False(Gui.pointResultGUI);
		Assert.Equal("num_d_1", Point("EnemyPoint"));
		Assert.Empty(Errors);
	}

	[Fact]
	public void PauseStopsTheGameAndRetryReloadsTheMatch()
	{
		// Paused in the toss: the ball and the gauge ball stand still.
		Match();
		InGameGUIManager before = Gui;
		Support.Run("tap ServeButton", "wait 40", "tap PauseButton");
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Find("PauseGUI"));
		Vector3 ball = Singleton<BallManager>.Instance.transform.position;
		Vector3 gauge = Find("TimingGauge/BallIcon").transform.position;
		Support.Run("wait 30");
		Assert.Equal(ball, Singleton<BallManager>.Instance.transform.position);
		Assert.Equal(gauge, Find("TimingGauge/BallIcon").transform.position);
		Support.Run("tap RetryButton");
		Until(() => Gui != before);
		// The retried match runs again: Ready/Go goes on to the serve.
		Assert.Equal(1f, Time.timeScale);
		Until(() => Find("PlayerController0/ServeButton") != null);
		Assert.Empty(Errors);
	}
}
