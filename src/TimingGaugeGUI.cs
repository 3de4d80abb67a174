/*
 * Drives a timing gauge: a ball icon slides along a horizontal bar that holds centred Good and
 * Great zones, and a hit is judged by which zone lies under the ball. SetMoveTimingInit arms the
 * gauge for one action, resets its state and calls SetGage to lay out the zones. Update then moves
 * the ball each frame through MoveGageBall. GetGageAction judges the hit once by raycasting from
 * the ball into the zone colliders, stores the color, shows the evaluation and feeds the spike
 * meter. If the ball passes the end before any swipe, MoveGageBall records BLUE itself, and the
 * gauge hides after a wait.
 */
using UnityEngine;

public class TimingGaugeGUI : MonoBehaviour {
	#region 変数

	/// <summary>
	/// Ball icon moved along the bar; its position is also the ray origin for the hit judgement in
	/// GetGageAction.
	/// </summary>
	[Header("=========アイコン関連============", order = 0)]
	[Header("ボールのアイコン", order = 1)]
	[SerializeField]
	private tk2dSprite m_BallIcon;

	/// <summary>
	/// Placed at the ball's position and animated when a hit is taken; hidden again by Init and by
	/// each SetMoveTimingInit.
	/// </summary>
	[Header("ボールのエフェクトアイコン", order = 1)]
	[SerializeField]
	private tk2dSprite m_BallEffectIcon;
	[Header("ヒットした時のアイコン", order = 1)]
	[SerializeField]
	private tk2dSprite m_HitEffectIcon;

	/// <summary>
	/// Each zone has start, middle and end sprites; the middle sprite is scaled in x so it spans
	/// the zone width.
	/// </summary>
	[Header("=========ゲージ関連============", order = 0)]
	[Header("グレートゲージ", order = 1)]
	[SerializeField]
	private GageCollect m_GreatGage;
	
	[Header("グッドゲージ")]
	[SerializeField]
	private GageCollect m_GoodGage;

	/// <summary>
	/// The full bar; its BoxCollider x size, times the screen resolution x scale, gives the gauge
	/// width from which all positions are derived.
	/// </summary>
	[Header("通常ゲージ")]
	[SerializeField]
	private tk2dSprite m_DefaultGage;

	/// <summary>
	/// Supplies the default Good and Great widths used by Init, and the per-action centre time and
	/// speed used by SetMoveTimingInit.
	/// </summary>
	[Header("=========その他============", order = 0)]
	[Header("通常ゲージ")]
	[SerializeField]
	private PlayerSettingParameter m_PlayerParam;
	private float mHitTimeRate;
	/// <summary>
	/// Ball progress as a fraction of the bar: 0 at the left end, 0.5 at the middle, 1 at the right
	/// end; above 1 ends the run.
	/// </summary>
	private float mGageMoveRate;
	private float mGageWidth;
	/// <summary>
	/// Fraction of the bar reached after mShootTimingTime seconds of movement; set to 0.5, the
	/// middle, in both Init and SetGage.
	/// </summary>
	private float mMissRate;
	/// <summary>
	/// Seconds the ball needs to reach mMissRate; zero makes MoveGageBall do nothing.
	/// </summary>
	private float mShootTimingTime;
	/// <summary>
	/// Elapsed movement time divided by mShootTimingTime; below 1 the ball is still heading for the
	/// middle.
	/// </summary>
	private float mMissRateMove;
	private float mRateMoveSpeed;
	/// <summary>
	/// mMoveWait is the delay before the ball starts, measured against mWaitTime; mEndTime counts
	/// time after the ball has passed the end.
	/// </summary>
	private float mMoveWait;
	private float mWaitTime;
	private float mEndTime;
	private float mSpeedUp;
	/// <summary>
	/// SuperSpikeRate bounds converted from percent to fractions, e.g. 150 becomes 1.5;
	/// UpdateSpikeGauge interpolates between them.
	/// </summary>
	private float mSpikeUpMaxRate;
	private float mSpikeUpMinRate;


	private Vector3 mStartPos;
	private Vector3 mEndPos;
	private Vector3 mMiddlePos;

	private Vector3 mStartBallPos;
	private Vector3 mEndBallPos;

	/// <summary>
	/// mActionFlag makes GetGageAction judge only once per run; isEvaluationActive records that an
	/// evaluation was shown; isMoveActive is set once the ball has passed the end.
	/// </summary>
	private bool mActionFlag;
	private bool isEvaluationActive;
	private bool isMoveActive;
	/// <summary>
	/// Last judged color; starts GREEN each run and is sent to the sub-controller line on every
	/// moving frame.
	/// </summary>
	private SubControllerGUI.COLOR_STATE mSaveColor;
	private PlayerSettingParameter.ActionTypeBass mActionType;
	private SpriteAlphaBouncingAnimation mBallEffect;

	private const float GoodVolume = 60f;
	private const float GreatVolume = 30f;

	public SubControllerGUI.COLOR_STATE SaveColor {
		get{ return mSaveColor; }
	}
	/// <summary>
	/// Setting this to zero halts ball movement, since MoveGageBall returns early on it.
	/// </summary>
	public float ShootTimingTime {
		set{ mShootTimingTime = value; }
	}
	#endregion
	#region 初期化
	/// <summary>
	/// The effect component is fetched after Init and is needed by GetGageAction to start its
	/// animation.
	/// </summary>
	void Start () {
		Init();
		SetActive(false);
		mBallEffect = m_BallEffectIcon.GetComponent<SpriteAlphaBouncingAnimation>();
	}

	/// <summary>
	/// Update runs only while the object is active, so the ball moves only between
	/// SetMoveTimingInit and the next SetActive(false).
	/// </summary>
	void Update(){
		MoveGageBall();
	}
	
	/// <summary>
	/// Lays out the bar from the Inspector defaults: the bar spans x from -width/2 to +width/2,
	/// zones are centred on it, and zone colliders are scaled by the smaller resolution scale axis.
	/// </summary>
	private void Init(){
		float tmpDefaultWidth = m_DefaultGage.GetComponent<BoxCollider>().size.x;
		mGageWidth = tmpDefaultWidth * Utility.GetScreenResolutionScale().x;

		mStartPos = m_DefaultGage.transform.position;
		mEndPos = m_DefaultGage.transform.position;
		// With ends at plus and minus half the width, mMiddlePos.x is 0; a width of 200 gives
		// -100, 0 and 100.
		mStartPos.x = -(mGageWidth * 0.5f);
		mEndPos.x = mGageWidth* 0.5f;
		mStartPos.z = -3f;
		mEndPos.z = -3f;
		mMiddlePos = Vector3.Lerp(mStartPos,mEndPos,0.5f);

		// The ball keeps the bar's x range at z -6, lower than the zone sprites, so the +z ray
		// cast from it in GetGageAction passes through the zones.
		mStartBallPos = mStartPos;
		mStartBallPos.z = -6f;
		mEndBallPos = mEndPos;
		mEndBallPos.z = -6f;
		m_BallIcon.transform.position = mStartBallPos;

		Vector2 tmpScale = Utility.GetResolutionScale();
		float tmpMinScale = Mathf.Min(tmpScale.x,tmpScale.y);

		//------------------グッドゲージ-----------------------

		float tmpGoodGagePos = (100 - m_PlayerParam.GoodWidth.DefaultWidth) * 0.01f * 0.5f; //ゲージの左側の割合
		// Each zone is centred: DefaultWidth 60 gives (100-60)*0.005 = 0.2, so the zone starts 20%
		// and ends 80% along the bar.
		m_GoodGage.GageStartSprite.transform.position = Vector3.Lerp(mStartPos,mEndPos,tmpGoodGagePos);

		m_GoodGage.GageEndSprite.transform.position = Vector3.Lerp(mStartPos,mEndPos,1 - tmpGoodGagePos);


		Vector3 tmpColliderSize = m_GoodGage.GageStartSprite.GetComponent<BoxCollider>().size;
		// Both collider axes get the same factor, so the hit areas keep their proportions on any
		// resolution.
		m_GoodGage.GageStartSprite.GetComponent<BoxCollider>().size = new Vector3(tmpColliderSize.x * tmpMinScale,tmpColliderSize.y * tmpMinScale,tmpColliderSize.z);

		tmpColliderSize = m_GoodGage.GageEndSprite.GetComponent<BoxCollider>().size;
		m_GoodGage.GageEndSprite.GetComponent<BoxCollider>().size = new Vector3(tmpColliderSize.x * tmpMinScale,tmpColliderSize.y * tmpMinScale,tmpColliderSize.z);
		mMissRate = 0.5f;

		//------------------グレートゲージ-----------------------

		float tmpGreatGagePos = (100 - m_PlayerParam.GreatWidth.DefaultWidth) * 0.01f * 0.5f; //ゲージの左側の割合
		Vector3 tmpGreatPos;
		Vector3 tmpGreatStartPos;
		tmpGreatPos = Vector3.Lerp(mStartPos,mEndPos,tmpGreatGagePos);
		m_GreatGage.GageStartSprite.transform.position = tmpGreatPos;
		tmpGreatStartPos = tmpGreatPos;
		
		tmpGreatPos = Vector3.Lerp(mStartPos,mEndPos,1 - tmpGreatGagePos);
		m_GreatGage.GageEndSprite.transform.position = tmpGreatPos;
		Vector3 tmpGreatEndPos = tmpGreatPos;
		// Great sprites go one unit lower in z than the Good ones, so where the zones overlap the
		// +z ray from the ball meets the Great collider first, and Physics.Raycast returns that
		// nearer hit.
		tmpGreatStartPos.z = m_GoodGage.GageStartSprite.transform.position.z - 1;

		tmpGreatEndPos.z = m_GoodGage.GageEndSprite.transform.position.z - 1;
		m_GreatGage.GageStartSprite.transform.position = tmpGreatStartPos;
		m_GreatGage.GageEndSprite.transform.position = tmpGreatEndPos;

		tmpColliderSize = m_GreatGage.GageStartSprite.GetComponent<BoxCollider>().size;
		m_GreatGage.GageStartSprite.GetComponent<BoxCollider>().size = new Vector3(tmpColliderSize.x * tmpMinScale,tmpColliderSize.y * tmpMinScale,tmpColliderSize.z);
		
		tmpColliderSize = m_GreatGage.GageEndSprite.GetComponent<BoxCollider>().size;
		m_GreatGage.GageEndSprite.GetComponent<BoxCollider>().size = new Vector3(tmpColliderSize.x * tmpMinScale,tmpColliderSize.y * tmpMinScale,tmpColliderSize.z);
		//------------------MIDDLEゲージ-----------------------

		//ゲージのサイズ
		tmpColliderSize = m_GoodGage.GageMiddleSprite.GetComponent<BoxCollider>().size;
		m_GoodGage.GageMiddleSprite.GetComponent<BoxCollider>().size = new Vector3(tmpColliderSize.x * tmpMinScale,tmpColliderSize.y * tmpMinScale,tmpColliderSize.z);

		float tmpMiddleWidth = m_GoodGage.GageMiddleSprite.GetComponent<BoxCollider>().size.x;
		Vector3 tmpMiddleScale = m_GoodGage.GageMiddleSprite.transform.localScale;
		// The x scale makes the middle sprite span the zone's percentage of the unscaled bar
		// width: bar 100, width 60 and middle collider 20 give 100*0.6/20 = 3.
		tmpMiddleScale.x = tmpDefaultWidth * (m_PlayerParam.GoodWidth.DefaultWidth * 0.01f) / tmpMiddleWidth;
		m_GoodGage.GageMiddleSprite.transform.localScale = tmpMiddleScale;


		//ゲージのサイズ
		tmpColliderSize = m_GreatGage.GageMiddleSprite.GetComponent<BoxCollider>().size;
		m_GreatGage.GageMiddleSprite.GetComponent<BoxCollider>().size = new Vector3(tmpColliderSize.x * tmpMinScale,tmpColliderSize.y * tmpMinScale,tmpColliderSize.z);
		
		tmpMiddleWidth = m_GreatGage.GageMiddleSprite.GetComponent<BoxCollider>().size.x;
		tmpMiddleScale = m_GreatGage.GageMiddleSprite.transform.localScale;
		tmpMiddleScale.x = tmpDefaultWidth * (m_PlayerParam.GreatWidth.DefaultWidth * 0.01f) / tmpMiddleWidth;
		m_GreatGage.GageMiddleSprite.transform.localScale = tmpMiddleScale;


		mSpikeUpMaxRate = CharacterSingleton<PlayerManager>.Instance.PlayerParam.SuperSpikeRate.Max * 0.01f;
		mSpikeUpMinRate = CharacterSingleton<PlayerManager>.Instance.PlayerParam.SuperSpikeRate.Min * 0.01f;

		//アイコンを消す
		m_BallEffectIcon.gameObject.SetActive(false);
	}
	#endregion
	#region Move
	/// <summary>
	/// Advances the ball once per frame: a delay of mMoveWait, then a move to the middle in
	/// mShootTimingTime seconds, then on at the same rate past the right end, after which the gauge
	/// closes once EndWaitTime has elapsed.
	/// </summary>
	private void MoveGageBall(){
		// Nothing advances while paused (time scale or frame delta zero) or before a speed is set.
		if(mShootTimingTime == 0 || Time.deltaTime == 0 || Time.timeScale == 0){
			return;
		}

		// Once the run has ended, only the close-down timer advances.
		if(isMoveActive){

			m_BallIcon.gameObject.SetActive(false); //ボールアイコンを消す

			mEndTime += Time.deltaTime;

			if(mEndTime > Singleton<InGameGUIManager>.Instance.GUISettingParame.TimingGaugeParame.EndWaitTime){
				SetActive(false);
			}
			return;
		}else{
			mWaitTime += Time.deltaTime;
			if(mMoveWait > mWaitTime){
				return;
			}
		}

		Vector3 tmpDirection = Vector3.zero;

		// With mShootTimingTime 0.5 s and 0.02 s frames this adds 0.04 per frame, so it reaches 1
		// after 25 frames, when the ball is at the middle.
		mMissRateMove += Time.deltaTime / mShootTimingTime;

		Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().LineColorChange(mSaveColor);

		float tmpLastRate = mGageMoveRate;
		if(mMissRateMove < 1.0f){
			//ゲージの移動
			mGageMoveRate = Mathf.Lerp(0,mMissRate,mMissRateMove);
			// Per-frame change in the rate, kept while approaching the middle.
			mRateMoveSpeed = mGageMoveRate - tmpLastRate;
		}else{
			if(!CharacterSingleton<PlayerManager>.Instance.IsPlayerShot){
				TouchControlManager.TYPE_SWIPE tmpDirect = Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().GetDirection(mSaveColor,out tmpDirection);
				if(tmpDirect == TouchControlManager.TYPE_SWIPE.OK && CharacterSingleton<PlayerManager>.Instance.ServePlayer2){
					switch(mActionType){
					case PlayerSettingParameter.ActionTypeBass.Serve:
						break;
					case PlayerSettingParameter.ActionTypeBass.Attack:
						break;
					case PlayerSettingParameter.ActionTypeBass.Receive:
					case PlayerSettingParameter.ActionTypeBass.AttackReceive:
						break;
					}
				}
			}
			// Past the middle the ball keeps its speed in time: mMissRate every mShootTimingTime seconds.
			mGageMoveRate += mMissRate * Time.deltaTime / mShootTimingTime;
		}

		//次フレームのボールゲージ位置を決める
		m_BallIcon.transform.position = Vector3.Lerp(mStartBallPos,mEndBallPos,mGageMoveRate);

		// Vector3.Lerp clamps its fraction, so the ball rests at the right end while the rate
		// exceeds 1. Passing the end with no swipe and no evaluation counts as BLUE, and marks the
		// player as shot if not already shot and ShotPlayer tests true.
		if(mGageMoveRate > 1.0f){
			
			if(!Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().SwipePushedFlag && !isEvaluationActive){
				Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().DisableButton();
			}
			
			if(!Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().SwipePushedFlag && !isEvaluationActive){
				mSaveColor = SubControllerGUI.COLOR_STATE.BLUE;
				Singleton<InGameGUIManager>.Instance.EvaluationGUI.DisplayEvaluation(mSaveColor);
				Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().LineColorChange(mSaveColor);
				
				if(!CharacterSingleton<PlayerManager>.Instance.IsPlayerShot){
					TouchControlManager.TYPE_SWIPE tmpDirect = Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().GetDirection(mSaveColor,out tmpDirection);
					if(CharacterSingleton<PlayerManager>.Instance.ShotPlayer){
						switch(mActionType){
						case PlayerSettingParameter.ActionTypeBass.Serve:
							break;
						case PlayerSettingParameter.ActionTypeBass.Attack:
							break;
						case PlayerSettingParameter.ActionTypeBass.Receive:
						case PlayerSettingParameter.ActionTypeBass.AttackReceive:
							break;
						}
						CharacterSingleton<PlayerManager>.Instance.IsPlayerShot = true;
					}
				}
			}
			// Set whatever the judgement, so the next frame starts the close-down timer.
			isMoveActive = true;
		}
	}

	/// <summary>
	/// Shows the evaluation at most once per run and only after a swipe was pushed; setting
	/// isEvaluationActive also stops MoveGageBall from overriding the result with BLUE at the end.
	/// </summary>
	private void EvaluationDisplay(){
		//評価アイコン表示
		if(!isEvaluationActive && Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().SwipePushedFlag){
			Singleton<InGameGUIManager>.Instance.EvaluationGUI.DisplayEvaluation(mSaveColor);
			isEvaluationActive = true;
		}
	}
	#endregion
	#region スパイクゲージ設定
	/// <summary>
	/// Feeds the good meter a value that peaks at the bar's middle: the position's share of the
	/// half width is 0 at either end and 1 at the middle, then maps min to max rate. Half width 100
	/// and x = 25 give (100-25)/100 = 0.75.
	/// </summary>
	private void UpdateSpikeGauge(Vector3 gaugePos){
		
		if(gaugePos.x >= mMiddlePos.x){
			float tmpDiff = Mathf.Abs(mEndPos.x - mMiddlePos.x);
			float tmpGaugeDiff = mEndPos.x - gaugePos.x;
			float tmpGaugeRate = 0.0f;
			if (tmpGaugeDiff == 0) {
				tmpGaugeRate = 0.0f;
			}
			else {
				tmpGaugeRate = tmpGaugeDiff / tmpDiff;
			}


			Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().SetGoodMeter(Mathf.Lerp(mSpikeUpMinRate,mSpikeUpMaxRate,tmpGaugeRate));
		}else if(gaugePos.x <= mMiddlePos.x){

			// The left half measures from the start, so x = -50 with half width 100 gives 0.5.
			float tmpDiff = Mathf.Abs(mMiddlePos.x - mStartPos.x);
			float tmpGaugeDiff = Mathf.Abs(gaugePos.x - mStartPos.x);
			float tmpGaugeRate = 0.0f;
			if (tmpGaugeDiff == 0) {
				tmpGaugeRate = 0.0f;
			}
			else {
				tmpGaugeRate = tmpGaugeDiff / tmpDiff;
			}
			Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().SetGoodMeter(Mathf.Lerp(mSpikeUpMinRate,mSpikeUpMaxRate,tmpGaugeRate));
		}
	}
	#endregion

	/// <summary>
	/// タイミングゲージのパーセンテージの再設定
	/// </summary>
	/// <param name="goodWidth">グッドボード幅.</param>
	/// <param name="greatWidth">グレードボード幅.</param>
	public void SetGage(float goodWidth,float greatWidth){

		// Rebuilds the layout from the given Good and Great percentages as Init does, but with
		// zones at z -4, the ball icon shown and no collider rescaling.
		float tmpDefaultWidth = m_DefaultGage.GetComponent<BoxCollider>().size.x;
		mGageWidth = tmpDefaultWidth * Utility.GetScreenResolutionScale().x;
		
		mStartPos = m_DefaultGage.transform.position;
		mEndPos = m_DefaultGage.transform.position;
		mStartPos.x = -(mGageWidth * 0.5f);
		mEndPos.x = mGageWidth* 0.5f;
		mStartPos.z = -4f;
		mEndPos.z = -4f;
		mMiddlePos = Vector3.Lerp(mStartPos,mEndPos,0.5f);
		
		mStartBallPos = mStartPos;
		mStartBallPos.z = -6f;
		mEndBallPos = mEndPos;
		mEndBallPos.z = -6f;
		m_BallIcon.transform.position = mStartBallPos;

		m_BallIcon.gameObject.SetActive(true);

		//-----------------グッドゲージ--------------
		float tmpGoodGagePos = (100 - goodWidth) * 0.01f * 0.5f;
		// goodWidth 40 places the zone ends at 30% and 70% of the bar.
		m_GoodGage.GageStartSprite.transform.position = Vector3.Lerp(mStartPos,mEndPos,tmpGoodGagePos);
		
		m_GoodGage.GageEndSprite.transform.position = Vector3.Lerp(mStartPos,mEndPos,1 - tmpGoodGagePos);
		mMissRate = 0.5f;

		//------------------グレートゲージ-----------------------
		float tmpGreatGagePos = (100 - greatWidth) * 0.01f * 0.5f; //ゲージの左側の割合
		Vector3 tmpGreatPos;
		Vector3 tmpGreatStartPos;
		tmpGreatPos = Vector3.Lerp(mStartPos,mEndPos,tmpGreatGagePos);
		m_GreatGage.GageStartSprite.transform.position = tmpGreatPos;
		tmpGreatStartPos = tmpGreatPos;
		
		tmpGreatPos = Vector3.Lerp(mStartPos,mEndPos,1 - tmpGreatGagePos);
		m_GreatGage.GageEndSprite.transform.position = tmpGreatPos;
		Vector3 tmpGreatEndPos = tmpGreatPos;
		// Great again sits one unit lower in z than Good, -5 against -4, keeping the raycast
		// order.
		tmpGreatStartPos.z = m_GoodGage.GageStartSprite.transform.position.z - 1;

		tmpGreatEndPos.z = m_GoodGage.GageEndSprite.transform.position.z - 1;
		m_GreatGage.GageStartSprite.transform.position = tmpGreatStartPos;
		m_GreatGage.GageEndSprite.transform.position = tmpGreatEndPos;

		//------------MIDDLEゲージ--------------------
		
		float tmpMiddleWidth = m_GoodGage.GageMiddleSprite.GetComponent<BoxCollider>().size.x / Utility.GetScreenResolutionScale().x;
		Vector3 tmpMiddleScale = m_GoodGage.GageMiddleSprite.transform.localScale;
		// The collider width was divided by the screen resolution x scale; the x scale then makes
		// the middle sprite cover goodWidth percent of the unscaled bar width.
		tmpMiddleScale.x = tmpDefaultWidth * (goodWidth * 0.01f) / tmpMiddleWidth;
		m_GoodGage.GageMiddleSprite.transform.localScale = tmpMiddleScale;
		
		tmpMiddleWidth = m_GreatGage.GageMiddleSprite.GetComponent<BoxCollider>().size.x / Utility.GetScreenResolutionScale().x;
		tmpMiddleScale = m_GreatGage.GageMiddleSprite.transform.localScale;
		tmpMiddleScale.x = tmpDefaultWidth * (greatWidth * 0.01f) / tmpMiddleWidth;
		m_GreatGage.GageMiddleSprite.transform.localScale = tmpMiddleScale;


	}


	/// <summary>
	/// タイミングゲージのタイミング設定.
	/// </summary>
	/// <param name="actionType">行動種類.</param>
	/// <param name="goodWidth">GOOD.</param>
	/// <param name="greatWidth">GREAT.</param>
	/// <param name="timingTime">ミスリーチ時間.</param>
	/// <param name="power">パワー.</param>
	public void SetMoveTimingInit(PlayerSettingParameter.ActionTypeBass actionType, float goodWidth , float greatWidth , float timingTime, float power){
		// Arms the gauge for one action; activating first lets Update run, and the speed set here
		// is what MoveGageBall checks before moving.
		SetActive(true);
		m_BallEffectIcon.gameObject.SetActive(false);
		m_BallEffectIcon.color = Color.white;
		m_HitEffectIcon.gameObject.SetActive(false);
		mGageMoveRate = 0;
		mMissRateMove = 0;
		// The ball waits timingTime minus the action's centre time, clamped to 0..9999 s: 1.5 and
		// 0.5 give 1 s, and a negative difference starts it at once.
		mMoveWait = Mathf.Clamp(timingTime - m_PlayerParam.GetActionCenter(actionType),0f,9999f);

		mActionType = actionType;
		
		mShootTimingTime = m_PlayerParam.GetActionSpeed(actionType);;
		mWaitTime = 0;

		

		//タイミングゲージのサイズを決める
		SetGage(goodWidth,greatWidth);

		
		mRateMoveSpeed = 0;


		//ボタン初期化
		mActionFlag = false;
		isEvaluationActive = false;
		mSaveColor = SubControllerGUI.COLOR_STATE.GREEN;
		// Resetting the color to GREEN and the controller each run clears the previous judgement.
		Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().InitController();
		
		isMoveActive = false;
		mEndTime = 0;

		mSpeedUp = 0.0f;
		// Only AttackReceive gets a speed-up value: power 1 gives 1 + 0.7 = 1.7; other actions
		// keep 0.
		if(actionType == PlayerSettingParameter.ActionTypeBass.AttackReceive){
			mSpeedUp = 1.0f + power * 0.7f;
		}
	}

	/// <summary>
	/// アクティブ切り替え
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	public void SetActive(bool active){
		// Deactivating also stops Update, so the ball freezes where it is.
		gameObject.SetActive(active);
	}

	/// <summary>
	/// 打つ方向選択
	/// </summary>
	/// <returns>戻り値はタイミングで取れた色</returns>
	public SubControllerGUI.COLOR_STATE GetGageAction(Vector3 direction = new Vector3()){
		//手動の場合は通過
		if(mActionFlag){
			return mSaveColor;
		}

		// Judges the hit once per run; later calls return the stored color. The ball icon is
		// hidden but keeps its position, which is the ray origin below.
		mActionFlag = true;

		m_BallEffectIcon.transform.position = m_BallIcon.transform.position;
		m_HitEffectIcon.transform.position = m_BallIcon.transform.position;
		m_BallEffectIcon.gameObject.SetActive(true);
		m_HitEffectIcon.gameObject.SetActive(true);
		mBallEffect.StartAnimation();

		m_BallIcon.gameObject.SetActive(false); //ボールアイコンを消す


		// The ray runs along +z from the ball, on the GUI layer only, and counts trigger
		// colliders; the nearest hit decides the zone.
		int tmpLayerMask = 1 << LayerMask.NameToLayer("GUI");
		RaycastHit hit;
		if(Physics.Raycast(m_BallIcon.transform.position,Vector3.forward,out hit,Mathf.Infinity,tmpLayerMask,QueryTriggerInteraction.Collide)){
			// Good maps to RED and Great to GREEN, and both update the spike meter; any other tag,
			// or no hit, gives BLUE without touching it.
			if(hit.collider.tag == "Good"){
				mSaveColor = SubControllerGUI.COLOR_STATE.RED;
				EvaluationDisplay();
				UpdateSpikeGauge(m_BallIcon.transform.position);

				return mSaveColor;
			}else if(hit.collider.tag == "Great"){
				mSaveColor = SubControllerGUI.COLOR_STATE.GREEN;
				UpdateSpikeGauge(m_BallIcon.transform.position);
				EvaluationDisplay();
				return mSaveColor;
			}else{
				mSaveColor = SubControllerGUI.COLOR_STATE.BLUE;
				EvaluationDisplay();
				return mSaveColor;
			}

		}else{ //リーチしてないから大迷惑の色
			
			mSaveColor = SubControllerGUI.COLOR_STATE.BLUE;
			EvaluationDisplay();
			return mSaveColor;
		}



	}

	#region 構造体
	/// <summary>
	/// 一つのゲージの構造体
	/// </summary>
	[System.Serializable]
	public struct GageCollect{
		/// <summary>
		/// The three sprites of one zone; Init and SetGage place the start and end sprites and
		/// stretch the middle one between them.
		/// </summary>
		[Header("ゲージの始まりの画像")]
		[SerializeField]
		private tk2dSprite m_GageStartSprite;
		[Header("ゲージの中間の画像")]
		[SerializeField]
		private tk2dSprite m_GageMiddleSprite;
		[Header("ゲージの終わりの画像")]
		[SerializeField]
		private tk2dSprite m_GageEndSprite;

		public tk2dSprite GageStartSprite{
			get{ return m_GageStartSprite; }
		}
		public tk2dSprite GageMiddleSprite{
			get{ return m_GageMiddleSprite; }
		}
		public tk2dSprite GageEndSprite{
			get{ return m_GageEndSprite; }
		}
	}
	
	/// <summary>
	/// ゲージの基准の構造体
	/// </summary>
	[System.Serializable]
	public struct GageDefaultWidth{
		/// <summary>
		/// Read as a percent of the bar that a zone covers; Init turns it into centred start and
		/// end fractions.
		/// </summary>
		[Header("基本の幅の割合")]
		[SerializeField]
		private float m_DefaultWidth;
		[Header("幅の成長率")]
		[SerializeField]
		private float m_GrowthWidth;	
		
		public float DefaultWidth{
			get{ return m_DefaultWidth; }
		}
		public float GrowthWidth{
			get{ return m_GrowthWidth; }
		}
	}
	#endregion



}
