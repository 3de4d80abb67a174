// The BaseGameMain scene: the court (net at local z = 0, the player's half at z < 0, the enemy's at z > 0), the ball,
// both teams, the character models, the stage camera, the flow; the match GUI comes from GameMainGUI.
// The stage stands at world (10, 0, 5.07), where the game's world-space checks put the court (chase window
// x 6.5..13.5, the net line at z 5.0..5.4).
using System;
using UnityEngine;
using Make = Build;

public static class GameMainScene
{
	public static void Build()
	{
		GameObject root = Make.Object("Stage", null);
		root.transform.position = new Vector3(10f, 0f, 5.07f);
		GameObject stage = Make.Object("StageManager", root, typeof(StageManager));
		StageManager stageManager = stage.GetComponent<StageManager>();
		GameObject flow = Make.Object("ScoreAttackFlow", null, typeof(ScoreAttackFlow));
		Make.Set(stageManager, "flow", flow.GetComponent<ScoreAttackFlow>());

		// The courts, on the Court layer: each half is raised 1 cm over its free zone, which is raised 0.5 cm
		// over the sand, so the ball and the feet meet the top one.
		GameObject playerCourt = Ground("PlayerCourt", stage, 0f, -4f, 8f, 8f, 0.01f);
		GameObject enemyCourt = Ground("EnemyCourt", stage, 0f, 4f, 8f, 8f, 0.01f);
		Ground("PlayerOutCourt", stage, 0f, -6f, 14f, 12f, 0.005f);
		Ground("EnemyOutCourt", stage, 0f, 6f, 14f, 12f, 0.005f);
		Ground("OutCourt", stage, 0f, 0f, 40f, 50f, 0f);
		// The serve training's target, the enemy half (only there in the training), with its flash panel.
		GameObject target = Ground("Court", stage, 0f, 4f, 8f, 8f, 0.015f);
		target.AddComponent<MeshRenderer>();
		Make.Set(target.AddComponent<FlashPanel>(), "rend", target.GetComponent<MeshRenderer>());
		target.SetActive(Singleton<GameManager>.Instance.TrainingNum != TrainingNumType.TrainingOff);
		Make.Set(stageManager, "court", new[] { playerCourt, enemyCourt });
		Make.Set(stageManager, "trainingCourt", target);
		// The shadows' ground.
		GameObject shadowGround = Make.Object("ShadowGround", stage, typeof(BoxCollider));
		shadowGround.layer = LayerMask.NameToLayer("Ground");
		shadowGround.GetComponent<BoxCollider>().isTrigger = true;
		shadowGround.transform.localPosition = new Vector3(0f, -0.5f, 0f);
		shadowGround.transform.localScale = new Vector3(40f, 0.9f, 50f);

		// The net, from the sand (no play under it) to a 1.5 m top, kept awake by Net, its animator under
		// net_defaultpos. The game's spike flies straight from the hit (about 2.35 m high, 2 m off the net) to the
		// back of the court and crosses the net line at 1.7 m or more; a block sends the ball back from there.
		GameObject netRoot = Make.Object("net_defaultpos", stage);
		GameObject net = Make.Object("Net", netRoot, typeof(BoxCollider), typeof(Rigidbody), typeof(Animator), typeof(Net));
		net.tag = "Net";
		net.transform.localPosition = new Vector3(0f, 0.75f, 0f);
		net.transform.localScale = new Vector3(9f, 1.5f, 0.1f);
		net.GetComponent<Rigidbody>().isKinematic = true;
		net.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animators/Net");
		Make.Set(stageManager, "netDefaultpos", netRoot);

		// The block triggers, over the net top: the ball crossing the net into a side meets that side's (player 0,
		// enemy 1). That side's blocker waits 1 m behind the net (forward line + OtherTurn_ForwardPosZ).
		GameObject blocks = Make.Object("BlockCollisionManager", stage, typeof(BlockCollisionManager));
		GameObject[] blockCollision = { Block("PlayerBlockCollision", blocks, -0.6f), Block("EnemyBlockCollision", blocks, 0.6f) };
		Make.Set(blocks.GetComponent<BlockCollisionManager>(), "m_BlockCollision", blockCollision);
		Make.Set(stageManager, "blockCollisionManager", blocks.GetComponent<BlockCollisionManager>());

		Make.Set(stageManager, "servePoint", new[] { Point("PlayerServePoint", stage, 0f, -9f), Point("EnemyServePoint", stage, 0f, 9f) });
		Make.Set(stageManager, "playerDefaultPos", new[] { Point("PlayerDefaultPos0", stage, -2f, -4f), Point("PlayerDefaultPos1", stage, 2f, -4f) });
		Make.Set(stageManager, "enemyDefaultPos", new[] { Point("EnemyDefaultPos0", stage, -2f, 4f), Point("EnemyDefaultPos1", stage, 2f, 4f) });

		BuildBall(root);

		// The stage camera, registered by PlayerCamera.Awake, made current by StageManager.
		Make.Object("StageCameraManager", null, typeof(StageCameraManager));
		GameObject cameraObj = Make.Object("PlayerCamera", root, new Vector3(0f, 3f, -14f), typeof(Camera), typeof(PlayerCamera));
		PlayerCamera camera = cameraObj.GetComponent<PlayerCamera>();
		Transform cameraCenter = Point("MainCameraPosition", stage, 0f, -4f).transform;

		// The teams: PlayerManager with Player0/1 on court 0, EnemyManager with Enemy0/1 on court 1.
		GameObject players = Make.Object("PlayerManager", root, typeof(PlayerManager));
		PlayerManager playerManager = players.GetComponent<PlayerManager>();
		CharacterBase[] player = { Character("Player0", players, typeof(Player)), Character("Player1", players, typeof(Player)) };
		for (int i = 0; i < 2; i++) Make.Set(player[i], "playerNumber", i);
		Make.Set(playerManager, "characterObj", player);
		Make.Set(playerManager, "court", playerCourt.transform);
		Make.Set(playerManager, "m_PlayerParam", Resources.Load<PlayerSettingParameter>("PlayerSettingParameter"));
		Make.Set(playerManager, "mainCamera", camera);
		Make.Set(playerManager, "mainCameraPosition", cameraCenter);
		// The marker under the server, and a marker that follows its x on the net line.
		GameObject marker = Make.Object("ControllerPoint", players, typeof(ControllerPoint), typeof(MeshRenderer));
		GameObject markerX = Make.Object("ServeLine", players, typeof(SetPosition), typeof(MeshRenderer));
		Make.Set(markerX.GetComponent<SetPosition>(), "targetTransform", new[] { player[0].transform, player[1].transform });
		Make.Set(markerX.GetComponent<SetPosition>(), "point", marker.GetComponent<ControllerPoint>());
		Make.Set(playerManager, "controllerPoint", marker.GetComponent<ControllerPoint>());
		Make.Set(camera, "chaseTarget", player[0].transform);
		Make.Set(camera, "mLookTarget", player[0].transform);

		GameObject enemies = Make.Object("EnemyManager", root, typeof(EnemyManager));
		EnemyManager enemyManager = enemies.GetComponent<EnemyManager>();
		Make.Set(enemyManager, "characterObj", new[] { Character("Enemy0", enemies, typeof(Enemy)), Character("Enemy1", enemies, typeof(Enemy)) });
		Make.Set(enemyManager, "court", enemyCourt.transform);
		enemyManager.mNowCourt = 1;
		Make.Set(enemyManager, "m_EnemyParam", Resources.Load<EnemySettingParameter>("EnemySettingParameter"));

		// The receive circle of the chaser (debug).
		Make.Object("HitCircleBest", root, typeof(MeshRenderer), typeof(HitCircleBest));

		// Shared character data: the animator, the eight models, unit scales, the animation settings.
		GameObject data = Make.Object("CharacterDataBase", null, typeof(CharacterDataBase));
		CharacterDataBase dataBase = data.GetComponent<CharacterDataBase>();
		dataBase.animatorController = Resources.Load<RuntimeAnimatorController>("Animators/Character");
		dataBase.characterModel = new GameObject[8];
		for (int i = 0; i < 8; i++) dataBase.characterModel[i] = Model("pc" + i.ToString("D2"));
		dataBase.defaultData = new CharacterInfoExcelData.CharacterInfo
		{
			_ReceiveHeight = 1f, _ReceiveRadius = 1f, _ReceiveDiveHeight = 1f, _ReceiveDiveRadius = 1f, _TossHeight = 1f,
			_TossRadius = 1f, _JumpHeight = 1f, _AdjustAttackTiming = 1f, _MoveSpeed = 1f, _AttackFlowHeight = new[] { 1f, 1f, 1f, 1f, 1f },
		};
		dataBase.animationSettingParameter = Resources.Load<AnimationSettingParameter>("AnimationSettingParameter");

		GameMainGUI.Build(flow.GetComponent<StageFlowBase>(), stage, Resources.Load<PlayerSettingParameter>("PlayerSettingParameter"), Resources.Load<GUISettingParameter>("GUISettingParameter"));
	}

	/// <summary>The ball: the BallManager object itself is the body (kept still until the serve releases it).</summary>
	static void BuildBall(GameObject root)
	{
		GameObject ball = Make.Object("Ball", root, typeof(Rigidbody), typeof(SphereCollider), typeof(Animator), typeof(BallManager));
		ball.tag = "Ball";
		ball.GetComponent<Rigidbody>().isKinematic = true;
		ball.GetComponent<SphereCollider>().radius = 0.11f;
		ball.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animators/Ball");
		BallManager manager = ball.GetComponent<BallManager>();
		// The serve clip holds the ball in the server's hand.
		GameObject hand = Make.Object("AnimationPos", ball, new Vector3(0.45f, 1.5f, 0f));
		Shadow(ball);

		GameObject trail = Make.Object("Trail", root, typeof(TrailRenderer));
		GameObject fire = Make.Object("FireEffect", ball, typeof(AudioSource), typeof(Audio));
		fire.GetComponent<AudioSource>().clip = AudioClip.Create("SE_Fire", 44100, 1, 44100, false);
		fire.SetActive(false);
		Make.Set(manager, "Ball", ball);
		Make.Set(manager, "animationPos", hand.transform);
		Make.Set(manager, "fallPoint", Make.Object("FallPoint", root, typeof(MeshRenderer)));
		Make.Set(manager, "aimPoint", Make.Object("AimPoint", root, typeof(MeshRenderer)));
		Make.Set(manager, "trailRenderer", trail.transform);
		Make.Set(manager, "trailRendererTime", 0.3f);
		Make.Set(manager, "fireEffect", fire);
		Make.Set(manager, "sandEffect", Effect("SandEffect").gameObject);
		Make.Set(manager, "aiShootPosition", Make.Object("AiShootPosition", root).transform);
		Make.Set(manager, "serveTiming", 3.0f);
		Make.Set(manager, "serveBallVec", 6.0f);
		Make.Set(manager, "serveLateTiming", 0.3f);
		Make.Set(manager, "superSpikePower", 1.5f);
		Make.Set(manager, "m_BallParam", Resources.Load<BallSettingParameter>("BallSettingParameter"));
		Make.Set(manager, "m_DummyBallAfter", Dummy("DummyBallAfter", root));
		Make.Set(manager, "m_PlayerAttackShotNavi", Make.Object("PlayerAttackShotNavi", root, typeof(UnityEngine.AI.NavMeshAgent)).GetComponent<UnityEngine.AI.NavMeshAgent>());
		Make.Set(manager, "m_PlayerShotNavi", Make.Object("PlayerShotNavi", root, typeof(UnityEngine.AI.NavMeshAgent)).GetComponent<UnityEngine.AI.NavMeshAgent>());
	}

	/// <summary>A character: the controller on the ground, the ball hit points (receive, toss, attack), the name point.</summary>
	static CharacterBase Character(string name, GameObject parent, Type type)
	{
		GameObject obj = Make.Object(name, parent, typeof(CharacterController));
		obj.tag = "Character";
		obj.layer = LayerMask.NameToLayer("Character");
		obj.GetComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
		obj.GetComponent<CharacterController>().radius = 0.3f;
		CharacterBase character = (CharacterBase)obj.AddComponent(type);
		Make.Set(character, "ballHitPoint", new[] { Point("ReceivePoint", obj, 0f, 0.8f, 0.5f).transform, Point("TossPoint", obj, 0f, 2f, 0.3f).transform, Point("AttackPoint", obj, 0f, 2.6f, 0.5f).transform });
		character.namePoint = Point("NamePoint", obj, 0f, 0f, 2.3f).transform;
		Make.Set(character, "sand_Effect", Effect("CharacterSandEffect"));
		Shadow(obj);
		return character;
	}

	/// <summary>A blank model prefab: hair, body (face and body materials), the two hands, an Animator.</summary>
	static GameObject Model(string name)
	{
		GameObject model = Make.Object(name, null, typeof(Animator));
		Make.Object("hair", model, typeof(MeshRenderer));
		Make.Object("body", model, typeof(MeshRenderer)).GetComponent<MeshRenderer>().materials = new[] { new Material(), new Material() };
		Make.Object("hand_00", model, typeof(MeshRenderer));
		Make.Object("hand_01", model, typeof(MeshRenderer));
		return Engine.Asset(model);
	}

	/// <summary>An effect prefab that removes itself when its animation ends.</summary>
	static SimpleEffect Effect(string name)
	{
		GameObject obj = Make.Object(name, null, typeof(Animation), typeof(SimpleEffect));
		Make.Set(obj.GetComponent<SimpleEffect>(), "targetAnimation", obj.GetComponent<Animation>());
		return Engine.Asset(obj).GetComponent<SimpleEffect>();
	}

	static void Shadow(GameObject parent)
	{
		Make.Set(Make.Object("RoundShadow", parent, typeof(RoundShadow), typeof(MeshRenderer)).GetComponent<RoundShadow>(), "raycastOffsetHeight", 0.5f);
	}

	/// <summary>A solid box on the Court layer, w x d wide, 10 cm thick, its top at height top.</summary>
	static GameObject Ground(string tag, GameObject parent, float x, float z, float w, float d, float top)
	{
		GameObject obj = Make.Object(tag, parent, typeof(BoxCollider));
		obj.tag = tag;
		obj.layer = LayerMask.NameToLayer("Court");
		obj.transform.localPosition = new Vector3(x, top - 0.05f, z);
		obj.transform.localScale = new Vector3(w, 0.1f, d);
		return obj;
	}

	static GameObject Block(string name, GameObject parent, float z)
	{
		GameObject obj = Make.Object(name, parent, typeof(BoxCollider), typeof(BlockCollision));
		obj.tag = "BlockCollision";
		obj.GetComponent<BoxCollider>().isTrigger = true;
		obj.transform.localPosition = new Vector3(0f, 2.5f, z);
		obj.transform.localScale = new Vector3(9f, 2f, 1.2f);
		return obj;
	}

	static GameObject Point(string name, GameObject parent, float x, float z) { return Point(name, parent, x, 0f, z); }

	static GameObject Point(string name, GameObject parent, float x, float y, float z)
	{
		return Make.Object(name, parent, new Vector3(x, y, z));
	}

	static Rigidbody Dummy(string name, GameObject root)
	{
		Rigidbody body = Make.Object(name, root, typeof(Rigidbody)).GetComponent<Rigidbody>();
		body.isKinematic = true;
		return body;
	}
}
