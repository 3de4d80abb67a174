/*
 * Flies the volleyball: it plays the serve animation and hands the ball to physics, launches
 * serves, receives, tosses, attacks and blocks with computed velocities, and places a fall-point
 * marker where the ball should land. Each shot method turns a direction index or stick input into
 * a court offset, adds it to a court position from StageManager and passes the target to an
 * AddPower variant, which sets velocity, records mFallTimingTime and zeroes mNowTime. Physics
 * callbacks route touches to the character whose turn it is, re-predict the landing after net
 * hits, and score court contact through the last toucher's manager. A serve runs Serveinit, then
 * ServeStart, then an AddServe variant.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

/// <summary>
/// ボール管理クラス.
/// </summary>
public class BallManager : Singleton<BallManager>
{
	// 自身のパラメータ
	[SerializeField]private GameObject fallPoint;
	/// <summary>
	/// Marker placed by SetAimPoint on the opposite court at the chosen target, raised 0.01 above
	/// the floor.
	/// </summary>
	[SerializeField]private GameObject aimPoint;
	/// <summary>
	/// Launch velocities are written to this object's Rigidbody, and its localPosition is the start
	/// point of each target vector; gravity toggles and the bounds checks in LateUpdate use the
	/// Rigidbody on this component's own object.
	/// </summary>
	[SerializeField]private GameObject Ball;
	/// <summary>
	/// Offset the serve animation moves; at hand-off its localPosition is folded into
	/// transform.position and reset to zero, so physics takes over from the pose the animation
	/// reached.
	/// </summary>
	[SerializeField]private Transform animationPos;
	/// <summary>
	/// In this class it only feeds ServeLateTiming, where serveLateTiming is added to it.
	/// </summary>
	[SerializeField]public float serveTiming;

    //トレイルレンダラー(残像エフェクト)
    [SerializeField]private Transform trailRenderer;
    /// <summary>
    /// Trail length restored by ServeStart and by SetSuperSpike(false); Serveinit and an active
    /// super spike set the trail time to 0, which shows no trail.
    /// </summary>
    [SerializeField]private float trailRendererTime;
	//トレイルレンダラー(残像エフェクト)

	//スーパースパイク演出用エフェクト
    [SerializeField]private GameObject fireEffect;
    /// <summary>
    /// Template copied by SandEffect at the ball's position on every scored court contact.
    /// </summary>
    [SerializeField]private GameObject sandEffect;

	/// <summary>
	/// Scratch transform for AddAttack: a world position is written to it so its localPosition can
	/// be read back as an offset in its parent's space.
	/// </summary>
	[SerializeField]private Transform aiShootPosition;
	/// <summary>
	/// Upward speed given by ServeUpdate when the serve animation passes 0.7 of its normalized
	/// time.
	/// </summary>
	[SerializeField]private float serveBallVec;
	/// <summary>
	/// Added to serveTiming by the ServeLateTiming property.
	/// </summary>
	[SerializeField]private float serveLateTiming;
	/// <summary>
	/// Normalized time of the "serve" state at which LateUpdate releases the ball, once the wait
	/// loop has been seen.
	/// </summary>
	[SerializeField]private float serveHitTime = 0.98f;
	/// <summary>
	/// Multiplier used by AddAttack_Player in place of 1.0 when deathblowFlag is set.
	/// </summary>
	[SerializeField]private float superSpikePower;
    [SerializeField]private Vector3 serveTossHeight = new Vector3(0, 0, 0);
    public float receiveDistance;
	/// <summary>
	/// Added to 0.95 in AddToss and to 0.85 in AddToss_Cpu to scale the depth of a toss target; at
	/// 0 an AddToss target keeps 95% of its depth.
	/// </summary>
	[SerializeField]private float tossZpos;

	/// <summary>
	/// When set, the next contact with anything other than a court tag in OnCollisionStay consumes
	/// it: the flag is cleared, the fall point hidden and the frame marked as hit.
	/// </summary>
	[System.NonSerialized]public bool ShotHitFlag;

	/// <summary>
	/// Supplies the per-color ShakeRateTable, the net and court-out values used by ShakeRateUpdate,
	/// and the attack fall-point correction height.
	/// </summary>
	[SerializeField]private BallSettingParameter	m_BallParam;
	[SerializeField]private Rigidbody				m_DummyBallEnemy;
	/// <summary>
	/// Moved to the ball's position at the start of both recalculation methods; nothing else in
	/// this class reads it.
	/// </summary>
	[SerializeField]private Rigidbody				m_DummyBallAfter;
	/// <summary>
	/// Agent that ShootNavi moves toward a player attack target; where the navmesh lets it end is
	/// taken as the target. AddAttack_Player first snaps it to the ball's x at z 5.41.
	/// </summary>
	[SerializeField]private NavMeshAgent			m_PlayerAttackShotNavi;
	[SerializeField]private NavMeshAgent			m_PlayerShotNavi;

	// 外部フレームからの状態
	bool mNowFrameHitFlg;

	// 外部状態
	bool mPlayerHitFlg;
	/// <summary>
	/// Set through LastTouch on each accepted hit. Every scoring branch calls
	/// mLastTouch.MyManager.FallBall, so a character must have touched the ball before it first
	/// lands.
	/// </summary>
	CharacterBase mLastTouch;

	// 自身の状態
	bool mServeFlg;              // falseならサーブ処理中
	/// <summary>
	/// Only once the animator has reached "serve_wait_roop" does LateUpdate release the ball at
	/// serveHitTime; ServeFlgActive writes the inverse of the serve flag here.
	/// </summary>
	bool mServeTransitionFlg;    // serve_waitからのアニメーションへの移行を確認するフラグ
	/// <summary>
	/// Set true by AddServe and AddServe_PLAYER after the serve is launched and cleared by
	/// Serveinit; other code reads it through ServeFlg2.
	/// </summary>
	bool mServeFlg2;             // サーブの着弾確認用フラグ
	/// <summary>
	/// True from Serveinit until an AddServe variant launches the ball.
	/// </summary>
	bool mServeWaitFlag;         // サーブ着弾確認コルーチンを動かすかの判定用
	/// <summary>
	/// Enabled only while the serve animation carries the ball; LateUpdate and ServeUpdate disable
	/// it at hand-off so physics owns the ball.
	/// </summary>
	Animator mAnimator;
	/// <summary>
	/// Unit vector from the player's court to the enemy's court, set in Start; every AddDirect
	/// variant measures depth along it.
	/// </summary>
	Vector3 mFrontDirect;
	/// <summary>
	/// Cross of mFrontDirect with up; AddDirect and AddDirect_Attack offset the columns of their
	/// grid along it.
	/// </summary>
	Vector3 mSideDirect;

	/// <summary>
	/// Disabled by Serveinit so no contact registers while the serve is set up, enabled again by
	/// ServeStart.
	/// </summary>
	SphereCollider sphereCollider;
	/// <summary>
	/// Index exposed by PosNo. Most shot methods remap the direction so 0-2 become 6-8 and 6-8
	/// become 0-2 while 3-5 stay; for example direct 1 gives 7 and direct 7 gives 1.
	/// </summary>
	int mPosNo;

	/// <summary>
	/// Set by receive and toss launches, cleared by Serveinit.
	/// </summary>
	bool mReceiveOrTossFlg;
	/// <summary>
	/// Set by SetSuperSpike; when true at a scored court contact the sub controller's good meter is
	/// reset.
	/// </summary>
	bool mSuperSpikeFlag;
	/// <summary>
	/// Lets each shot react to the net once: the first net contact sets it after FallRebuilding;
	/// Serveinit and the attack launches clear it.
	/// </summary>
	bool mNetHitFlag;             // false = ネットに当たっていない
	bool mCharaHitFlag;
	/// <summary>
	/// Set true when a court contact ends the rally and false by ServeStart.
	/// </summary>
	bool mPlayEndFlg;             // false:処理途中

	//スーパースパイク演出変数
	bool isBlocked;
	//----------------------------
	bool isBlockedWarning;
	/// <summary>
	/// Seconds from launch until the ball is predicted to reach the height of fall_calc_point;
	/// attack launches replace it with a straight-line travel time. FallLesTimingTime and the
	/// *_Second methods compare it with mNowTime.
	/// </summary>
	float mFallTimingTime;
	/// <summary>
	/// True from an attack launch until the next AddPower_Serve or AddPower call.
	/// </summary>
	bool isAttackActive;
	
	/// <summary>
	/// Seconds since the last AddPower-family call, which each reset it to 0; advanced in Update.
	/// </summary>
	float mNowTime;
	/// <summary>
	/// True only after a recalculation launch; the other launches and Serveinit set it false.
	/// </summary>
	bool isCurvesActive;
	/// <summary>
	/// Cached Rigidbody of Ball, used by the recalculation methods.
	/// </summary>
	Rigidbody mBallRigid;
	/// <summary>
	/// Cleared by Serveinit and by most launches; set from outside through JumpEndFlg.
	/// </summary>
	bool mJumpEndFlg;
	/// <summary>
	/// Cleared by Serveinit and by most launches; set from outside through BlockEndFlg.
	/// </summary>
	bool mBlockEndFlg;
	bool mActionEndFlg;
	//=================================================================================

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		mAnimator = GetComponent<Animator>();
		sphereCollider = GetComponent<SphereCollider>();
		// Ball must be assigned in the inspector before Awake runs, since its Rigidbody is cached
		// here.
		mBallRigid = Ball.GetComponent<Rigidbody>();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// Outside training, the front direction points from the player's court to the enemy's
		// court as StageManager places them. Until Start runs both direction vectors are zero, so
		// every AddDirect variant that uses them returns offsets without depth or side.
		if (Singleton<GameManager>.Instance.TrainingNum == TrainingNumType.TrainingOff)
		{
			Vector3 myPos = Singleton<StageManager>.Instance.MyCourt(CharacterSingleton<PlayerManager>.Instance.mNowCourt).transform.localPosition;
			Vector3 otherPos = Singleton<StageManager>.Instance.MyCourt(CharacterSingleton<EnemyManager>.Instance.mNowCourt).transform.localPosition;
			mFrontDirect = (otherPos - myPos).normalized;
			mSideDirect = Vector3.Cross(mFrontDirect, Vector3.up).normalized;
		}
		else
		{
			Vector3 myPos = new Vector3(0.0f, 0.0f, 9.14f);
			Vector3 otherPos = new Vector3(0.0f, 0.0f, 1.1f);
			// Training fixes front to +z; Cross((0,0,1), up) yields side (-1,0,0).
			mFrontDirect = new Vector3(0.0f, 0, 1.0f);
			mSideDirect = Vector3.Cross(mFrontDirect, Vector3.up).normalized;
		}
	}

	/// <summary>
	/// 実行処理
	/// </summary>
	void Update()
	{
		// Scaled game time, so slow motion or a pause slows the countdown read through
		// FallLesTimingTime.
		mNowTime += Time.deltaTime;
	}

	/// <summary>
	/// 最終実行処理
	/// </summary>
	void LateUpdate()
	{
		// Attack launches switch gravity off so a spike flies straight; here it is switched back
		// on as soon as the vertical velocity is zero or upward.
		if ( !GetComponent<Rigidbody>().useGravity )
		{
			// ボールの位置が上がり始めたら(誤差時間が最大で0.2sec)
			if ( GetComponent<Rigidbody>().velocity.y >= 0.0f )
			{
				GetComponent<Rigidbody>().useGravity = true;
	        }
	    }

		// The trail object follows the ball each frame instead of being parented to it.
		trailRenderer.position = transform.position;

		// Outside x ±15 or z -10..20 the horizontal speed is zeroed while vertical speed is kept,
		// so the ball drops instead of flying further away.
		if ( transform.position.z > 20.0f || transform.position.z < -10.0f || transform.position.x > 15.0f || transform.position.x < -15.0f )
		{
			GetComponent<Rigidbody>().velocity = new Vector3(0.0f, GetComponent<Rigidbody>().velocity.y, 0f);
		}

		// Below y -5 the ball is stopped and clamped to -5.
		if (transform.position.y < -5.0f )
		{
			GetComponent<Rigidbody>().velocity = new Vector3(0.0f, 0f, 0f);
			transform.position = new Vector3(transform.position.x, -5.0f, transform.position.z);
		}

		if ( mAnimator.enabled == true )
		{
			AnimatorStateInfo animeState = mAnimator.GetCurrentAnimatorStateInfo(0);
			// Hand-off of the serve from animation to physics: the ball is released only when the
			// "serve" state reaches serveHitTime after the wait loop was seen.
			if ( animeState.IsName("serve") && mServeTransitionFlg )
			{
				if (animeState.normalizedTime >= serveHitTime)
				{
					// The offset is added before it is zeroed so the ball keeps the position the
					// animation showed; in the reverse order it would snap back.
					transform.position += animationPos.localPosition;
					animationPos.localPosition = Vector3.zero;
					mAnimator.CrossFade("none", 1.0f);
					GetComponent<Rigidbody>().isKinematic = false;
					mAnimator.enabled = false;
					// Marks the serve as released for readers of ServeFlg.
					mServeFlg = true;
					mServeTransitionFlg = false;
					Debug.Log("Animation Off");
				}
			}
			else if ( animeState.IsName("serve_wait_roop") )
			{
				// Arms the release above for the following "serve" state.
				mServeTransitionFlg = true;
			}
			// While the animator runs and the enemy serves from the right, the ball is turned 180
			// degrees about y every frame.
			if (CharacterSingleton<EnemyManager>.Instance.ServeRight)
			{
				transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
			}
		}

		// Cleared at the end of every frame so the next frame's physics callbacks may again accept
		// one hit.
		mNowFrameHitFlg = false;
	}
	
	/// <summary>
	/// サーブの初期化.
	/// </summary>
	public void Serveinit()
	{
		mAnimator.enabled = true;
		// Playing "none" first restarts the controller from a known state before the serve_start
		// trigger is set.
		mAnimator.Play("none");
        mAnimator.SetTrigger("serve_start");
		// Kinematic so only the animation moves the ball until the hand-off.
		GetComponent<Rigidbody>().isKinematic = true;

		mServeFlg = false;
		mServeFlg2 = false;

        Debug.Log("ServeBallInit");

		sphereCollider.enabled = false;
		// Trail time 0 hides the trail while the ball is repositioned for the serve.
		trailRenderer.GetComponent<TrailRenderer>().time = 0.0f;

		// Every per-rally flag is reset here so nothing from the previous rally leaks into the
		// serve.
		mNetHitFlag = false;
		mCharaHitFlag = false;
		mServeWaitFlag = true;
		isCurvesActive = false;
		isBlocked = false;
		mJumpEndFlg = false;
		mBlockEndFlg = false;
		ReceiveOrTossFlg = false;

		// Training result flags are cleared for the new serve.
		Singleton<GameManager>.Instance.TrainingGetPoint = false;
		Singleton<GameManager>.Instance.TrainingCollisionOutFlg = false;

		// Looked up by hierarchy path on each call; the InOutMiss display is reset for the new
		// rally. The object must exist under that path.
		GameObject manager = GameObject.Find("GameGUI/MainGUI/GUI");
        InOutMiss animdisp = manager.GetComponent<InOutMiss>();
		animdisp.Init();
	}

	/// <summary>
	/// ボールを投げ上げる.
	/// </summary>
	public void ServeStart()
	{
		// Sets serve_start again to advance the animation from the wait loop into the throw.
		mAnimator.SetTrigger("serve_start");

		sphereCollider.enabled = true;
		mPlayEndFlg = false;

		Singleton<BallManager>.Instance.PlayerHitFlg = false;
		Debug.Log("BallManager.Instance.PlayerHitFlg = false ");

		// The coroutine watches the serve animation frame by frame alongside LateUpdate's own
		// release check.
		StartCoroutine("ServeUpdate");
        trailRenderer.GetComponent<TrailRenderer>().time = trailRendererTime;
	}

	/// <summary>
	/// サーブアニメーション中のボール更新.
	/// </summary>
	IEnumerator ServeUpdate()
	{
		while (true)
		{
			AnimatorStateInfo animeState = mAnimator.GetCurrentAnimatorStateInfo(0);
			// Releases the ball at 0.7 of the "serve" state and launches it straight up at
			// serveBallVec. Because the animator is disabled here, LateUpdate's release at
			// serveHitTime no longer runs unless serveHitTime is below 0.7; this path does not set
			// mServeFlg.
			if ( animeState.IsName("serve") && animeState.normalizedTime >= 0.7f )
			{
				transform.position += animationPos.localPosition;
				animationPos.localPosition = Vector3.zero;
				mAnimator.CrossFade("none", 1.0f);
				GetComponent<Rigidbody>().isKinematic = false;
				mAnimator.enabled = false;
				GetComponent<Rigidbody>().velocity = serveBallVec * new Vector3(0.0f, 1.0f, 0.0f);
				yield break;
			}
			
			// Waits one frame before checking the state again.
			yield return null;
		}
	}

	/// <summary>
	/// サーブボールに力を加えます.
	/// </summary>
	public void AddPower_Serve(float up_power, Vector3 pos, Vector3 fall_calc_point, float gap, bool seFlag = true)
	{
		Vector3 vol;
		float time;
		float fallTimeSum;            //落下までのトータル時間
		// Physics.gravity.y is negative, so gravity here is a positive magnitude, e.g. 9.81.
		float gravity = -Physics.gravity.y;

		float moto = up_power;

		// Holds up_power²/(2g), the height the ball rises above its start before it turns; the
		// formulas below read it as a height.
		fallTimeSum = up_power * up_power / (gravity * 2.0f);

		Singleton<BallManager>.Instance.IsBlockedWarning = false;

		// Rising launch: time to the apex (up/g) plus the fall from the apex to y 0. With g 9.81,
		// up 9.81 and a start height of 1: rise 4.905 m, time 1 + sqrt(2·9.81·5.905)/9.81 ≈ 1 +
		// 1.097 = 2.097 s. mFallTimingTime uses the same fall but down to fall_calc_point.y.
		if (up_power > 0.0f)
		{
			time = (Mathf.Sqrt(2 * gravity * fallTimeSum) + Mathf.Sqrt(2 * gravity * (transform.localPosition.y + fallTimeSum))) / gravity;
			mFallTimingTime = (Mathf.Sqrt(2 * gravity * fallTimeSum) + Mathf.Sqrt(2 * gravity * (transform.localPosition.y - fall_calc_point.y + fallTimeSum))) / gravity;
        }
		else
		{ 
			// Flat or downward launch: the positive root of y + v·t − g·t²/2 = 0, t = (v + sqrt(v²
			// + 2gy))/g; with v 0 and y 4.905 this gives 1 s.
			time = (Mathf.Sqrt((up_power * up_power) + 2 * gravity * (transform.localPosition.y)) + up_power) / gravity;
			mFallTimingTime = (Mathf.Sqrt((up_power * up_power) + 2 * gravity * (transform.localPosition.y - fall_calc_point.y)) + up_power) / gravity;
		}

		vol = pos - Ball.transform.localPosition;  // 引数ターゲット

		// Only the horizontal gap is divided by the flight time; the vertical start speed is
		// up_power, so the ball lands on pos after exactly time seconds.
		vol.y = 0.0f;
		Ball.GetComponent<Rigidbody>().velocity = vol / time + new Vector3(0, up_power, 0);
		// Spins the ball about its horizontal travel direction, scaled by the original up_power.
		Ball.GetComponent<Rigidbody>().angularVelocity = vol.normalized * moto;

		GetComponent<Rigidbody>().useGravity = true;

		// 落下地点を表示
		fallPoint.transform.localPosition = pos - Ball.GetComponent<Rigidbody>().velocity * (time - mFallTimingTime);

		// Subtracting (y − 0.01) leaves the marker at y 0.01 whatever the previous height was.
		fallPoint.transform.localPosition = fallPoint.transform.localPosition - new Vector3(0, fallPoint.transform.localPosition.y - 0.01f, 0);

        if (seFlag == true)
        {
            SoundManager.Instance.PlaySE("SE_Hit");
        }

        // Any non-attack launch ends the attack state.
        if (isAttackActive == true)
        {
            isAttackActive = false;
        }

		// New time base: FallLesTimingTime now counts down from mFallTimingTime.
		mNowTime = 0;
		isCurvesActive = false;
		mJumpEndFlg = false;
		mBlockEndFlg = false;
	}

	/// <summary>
	/// サーブ以外のボールに力を入れる
	/// </summary>
	public void AddPower(float up_power, Vector3 pos, Vector3 fall_calc_point, float gap, float yosoku, bool seFlag = true)
	{
		// Same ballistic solve as AddPower_Serve; yosoku only scales the crossing time when
		// placing the marker, not the stored mFallTimingTime.
		Vector3 vol;
		float time;
		float fallTimeSum;            //落下までのトータル時間
		float gravity = -Physics.gravity.y;
		// Holds up_power²/(2g), the rise height above the start, used as a height below.
		fallTimeSum = up_power * up_power / (gravity * 2.0f);

		Singleton<BallManager>.Instance.IsBlockedWarning = false;

		if (up_power > 0.0f)
		{
			time = (Mathf.Sqrt(2 * gravity * fallTimeSum) + Mathf.Sqrt(2 * gravity * (transform.localPosition.y + fallTimeSum))) / gravity;
			mFallTimingTime = (Mathf.Sqrt(2 * gravity * fallTimeSum) + Mathf.Sqrt(2 * gravity * (transform.localPosition.y - fall_calc_point.y + fallTimeSum))) / gravity;
		}
		else
		{ 
			time = (Mathf.Sqrt((up_power * up_power) + 2 * gravity * (transform.localPosition.y)) + up_power) / gravity;
			mFallTimingTime = (Mathf.Sqrt((up_power * up_power) + 2 * gravity * (transform.localPosition.y - fall_calc_point.y)) + up_power) / gravity;
		}

		vol = pos - Ball.transform.localPosition;  // 引数ターゲット

		vol.y = 0.0f;
		// Horizontal speed covers the gap to pos in the computed flight time while up_power is the
		// vertical start speed.
		Ball.GetComponent<Rigidbody>().velocity = vol / time + new Vector3(0, up_power, 0);
		// Spin about the horizontal travel direction, scaled by up_power.
		Ball.GetComponent<Rigidbody>().angularVelocity = vol.normalized * up_power;

		GetComponent<Rigidbody>().useGravity = true;

		// 落下地点を表示
		fallPoint.transform.localPosition = pos - Ball.GetComponent<Rigidbody>().velocity * (time - mFallTimingTime * yosoku);

		// Pins the marker to y 0.01.
		fallPoint.transform.localPosition = fallPoint.transform.localPosition - new Vector3(0, fallPoint.transform.localPosition.y - 0.01f, 0);

        if (seFlag == true)
        {
            SoundManager.Instance.PlaySE("SE_Hit");
        }

		if (isAttackActive == true)
		{
			isAttackActive = false;
		}

		// Restarts the elapsed time for the new flight.
		mNowTime = 0;
		isCurvesActive = false;
		mJumpEndFlg = false;
		mBlockEndFlg = false;
	}

	/// <summary>
	/// サーブ以外のボールに力を入れる
	/// </summary>
	public void AddPower_Recalculation(float up_power, Vector3 pos, Vector3 fall_calc_point, float gap, bool seFlag = true)
	{
		// Re-aims a ball already in flight, used by the *_Second methods. Unlike AddPower it does
		// not clear IsBlockedWarning, isAttackActive or the jump and block flags, and it marks the
		// flight as a recalculated curve.
		Vector3 vol;
		float time;
		float fallTimeSum;            //落下までのトータル時間
		float gravity = -Physics.gravity.y;

		m_DummyBallAfter.transform.position = transform.position;
		// Holds up_power²/(2g), read below as a rise height.
		fallTimeSum = up_power * up_power / (gravity * 2.0f);

		if (up_power > 0.0f)
		{
			time = (Mathf.Sqrt(2 * gravity * fallTimeSum) + Mathf.Sqrt(2 * gravity * (transform.localPosition.y + fallTimeSum))) / gravity;
			mFallTimingTime = (Mathf.Sqrt((2 * gravity * fallTimeSum)) + Mathf.Sqrt((2 * gravity * (transform.localPosition.y - fall_calc_point.y + fallTimeSum)))) / gravity;
		}
		else
		{ 
			time = (Mathf.Sqrt((up_power * up_power) + 2 * gravity * (transform.localPosition.y)) + up_power) / gravity;
			mFallTimingTime = (Mathf.Sqrt((up_power * up_power) + 2 * gravity * (transform.localPosition.y - fall_calc_point.y)) + up_power) / gravity;
		}

		vol = pos - Ball.transform.localPosition;  // 引数ターゲット

		vol.y = 0.0f;
		mBallRigid.velocity = vol / time + new Vector3(0, up_power, 0);
		mBallRigid.angularVelocity = vol.normalized * up_power;

		// Gravity is forced on both on Ball's Rigidbody and on this object's.
		mBallRigid.useGravity = true;
		GetComponent<Rigidbody>().useGravity = true;

		// 落下地点を表示
		fallPoint.transform.localPosition = pos - Ball.GetComponent<Rigidbody>().velocity * (time - mFallTimingTime);

		fallPoint.transform.localPosition = fallPoint.transform.localPosition - new Vector3(0, fallPoint.transform.localPosition.y - 0.01f, 0);

		if (seFlag == true)
		{
			SoundManager.Instance.PlaySE("SE_Hit");
		}

		mNowTime = 0;
		// Recalculated flights are the only ones that leave isCurvesActive true.
		isCurvesActive = true;
	}

	/// <summary>
	/// アタックボールに力を入れる.
	/// </summary>
	public void AddPower_Attack(float up_power, float down_power, Vector3 pos, Vector3 fall_calc_point, float gap, bool seFlag = true)
	{
		Vector3 vol;
		float time;
		float fallTimeSum;
		float gravity = -Physics.gravity.y;

		// Cleared through the singleton; AddAttack_Player sets it again after this call returns.
		Singleton<BallManager>.Instance.IsBlockedWarning = false;

		// Full 3D vector to the target, so a spike aimed down at the court carries a downward
		// component.
		vol = pos - Ball.transform.localPosition;  // 引数ターゲット

		// Uses the ball's height where the other launches use the rise height.
		fallTimeSum = Ball.transform.localPosition.y;

		if (up_power > 0.0f)
		{
			time = (Mathf.Sqrt(2 * gravity * fallTimeSum) + Mathf.Sqrt(2 * gravity * (transform.localPosition.y + fallTimeSum))) / gravity;
			mFallTimingTime = (Mathf.Sqrt(2 * gravity * fallTimeSum) + Mathf.Sqrt(2 * gravity * (transform.localPosition.y - fall_calc_point.y + fallTimeSum))) / gravity;
		}
		else
		{ 
			time = (Mathf.Sqrt((up_power * up_power) + 2 * gravity * (transform.localPosition.y)) + up_power) / gravity;
			mFallTimingTime = (Mathf.Sqrt((up_power * up_power) + 2 * gravity * (transform.localPosition.y - fall_calc_point.y)) + up_power) / gravity;
		}

		// Straight-line launch: the unit direction to pos times up_power as speed, with the
		// vertical part also scaled by 1.03 and down_power.
		Ball.GetComponent<Rigidbody>().velocity = new Vector3(vol.normalized.x * up_power, vol.normalized.y * up_power * 1.03f * down_power, vol.normalized.z * up_power);
		Ball.GetComponent<Rigidbody>().angularVelocity = vol.normalized * up_power;

		// With gravity off the ball flies in a straight line; LateUpdate turns gravity back on
		// once vertical speed is zero or upward.
		GetComponent<Rigidbody>().useGravity = false;

		// 落下地点を表示
		fallPoint.transform.localPosition = pos;
		// Marker starts at the target, pinned to y 0.01.
		fallPoint.transform.localPosition = fallPoint.transform.localPosition - new Vector3(0, fallPoint.transform.localPosition.y - 0.01f, 0);

		Vector3 calcFallPoint = vol;
		calcFallPoint.y = 0.0f;

		// Despite its name the variable ends up holding the angle in radians between the
		// horizontal direction and the full direction, i.e. how steeply the spike dips.
		float cos90 = Vector3.Dot(calcFallPoint.normalized, vol.normalized);
		cos90 = Mathf.Acos(cos90);//逆関数でラジアン取り出し

		// The marker shifts back toward the hitter by the correction height divided by that angle;
		// with a height of 1 and a dip of 0.5 rad it moves 2 m back.
		float correctionHeight = m_BallParam.Attack_FallPointCorrectionHeight / cos90;

		fallPoint.transform.localPosition += correctionHeight * -calcFallPoint.normalized;

		if (seFlag == true)
		{
			SoundManager.Instance.PlaySE("SE_Hit");
		}

		Vector3 fallPointV3 = fallPoint.transform.localPosition;
		fallPointV3.y = m_BallParam.Attack_FallPointCorrectionHeight;

		// Replaces the ballistic estimate with straight-line travel time: distance from the ball
		// to the marker raised to the correction height, divided by the launch speed.
		mFallTimingTime = (fallPointV3 - transform.localPosition).magnitude / Ball.GetComponent<Rigidbody>().velocity.magnitude;

		mFallTimingTime = mFallTimingTime < 0 ? mFallTimingTime * -1 : mFallTimingTime;
		mNetHitFlag = false;
		mCharaHitFlag = false;
		// Marks an attack in flight and clears the net and character hit flags for it.
		isAttackActive = true;

		mNowTime = 0;
		isBlockedWarning = false;
		isCurvesActive = false;
		mJumpEndFlg = false;
		mBlockEndFlg = false;
	}


	/// <summary>
	/// アタックボールに力を入れる.
	/// </summary>
	public void AddPower_Attack_Recalculation(float up_power, Vector3 pos, Vector3 fall_calc_point, float gap, bool seFlag = true)
	{
		Vector3 vol;
		float time;
		float fallTimeSum;
		float gravity = -Physics.gravity.y;
		// Re-aims a spike in flight; unlike AddPower_Attack there is no down_power factor,
		// IsBlockedWarning is untouched and the flight is marked as a recalculated curve.
		m_DummyBallAfter.transform.position = transform.position;
		vol = pos - Ball.transform.localPosition;  // 引数ターゲット

		fallTimeSum = Ball.transform.localPosition.y;

		if (up_power > 0.0f)
		{
			time = (Mathf.Sqrt(2 * gravity * fallTimeSum) + Mathf.Sqrt(2 * gravity * (transform.localPosition.y + fallTimeSum))) / gravity;
			mFallTimingTime = (Mathf.Sqrt(2 * gravity * fallTimeSum) + Mathf.Sqrt(2 * gravity * (transform.localPosition.y - fall_calc_point.y + fallTimeSum))) / gravity;
		}
		else
		{ 
			time = (Mathf.Sqrt((up_power * up_power) + 2 * gravity * (transform.localPosition.y)) + up_power) / gravity;
			mFallTimingTime = (Mathf.Sqrt((up_power * up_power) + 2 * gravity * (transform.localPosition.y - fall_calc_point.y)) + up_power) / gravity;
		}

		// Straight-line velocity toward pos at speed up_power.
		mBallRigid.velocity = new Vector3(vol.normalized.x * up_power, vol.normalized.y * up_power, vol.normalized.z * up_power);
		mBallRigid.angularVelocity = vol.normalized * up_power;

		// Gravity is switched off on both Rigidbodies so the re-aimed spike also flies straight.
		mBallRigid.useGravity = GetComponent<Rigidbody>().useGravity = false;

		// 落下地点を表示
		fallPoint.transform.localPosition = pos;
		fallPoint.transform.localPosition = fallPoint.transform.localPosition - new Vector3(0, fallPoint.transform.localPosition.y - 0.01f, 0);

		Vector3 calcFallPoint = vol;
		calcFallPoint.y = 0.0f;

		float cos90 = Vector3.Dot(calcFallPoint.normalized, vol.normalized);
		// Holds the dip angle in radians, as in AddPower_Attack.
		cos90 = Mathf.Acos(cos90);//逆関数でラジアン取り出し

		float correctionHeight = m_BallParam.Attack_FallPointCorrectionHeight / cos90;

		fallPoint.transform.localPosition += correctionHeight * -calcFallPoint.normalized;

		if (seFlag == true)
		{
			SoundManager.Instance.PlaySE("SE_Hit");
		}

		Vector3 fallPointV3 = fallPoint.transform.localPosition;
		fallPointV3.y = m_BallParam.Attack_FallPointCorrectionHeight;

		// Straight-line travel time to the corrected marker height.
		mFallTimingTime = (fallPointV3 - transform.localPosition).magnitude / Ball.GetComponent<Rigidbody>().velocity.magnitude;

		mFallTimingTime = mFallTimingTime < 0 ? mFallTimingTime * -1 : mFallTimingTime;
		mNetHitFlag = false;
		mCharaHitFlag = false;
		isAttackActive = true;

		mNowTime = 0;
		isCurvesActive = true;
	}

	/// <summary>
	/// サーブ処理
	/// </summary>
	public void AddServe(ref CharacterInfoExcelData.CharacterInfo data, Vector3 character_pos, Vector3 fall_calc_point, int direct, int now_court)
	{
		// A weak serve (flow height under 0.8) aimed at row 3-5 or beyond is pushed three indices
		// further, e.g. 4 becomes 7; 6-8 become 9-11, which AddDirect still treats as the row
		// beyond index 5.
		if ( data._AttackFlowHeight[(int)StatusSystem.Action.SERVE] < 0.8 && direct >= 3 )
		{
			direct += 3;
		}

		// Offset from the opposite court's position, which is the base of the target.
		Vector3 pos = AddDirect(direct, now_court);
		Vector3 shotPos = Singleton<StageManager>.Instance.OtherCourt(now_court).transform.localPosition;
		
		// When the roll falls under the character's rand height the serve scatters widely (x ±3, z
		// −1..4); otherwise only slightly (x ±1, z 0..1). The scatter is added in court-local axes
		// whichever court serves.
		if (data._AttackRandHeight[(int)StatusSystem.Action.SERVE] > Random.Range(0f, 1.0f))
		{
			float randomPosX = Random.Range(-3.0f, 3.0f);
			float randomPosZ = Random.Range(-1.0f, 4.0f);
		
			pos += new Vector3(randomPosX, 0, randomPosZ);
		}
		else
		{
			float randomPosX = Random.Range(-1.0f, 1.0f);
			float randomPosZ = Random.Range(0.0f, 1.0f);

			pos += new Vector3(randomPosX, 0, randomPosZ);
        }

        // Row remap for PosNo: 0-2 gain 6, 6 and above lose 6, so 7 gives 1 and 9 gives 3.
        mPosNo = direct;
		
		if (mPosNo < 3)
		{
			mPosNo += 6;
		}
		else if (mPosNo > 5)
		{
			mPosNo -= 6;
		}
		
		// The flow height is the vertical launch speed; gap is passed as 0.
		AddPower_Serve(data._AttackFlowHeight[(int)StatusSystem.Action.SERVE], shotPos + pos, fall_calc_point, 0f, true);

		// Marks the serve as launched: waiting and released flags cleared, landing check armed.
		mServeWaitFlag = mServeFlg = false;
		mServeFlg2 = true;
	}

	/// <summary>
	/// サーブ処理
	/// </summary>
	public void AddServe_Second(ref CharacterInfoExcelData.CharacterInfo data, Vector3 character_pos, Vector3 fall_calc_point, int direct, int now_court)
	{
	}

	/// <summary>
	/// プレイヤーのサーブ処理
	/// </summary>
	public void AddServe_PLAYER(ref CharacterInfoExcelData.CharacterInfo data, Vector3 character_pos, Vector3 fall_calc_point, int direct, int now_court, SubControllerGUI.COLOR_STATE color, bool seFlag = true)
	{
		Debug.Log("ServeDir " + direct);

		// Player serves use the 16-entry lateral table in AddDirect_PlayerServe.
		Vector3 pos = AddDirect_PlayerServe(direct, now_court);
		Vector3 shotPos;
		// Training serves aim at the training court's position instead of the opposite court.
		if (Singleton<GameManager>.Instance.TrainingNum == TrainingNumType.TrainingOff)
		{
			shotPos = Singleton<StageManager>.Instance.OtherCourt(now_court).transform.localPosition;
		}
		else
		{
			shotPos = Singleton<StageManager>.Instance.OtherCourt_trainig().transform.localPosition;
		}

		// PosNo is reduced to three values: direct up to 4 gives 6, 5-9 gives 7, and 10 or more
		// gives 8.
		if (direct <= 4)
		{
			mPosNo = 6;
		}
		else if (direct <= 9)
		{
			mPosNo = 7;
		}
		else
		{
			mPosNo = 8;
        }

		// BLUE timing scatters widely (x ±3, z −6..2), GREEN slightly (x ±1, z −3..1); any other
		// color adds no scatter.
		if (color == SubControllerGUI.COLOR_STATE.BLUE )
		{
			float randomPosX = Random.Range(-3.0f, 3.0f);
			float randomPosZ = Random.Range(-6.0f, 2.0f);
		
			pos += new Vector3(randomPosX, 0, randomPosZ);
		}
		else if (color == SubControllerGUI.COLOR_STATE.GREEN)
		{
			float randomPosX = Random.Range(-1.0f, 1.0f);
			float randomPosZ = Random.Range(-3.0f, 1.0f);

			pos += new Vector3(randomPosX, 0, randomPosZ);
		}

		// Launched with yosoku 0.97, so the marker sits a little further back than the exact
		// crossing point.
		AddPower(data._AttackFlowHeight[(int)StatusSystem.Action.SERVE], shotPos + pos, fall_calc_point, 0f, 0.97f, seFlag);
		mServeWaitFlag = mServeFlg = false;
		mServeFlg2 = true;
	}

	/// <summary>
	/// プレイヤーのサーブ処理
	/// </summary>
	public void AddServe_PLAYER_Second(ref CharacterInfoExcelData.CharacterInfo data, Vector3 character_pos, Vector3 fall_calc_point, int direct, int now_court, SubControllerGUI.COLOR_STATE color, bool seFlag = true)
	{
		// Folds the direction into 0-2; the remap below then stores 6-8 in mPosNo.
		direct %= 3; 

		Vector3 pos = AddDirect(direct, now_court);
		Vector3 shotPos = Singleton<StageManager>.Instance.OtherCourt(now_court).transform.localPosition;
		
		mPosNo = direct;
		if (mPosNo < 3)
		{
			mPosNo += 6;
		}
		else if (mPosNo > 5)
		{
			mPosNo -= 6;
		}
		// Fraction of the predicted flight still left; e.g. 0.5 s into a 2 s flight gives 0.75, so
		// the re-aimed serve keeps 75% of the serve height.
		float restTime = (1.0f - (mNowTime / mFallTimingTime));
		AddPower_Recalculation(data._AttackFlowHeight[(int)StatusSystem.Action.SERVE] * restTime, shotPos + pos, fall_calc_point, 0f, seFlag);

		// Unlike the first serve, mServeFlg2 is not set here.
		mServeWaitFlag = mServeFlg = false;
	}

	/// <summary>
	/// アタック処理
	/// </summary>
	public void AddAttack(ref CharacterInfoExcelData.CharacterInfo data, CharacterSingletonBase my_manager, Vector3 character_pos, Vector3 fall_calc_point, int direct)
	{
		// Attack offsets use the same 3×3 grid mapping as AddDirect.
		Vector3 pos = AddDirect_Attack(direct, my_manager.mNowCourt);
		Vector3 shotPos = Singleton<StageManager>.Instance.OtherCourt(my_manager.mNowCourt).transform.localPosition;
		
		// A negative rally count makes the AI aim at the player character returned by
		// GetFarCharacterPos; the world position becomes an offset through aiShootPosition's
		// parent space.
		if ( my_manager.LarryCount < 0 )
		{
			aiShootPosition.position = CharacterSingleton<PlayerManager>.Instance.GetFarCharacterPos();
			pos = aiShootPosition.localPosition;
		}

		float vectorYpower = 1.0f;

		// When the roll is under the attack rand height the target scatters: z under −1 snaps to
		// −3, z from −1 up to 1 snaps to 1, and z from 1 to 2 stays, so depth ends up either −3 or
		// in 1..2.
		if (data._AttackRandHeight[(int)StatusSystem.Action.ATTACK] > Random.Range(0f, 1.0f))
		{
			float randomPosX = Random.Range(-3.0f, 3.0f);
			float randomPosZ = Random.Range(-3.0f, 2.0f);

			if (randomPosZ < -1.0f)
			{
				randomPosZ = -3.0f;
			}
			else if (randomPosZ < 1.0f)
			{
				randomPosZ = 1.0f;
			}

			pos += new Vector3(randomPosX, 0, randomPosZ);

			// Deeper targets dip a little less steeply: z −3 gives a vertical factor of 1.03, z 2
			// gives 0.98.
			vectorYpower += (randomPosZ * -0.01f);
		}

		mPosNo = direct;
		int id = mPosNo;
		if (mPosNo < 3)
		{
			id += 6;
		}
		else if (mPosNo > 5)
		{
			id -= 6;
		}

		// The fall calculation point is scaled by 1.1 before it is passed on.
		AddPower_Attack(data._AttackFlowHeight[(int)StatusSystem.Action.ATTACK], vectorYpower, shotPos + pos, fall_calc_point * 1.1f, 0f);
		// Counts this attack on the attacking side's manager.
		my_manager.LarryCount++;
	}

	/// <summary>
	/// アタック処理
	/// </summary>
	public void AddAttack_Second(ref CharacterInfoExcelData.CharacterInfo data, CharacterSingletonBase my_manager, Vector3 character_pos, Vector3 fall_calc_point, int direct)
	{
	}

	/// <summary>
	/// プレイヤーアタック処理
	/// </summary>
	public void AddAttack_Player(ref CharacterInfoExcelData.CharacterInfo data, CharacterSingletonBase my_manager, Vector3 character_pos, Vector3 fall_calc_point, Vector3 controlDirect, int direct, SubControllerGUI.COLOR_STATE color, bool deathblowFlag, bool seFlag = true)
	{
		//シュートナビメッシュ更新
		Vector3 playershotPos = m_PlayerAttackShotNavi.transform.position;
		// The shot agent restarts from the ball's x at a fixed depth of 5.41 before ShootNavi
		// moves it.
		playershotPos.x = this.transform.position.x;
		playershotPos.z = 5.41f;
		m_PlayerAttackShotNavi.transform.position = playershotPos;
		//シュートナビメッシュ更新

		// The swipe's x aims sideways (as Player.SelectDirect_Swipe_Attack's lanes) and its y in depth.
		controlDirect.z = 0.0f;
		Vector3 pos = AddDirect_Player(controlDirect, my_manager.mNowCourt);
		// Keeps the target on the court plane.
		pos.y = 0.0f;

		Vector3 shotPos = Singleton<StageManager>.Instance.OtherCourt(my_manager.mNowCourt).transform.localPosition;

		mPosNo = direct;
		// Shifts the target laterally with the hitter's x position.
		shotPos.x += character_pos.x;

		if (mPosNo < 3)
		{
			mPosNo += 6;
		}
		else if (mPosNo > 5)
		{
			mPosNo -= 6;
		}

		// Speed multiplier: superSpikePower for a deathblow, otherwise 1, then scaled by the
		// color's BallSpeedRate from the shake table.
		float superPowerRate = (deathblowFlag ? superSpikePower : 1.0f);
		superPowerRate *= m_BallParam.ShakeRateTable[(int)color].BallSpeedRate;

		float powerY = 1f;

		if (color == SubControllerGUI.COLOR_STATE.BLUE)
		{
			float randomPosX = Random.Range(-3.0f, 3.0f);
			float randomPosZ = Random.Range(-1.0f, 5.0f);

			pos += new Vector3(randomPosX, 0, randomPosZ);

			// Deeper BLUE scatter makes the spike faster and flatter: z 2.5 adds 0.15 to the rate
			// and sets powerY to 0.75, and z 5 adds 0.3 and halves powerY.
			if (randomPosZ > 0.0f)
			{
				superPowerRate += (randomPosZ / 5.0f) * 0.3f;
				powerY = 1.0f - (randomPosZ / 5.0f) * 0.5f;
			}
		}
		else if (color == SubControllerGUI.COLOR_STATE.GREEN)
		{
			float randomPosX = Random.Range(-1.0f, 1.0f);
			float randomPosZ = Random.Range(-0.0f, 1.0f);

			pos += new Vector3(randomPosX, 0, randomPosZ);
		}

		//ナビメッシュでのターゲット位置取得
		Vector3 naviMeshPos = ShootNavi(pos, shotPos, color, true);

		AddPower_Attack(data._AttackFlowHeight[(int)StatusSystem.Action.ATTACK] * superPowerRate, powerY, naviMeshPos, fall_calc_point * 1.1f, 0f, seFlag);
		// Set after the launch because AddPower_Attack clears IsBlockedWarning at its start.
		isBlockedWarning = true;
	}

	/// <summary>
	/// プレイヤーアタック処理
	/// </summary>
	public void AddAttack_Player_Second(ref CharacterInfoExcelData.CharacterInfo data, CharacterSingletonBase my_manager, Vector3 character_pos, Vector3 fall_calc_point, Vector3 controlDirect, int direct, SubControllerGUI.COLOR_STATE color, bool deathblowFlag, bool seFlag = true)
	{
	}

	/// <summary>
	/// ブロック処理
	/// </summary>
	public void AddBlock(ref CharacterInfoExcelData.CharacterInfo data, CharacterSingletonBase my_manager, Vector3 character_pos, Vector3 fall_calc_point, int direct)
	{
		Vector3 pos = AddDirect(direct, my_manager.mNowCourt);
		Vector3 shotPos = Singleton<StageManager>.Instance.OtherCourt(my_manager.mNowCourt).transform.localPosition;

		mPosNo = direct;
		if (mPosNo < 3)
		{
			mPosNo += 6;
		}
		else if (mPosNo > 5)
		{
			mPosNo -= 6;
		}
		// Fixed vertical speed of 1 and yosoku 0.97 regardless of character data.
		AddPower(1.0f, shotPos + pos, fall_calc_point, 0.0f, 0.97f);
		Debug.Log("Block ");
		isCurvesActive = false;
	}

	/// <summary>
	/// トス処理
	/// </summary>
	public void AddToss(ref CharacterInfoExcelData.CharacterInfo data, CharacterSingletonBase my_manager, Vector3 fall_calc_point, int direct, Vector3 player_pos)
	{
		// Only the front row 0-2 of the grid is used for tosses.
		direct %= 3;

		Vector3 pos = AddDirect(direct, my_manager.mNowCourt);
		// The depth part is scaled toward the net; with tossZpos 0 it keeps 95%.
		pos.z = pos.z * (0.95f + tossZpos);
		// Tosses aim at the hitter's own court.
		Vector3 shotPos = Singleton<StageManager>.Instance.MyCourt(my_manager.mNowCourt).transform.localPosition;
		
		mPosNo = direct;
		mReceiveOrTossFlg = true;

		// If an enemy character stands with z under 2, the toss x jumps to the opposite side of it
		// (x > 0 gives −3..−1, otherwise 1..3); when both qualify, the second one checked decides.
		for ( int i = 0; i < 2; i++ )
		{
			Vector3 characterPos = CharacterSingleton<EnemyManager>.Instance.GetCharacter(i).transform.localPosition;

			if (characterPos.z < 2.0f )
			{
				if (characterPos.x > 0.0f )
				{
					pos.x = Random.Range(-3.0f, -1.0f);
				}
				else
				{
					pos.x = Random.Range(1.0f, 3.0f);
				}
			}
		}

		// Launched with the character's toss height and yosoku 0.97.
		AddPower(data._AttackFlowHeight[(int)StatusSystem.Action.TOSS], shotPos + pos, fall_calc_point, 0f, 0.97f, true);
	}

	/// <summary>
	/// トス処理
	/// </summary>
	public void AddToss_Cpu(ref CharacterInfoExcelData.CharacterInfo data, CharacterSingletonBase my_manager, Vector3 fall_calc_point, int direct, Vector3 enemy_pos)
	{
		float diffpos = 0f;

		// The direction is always 0, whatever was passed in.
		direct = direct = 0;

		Vector3 pos = AddDirect(direct, my_manager.mNowCourt);
		//ロックオンした敵の位置を正規化
		pos.x = Mathf.Clamp(my_manager.GetChaseNotCharacter().gameObject.transform.localPosition.x, -Singleton<StageManager>.Instance.controlBallRange, Singleton<StageManager>.Instance.controlBallRange);
		pos.z = pos.z * (0.85f + tossZpos);
		// Adds up to half a unit of jitter either way.
		pos.x = Random.Range(pos.x - 0.5f, pos.x + 0.5f);

		float powerRate = 0.97f;
		// For each player character with z above −2 the toss x moves to the opposite side of it
		// and the gap between them lowers the marker rate by 0.02 per unit; e.g. a character at x
		// 1 and a toss at −2 give a gap of 3 and a rate of 0.91. diffpos keeps the last gap
		// computed.
		for (int i = 0; i < 2; i++)
		{
			Vector3 characterPos = CharacterSingleton<PlayerManager>.Instance.GetCharacter(i).transform.localPosition;

			if ( characterPos.z > -2.0f )
			{
				if (characterPos.x > 0.0f )
				{
					pos.x = Random.Range(-3.0f, -0.0f);
				}
				else
				{
					pos.x = Random.Range(0.0f, 3.0f);
				}
				diffpos = characterPos.x - pos.x;

				if ( diffpos < 0.0f )
				{
					diffpos *= -1;
				}

				powerRate -= diffpos * 0.02f;
			}
		}

		// Clamped again because the jitter and the side moves can leave the range.
		pos.x = Mathf.Clamp(pos.x, -Singleton<StageManager>.Instance.controlBallRange, Singleton<StageManager>.Instance.controlBallRange);

		Vector3 shotPos = Singleton<StageManager>.Instance.MyCourt(my_manager.mNowCourt).transform.localPosition;

		mPosNo = direct;
		mReceiveOrTossFlg = true;
		// A wider gap also raises the toss: 0.1 extra vertical speed per unit, so a gap of 3 adds
		// 0.3.
		AddPower(data._AttackFlowHeight[(int)StatusSystem.Action.TOSS] + diffpos * 0.1f, shotPos + pos, fall_calc_point, 0f, powerRate, true);
	}
      
	/// <summary>
	/// レシーブ処理
	/// </summary>
	public void AddReceive(ref CharacterInfoExcelData.CharacterInfo data, CharacterSingletonBase my_manager, Vector3 fall_calc_point, int direct)
	{
		// A receive ends a super spike: fire effect off and trail restored.
		if (mSuperSpikeFlag == true)
		{
			SetSuperSpike(false);
		}

		Vector3 pos = AddDirect(direct, my_manager.mNowCourt);
		Vector3 shotPos = Singleton<StageManager>.Instance.MyCourt(my_manager.mNowCourt).transform.localPosition;

		mPosNo = direct;
		mReceiveOrTossFlg = true;

		// Receives launch 0.5 higher than the character's receive height, with yosoku 0.97.
		AddPower(data._AttackFlowHeight[(int)StatusSystem.Action.RECEIVE] + 0.5f, shotPos + pos, fall_calc_point, 0f, 0.97f, true);
	}

	/// <summary>
	/// プレイヤーレシーブ処理
	/// </summary>
	public void AddReceive_PLAYER(ref CharacterInfoExcelData.CharacterInfo data, CharacterSingletonBase my_manager, Vector3 fall_calc_point, int direct, SubControllerGUI.COLOR_STATE color, bool seFlag = true)
	{
		Vector3 pos = AddDirect(direct, my_manager.mNowCourt);

		Vector3 shotPos = Singleton<StageManager>.Instance.MyCourt(my_manager.mNowCourt).transform.localPosition;

		mPosNo = direct;
		mReceiveOrTossFlg = true;
		// Player receives use yosoku 1.0, so the marker sits exactly where the ball crosses
		// fall_calc_point's height.
		AddPower(data._AttackFlowHeight[(int)StatusSystem.Action.RECEIVE] + 0.5f, shotPos + pos, fall_calc_point, 0f, 1.0f, seFlag);
	}

	/// <summary>
	/// プレイヤーレシーブ処理
	/// </summary>
	public void AddReceive_PLAYER_Second(ref CharacterInfoExcelData.CharacterInfo data, CharacterSingletonBase my_manager, Vector3 fall_calc_point, int direct, SubControllerGUI.COLOR_STATE color, bool seFlag = true)
	{
		Vector3 pos = AddDirect(direct, my_manager.mNowCourt);
		Vector3 shotPos = Singleton<StageManager>.Instance.MyCourt(my_manager.mNowCourt).transform.localPosition;

		mPosNo = direct;
		mReceiveOrTossFlg = true;
		// Remaining fraction of the current flight, as in AddServe_PLAYER_Second.
		float restRate = (1.0f - (mNowTime / mFallTimingTime));

		// The boosted receive height is scaled by the remaining fraction before the re-aim.
		AddPower_Recalculation((data._AttackFlowHeight[(int)StatusSystem.Action.RECEIVE] + 0.5f) * restRate, shotPos + pos, fall_calc_point, 0f, seFlag);
	}

	/// <summary>
	/// 色に応じて方向にブレを加えます.
	/// </summary>
	public Vector3 SetBureAction(SubControllerGUI.COLOR_STATE color, Vector3 direction)
	{
		// Sums the _SumParameter of both player characters and of both enemy characters.
		float playerParam = CharacterSingleton<PlayerManager>.Instance.GetCharacter(0).MyData._SumParameter + 
			CharacterSingleton<PlayerManager>.Instance.GetCharacter(1).MyData._SumParameter;
		float enemyParam = CharacterSingleton<EnemyManager>.Instance.GetCharacter(0).MyData._SumParameter +
			CharacterSingleton<EnemyManager>.Instance.GetCharacter(1).MyData._SumParameter;

		//これで小数点第二位まで数字を切り出し
		float abilityDif = (float)(Utility.ToRoundDown(enemyParam, 2) - Utility.ToRoundDown(playerParam, 2));
		// Absolute difference, so it does not matter which side is stronger.
		abilityDif = (abilityDif < 0.0f ? abilityDif * -1.0f : abilityDif);

		// Each 0.1 of difference widens the spread by 3 degrees, e.g. 0.5 gives 15 + 15 = 30.
		float randomRange = 15.0f + (3.0f * (abilityDif * 10.0f));

		switch (color)
		{

			// RED rotates the direction by a positive x angle of 1..range and y and z angles of
			// ±range.
			case SubControllerGUI.COLOR_STATE.RED:
				return Quaternion.Euler(Random.Range(1.0f, randomRange), Random.Range(-randomRange, randomRange), Random.Range(-randomRange, randomRange)) * direction;

			case SubControllerGUI.COLOR_STATE.BLUE:
				// BLUE replaces a zero direction with (0,3,5) and uses a negative x angle of
				// −range..−1; any other color returns the direction unchanged.
				direction = (direction == Vector3.zero ? new Vector3(0, 3, 5) : direction);
				return Quaternion.Euler(Random.Range(-randomRange, -1.0f), Random.Range(-randomRange, randomRange), Random.Range(-randomRange, randomRange)) * direction;

			default:
				return direction;
		}
	}


	/// <summary>
	/// 落下地点を計算する.
	/// </summary>
	void CalcFallPoint(Vector3 velocity)
	{
		Vector3 move; 		// 移動量（横方向）
		float time;			// 経過時刻
		float fallTimeSum;	// 上昇中の時間
		float gravity = -Physics.gravity.y;

		// 落下までの時間
		fallTimeSum = velocity.y * velocity.y / (gravity * 2.0f);
		if ( velocity.y > 0 )
		{	// 上方向の速度あり
			// Rising case: time to apex plus fall from apex height to 0, as in AddPower.
			time = (Mathf.Sqrt(2 * gravity * fallTimeSum) + Mathf.Sqrt(2 * gravity * (transform.localPosition.y +fallTimeSum))) / gravity;
		}
		else
		{ //　下方向に加速している場合
			time = Mathf.Sqrt(2 * gravity * (transform.localPosition.y - fallTimeSum)) / (gravity - velocity.y);
		}		

		// Multiplies the full velocity, so the marker's y is set separately below.
		move = velocity * time;                       	// 横方向の移動量
		fallPoint.transform.localPosition = Ball.transform.localPosition + move; 	// 着地予測地点を表示

		fallPoint.transform.localPosition = fallPoint.transform.localPosition - new Vector3(0, fallPoint.transform.localPosition.y - 0.01f, 0);
	}

	/// <summary>
	/// シュートナビメッシュの計算
	/// </summary>
	Vector3 ShootNavi(Vector3 attackDirect, Vector3 attackPos, SubControllerGUI.COLOR_STATE color, bool isNetClashActive)
	{
        // The ball's position projected onto the floor.
        Vector3 netPoint = transform.localPosition;
        netPoint.y = 0.0f;

		// Offset from the ball's floor point to the target on the other court.
		netPoint = attackDirect + attackPos - netPoint;

		//シュートナビメッシュを動かす
		m_PlayerAttackShotNavi.Move(netPoint);

        Vector3 calcPoint = m_PlayerAttackShotNavi.transform.localPosition;

        // GREEN (and any other value than RED or BLUE) takes the agent's end point directly.
        switch (color)
		{
			// GREEN
			default:
				break;
			// RED or BLUE
			case SubControllerGUI.COLOR_STATE.RED:
			case SubControllerGUI.COLOR_STATE.BLUE:
				// RED and BLUE turn the agent's end point back into an offset from the court base
				// before the random errors are applied.
				attackDirect = calcPoint - attackPos;
				attackDirect = ShakeRateUpdate(attackDirect, attackPos, color, isNetClashActive);
				return attackDirect;
		}
		//GREEN時にナビメッシュで移動した終了地点を返す
		return calcPoint;
	}

	/// <summary>
	/// シェークレートの更新を行います
	/// </summary>
	Vector3 ShakeRateUpdate(Vector3 attackDirect, Vector3 attackPos, SubControllerGUI.COLOR_STATE color, bool isNetClashActive)
	{
		// Reseeds Unity's random generator from the milliseconds of the current day.
		Random.InitState(System.DateTime.Now.Hour * 60 * 60 * 1000
			+ System.DateTime.Now.Minute * 60 * 1000
			+ System.DateTime.Now.Second * 1000
			+ System.DateTime.Now.Millisecond);

		//ネット、コートアウトの確率判定
		float bandScale = (100f / (m_BallParam.ShakeRateTable[Mathf.Clamp((int)color, 0, 2)].NetClashRate.Max + m_BallParam.ShakeRateTable[Mathf.Clamp((int)color, 0, 2)].ShotShakeRate.Max + m_BallParam.ShakeRateTable[Mathf.Clamp((int)color, 0, 2)].CortOutRate.Max));
		// bandScale is 100 over the sum of the three Max rates, so the widest bands fill 0..100;
		// with maxes 10, 20, 20 the scale is 2. Random.Range with ints excludes Max. Disabling the
		// net check gives the net band width 0.
		int NetPoint = (isNetClashActive ? 0 : (int)(Random.Range((int)m_BallParam.ShakeRateTable[Mathf.Clamp((int)color, 0, 2)].NetClashRate.Min, (int)m_BallParam.ShakeRateTable[Mathf.Clamp((int)color, 0, 2)].NetClashRate.Max) * bandScale));
		// Bands are cumulative: Clash adds the shake width to NetPoint and Out adds the out width
		// to Clash; e.g. widths 10, 30 and 20 give limits 10, 40 and 60.
		int Clash = (int)(Random.Range((int)m_BallParam.ShakeRateTable[Mathf.Clamp((int)color, 0, 2)].ShotShakeRate.Min, (int)m_BallParam.ShakeRateTable[Mathf.Clamp((int)color, 0, 2)].ShotShakeRate.Max) * bandScale) + NetPoint;
		int Out = (int)(Random.Range((int)m_BallParam.ShakeRateTable[Mathf.Clamp((int)color, 0, 2)].CortOutRate.Min, (int)m_BallParam.ShakeRateTable[Mathf.Clamp((int)color, 0, 2)].CortOutRate.Max) * bandScale) + Clash;

		Random.InitState(System.DateTime.Now.Hour * 60 * 60 * 1000
			+ System.DateTime.Now.Minute * 60 * 1000
			+ System.DateTime.Now.Second * 1000
			+ System.DateTime.Now.Millisecond);
		// Roll in 0..99; with limits 10, 40 and 60, a roll of 50 sends the shot out and one of 70
		// leaves it unchanged.
		int roll = Random.Range(0, 100);

		// The narrowest band is checked first: a roll at or under NetPoint is a net error, one
		// under Clash a shake, one under Out sends the ball CortOutDistance along its direction.
		if (NetPoint != 0 && NetPoint >= roll && !isNetClashActive)
		{
			// A net error moves the base to the net's z and drops the depth of the offset, so the
			// shot ends at the net.
			attackPos.z = m_BallParam.NetClashZPos;
            attackDirect.z = 0;
		}
		else if (Clash >= roll)
		{
			// A shake adds ShakeRate to every axis of the offset.
			attackDirect += Vector3.one * m_BallParam.ShakeRate;
		}
		else if (Out >= roll)
		{
			// A court-out keeps the direction but sets its length to CortOutDistance.
			attackDirect = attackDirect.normalized * m_BallParam.CortOutDistance;
        }

		// Result is a target position again: offset plus base.
		return attackDirect + attackPos;
	}

	/// <summary>
	/// ディレクションによる方向調整.
	/// </summary>
	Vector3 AddDirect(int direct, int now_court)
	{
		// A negative index logs an error and yields no offset.
		if ( direct < 0 )
		{
			Debug.LogError("direct is error");
			return Vector3.zero;
		}

		Vector3 pos = Vector3.zero;
		// depthSign flips the depth so that lower indices point the same way from either
		// court.
		int depthSign = (now_court == 0) ? 1 : -1;

		// Grid of indices 0-8: below 3 is one depth step forward, above 5 one step back, 3-5 add
		// no depth. Columns: multiples of 3 go one side, indices 2, 5 and 8 the other, 1, 4 and 7
		// stay centred; the side sign flips between courts. E.g. court 0, index 2: +front·range
		// and −side·range.
		if ( now_court == 1 )
		{
			if (direct < 3)
			{
				pos += mFrontDirect * depthSign * Singleton<StageManager>.Instance.controlBallRange;
			}
			else if (direct > 5)
			{
				pos += mFrontDirect * depthSign * -Singleton<StageManager>.Instance.controlBallRange;
			}

			if (direct % 3 == 0)
			{
				pos += mSideDirect * -Singleton<StageManager>.Instance.controlBallRange;
			}
			else if ((direct + 1) % 3 == 0)
			{
				pos += mSideDirect * Singleton<StageManager>.Instance.controlBallRange;
			}
		}
		else
		{
			if (direct < 3)
			{
				pos += mFrontDirect * depthSign * Singleton<StageManager>.Instance.controlBallRange;
			}
			else if (direct > 5)
			{
				pos += mFrontDirect * depthSign * -Singleton<StageManager>.Instance.controlBallRange;
			}

			if (direct % 3 == 0)
			{
				pos += mSideDirect * Singleton<StageManager>.Instance.controlBallRange;
			}
			else if ((direct + 1) % 3 == 0)
			{
				pos += mSideDirect * -Singleton<StageManager>.Instance.controlBallRange;
			}
		}

		return pos;
	}

	/// <summary>
	/// ディレクションによる方向調整.
	/// </summary>
	Vector3 AddDirect_Attack(int direct, int now_court)
	{
		// Same grid mapping as AddDirect; AddAttack uses it for AI attacks.
		if ( direct < 0 )
		{
			Debug.LogError("direct is error");
			return Vector3.zero;
		}

		Vector3 pos = Vector3.zero;
		int depthSign = (now_court == 0) ? 1 : -1;

		if ( now_court == 1 )
		{
			if (direct < 3)
			{
				pos += mFrontDirect * depthSign * Singleton<StageManager>.Instance.controlBallRange;
			}
			else if (direct > 5)
			{
				pos += mFrontDirect * depthSign * -Singleton<StageManager>.Instance.controlBallRange;
			}

			if (direct % 3 == 0)
			{
				pos += mSideDirect * -Singleton<StageManager>.Instance.controlBallRange;
			}
			else if ((direct + 1) % 3 == 0)
			{
				pos += mSideDirect * Singleton<StageManager>.Instance.controlBallRange;
			}
		}
		else
		{
			if (direct < 3)
			{
				pos += mFrontDirect * depthSign * Singleton<StageManager>.Instance.controlBallRange;
			}
			else if (direct > 5)
			{
				pos += mFrontDirect * depthSign * -Singleton<StageManager>.Instance.controlBallRange;
			}

			if (direct % 3 == 0)
			{
				pos += mSideDirect * Singleton<StageManager>.Instance.controlBallRange;
			}
			else if ((direct + 1) % 3 == 0)
			{
				pos += mSideDirect * -Singleton<StageManager>.Instance.controlBallRange;
			}
		}

		return pos;
	}

	/// <summary>
	/// ディレクションによる方向調整.
	/// </summary>
	Vector3 AddDirect_PlayerServe(int direct, int now_court)
	{
		if ( direct < 0 )
		{
			Debug.LogError("direct is error");
			return Vector3.zero;
		}

		Vector3 pos = Vector3.zero;
		int depthSign = (now_court == 0) ? 1 : -1;

		// Both branches add the same depth, so a player serve always lands one controlBallRange
		// deep whatever the index.
		if (direct < 16)
		{
			pos += mFrontDirect * depthSign * Singleton<StageManager>.Instance.controlBallRange;
		}
		else
		{
			pos += mFrontDirect * depthSign * Singleton<StageManager>.Instance.controlBallRange;
		}

		//添え字が４ビットで足りる
		float[] xPos = new float[] { -1.5f, -1.3f, -1.1f, -0.9f, -0.7f, -0.5f, -0.3f, -0.1f, 0f, 0.1f, 0.3f, 0.5f, 0.7f, 0.9f, 1.2f, 1.5f };
		// Only the low four bits pick the entry, so 16 wraps to 0 and 17 to 1; index 9 adds
		// 0.1·range. The value is added to world x rather than along mSideDirect.
		pos.x += xPos[direct & 0xF] * Singleton<StageManager>.Instance.controlBallRange;

		return pos;
	}

	/// <summary>
	/// ディレクションによる方向調整.
	/// </summary>
	Vector3 AddDirect_Player(Vector3 direct, int now_court)
	{
		// A zero input logs an error and yields no offset.
		if ( direct == Vector3.zero )
		{
			Debug.LogError("direct is error");
			return Vector3.zero;
		}

		Vector3 pos = Vector3.zero;

		int depthSign = (now_court == 0) ? 1 : -1;
		// The input's y becomes depth on the court.
		Vector3 direct3 = new Vector3(direct.x, 0.0f, direct.y);

        pos.z = direct3.z * depthSign * Singleton<StageManager>.Instance.controlBallRange;
        // Lateral reach is 0.7 wider than the depth reach; with range 3 and input (0.5, 1) on
        // court 1 the offset is x 1.85, z −3.
        pos.x = direct3.x * (Singleton<StageManager>.Instance.controlBallRange + 0.7f);

		return pos;
	}
	
	// ボールを指定位置に移動
	public void SetPos(Vector3 set_pos)
	{
		transform.position = set_pos;
	}

	/// <summary>
	/// 着地位置にエイムポイントをセットする
	/// </summary>
	public void SetAimPoint(Vector3 character_pos, int direct, int now_court)
	{
		Vector3 pos = AddDirect(direct, now_court);
		Vector3 shotPos = Singleton<StageManager>.Instance.OtherCourt(now_court).transform.localPosition;
		// Raised 0.01 so the marker sits just above the court surface.
		aimPoint.transform.localPosition = shotPos + pos + Vector3.up * 0.01f;

	}

	/// <summary>
	/// 落下地点を非表示にする
	/// </summary>
	public void HideFallPoint()
	{
		fallPoint.SetActive(false);
	}

	/// <summary>
	/// 落下地点を表示する
	/// </summary>
	public void DispFallPoint()
	{
		fallPoint.SetActive(true);
	}

	/// <summary>
	/// エイムポイントを非表示にする
	/// </summary>

	public void HideAimPoint()
	{
		aimPoint.SetActive(false);
	}

	/// <summary>
	/// エイムポイントを表示する
	/// </summary>
	public void DispAimPoint()
	{
		aimPoint.SetActive(true);
	}

	/// <summary>
	/// スパイクエフェクトの表示を切り替える
	/// </summary>
	public void FireEffectDisplay(bool active)
	{
		fireEffect.SetActive(active);
	}

	/// <summary>
	/// 落下地点と引数オブジェクトの距離判定
	/// </summary>
	public float FallPointDistanceSqr(Transform obj)
	{
		// Height is ignored so the result is the squared floor distance; compare it with a squared
		// radius.
		Vector3 objPos = new Vector3(obj.localPosition.x, 0.0f, obj.localPosition.z);
		Vector3 fallpos = new Vector3(FallPoint.localPosition.x, 0.0f, FallPoint.localPosition.z);

		return (objPos - fallpos).sqrMagnitude;
	}

	/// <summary>
	/// Places the marker at the given point, then pins it to y 0.01.
	/// </summary>
	public void ResetFallPoint(Vector3 set_pos)
	{
		fallPoint.transform.localPosition = set_pos;
		fallPoint.transform.localPosition = fallPoint.transform.localPosition - new Vector3(0, fallPoint.transform.localPosition.y - 0.01f, 0);
	}

	// 最後にボールに触れたキャラクターを設定する
	public CharacterBase LastTouch { set { mLastTouch = value; } }

	/// <summary>
	/// サーブの着弾を確認するフラグを返す
	/// </summary>
	public bool ServeFlg { get { return mServeFlg; } }

	/// <summary>
	/// サーブの着弾を確認するフラグの値を切り替える
	/// </summary>
	public bool ServeFlgActive { set { mServeFlg = value; mServeTransitionFlg = !value; } }

	/// <summary>
	/// 最終サーブの着弾を確認するフラグの取得
	/// </summary>
	public bool ServeFlg2 { get { return mServeFlg2; } set { mServeFlg2 = value; } }

	/// <summary>
	/// waitPointの取得
	/// </summary>
	public int PosNo { get { return mPosNo; } }

	/// <summary>
	/// 外部フレームの決定状態変更
	/// </summary>
	public bool NowFrameHitFlg { set { mNowFrameHitFlg = value; } }

	/// <summary>
	/// コートと相手の反応を取る
	/// </summary>
	public bool PlayerHitFlg
	{ get { return mPlayerHitFlg; }
	set { mPlayerHitFlg = value; }
	}

	/// <summary>
	/// True while a super spike is active; changed only through SetSuperSpike.
	/// </summary>
	public bool SuperSpikeFlag
	{ get { return mSuperSpikeFlag; } }

	/// <summary>
	/// Total serve delay: serveTiming plus serveLateTiming.
	/// </summary>
	public float ServeLateTiming
	{ get { return serveTiming + serveLateTiming; } }

	public bool ServeWaitFlag
	{ get { return mServeWaitFlag; } }

	public GameObject BallGameObject
	{ get { return Ball; } }

	public bool IsBlocked
	{
		get { return isBlocked; }
		set { isBlocked = value; }
	}

	public float FallTimingTime
	{
		get { return mFallTimingTime; }
		set { mFallTimingTime = value; }
	}

	/// <summary>
	/// Seconds left until the predicted crossing; turns negative once mNowTime passes
	/// mFallTimingTime.
	/// </summary>
	public float FallLesTimingTime
	{
		get { return (mFallTimingTime - mNowTime); }
	}

	public bool IsBlockedWarning
	{
		get { return isBlockedWarning; }
		set { isBlockedWarning = value; }
	}

	public bool IsNetHitFlag
	{
		get { return mNetHitFlag; }
	}

	public bool IsCharaHitFlag
	{
		get { return mCharaHitFlag; }
		set { mCharaHitFlag = value; }
	}

	public bool PlayEndFlg
	{
		get { return mPlayEndFlg; }
		set { mPlayEndFlg = value; }
	}

	public bool IsAttackActive
	{
		get { return isAttackActive; }
	}

	public bool BlockEndFlg
	{
		get { return mBlockEndFlg; }
		set { mBlockEndFlg = value; }
	}

	public bool JumpEndFlg
	{
		get { return mJumpEndFlg; }
		set { mJumpEndFlg = value; }
	}
	
	public bool ReceiveOrTossFlg
	{
		get { return mReceiveOrTossFlg; }
		set { mReceiveOrTossFlg = value; }
	}

	/// <summary>
	/// 落下地点の取得プロパティ.
	/// </summary>
	public Transform FallPoint { get { return fallPoint.transform; } }

	/// <summary>
	/// エイムポイントの取得プロパティ.
	/// </summary>
	public Transform AimPoint { get { return aimPoint.transform; } }

	/// <summary>
	/// Super spikes hide the trail and show the fire effect; ending one restores the trail length.
	/// </summary>
	public void SetSuperSpike(bool active)
	{
		mSuperSpikeFlag = active;
		FireEffectDisplay(active);
		trailRenderer.GetComponent<TrailRenderer>().time = (active ? 0.0f : trailRendererTime);
	}

	/// <summary>
	/// トリガー用の当たり判定
	/// </summary>
	void OnTriggerStay(Collider collision)
	{
		Debug.Log("OnTriggerStay:" + collision.transform.tag);

		// Block volumes and untagged triggers are ignored here; block volumes are handled by the
		// collision and trigger-enter paths.
		if ( collision.transform.tag == "BlockCollision")
		{
			return;
		}

		if ( collision.transform.tag == "Untagged")
		{
			//落下地点判定のサーブは直接ブロックコリジョンに当たる
			return;
		}

		// ボールに強さを伝える
		CharacterBase hitPlayer = collision.gameObject.GetComponent<CharacterBase>();
		// hitPlayerがターンと一致していた場合（次のターンの人がまだボールを触らないように）

		if (GetComponent<Rigidbody>().velocity.y < 0 &&
			!Singleton<BallManager>.Instance.GetComponent<Rigidbody>().isKinematic && !mNowFrameHitFlg &&
			!Singleton<StageManager>.Instance.GetPointFlg && 
			hitPlayer != null &&
			Singleton<StageManager>.Instance.NowTurn == hitPlayer.myType && 
			hitPlayer.NowState != CharacterBase.State.Block)
		{
			Debug.Log("OnTriggerStay:HitBallCommon:" + collision.transform.tag);
			hitPlayer.HitBallCommon(this.gameObject, collision);
			LastTouch = hitPlayer;
		}
        // First net contact of the shot: gravity back on, landing re-predicted, and later net
        // contacts ignored until the flag is cleared.
        if (collision.transform.tag == "Net" && !mNetHitFlag)
		{
			GetComponent<Rigidbody>().useGravity = true;
			FallRebuilding();
			mNetHitFlag = true;
		}
	}

	/// <summary>
	/// 当たり判定
	/// </summary>
    void OnCollisionStay(Collision collision)
	{
		Debug.Log("OnCollisionStay:" + collision.transform.tag);

		Collider collider = collision.collider;

		// Block volumes go to InBlockCollision and nothing else runs for them.
		if (collision.transform.tag == "BlockCollision")
		{
			InBlockCollision(collision.collider);
			return;
		}

		// ネットにボールが当たったら
		if (collision.transform.tag == "Net" && !mNetHitFlag)
		{
			GetComponent<Rigidbody>().useGravity = true;
			FallRebuilding();
			mNetHitFlag = true;
		}

		//コリジョン当たり判定
		if (collision.transform.tag == "Court" ||
			collision.transform.tag == "OutCourt" ||
			collision.transform.tag == "PlayerCourt" ||
			collision.transform.tag == "EnemyCourt" ||
			collision.transform.tag == "PlayerOutCourt" ||
			collision.transform.tag == "EnemyOutCourt")
		{

		}
		else
		{
			// Any contact that is not a court tag consumes a pending ShotHitFlag and takes the
			// frame's single hit.
			if (ShotHitFlag && !mNowFrameHitFlg)
			{
				mNowFrameHitFlg = true;
				Debug.Log("OnCollisionStay:mNowFrameHitFlg");
				ShotHitFlag = false;
				HideFallPoint();
				return;
			}
		}

		// Scoring branch. GetPointFlg is set true here, so later Stay calls skip it until
		// StageManager clears the flag.
		if ( !Singleton<BallManager>.Instance.GetComponent<Rigidbody>().isKinematic &&
			!Singleton<StageManager>.Instance.GetPointFlg )
		{
			if (collision.transform.tag == "Court" ||
				collision.transform.tag == "OutCourt" ||
				collider.tag == "PlayerCourt" ||
				collider.tag == "EnemyCourt" ||
				collider.tag == "PlayerOutCourt" ||
				collider.tag == "EnemyOutCourt" )
			{
				Debug.Log("is " + collider.tag);
				HideFallPoint();
				// ボールが地面にあたったら得点の処理開始
				Singleton<StageManager>.Instance.GetPointFlg = true;
				mNowFrameHitFlg = true;
				Debug.Log("OnCollisionStay:mNowFrameHitFlg");

				mPlayEndFlg = true;
				// The last toucher's manager decides the point from the collider and its tag.
				mLastTouch.MyManager.FallBall(collider.gameObject, collider.tag, mLastTouch.myType);
				Debug.Log(collider.gameObject);

				if (mSuperSpikeFlag)
				{
					Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().InitGoodMeter();
				}
				SetSuperSpike(false);
				SandEffect();

				// In matches the result shows Miss if a player touch was flagged, In on an
				// in-court tag, and Out otherwise; training shows nothing here.
				if ( Singleton<GameManager>.Instance.TrainingNum == TrainingNumType.TrainingOff )
				{
					GameObject manager = GameObject.Find("GameGUI/MainGUI/GUI");
					InOutMiss animdisp = manager.GetComponent<InOutMiss>();

					if ( (collider.tag == "Character" || mPlayerHitFlg))
					{
						animdisp.DispGUI(InOutMiss.Parts.Miss);
					}
					else if (collider.tag == "Court" ||
							collider.tag == "PlayerCourt" ||
							collider.tag == "EnemyCourt")
					{
						animdisp.DispGUI(InOutMiss.Parts.In);
					}
					else
					{
						animdisp.DispGUI(InOutMiss.Parts.Out);
					}
				}

				GetComponent<Rigidbody>().useGravity = true;

				// Velocity and spin drop to 20% so the ball settles near where it landed.
				Ball.GetComponent<Rigidbody>().velocity = new Vector3(
			Ball.GetComponent<Rigidbody>().velocity.x * 0.2f,
			Ball.GetComponent<Rigidbody>().velocity.y * 0.2f,
			Ball.GetComponent<Rigidbody>().velocity.z * 0.2f);

				Ball.GetComponent<Rigidbody>().angularVelocity = new Vector3(
			Ball.GetComponent<Rigidbody>().angularVelocity.x * 0.2f,
			Ball.GetComponent<Rigidbody>().angularVelocity.y * 0.2f,
			Ball.GetComponent<Rigidbody>().angularVelocity.z * 0.2f);

				// The camera stops following the ball once the point is decided.
				Singleton<StageCameraManager>.Instance.CurrentCamera.ChaseFlg = false;
			}
		}
	}

	/// <summary>
	/// トリガーに入った時の判定
	/// </summary>
	void OnTriggerEnter(Collider colider)
	{
		Debug.Log("OnTriggerEnter:" + colider.transform.tag);

		// Untagged triggers are ignored before any block or character check.
		if ( colider.transform.tag == "Untagged")
		{
			return;
		}

		if ( colider.transform.tag == "BlockCollision")
		{
			InBlockCollision(colider);
			return;
		}
		
		// ボールに強さを伝える
		CharacterBase hitPlayer = colider.gameObject.GetComponent<CharacterBase>();

		// hitPlayerがターンと一致していた場合（次のターンの人がまだボールを触らないように）
		if (GetComponent<Rigidbody>().velocity.y < 0 &&
			!Singleton<BallManager>.Instance.GetComponent<Rigidbody>().isKinematic &&
			hitPlayer != null && !mNowFrameHitFlg &&
			!Singleton<StageManager>.Instance.GetPointFlg &&
			Singleton<StageManager>.Instance.NowTurn == hitPlayer.myType && hitPlayer != null)
		{
			if(hitPlayer.NowState != CharacterBase.State.Block)
			{
				Debug.Log("OnTriggerEnter:HitBallCommon:" + colider.transform.tag);
				hitPlayer.HitBallCommon(this.gameObject, colider);
				LastTouch = hitPlayer;
			}

			return;
		}
		
		if (!Singleton<BallManager>.Instance.GetComponent<Rigidbody>().isKinematic &&
			!mNowFrameHitFlg && !Singleton<StageManager>.Instance.GetPointFlg)
		{
			// Only out-of-court triggers score here; in-court scoring comes from collisions.
			if (colider.tag == "OutCourt" ||
				colider.tag == "PlayerOutCourt" ||
			    colider.tag == "EnemyOutCourt")
			{
				Debug.Log("is OutCourt");
				// ボールが地面にあたったら得点の処理開始
				Singleton<StageManager>.Instance.GetPointFlg = true;
				HideFallPoint();
				mNowFrameHitFlg = true;
				Debug.Log("OnTriggerEnter:mNowFrameHitFlg");
				mPlayEndFlg = true;
				mLastTouch.MyManager.FallBall(colider.gameObject, colider.tag, mLastTouch.myType);
				Debug.Log(colider.gameObject);

				if (mSuperSpikeFlag)
				{
					Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().InitGoodMeter();
				}
				SetSuperSpike(false);

				// Trigger outs play the point animation rather than the In/Out/Miss display and
				// spawn no sand effect.
				Singleton<InGameGUIManager>.Instance.MainGUI.PointGetAnimation();

				GetComponent<Rigidbody>().useGravity = true;

				Ball.GetComponent<Rigidbody>().velocity = new Vector3(
					Ball.GetComponent<Rigidbody>().velocity.x * 0.2f,
					Ball.GetComponent<Rigidbody>().velocity.y * 0.2f,
					Ball.GetComponent<Rigidbody>().velocity.z * 0.2f);

				Ball.GetComponent<Rigidbody>().angularVelocity = new Vector3(
					Ball.GetComponent<Rigidbody>().angularVelocity.x * 0.2f,
					Ball.GetComponent<Rigidbody>().angularVelocity.y * 0.2f,
					Ball.GetComponent<Rigidbody>().angularVelocity.z * 0.2f);

				Singleton<StageCameraManager>.Instance.CurrentCamera.ChaseFlg = false;
				return;
			}
		}
	}

	/// <summary>
	/// 当たった時の判定
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		Debug.Log("OnCollisionEnter:" + collision.transform.tag);

		if (collision.transform.tag == "Character")
		{
			Debug.Log("OnCollisionEnter:" + collision.transform.tag);
		}

		// First net collision also plays the net's "ball_hit" animation before the landing is
		// re-predicted.
		if (collision.transform.tag == "Net" && !mNetHitFlag)
		{
			// net_defaultposのアニメーション開始
			Animator netAnimator =
				Singleton<StageManager>.Instance.netDefaultpos.GetComponentInChildren<Animator>();
			netAnimator.SetTrigger("ball_hit");

			GetComponent<Rigidbody>().useGravity = true;
			FallRebuilding();
			mNetHitFlag = true;
		}

		// In training the first out-of-court collision only records the out and ends the handling,
		// so no point is scored for it.
		if ( Singleton<GameManager>.Instance.TrainingNum != TrainingNumType.TrainingOff &&
			!Singleton<GameManager>.Instance.TrainingCollisionOutFlg &&
			collision.transform.tag == "OutCourt")
		{
			Singleton<GameManager>.Instance.TrainingCollisionOutFlg = true;
			return;
		}

		// Scoring needs a physics-driven ball, no hit taken this frame, and no point already in
		// progress.
		if (!Singleton<BallManager>.Instance.GetComponent<Rigidbody>().isKinematic &&
			!mNowFrameHitFlg && !Singleton<StageManager>.Instance.GetPointFlg)
        {

			if (collision.transform.tag == "Character")
			{
				Debug.Log("BallManager.Instance.PlayerHitFlg = true ");
			}

			if (collision.transform.tag == "Court" ||
				collision.transform.tag == "OutCourt" ||
				collision.transform.tag == "PlayerCourt" ||
				collision.transform.tag == "EnemyCourt" ||
				collision.transform.tag == "PlayerOutCourt" ||
				collision.transform.tag == "EnemyOutCourt")
			{
				Debug.Log("is " + collision.transform.tag);
				HideFallPoint();
				// ボールが地面にあたったら得点の処理開始
				Singleton<StageManager>.Instance.GetPointFlg = true;
				mNowFrameHitFlg = true;
				mPlayEndFlg = true;

				mLastTouch.MyManager.FallBall(collision.gameObject, collision.transform.tag, mLastTouch.myType);

				Debug.Log(collision.gameObject);

				if (mSuperSpikeFlag)
				{
					Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().InitGoodMeter();
				}
				SetSuperSpike(false);
				SandEffect();

				// After a net touch the point animation is shown instead of the In/Out/Miss
				// display.
				if ( Singleton<GameManager>.Instance.TrainingNum == TrainingNumType.TrainingOff )
				{
					if (Singleton<BallManager>.Instance.IsNetHitFlag)
					{
						Singleton<InGameGUIManager>.Instance.MainGUI.PointGetAnimation();
					}
					else
					{
						GameObject manager = GameObject.Find("GameGUI/MainGUI/GUI");
						InOutMiss animdisp = manager.GetComponent<InOutMiss>();

						if ( collision.transform.tag == "Character" || mPlayerHitFlg )
						{
							animdisp.DispGUI(InOutMiss.Parts.Miss);
						}
						else if ( collision.transform.tag == "Court" ||
								collision.transform.tag == "PlayerCourt" ||
								collision.transform.tag == "EnemyCourt" )
						{
							animdisp.DispGUI(InOutMiss.Parts.In);
						}
						else
						{
							animdisp.DispGUI(InOutMiss.Parts.Out);
						}
					}
				}

				GetComponent<Rigidbody>().useGravity = true;

				if (collision.transform.tag == "Character")
				{
					if (Ball.transform.localPosition.z > 3.1279998f &&
					   Ball.transform.localPosition.z < 7.128f)
					{
						Ball.GetComponent<Rigidbody>().velocity = new Vector3(
							Ball.GetComponent<Rigidbody>().velocity.x * 0.4f,
							Ball.GetComponent<Rigidbody>().velocity.y,
							Ball.GetComponent<Rigidbody>().velocity.z * 0.0f);

						Ball.GetComponent<Rigidbody>().angularVelocity = new Vector3(
							Ball.GetComponent<Rigidbody>().angularVelocity.x * 0.4f,
							Ball.GetComponent<Rigidbody>().angularVelocity.y * 0.4f,
							Ball.GetComponent<Rigidbody>().angularVelocity.z * 0.0f);
					}
					else
					{
						// Ball速度を落とす
						Ball.GetComponent<Rigidbody>().velocity = new Vector3(
						Ball.GetComponent<Rigidbody>().velocity.x * 0.4f,
						Ball.GetComponent<Rigidbody>().velocity.y * 0.4f,
						Ball.GetComponent<Rigidbody>().velocity.z * 0.4f);

						Ball.GetComponent<Rigidbody>().angularVelocity = new Vector3(
							Ball.GetComponent<Rigidbody>().angularVelocity.x * 0.4f,
							Ball.GetComponent<Rigidbody>().angularVelocity.y * 0.4f,
							Ball.GetComponent<Rigidbody>().angularVelocity.z * 0.4f);
					}
				}
				else
				{
					// Ball速度を落とす
					Ball.GetComponent<Rigidbody>().velocity = new Vector3(
						Ball.GetComponent<Rigidbody>().velocity.x * 0.2f,
						Ball.GetComponent<Rigidbody>().velocity.y * 0.2f,
						Ball.GetComponent<Rigidbody>().velocity.z * 0.2f);

					Ball.GetComponent<Rigidbody>().angularVelocity = new Vector3(
						Ball.GetComponent<Rigidbody>().angularVelocity.x * 0.2f,
						Ball.GetComponent<Rigidbody>().angularVelocity.y * 0.2f,
						Ball.GetComponent<Rigidbody>().angularVelocity.z * 0.2f);
				}

				Singleton<StageCameraManager>.Instance.CurrentCamera.ChaseFlg = false;
			}
		}
	}

	/// <summary>
	/// コートに接触したときのエフェクト再生と音の再生
	/// </summary>
	void SandEffect()
	{
		// A new copy is created on every scored landing; this class never destroys it.
		GameObject effect = Instantiate(sandEffect);
		effect.transform.position = this.transform.position;
		effect.gameObject.SetActive(true);
		SoundManager.Instance.PlaySE("SE_Sand");
	}

	/// <summary>
	/// ボールがネットに当たったときの落下地点更新
	/// </summary>
	void FallRebuilding()
	{
		Vector3 fallPos = Vector3.zero;
		float time = 0f;

        GameObject manager = GameObject.Find("GameGUI/MainGUI/GUI");

        InOutMiss animdisp = manager.GetComponent<InOutMiss>();
		// Shows the net result before the landing is re-predicted.
		animdisp.DispGUI(InOutMiss.Parts.Net);

		// The ball loses 80% of its speed and spin against the net.
		Ball.GetComponent<Rigidbody>().velocity = new Vector3(
			Ball.GetComponent<Rigidbody>().velocity.x * 0.2f,
			Ball.GetComponent<Rigidbody>().velocity.y * 0.2f,
			Ball.GetComponent<Rigidbody>().velocity.z * 0.2f);

		Ball.GetComponent<Rigidbody>().angularVelocity = new Vector3(
			Ball.GetComponent<Rigidbody>().angularVelocity.x * 0.2f,
			Ball.GetComponent<Rigidbody>().angularVelocity.y * 0.2f,
			Ball.GetComponent<Rigidbody>().angularVelocity.z * 0.2f);

		// Samples the predicted position every 0.1 s up to 4.9 s; the first sample at or below y 0
		// gives the landing step. If none reaches the floor, time stays 0.
		for ( int i = 1; i < 50; i++ )
		{
			fallPos = Utility.TrajectoryCalculate.Velocity(transform.position,GetComponent<Rigidbody>().velocity, Physics.gravity, 1f, i * 0.1f);
			if (fallPos.y <= 0.0f)
			{
				time = i;
				break;
			}
		}

		fallPos = Utility.TrajectoryCalculate.Velocity(transform.position,GetComponent<Rigidbody>().velocity, Physics.gravity, 1f, time * 0.1f);
		Debug.Log("ネット当たり再計算:Before->" + fallPoint.transform.position + "After->" + fallPos);
		// The marker moves to the re-predicted landing point.
		fallPoint.transform.position = fallPos;

		// Casts down from 100 units up onto the Court layer to find which court the ball will land
		// in.
		fallPos.y = 100.0f;
		int layermask = (1 << LayerMask.NameToLayer("Court"));
		RaycastHit hit;
		if (Physics.Raycast(fallPos, Vector3.down, out hit, Mathf.Infinity,layermask))
		{
			if (Singleton<StageManager>.Instance.NowTurn == StageManager.Turn.NULL)
			{
				return;
			}

			// If the ball will land outside the current side's own court, nobody plays it: the
			// turn becomes NULL, all four characters wait with no action and no chase point, and
			// the sub controller is hidden.
			if (Singleton<StageManager>.Instance.MyCourt((int)Singleton<StageManager>.Instance.NowTurn) != hit.transform.gameObject )
			{
				Singleton<StageManager>.Instance.NowTurn = StageManager.Turn.NULL;
				for (int i = 0; i < 2; i++)
				{
					CharacterSingleton<PlayerManager>.Instance.GetCharacter(i).NowState = CharacterBase.State.Wait;
					CharacterSingleton<EnemyManager>.Instance.GetCharacter(i).NowState = CharacterBase.State.Wait;
					CharacterSingleton<PlayerManager>.Instance.GetCharacter(i).ActionFlag = false;
					CharacterSingleton<EnemyManager>.Instance.GetCharacter(i).ActionFlag = false;
					CharacterSingleton<PlayerManager>.Instance.GetCharacter(i).ChasePoint = Vector3.zero;
					CharacterSingleton<EnemyManager>.Instance.GetCharacter(i).ChasePoint = Vector3.zero;
				}

				Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().SetActive(false);

			}
		}
	}
	/// <summary>
	/// Decides a block when the ball reaches a block volume. It acts only while the current side
	/// has not touched the ball yet, the volume is that side's block collision, and no block was
	/// decided this rally.
	/// </summary>
	void InBlockCollision(Collider colider)
	{
		if ( Singleton<StageManager>.Instance.GetNowTurnBallCount() != 0 )
		{
			return;
		}

		if ( Singleton<StageManager>.Instance.GetNowTurnBlockActionCollision() != colider.gameObject )
		{ 
			return;
		}

		if (isBlocked)
		{
			return;
		}

		//特定のレイヤー以外に当たるのを避ける
        int layerMask = 1 << LayerMask.NameToLayer("Character");

        Vector3 direct = GetComponent<Rigidbody>().velocity;
		direct.y = 0f;

        //ブロックポジション繰り返しテスト
		RaycastHit hit;
        Vector3 pos = transform.position;
        pos.y -= 0.2f;


		// Block collision is cleared on all four characters before the probe; every outcome below
		// sets it again.
		for ( int i = 0; i < 2; i++ )
		{
           CharacterSingleton<EnemyManager>.Instance.GetCharacter(i).CollisionBlock(false);
		   CharacterSingleton<PlayerManager>.Instance.GetCharacter(i).CollisionBlock(false);
		}
        for ( int i = 0; i < 3; i ++)
        {
			// Probes along the horizontal velocity on the Character layer, triggers included, at
			// heights −0.2, 0 and +0.2 around the ball, stopping at the first hit.
			if (Physics.Raycast(pos, direct.normalized, out hit, float.PositiveInfinity, layerMask, QueryTriggerInteraction.Collide))
			{
				CharacterBase character = hit.transform.gameObject.GetComponent<CharacterBase>();
				if (character == null)
				{
					if (Singleton<StageManager>.Instance.NowTurn == StageManager.Turn.Player)
					{
						CharacterSingleton<PlayerManager>.Instance.ChangeServeController(true);
					}

					isBlockedWarning = true;

					for (int j = 0; j < 2; j++)
					{
						CharacterSingleton<EnemyManager>.Instance.GetCharacter(j).CollisionBlock(true);
						CharacterSingleton<PlayerManager>.Instance.GetCharacter(j).CollisionBlock(true);
					}

					return;
				}
					
					
				// The block fails if the hit character is not blocking or stands at least sqrt(2)
				// ≈ 1.41 from the marker; the warning is raised, the player regains control on
				// their turn, and isBlocked stays false.
				if ( character.NowState != CharacterBase.State.Block || (character.transform.position - Singleton<BallManager>.Instance.FallPoint.position).sqrMagnitude >= 2f)
				{
					if (Singleton<StageManager>.Instance.NowTurn == StageManager.Turn.Player)
					{
						CharacterSingleton<PlayerManager>.Instance.ChangeServeController(true);
					}
					
					isBlockedWarning = true;

					for (int j = 0; j < 2; j++)
					{
						CharacterSingleton<EnemyManager>.Instance.GetCharacter(j).CollisionBlock(true);
						CharacterSingleton<PlayerManager>.Instance.GetCharacter(j).CollisionBlock(true);
					}
					return;
				}

				isBlockedWarning = true;

				Collider hitCollider = hit.collider;

				Debug.Log("InBlockCollision:HitBallCommon:" + hitCollider.transform.tag);
				character.HitBallCommon(this.gameObject, hitCollider);
				LastTouch = character;
				// A successful block takes the frame's single hit and prevents another block this
				// rally.
				isBlocked = mNowFrameHitFlg = true;
				for (int j = 0; j < 2; j++)
				{
					CharacterSingleton<EnemyManager>.Instance.GetCharacter(j).CollisionBlock(true);
					CharacterSingleton<PlayerManager>.Instance.GetCharacter(j).CollisionBlock(true);
				}
				
				return;
			}
			else
			{
				if (i == 0)
				{
					pos.y += 0.2f;
				}
				if (i == 1)
				{
					pos.y += 0.2f;
				}

			}
			
        }
        //通常のキャラクターいない
        isBlockedWarning = true;
		if (Singleton<StageManager>.Instance.NowTurn == StageManager.Turn.Player)
		{
			CharacterSingleton<PlayerManager>.Instance.ChangeServeController(true);
		}

		// With no character in any of the three probes the block is still marked as decided, so
		// later block volumes are ignored until Serveinit clears it.
		isBlocked = true;

		for (int j = 0; j < 2; j++)
		{
			CharacterSingleton<EnemyManager>.Instance.GetCharacter(j).CollisionBlock(true);
			CharacterSingleton<PlayerManager>.Instance.GetCharacter(j).CollisionBlock(true);
		}
	}
}
