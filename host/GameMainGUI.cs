// The GUI half of the BaseGameMain scene: the GUI camera and the match GUI, built from the game's own components.
// Screen layout at the GUI camera's native 960 x 640: world units are pixels, the origin at the screen centre.
using System;
using UnityEngine;
using Make = Build;

public static class GameMainGUI
{
	/// <summary>
	/// Makes "GUICamera" and "GameGUI" (InGameGUIManager with every screen and widget of the match).
	/// flow gets the analog keys' moves; stageManager gets the GUI's hand-offs by message
	/// (StartMatch, PointGet, PointResultEnd, ResultEnd).
	/// </summary>
	public static void Build(StageFlowBase flow, GameObject stageManager, PlayerSettingParameter playerParam, GUISettingParameter guiParam)
	{
		Camera guiCamera = Make.GuiCamera().GetComponent<Camera>();

		GameObject root = Make.Object("GameGUI", null, typeof(InGameGUIManager));
		InGameGUIManager manager = root.GetComponent<InGameGUIManager>();
		Make.Set(manager, "m_GUISettingParameter", guiParam);

		// Ready/Go: Ready falls, Go pops, each fades, then GameMainStart opens the main GUI.
		GameObject startObj = Make.Object("GameStartGUI", root, typeof(GameStartGUI));
		GameObject startGUI = Panel(startObj.GetComponent<GameStartGUI>(), "GUI");
		GameObject ready = Sprite("Ready", startGUI, 0, 60, typeof(FallBouncingAnimation), typeof(SpriteAlphaBouncingAnimation));
		GameObject go = Sprite("Go", startGUI, 0, 60, typeof(ScaleBouncingAnimation), typeof(SpriteAlphaBouncingAnimation));
		ready.SetActive(false);
		go.SetActive(false);
		Callback(ready.GetComponent<FallBouncingAnimation>(), startObj, "StartGoSpriteAnimation");
		Callback(go.GetComponent<ScaleBouncingAnimation>(), startObj, "StartGoVanish");
		Callback(ready.GetComponent<SpriteAlphaBouncingAnimation>(), startObj, "EndGoVanish");
		Callback(go.GetComponent<SpriteAlphaBouncingAnimation>(), startObj, "GameMainStart");
		GameStartGUI gameStart = startObj.GetComponent<GameStartGUI>();
		Make.Set(gameStart, "readySprite", ready.GetComponent<FallBouncingAnimation>());
		Make.Set(gameStart, "goSprite", go.GetComponent<ScaleBouncingAnimation>());
		Make.Set(gameStart, "startGoVanish", new[] { ready.GetComponent<SpriteAlphaBouncingAnimation>() });
		Make.Set(gameStart, "endGoVanish", new[] { go.GetComponent<SpriteAlphaBouncingAnimation>() });

		// The point result: both teams' panels, the serve icon passing, the next button. The end screens'
		// panels start open so their Starts run at load; MainGUI.Start's switch to Ready/Go closes them.
		GameObject resultObj = Make.Object("PointResultGUI", root, typeof(PointResultGUI));
		PointResultGUI pointResult = resultObj.GetComponent<PointResultGUI>();
		GameObject panels = Panel(pointResult, "GUI", true);
		GameObject next = Button("NextButton", panels, 0, -250, stageManager, "PointResultEnd");
		next.SetActive(false);
		TeamInfoGUI playerTeam = Team("PlayerTeam", panels, -240, next, true);
		TeamInfoGUI enemyTeam = Team("EnemyTeam", panels, 240, next, false);
		Make.Set(playerTeam, "otherTeamInfo", enemyTeam);
		Make.Set(enemyTeam, "otherTeamInfo", playerTeam);
		Make.Set(pointResult, "teamInfo", new[] { playerTeam, enemyTeam });
		Make.Set(pointResult, "nextButton", next);

		GameObject endObj = Make.Object("ResultGUI", root, typeof(ResultGUI));
		Button("ResultButton", Panel(endObj.GetComponent<ResultGUI>(), "GUI", true), 0, -200, stageManager, "ResultEnd");
		GameObject faldeObj = Make.Object("MissionFaldeGUI", root, typeof(MissionFaldeGUI));
		GameObject falde = Panel(faldeObj.GetComponent<MissionFaldeGUI>(), "GUI", true);
		Button("FaldeRetryButton", falde, -150, -200, root, "Retry");
		Button("FaldeBackButton", falde, 150, -200, root, "BackToCouseSelect");

		// The main GUI object stays active; its HUD is the toggled GUI, shared with ServeGUI.
		GameObject mainObj = Make.Object("MainGUI", root, typeof(MainGUI), typeof(ServeGUI));
		MainGUI main = mainObj.GetComponent<MainGUI>();
		GameObject hud = Panel(main, "HUD");
		Make.Set(mainObj.GetComponent<ServeGUI>(), "GUI", hud);
		Make.Set(main, "stageManager", stageManager);

		// The In/Out/Net/Miss calls, found by path "GameGUI/MainGUI/GUI" at every serve and landing.
		GameObject calls = Make.Object("GUI", mainObj, typeof(InOutMiss));
		foreach (string call in new[] { "Out", "In", "Net", "Miss" })
		{
			Sprite(call, calls, 0, 100, typeof(AutoScaleSprite)).SetActive(false);
		}

		Make.Set(main, "pointCounter", new[] { Counter("PlayerPoint", hud, -380, 280), Counter("EnemyPoint", hud, 380, 280) });
		GameObject timeUp = Sprite("TimeUp", hud, 0, 150, typeof(SpriteAlphaBouncingAnimation));
		GameObject failed = Sprite("Failed", hud, 0, 150, typeof(SpriteAlphaBouncingAnimation));
		timeUp.SetActive(false);
		failed.SetActive(false);
		Make.Set(main, "animationSprite", new[] { timeUp.GetComponent<SpriteAlphaBouncingAnimation>(), failed.GetComponent<SpriteAlphaBouncingAnimation>() });
		Button("PauseButton", hud, 430, 280, root, "PauseOpen");

		GameObject spikeObj = Make.Object("SuperSpikeGauge", hud, new Vector3(0, 280, 0), typeof(SuperSpikeGUI));
		SuperSpikeGUI superSpike = spikeObj.GetComponent<SuperSpikeGUI>();
		Make.Set(superSpike, "gauge", Sprite("Gauge", spikeObj, 0, 0).GetComponent<tk2dSprite>());
		GameObject spikeMax = Sprite("Max", spikeObj, 0, 0);
		spikeMax.SetActive(false);
		Make.Set(superSpike, "maxSprite", spikeMax);

		// One controller per player: a serve button and an analog key with its knob.
		PlayerControllerGUI[] controllers = new PlayerControllerGUI[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject ctrlObj = Make.Object("PlayerController" + i, mainObj, typeof(PlayerControllerGUI));
			PlayerControllerGUI ctrl = controllers[i] = ctrlObj.GetComponent<PlayerControllerGUI>();
			GameObject serve = Button("ServeButton", ctrlObj, -330, 50, ctrlObj, "PushServeButton");
			serve.SetActive(false);
			GameObject key = Sprite("AnalogKey", ctrlObj, -330, -170, typeof(BoxCollider), typeof(tk2dButton));
			key.GetComponent<BoxCollider>().size = new Vector3(200, 200, 1);
			key.SetActive(false);
			Make.Set(ctrl, "serveButton", serve);
			Make.Set(ctrl, "analogKeyButton", key.GetComponent<tk2dButton>());
			Make.Set(ctrl, "analogKeyKnob", Sprite("Knob", key, 0, 0).transform);
			Make.Set(ctrl, "GUICamera", guiCamera);
			Make.Set(ctrl, "stageFlow", flow);
		}
		Make.Set(main, "controller", controllers);

		// The swipe pad (its own button and the ball knob start a swipe) with the timing gauge.
		GameObject padObj = Sprite("SubController", mainObj, 210, -60, typeof(BoxCollider), typeof(tk2dButton), typeof(LineRenderer), typeof(SubControllerGUI));
		padObj.GetComponent<BoxCollider>().size = new Vector3(460, 360, 1);
		SubControllerGUI pad = padObj.GetComponent<SubControllerGUI>();
		GameObject knob = Sprite("ActionPushButton", padObj, 0, 0, typeof(BoxCollider), typeof(tk2dButton));
		knob.GetComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		GameObject sub = Sprite("SubButton", padObj, 0, 0, typeof(BoxCollider), typeof(tk2dButton));
		sub.GetComponent<BoxCollider>().size = new Vector3(200, 200, 1);
		Make.Set(pad, "ActionPushButton", knob.GetComponent<tk2dButton>());
		Make.Set(pad, "subButton", sub.GetComponent<tk2dButton>());
		Make.Set(pad, "swipeCamera", guiCamera);
		Make.Set(pad, "fingerObject", Make.Object("Finger", padObj).transform);
		Make.Set(pad, "m_SuperSpikeGUI", superSpike);
		TimingGaugeGUI gauge = Gauge(mainObj, playerParam);
		Make.Set(pad, "m_TimingGaugeGUI", gauge);
		Make.Set(main, "subController", pad);
		Make.Set(main, "timingGaugeGUI", gauge);
		Make.Set(manager, "mainGUI", main);

		GameObject evaluationObj = Make.Object("EvaluationGUI", root, typeof(EvaluationGUI));
		GameObject rating = Sprite("Evaluation", evaluationObj, 0, 120);
		rating.SetActive(false);
		EvaluationGUI evaluation = evaluationObj.GetComponent<EvaluationGUI>();
		Make.Set(evaluation, "evaluationSprite", rating.GetComponent<tk2dSprite>());
		Make.Set(evaluation, "GUICamera", guiCamera);
		Make.Set(evaluation, "subController", pad);
		Make.Set(manager, "evaluationGUI", evaluation);

		// Name tags over the four characters (players 0-1, enemies 2-3). GeneralGUI rewrites their position and sprite
		// scale every frame, so AutoScale3DGUI fits them to the screen through the transform scale.
		GameObject generalObj = Make.Object("GeneralGUI", root, typeof(GeneralGUI));
		GeneralGUI general = generalObj.GetComponent<GeneralGUI>();
		tk2dSprite[] names = new tk2dSprite[4];
		for (int i = 0; i < 4; i++)
		{
			names[i] = Sprite("Name" + i, generalObj, 0, 0, typeof(CameraBillboard), typeof(AutoScale3DGUI)).GetComponent<tk2dSprite>();
		}
		Make.Set(general, "nameSprite", names);
		Make.Set(general, "GUICamera", guiCamera);
		Make.Set(manager, "generalGUI", general);

		Make.Set(pointResult, "trainingInfo", Make.Object("TrainingInfo", mainObj, typeof(TrainingInfoGUI)).GetComponent<TrainingInfoGUI>());

		GameObject pause = Make.Object("PauseGUI", root);
		Button("RetryButton", pause, -150, 0, root, "Retry");
		Button("BackButton", pause, 150, 0, root, "BackToCouseSelect");
		pause.SetActive(false);
		Make.Set(manager, "pauseGUI", pause);

		Make.Set(manager, "guiArray", new GUIBase[] { gameStart, main, mainObj.GetComponent<ServeGUI>(), pointResult, endObj.GetComponent<ResultGUI>(), faldeObj.GetComponent<MissionFaldeGUI>() });
	}

	/// <summary>The timing gauge: the bar, the good and great zones (tagged colliders on the GUI layer, great nearer the ball), the ball icons.</summary>
	static TimingGaugeGUI Gauge(GameObject parent, PlayerSettingParameter playerParam)
	{
		GameObject obj = Make.Object("TimingGauge", parent, new Vector3(0, 200, 0), typeof(TimingGaugeGUI));
		TimingGaugeGUI gauge = obj.GetComponent<TimingGaugeGUI>();
		GameObject bar = Sprite("DefaultGage", obj, 0, 0, typeof(BoxCollider));
		bar.GetComponent<BoxCollider>().size = new Vector3(400, 30, 1);
		bar.transform.localPosition = new Vector3(0, 0, 2);
		Make.Set(gauge, "m_DefaultGage", bar.GetComponent<tk2dSprite>());
		Make.Set(gauge, "m_GoodGage", Zone(obj, "Good", 0));
		Make.Set(gauge, "m_GreatGage", Zone(obj, "Great", -1));
		Make.Set(gauge, "m_BallIcon", Sprite("BallIcon", obj, 0, 0).GetComponent<tk2dSprite>());
		Make.Set(gauge, "m_BallEffectIcon", Sprite("BallEffect", obj, 0, 0, typeof(SpriteAlphaBouncingAnimation)).GetComponent<tk2dSprite>());
		Make.Set(gauge, "m_HitEffectIcon", Sprite("HitEffect", obj, 0, 0).GetComponent<tk2dSprite>());
		Make.Set(gauge, "m_PlayerParam", playerParam);
		return gauge;
	}

	static object Zone(GameObject parent, string tag, float z)
	{
		object zone = new TimingGaugeGUI.GageCollect();
		foreach (string part in new[] { "Start", "Middle", "End" })
		{
			GameObject obj = Sprite(tag + part, parent, 0, 0, typeof(BoxCollider));
			obj.transform.localPosition = new Vector3(0, 0, z);
			obj.GetComponent<BoxCollider>().size = new Vector3(part == "Middle" ? 100 : 10, 30, 1);
			obj.tag = tag;
			Make.Set(zone, "m_Gage" + part + "Sprite", obj.GetComponent<tk2dSprite>());
		}
		return zone;
	}

	/// <summary>A team panel: two characters, the point (counted up with a fall and a fade in), the serve icon.</summary>
	static TeamInfoGUI Team(string name, GameObject parent, float x, GameObject next, bool serveRight)
	{
		GameObject obj = Make.Object(name, parent, new Vector3(x, 0, 0), typeof(TeamInfoGUI));
		TeamInfoGUI team = obj.GetComponent<TeamInfoGUI>();
		CharactorInfoGUI[] charas = new CharactorInfoGUI[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject chara = Make.Object("Chara" + i, obj, new Vector3(i * 120 - 60, 120, 0), typeof(CharactorInfoGUI));
			Make.Set(chara.GetComponent<CharactorInfoGUI>(), "faceSprite", Sprite("Face", chara, 0, 0).GetComponent<tk2dSprite>());
			Make.Set(chara.GetComponent<CharactorInfoGUI>(), "nameSprite", Sprite("Name", chara, 0, -70).GetComponent<tk2dSprite>());
			charas[i] = chara.GetComponent<CharactorInfoGUI>();
		}
		NumberCounter point = Counter("Point", obj, 0, -60);
		point.gameObject.AddComponent<tk2dSprite>();
		Callback(point.gameObject.AddComponent<FallBouncingAnimation>(), obj, "EndMoveAnimation");
		SpriteAlphaBouncingAnimation fadeIn = point.gameObject.AddComponent<SpriteAlphaBouncingAnimation>();
		Make.Set(fadeIn, "fromAlpha", 0f);
		Make.Set(fadeIn, "toAlpha", 1f);
		Callback(fadeIn, obj, "EndAlphaAnimation");
		GameObject icon = Sprite("ServeRight", obj, 0, -150, typeof(AutoScaleSprite));
		icon.SetActive(serveRight);
		Make.Set(team, "characterInfo", charas);
		Make.Set(team, "pointInfo", point);
		Make.Set(team, "serveRight", icon.GetComponent<tk2dSprite>());
		Make.Set(team, "nextButton", next);
		Make.Set(team, "moveAnimation", point.GetComponent<FallBouncingAnimation>());
		Make.Set(team, "alphaAnimation", fadeIn);
		return team;
	}

	/// <summary>A GUIBase's toggled GUI: a child, inactive (unless open) until the screen opens.</summary>
	static GameObject Panel(GUIBase gui, string name, bool open = false)
	{
		GameObject obj = Make.Object(name, gui.gameObject);
		obj.SetActive(open);
		Make.Set(gui, "GUI", obj);
		return obj;
	}

	/// <summary>A sprite on the GUI layer, so its collider (if any) meets only the GUI (the court lies at the same origin).</summary>
	static GameObject Sprite(string name, GameObject parent, float x, float y, params Type[] components)
	{
		GameObject obj = Make.Object(name, parent, new Vector3(x, y, 0), typeof(tk2dSprite));
		obj.layer = LayerMask.NameToLayer("GUI");
		foreach (Type t in components) obj.AddComponent(t);
		return obj;
	}

	static GameObject Button(string name, GameObject parent, float x, float y, GameObject target, string message)
	{
		GameObject button = Make.Button(name, parent, target, message, new Vector3(x, y, 0), 120, 80);
		button.layer = LayerMask.NameToLayer("GUI");
		return button;
	}

	/// <summary>A two-digit number.</summary>
	static NumberCounter Counter(string name, GameObject parent, float x, float y)
	{
		GameObject obj = Make.Object(name, parent, new Vector3(x, y, 0), typeof(NumberCounter));
		Make.Set(obj.GetComponent<NumberCounter>(), "digitSprites", new[] { Sprite("Digit0", obj, 20, 0).GetComponent<tk2dSprite>(), Sprite("Digit1", obj, -20, 0).GetComponent<tk2dSprite>() });
		return obj.GetComponent<NumberCounter>();
	}

	static void Callback(BouncingAnimation animation, GameObject target, string message)
	{
		Make.Set(animation, "callbackTarget", target);
		Make.Set(animation, "callbackName", message);
	}
}
