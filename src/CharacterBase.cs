/*
 * Runs one character of a two-a-side beach volleyball match in Unity. Awake loads the character's
 * stats from resource tables, builds its model and textures, adds trigger colliders and fills the
 * shared state masks. LateUpdate turns the character toward the ball or the far court, then
 * decides when to start toss and receive animations from the ball's predicted travel. AddMove adds
 * velocity under a speed cap, and MoveUpdate applies gravity, keeps the character inside court
 * areas, moves it and decays the speed. HitBallCommon reads the team manager's touch count and
 * BallManager's flags to pick attack, block, toss or receive, and subclasses extend it through the
 * virtual Override and hook methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Holds the per-character state used by both sides of the match; whether it is the
/// human-controlled side is decided at run time by the presence of a Player component and by the
/// isControlplayer flags, not by subclassing alone.
/// </summary>
public class CharacterBase : MonoBehaviour
{
	#region 列挙子.

	/// <summary>
	/// Each value is a distinct single bit, so several states can be summed into the static int
	/// masks and tested with (int)state &amp; mask. NormalWait uses bit 11 although it is declared
	/// second, so numeric order does not follow declaration order.
	/// </summary>
	public enum State
	{
		Wait = (1 << 0),
		NormalWait = (1 << 11),
		ServeWait = (1 << 1),
		ServeToss = (1 << 2),
		ServeAttack = (1 << 3),
		Receive = (1 << 4),
		Toss = (1 << 5),
		Attack = (1 << 6),
		Block = (1 << 7),
		Jump = (1 << 8),
		AttackWait = (1 << 9),
		TrainingWait = (1 << 10),
	}

	/// <summary>
	/// These values are written to the Animator integer "move_direct". Wait is -1, so the four
	/// directions take 0 to 3; the value 10 is also written to that parameter elsewhere and lies
	/// outside this enum.
	/// </summary>
	public enum MoveState
	{
		Wait = -1,
		Front,
		Right,
		Back,
		Left,
	}

	/// <summary>
	/// Open and Hold index the two-element mHandObj array filled in Awake; Num is its length.
	/// </summary>
	public enum HandState
	{
		Open,
		Hold,
		Num,
	}

	/// <summary>
	/// FaceChange pads the numeric value to two digits to build a texture suffix, so NOMAL loads
	/// "_face00" and SORROW loads "_face03".
	/// </summary>
	public enum FACE_STATUS
	{
		NOMAL,
		SMILE,
		JOY,
		SORROW,
	}

	#endregion

	/// <summary>
	/// Shared by every instance and incremented once per Awake. Both branches of Awake then
	/// overwrite ModelNo, so the value assigned from it never survives.
	/// </summary>
	static private int debug_character_counter = 0;//キャラのカウンター.

	#region 演出用変数.

	/// <summary>
	/// Set when AnimationUpdate starts a toss or receive animation and cleared by AnimationInit;
	/// while it is true the chase and receive checks are skipped and only the countdown runs.
	/// </summary>
	bool mStartAnimation = false;//アニメーションの開始フラグ.
	/// <summary>
	/// Starts at minus the hit lead time in seconds and grows by Time.deltaTime each frame; once it
	/// reaches zero the animator speed is restored and mActionFlg is set.
	/// </summary>
	float mAnimationCount = 0;//アニメーションの処理カウント.

	#endregion

	#region スプライト,エフェクト関連.

	/// <summary>
	/// Becomes true once a frame's movement exceeds MonitoringMoveRate and is cleared after a sand
	/// burst or by InitMoveSpeed, so each run-then-stop produces one burst.
	/// </summary>
	bool EffectFlag = false;//エフェクトの発生フラグ.


	/// <summary>
	/// ボールが当たる当たり判定の場所はパラメータでセッション
	/// CharacterBaseInspector参照
	/// 当たり判定の場所は[ b0]っぽい名前
	/// </summary>
	[SerializeField]
	protected Transform[] ballHitPoint;//ボールを当てられる場所.

	/// <summary>
	/// 名前を表示する位置.
	/// </summary>
	[SerializeField]
	public Transform namePoint; //キャラクターの名前表示.

	//エフェクト用オブジェクト.
	[SerializeField]
	private SimpleEffect sand_Effect;//砂.

	#endregion

	#region 参照オブジェクト.


	/// <summary>
	/// 状態確認用の記述.
	/// </summary>
	[SerializeField]
	[Header("状態(確認用)")]
	private State mCheckNowState;

	/// <summary>
	/// Filled with CopyData from one row of the shared table, then changed by SetPowerUp (Player
	/// objects only) and MultiplyScale in Awake.
	/// </summary>
	protected CharacterInfoExcelData.CharacterInfo myData;//エクセルデータ.

	/// <summary>
	/// Static and loaded on the first Awake that finds it null; every later character reads the
	/// same table.
	/// </summary>
	static CharacterInfoExcelData mExcelData = null;//エクセルクラス.
	/// <summary>
	/// Holds "pc" plus the two-digit ModelNo; Awake and FaceChange use it as both the texture
	/// folder name and the file name prefix.
	/// </summary>
	protected string modelNumber;

	#endregion

	#region 基本数値.

	protected Transform mCharacterTransform;//キャラクターのトランスフォーム.

	protected int mCharacterNo;//キャラクター番号.
	protected int mModelNo;//キャラクターモデル番号.
	protected GameObject mModel;//キャラクターモデルオブジェクト.
	protected CharacterController mCharacterController;//キャラクターコントローラー.
	protected Animator mAnimator;//アニメーター.
	/// <summary>
	/// Set to Random.Range(0, 9), so 0 to 8, by ServeInit and on entry to AttackWait.
	/// </summary>
	protected int mSelectDitrect = 0;//サーブの方向確認用.
	/// <summary>
	/// Gives the ball touch count, court index and partner lookup for this character's team; every
	/// rally method dereferences it.
	/// </summary>
	protected CharacterSingletonBase mMyManager;//自分のマネージャー.
	protected CharacterSingletonBase mOtherManager;//相手側のマネージャー.
	/// <summary>
	/// Peak jump height computed once in Awake from JunpSpeed, JunpTime and the stage gravity.
	/// </summary>
	protected float mMaxJunpHeight;//ジャンプの最大値.

	//各種当たり判定用コライダー
	protected BoxCollider receiveCollider;//レシーブ判定用.
	/// <summary>
	/// All four boxes are triggers added in Awake. CollisionBlock switches between two sets: the
	/// block box alone, or the other three without it.
	/// </summary>
	protected BoxCollider receiveDiveCollider;//ダイブレシーブ判定用.
	protected BoxCollider tossCollider;//トスを受けて判定用.
	protected BoxCollider blockCollider;//ブロック判定用.

	/// <summary>
	/// Created only on objects that carry a Player component, so it stays null on the others;
	/// ReceiveCollisionSetActive and the receive branch of HitBallCommon dereference it.
	/// </summary>
	protected SphereCollider mReceiveCollision;//レシーブモード時の当たり判定.

	/// <summary>
	/// Counts this character's successful touches and ReflexCountUp calls. ReflexSet divides its
	/// random roll by 3 while the count is below 3 and by 2 while it is below 6, so the delay roll
	/// comes out smaller early on.
	/// </summary>
	protected int mReflexCounter = 0;
	/// <summary>
	/// Each Time/Kakuritu pair is decoded from one myData value in Awake. The matching Counter
	/// field is a frame counter that ReflexSet sets to 0 or a random start (a delay is pending) or
	/// to 1000 (no delay); in this class only the T counter is advanced, and the R counter is
	/// tested for zero in HitBallCommon.
	/// </summary>
	protected int mReflexTimeR;
	protected int mReflexKakurituR;
	protected int mReflexCounterR;
	protected int mReflexTimeDR;
	protected int mReflexKakurituDR;
	protected int mReflexCounterDR;
	protected int mReflexTimeT;
	protected int mReflexKakurituT;
	protected int mReflexCounterT;
	protected int mReflexTimeA;
	protected int mReflexKakurituA;
	protected int mReflexCounterA;

	protected int mPosisionFlg;//キャラクターの向き

	/// <summary>
	/// Set true when a receive or dive animation starts and false when the touch count leaves the
	/// toss and receive cases.
	/// </summary>
	protected bool mReceiveAnimFlg;//レシーブ中のアニメーション中止信号．
	/// <summary>
	/// Lets the action block of HitBallCommon run when it is also this character's turn;
	/// AnimationInit clears it after every handled contact.
	/// </summary>
	protected bool mActionFlg;//アタックしたかどうかのフラグ.
	/// <summary>
	/// Small state machine for the rally-end pose: 0 waits one frame, 1 keeps requesting the
	/// victory idle, and when play resumes while still 1 it plays the end trigger and returns to 0.
	/// </summary>
	protected int mEndAnimFlg;//エンドアニメーション再生開始用.
	/// <summary>
	/// Tracks the last animation requested. WalkAnimation only checks whether it is Wait or
	/// MoveFront, to avoid sending the idle motion again every frame.
	/// </summary>
	protected CharacterAnimation.AnimationState mAnimNameFlg = CharacterAnimation.AnimationState.Wait;//アニメーション状態を記録.
	/// <summary>
	/// Set to 5 by LookAtBall when the character turns in place; WalkAnimation counts it down over
	/// that many idle frames before forcing move_direct back to Wait.
	/// </summary>
	protected int mAnimNameCnt = 0;
	/// <summary>
	/// Previous frame's world rotation, kept so LookAtBall can measure how far the yaw changed.
	/// </summary>
	protected Quaternion mlocalRotation;//確認用.
	/// <summary>
	/// Compared with StageManager.NowTurn to decide whether this character may act.
	/// </summary>
	protected StageManager.Turn mType;

	#endregion

	#region カスタマイズ内容確認用.

	/// <summary>
	/// Multiplies the horizontal parts of every AddMove input; 0.5 halves walking speed, and the
	/// vertical part is left alone.
	/// </summary>
	[SerializeField]
	protected float limitSpeed = 1;//スピード調整用.

	#endregion

	#region ダメージ用.

	/// <summary>
	/// Computed only for Player objects, as DefaultWidth plus GrowthWidth times the first power-up
	/// level, clamped to 0 to 100.
	/// </summary>
	protected float mGreatRate = 0;
	protected float mGoodRate = 0;

	#endregion

	#region ステイト関連の変数

	protected State mNowState = State.Wait;//現在の状態.
	/// <summary>
	/// Index 0 holds the open-hand mesh and index 1 the holding-hand mesh; both are passed to
	/// CharacterAnimation.Init.
	/// </summary>
	private GameObject[] mHandObj;//ボールを掴んだ時に色を変える用.

	//キャラクターの速度ベクトル.
	protected Vector3 mMoveSpeed = Vector3.zero;
	//キャラクターの移動目標位置.
	protected Vector3 mChasePoint = Vector3.zero;
	/// <summary>
	/// LookAtBall stops turning toward the ball once the horizontal distance to it is this value or
	/// less, which keeps the character from spinning when the ball is overhead.
	/// </summary>
	private float mLookAtFix = 1.5f;
	#endregion

	/// <summary>
	/// Added as a component in Awake; all trigger, crossfade and integer animation changes go
	/// through it.
	/// </summary>
	protected CharacterAnimation mCharacterAnimation;		//アニメーション制御用のクラス．update毎に定数を取り出し，アニメーション指定する．

	/// <summary>
	/// Outside serve states MoveUpdate uses this to keep the character on one half of the z axis:
	/// true clamps z to at least 0.5, false clamps it to at most -0.5.
	/// </summary>
	protected bool coatWhichFlag = false;

	/// <summary>
	/// State列挙型にビット演算（&演算子）ができると思っていたのですが出来ないので
	/// 自力で状態判定できるように定数を追加した
	/// </summary>
	public static int MOVE_STATE = 0;//動ける可能性のある状態.
	/// <summary>
	/// These masks are static and stay zero until the first Awake fills them; a test against a zero
	/// mask is always false. Example: NORMAL_STATE = 2048 + 1 = 2049, so both NormalWait and Wait
	/// match it.
	/// </summary>
	public static int BALL_CONTROL_STATE = 0;//ボールが操作できる状態.
	public static int ATTACK_STATE = 0;//アタック状態.
	public static int SERVE_STATE = 0;//サーブの状態.
	/// <summary>
	/// Filled as ServeToss plus ServeAttack, 4 + 8 = 12.
	/// </summary>
	public static int DONT_CONTROL_STATE = 0;
	public static int MOVE_ANIMATION_STATE = 0;//移動アニメーションにチェンジできる可能性のある状態.
	public static int NORMAL_STATE = 0;


	#region レシーブフラグ.

	/// <summary>
	/// Lets AnimationUpdate run its toss and receive logic even when this character is not the
	/// team's chase character.
	/// </summary>
	protected bool mReceiveActive = false;//レシーブうｰけｰ.
	/// <summary>
	/// While it is true, a successful player receive also disables the receive sphere.
	/// </summary>
	protected bool isServeEntitled = false;//サーブレシーブの権限.

	#endregion

	#region ブロックレシーブ用.

	/// <summary>
	/// Static, so one value is shared by every character. It is rerolled as Random.Range(-1.5, 1.5)
	/// times _ReflexB when a serve is struck and when a blocker lands.
	/// </summary>
	private static float blockOffset = 0;

	#endregion


	#region マネージャー.

	/// <summary>
	/// 開始処理.
	/// </summary>
	private void Start()
	{
	}

	#endregion

	#region プログラム.

	/// <summary>
	/// 初期化処理.
	/// </summary>
	void Awake()
	{
		// Caches the transform and CharacterController before anything below uses them; MoveUpdate
		// moves through this controller.
		mCharacterTransform = gameObject.transform;//キャラクタートランスフォーム.
		mCharacterController = GetComponent<CharacterController>();//コントローラーを返す.

		// The branch below depends on whether the object name contains "Player". The name's last
		// character is parsed with int.Parse as the roster or opponent index, so it must be a
		// single digit or Awake throws.
		ModelNo = debug_character_counter;//モデル番号.

		debug_character_counter ++;

		//めんどくさくて一時退避.
		string p = gameObject.transform.name;//オブジェクト名.

		// キャラクター番号
		int characterIndex = int.Parse(this.name.Substring(this.name.Length - 1));

		// プレイヤー
		if (name.Contains("Player"))
		{

			//プレイヤー情報にアクセス.

			ModelNo = Singleton<GameManager>.Instance.IsUseCharaNum[characterIndex];

			// Lazy load of the shared table; the CPU branch repeats the same check, so whichever
			// character wakes first loads it.
			if (mExcelData == null)
			{
				mExcelData = Resources.Load<CharacterInfoExcelData>("CharacterInfo");
			}

			myData = new CharacterInfoExcelData.CharacterInfo();

			// The row is chosen directly by ModelNo for player characters.
			myData.CopyData(mExcelData.CharacterDataArry[ModelNo]);

		}
		else
		{
			//オープン戦情報にアクセス
			TournamentInfoExcelData TournamentExcelData = new TournamentInfoExcelData();
			// Loads the tournament table; the freshly constructed instance on the line above is
			// replaced by this result.
			TournamentExcelData = Resources.Load<TournamentInfoExcelData>("TournamentInfo");//キャラデータセット.

			TournamentInfoExcelData.TournamentInfo enemyData = new TournamentInfoExcelData.TournamentInfo();

			// The tournament row is chosen by the current StageNo and gives the opponent model
			// numbers.
			enemyData.CopyData(TournamentExcelData.TournamentDataArry[Singleton<GameManager>.Instance.StageNo]);

			// ModelNo comes from the opponent list at this character's index.
			ModelNo = enemyData._Opponent[characterIndex];

			if (mExcelData == null)
			{
				mExcelData = Resources.Load<CharacterInfoExcelData>("CharacterInfo");
			}
			
			//念のため初期化.

			myData = new CharacterInfoExcelData.CharacterInfo();

			// Indexed by ModelNo, so with 16 entries ModelNo must be 0 to 15. When the entry
			// equals StageNo the stats come from row ModelNo + 16, otherwise from row ModelNo +
			// 32.
			int[] SymbolColorArry = {11, 10, 6, 2, 3, 4, 8, 1, 1, 12, 5, 13, 7, 0, 0, 2 };

			if(SymbolColorArry[ModelNo]== Singleton<GameManager>.Instance.StageNo)
			myData.CopyData(mExcelData.CharacterDataArry[ModelNo + 16]);//サーブトスはするけど打ってこない奴（オープン戦で1つ目）
			else
			myData.CopyData(mExcelData.CharacterDataArry[ModelNo + 32]);//トスしないしアタックも打たない奴（オープン戦で2戦目）

		}// CPU.

	
		// Power-ups and timing widths apply only to objects that carry a Player component.
		if (GetComponent<Player>())
		{
			// Three levels are read from IsPowerUpCharacter[i, ModelNo]. Only levels[0] feeds the
			// timing widths: DefaultWidth 20, GrowthWidth 5 and level 2 give 30, kept within 0 to
			// 100.
			var levels = new float[3];
			for (var i = 0; i < 3; i++)
			{
				levels[i] = Singleton<GameManager>.Instance.IsPowerUpCharacter[i, ModelNo];
			}
			myData.SetPowerUp(levels);
			mGreatRate = Mathf.Clamp(CharacterSingleton<PlayerManager>.Instance.PlayerParam.GreatWidth.DefaultWidth + CharacterSingleton<PlayerManager>.Instance.PlayerParam.GreatWidth.GrowthWidth * levels[0], 0, 100);
			mGoodRate = Mathf.Clamp(CharacterSingleton<PlayerManager>.Instance.PlayerParam.GoodWidth.DefaultWidth + CharacterSingleton<PlayerManager>.Instance.PlayerParam.GoodWidth.GrowthWidth * levels[0], 0, 100);
		}
		// Applied to every character after the power-ups.
		myData.MultiplyScale(Singleton<CharacterDataBase>.Instance.defaultData);//ステータスの倍率.

		// The prefab is chosen by ModelNo % 8 while textures use the full ModelNo, so ModelNo 12
		// uses prefab 4 with textures from folder "pc12".
		mModel = Instantiate(Singleton<CharacterDataBase>.Instance.characterModel[ModelNo % 8]);//モデル情報.
		mModel.transform.parent = mCharacterTransform;
        mModel.transform.localPosition = Vector3.zero;

		//テクスチャ差分の作成.
		string modelName = "pc" + ModelNo.ToString("D2");
   
		// ModelNo 5 gives "pc05", so the hair texture path becomes
		// Texture/Character/pc05/pc05_hair00.
		modelNumber = modelName;
		// The model must have children named "hair", "body", "hand_00" and "hand_01"; Find returns
		// null otherwise and the GetComponent call throws.
		Renderer partRenderer = mModel.transform.Find("hair").GetComponent<Renderer>();
		Material partMaterial = partRenderer.materials[0];
		partMaterial.mainTexture = Resources.Load("Texture/Character/" + modelName + "/" + modelName + "_hair00", typeof(Texture)) as Texture;
		//顔と体はどちらかになるかを決める.
		partRenderer = mModel.transform.Find("body").GetComponent<Renderer>();
		// Indexed by ModelNo % 8, this picks which of the body renderer's two material slots gets
		// the face texture; the other slot gets the body texture.
		int[] faceMode = { 1, 1, 1, 1, 1, 1, 0, 0};
		for (int i = 0;i < 2;i++)
		{
			partMaterial = partRenderer.materials[i];
			if (i == faceMode[ModelNo%8])
			{
				partMaterial.mainTexture = Resources.Load("Texture/Character/" + modelName + "/" + modelName + "_face00", typeof(Texture)) as Texture;
			}else
			{
				partMaterial.mainTexture = Resources.Load("Texture/Character/" + modelName + "/" + modelName + "_body00", typeof(Texture)) as Texture;
			}
		}
		// Both hand meshes share the body texture.
		partRenderer = mModel.transform.Find("hand_00").GetComponent<Renderer>();
		partMaterial = partRenderer.materials[0];
		partMaterial.mainTexture = Resources.Load("Texture/Character/" + modelName + "/" + modelName + "_body00", typeof(Texture)) as Texture;

		partRenderer = mModel.transform.Find("hand_01").GetComponent<Renderer>();
		partMaterial = partRenderer.materials[0];
		partMaterial.mainTexture = Resources.Load("Texture/Character/" + modelName + "/" + modelName + "_body00", typeof(Texture)) as Texture;

		//アニメーションコントローラーの取得
		mAnimator = GetComponentInChildren<Animator>();
		// ゴリ押し.
		mAnimator.runtimeAnimatorController = Singleton<CharacterDataBase>.Instance.animatorController;


		//こっから当たり判定.
		receiveCollider = gameObject.AddComponent<BoxCollider>();
		// Four separate BoxColliders on the same object; the receive, dive and toss boxes are
		// sized from myData below, while the block box has a fixed center.
		receiveDiveCollider = gameObject.AddComponent<BoxCollider>();
		tossCollider = gameObject.AddComponent<BoxCollider>();
		blockCollider = gameObject.AddComponent<BoxCollider>();

		// The radius is used for both x and z, and the center is raised by half the height so the
		// box stands on the feet: height 2 gives center y 1 and spans 0 to 2.
		receiveCollider.size = new Vector3(myData._ReceiveRadius, myData._ReceiveHeight, myData._ReceiveRadius);
		receiveCollider.center = new Vector3(0, myData._ReceiveHeight / 2.0f, 0);
		receiveCollider.isTrigger = true;//あたり判定.

		receiveDiveCollider.size = new Vector3(myData._ReceiveDiveRadius, myData._ReceiveDiveHeight, myData._ReceiveDiveRadius);
		receiveDiveCollider.center = new Vector3(0, myData._ReceiveDiveHeight / 2.0f, 0);
		receiveDiveCollider.isTrigger = true;//ダイブ当たり判定.

		tossCollider.size = new Vector3(myData._TossRadius, myData._TossHeight, myData._TossRadius);
		tossCollider.center = new Vector3(0, myData._TossHeight / 2.0f, 0);
		tossCollider.isTrigger = true;//トス当たり判定.

		// The block box starts disabled and is only turned on by CollisionBlock(false).
		blockCollider.size = new Vector3(myData._BlockSizeX, myData._BlockSizeY, myData._BlockSizeZ);
		blockCollider.center = new Vector3(0, 0.75f, 0.01f);
		blockCollider.isTrigger = true;//ブロック当たり判定.
		blockCollider.enabled = false;//ブロックフラグ.


		if (GetComponent<Player>())
		{
			// The sphere for the controlled receive takes its radius from the receive data and its
			// height from PlayerParam, and stays off until ReceiveCollisionSetActive(true).
			mReceiveCollision = gameObject.AddComponent<SphereCollider>();
			mReceiveCollision.isTrigger = true;
			mReceiveCollision.radius = myData._ReceiveRadius;
			mReceiveCollision.center = new Vector3(0,CharacterSingleton<PlayerManager>.Instance.PlayerParam.ControlReceiveCollisionHeight,0);
			mReceiveCollision.enabled = false;

		}

		// Each reflex value packs two numbers: the last two digits plus 15 give the frame delay,
		// and the hundreds and above give the Kakuritu threshold. Example: 4520 gives 20 + 15 = 35
		// and 45. The attack value gets no +15 offset.
		mReflexTimeR = ((int)myData._ReflexR % 100) + 15;
		mReflexKakurituR = (int)myData._ReflexR / 100;

		mReflexTimeDR = ((int)myData._ReflexDR % 100) + 15;
		mReflexKakurituDR = (int)myData._ReflexDR / 100;

		mReflexTimeT = ((int)myData._ReflexT % 100) + 15;
		mReflexKakurituT = (int)myData._ReflexT / 100;

		mReflexTimeA = (int)myData._ReflexA % 100;
		mReflexKakurituA = (int)myData._ReflexA / 100;

		// 1000 is above any decoded delay, so no character waits until ReflexSet rolls new
		// counters.
		mReflexCounterR = 1000;
		mReflexCounterDR = 1000;
		mReflexCounterT = 1000;
		mReflexCounterA = 1000;

		mReflexCounter = 0;
		mEndAnimFlg = 0;

		// Works out to v²/(2·-g) with v = JunpSpeed. Example: v = 10 and gravity -20 give JunpTime
		// 0.5 and height 10·0.5 − 20·0.25/2 = 2.5.
		mMaxJunpHeight = (JunpSpeed * JunpTime) - ((-Singleton<StageManager>.Instance.gravity) * JunpTime * JunpTime/ 2);

		mHandObj = new GameObject[2];
		// Relies on Unity naming the instantiated model "pcNN(Clone)" with NN = ModelNo % 8;
		// renaming the model object breaks both lookups.
		mHandObj[(int)HandState.Open] = mCharacterTransform.Find("pc" + (ModelNo % 8).ToString("D2") + "(Clone)").Find("hand_00").gameObject;
		mHandObj[(int)HandState.Hold] = mCharacterTransform.Find("pc" + (ModelNo % 8).ToString("D2") + "(Clone)").Find("hand_01").gameObject;
		
		//ボール用の定数初期化.
		mCharacterAnimation = gameObject.AddComponent<CharacterAnimation>();
		// Must run after the animator controller is replaced and the hand objects are found, since
		// it receives both.
		mCharacterAnimation.Init(mAnimator, mHandObj, 0.0f,Singleton<CharacterDataBase>.Instance.animationSettingParameter);

		// Subclass setup runs after all base setup, but for the first character created the static
		// masks below are still zero at this point.
		AwakeInit();


		//Enumにビット演算できるようにしよう.
		//小数点以下を消したいので int型.
		if (MOVE_STATE == 0)
		{
			// The guard works because MOVE_STATE becomes 1 + 2 + 16 = 19 on the first pass, so
			// later characters skip this block and reuse the shared values.
			MOVE_STATE = (int)State.Wait + (int)State.ServeWait + (int)State.Receive;
			BALL_CONTROL_STATE = (int)State.Jump;
			ATTACK_STATE = (int)State.Attack + (int)State.Jump + (int)State.AttackWait;
			SERVE_STATE = (int)State.ServeAttack + (int)State.ServeToss + (int)State.ServeWait;
			DONT_CONTROL_STATE = (int)State.ServeToss + (int)State.ServeAttack;
			MOVE_ANIMATION_STATE = (int)State.Wait + (int)State.ServeWait + (int)State.Receive + (int)State.Toss + (int)State.NormalWait;
			NORMAL_STATE = (int)State.NormalWait + (int)State.Wait;
		}



	}
	protected virtual void AwakeInit()
	{
	}
	/// <summary>
	/// プレイヤーのアニメーション制御.
	/// </summary>
	void AnimationUpdate()
	{
		//キャラクターのアニメーションが基本的なアニメーション流し続けるかどうか.
		AnimatorStateInfo mAnimatorStateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);

		// The prediction runs only while this character is the chase character or has receive
		// active, no touch animation is running, it is this side's turn and the rally has not
		// ended.
		if ((MyManager.ChaseCharactor == this || mReceiveActive)
			&& !mStartAnimation && Singleton<StageManager>.Instance.NowTurn == mType && !Singleton<BallManager>.Instance.PlayEndFlg)
		{//サーブレシーブするときはどうする.

			// mAnimeSpped is never changed from 1.0, so the animator speed becomes 1 and the
			// countdown equals the hit lead time in seconds.
			float mHitFrame = 0.0f;//当たりフレーム数.
			Vector3 mMoveDistance = Vector3.zero;//移動距離.
			Vector3 BallvHPoint = Vector3.zero;//キャラクターと、ボールの当たり判定点の距離.
			float mAnimeSpped = 1.0f;//アニメーションの再生速度.

			// Both sides are squared distances, so nothing happens until the character is within
			// the fall-point radius of where the ball will land.
			if (Singleton<BallManager>.Instance.FallPointDistanceSqr(mCharacterTransform) < Singleton<StageManager>.Instance.FallPointSizeSqr)
			{
				/**==============================================
				 **		ボールタッチカウントのif文↓
				 ** 
				 **  ・ボールタッチカウント==1
				 **		この状態でトス処理の条件分岐
				 **  ・ボールタッチカウント==0
				 **		この状態でレシーブ処理の条件分歧
				 **  ・それ以外
				 **		操作できる状態にする
				 ***============================================**/
				if (MyManager.BallTouchCount == (int)CharacterSingletonBase.TouchCount.Toss)
				{//2ボール目はトス.
					mHitFrame = Singleton<StageManager>.Instance.tossBallHitFrame / 60.0f;
					// This predicts how far the ball travels before the hit moment, the frame
					// count turned into seconds as in the receive branch below.
					mMoveDistance = -(Singleton<BallManager>.Instance.GetComponent<Rigidbody>().velocity * mHitFrame + new Vector3(0f, Physics.gravity.y, 0f) * mHitFrame * mHitFrame);
					// Vector from this character's hit point for the current touch index to the
					// ball; ballHitPoint needs an entry for each touch count used here.
					BallvHPoint = Singleton<BallManager>.Instance.transform.position - ballHitPoint[MyManager.BallTouchCount].position;

					// Reflex delay for the toss: the counter counts frames up to mReflexTimeT
					// before the character is sent to the fall point, and a counter of 1000 skips
					// the wait.
					if (this.mReflexCounterT < this.mReflexTimeT)
					{
						this.mReflexCounterT++;
					}
					else
					{
						this.mChasePoint = Singleton<BallManager>.Instance.FallPoint.position;
					}

					if (isControlplayer)
						mActionFlg = true;

					// Squared lengths are compared, so the toss starts once the ball is no farther
					// from the hit point than it will travel during the lead time.
					if (BallvHPoint.sqrMagnitude <= mMoveDistance.sqrMagnitude)
					{
						// Needs the ball to be falling, the reflex delay to be over and the base
						// layer not already in "toss1", so the crossfade is not restarted every
						// frame.
						if (Singleton<BallManager>.Instance.GetComponent<Rigidbody>().velocity.y < 0.0f&&(this.mReflexCounterT >= this.mReflexTimeT)&&!mAnimatorStateInfo.IsName("toss1"))
						{
							//トスタイミングを開始する.
							mAnimator.speed = 1.0f / mAnimeSpped;
							mAnimNameFlg = CharacterAnimation.AnimationState.Toss1;
							mCharacterAnimation.CrossFadeChange(CharacterAnimation.AnimationState.Toss1);

							mStartAnimation = true;
							// A 30-frame lead gives -0.5, and the countdown branch below reaches
							// zero half a second later.
							mAnimationCount = -(Singleton<StageManager>.Instance.tossBallHitFrame / 60.0f) * mAnimeSpped;
						}
					}
				}
				///1番=カウントが０
				///ボールをレシーブできるかどうかの判定.
				else if (MyManager.BallTouchCount == (int)CharacterSingletonBase.TouchCount.Receive)
				{//1ボール目はレシーブ.

					// Same lead-time prediction as the toss, using the receive hit frame and the
					// receive hit point.
					mHitFrame = Singleton<StageManager>.Instance.receiveBallHitFrame / 60.0f;
					mMoveDistance = -(Singleton<BallManager>.Instance.GetComponent<Rigidbody>().velocity * mHitFrame + new Vector3(0f, Physics.gravity.y, 0f) * mHitFrame * mHitFrame);
					BallvHPoint = Singleton<BallManager>.Instance.transform.position - ballHitPoint[MyManager.BallTouchCount].position;

					if (isControlplayer)
						mActionFlg = true;

					// When this is neither an active receiver nor the controlled player, it only
					// repositions within squared distance 3 of the fall point: it chases the fall
					// point when its x lies strictly between 6.5 and 13.5 and clears the target
					// otherwise.
					if (!mReceiveActive && !isControlplayerFlg)
					{
						if ((this.transform.position - Singleton<BallManager>.Instance.FallPoint.position).sqrMagnitude < 3.0f)
						{
							if (Singleton<BallManager>.Instance.FallPoint.position.x < 13.5f)
							{
								if (Singleton<BallManager>.Instance.FallPoint.position.x > 6.5f)
								{
									if ((this.transform.position - Singleton<BallManager>.Instance.FallPoint.position).sqrMagnitude >= 1.5f)
									{
										this.mChasePoint = Singleton<BallManager>.Instance.FallPoint.position;
									}
									else
									{
										this.mChasePoint = Singleton<BallManager>.Instance.FallPoint.position;
									}
								}
								else
								{
									this.mChasePoint = Vector3.zero;
								}
							}
							else
							{
								this.mChasePoint = Vector3.zero;
							}
						}
					}
					else
					{
						mActionFlg = true;

						// For the controlled player only the x of the chase point is set, to the
						// current x, while the ball is at positive z; the stored y and z stay as
						// they were.
						if (isControlplayerFlg)
						{
							if (Singleton<BallManager>.Instance.transform.position.z > 0)
							{
								this.mChasePoint.x= this.transform.position.x;
							}
							else
							{
								mChasePoint = Vector3.zero;
							}
						}
					}

					// The trigger distance is at least 3, or the dive box's squared size plus 0.5
					// if that is larger: a (2, 1, 2) box gives 9 + 0.5 = 9.5.
					float size = 3.0f;
					if (receiveDiveCollider.size.sqrMagnitude + 0.5f > size)
					{
						size = receiveDiveCollider.size.sqrMagnitude + 0.5f;
					}

					if (BallvHPoint.sqrMagnitude <= mMoveDistance.sqrMagnitude || BallvHPoint.sqrMagnitude <= size)
					{
						// No receive starts while the ball or a character is flagged as touching
						// the net.
						if (!Singleton<BallManager>.Instance.IsNetHitFlag && !Singleton<BallManager>.Instance.IsCharaHitFlag)
						{

							// The receive is skipped while the ball's z lies between 4.07 and
							// 6.07.
							if(Singleton<BallManager>.Instance.transform.position.z>6.07f||Singleton<BallManager>.Instance.transform.position.z<4.07f)
							{

							// Squared distance to the fall point picks the animation: below 1.5 a
							// normal receive, below 5.5 a diving receive only when the fall
							// point's z is under 5.07, and nothing beyond that.
							if ((this.transform.position - Singleton<BallManager>.Instance.FallPoint.position).sqrMagnitude < 1.5f)
							{

								//レシーブ処理の開始.
								mAnimator.speed = 1.0f / mAnimeSpped;
								mAnimNameFlg = CharacterAnimation.AnimationState.Receive;
								mCharacterAnimation.CrossFadeChange(CharacterAnimation.AnimationState.Receive);

								mStartAnimation = true;
								mAnimationCount = -(Singleton<StageManager>.Instance.receiveBallHitFrame / 60.0f) * mAnimeSpped;

								//レシーブ中のアニメーションのリセット信号を送らない.
								this.mReceiveAnimFlg = true;

							}
							else if ((this.transform.position - Singleton<BallManager>.Instance.FallPoint.position).sqrMagnitude < 5.5f)
							{
								if (Singleton<BallManager>.Instance.FallPoint.position.z < 5.07f)
								{

									//ダイブレシーブ処理の開始.
									mAnimator.speed = 1.0f / mAnimeSpped;
									mAnimNameFlg = CharacterAnimation.AnimationState.DivingReceive;
									mCharacterAnimation.CrossFadeChange(CharacterAnimation.AnimationState.DivingReceive);

									mStartAnimation = true;
									mAnimationCount = -(Singleton<StageManager>.Instance.receiveBallHitFrame / 60.0f) * mAnimeSpped;

									//レシーブ中のアニメーションのリセット信号を送らない.
									this.mReceiveAnimFlg = true;
								}
							}
							}
							
						}
					}
				}
				else
				{
					//ボールコントロールの状態.
					mActionFlg = true;
					//レシーブアニメーションフラグを折る.
					this.mReceiveAnimFlg = false;
				}
			}

		}
		else if (mStartAnimation)
		{//ふーっと動きをとめる.
			// The countdown advances only while the character is outside the prediction branch
			// above; zero or more ends the slow phase.
			if ((mAnimationCount += Time.deltaTime) >= 0.0f)
			{
				mActionFlg = true;
				// ストップする
				mAnimator.speed = 1;
			}
		}
		//相手側がアンコントロールしている状態.
		else if (CharacterSingleton<PlayerManager>.Instance.ServePlayer2 != this)
		{
			// Runs for any idle character that is not PlayerManager's ServePlayer2, enemies
			// included, and clears the chase target every frame so MoveChasePos does nothing.
			mChasePoint = Vector3.zero;
		}

		if (Singleton<BallManager>.Instance.PlayEndFlg)
		{
			// Case 0 only waits one frame so the animator can settle; case 1 then repeats every
			// frame while PlayEndFlg stays set.
			switch (mEndAnimFlg)
			{
				case 0:
					//アニメーションが切り替わるのをまって.
					mEndAnimFlg++;
					break;
				case 1:
					//勝利時の立ち状態.
					mCharacterAnimation.TriggerChange(CharacterAnimation.AnimationState.Wait2, "move_wait2_start");
					mCharacterAnimation.ResetTrigger("move_wait2_end");
					mCharacterAnimation.ResetTrigger("attackSpike");
					mAnimator.SetBool("SpikeFlag", false);
					mAnimNameFlg = CharacterAnimation.AnimationState.Wait2;
					break;
			}
		}
		else if (mEndAnimFlg == 1)
		{

			// Runs once when play resumes after the end pose: it ends Wait2, returns move_direct
			// to Wait and resets the counter to 0.
			mCharacterAnimation.TriggerChange(CharacterAnimation.AnimationState.Wait2, "move_wait2_end");
			mCharacterAnimation.ResetTrigger("move_wait2_start");
			mCharacterAnimation.NumChange(CharacterAnimation.AnimationState.Wait, "move_direct", (int)CharacterBase.MoveState.Wait);
			mAnimator.SetBool("SpikeFlag", false);
			mAnimNameFlg = CharacterAnimation.AnimationState.Wait;
			mEndAnimFlg = 0;
		}


	}

	/// <summary>
	/// イベントの保留.これが一番後に動いている.
	/// </summary>
	void LateUpdate()
	{
		//キャラの向き制御用.
		LookAtBall();

		//アニメーションコントローラー.
		AnimationUpdate();
	}

	/// <summary>
	/// エフェクトの表示事象制御
	/// </summary>
	/// <param name="vec"></param>
	void EffectMonitoring(Vector3 moveDelta)
	{
		AnimatorStateInfo mAnimatorStateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
	

		// moveDelta is the position change of the last MoveUpdate; only its length matters, so its
		// sign does not.
		if (moveDelta.magnitude > Singleton<CharacterDataBase>.Instance.animationSettingParameter.MonitoringMoveRate)
		{
			EffectFlag = true;
		}

		// The sand burst fires when the character has slowed below MonitoringStopRate, is near the
		// ground (y of 0.2 or less) and the animator's move_direct already reads Wait.
		if(EffectFlag&& moveDelta.magnitude < Singleton<CharacterDataBase>.Instance.animationSettingParameter.MonitoringStopRate)
		{
			if (transform.position.y <= 0.2f&&mAnimator.GetInteger("move_direct") == (int)MoveState.Wait)
			{
				SandEffect();
				EffectFlag = false;
			}
		}
	}

	#endregion

	#region アニメーション操作

	/// <summary>
	/// プレイヤーの移動方向.
	/// 方向、量を可変できるように.
	/// </summary>
	public virtual void MoveDirect(Vector3 key_point)
	{
		// Input is a 2D stick value with forward in y; it is laid onto the ground plane as (x, 0,
		// y) and scaled by moveRate. Callers that build input from world offsets therefore copy z
		// into y first.
		this.AddMove(new Vector3(key_point.x, 0, key_point.y) * Singleton<StageManager>.Instance.moveRate);
	}

	/// <summary>
	/// 落下ポイントに移動するように
	/// </summary>
	public virtual void ChaseBallAttack()
	{
		// On the toss touch the chase point is the fall point itself. Otherwise the hit point's
		// local x and z are negated and rotated by the character's rotation, so the hand rather
		// than the body ends up under the ball: local (0.3, 1, 0.5) with no rotation gives fall
		// point + (-0.3, 0, -0.5).
		mChasePoint = MyManager.BallTouchCount == (int)CharacterSingletonBase.TouchCount.Toss ? Singleton<BallManager>.Instance.FallPoint.position : Singleton<BallManager>.Instance.FallPoint.position + mCharacterTransform.localRotation * new Vector3(-ballHitPoint[MyManager.BallTouchCount].localPosition.x, 0, -ballHitPoint[MyManager.BallTouchCount].localPosition.z);
		return;
	}

	/// <summary>
	/// ボールに移動するように.
	/// </summary>
	public virtual void ChaseBall()
	{
		// Same target as ChaseBallAttack, but set only while the fall point's x lies strictly
		// between 6.5 and 13.5; outside that band the previous chase point is kept.
		if (Singleton<BallManager>.Instance.FallPoint.position.x < 13.5f)
		{
			if (Singleton<BallManager>.Instance.FallPoint.position.x > 6.5f)
			{
				mChasePoint = MyManager.BallTouchCount == (int)CharacterSingletonBase.TouchCount.Toss ? Singleton<BallManager>.Instance.FallPoint.position : Singleton<BallManager>.Instance.FallPoint.position + mCharacterTransform.localRotation * new Vector3(-ballHitPoint[MyManager.BallTouchCount].localPosition.x, 0, -ballHitPoint[MyManager.BallTouchCount].localPosition.z);
				return;
			}
		}
	}

	/// <summary>
	/// 移動方向を斜めに取る.
	/// </summary>
	public virtual void MoveDiagonal()
	{
		// mirroredPos = 2·court − partner, the partner's position mirrored through the court centre. The
		// character heads there to cover the opposite side.
		Vector3 mirroredPos = Singleton<StageManager>.Instance.MyCourt(MyManager.mNowCourt).transform.localPosition
						- MyManager.GetOtherCharacter(this).transform.localPosition;
		mirroredPos += Singleton<StageManager>.Instance.MyCourt(MyManager.mNowCourt).transform.localPosition;

		// The world z offset is moved into y and the vector normalized, so MoveDirect always
		// receives a unit-length direction.
		Vector3 MoveDirect = mirroredPos - mCharacterTransform.localPosition;
		MoveDirect.y = MoveDirect.z;
		MoveDirect.z = 0;
		MoveDirect.Normalize();

		this.MoveDirect(MoveDirect);
	}

	/// <summary>
	/// 追いかけてほしいポイントへ移動.
	/// </summary>
	public virtual void MoveChasePos()
	{
		// No chasing while the rally is over or a serve is pending. A zero chase point means no
		// target, so a target exactly at the origin cannot be chased.
		if (Singleton<BallManager>.Instance.PlayEndFlg || Singleton<BallManager>.Instance.ServeWaitFlag)
		{
			return;
		}


		//対象までの移動.
		if (this.mChasePoint != Vector3.zero)
		{
			Vector3 MoveDirect = this.mChasePoint - mCharacterTransform.position;
			MoveDirect.y = MoveDirect.z;
			MoveDirect.z = 0;
			// The squared planar distance is compared with MaxSpeedSqr · _MoveSpeed · deltaTime.
			// Far away the input is normalized to full strength; close in the raw offset is used,
			// so input shrinks as the character arrives and it does not overshoot.
			if (MoveDirect.sqrMagnitude >= Singleton<StageManager>.Instance.MaxSpeedSqr * myData._MoveSpeed * Time.deltaTime)
			{
				MoveDirect.Normalize();
				this.MoveDirect(MoveDirect);
			}
			else
			{
				this.MoveDirect(MoveDirect);
			}
		}
	}
	/// <summary>
	/// Same approach logic as MoveChasePos for a point passed in, but it only stops for PlayEndFlg
	/// and not for ServeWaitFlag, and it does not store the point.
	/// </summary>
	public void MovePointPos(Vector3 pointPos)
	{
		if (Singleton<BallManager>.Instance.PlayEndFlg)
		{
			return;
		}
	
		if (pointPos != Vector3.zero)
		{
			Vector3 MoveDirect = pointPos - mCharacterTransform.position;
			MoveDirect.y = MoveDirect.z;
			MoveDirect.z = 0;
			if (MoveDirect.sqrMagnitude >= Singleton<StageManager>.Instance.MaxSpeedSqr * myData._MoveSpeed * Time.deltaTime)
			{
				MoveDirect.Normalize();
				this.MoveDirect(MoveDirect);
			}
			else
			{
				this.MoveDirect(MoveDirect);
			}
		}
	}


	/// <summary>
	/// Resets everything for the next rally: the animator is re-enabled, the team touch count is
	/// reset, the chase target is cleared, reflex delays are rerolled, the point-result GUI is
	/// shown, triggers are reset, and the character returns to idle at normal speed with no spike
	/// recorded.
	/// </summary>
	public void LarryEndInit()
	{
		mAnimator.enabled = true;//アニメーション最後までやる.
		MyManager.ReSetBallTouchCount();
		mChasePoint = Vector3.zero;
		ReflexSet();

		mActionFlg = false;

		Singleton<InGameGUIManager>.Instance.pointResultGUI = true;

		AnimationInit();
		mAnimator.SetInteger("move_direct", (int)MoveState.Wait);
		mAnimator.SetBool("SpikeFlag", false);
		NowState = State.Wait;
		mAnimator.speed = 1.0f;

		IsSpikeShoted = false;
	}

	/// <summary>
	/// Lighter reset than LarryEndInit: the touch count, GUI and spike flag are left alone, and
	/// subclasses add their own reset through WaitInitOverride before the animator speed is
	/// restored.
	/// </summary>
	public void WaitInit()
	{
		mChasePoint = Vector3.zero;
		NowState = State.Wait;
		ReflexSet();
		AnimationInit();
		WaitInitOverride();
		mAnimator.speed = 1.0f;

	}

	public virtual void WaitInitOverride()
	{ }

	/// <summary>
	/// 次のターンに移る時にアニメーションを初期化するメソッド.
	/// </summary>
	protected void AnimationInit()
	{
		// Clearing these three lets AnimationUpdate start a new touch animation and forces
		// HitBallCommon to see a fresh action flag.
		mActionFlg = false;
		mStartAnimation = false;
		mAnimationCount = 0;

		// wait_roop
		mCharacterAnimation.ResetTriggerAnimation();
	}

	#endregion

	public void ServeInit()
	{

		//==============================

		///<サーブを打つ準備中の状態>
		NowState = State.ServeWait;
		// The state changes before BallManager.Serveinit, so the ball is placed while this
		// character already counts as serving.
		mAnimNameFlg = CharacterAnimation.AnimationState.ServeWait;
		mCharacterAnimation.CrossFadeChange(CharacterAnimation.AnimationState.ServeWait);

		//ボールのサーブアニメーションの状態チェンジ
		Singleton<BallManager>.Instance.Serveinit();

		Debug.Log("ServeInit");

		// カメラを即時に更新する
		Singleton<StageCameraManager>.Instance.PlayerCamera.UpdateImmediately();

		//サーブトスの挙動切り替え.
		mSelectDitrect = UnityEngine.Random.Range(0, 9);

		//==============================
	}

	/// <summary>
	/// 今のキャラクターが向いている向きを返す.
	/// </summary>
	/// <returns>向き.</returns>
	public Vector3 FrontDirect()
	{
		// Only the yaw is kept, so a tilted character still gets a horizontal forward vector; the
		// result is unit length in the parent's space.
		Quaternion rot = mCharacterTransform.localRotation;
		rot.eulerAngles = new Vector3(0, rot.eulerAngles.y, 0);

		return (rot * Vector3.forward).normalized;
	}

	/// <summary>
	/// 自分が何処にいるかを返す.
	/// </summary>
	/// <returns>3 * 3の数値</returns>
	public int GetNowDirect()
	{
		//自分の位置.
		Vector3 position = mCharacterTransform.localPosition + Singleton<StageManager>.Instance.MyCourt(MyManager.mNowCourt).transform.localPosition;
		// Court cells are split at ±4/3 on each axis: x gives column 0, 1 or 2, and z adds 0 (far
		// side, above 4/3), 3 (middle) or 6 (below -4/3). Example: x = 2, z = 0 gives 2 + 3 = 5.
		// The result is always 0 to 8.
		int code = -1;
		//横方向.
		if (position.x < -4.0f / 3.0f)
		{
			code = 0;
		}
		else if (position.x > 4.0f / 3.0f)
		{
			code = 2;
		}
		else
		{
			code = 1;
		}
		//縦方向.
		if (position.z < -4.0f / 3.0f)
		{
			code += 6;
		}
		else if (position.z > 4.0f / 3.0f)
		{
			code += 0;
		}
		else
		{
			code += 3;
		}

		return code;
	}

	public void LookAtBall()
	{
		// The character faces the opposite court while it or its partner is in a serve state, or
		// while it is in an attack state; otherwise it may face the ball.
		int serveFlag = 0;
		if (((int)NowState & SERVE_STATE) != 0)
		{
			serveFlag = 1;
		}
		if (((int)MyManager.GetOtherCharacter(this).NowState & SERVE_STATE) != 0)
		{
			serveFlag = 1;
		}
		if(((int)NowState& ATTACK_STATE)!=0)//スパイクを打っている間も相手コートを向くように
		{
			serveFlag = 1;
		}

		if (serveFlag == 1)
		{
			Vector3 postion;
			postion = Singleton<StageManager>.Instance.OtherCourt(MyManager.mNowCourt).transform.position;

			postion.y = mCharacterTransform.position.y;
			// Slerp by 0.3 per call closes 30% of the remaining angle each frame instead of
			// snapping.
			mCharacterTransform.rotation = Quaternion.Slerp(mCharacterTransform.rotation,
			Quaternion.LookRotation(postion - mCharacterTransform.position), 0.3f);
		}
		else
		{
			Vector3 BallPos = Singleton<BallManager>.Instance.transform.position;
			Vector3 MyPos = mCharacterTransform.position;
			Vector3 EnemyPos = Singleton<StageManager>.Instance.OtherCourt(MyManager.mNowCourt).transform.position;
			BallPos.y = mCharacterTransform.position.y;
			// The character turns toward the ball only while BallManager's ReceiveOrTossFlg is set
			// and the ball is farther than mLookAtFix horizontally.
			if ((MyPos - BallPos).magnitude > mLookAtFix && ((Singleton<BallManager>.Instance.ReceiveOrTossFlg)))
			{
				mCharacterTransform.rotation = Quaternion.Slerp(mCharacterTransform.rotation,
				Quaternion.LookRotation(BallPos - mCharacterTransform.position), 0.3f);
			}


		}

		// Yaw change since the previous frame, made positive below.
		Vector3 rotationDelta = mlocalRotation.eulerAngles - mCharacterTransform.rotation.eulerAngles;
		if (rotationDelta.y < 0.0f)
		{
			rotationDelta.y *= -1.0f;
		}

		// A turn of more than 1 degree while nearly stopped and not serving plays a step motion:
		// move_direct becomes Back, and mAnimNameCnt keeps it for 5 idle frames.
		if (rotationDelta.y > 1.0f && ((int)NowState & SERVE_STATE) == 0 && mMoveSpeed.sqrMagnitude < Singleton<StageManager>.Instance.StopAnimeSpeedSqr)
		{
			mAnimNameCnt = 5;

			if (mAnimNameFlg == CharacterAnimation.AnimationState.Wait)
			{
				mAnimator.SetInteger("move_direct", (int)CharacterBase.MoveState.Back);
				mAnimNameFlg = CharacterAnimation.AnimationState.MoveFront;
			}
		}
		mlocalRotation = mCharacterTransform.rotation;

	}

	/// <summary>
	/// 相手の居場所と、相手が守っていなさそうな場所を考える.
	/// </summary>
	public int SelectDirect_Attack()
	{
		//プレイヤーは場所を決められるので、サーブを打つ時は移動とかが優先.
		int SelectNum=0;
		// Random.Range(1, 3) returns 1 or 2, and the loop rerolls while the value equals PosNo, so
		// when PosNo is 1 or 2 the other value is returned.
		do
		{
			SelectNum = UnityEngine.Random.Range(1, 3);//強打する方向を選択.
		} while (SelectNum == Singleton<BallManager>.Instance.PosNo);

		return SelectNum;

	}

	/// <summary>
	/// 当たり判定.
	/// </summary>
	/// <param name="obj">相手.</param>
	/// <param name="collision">自分の方.</param>
	public virtual void HitBallCommon(GameObject obj, Collider collision)
	{
		// Guards run in order: a controlled player past the first touch, a pending receive reflex
		// delay, super spike, rally end, and an earlier hit in the same exchange all leave before
		// any state changes.
		Debug.Log("HitBallCommon:" + obj + ":" + collision.transform.tag + ":" + NowState);

		///一度ポーズを掛けてボール威力を０にしている時にボールに当たり判定がある為、処理を抜ける
		///ボールタッチ２でコントロール可能になった状態で、ボールタッチ＋１したものが該当ではないものに
		///当たり判定が発生するので処理を抜ける
		if (isControlplayer&&MyManager.BallTouchCount!=0)
		{
			Debug.Log("HitBallCommon:if (isControlplayer&&");
			return;
		}


		///ボールタッチ０の時（レシーブ条件時）
		///リフレックス２が生じていない時、処理を抜ける
		///入力キャラクター判別を行っていない段階なので、その時に処理抜けを行えば、入力キャラ以外は何も処理が行われない
		if (MyManager.BallTouchCount == (int)CharacterSingletonBase.TouchCount.Receive && mReflexCounterR == 0)
		{
			//とりあえずギミック対応.
			if (!Singleton<BallManager>.Instance.PlayerHitFlg)
			{
				// Slows the ball to 20% of its linear and angular velocity, drops it under
				// gravity, stops the camera from chasing it and marks it as hit. The same sequence
				// is repeated in the failed-receive and failed-attack paths below.
				GameObject ball = Singleton<BallManager>.Instance.BallGameObject;
				ball.GetComponent<Rigidbody>().velocity = new Vector3(ball.GetComponent<Rigidbody>().velocity.x * 0.2f, ball.GetComponent<Rigidbody>().velocity.y * 0.2f, ball.GetComponent<Rigidbody>().velocity.z * 0.2f);
				ball.GetComponent<Rigidbody>().angularVelocity = new Vector3(ball.GetComponent<Rigidbody>().angularVelocity.x * 0.2f, ball.GetComponent<Rigidbody>().angularVelocity.y * 0.2f, ball.GetComponent<Rigidbody>().angularVelocity.z * 0.2f);
				Singleton<StageCameraManager>.Instance.CurrentCamera.ChaseFlg = false;
				ball.GetComponent<Rigidbody>().useGravity = true;
				Singleton<BallManager>.Instance.PlayerHitFlg = true;
				Debug.Log("BallManager.Instance.PlayerHitFlg = true ");
				Debug.Log("HitBallCommon:mNowFrameHitFlg false");
			}


			Debug.Log("HitBallCommon:if((MyManager.BallTouchCount == (int)Receive)&&(mReflexCounterR==0))");
			return;
		}

		//スーパースパイクが当たっていたら当たり判定をなくし、次ターンに移る
		if (Singleton<BallManager>.Instance.SuperSpikeFlag&& Singleton<GameManager>.Instance.DebugManager.isSuperSpike_InFlag)
		{
			Debug.Log("HitBallCommon:BallManager.Instance.SuperSpikeFlag");
			return;
		}
		///ラリーが終了していたら処理を抜ける
		if (Singleton<BallManager>.Instance.PlayEndFlg)
		{
			Debug.Log("HitBallCommon:BallManager.Instance.PlayEndFlg ");
			return;
		}
		//入力キャラクターがボールと当たっていたら当たり判定をなくす.
		if (Singleton<BallManager>.Instance.PlayerHitFlg)
		{
			Debug.Log("HitBallCommon:BallManager.Instance.PlayerHitFlg ");
			return;
		}

		// Set before any branching, so every later call returns at the PlayerHitFlg check above
		// until the flag is cleared elsewhere.
		Singleton<BallManager>.Instance.PlayerHitFlg = true;
		Debug.Log("BallManager.Instance.PlayerHitFlg = true ");


		/// <summary>
		/// 入力キャラクター対応
		/// CPU、プレイヤー問わずにボールタッチ０の時の処理
		/// 以下状態を満たした場合、アクションフラグをtrueにしている
		/// ・ボールタッチがレシーブの状態
		/// ・現在のターンがこのキャラクターのもの
		/// ・ブロック状態ではないこと
		/// ・チェイスキャラクターが存在していること
		/// ・自分自身がチェイスキャラクターとして更新されていること
		/// </summary>
		if (MyManager.BallTouchCount == (int)CharacterSingletonBase.TouchCount.Receive && Singleton<StageManager>.Instance.NowTurn == mType && NowState != State.Block && mMyManager.GetChaseCharactor() && mMyManager.GetChaseCharactor().gameObject == gameObject)
		{
			// Only the team's current chase character gets the action flag on a receive touch; a
			// blocker does not.
			mActionFlg = true;
		}

		
		///アタックのタイミングになっていなければ処理を抜ける
		if (MyManager.IsMaxBallTouch())
		{
			// The condition below groups as (mActionFlg and this side's turn) or (Block state and
			// not yet blocked), because && binds tighter than ||. After AddBallTouchCount,
			// BallTouchCount - 1 is the count before this touch, which selects attack, block, toss
			// or receive.
			return;
		}

		/// 
		/// 入力キャラクター対応
		/// 入力キャラクターのみ範囲内で処理を行う
		/// （アタックをした際のAI決定論理）
		if (mActionFlg && Singleton<StageManager>.Instance.NowTurn == mType || NowState == State.Block && !Singleton<BallManager>.Instance.IsBlocked)
		{

			/// バグ修正：キャラクター毎の処理
			/// 目的；ネット（に見立てたあたり判定）に当たっていて位置が変わっている状態で、挙動を起こしていることを防ぐ
			/// 
			/// いずれかのキャラクターがネットに当たっていた場合、処理を抜ける
			if (!Singleton<BallManager>.Instance.IsNetHitFlag&&!Singleton<BallManager>.Instance.IsCharaHitFlag)
			{
				/// ボールタッチカウントの加算
				/// ここでボール取得の挙動を行い、それぞれのキャラクターが加算されている
				MyManager.AddBallTouchCount();

				/// リフレックスカウント＋１
				mReflexCounter++;

				//ボールヒットフラグの更新
				Singleton<BallManager>.Instance.NowFrameHitFlg = true;

				/// この内部の状態に入っている場合、アタックはボールに対してリアクションを起こしていると判定できる
				/// >アタックの処理
				/// 先ず、状態がジャンプ状態かつ、現在のボールタッチ場所が３つ目
				if (NowState == State.Jump && (MyManager.BallTouchCount - 1 == (int)CharacterSingletonBase.TouchCount.Toss + 1))
				{
					/// ボール更新処理
					/// アタック状態の権限
					/// アタック状態フラグON
					Debug.Log("HitBallCommon:Attack");
					// Attack needs the Jump state and a count of Toss + 1 before this touch;
					// SelectDirect_Attack picks the spike lane.
					IsSpikeShoted = true;
					Singleton<BallManager>.Instance.AddAttack(ref myData, MyManager, mCharacterTransform.localPosition, ballHitPoint[0].localPosition, SelectDirect_Attack());


					//ランダムで変化球を打っているかどうか.
					if (myType == StageManager.Turn.Enemy)
					{
						// Reseeds Unity's global Random from the time of day in milliseconds,
						// which affects every later Random call. The 0 to 99 roll gives a curve
						// ball when CurvesRate is at least the roll, so CurvesRate 30 wins on 31
						// of 100 values.
						UnityEngine.Random.InitState(System.DateTime.Now.Hour * 60 * 60 * 1000 + System.DateTime.Now.Minute * 60 * 1000 + System.DateTime.Now.Second * 1000 + System.DateTime.Now.Millisecond);
						int value = UnityEngine.Random.Range(0, 100);

						if (CharacterSingleton<EnemyManager>.Instance.EnemyParam.CurvesRate >= value)
						{
							CharacterSingleton<EnemyManager>.Instance.CurvesAttackFlag = true;
							CharacterSingleton<EnemyManager>.Instance.FallPoint = ballHitPoint[0].localPosition;
							CharacterSingleton<EnemyManager>.Instance.ShotData = myData;
						}
						else
						{
							CharacterSingleton<EnemyManager>.Instance.CurvesAttackFlag = false;
							CharacterSingleton<EnemyManager>.Instance.FallPoint = Vector3.zero;
							CharacterSingleton<EnemyManager>.Instance.ShotData = null;
						}
					}

					//ボールタッチカウントのリセット
					MyManager.ReSetBallTouchCount();
					///プレイヤー、移動状態更新の番が切り替わる
					Singleton<StageManager>.Instance.ChangeTurn();
					//アニメーションの再生
					mAnimator.enabled = true;
					///アタック状態に
					NowState = State.Attack;

					// The spike hands the turn to the other side and resets this team's touches,
					// so the team's next touch after the return starts again at the receive count.
					mChasePoint = Vector3.zero;
					ReflexSet();
				}
				///ブロック処理
				///ブロック状態->かつ->ボールタッチ加算後が１なら
				else if (NowState == State.Block && (MyManager.BallTouchCount - 1 == (int)CharacterSingletonBase.TouchCount.Receive))
				{
					/// ブロックを試みて、ボールに対してアクションが存在したときの挙動
					Debug.Log("HitBallCommon:Block Receive");
					Vector3 BallMove = Singleton<BallManager>.Instance.transform.position;

					//ブロック成功フラグ
					Singleton<BallManager>.Instance.IsBlockedWarning = false;
					// A successful block sends the ball back through BallManager with this
					// character's data and the direction from SelectDirect.
					Singleton<BallManager>.Instance.AddBlock(ref myData, MyManager, mCharacterTransform.localPosition, ballHitPoint[0].localPosition, SelectDirect());

					//ボールタッチカウントのリセット
					MyManager.ReSetBallTouchCount();

					Singleton<StageManager>.Instance.ChangeTurn();
					mChasePoint = Vector3.zero;
					ReflexSet();
					OtherManager.InitChase();//チェイスキャラをリセット.
					NowState = State.Wait;

					//サブコントローラーを非アクティブに.
					if (myType == StageManager.Turn.Player)
					{
						Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().AllSetActive(false);
						Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().TargetActive((int)SubControllerGUI.eCONTROL_BUTTON.BLOCL, false);
						Singleton<InGameGUIManager>.Instance.MainGUI.TimingGaugeGUI.SetActive(false);
					}


					//アニメーションの再生.
					mAnimNameFlg = CharacterAnimation.AnimationState.Wait;
					mCharacterAnimation.CrossFadeChange(CharacterAnimation.AnimationState.Wait);
					CharacterSingleton<PlayerManager>.Instance.InitChase();
					CharacterSingleton<EnemyManager>.Instance.InitChase();

					// Both managers are assumed to hold exactly two characters at indexes 0 and 1;
					// all four are returned to Wait with no target and rerolled delays.
					for (int loopCnt = 0; loopCnt < 2; loopCnt++)
					{
						CharacterSingleton<PlayerManager>.Instance.GetCharacter(loopCnt).NowState = State.Wait;
						CharacterSingleton<EnemyManager>.Instance.GetCharacter(loopCnt).NowState = State.Wait;
						CharacterSingleton<PlayerManager>.Instance.GetCharacter(loopCnt).mChasePoint = Vector3.zero;
						CharacterSingleton<EnemyManager>.Instance.GetCharacter(loopCnt).mChasePoint = Vector3.zero;
						CharacterSingleton<PlayerManager>.Instance.GetCharacter(loopCnt).ReflexSet();
						CharacterSingleton<EnemyManager>.Instance.GetCharacter(loopCnt).ReflexSet();
					}

				}

				///ボールタッチ加算後が２
				else if (NowState != State.AttackWait
					 && NowState != State.Jump &&
					  (MyManager.BallTouchCount - 1 == (int)CharacterSingletonBase.TouchCount.Receive + 1))
				{
					/// トスの挙動.
					///ボールに対してのリアクションがあり、更に状態がジャンプ,スパイク動作時間以外って判定
					Debug.Log("HitBallCommon:Toss");
					//トス判定フラグ.
					mMyManager.InitSpikeCertification();

					// The player side tosses at once, aiming by the partner's court column
					// (GetNowDirect % 3, 0 to 2); the CPU side goes through AdjustmentShoot.
					if (myType == StageManager.Turn.Player)
					{
						///ボールの挙動更新である
						///トスしたタイミングで加速度Gの値を変更している
						Singleton<BallManager>.Instance.AddToss(ref myData,MyManager, ballHitPoint[2].localPosition,MyManager.GetOtherCharacter(this).GetNowDirect() % 3, mCharacterTransform.localPosition);

						//プレイヤーが操作する際にどのキャラを操作しているのかをアニメーションで分かるように.
						mAnimator.SetInteger("move_direct", 10);
						// The tosser becomes the chase character.
						MyManager.ChangeChaseCharactor(this);
					}
					else
					{
						// AdjustmentShoot has no yield before its end, so the string-named
						// coroutine runs to completion within this call.
						StartCoroutine("AdjustmentShoot");
					}

				}
				///レシーブの挙動.
				else if (NowState != State.AttackWait
					  && NowState != State.Jump &&
						MyManager.BallTouchCount - 1 == (int)CharacterSingletonBase.TouchCount.Receive)
				{
					Debug.Log("HitBallCommon:Receive");
					// A receive resets the opposing team's spike check and clears the blocked
					// flag, so a new block can register.
					mOtherManager.InitSpikeCertification();
					Singleton<BallManager>.Instance.IsBlocked = false;
					if (myType == StageManager.Turn.Player)
					{
						//入力キャラクターがプレイヤーの役割を担っているなら判定開始.
						if (!ServeDecision() || isControlplayer)
						{
							// In the base class ServeDecision returns true, so this path is taken
							// only when isControlplayer is already set: the touch is undone and
							// the ball is damped instead of returned.
							MyManager.SubBallTouchCount();
							//とりあえずギミック対応.
							Singleton<BallManager>.Instance.NowFrameHitFlg = false;
							GameObject ball = Singleton<BallManager>.Instance.BallGameObject;
							ball.GetComponent<Rigidbody>().velocity = new Vector3(ball.GetComponent<Rigidbody>().velocity.x * 0.2f, ball.GetComponent<Rigidbody>().velocity.y * 0.2f, ball.GetComponent<Rigidbody>().velocity.z * 0.2f);
							ball.GetComponent<Rigidbody>().angularVelocity = new Vector3(ball.GetComponent<Rigidbody>().angularVelocity.x * 0.2f, ball.GetComponent<Rigidbody>().angularVelocity.y * 0.2f, ball.GetComponent<Rigidbody>().angularVelocity.z * 0.2f);
							Singleton<StageCameraManager>.Instance.CurrentCamera.ChaseFlg = false;
							ball.GetComponent<Rigidbody>().useGravity = true;
							Singleton<BallManager>.Instance.PlayerHitFlg = true;
							Debug.Log("BallManager.Instance.PlayerHitFlg = true ");
							Debug.Log("HitBallCommon:mNowFrameHitFlg false");
							return;
						}
						//自分(プレイヤー)が操作するので、コントロール状態になる前にレシーブを処理させない用に.
						CharacterSingleton<PlayerManager>.Instance.ClearReceiveCharacter();
						//落ちてくるタイミングでとらえていたら、サーブのレシーブ権限をなくす.
						if (isServeEntitled)
						{
							// Only reached for Player objects, the only ones that get
							// mReceiveCollision.
							mReceiveCollision.enabled = false;
						}
						//プレイヤーが操作する際にどのキャラを操作しているのかをアニメーションで分かるように.
						mAnimator.SetInteger("move_direct", 10);

						//ボール挙動更新.
						Singleton<BallManager>.Instance.AddPower(myData._AttackFlowHeight[0], CalcDestination(), ballHitPoint[1].localPosition, 0f, 0.97f, true);
						//チェイスさせるオブジェクトを自分に.
						MyManager.ChangeChaseCharactor(this);

						//タイミングのゲージがとどまるかどうかのフラグが立てられていたら音を切らせない.
						if (Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().subConState != SubControllerGUI.STATUS_SUB_CONTROLLER.ON_DISABLE)
						{
							// The sub-controller is moved to ON_DISABLE only if it is in another
							// state.
							Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().subConState = SubControllerGUI.STATUS_SUB_CONTROLLER.ON_DISABLE;
						}
						
						// Marking the character as controlled makes its next HitBallCommon call
						// leave at the first guard while the touch count is nonzero.
						isControlplayer = true;
					}
					else
					{
						// The CPU side lets PlayerManager choose its receiver before its own
						// receive shot is computed.
						CharacterSingleton<PlayerManager>.Instance.ChangeReceiveCharacter();
						StartCoroutine("AdjustmentShoot");
					}
				}
				/// アタックでリアクションした挙動
				else
				{
					///ボールタッチを１つ減らす
					///ジャンプ中、ブロック状態中に処理を行うので、タッチカウントを上げていたのを戻している
					MyManager.SubBallTouchCount();
					//とりあえずギミック対応.
					Singleton<BallManager>.Instance.NowFrameHitFlg = false;
					// Jump or AttackWait touches that do not match the attack case undo the count
					// and damp the ball like a failed receive.
					Debug.Log("HitBallCommon:Attack false");
					GameObject ball = Singleton<BallManager>.Instance.BallGameObject;
					ball.GetComponent<Rigidbody>().velocity = new Vector3(ball.GetComponent<Rigidbody>().velocity.x * 0.2f, ball.GetComponent<Rigidbody>().velocity.y * 0.2f, ball.GetComponent<Rigidbody>().velocity.z * 0.2f);
					ball.GetComponent<Rigidbody>().angularVelocity = new Vector3(ball.GetComponent<Rigidbody>().angularVelocity.x * 0.2f, ball.GetComponent<Rigidbody>().angularVelocity.y * 0.2f, ball.GetComponent<Rigidbody>().angularVelocity.z * 0.2f);
					Singleton<StageCameraManager>.Instance.CurrentCamera.ChaseFlg = false;
					ball.GetComponent<Rigidbody>().useGravity = true;
					Singleton<BallManager>.Instance.PlayerHitFlg = true;
					Debug.Log("BallManager.Instance.PlayerHitFlg = true ");
					return;
				}

				//レシーブ時の処理
				if (receiveCollider == collision)
				{
					Debug.Log("receive");

				}

				// HitBall is empty here; subclasses add contact handling. AnimationInit then
				// clears mActionFlg, so the next contact needs the flag set again.
				HitBall(obj, collision);
				AnimationInit();


			}
		}
	}


	/// <summary>
	/// ブロック強制破壊用.
	/// 相手のカラーが赤時.
	/// </summary>
	public void BlockHitCollision()
	{
		// Forced block: it works like the block branch of HitBallCommon but skips its guards, and
		// is skipped while the team's touch count is 2.
		if (NowState == State.Block&&MyManager.BallTouchCount!=2)
		{

			Singleton<BallManager>.Instance.AddBlock(ref myData, MyManager, mCharacterTransform.localPosition, ballHitPoint[0].localPosition, SelectDirect());

			//ボールタッチカウントのリセット
			MyManager.ReSetBallTouchCount();

			Singleton<StageManager>.Instance.ChangeTurn();
			mChasePoint = Vector3.zero;
			ReflexSet();
			NowState = State.Wait;
			// Both teams lose their chase character, so no one runs toward the ball until a new
			// one is chosen.
			CharacterSingleton<PlayerManager>.Instance.ChangeChaseCharactor(null);
			CharacterSingleton<EnemyManager>.Instance.ChangeChaseCharactor(null);

			for (int loopCnt = 0; loopCnt < 2; loopCnt++)
			{
				CharacterSingleton<PlayerManager>.Instance.GetCharacter(loopCnt).NowState = State.Wait;
				CharacterSingleton<EnemyManager>.Instance.GetCharacter(loopCnt).NowState = State.Wait;
			}
		}
	}

	IEnumerator AdjustmentShoot()
	{
		// Both cases below read BallTouchCount - 1 because HitBallCommon has already added this
		// touch.
		Singleton<BallManager>.Instance.ShotHitFlag = true;
		if (MyManager.BallTouchCount - 1 == (int)CharacterSingletonBase.TouchCount.Toss)
		{
			// The CPU toss direction is SelectDirect(2, 4), so 2 or 3 with PosNo excluded.
			Singleton<BallManager>.Instance.AddToss_Cpu(ref myData, MyManager, ballHitPoint[1].localPosition,
				 SelectDirect(2, 4), transform.localPosition);
			mAnimator.SetInteger("move_direct", 10);

			MyManager.ChangeChaseCharactor(this);
		}
		else if (MyManager.BallTouchCount - 1 == (int)CharacterSingletonBase.TouchCount.Receive)
		{
			// The CPU receive direction is SelectDirect(0, 3), so 0 to 2 with PosNo excluded.
			Singleton<BallManager>.Instance.AddReceive(ref myData, MyManager, ballHitPoint[(int)CharacterSingletonBase.TouchCount.Receive].localPosition, SelectDirect(0, 3));
			mAnimator.SetInteger("move_direct", 10);


		
			MyManager.ChangeChaseCharactor(this);


			// The camera state is offset by the side's numeric value, so each side gets its own
			// receive-and-toss view.
			Singleton<StageCameraManager>.Instance.PlayerCamera.SetCameraState = PlayerCamera.CameraState.RecerveAndToss + (int)myType;


			Singleton<StageCameraManager>.Instance.CurrentCamera.ChaseFlg = true;
		}

		yield break;
	}

	/// <summary>
	/// 操作する際の当たり判定.
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="collision"></param>
	public virtual void HitBall(GameObject obj, Collider collision)
	{
		// Empty hook called from HitBallCommon after a handled contact.
		return;
	}
	/// <summary>
	/// Polls for an upward swipe on the "GUICamera" camera once per frame and ends only after the
	/// swipe, then adds power aimed at CalcDestination from the toss hit point.
	/// </summary>
	private IEnumerator HitMyPower()
	{
		TouchControlManager.TYPE_SWIPE mSwipe = TouchControlManager.TYPE_SWIPE.NOTHING;
		Vector3 direct = Vector3.zero;
		while (true)
		{
			// The camera is looked up by name on every poll, so a scene without a "GUICamera"
			// object throws here.
			mSwipe = TouchControlManager.GetInstance().Swipe(GameObject.Find("GUICamera").GetComponent<Camera>(), out direct);
			if (mSwipe == TouchControlManager.TYPE_SWIPE.UP)
			{
				break;
			}
			yield return null;
		}

		Singleton<BallManager>.Instance.AddPower(
			myData._AttackFlowHeight[0],
			CalcDestination(),
		   ballHitPoint[(int)CharacterSingletonBase.TouchCount.Toss].localPosition, 0f, 0.97f, true);

		yield break;
	}

	/// <summary>
	/// 今の移動速度を初期化.
	/// </summary>
	public void InitMoveSpeed()
	{
		// Also clears EffectFlag, so a reset stop does not leave a sand burst pending.
		mMoveSpeed = Vector3.zero;
		EffectFlag = false;
	}

	/// <summary>
	/// 相手のコートを見る.
	/// ゲームシーンの始めに.
	/// </summary>
	public void OtherLookCourt()
	{
		//相手のコート.
		this.transform.LookAt(OtherManager.MyCourt.position);
		//x,z方向は０に.
		this.transform.eulerAngles -= new Vector3(this.transform.eulerAngles.x, 0, this.transform.eulerAngles.z);
	}

	/// <summary>
	/// 当たり判定の続きで使われる.
	/// 次の自分の目的地を決める.
	/// </summary>
	/// <returns></returns>
	public Vector3 CalcDestination()
	{
		// Predicts where the partner will be when the ball comes down. moveTime = 2h/g minus
		// destinationWaitingTime, with h the partner's flow height for the previous touch; h = 5,
		// g = 10 and a wait of 0.2 give 0.8 s. The partner's position plus velocity times 0.8 is
		// pulled back onto a circle of controlBallRange around the court center if it lies
		// outside. The touch count must be at least 1 or the index is -1.
		CharacterBase otherObj = MyManager.GetOtherCharacter(this);
		Vector3 ballFirst = otherObj.mCharacterTransform.localPosition;

		//移動時間割り出し.
		float moveTime = otherObj.myData._AttackFlowHeight[MyManager.BallTouchCount - 1] * 2 / -Physics.gravity.y -
						Singleton<StageManager>.Instance.destinationWaitingTime ;//移動時間.

		Vector3 ballEnd = ballFirst + otherObj.mMoveSpeed * moveTime;
		//コートからでない時.
		if ((ballEnd - Singleton<StageManager>.Instance.MyCourt(MyManager.mNowCourt).transform.localPosition).sqrMagnitude
			 >= Singleton<StageManager>.Instance.ControlBallRangeSqr)
		{
			//方向.
			Vector3 direct = (ballEnd - Singleton<StageManager>.Instance.MyCourt(MyManager.mNowCourt).transform.localPosition).normalized;
			ballEnd = Singleton<StageManager>.Instance.MyCourt(MyManager.mNowCourt).transform.localPosition + direct * Singleton<StageManager>.Instance.controlBallRange;
		}
		return ballEnd;
	}

	/// <summary>
	/// プレイヤー移動入力判定.
	/// </summary>
	public virtual void AddMove(Vector3 speed)
	{
		// The vertical part is saved and put back after the facing-based scaling, so jumps and
		// gravity ignore the side, front and back multipliers.
		float mJunp = speed.y;

		//プレイヤーの方向を考えて、移動方向を調整する.
		Vector3 front = (mCharacterTransform.localRotation * Vector3.forward).normalized;
		//仮想のベクトルを生成する用.
		Vector3 left = Vector3.Cross(front, Vector3.up);

		//前方向移動用のベクトル.
		Vector3 front_move = front * Vector3.Dot(speed, front);
		//横移動用のベクトル.
		Vector3 side_move = left * Vector3.Cross(speed, front).y;
		//横移動をコントロールしやすくしておく.
		side_move *= Singleton<StageManager>.Instance.sideMoveSpeed;
		// A positive dot product means the input points forward, so frontMoveSpeed applies;
		// backward input uses backMoveSpeed.
		if (Vector3.Dot(speed, front) > 0)
		{//前に向かう移動ベクトルなら.
			front_move *= Singleton<StageManager>.Instance.frontMoveSpeed;
		}
		else
		{//後ろに向かう移動ベクトルなら.
			front_move *= Singleton<StageManager>.Instance.backMoveSpeed;
		}
		//それぞれのベクトルを合わせて.
		speed = side_move + front_move;
		speed.y = mJunp;
		//案外ここをちゃんと作ると楽だったりする.
		speed.x *= limitSpeed;
		speed.z *= limitSpeed;

		//ネットと当たっている時のみ、前後移動を禁止.
		if (Singleton<BallManager>.Instance.IsNetHitFlag || Singleton<BallManager>.Instance.IsCharaHitFlag)
		{
			speed.x = 0;
			speed.z = 0;
		}

		// Speed accumulates here and is only reduced by the decay in MoveUpdate or the cap below.
		mMoveSpeed += speed;

		Vector3 max_speed = mMoveSpeed;

		max_speed.y = 0;

		// Only horizontal speed is capped, at sqrt(MaxSpeedSqr · _MoveSpeed): MaxSpeedSqr 16 and
		// _MoveSpeed 1 give 4, so (6, 0, 8) becomes (2.4, 0, 3.2) and the vertical speed is kept.
		if (max_speed.sqrMagnitude > Singleton<StageManager>.Instance.MaxSpeedSqr * myData._MoveSpeed)
		{
			max_speed = max_speed.normalized * Mathf.Sqrt(Singleton<StageManager>.Instance.MaxSpeedSqr * myData._MoveSpeed);
			max_speed.y = mMoveSpeed.y;
			mMoveSpeed = max_speed;
		}

	}

	/// <summary>
	/// 移動等の更新処理.
	/// </summary>
	public virtual void MoveUpdate()
	{

		//重力の更新処理.
		if (!Singleton<BallManager>.Instance.PlayEndFlg||!Singleton<BallManager>.Instance.ServeWaitFlag)
		{
			// Gravity is added as a per-frame vertical change through AddMove; JunpTime divides by
			// -gravity, so gravity is negative.
			AddMove(new Vector3(0, Singleton<StageManager>.Instance.gravity * Time.deltaTime, 0));
		}

		//今の位置.
		Vector3 nowPos = mCharacterTransform.localPosition;

		//位置を変更.
		Vector3 position = mCharacterTransform.localPosition + mMoveSpeed * Time.deltaTime;//動かしている.



		//相手コートなら、x座標以外無効.
		if (((int)NowState & SERVE_STATE) != 0)
		{
			//コートを出そうになったら、出ないように.
			if (Mathf.Abs(position.x) > Singleton<StageManager>.Instance.courtSize.x + Singleton<StageManager>.Instance.serveSize.x)
			{
				// In serve states the x limit is widened by the serve area width, and a step past
				// it is cancelled and the x speed stopped.
				mMoveSpeed.x = 0;
				position.x = nowPos.x;
			}

			//コートに入ろうとしたらマイナスコートに押し出す.
			if (Mathf.Abs(position.z) < Singleton<StageManager>.Instance.courtSize.z)
			{
				// While serving the character cannot step inside the court's z half-length; the
				// step is cancelled so it stays behind the line.
				mMoveSpeed.z = 0;
				position.z = nowPos.z;
			}

			//プレイヤーが上方向で外に行けないように.
			if (IsControlplayerFlg)
			{
				if (Mathf.Abs(position.z) > Singleton<StageManager>.Instance.courtSize.z)
				{
					mMoveSpeed.z = 0;
					// The controlled player is put back on the near baseline at -courtSize.z
					// whenever it goes past the court length.
					position.z = Mathf.Abs(Singleton<StageManager>.Instance.courtSize.z) * -1.0f;
				}
			}


			//地面に行こうとしていたら行けないように.
			if (position.y < Singleton<StageManager>.Instance.courtSize.y)
			{
				// Downward speed stops below the court height; the position itself is floored to 0
				// further down.
				mMoveSpeed.y = 0;
			}
		}
		else
		{
			//コートを出そうになったら、出ないように.
			if (Mathf.Abs(position.x) > Singleton<StageManager>.Instance.courtSize.x)
			{

				// Outside serve states the character stays within the court width; a step past it
				// is cancelled.
				mMoveSpeed.x = 0;
				position.x = nowPos.x;
			}

			//こおとを出そうになったら、出ないように.
			if (Mathf.Abs(position.z) > Singleton<StageManager>.Instance.courtSize.z + Mathf.Abs(Singleton<StageManager>.Instance.serveSize.z))
			{
				// The z limit is the court half-length plus the serve area depth.
				mMoveSpeed.z = 0;
				position.z = nowPos.z;
			}else
			{
				// The character is kept 0.5 away from the center line on its own side, as set by
				// coatWhichFlag.
				if (coatWhichFlag)
				{
					//本コートに侵入したらマイナスに押し戻す
					if (position.z < 0.5f)
					{
						mMoveSpeed.z = 0;
						position.z = 0.5f;
					}
				}
				else
				{
					//本コートに侵入したらマイナスに押し戻す
					if (position.z > -0.5f)
					{
						mMoveSpeed.z = 0;
						position.z = -0.5f;
					}
				}
			}


			//地面に行こうとしていたら行けないように.
			if (position.y < Singleton<StageManager>.Instance.courtSize.y)
			{
				mMoveSpeed.y = 0;
			}
		}

		if (position.y < Singleton<StageManager>.Instance.courtSize.y)
		{
			// Flooring to exactly 0 is what lets StateUpdate's Block case see y == 0 on landing.
			position.y = 0;
		}

		//入れた値を動かせる形にしている.
		//直接positionに座標の値を入れると動かなくなってしまうので.
		mCharacterController.Move(mMoveSpeed * Time.deltaTime);



		//リザルトの時速度を上げない.
		if (Singleton<StageManager>.Instance.IsStatus == StageManager.Status.Result)
		{
			//遅延かけたりすることで、まだ移動速度が残っていると行けないので。
			mMoveSpeed.x = 0.0f;
			// In the result screen horizontal speed is cleared every frame so leftover speed
			// cannot move the character.
			mMoveSpeed.z = 0.0f;

		}

		//今の速度やる.
		float mMoveY = mMoveSpeed.y;
		// Decay applies to horizontal speed only: decay 0.8 turns x = 5 into 4 the next frame,
		// while y is restored from the saved value.
		mMoveSpeed *= Singleton<StageManager>.Instance.decay;
		mMoveSpeed.y = mMoveY;


		this.transform.localPosition = position;
		// The transform is set to the clamped position after CharacterController.Move, so the
		// clamping decides where the character ends up while Move still raises collision
		// callbacks.
		EffectMonitoring(nowPos - this.transform.localPosition);//エフェクトを指定されたタイミングで出せるようにするための変数を渡す.

		//サーブ準備中の状態.
		switch (NowState)
		{
			case State.Wait:
				{
					break;

				}
			// During ServeWait the ball is kept at the server's position and rotation every frame.
			case State.ServeWait:
				{
					//サーブ.
					Singleton<BallManager>.Instance.SetPos(this.transform.position);
					Singleton<BallManager>.Instance.transform.localRotation = this.transform.localRotation;

					break;
				}
		}//switch.

		// Walking animation uses only horizontal speed, so jumping does not pick a walk direction.
		Vector3 horizontalSpeed = mMoveSpeed;
		horizontalSpeed.y = 0;
		WalkAnimation(horizontalSpeed);

	}

	/// <summary>
	/// 歩行アニメーションを作る.
	/// </summary>
	/// <param name="move_speed"></param>
	void WalkAnimation(Vector3 move_speed)
	{
		move_speed.y = 0;

		CharacterAnimation.AnimationState moveAnimation = CharacterAnimation.AnimationState.Num;

		int Motion = (int)CharacterBase.MoveState.Wait;
		// Below StopAnimeSpeedSqr the character counts as stopped; above it the larger of |z| and
		// |x| picks a forward/back or sideways motion, and only in states covered by
		// MOVE_ANIMATION_STATE.
		if (move_speed.sqrMagnitude > Singleton<StageManager>.Instance.StopAnimeSpeedSqr)
		{
			// 縦方向
			if (Mathf.Abs(move_speed.z) > Mathf.Abs(move_speed.x))
			{
				//足だけ止められないトスなどはもあるため.
				if (((int)NowState & MOVE_ANIMATION_STATE) != 0)
				{
					//手前
					if (move_speed.z >= 0)
					{
						moveAnimation = CharacterAnimation.AnimationState.MoveFront;
						Motion = (int)CharacterBase.MoveState.Front;
					}
					//奥.
					else
					{
						moveAnimation = CharacterAnimation.AnimationState.MoveBack;
						Motion = (int)CharacterBase.MoveState.Back;
					}

				}
			}
			// 横方向
			else
			{
				if (((int)NowState & MOVE_ANIMATION_STATE) != 0)
				{
					//右
					if (move_speed.x >= 0)
					{
						moveAnimation = CharacterAnimation.AnimationState.MoveRight;
						Motion = (int)CharacterBase.MoveState.Left;
					}
					//左
					else
					{
						moveAnimation = CharacterAnimation.AnimationState.MoveLeft;
						Motion = (int)CharacterBase.MoveState.Right;
					}
				}

			}

		}
		//移動速度の絶対値が０以下で、ステートが移動状況下の場合
		else if (((int)NowState & MOVE_ANIMATION_STATE)!=0 && mCharacterAnimation.IsChange)
		{

			//待機状態を継続.
			moveAnimation = CharacterAnimation.AnimationState.Wait;
			// Idle is only requested when CharacterAnimation reports that a change is allowed, so
			// a running one-shot motion is not cut off.
			Motion = (int)CharacterBase.MoveState.Wait;
		}
		if (moveAnimation != CharacterAnimation.AnimationState.Num)
		{
			//サーブの状態(中間レイヤーを経由することを想定)
			if (((int)NowState & SERVE_STATE) != 0)
			{
				// In serve states the chosen AnimationState is shifted five entries along the
				// enum.
				moveAnimation = moveAnimation + 5;
			}

			if (NowState != State.AttackWait)
			{
				// The animation is sent again unless the tracked name is already Wait or MoveFront
				// and the new motion is Wait, which avoids restarting idle every frame.
				if ((mAnimNameFlg != CharacterAnimation.AnimationState.Wait && mAnimNameFlg != CharacterAnimation.AnimationState.MoveFront)
					|| Motion != (int)CharacterBase.MoveState.Wait)
				{
					if (Motion == (int)CharacterBase.MoveState.Wait)
					{
						mAnimNameFlg = CharacterAnimation.AnimationState.Wait;
					}
					else
					{
						mAnimNameFlg = CharacterAnimation.AnimationState.MoveFront;
					}
					mCharacterAnimation.NumChange(moveAnimation, "move_direct", Motion);
				}
			}
		}

		// After the mAnimNameCnt frames set by LookAtBall have passed, move_direct is forced back
		// to Wait.
		if (moveAnimation == CharacterAnimation.AnimationState.Wait || moveAnimation == CharacterAnimation.AnimationState.ServeWait)
		{
			//サーブの状態(中間レイヤーを経由することを想定)
			if (mAnimator.GetInteger("move_direct") != (int)CharacterBase.MoveState.Wait)
			{
				if (mAnimNameCnt > 0)
				{
					mAnimNameCnt--;
				}
				else
				{
					//マジックコード
					mAnimator.SetInteger("move_direct", (int)CharacterBase.MoveState.Wait);
					mAnimNameFlg = CharacterAnimation.AnimationState.Wait;
				}
			}
		}
	}



	/// <summary>
	/// アニメーション、行動状態切換用.
	/// </summary>
	/// <param name="on_off_flg">状態を変化させるターンかどうか.</param>
	public virtual void ChangeStateTrigger(bool on_off_flg)
	{

		// Entry actions for the current state; with false nothing happens, not even the override
		// hook.
		if (on_off_flg)
		{


			switch (NowState)
			{
				case State.ServeWait:
					// The server is moved onto its court's serve point and the fall-point marker
					// is reset and hidden before the serve.
					this.transform.position = Singleton<StageManager>.Instance.MyServePoint(MyManager.mNowCourt).transform.position;
					Singleton<BallManager>.Instance.ResetFallPoint(mCharacterTransform.localPosition);
					Singleton<BallManager>.Instance.HideFallPoint();

					Singleton<StageCameraManager>.Instance.PlayerCamera.SetCameraState = PlayerCamera.CameraState.Serve + (int)myType;

					break;
				case State.Wait:
					break;
				case State.ServeToss:
					Singleton<BallManager>.Instance.LastTouch = this;//ボールを打った判定にする.
					break;
				case State.ServeAttack:
					// The turn passes to the other side as soon as the serve is struck, and this
					// side's serve position is saved at ground level.
					Singleton<StageManager>.Instance.ChangeTurn(Singleton<StageManager>.Instance.OtherTurn(mType));
					//ボールタッチカウントのリセット
					MyManager.ReSetBallTouchCount();

					//入力サーブ座標.
					Singleton<StageManager>.Instance.servePoint[MyManager.mNowCourt].transform.position = new Vector3(mCharacterTransform.position.x, 0, mCharacterTransform.position.z);

					//プレイヤーカメラを相手側に向ける.
					Singleton<StageCameraManager>.Instance.PlayerCamera.SetCameraState = PlayerCamera.CameraState.RecerveAndToss + ((myType == StageManager.Turn.Player) ? 1 : 0);

					break;
				case State.Receive:
					break;
				case State.Toss:
					break;
				// Attack plays the spike and returns straight to Wait, so State.Attack lasts only
				// until this trigger runs.
				case State.Attack:
					mAnimator.SetBool("SpikeFlag",false);
					mAnimator.SetInteger("move_direct", 10);
					mAnimNameFlg = CharacterAnimation.AnimationState.AttackSpike;
					mCharacterAnimation.TriggerChange(CharacterAnimation.AnimationState.AttackSpike, "attackSpike");
					Singleton<BallManager>.Instance.HideAimPoint();
					NowState = State.Wait;

					if (myType==StageManager.Turn.Enemy)
					{
						Singleton<StageCameraManager>.Instance.PlayerCamera.SetCameraState = PlayerCamera.CameraState.ChaseBall;
					}
					break;
				case State.AttackWait:
					// セレクト方向を選択する
					mSelectDitrect = UnityEngine.Random.Range(0, 9);

					// The side value is cast directly to a CameraState.
					Singleton<StageCameraManager>.Instance.PlayerCamera.SetCameraState = (PlayerCamera.CameraState)(myType);
					mCharacterAnimation.SetAnimationBool("SpikeFlag", false);

					break;
				case State.Block:
					mAnimNameFlg = CharacterAnimation.AnimationState.BlockFront;
					mCharacterAnimation.CrossFadeChange(CharacterAnimation.AnimationState.BlockFront);
					AddMove(Vector3.up * (Singleton<StageManager>.Instance).jumpHeight * myData._JumpHeight);//ジャンプ速度.

					//ジャンプしたとき、すぐさま下方向に行かないように.
					Vector3 pPos = this.transform.position;
					// Lifting the blocker by 1e-5 keeps the y == 0 landing check in StateUpdate
					// from ending the block in the same frame.
					pPos.y = 1/100000.0f;
					this.transform.position = pPos;

					Debug.Log("JUNP_SPEED " + Vector3.up * (Singleton<StageManager>.Instance).jumpHeight * myData._JumpHeight+ "+Character:" + mCharacterTransform.transform.name);

					break;
				case State.Jump:
					AddMove(Vector3.up * (Singleton<StageManager>.Instance).jumpHeight * myData._JumpHeight);//ジャンプ速度.
					Debug.Log("JUNP_SPEED " + Vector3.up * (Singleton<StageManager>.Instance).jumpHeight * myData._JumpHeight);
					//攻撃状態へ移行
					// この場所がアタック状態へ移り、アニメーションを流す判定元
					mAnimNameFlg = CharacterAnimation.AnimationState.AttackJump;
					// The jump trigger and SpikeFlag both have to be set for the attack animation
					// to play.
					mCharacterAnimation.TriggerChange(CharacterAnimation.AnimationState.AttackJump, "attackJump");
					mAnimator.SetBool("SpikeFlag", true);
					break;

			}

			// Subclass entry actions run after the base ones have set state and animations.
			ChangeStateTriggerOverride();
		}

	}
	private void SandEffect()
	{
		//砂地エフェクトの表示.
		GameObject obj = GameObject.Instantiate(sand_Effect.gameObject);
		obj.transform.position = this.transform.position;
		obj.gameObject.SetActive(true);
	}
	/// <summary>
	/// ステート再生.
	/// </summary>
	public virtual void ChangeStateTriggerOverride()
	{ }



	/// <summary>
	/// 状態を更新.
	/// </summary>
	protected virtual void StateUpdate()
	{
		switch (NowState)
		{
			case State.Wait:
				{

					break;
				}
			//サーブ状態でトスを打つまでの状況.
			case State.ServeWait:
				{
					// Each frame during ServeWait the ball and its fall point follow the server.
					Singleton<BallManager>.Instance.SetPos(mCharacterTransform.position);

					Singleton<BallManager>.Instance.ResetFallPoint(mCharacterTransform.localPosition);
					break;
				}
			case State.ServeToss:
				{
					// Nothing happens until BallManager reports that the serve toss is ready.
					if (Singleton<BallManager>.Instance.ServeFlg)
					{
						// The block offset is rerolled once per serve.
						blockOffset = UnityEngine.Random.Range(-1.5f, 1.5f) * myData._ReflexB;

						if (isControlplayer)
						{
							// Player serve: a failed decision outside timing debug mode, or a blue
							// result that also passes Probability, goes to ServeAttack with no
							// ball added; every other case adds the player serve. With the base
							// ServeDecision (true) and color (BLUE), the outcome depends only on
							// Probability.
							if (!ServeDecision() && !Singleton<GameManager>.Instance.DebugManager.isTiming)
							{
								// サーブ状態の開始
								NowState = State.ServeAttack;

								//ボールタッチカウントのリセット
								MyManager.ReSetBallTouchCount();
								return;
							}
							else if (ServeDecisionColor() == SubControllerGUI.COLOR_STATE.BLUE && !Singleton<GameManager>.Instance.DebugManager.isTiming && Probability())
							{
								// サーブ状態の開始
								NowState = State.ServeAttack;

								//ボールタッチカウントのリセット
								MyManager.ReSetBallTouchCount();
								return;
							}
							else
							{
								if (ServeDecision())
								{
									CharacterSingleton<PlayerManager>.Instance.IsPlayerShot = true;
								}
								AdjustmentServe();
								Singleton<BallManager>.Instance.AddServe_PLAYER(ref myData, mCharacterTransform.localPosition,
                                    ballHitPoint[(int)CharacterSingletonBase.TouchCount.Receive].localPosition,
                                    SelectDirect(), mMyManager.mNowCourt,
									ServeDecisionColor(), true);
							}
						}
						else
						{
							// CPU serve direction is SelectDirect(0, 5), so 0 to 4 with PosNo
							// excluded.
							Singleton<BallManager>.Instance.AddServe(ref myData, mCharacterTransform.localPosition, ballHitPoint[(int)CharacterSingletonBase.TouchCount.Receive].localPosition, SelectDirect(0, 5), mMyManager.mNowCourt);

							// Same time-of-day reseed and 0 to 99 curve roll as the CPU spike.
							UnityEngine.Random.InitState(System.DateTime.Now.Hour * 60 * 60 * 1000 + System.DateTime.Now.Minute * 60 * 1000 + System.DateTime.Now.Second * 1000 + System.DateTime.Now.Millisecond);
							int value = UnityEngine.Random.Range(0, 100);

							if (CharacterSingleton<EnemyManager>.Instance.EnemyParam.CurvesRate >= value)
							{
								CharacterSingleton<EnemyManager>.Instance.CurvesServeFlag = true;
								CharacterSingleton<EnemyManager>.Instance.FallPoint = ballHitPoint[(int)CharacterSingletonBase.TouchCount.Receive].localPosition;
								CharacterSingleton<EnemyManager>.Instance.ShotData = myData;
							}
							else
							{
								CharacterSingleton<EnemyManager>.Instance.CurvesServeFlag = false;
								CharacterSingleton<EnemyManager>.Instance.FallPoint = Vector3.zero;
								CharacterSingleton<EnemyManager>.Instance.ShotData = null;
							}

						}


						//ボールタッチカウントのリセット
						mMyManager.ReSetBallTouchCount();


						// サーブ状態の開始
						NowState = State.ServeAttack;

						Singleton<InGameGUIManager>.Instance.SetActiveCharacterName(false);

						//ボールのサーブアニメーションの状態チェンジ
						Singleton<BallManager>.Instance.HideAimPoint();

					}

					break;
				}
			case State.ServeAttack:
				{
					// ServeAttack lasts one StateUpdate call before the state returns to Wait.
					NowState = State.Wait;
					break;
				}
			case State.Receive:
				break;

			case State.Toss:
				break;

			case State.Attack:
				break;

			case State.AttackWait:
				{
                    // Repeated every frame of AttackWait, keeping the run-up animation and the
                    // facing toward the far court.
                    mAnimator.SetBool("SpikeFlag", true);
                    mAnimator.SetInteger("move_direct", (int)CharacterBase.MoveState.Wait);
                    mAnimNameFlg = CharacterAnimation.AnimationState.AttackRun;

					mCharacterAnimation.TriggerChange(CharacterAnimation.AnimationState.AttackRun, "attackRun");
					this.transform.LookAt(Singleton<StageManager>.Instance.OtherCourt(mMyManager.mNowCourt).transform.position);
					this.transform.eulerAngles -= new Vector3(this.transform.eulerAngles.x, 0, this.transform.eulerAngles.z);
					break;
				}
			case State.Block:
				{

					// An exact-zero test works because MoveUpdate floors y to 0; the offset is
					// rerolled on landing.
					if (this.transform.position.y == 0)
					{
						NowState = State.Wait;

						blockOffset = UnityEngine.Random.Range(-1.5f, 1.5f) * myData._ReflexB;
					}
					break;
				}

		}



		// Subclass per-state logic runs after the base switch, including after a state change made
		// above.
		StateUpdateOverride();
	}

	/// <summary>
	/// 状態を更新(継承先).
	/// </summary>
	protected virtual void StateUpdateOverride()
	{ }



	private void OnControllerColliderHit(ControllerColliderHit collision)
	{
		// Only ground contact with the "Court" tag ends a jump or block, and only while moving
		// down.
		if (collision.gameObject.tag == "Court")
		{
			//巨大な重力が影響出ないように.
			if (NowState == State.Jump || NowState == State.Block)
			{
				if (mMoveSpeed.y <= 0)
				{
					NowState = State.Wait;
					return;
				}
			}

			// Outside Jump and Block, touching the court cancels vertical speed so gravity does
			// not build up.
			if (NowState != State.Jump && NowState != State.Block)
				mMoveSpeed.y = 0;

		}

	}

	public virtual void AdjustmentServe()
	{
	}

	/// <summary>
	/// Base answer; subclasses replace it with the player's timing result.
	/// </summary>
	public virtual bool ServeDecision()
	{
		return true;
	}

	/// <summary>
	/// サーブ時の決定タイミング.
	/// </summary>
	/// <returns>GREATならtrue</returns>
	public virtual SubControllerGUI.COLOR_STATE ServeDecisionColor()
	{
		// Base answer is always BLUE.
		return SubControllerGUI.COLOR_STATE.BLUE;
	}

	public virtual int SelectDirect()
	{
		// -1 is the base result; the block paths pass it to AddBlock unchanged unless a subclass
		// overrides this.
		return -1;

	}

	/// <summary>
	/// ボールの方向決定.
	/// </summary>
	/// <param name="min">最小値.</param>
	/// <param name="max">最大値.</param>
	/// <returns>値</returns>
	public virtual int SelectDirect(int min, int max)
	{
		int SelectNum;
		do
		{
			// The range is min to max - 1, and values equal to PosNo are rerolled; the range must
			// hold some other value or the loop does not end.
			SelectNum = UnityEngine.Random.Range(min, max);
		} while (SelectNum == Singleton<BallManager>.Instance.PosNo);
		return SelectNum;
	}

	/// <summary>
	/// ブロック可能かを返す.
	/// attackのタイミングで自身が何処にいるかを検証する.
	/// </summary>
	/// <param name="junp_character">ジャンプしているキャラクター</param>
	/// <returns>ブロック状態から、来た攻撃に対して結果を返す</returns>
	public float IsBlock(CharacterBase junp_character)
	{

		// Heights are zeroed so only ground distance to the fall point counts.
		Vector3 character_pos = this.mCharacterTransform.position;
		character_pos.y = 0;

		// 落下地点
		Vector3 fallPlace = Singleton<BallManager>.Instance.FallPoint.position;
		fallPlace.y = 0;
		//距離を出して.
		float distanceSqr= (fallPlace - character_pos).sqrMagnitude;
		//プレイヤーとの差.
		if (distanceSqr < Singleton<StageManager>.Instance.BlockRangeSqr+30.0f)
		{
			// Within BlockRangeSqr + 30 the squared distance is returned; otherwise 10000 marks
			// the character as out of range.
			return distanceSqr;
		}
		return 10000;
		
	}

	public void FaceChange(FACE_STATUS status)
	{
		Renderer partRenderer;
		Material partMaterial;
		//顔と体はどちらかになるのでそれの切り替えしかない.
		int[] faceMode = { 1, 1, 1, 1, 1, 1, 0, 0 };

		// Only the face slot chosen by the same faceMode table as Awake is swapped; the body slot
		// keeps its texture.
		partRenderer = mModel.transform.Find("body").GetComponent<Renderer>();
		for (int i = 0; i < 2; i++)
		{
			partMaterial = partRenderer.materials[i];
			if (i == faceMode[ModelNo % 8])
			{
				partMaterial.mainTexture = Resources.Load("Texture/Character/" + modelNumber + "/" + modelNumber + "_face" + ((int)status).ToString().PadLeft(2,'0'), typeof(Texture)) as Texture;
			}
		}
	}

	protected bool Probability()
	{
		// Random.Range(0, 10) gives 0 to 9, so shootRate 3 returns true on 4 of 10 values and 9 or
		// more always does.
		if(UnityEngine.Random.Range(0,10)<=Singleton<GameManager>.Instance.DebugManager.shootRate)
		{
			return true;
		}

		return false;
	}


	/// <summary>
	/// アニメーションが再生しているかどうか.
	/// 基本的に基本動作中に.
	/// </summary>
	/// <returns></returns>
	public bool CheckAnimation()
	{
		// True only when the base layer is in a walk state or "wait_roop", that is, in a basic
		// motion.
		AnimatorStateInfo mAnimatorStateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
		//アニメーションが走っていない.
		if (mAnimatorStateInfo.IsName("move_front") || mAnimatorStateInfo.IsName("move_right") || mAnimatorStateInfo.IsName("move_left") || mAnimatorStateInfo.IsName("move_back") || mAnimatorStateInfo.IsName("wait_roop"))
		{
			return true;
		}
		return false;

	}

	protected virtual void CloseCharacterGUI()
	{
	}

	/// <summary>
	/// レシーブ中の判定サイズをセット.
	/// </summary>
	/// <param name="Active"></param>
	public void ReceiveCollisionSetActive(bool Active)
	{
		// Throws on characters without a Player component, since the sphere is only created for
		// them.
		mReceiveCollision.enabled = Active;
	}

	public void ReflexCountUp()
	{
		mReflexCounter++;
	}

	public void ReflexSet()
	{
		// The delay roll is 0 to 99, cut to 0 to 33 below three touches and to 0 to 49 below six.
		// The receive delay is armed (counter 0) when the threshold is below the roll: threshold
		// 20, 1 touch and a raw roll of 75 give 25 > 20, so it is armed. The toss and attack
		// counters use a fresh undivided roll and start at a random 0 to 29.
		int Kakuritu = UnityEngine.Random.Range(0, 100);
		if (this.mReflexCounter < 3)
		{
			Kakuritu = Kakuritu / 3;
		}
		else if (this.mReflexCounter < 6)
		{
			Kakuritu = Kakuritu / 2;
		}

		if (this.mReflexKakurituR < Kakuritu)
		{
			this.mReflexCounterR = 0;
		}
		else
		{
			this.mReflexCounterR = 1000;
		}
		if (this.mReflexKakurituDR < Kakuritu)
		{
			this.mReflexCounterDR = 0;
		}
		else
		{
			this.mReflexCounterDR = 1000;
		}

		Kakuritu = UnityEngine.Random.Range(0, 100);
		if (this.mReflexKakurituT < Kakuritu)
		{
			this.mReflexCounterT = UnityEngine.Random.Range(0, 30);
		}
		else
		{
			this.mReflexCounterT = 1000;
		}
		if (this.mReflexKakurituA < Kakuritu)
		{
			this.mReflexCounterA = UnityEngine.Random.Range(0, 30);
		}
		else
		{
			this.mReflexCounterA = 1000;
		}
	}

	public void CollisionBlock(bool OnOff)
	{
		// false switches to block mode with only the block box active; true restores the toss,
		// receive and dive boxes.
		if (OnOff == false)
		{
			tossCollider.enabled = false;
			receiveCollider.enabled = false;
			receiveDiveCollider.enabled = false;
			blockCollider.enabled = true;
		}else
		{
			tossCollider.enabled = true;
			receiveCollider.enabled = true;
			receiveDiveCollider.enabled = true;
			blockCollider.enabled = false;
		}
	}

	#region プロパティ.

	/// <summary>
	/// 状態.
	/// </summary>
	public virtual State NowState
	{
		// Virtual, so subclasses can react to every state change, including the ones made by this
		// class.
		set
		{
			mNowState = value;
		}
		get
		{
			return mNowState;
		}
	}
	/// <summary>
	/// キャラクターのno.
	/// </summary>
	public int CharacterNo
	{
		get
		{
			return mCharacterNo;
		}
		set
		{
			mCharacterNo = value;
		}
	}
	/// <summary>
	/// キャラクターモデルno.
	/// </summary>
	public int ModelNo
	{
		get
		{
			return mModelNo;
		}
		set
		{
			mModelNo = value;
		}
	}

	public float JunpSpeed
	{
		get
		{
			// Launch speed is the stage jump value scaled by the character's _JumpHeight.
			return Singleton<StageManager>.Instance.jumpHeight * myData._JumpHeight;
		}
	}

	public float JunpTime
	{
		get
		{
			// Time to the peak; gravity is negative, hence the minus sign.
			return JunpSpeed / (-(Singleton<StageManager>.Instance).gravity);
		}
	}

	public CharacterSingletonBase MyManager
	{
		get
		{
			return mMyManager;
		}
	}

	public CharacterSingletonBase OtherManager
	{
		get
		{
			return mOtherManager;
		}
	}

	public float MaxJumpHeight
	{
		get
		{
			return mMaxJunpHeight;
		}
	}

	/// <summary>
	/// 追いかける対象を入れる為の場所.
	/// </summary>
	public Vector3 ChasePoint
	{
		// Write-only; reading the target goes through mChasePoint inside the class.
		set
		{
			mChasePoint = value;
		}
	}

	/// <summary>
	/// 自分のボール送信順を返す.
	/// </summary>
	public StageManager.Turn myType
	{
		get
		{
			return mType;
		}
	}
	/// <summary>
	/// キャラクターが何かしらの動作をとったかどうか取得設定.
	/// </summary>
	public bool ActionFlag
	{
		get
		{
			return mActionFlg;
		}
		set
		{
			mActionFlg = value;
		}
	}

	/// <summary>
	/// キャラクターのアニメーションコントローラーを返す.
	/// </summary>
	public Animator GetAnimation
	{
		get
		{
			return mAnimator;
		}
	}

	public CharacterInfoExcelData.CharacterInfo MyData
	{
		get
		{
			return myData;
		}
	}

	public BoxCollider ReceiveDiveCollision
	{
		get
		{
			return receiveDiveCollider;
		}
	}

	public CharacterAnimation pCharacterAnimation
	{
		get
		{
			return mCharacterAnimation;
		}
	}

	public int PosisionFlg
	{
		get
		{
			return mPosisionFlg;
		}

		set
		{
			mPosisionFlg = value;
		}
	}

	public bool ReceiveActive
	{
		get
		{
			return mReceiveActive;
		}

		set
		{
			mReceiveActive = value;
		}
	}

	/// <summary>
	/// プレイヤーがサーブレシーブできる用に.
	/// </summary>
	public bool IsServeEntitled
	{
		get
		{
			return isServeEntitled;
		}
		set
		{
			isServeEntitled = value;
		}
	}

	/// <summary>
	/// Reads and writes the static field, so setting it through one character changes it for all.
	/// </summary>
	public float BlockOffset
	{
		get
		{
			return blockOffset;
		}
		set
		{
			blockOffset = value;
		}
	}

	/// <summary>
	/// Set when the player side takes a receive; it makes later contacts return early and makes the
	/// toss branch of AnimationUpdate set the action flag.
	/// </summary>
	[System.NonSerialized]
	private bool isControlplayer = false;
	public bool IsControlplayer
    {
		get
        {
			return isControlplayer;
        }
		set
        {
			isControlplayer = value;
        }
    }

	/// <summary>
	/// Changes chase behavior in AnimationUpdate and limits the player's back movement while
	/// serving in MoveUpdate.
	/// </summary>
	private bool isControlplayerFlg = false;
	public bool IsControlplayerFlg
    {
		get
        {
			return isControlplayerFlg;
        }
		set
        {
			isControlplayerFlg = value;
        }
    }

	private bool isControlplayerFlg2 = false;
	public bool IsControlplayerFlg2
	{
		get
		{
			return isControlplayerFlg2;
		}
		set
		{
			isControlplayerFlg2 = value;
		}
	}

	private int isControlplayerCnt = 0;
	public int IsControlplayerCnt
	{
		get
		{
			return isControlplayerCnt;
		}
		set
		{
			isControlplayerCnt = value;
		}
	}

	/// <summary>
	/// Set when a spike is struck and cleared by LarryEndInit; NonSerialized keeps it out of the
	/// inspector's saved data.
	/// </summary>
	[System.NonSerialized]
	public bool IsSpikeShoted = false;

	#endregion
}
