/*
 * Drives a follow camera for the ball game: each LateUpdate, while the chase flag from the base
 * class is set, it takes the CameraInfo for the current CameraState and sets a goal position a
 * fixed distance from that entry's center point, on the side away from the average of its view
 * targets. It then eases the camera's position and rotation toward that goal. A bounded counter
 * pulls the camera back while the targets sit at a wide angle or too close. Awake registers the
 * camera with StageCameraManager, Start builds the per-state table, and the chase and look targets
 * must be set before any update does work. UpdateImmediately computes the same pose without
 * smoothing, for an instant cut.
 */
using UnityEngine;

public class PlayerCamera : CameraBase
{
	/// <summary>
	/// Values index mCameraInfo; Num only sizes that array and is not used as a state.
	/// </summary>
	public enum CameraState//カメラの状態。入力対象と入力対象に近いときもモードが違う
	{
		Attack,
		EnemyAttack,
		Serve,
		EnemyServe,
		Block,
		RecerveAndToss,
		EnemyRecerveAndToss,
		ChaseBall,
		AttackAfter,	//スパイク実行後
		Num,
	}

	//-----------------------------------------------------------------------
	// 情報クラス
	//-----------------------------------------------------------------------
	private class CameraInfo
	{
		//カメラの注目点
		protected Transform centerTarget;
		//カメラのtransform
		protected Transform[] viewTarget;
		//回転調整角度
		protected Vector3 addCameraAngle;
		//x軸（fowerd）調整角度
		protected Vector3 addTargetPos;

		/// <summary>
		/// Offset added to the goal position after rotation by the camera's level heading; outside
		/// the serve states its y also feeds the camera height.
		/// </summary>
		protected Vector3 addCameraPos;

		public CameraInfo(Transform set_center, Transform[] set_view, Vector3 set_angle, Vector3 set_add, Vector3 set_pos)
		{
			centerTarget = set_center;
			viewTarget = set_view;
			addCameraAngle = set_angle;
			addTargetPos = set_add;
			addCameraPos = set_pos;

		}
		/// <summary>
		/// Used by the subclasses, whose constructors fill the protected fields themselves.
		/// </summary>
		public CameraInfo()
		{

		}

		//カメラの注目点
		virtual public Vector3 CenterTarget{	get{ return centerTarget.position; } }
		//カメラのtransform
		virtual public Transform[] ViewTarget{ get{ return viewTarget; } }
		//回転調整角度
		virtual public Vector3 AddCameraAngle{ get { return addCameraAngle; } }
		//x軸（fowerd）調整角度
		virtual public Vector3 AddTargetPos{ get { return addTargetPos; } }

		virtual public Vector3 AddCameraPos { get { return addCameraPos; } }

		/// <summary>
		/// Only matters where CenterTarget reads the stored transform; the overriding subclasses in
		/// this file do not read it.
		/// </summary>
		public void SetCenterCamera( Transform target ){ centerTarget = target; }
	};

	//-----------------------------------------------------------------------
	// 攻撃時
	//-----------------------------------------------------------------------
	private class PlayerAttackInfo : CameraInfo
	{
		/// <summary>
		/// Last non-null chase character seen, so the focus stays on that character while
		/// PlayerManager reports none.
		/// </summary>
		CharacterBase attackCharacter;

		public PlayerAttackInfo(Transform set_center,Transform[] set_view,Vector3 set_angle,Vector3 set_add,Vector3 set_pos)
		{
			centerTarget = set_center;
			viewTarget = set_view;
			addCameraAngle = set_angle;
			addTargetPos = set_add;
			addCameraPos = set_pos;
		}

		override public Vector3 CenterTarget
		{
			get 
			{
				if (CharacterSingleton<PlayerManager>.Instance.ChaseCharactor != null)
				{
					attackCharacter = CharacterSingleton<PlayerManager>.Instance.ChaseCharactor;
				}

				Vector3 setPos = attackCharacter.transform.position;
				// Focus sits 2 ahead in z and 1.5 above the character's transform position.
				setPos.z += 2.0f;
				setPos.y += 1.5f;
				Vector3 ballPos = Singleton<BallManager>.Instance.transform.position;
				// Above height 2 the focus slides along z by (ballY - 3) * 2: a ball at y 5 moves
				// it 4 back, while at y 2.5 the term is negative and moves it 1 forward.
				if (ballPos.y > 2)
				{
					setPos.z -= (ballPos.y - 3) * 2;
				}

				return setPos;
			}
		}
	};
	//-----------------------------------------------------------------------
	// ブロック時
	//-----------------------------------------------------------------------
	private class PlayerBlockInfo : CameraInfo
	{
		public PlayerBlockInfo(Transform set_center, Transform[] set_view, Vector3 set_angle, Vector3 set_add, Vector3 set_pos)
		{
			centerTarget = set_center;
			viewTarget = set_view;
			addCameraAngle = set_angle;
			addTargetPos = set_add;
			addCameraPos = set_pos;
		}

		/// <summary>
		/// Ignores the stored centerTarget and reads PlayerManager's mainCameraPosition on every
		/// access.
		/// </summary>
		override public Vector3 CenterTarget
		{
			get 
			{
				return CharacterSingleton<PlayerManager>.Instance.mainCameraPosition.transform.position;
			}
		}
	};
	//-----------------------------------------------------------------------
	// サーブ時
	//-----------------------------------------------------------------------
	private class PlayerServeInfo : CameraInfo
	{
		public PlayerServeInfo(Transform set_center, Transform[] set_view, Vector3 set_angle, Vector3 set_add, Vector3 set_pos)
		{
			centerTarget = set_center;
			viewTarget = set_view;
			addCameraAngle = set_angle;
			addTargetPos = set_add;
			addCameraPos = set_pos;
		}

		/// <summary>
		/// Same source as the block variant; the Serve entry built in Start passes character 0 as
		/// its center, but this getter does not use it.
		/// </summary>
		override public Vector3 CenterTarget
		{
			get 
			{
				return CharacterSingleton<PlayerManager>.Instance.mainCameraPosition.transform.position;
			}
		}
	};
	//-----------------------------------------------------------------------
	// 中央時
	//-----------------------------------------------------------------------
	private class PlayerCenterInfo : CameraInfo
	{
		public PlayerCenterInfo(Transform set_center, Transform[] set_view, Vector3 set_angle, Vector3 set_add, Vector3 set_pos)
		{
			centerTarget = set_center;
			viewTarget = set_view;
			addCameraAngle = set_angle;
			addTargetPos = set_add;
			addCameraPos = set_pos;
		}

		/// <summary>
		/// Reads mainCameraPosition on each access, like the serve and block variants.
		/// </summary>
		override public Vector3 CenterTarget
		{
			get 
			{
				return CharacterSingleton<PlayerManager>.Instance.mainCameraPosition.transform.position;
			}
		}
	};


	//プレイヤーの回転に合わせて移動するか
	[SerializeField]
	float rotationChaseSpeed = 2.0f;
	//カメラの向いている方向にどれくらい移動してるか
	[SerializeField]
	float positionChaseSpeed = 0.5f;
	//どれくらい追跡するか
	[SerializeField]
	float positionChasePercent = 0.1f;
	//ターゲットの向いている角度
	[SerializeField]
	float rotationOffset = 0.0f;
	//RangeOutした時に下がる距離
	[SerializeField]
	float rangeOutBack = 0.4f;
	/// <summary>
	/// ターゲットとどれくらいの距離をとるか
	/// </summary>
	[SerializeField]
	float leaveRange = 5.0f;
	/// <summary>
	/// Thresholds for mRangeOutCount: past outAngle or nearer than outDistance the count rises;
	/// within inAngle and farther than inDistance it falls; between the two bands it holds.
	/// </summary>
	[SerializeField]
	float inAngle = 20.0f;
	[SerializeField]
	float outAngle = 30.0f;
	[SerializeField]
	float outDistance = 2.0f;
	[SerializeField]
	float inDistance = 5.0f;
	//カメラの移動の見え具合。
	[SerializeField]
	Vector3 positionOffset = Vector3.zero;
	//カメラ注視位置の調整
	[SerializeField]
	Vector3 lookAtOffset;
	//ターゲットが画面外に行った時にRangeOutCountを増加させる
	[SerializeField]
	int maxRangeOut = 20;
	//どこまで移動させるか
	[SerializeField]
	float sideLimit = 4;


	//何かを追跡する
	[SerializeField]
	Transform chaseTarget;
	//追跡する
	[SerializeField]
	Transform mLookTarget;
	//注視点
	[SerializeField]
	Transform tPos;
	//追尾するかどうか
	[SerializeField]
	bool tChasePosFlg = false; 

	//カメラのtransform
	Transform mCameraTarget;
	//カメラの状態を変化させる
	CameraState mCameraState = CameraState.Serve;
	//画面外の判定回数 〇
	[SerializeField]
	int mRangeOutCount = 0;
	//カメラの注目点情報配列
	CameraInfo[] mCameraInfo;
	//カメラの初期化位置
	Vector3 mDefaultPose;
	//サーブ用の配列
	CameraInfo[] attackCameraTarget;

	/// <summary>
	/// Extra z added to the look point, set to 20 when the look point drops behind the camera and
	/// decaying at 25 per second, so a full push fades in 0.8 seconds.
	/// </summary>
	private float lookAtPushZ = 0.0f;

	/// <summary>
	/// Smoothed look center carried between frames; each chasing frame eases from it toward the new
	/// center, and Serve freezes it while the camera is pinned at sideLimit.
	/// </summary>
	private Vector3 oldCenterPos = Vector3.zero;
	private void Awake()
	{
		// Registration also deactivates this GameObject, so the camera stays off until
		// StageCameraManager.ChangeCamera selects it.
		Singleton<StageCameraManager>.Instance.RegisterCamera(StageCameraManager.CameraType.PlayerCamera,this);
		mCameraTarget = transform;
	}

	private void Start()
	{
		Transform myCourt = Singleton<StageManager>.Instance.MyCourt(1).transform;
		// Sized by Num so each state value indexes its own entry.
		mCameraInfo = new CameraInfo[(int)CameraState.Num];
		mCameraInfo[(int)CameraState.Attack] = new PlayerAttackInfo(CharacterSingleton<PlayerManager>.Instance.mainCameraPosition.transform,new Transform[]{Singleton<BallManager>.Instance.transform},Vector3.zero,new Vector3(0,1,0),Vector3.zero);
		mCameraInfo[(int)CameraState.EnemyAttack] = new PlayerServeInfo(CharacterSingleton<PlayerManager>.Instance.mainCameraPosition.transform,new Transform[]{Singleton<BallManager>.Instance.transform}, Vector3.zero, new Vector3(0, 1, 0),new Vector3(0, 0, 2));
		mCameraInfo[(int)CameraState.Serve] = new PlayerServeInfo(CharacterSingleton<PlayerManager>.Instance.GetCharacter(0).transform, new Transform[] { Singleton<StageManager>.Instance.OtherCourt(0).transform }, Vector3.zero, Vector3.zero, new Vector3(0, -1, 0));
		mCameraInfo[(int)CameraState.EnemyServe] = new PlayerCenterInfo(CharacterSingleton<PlayerManager>.Instance.mainCameraPosition.transform, new Transform[] { Singleton<BallManager>.Instance.transform }, Vector3.zero, new Vector3(0, 1, 0), new Vector3(0, 0, 2));
		mCameraInfo[(int)CameraState.Block] = new PlayerCenterInfo(CharacterSingleton<PlayerManager>.Instance.mainCameraPosition.transform, new Transform[] { Singleton<BallManager>.Instance.transform }, Vector3.zero, new Vector3(0, 1, 0), new Vector3(0, 0, 2));
		mCameraInfo[(int)CameraState.RecerveAndToss] = new PlayerCenterInfo(CharacterSingleton<PlayerManager>.Instance.mainCameraPosition.transform, new Transform[] { Singleton<BallManager>.Instance.transform }, Vector3.zero, new Vector3(0, 1, 0), new Vector3(0, 0, 2));
		mCameraInfo[(int)CameraState.EnemyRecerveAndToss] = new PlayerCenterInfo(CharacterSingleton<PlayerManager>.Instance.mainCameraPosition.transform, new Transform[] { Singleton<BallManager>.Instance.transform }, Vector3.zero, new Vector3(0, 1, 0), new Vector3(0, 0, 2));

		mCameraInfo[(int)CameraState.ChaseBall] = new CameraInfo(CharacterSingleton<PlayerManager>.Instance.mainCameraPosition.transform, new Transform[] { Singleton<BallManager>.Instance.transform }, Vector3.zero, new Vector3(0, 1, 0), new Vector3(0, 0, 2));
		//サーブ用カメラ
		attackCameraTarget = new CameraInfo[2]; 
		attackCameraTarget[0] = new PlayerServeInfo(CharacterSingleton<PlayerManager>.Instance.mainCameraPosition.transform, new Transform[] { Singleton<BallManager>.Instance.transform }, Vector3.zero, new Vector3(0, 1, 0), Vector3.zero);
		// Watches both AimPoint and the ball, so the camera is placed relative to the midpoint of
		// the two.
		attackCameraTarget[1] = new PlayerAttackInfo(CharacterSingleton<PlayerManager>.Instance.mainCameraPosition.transform, new Transform[] { Singleton<BallManager>.Instance.AimPoint, Singleton<BallManager>.Instance.transform}, Vector3.zero, new Vector3(0, 1, 0), new Vector3( 0,0,0));
	}

	private void LateUpdate()
	{
		// Nothing moves while the pause confirmation is shown.
		if (Singleton<InGameGUIManager>.Instance.PauseConfirmation())
		{
			return;
		}
		// Until the chase and look targets are supplied, through ChangeTarget or the inspector,
		// every frame stops here.
		if (mCameraTarget == null || mLookTarget == null || chaseTarget == null)
		{
			Debug.Log("TargetCamera has not been set");
			return;
		}

		// カメラの方向を決定
		if (mChaseFlg)
		{
			// Replaces the Attack slot with the two-target entry on every chasing frame, so the
			// single-target Attack entry from Start is not used here.
			mCameraInfo[(int)CameraState.Attack] = attackCameraTarget[1];	// サーブ入力時　攻撃カメラをサーブ用カメラのタゲに変更
			Quaternion chasePlayerRot = chaseTarget.localRotation;					// ターゲットの方向

			// 距離調整値
			Vector3 addCameraPos = Vector3.zero;							//カメラの位置調整値。
			
			//カメラの位置
			Vector3 pos;           

			//カメラの表示位置計算
			foreach (Transform chaseObj in mCameraInfo[(int)mCameraState].ViewTarget)
			{

				addCameraPos += chaseObj.position;
			}
			// Average of the view target positions; with AimPoint and the ball it is their
			// midpoint.
			addCameraPos /= mCameraInfo[(int)mCameraState].ViewTarget.Length;
            
			Vector3 chackTarget = mCameraInfo[(int)mCameraState].CenterTarget;
            // Both branches set 3, so the inspector value of leaveRange is overwritten on the
            // first chasing frame.
            if (mCameraState == CameraState.Serve || mCameraState == CameraState.EnemyServe)
            {
                leaveRange = 3;
            }
            else
            {
                leaveRange = 3;
            }
            // Direction from the view-target average toward the center, so the camera ends up
            // behind the center as seen from what it watches.
            Vector3 chackTargetPos = chackTarget - addCameraPos;

            // If the cross product of the center position and that direction has negative y, x and
            // z are flipped while y keeps its sign. For example, (1, 2, -3) becomes (-1, 2, 3),
            // which puts the goal on the other side.
            if (Vector3.Cross(chackTarget, chackTargetPos).y < 0)
            {
                chackTargetPos *= -1;
                chackTargetPos.y *= -1;
            }
            // Goal is leaveRange units from the center along that direction.
            pos = chackTarget + chackTargetPos.normalized * leaveRange;
			//高さ
			Transform[] target			=mCameraInfo[(int)mCameraState].ViewTarget;
			// Both checks receive every view target; only the squared length of the distance is
			// compared below.
			float		angle			=Common.AngleChack(transform, target);	// ターゲットとのY軸の角度
			Vector3		distance		=Common.MinDistanceChack(transform, target);	// ターゲットとの距離

			if (angle > outAngle || distance.sqrMagnitude < outDistance * outDistance)	// RangeOut範囲に入ったとき
			{
				// The count moves by at most one step per frame and stays within 0 to maxRangeOut.
				if (mRangeOutCount < maxRangeOut)		// RangeOutCountが範囲外であれば
				{
					mRangeOutCount++;					// RangeOutする
				}
			}
			else if (angle < inAngle && distance.sqrMagnitude > inDistance * inDistance)	// RangeInしたとき
			{
				if (mRangeOutCount > 0)					// RangeOutCountが0以上であれば
				{
					mRangeOutCount--;					// RangeInする
				}
			}

			Quaternion chaseRot = transform.localRotation;	// カメラの方向
            // Keeps yaw and roll but drops pitch, so the back-off and offsets stay level.
            chaseRot.eulerAngles = new Vector3(0, chaseRot.eulerAngles.y, chaseRot.eulerAngles.z);

            // Each range-out step moves the goal back by rangeOutBack: 20 steps at 0.4 each, the
            // defaults, give 8 units.
            pos += chaseRot * ((-Vector3.forward * rangeOutBack * mRangeOutCount) + (positionOffset + mCameraInfo[(int)mCameraState].AddCameraPos));
            if (mCameraState != CameraState.Serve && mCameraState != CameraState.EnemyServe)
            {
                // Outside the serve states the height comes from the center plus the offsets,
                // replacing the height from the direction math.
                pos.y = (chackTarget + (positionOffset + mCameraInfo[(int)mCameraState].AddCameraPos)).y;
            }
            // Covers a fixed fraction of the remaining gap each frame (10% by default), so the
            // speed depends on frame rate.
            mCameraTarget.position = Vector3.Lerp(mCameraTarget.position, pos, positionChasePercent);    // カメラを移動
			Quaternion oldrotation = mCameraTarget.localRotation;
			//サイド走行の制限
			bool	isSwitching = false;
			if( mCameraState == CameraState.Serve )
			{
				// In Serve, local x is pinned at plus or minus sideLimit and the look center is
				// frozen at its last smoothed value, so the view stops panning while the camera is
				// pinned.
				if( mCameraTarget.localPosition.x >= sideLimit )
				{ 
					Vector3 localPos = mCameraTarget.localPosition;
					localPos.x = sideLimit;
					mCameraTarget.localPosition = localPos;
					chackTarget = oldCenterPos;
					isSwitching = true;
				}
				else if( mCameraTarget.localPosition.x <= -sideLimit  )
				{
					Vector3 localPos = mCameraTarget.localPosition;
					localPos.x = -sideLimit;
					mCameraTarget.localPosition = localPos;
					chackTarget = oldCenterPos;
					isSwitching = true;
				}
				else
				{
					chackTarget = Vector3.Lerp(oldCenterPos, chackTarget,positionChasePercent);
					oldCenterPos = chackTarget;	
				}
			}
			else
			{
				chackTarget = Vector3.Lerp(oldCenterPos, chackTarget  ,positionChasePercent);
				oldCenterPos = chackTarget;
			}
			Vector3 lookAt	= chackTarget;									// 向くべき方向
			// Offsets turn with the chase target's local rotation.
			lookAt += chasePlayerRot * (lookAtOffset);					// ターゲットの方向を変更
			lookAt += chasePlayerRot * mCameraInfo[(int)mCameraState].AddTargetPos;				// ターゲットの方向を微調整

			//射撃前カウント
			if (lookAt.z <= mCameraTarget.position.z)
			{
				// Whenever the look point is level with or behind the camera in z, it is pushed 20
				// ahead so the camera never looks back along z.
				lookAtPushZ = 20;
			}
            lookAt.z += lookAtPushZ;
			// Decays by 25 per second and is clamped to 0–20; the decayed value applies from the
			// next frame.
			lookAtPushZ -= 25 * Time.deltaTime;
			lookAtPushZ = Mathf.Clamp(lookAtPushZ,0,20);
			mCameraTarget.LookAt(lookAt);					// カメラの向きをカメラターゲットに代入
			// LookAt gives the goal rotation, and the slerp from the saved rotation turns only
			// deltaTime * rotationChaseSpeed of the way each frame.
			mCameraTarget.localRotation = Quaternion.Slerp(oldrotation, mCameraTarget.localRotation, Time.deltaTime * rotationChaseSpeed);
		}
	}
	public override void UpdateImmediately()
	{
		// mCameraInfo is built in Start, so this check also covers a call that arrives before
		// Start, such as ChangeCamera activating the object.
		if (mCameraTarget == null || mLookTarget == null || chaseTarget == null || mCameraInfo == null)
		{
			Debug.Log("TargetCamera has not been set");
			return;
		}
		
		Quaternion charaRot		= chaseTarget.localRotation;					// ターゲットの方向
		// カメラの方向を決定
		mRangeOutCount = 0;														// RangeOutCountを初期化
		
		Vector3 addCameraPos = Vector3.zero;							//カメラの位置調整値。
			
		// カメラの方向に距離を調整する
		foreach (Transform chaseObj in mCameraInfo[(int)mCameraState].ViewTarget)
		{

			addCameraPos += chaseObj.position;
		}
		addCameraPos /= mCameraInfo[(int)mCameraState].ViewTarget.Length;
            
		Vector3 chaseTargetPos = mCameraInfo[(int)mCameraState].CenterTarget - addCameraPos;

		if (Vector3.Cross(mCameraInfo[(int)mCameraState].CenterTarget, chaseTargetPos).y < 0)
		{
			chaseTargetPos *= -1;
			chaseTargetPos.y *= -1;
		}
		Vector3 pos =	(mCameraInfo[(int)mCameraState].CenterTarget + chaseTargetPos.normalized * leaveRange);
			
		Quaternion chaseRot		= transform.localRotation;	// カメラの方向
        chaseRot.eulerAngles = new Vector3(0, chaseRot.eulerAngles.y, chaseRot.eulerAngles.z);
		pos				+=		chaseRot * ((-Vector3.forward * rangeOutBack * mRangeOutCount) + (positionOffset + mCameraInfo[(int)mCameraState].AddCameraPos));
			
		// Placed directly, with no Lerp and without the non-serve height override that LateUpdate
		// applies.
		mCameraTarget.position = pos;									// カメラ座標を決定
		//サイド走射
		if(mCameraTarget.localPosition.x >= sideLimit )
		{
			// Here the side clamp applies in every state, unlike LateUpdate, which clamps only in
			// Serve.
			Vector3 localPos = mCameraTarget.localPosition;
			localPos.x = sideLimit;
			mCameraTarget.localPosition = localPos;
		}
		if(mCameraTarget.localPosition.x <= -sideLimit )
		{
			Vector3 localPos = mCameraTarget.localPosition;
			localPos.x = -sideLimit;
			mCameraTarget.localPosition = localPos;
		}
		// Uses the raw center rather than oldCenterPos, with no z push and no slerp.
		Vector3 lookPos			= mCameraInfo[(int)mCameraState].CenterTarget;					// 注視位置
		Quaternion playerRot	= mCameraTarget.localRotation;		// プレイヤーの方向
        
		lookPos		+=			charaRot  * lookAtOffset;							// 注視点の位置を変更
		lookPos		+=			charaRot  * mCameraInfo[(int)mCameraState].AddTargetPos;			// 注視点の位置を微調整
		
		mCameraTarget.LookAt(lookPos);
	}
	
	/// <summary>
	/// Sets both targets that LateUpdate requires; the chase target's rotation then orients the
	/// look offsets.
	/// </summary>
	public void ChangeTarget(Transform set_transform)
	{
		chaseTarget = set_transform;
		mLookTarget = set_transform;
	}
	private void OnGUI()
	{
		if(!Singleton<GameManager>.Instance.DebugManager.DebugParam.IsDebugMode) return;
		// Scales against a 960x640 layout so the debug label keeps its relative place and size.
		float x = Screen.width / 960.0f;
		float y = Screen.height / 640.0f;

		GUIStyleState state = new GUIStyleState();
		state.textColor = Color.white;
		GUIStyle style = new GUIStyle();
		style.fontSize = (int)(20 * x);
		style.normal = state;
		GUI.Label(new Rect(0 * x, 300 * y, 500 * x, 100 * y), "カメラの状態:" + mCameraState, style);

	}

	Transform LookTarget
	{
		set { mLookTarget = value; }
	}
	/// <summary>
	/// Write-only; the new state takes effect on the next LateUpdate and is eased in from the old
	/// pose.
	/// </summary>
	public CameraState SetCameraState
	{
		set { mCameraState = value; }
	}
}
