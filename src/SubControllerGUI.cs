/*
 * Turns a press on one of three buttons plus a drag into a swipe direction. A press starts
 * ButtonPushingUpdate, which waits for the tracked finger or mouse to lift. EndTouch then sends
 * the swipe vector to the timing gauge, stores its unit direction in controllerDirection, and
 * starts SwipeAnimation, which slides and shrinks the button and finally deactivates the object.
 * Callers reset the controller with SetActive, AllSetActive or InitController and read the result
 * with GetDirection. swipePushedFlag is cleared only by InitController, so each InitController
 * allows one swipe. The file also keeps the super-spike meter value in goodNum.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 各種コントロールデバイスの利用クラス
/// </summary>
public class SubControllerGUI : MonoBehaviour
{
	#region 変数

	[SerializeField]
	tk2dButton ActionPushButton = null;
	[SerializeField]
	tk2dButton	subButton	= null;	// スワイプ
	[SerializeField]
	tk2dSprite spikeMeter = null;
	[SerializeField]
	Camera swipeCamera = null;
	[SerializeField]
	Transform fingerObject = null;
	[SerializeField]
	GameObject[] targetObjct = null;
	[SerializeField, Header("タイミングのゲージ")]
	TimingGaugeGUI m_TimingGaugeGUI = null;
	// スーパースパイク用ゲージ
	[SerializeField, Header("スーパースパイクのゲージ")]
	SuperSpikeGUI m_SuperSpikeGUI = null;

	public enum STATUS_SUB_CONTROLLER
	{
		ON_ENABLE = 0x00,
		ON_DISABLE = 0x01,
	}

	public enum eCONTROL_BUTTON
	{
		BLOCL,
	}

	public enum COLOR_STATE
	{
		GREEN = 0x00,
		RED	= 0x01,
		BLUE = 0x02,
		Num = 0x03,
	}

	private const float ColorAlpha = 0.8f;

	tk2dSprite mainSprite;
	int mTouchId;
	/// <summary>
	/// Half the diagonal of the main sprite's bounds, set in Start. For bounds of 3 by 4 it is 5 /
	/// 2 = 2.5.
	/// </summary>
	float maxMoveRadius;
	float moveRadius;
	float stackSize;	//　!< 弾数表現用の長さ
	/// <summary>
	/// Taken from the button sprite's x scale by the first InitController that finds it at 0. Every
	/// reset reapplies it to undo the shrinking done by SwipeAnimation.
	/// </summary>
	float stackSizeMagnification;	//　!< 弾数表現用の長さ
	bool swipePushedFlag;

	Vector3	defaultUIPosition;
	[System.NonSerialized]
	public Vector3 controllerDirection;	//　!< 今のスワイプで進む方向
	[System.NonSerialized]
	public float goodNum;	//　!<　溜まってるいいショットの数
	[System.NonSerialized]
	public STATUS_SUB_CONTROLLER subConState;
	bool animationFlag;
	Vector3 animationPos = Vector3.zero;
	LineRenderer line;
	Vector3 swipeStartPos = Vector3.zero;
	/// <summary>
	/// Indexed by COLOR_STATE; Num is the array length.
	/// </summary>
	Color[] lineColor = new Color[(int)COLOR_STATE.Num];

	public float sqrMaxMoveRadius
	{
		// Squared, so it can be compared with sqrMagnitude without taking a square root.
		get { return this.maxMoveRadius * this.maxMoveRadius; }
	}

	public bool SwipePushedFlag
	{
		get { return this.swipePushedFlag; }
	}
	#endregion

	#region ゲーム内処理
	/// <summary>
	/// 開始処理
	/// </summary>
	void Awake()
	{
		// The same handler serves all three buttons, and the swipePushedFlag check lets only the
		// first press start a swipe. AllInit runs Awake again, so any earlier subscription goes first.
		ActionPushButton.ButtonDownEvent -= new tk2dButton.ButtonHandlerDelegate(this.SwipeActionButton);
		GetComponent<tk2dButton>().ButtonDownEvent -= new tk2dButton.ButtonHandlerDelegate(this.SwipeActionButton);
		subButton.ButtonDownEvent -= new tk2dButton.ButtonHandlerDelegate(this.SwipeActionButton);
		ActionPushButton.ButtonDownEvent += new tk2dButton.ButtonHandlerDelegate(this.SwipeActionButton);
		GetComponent<tk2dButton>().ButtonDownEvent += new tk2dButton.ButtonHandlerDelegate(this.SwipeActionButton);
		subButton.ButtonDownEvent += new tk2dButton.ButtonHandlerDelegate(this.SwipeActionButton);
		// Input stays off until SetActive, AllSetActive or InitController enables it.
		ActionPushButton.enabled = false;
		subButton.enabled = false;
		GetComponent<tk2dButton>().enabled = false;
		mainSprite = GetComponent<tk2dSprite>();
		line = GetComponent<LineRenderer>();
		lineColor[(int)COLOR_STATE.RED] = new Color(1f, 0f, 0f, ColorAlpha);
		lineColor[(int)COLOR_STATE.GREEN] = new Color(0f, 1f, 0f, ColorAlpha);
		lineColor[(int)COLOR_STATE.BLUE] = new Color(0f, 0f, 1f, ColorAlpha);

		SetGoodMeter(0f);
	}

	/// <summary>
	/// この機能を使用する場合は開始時にコールする必要があるコンポーネントだけを開始します。
	/// </summary>
	void Start()
	{
		Vector2 target_vec;
		target_vec.x = Screen.width / 2;
		target_vec.y = Screen.height / 2;
		maxMoveRadius = mainSprite.GetBounds().size.magnitude / 2;

		// Position of the action button in world space at start.
		defaultUIPosition = ActionPushButton.transform.position;

		moveRadius = maxMoveRadius;
		line.SetWidth(0f, stackSize);
		animationFlag = false;
	}
	/// <summary>
	/// フレームレート単位の更新処理です。このメソッドは、MonoBehaviourで使用可能な機能です。
	/// </summary>
	void Update()
	{
	}

	/// <summary>
	/// AttackButton　リスナー
	/// </summary>
	/// <param name="source"></param>
	private void SwipeActionButton(tk2dButton source)
	{
		// During the tutorial a press never starts a swipe.
		if (StageManager.Instance.TutorialFlg)
		{
			return;
		}

		if (this.swipePushedFlag == false)
		{
			this.GetTouch(source.transform);
			StartCoroutine("ButtonPushingUpdate");
			this.swipePushedFlag = true;
		}
	}

	/// <summary>
	/// スワイプを終える
	/// </summary>
	/// <param name="endPos">End position.</param>
	void EndTouch(Vector3 endPos)
	{
		//始点から今の指の場所への移動量
		Vector3 swipeMovement = endPos - this.swipeStartPos;

		// The gauge receives the movement before the animationFlag check, so it gets every ended
		// swipe, even one that ends during a running animation.
		this.m_TimingGaugeGUI.GetGageAction(swipeMovement);

		//プレイヤー移動量の保存(アニメーション含む)
		fingerObject.localPosition = swipeMovement;

		float sqrLength = fingerObject.localPosition.sqrMagnitude;

		//既にスワイプ中なら処理を飛ばす（W　Touch Free　対策）
		if (this.animationFlag)
		{
			return;
		}

		//ターゲットサイズの保存(アニメーション含む)
		animationPos = fingerObject.localPosition;
		// Only the slide target is clamped; the direction is not. For example, with maxMoveRadius
		// 2 and a movement of (3,4,0), sqrLength 25 is greater than 4, so animationPos becomes
		// (0.6,0.8,0) × 2 = (1.2,1.6,0).
		if (sqrLength > this.sqrMaxMoveRadius)
		{
			animationPos = fingerObject.gameObject.transform.localPosition.normalized * maxMoveRadius;
		}

		this.animationFlag = true;
		StartCoroutine("SwipeAnimation");

		float parame = sqrLength / this.maxMoveRadius;

		//制限内に収まった時の移動量の向き
		this.controllerDirection = fingerObject.transform.localPosition.normalized;

		ActionPushButton.enabled = false;
		subButton.enabled = false;
		GetComponent<tk2dButton>().enabled = false;
	}

	/// <summary>
	/// タッチ判定の処理
	/// </summary>
	/// <returns>The touch.</returns>
	/// <param name="buttonTransform">Button transform.</param>
	int GetTouch(Transform buttonTransform)
	{
		//タッチ数
		int touchIndex = 0;
		int trackedIndex = -1;

		//指の数だけ回す
		foreach (Touch touch in Input.touches)
		{
			//タッチした時、タッチ中、スワイプ中の処理
			if (touch.phase == TouchPhase.Began ||
			   touch.phase == TouchPhase.Moved ||
			   touch.phase == TouchPhase.Stationary)
			{
				Vector3 touchPos = Common.GetTouchPosition(touchIndex);
				this.mTouchId = touch.fingerId;

				this.swipeStartPos = this.swipeCamera.ScreenToWorldPoint(touch.position);

				trackedIndex = touchIndex;
				break;
			}
			++touchIndex;
		}

		return trackedIndex;
	}

	/// <summary>
	/// 実動制御
	/// </summary>
	/// <returns>The pushing update.</returns>
	IEnumerator ButtonPushingUpdate()
	{
		// Polls once per frame until the tracked finger is released, cancelled or no longer listed,
		// or the mouse button is released, then ends the swipe once.
		Touch myTouch = new Touch();
		while (true)
		{
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
				case RuntimePlatform.IPhonePlayer:
					{
						int i = 0;
						// If the tracked finger is no longer listed, it counts as cancelled at
						// its last listed position.
						myTouch.phase = TouchPhase.Canceled;
						foreach (Touch t in Input.touches)
						{
							if (t.fingerId == this.mTouchId)
							{
								// If the finger id matches more than one entry, the last one wins,
								// because the loop does not stop at a match.
								myTouch = t;
							}
							i++;
						}

						if (myTouch.phase == TouchPhase.Ended || myTouch.phase == TouchPhase.Canceled)
						{
							Vector3 endPos = this.swipeCamera.ScreenToWorldPoint(myTouch.position);
							this.EndTouch(endPos);
							yield break;
						}
					}
					break;
				default:
					{
						// On platforms other than Android and iPhone, the mouse stands in for the
						// finger. The first check runs inside StartCoroutine, so a press made
						// while Fire1 is already up ends the swipe at once.
						if (!Input.GetButton("Fire1"))
						{
							Vector3 endPos = this.swipeCamera.ScreenToWorldPoint(Input.mousePosition);
							this.EndTouch(endPos);
							yield break;
						}
					}
					break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// スワイプしたときのアニメーション
	/// </summary>
	/// <returns></returns>
	IEnumerator SwipeAnimation()
	{
		tk2dSprite sprite = ActionPushButton.gameObject.GetComponent<tk2dSprite>();
		float count = 0f;
		float countSub = 0f;
		while (true)
		{
			//転がるアニメーション
			ActionPushButton.gameObject.transform.localPosition = Vector3.Lerp(ActionPushButton.gameObject.transform.localPosition, this.animationPos, count);

			//ライン
			line.SetPosition(1, ActionPushButton.gameObject.transform.localPosition);

			//だんだん小さくなるアニメーション
			Vector3 tmpSize = sprite.GetBounds().size;
			// The shrink starts from the current bounds each frame, so it compounds. At countSub
			// 0.1 the new width is 90% of the width of the frame before.
			Vector3 shrunkSize = Vector3.Lerp(tmpSize, Vector3.zero, countSub);
			tmpSize.x = shrunkSize.x;
			tmpSize.y = shrunkSize.y;

			//拡縮アニメーション
			float magnification = tmpSize.x / sprite.GetOriginalSize().x;
			Vector3 maginificationSize = sprite.scale;
			maginificationSize.x = magnification;
			maginificationSize.y = magnification;
			sprite.scale = maginificationSize;

			line.SetWidth(0f, tmpSize.x);

			//ライン
			//線進んで初期値に戻って完了したら
			if (countSub >= 0.2f)
			{
				// The animation ends once countSub reaches 0.2. Deactivating the object hides the
				// controller until a reset reactivates it.
				this.gameObject.SetActive(false);

				//アニメーションが終わっているかどうかのフラグをリセット
				this.animationFlag = false;

				yield break;
			}

			//カウントの増分
			count += Time.deltaTime * InGameGUIManager.Instance.GUISettingParame.SubControlParame.BallSwapSpeed;
			countSub += Time.deltaTime * InGameGUIManager.Instance.GUISettingParame.SubControlParame.BallSwapScaleSpeed;
			yield return null;
		}
	}

	/// <summary>
	/// 無効化
	/// </summary>
	/// <returns>The wait.</returns>
	IEnumerator DisableWait()
	{
		if (this.animationFlag)
		{
			yield break;
		}

		this.animationPos = ActionPushButton.transform.localPosition;

		//アニメーションしますよ。
		this.animationFlag = true;

		StartCoroutine("SwipeAnimation");

		ActionPushButton.enabled = false;
		subButton.enabled = false;
		GetComponent<tk2dButton>().enabled = false;
	}

	public void AllInit()
	{
		// Re-runs Unity's start-up methods by hand; Awake drops its earlier button subscriptions
		// before adding them again.
		Awake();
		Start();
	}
	#endregion

	#region 外部操作メソッド

	public void SetActive(bool active)
	{
		if (GameManager.Instance.IsPlayerNpcMode)
		{
			active = false;
		}
		// Running coroutines are stopped first, so a swipe or animation in progress cannot
		// overwrite the reset that follows. In player NPC mode the controller is always switched
		// off.
		StopAllCoroutines();
		gameObject.SetActive(active);
		ActionPushButton.enabled = active;
		subButton.enabled = active;
		GetComponent<tk2dButton>().enabled = active;

		//アニメーション初期化
		animationFlag = false;

		//状態の初期化
		subConState = active == true ? STATUS_SUB_CONTROLLER.ON_ENABLE : STATUS_SUB_CONTROLLER.ON_DISABLE;

		//サイズ
		tk2dSprite sp = ActionPushButton.gameObject.GetComponent<tk2dSprite>();
		Vector3 magnificationVec = sp.scale;
		magnificationVec.x = stackSizeMagnification;
		magnificationVec.y = stackSizeMagnification;
		sp.scale = magnificationVec;
		line.SetWidth(0f, this.stackSize);
		ActionPushButton.transform.localScale = new Vector3(1f, 1f, 1f);
		ActionPushButton.transform.localPosition = Vector3.zero;
		this.controllerDirection = Vector3.zero;
		line.SetPosition(1, Vector3.zero);
		// This reset colours the line blue. AllSetActive does the same work with red. Neither
		// clears swipePushedFlag.
		line.endColor = lineColor[(int)COLOR_STATE.BLUE];
		line.startColor = lineColor[(int)COLOR_STATE.BLUE];
	}

	public void AllSetActive(bool active)
	{
		if (GameManager.Instance.IsPlayerNpcMode)
		{
			active = false;
		}
		StopAllCoroutines();

		gameObject.SetActive(active);
		ActionPushButton.enabled = active;
		subButton.enabled = active;
		this.GetComponent<tk2dButton>().enabled = active;

		//アニメーション初期化
		this.animationFlag = false;

		//状態の初期化
		this.subConState = active == true ? STATUS_SUB_CONTROLLER.ON_ENABLE : STATUS_SUB_CONTROLLER.ON_DISABLE;

		//サイズ
		tk2dSprite sp = ActionPushButton.gameObject.GetComponent<tk2dSprite>();
		Vector3 magnificationVec = sp.scale;
		magnificationVec.x = this.stackSizeMagnification;
		magnificationVec.y = this.stackSizeMagnification;
		sp.scale = magnificationVec;
		line.SetWidth(0f, this.stackSize);
		ActionPushButton.transform.localScale = new Vector3(1f, 1f, 1f);
		ActionPushButton.transform.localPosition = Vector3.zero;
		this.controllerDirection = Vector3.zero;
		line.SetPosition(1, Vector3.zero);
		line.SetColors(lineColor[(int)COLOR_STATE.RED], lineColor[(int)COLOR_STATE.RED]);
	}

	public void InitController()
	{
		StopAllCoroutines();
		gameObject.SetActive(!GameManager.Instance.IsPlayerNpcMode);
		ActionPushButton.enabled = !GameManager.Instance.IsPlayerNpcMode;
		subButton.enabled = !GameManager.Instance.IsPlayerNpcMode;
		this.animationFlag = false;
		this.GetComponent<tk2dButton>().enabled = !GameManager.Instance.IsPlayerNpcMode;
		// Unlike SetActive, this always sets the state to ON_ENABLE, even in NPC mode where the
		// object and buttons are off.
		this.subConState = STATUS_SUB_CONTROLLER.ON_ENABLE;
		tk2dSprite sp = ActionPushButton.gameObject.GetComponent<tk2dSprite>();
		Vector3 magnificationVec = sp.scale;
		if (stackSizeMagnification == 0f)
		{
			stackSizeMagnification = sp.scale.x;
		}
		magnificationVec.x = this.stackSizeMagnification;
		magnificationVec.y = this.stackSizeMagnification;
		sp.scale = magnificationVec;
		line.SetWidth(0f, this.stackSize);
		ActionPushButton.transform.localScale = new Vector3(1f, 1f, 1f);
		ActionPushButton.transform.localPosition = Vector3.zero;
		this.controllerDirection = Vector3.zero;
		line.SetPosition(1, Vector3.zero);
		line.SetColors(lineColor[(int)COLOR_STATE.RED], lineColor[(int)COLOR_STATE.RED]);
		this.swipePushedFlag = false;
	}

	public void Disable()
	{
		// Turns input off but leaves running coroutines and the button's position alone.
		// DisableOut also stops coroutines and resets the button's transform.
		ActionPushButton.enabled = false;
		subButton.enabled = false;
		this.GetComponent<tk2dButton>().enabled = false;
		this.subConState = STATUS_SUB_CONTROLLER.ON_DISABLE;
	}

	public void DisableOut()
	{
		ActionPushButton.enabled = false;
		subButton.enabled = false;
		this.GetComponent<tk2dButton>().enabled = false;
		this.subConState = STATUS_SUB_CONTROLLER.ON_DISABLE;
		StopAllCoroutines();
		ActionPushButton.transform.localScale = new Vector3(1f, 1f, 1f);
		ActionPushButton.transform.localPosition = Vector3.zero;
	}

	//UIの傾きなどを見て値を返す関数
	public TouchControlManager.TYPE_SWIPE GetDirection(COLOR_STATE status, out Vector3 direction)
	{
		this.LineColorChange(status);
		// controllerDirection is zero until a swipe ends after the last reset. In that case the
		// result is NOTHING with a zero vector; otherwise it is OK with a unit vector.
		if (this.controllerDirection.magnitude <= 0f)
		{
			direction = this.controllerDirection;
			return TouchControlManager.TYPE_SWIPE.NOTHING;
		}

		bool downFlag = false;

		direction = this.controllerDirection;

		return TouchControlManager.TYPE_SWIPE.OK;
	}

	public void LineColorChange(COLOR_STATE status)
	{
		// The colour comes from the timing gauge's SaveColor, not from status, so SaveColor must
		// map to an index from 0 to 2.
		line.endColor = lineColor[(int)this.m_TimingGaugeGUI.SaveColor];
		line.startColor = lineColor[(int)this.m_TimingGaugeGUI.SaveColor];
	}

	public void SetType2Texture(string name)
	{
	}

	public void DisableTarget1()
	{
	}

	public void TargetActive(int num, bool active)
	{
	}

	public void SetGoodMeter(float amount)
	{
		// The amount is added and clamped to the range 0 to 1, so 0.9 + 0.3 gives 1.0. If the
		// super-spike gauge reports that it is full, the add is skipped and its full flag is
		// cleared instead. In either case the current value is sent back to the gauge.
		if (!this.m_SuperSpikeGUI.MaxFlag)
		{
			this.goodNum = Mathf.Clamp01(this.goodNum + amount);
		}
		else
		{
			this.m_SuperSpikeGUI.MaxFlag = false;
		}
		this.m_SuperSpikeGUI.SaveGaugeRate = this.goodNum;
	}

	public void InitGoodMeter()
	{
		this.goodNum = 0.0f;
		this.m_SuperSpikeGUI.SaveGaugeRate = goodNum;
	}

	public void AllInitGoodMeter()
	{
		this.goodNum = 0.0f;
		// Resets the gauge through its own Init instead of only setting its rate, as InitGoodMeter
		// does.
		this.m_SuperSpikeGUI.Init();
	}

	public void DisableButton()
	{
		// StartCoroutine cannot run on an inactive object, so the animation is started only while
		// the object is active.
		if (this.gameObject.activeInHierarchy)
		{
			StartCoroutine("DisableWait");
		}
	}

	#endregion
}
