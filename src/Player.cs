/*
 * Runs one player-side character in a ball game of receives, tosses, jump attacks, serves and
 * blocks, driven by touch input or by an automatic NPC mode. Each Update updates state, starts a
 * jump when the team's second touch will fall within reach, shows the analog key, moves the
 * character, and then, for the controlled player, MoveUpdateAction reads a swipe from the sub
 * controller and passes a receive, toss or attack to BallManager according to BallTouchCount.
 * Serves begin from ServeWait, through PushActionButton or the NPC coroutine ServeUpdate, and
 * StateUpdateOverride completes them in ServeToss. controlDirectionStack, colorStatus and
 * isWaitActionFlag carry the chosen direction, timing color and open input window across frames.
 * The SelectDirect family turns a direction vector into the index that BallManager receives.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Player-side character: AwakeInit binds it to its controller GUI and makes PlayerManager its own
/// team and EnemyManager the opposing one.
/// </summary>
public class Player : CharacterBase {

    [NonSerialized]
    public bool playerFlag = true;
    [SerializeField]
    private Vector3 addDirect;
    /// <summary>
    /// Last raw key point passed to InputUpdate, before speed scaling; InputEnd sets it back to
    /// zero.
    /// </summary>
    [SerializeField]
    private Vector3 inputDirect;

    /// <summary>
    /// Copied into CharacterNo, which picks the controller GUI in AwakeInit and the default
    /// position in WaitInitOverride.
    /// </summary>
    [SerializeField]
    private int playerNumber;
    /// <summary>
    /// Controller GUI for this CharacterNo; SelectDirect also reads its analog key position when
    /// this is not the control player.
    /// </summary>
    private PlayerControllerGUI mControllerGUI;
    /// <summary>
    /// Set in PushActionButton.
    /// </summary>
    private bool mPushActionFlg;

    /// <summary>
    /// True once the input window for the current touch is open, so frames after the swipe keep
    /// running the shot checks even when GetDirection returns NOTHING; cleared when an attack, toss
    /// or receive is sent.
    /// </summary>
    private bool isWaitActionFlag;
    /// <summary>
    /// Set when the input window opens and cleared once the ball comes within reach below hand
    /// height.
    /// </summary>
    [NonSerialized]
    public bool isShotPossible;

    /// <summary>
    /// 距離
    /// </summary>
    private float ballDistance;
    /// <summary>
    /// Distance from the previous frame, kept for comparison in the receive branch.
    /// </summary>
    private float ballDistanceOld;

    /// <summary>
    /// Direction swiped for the current touch or serve; zero means no direction yet. It is reset
    /// when a window opens and passed to the SelectDirect mappings.
    /// </summary>
    private Vector3 controlDirectionStack;
    private const float LIMIT_MIN_HITSCALE = 1.0f;

    //ゆがみ
    private float distortion;

    /// <summary>
    /// Timing color for the current shot: GREEN when a window opens, later replaced by
    /// TimingGaugeGUI.SaveColor. BLUE can cancel a shot through Probability().
    /// </summary>
    [NonSerialized]
    public SubControllerGUI.COLOR_STATE colorStatus;



    /// <summary>
    /// Set during ServeToss when the ball falls below ServeLateTiming with no direction; used as a
    /// late fallback that fires the serve at a quarter of serveTiming.
    /// </summary>
    [NonSerialized]
    public bool isShotActive;
    /// <summary>
    /// Dead zones for direction axes: 0.2 for most, 0.6 for swipe y and attack x. For example x =
    /// 0.4 counts as right under ZERO_RANGE but as centre under ZERO_RANGE_MAX.
    /// </summary>
    private static float ZERO_RANGE = 0.2f;
    private static float ZERO_RANGE_MAX = 0.6f;
    /// <summary>
    /// True once the serve has been triggered in ServeToss; while it is false the serve animation
    /// is frozen at 40%.
    /// </summary>
    private bool isServeFlag;

    /// <summary>
    /// Sets CharacterNo first because the controller lookup, and everything after it, is keyed on
    /// it.
    /// </summary>
    protected override void AwakeInit() {

        CharacterNo = playerNumber;
        mControllerGUI = Singleton<InGameGUIManager>.Instance.MainGUI.GetController(CharacterNo);
        mControllerGUI.SetPlayer(this);
        mMyManager = CharacterSingleton<PlayerManager>.Instance;
        mOtherManager = CharacterSingleton<EnemyManager>.Instance;
        mType = StageManager.Turn.Player;
        // The sub controller starts disabled; a window or serve enables it later.
        Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().subConState = SubControllerGUI.STATUS_SUB_CONTROLLER.ON_DISABLE;
    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {

        // In serve training, character 1 is parked 100 units below the court in TrainingWait and
        // skips all other logic.
        if (CharacterNo == 1 && Singleton<GameManager>.Instance.TrainingNum == TrainingNumType.TrainingServe) {
            NowState = State.TrainingWait;
            mCharacterTransform.localPosition = new Vector3(0f, -100f, 0f);
            return;
        } else if (Singleton<InGameGUIManager>.Instance.pointResultGUI) {
            AnimationInit();
            mAnimator.SetBool("SpikeFlag", false);
            mAnimator.Play("wait_roop");
            return;
        }

        StateUpdate();

        #region 上に乗ったときにジャンプ
        //2タッチ目でここに来る
        if (MyManager.BallTouchCount == 2
            && !Singleton<BallManager>.Instance.PlayEndFlg
            && !Singleton<BallManager>.Instance.IsNetHitFlag) {
            // On the team's second touch only the chase character runs the attack gauge and enters
            // AttackWait; an existing Jump state is not overwritten.
            if (this == CharacterSingleton<PlayerManager>.Instance.ChaseCharactor) {
                //キャラクターを動かしてて2タッチ目の時に射程内にくるとターゲットゲージが動く
                ChaseBallAttack();
                //ターゲットゲージ起動中は攻撃待機モーション
                if (NowState != State.AttackWait && NowState != State.Jump) {
                    NowState = State.AttackWait;
                }
            }

            //ジャンプボタンを押すと左の処理に行くが、それよりも先にジャンプ開始
            if (NowState != State.Jump && !Singleton<BallManager>.Instance.JumpEndFlg) {
                //ボールの速度が下向きのベクトルになっているかどうか
                if (Singleton<BallManager>.Instance.GetComponent<Rigidbody>().velocity.y < 0) {
                    //ジャンプ時にMaxJumpHeight以下にあるかチェク
                    if (Singleton<BallManager>.Instance.transform.localPosition.y +
                        Singleton<BallManager>.Instance.GetComponent<Rigidbody>().velocity.y * JunpTime + Physics.gravity.y * JunpTime * JunpTime / 2 <= MaxJumpHeight + myData._AdjustAttackTiming
                        && this == CharacterSingleton<PlayerManager>.Instance.ChaseCharactor) {
                        // Projects the ball height after JunpTime with y + vy·t + g·t²/2 and jumps
                        // once that is at or below MaxJumpHeight + _AdjustAttackTiming. For
                        // example y = 3, vy = −1, t = 0.5 and g = −9.81 give 3 − 0.5 − 1.226 ≈
                        // 1.27.
                        NowState = State.Jump;
                        // JumpEndFlg stops a second jump on the same touch, and the opposing team
                        // is told to jump so it can block.
                        Singleton<BallManager>.Instance.JumpEndFlg = true;
                        //攻撃する際にAIがブロック予備動作
                        OtherManager.OtherTeamJunp(this);
                    }
                }
            }
        }
        #endregion

        //このキャラが味方で。その後トスにタッチしてた人で。なおかつ味方でボールを追いかけているキャラクターがいないとき
        if (MyManager.BallTouchCount == 2) {
            //何もしない
        } else if (CharacterSingleton<PlayerManager>.Instance.ChaseCharactor != this
                    && ((int)MyManager.GetOtherCharacter(this).NowState & CharacterBase.SERVE_STATE) == 0) {
        }

        // During a receive with no touch yet, the analog key appears after the counter passes 20;
        // it counts once per Update, so this takes about 21 frames.
        if (MyManager.BallTouchCount == 0
            && ReceiveActive) {
            if (IsControlplayerCnt > 20) {
                ControllerGUI.DispAnalogKey();
                IsControlplayerFlg = true;
                IsControlplayerFlg2 = true;
            } else {
                IsControlplayerCnt++;
            }
        } else if (IsControlplayerFlg) {
            // Once the flag is set, the key stays visible after the first touch until
            // IsControlplayerFlg is cleared.
            ControllerGUI.DispAnalogKey();
        }
        // Movement runs every frame; shot input is handled only for the control player.
        MoveChasePos();
        MoveUpdate();
        if (IsControlplayer) {
            MoveUpdateAction();
        }
    }

    /// <summary>
    /// ジャンプして打つ時に入力待ち状態になる
    /// </summary>
    void MoveUpdateAction() {
        // Distance is measured from this character's x and z at a fixed height of 0.858, not from
        // its feet.
        Vector3 pPos = transform.position;
        pPos.y = 0.858f;

        // Saves the last distance before overwriting it so the receive branch can compare them.
        ballDistanceOld = ballDistance;
        ballDistance = Vector3.Distance(pPos, Singleton<BallManager>.Instance.transform.position);

        //入力制御
        var inputSwipe =  TouchControlManager.TYPE_SWIPE.NOTHING;

        //押されていればスワイプを受け取る
        if (mActionFlg && Singleton<StageManager>.Instance.NowTurn == mType
            || NowState == State.Block) {
            // Input is handled when mActionFlg is set on this side's turn, or in Block whatever
            // the turn, because && binds tighter than ||. NPC mode also switches the target on.
            if (Singleton<GameManager>.Instance.IsPlayerNpcMode) {
                //自動
                Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().TargetActive(1, true);

            }
            //通常入力状態 入力初めてない場合だけ
            if (Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().subConState
                != SubControllerGUI.STATUS_SUB_CONTROLLER.ON_DISABLE ||
                !isWaitActionFlag) {
                // Opens the input window for this touch: this runs while isWaitActionFlag is
                // false, or again whenever the sub controller has been enabled again.
                isShotPossible = true;
                if (NowState != State.Block) {
                    if (MyManager.BallTouchCount != 0) {
                        CharacterSingleton<PlayerManager>.Instance.IsPlayerShot = false;
                        CharacterSingleton<PlayerManager>.Instance.ShotPlayer = null;
                        // BallTouchCount is not zero here, so this gives Attack on the second
                        // touch and Toss otherwise.
                        var action = MyManager.BallTouchCount == 0 && !Singleton<BallManager>.Instance.IsAttackActive ? PlayerSettingParameter.ActionTypeBass.Toss :
                    MyManager.BallTouchCount == 0 && Singleton<BallManager>.Instance.IsAttackActive ? PlayerSettingParameter.ActionTypeBass.Receive :
                    MyManager.BallTouchCount == 2 ? PlayerSettingParameter.ActionTypeBass.Attack : PlayerSettingParameter.ActionTypeBass.Toss;

                        // Starts the timing gauge from the ball's fall time and disables the sub
                        // controller; IsBlockedWarning is cleared again by the block below that
                        // runs when BallTouchCount is zero.
                        Singleton<InGameGUIManager>.Instance.MainGUI.TimingGaugeGUI.SetMoveTimingInit(action, GoodRate, GreatRate, Singleton<BallManager>.Instance.FallLesTimingTime, myData._AttackFlowHeight[2]);
                        Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().subConState = SubControllerGUI.STATUS_SUB_CONTROLLER.ON_DISABLE;
                        Singleton<BallManager>.Instance.IsBlockedWarning = true;
                    }
                }
                colorStatus = SubControllerGUI.COLOR_STATE.GREEN;

                //コントローラ初期化
                controlDirectionStack = new Vector3(0, 0);

                //押しフラグOn
                isWaitActionFlag = true;
                //ブレなしからどのくらいゆがむか
                if (NowState == State.AttackWait) {
                    // distortion widens the reach radius 1 + distortion: 3.0 in AttackWait, 2.6
                    // after one touch and 2.8 otherwise.
                    distortion = 2.0f;
                } else if (MyManager.BallTouchCount == 1) {
                    distortion = 1.6f;
                } else {
                    distortion = 1.8f;
                }
            } else {
                //入力中
            }
            //始めに触る当たりボールアニメーションidle
            //入力から1.0f以内の時は動かさない
            if (ballDistance < 1.0f + distortion
                && controlDirectionStack == Vector3.zero) {
                //速度ベクトルが下向き
                if (Singleton<BallManager>.Instance.GetComponent<Rigidbody>().velocity.y <= 0) {
                    //キャラクターの高さ+手を伸ばした時の高さ近くに行くと固定されます
                    float fixHeight = NowState == State.Jump ? 0.3f : 0.3f;
                    // When the ball is inside that radius, no direction is chosen yet and the ball
                    // is falling, ShotHitFlag is set. If the ball is also lower than this
                    // character's y plus 0.3, the animator resumes and isShotPossible is cleared.
                    Singleton<BallManager>.Instance.ShotHitFlag = true;
                    if (transform.localPosition.y + fixHeight > Singleton<BallManager>.Instance.transform.position.y) {
                        mAnimator.enabled = true;
                        isShotPossible = false;

                    }
                }
            }

            // With no touch yet and a warning pending, the gauge restarts as Receive if
            // IsAttackActive, else as Toss. A character entitled to serve takes over the chase and
            // closes its GUI. Clearing the warning makes this run once.
            if (MyManager.BallTouchCount == 0 && Singleton<BallManager>.Instance.IsBlockedWarning) {
                CharacterSingleton<PlayerManager>.Instance.IsPlayerShot = false;
                CharacterSingleton<PlayerManager>.Instance.ShotPlayer = null;
                var action = MyManager.BallTouchCount == 0 && !Singleton<BallManager>.Instance.IsAttackActive ? PlayerSettingParameter.ActionTypeBass.Toss :
                    MyManager.BallTouchCount == 0 && Singleton<BallManager>.Instance.IsAttackActive ? PlayerSettingParameter.ActionTypeBass.Receive :
                    MyManager.BallTouchCount == 2 ? PlayerSettingParameter.ActionTypeBass.Attack : PlayerSettingParameter.ActionTypeBass.Toss;

                Singleton<InGameGUIManager>.Instance.MainGUI.TimingGaugeGUI.SetMoveTimingInit(action, GoodRate, GreatRate, Singleton<BallManager>.Instance.FallLesTimingTime, myData._AttackFlowHeight[2]);

                if (isServeEntitled) {
                    CharacterSingleton<PlayerManager>.Instance.SetChaseCharacter(this);
                    CharacterSingleton<PlayerManager>.Instance.ClearReceiveCharacter();
                    IsControlplayerFlg = false;
                    CloseCharacterGUI();
                }
                Singleton<BallManager>.Instance.IsBlockedWarning = false;
            }

            //jump攻撃
            if (NowState == State.Jump
                && !MyManager.IsMaxBallTouch() && !Singleton<BallManager>.Instance.IsNetHitFlag
                && !Singleton<BallManager>.Instance.IsCharaHitFlag) {

                // Jump attack: needs the Jump state, touches left and no net or character hit.
                // GetDirection fills selectVec and returns OK when a swipe is finished.
                inputSwipe = TouchControlManager.TYPE_SWIPE.NOTHING;
                Vector3 selectVec = new Vector3();
                inputSwipe = Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().GetDirection(colorStatus, out selectVec);


                var aniState = mAnimator.GetCurrentAnimatorStateInfo(0);
                AnimatorTransitionInfo transInfo = mAnimator.GetAnimatorTransitionInfo(0);

                //モーション途中で強制で止める
                if (aniState.IsName("attack_spike") && aniState.normalizedTime >= 0.28f) {
                    // Freezes the spike motion at 28% while it waits for the shot; it resumes on
                    // commit or on a cancelled attempt.
                    mAnimator.enabled = false;
                }

                //画面を離して。なおかつ押したフラグが入っていたとき
                if (inputSwipe == TouchControlManager.TYPE_SWIPE.OK || isWaitActionFlag) {
                    //攻撃受付を開始する
                    isWaitActionFlag = true;

                    // Stores the direction only on OK, so a later NOTHING frame does not erase it.
                    if (inputSwipe == TouchControlManager.TYPE_SWIPE.OK) {
                        controlDirectionStack = selectVec;
                    }

                    //次行く位置をくるくる回る
                    if (ballDistance > 2.5f) {
                        // Keeps waiting until the ball is within 2.5 of the reference point.
                        return;
                    }
                } else {
                    // No swipe and no open window: nothing more this frame.
                    return;
                }

                //範囲外に行っていたらここに来る。この時はタイミングの色で行く
                if (controlDirectionStack == Vector3.zero) {
                    // No direction: the gauge color is used and this becomes ShotPlayer. Outside
                    // debug timing mode the attempt is cancelled and can be tried again; in debug
                    // timing mode the shot continues with a zero direction.
                    colorStatus = Singleton<InGameGUIManager>.Instance.MainGUI.TimingGaugeGUI.SaveColor;
                    CharacterSingleton<PlayerManager>.Instance.ShotPlayer = this;
                    if (Singleton<GameManager>.Instance.IsPlayerNpcMode) {
                        colorStatus = SubControllerGUI.COLOR_STATE.GREEN;
                    }

                    //デバッグの時のみ処理;
                    if (!Singleton<GameManager>.Instance.DebugManager.isTiming) {

                        //方向をいれてなかったらやり直し;
                        mAnimator.enabled = true;
                        mActionFlg = false;
                        Singleton<BallManager>.Instance.ShotHitFlag = false;
                        return;
                    }
                } else {
                    // A chosen direction marks the shot as the player's.
                    CharacterSingleton<PlayerManager>.Instance.IsPlayerShot = true;
                }

                // Outside debug timing mode, a BLUE timing cancels the attempt whenever
                // Probability() returns true, as a missing direction does.
                if (colorStatus == SubControllerGUI.COLOR_STATE.BLUE && !Singleton<GameManager>.Instance.DebugManager.isTiming && Probability()) {
                    mAnimator.enabled = true;
                    mActionFlg = false;
                    Singleton<BallManager>.Instance.ShotHitFlag = false;
                    return;
                }

                // The color sent with the shot is read from the gauge again after the BLUE check.
                colorStatus = Singleton<InGameGUIManager>.Instance.MainGUI.TimingGaugeGUI.SaveColor;

                // Commits the spike: counts the touch and lets the paused animation finish.
                IsSpikeShoted = true;
                MyManager.AddBallTouchCount();
                mAnimator.enabled = true;

                //強制攻撃モード
                if (Singleton<GameManager>.Instance.DebugManager.DebugParam.IsInfinityRallyMode) {
                    // Infinity rally: the x direction depends on this side and on the far
                    // opponent's x. For example own x = −0.8 and opponent x = 0.3 give a random x
                    // in 0.5 to 1.0.
                    int index;
                    var aiP = mOtherManager.GetFarCharctor(transform.position, out index);
                    if (transform.localPosition.x > 0.5f) {
                        if (aiP.transform.localPosition.x > 0.0f) {
                            controlDirectionStack.x = UnityEngine.Random.Range(0, 0);
                        } else if (aiP.transform.localPosition.x < -0.06f) {
                            controlDirectionStack.x = UnityEngine.Random.Range(-1.0f, -0.5f);
                        }
                    } else if (transform.localPosition.x < -0.5f) {
                        if (aiP.transform.localPosition.x > 0.06f) {
                            controlDirectionStack.x = UnityEngine.Random.Range(0.5f, 1.0f);
                        } else if (aiP.transform.localPosition.x < -0.06f) {
                            controlDirectionStack.x = UnityEngine.Random.Range(0, 0);
                        }
                    } else {
                        controlDirectionStack.x = UnityEngine.Random.Range(-0.15f, 0.15f);
                    }
                    Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().TargetActive(1, false);

                } else if (Singleton<GameManager>.Instance.IsPlayerNpcMode) {
                    //プレイヤーnpc攻撃モード設定
                    UnityEngine.Random.InitState(
                    System.DateTime.Now.Hour * 60 * 60 * 1000
                    + System.DateTime.Now.Minute * 60 * 1000
                    + System.DateTime.Now.Second * 1000
                    + System.DateTime.Now.Millisecond);
                    int attack_directtion = UnityEngine.Random.Range(0, 99);
                    for (int i = 0; i < CharacterSingleton<PlayerManager>.Instance.PlayerParam.AttackDirectionPercentage.Length; i++) {
                        if (attack_directtion > CharacterSingleton<PlayerManager>.Instance.PlayerParam.AttackDirectionPercentage[i]) {
                            if (i == 0) {
                                controlDirectionStack.x = -1.0f;
                            } else if (i == CharacterSingleton<PlayerManager>.Instance.PlayerParam.AttackDirectionPercentage.Length - 1) {
                                controlDirectionStack.x = 1.0f;
                            }
                            break;
                        }
                    }
                    Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().TargetActive(1, false);
                }

                // Hands the attack to BallManager using hit point 0, the attack column index, the
                // timing color, and whether goodNum is 5.
                Singleton<BallManager>.Instance.AddAttack_Player(ref myData, MyManager, mCharacterTransform.localPosition, ballHitPoint[0].localPosition, controlDirectionStack,
            SelectDirect_Swipe_Attack(controlDirectionStack),
            colorStatus, Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().goodNum == 5 ? true : false, true);

                // Ends this side's possession: the touch count resets, the turn passes, and the
                // window and action flags close.
                MyManager.ReSetBallTouchCount();
                Singleton<StageManager>.Instance.ChangeTurn();
                NowState = State.Attack;
                mChasePoint = Vector3.zero;
                isWaitActionFlag = false;
                mActionFlg = false;

                mAnimator.SetInteger("move_direct", (int)MOVE_DIRECTION.MOVE_NONE);
                mAnimNameFlg = CharacterAnimation.AnimationState.Wait;

                //同期させずにやりたいので
                Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().DisableTarget1();
                // Forces the sub controller disabled so the next touch opens a new window.
                if (Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().subConState != SubControllerGUI.STATUS_SUB_CONTROLLER.ON_DISABLE) {
                    Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().subConState
                        = SubControllerGUI.STATUS_SUB_CONTROLLER.ON_DISABLE;
                }

                // A goodNum of 1 at this point triggers a super spike and resets the good meter.
                if (Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().goodNum == 1) {
                    Singleton<BallManager>.Instance.SetSuperSpike(true);
                    Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().InitGoodMeter();
                }
                if (colorStatus == SubControllerGUI.COLOR_STATE.BLUE) {

                }
            } else if (MyManager.BallTouchCount == 1
                        && !Singleton<BallManager>.Instance.IsNetHitFlag
                        && !Singleton<BallManager>.Instance.IsCharaHitFlag) {

                // Toss on the second touch; the flow matches the attack, but the ball must come
                // within 1.1.
                inputSwipe = TouchControlManager.TYPE_SWIPE.NOTHING;
                Vector3 selectVec = new Vector3();
                inputSwipe = Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().GetDirection(colorStatus, out selectVec);

                if (inputSwipe == TouchControlManager.TYPE_SWIPE.OK || isWaitActionFlag) {
                    //トス受付を開始する
                    isWaitActionFlag = true;

                    if (inputSwipe == TouchControlManager.TYPE_SWIPE.OK) {
                        controlDirectionStack = selectVec;
                    }

                    //parameterをいれたらここに来る
                    if (ballDistance > 1.1f) {
                        // Keeps waiting until the ball is within 1.1.
                        return;
                    }
                } else {
                    return;
                }

                // With no direction the color becomes BLUE, or GREEN in NPC mode, and outside
                // debug timing mode the toss waits for another try.
                if (controlDirectionStack == Vector3.zero) {
                    colorStatus = SubControllerGUI.COLOR_STATE.BLUE;
                    if (!Singleton<GameManager>.Instance.DebugManager.isTiming) {
                        if (Singleton<GameManager>.Instance.IsPlayerNpcMode) {
                            colorStatus = SubControllerGUI.COLOR_STATE.GREEN;
                        }
                        mActionFlg = false;
                        return;
                    }
                }

                // A BLUE toss is cancelled whenever Probability() returns true, except in debug
                // timing mode.
                if (colorStatus == SubControllerGUI.COLOR_STATE.BLUE && !Singleton<GameManager>.Instance.DebugManager.isTiming && Probability()) {
                    mActionFlg = false;
                    return;
                }

                // Commits the toss with hit point 2 and a 3×3 grid target from SelectDirect_Swipe;
                // this character then becomes the chase character.
                mMyManager.InitSpikeCertification();
                MyManager.AddBallTouchCount();
                Singleton<BallManager>.Instance.AddToss(ref myData, MyManager, ballHitPoint[2].localPosition, SelectDirect_Swipe(controlDirectionStack), mCharacterTransform.localPosition);
                isWaitActionFlag = false;

                mAnimator.SetInteger("move_direct", (int)MOVE_DIRECTION.MOVE_NONE);
                mAnimNameFlg = CharacterAnimation.AnimationState.Wait;
                MyManager.ChangeChaseCharactor(this);
                mActionFlg = false;
                AnimationInit();

                //同期させずにやりたいので
                Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().DisableTarget1();
                if (Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().subConState != SubControllerGUI.STATUS_SUB_CONTROLLER.ON_DISABLE) {
                    Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().subConState
                        = SubControllerGUI.STATUS_SUB_CONTROLLER.ON_DISABLE;
                }

                if (colorStatus == SubControllerGUI.COLOR_STATE.BLUE) {
                }
            } else if (MyManager.BallTouchCount == 0
                       && !Singleton<BallManager>.Instance.IsNetHitFlag
                       && !Singleton<BallManager>.Instance.IsCharaHitFlag
                       && !Singleton<BallManager>.Instance.PlayEndFlg
                       && mReceiveAnimFlg) {
                // First touch (receive): clears the other team's spike certification and the
                // blocked state before reading input.
                mOtherManager.InitSpikeCertification();

                inputSwipe = TouchControlManager.TYPE_SWIPE.NOTHING;
                Singleton<BallManager>.Instance.IsBlocked = false;
                Vector3 selectVec = new Vector3();
                inputSwipe = Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().GetDirection(colorStatus, out selectVec);

                if (inputSwipe == TouchControlManager.TYPE_SWIPE.OK || isWaitActionFlag) {

                    if (inputSwipe == TouchControlManager.TYPE_SWIPE.OK) {
                        controlDirectionStack = selectVec;
                    }

                    //レシーブ受付を開始する
                    isWaitActionFlag = true;

                    // Reach is the squared length of the dive collider's size. For example a size
                    // of (1, 1, 1) gives 3.
                    if (ballDistance < ballDistanceOld) {
                        if (ballDistance > receiveDiveCollider.size.sqrMagnitude) {
                            return;
                        }
                    } else {
                        //レシーブの距離 
                        if (ballDistance > receiveDiveCollider.size.sqrMagnitude) {
                            return;
                        }
                    }
                    //ボールが0.65mまで下に落ちてたら受けられません
                    if (Singleton<BallManager>.Instance.transform.position.y >= 0.65f) {
                        // The receive fires only after the ball has dropped below a height of
                        // 0.65; above that it keeps waiting.
                        return;
                    }
                } else {
                    return;
                }

                // ServeDecision reads the direction into controlDirectionStack again and stops
                // here while it is zero.
                if (!ServeDecision()) {
                    return;
                }

                if (controlDirectionStack == Vector3.zero) {
                    colorStatus = Singleton<InGameGUIManager>.Instance.MainGUI.TimingGaugeGUI.SaveColor;
                    CharacterSingleton<PlayerManager>.Instance.ShotPlayer = this;
                    if (Singleton<GameManager>.Instance.IsPlayerNpcMode) {
                        colorStatus = SubControllerGUI.COLOR_STATE.GREEN;
                        Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().TargetActive(1, false);
                    }

                    //デバッグの時のみ処理
                    if (!Singleton<GameManager>.Instance.DebugManager.isTiming) {
                        //方向をいれてなかったらやり直し
                        Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().LineColorChange(colorStatus);
                        mActionFlg = false;
                        Singleton<BallManager>.Instance.ShotHitFlag = false;
                        return;
                    }
                } else {
                    CharacterSingleton<PlayerManager>.Instance.IsPlayerShot = true;
                }

                // Outside debug timing mode, a BLUE receive is cancelled whenever Probability()
                // returns true.
                if (colorStatus == SubControllerGUI.COLOR_STATE.BLUE && !Singleton<GameManager>.Instance.DebugManager.isTiming && Probability()) {
                    mActionFlg = false;
                    Singleton<BallManager>.Instance.ShotHitFlag = false;
                    return;
                }

                colorStatus = Singleton<InGameGUIManager>.Instance.MainGUI.TimingGaugeGUI.SaveColor;

                MyManager.AddBallTouchCount();
                // Commits the receive with hit point 1 and the gauge color, then makes this the
                // chase character.
                Singleton<BallManager>.Instance.AddReceive_PLAYER(ref myData, MyManager, ballHitPoint[1].localPosition , SelectDirect_Swipe(controlDirectionStack), colorStatus, true);
                MyManager.ChangeChaseCharactor(this);

                // The camera state is RecerveAndToss offset by myType as an integer, and chasing
                // then starts.
                Singleton<StageCameraManager>.Instance.PlayerCamera.SetCameraState = PlayerCamera.CameraState.RecerveAndToss + (int)myType;
                //カメラワーク開始
                Singleton<StageCameraManager>.Instance.CurrentCamera.ChaseFlg = true;
                mActionFlg = false;
                mAnimNameFlg = CharacterAnimation.AnimationState.Wait;

                mAnimator.SetInteger("move_direct", (int)MOVE_DIRECTION.MOVE_NONE);
                isWaitActionFlag = false;
                AnimationInit();

                //同期させずにやりたいので
                Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().DisableTarget1();
                if (Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().subConState != SubControllerGUI.STATUS_SUB_CONTROLLER.ON_DISABLE) {
                    Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().subConState
                        = SubControllerGUI.STATUS_SUB_CONTROLLER.ON_DISABLE;
                }

                if (colorStatus == SubControllerGUI.COLOR_STATE.BLUE) {
                }
            }
        }
    }


    /// <summary>
    /// Stores the direction before calling SelectDirect, which reads controlDirectionStack when
    /// this is the control player. The trailing false separates these second-pass calls from the
    /// live ones.
    /// </summary>
    public void ServeSecond(Vector3 Direction, SubControllerGUI.COLOR_STATE colorSt) {
        controlDirectionStack = Direction;
        Singleton<BallManager>.Instance.AddServe_PLAYER_Second(ref myData, mCharacterTransform.localPosition, ballHitPoint[0].localPosition,
                SelectDirect(),
            mMyManager.mNowCourt, colorSt, false);
    }

    //2週目
    public void ReceiveSecond(Vector3 Direction, SubControllerGUI.COLOR_STATE colorSt) {

        controlDirectionStack = Direction;

        // Second-pass receive from hit point 0 with a 3×3 grid target.
        Singleton<BallManager>.Instance.AddReceive_PLAYER_Second(ref myData, MyManager, ballHitPoint[0].localPosition,
                    SelectDirect_Swipe(controlDirectionStack), colorSt, false);
    }

    //2週目
    public void AttackSecond(Vector3 Direction, SubControllerGUI.COLOR_STATE colorSt) {
        // Second-pass attack; it passes the same goodNum check as the live attack.
        controlDirectionStack = Direction;
        Singleton<BallManager>.Instance.AddAttack_Player_Second(ref myData, MyManager, mCharacterTransform.localPosition, ballHitPoint[0].localPosition, controlDirectionStack,
            SelectDirect_Swipe_Attack(controlDirectionStack),
            colorSt, Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().goodNum == 5 ? true : false, false);
    }

    /// <summary>
    /// Reacts to a new state: ServeWait opens the serve GUI and, in NPC mode, schedules the
    /// automatic serve; ServeAttack closes the serve GUI.
    /// </summary>
    public override void ChangeStateTriggerOverride() {

        switch (NowState) {
            //--------------------------------------------
            // レシーブレディ
            case State.Wait:

                break;
            case State.ServeWait:
                Singleton<InGameGUIManager>.Instance.MainGUI.ServeStart(CharacterNo);
                if (Singleton<GameManager>.Instance.IsPlayerNpcMode) {
                    // Started by name, so the string must match the coroutine's method name.
                    StartCoroutine("ServeUpdate");
                }


                break;
            case State.ServeToss:

                break;
            case State.ServeAttack:
                Singleton<InGameGUIManager>.Instance.MainGUI.ServeEnd();
                break;
            case State.Receive:

                break;
            case State.Toss:


                break;
            case State.Attack:

                break;
            case State.Block:


                break;
            case State.Jump:
                break;
        }
    }
    //--------------------------------------------
    // サーブ更新
    IEnumerator ServeUpdate() {
        // Two 1.1-second waits put the automatic serve 2.2 seconds after ServeWait.
        yield return new WaitForSeconds(1.1f);
        yield return new WaitForSeconds(1.1f);
        Singleton<InGameGUIManager>.Instance.GeneralGUI.SetActiveCharacterName(false);
        Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().SetActive(true);
        Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().Disable();
        if (Singleton<GameManager>.Instance.IsPlayerNpcMode) {
            Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().TargetActive(1, true);
        }

        // Performs the same serve start as PushActionButton, after preparing the sub controller.
        NowState = State.ServeToss;
        mAnimNameFlg = CharacterAnimation.AnimationState.ServeStart;
        mCharacterAnimation.CrossFadeChange(CharacterAnimation.AnimationState.ServeStart);
        Singleton<BallManager>.Instance.ServeStart();

        yield break;

    }

    protected override void StateUpdateOverride() {

        switch (NowState) {
            //--------------------------------------------
            // レシーブレディ
            case State.Wait:


                break;
            case State.ServeWait:
                // サーブレディー状態

                if (MyManager.BallTouchCount == 2) {
                    ControllerGUI.DispAnalogKey();
                    IsControlplayerFlg = true;
                    IsControlplayerFlg2 = true;
                    isShotActive = false;
                } else if (CharacterSingleton<PlayerManager>.Instance.ChaseCharactor != this) {
                    if (((int)MyManager.GetOtherCharacter(this).NowState & CharacterBase.SERVE_STATE) == 0) {
                        ControllerGUI.DispAnalogKey();
                        IsControlplayerFlg = true;
                        IsControlplayerFlg2 = true;
                    }
                } else {
                    // The chase character hides the serve button and resets the key counter.
                    ControllerGUI.HideServeButton();
                    IsControlplayerFlg2 = false;
                    IsControlplayerCnt = 0;
                }

                break;

            case State.ServeToss:

                // During the serve toss both buttons are hidden and the control counters reset on
                // every frame.
                ControllerGUI.HideServeButton();
                ControllerGUI.HideAnalogKeyButton();
                IsControlplayerFlg = false;
                IsControlplayerFlg2 = false;
                IsControlplayerCnt = 0;

                //トス中のメニュー起動
                if (Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().subConState != SubControllerGUI.STATUS_SUB_CONTROLLER.ON_DISABLE) {
                    // Runs once per enable of the sub controller: it starts the serve gauge,
                    // disables the controller again, clears direction and flags, and makes this
                    // the control player.
                    Singleton<InGameGUIManager>.Instance.MainGUI.TimingGaugeGUI.SetMoveTimingInit(PlayerSettingParameter.ActionTypeBass.Serve, GoodRate, GreatRate, CharacterSingleton<PlayerManager>.Instance.PlayerParam.ServeTimingTime, 0);
                    Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().SetActive(true);
                    Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().subConState = SubControllerGUI.STATUS_SUB_CONTROLLER.ON_DISABLE;
                    controlDirectionStack = new Vector3(0, 0);

                    colorStatus = Singleton<InGameGUIManager>.Instance.MainGUI.TimingGaugeGUI.SaveColor;

                    Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().TargetActive(0, false);
                    isShotActive = false;
                    isServeFlag = false;
                    if (!IsControlplayer) {
                        IsControlplayer = true;

                    }
                }
                Singleton<BallManager>.Instance.DispAimPoint();
                if (IsControlplayer) {

                    var aniState = mAnimator.GetCurrentAnimatorStateInfo(0);
                    // If the falling ball passes ServeLateTiming with no direction, the late
                    // fallback is armed.
                    if (Singleton<BallManager>.Instance.GetComponent<Rigidbody>().velocity.y < 0) {

                        if (Singleton<BallManager>.Instance.transform.position.y <= Singleton<BallManager>.Instance.ServeLateTiming) {
                            if (controlDirectionStack == Vector3.zero) {
                                isShotActive = true;
                            }
                        }
                    }
                    // The direction and gauge color are read again on every frame of the toss.
                    Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().GetDirection(colorStatus, out controlDirectionStack);
                    colorStatus = Singleton<InGameGUIManager>.Instance.MainGUI.TimingGaugeGUI.SaveColor;
                    // At or below serveTiming, while falling and with the animator frozen, the
                    // swing resumes and the serve is flagged; with no direction it goes out GREEN
                    // as ShotPlayer.
                    if (Singleton<BallManager>.Instance.transform.position.y <= Singleton<BallManager>.Instance.serveTiming) {
                        if (!mAnimator.enabled) {
                            if (Singleton<BallManager>.Instance.GetComponent<Rigidbody>().velocity.y < 0) {
                                mAnimator.enabled = true;
                                if (controlDirectionStack == Vector3.zero) {
                                    CharacterSingleton<PlayerManager>.Instance.ShotPlayer = this;
                                    colorStatus = SubControllerGUI.COLOR_STATE.GREEN;
                                    if (Singleton<GameManager>.Instance.IsPlayerNpcMode) {
                                        colorStatus = SubControllerGUI.COLOR_STATE.GREEN;
                                    }
                                    Singleton<BallManager>.Instance.ServeFlgActive = isServeFlag = true;

                                } else {
                                    Singleton<BallManager>.Instance.ServeFlgActive = isServeFlag = true;
                                }
                            }
                        }
                    }

                    //トスが高く上がりすぎてるとき
                    if (aniState.IsName("serve")
                        && aniState.normalizedTime >= 0.4f
                        && !isServeFlag) {
                        // Holds the serve swing at 40% until the serve is flagged, so a high toss
                        // does not finish the motion early.
                        mAnimator.enabled = false;
                    }
                } else {
                    //トスを上げるまでの処理
                }
                //トスを上げるまでの処理終了
                if (Singleton<BallManager>.Instance.transform.position.y <= Singleton<BallManager>.Instance.serveTiming * 0.25f) {
                    // Fallback: below a quarter of serveTiming, an armed late shot fires with the
                    // gauge color. For example serveTiming 2.0 fires it at 0.5.
                    if (isShotActive) {
                        colorStatus = Singleton<InGameGUIManager>.Instance.MainGUI.TimingGaugeGUI.SaveColor;
                        Singleton<BallManager>.Instance.ServeFlgActive = true;
                        isShotActive = false;
                    }
                }

                break;
            case State.ServeAttack:
                // サーブアタック状態

                break;
            //--------------------------------------------
            // レシーブ中状態
            case State.Receive:

                break;
            case State.Toss:

                break;
            case State.Attack:

                break;
            //--------------------------------------------
            case State.AttackWait:


                break;
            case State.Block:

                break;
        }
    }
    public override void WaitInitOverride() {
        // The server holding the serve right stays where it is; everyone else returns to its
        // default position.
        if (MyManager.ServeRight && MyManager.ServeCharacter == this) {
            return;
        }
        mCharacterTransform.position = Singleton<StageManager>.Instance.playerDefaultPos[mCharacterNo].transform.position;
        // Records the court side: true when local z is positive.
        coatWhichFlag = mCharacterTransform.localPosition.z > 0 ? true : false;
    }

    /// <summary>
    /// Hides the serve button and resets the key counter and second control flag.
    /// </summary>
    protected override void CloseCharacterGUI() {
        ControllerGUI.HideServeButton();
        IsControlplayerFlg2 = false;
        IsControlplayerCnt = 0;
    }


    #region プレイヤーの方向決め
    /// <summary>
    /// Scales x and z by 0.3 times move speed; y passes through. For example speed 5 and key (1, 0,
    /// 0.5) give (1.5, 0, 0.75).
    /// </summary>
    public void InputUpdate(Vector3 key_point) {
        inputDirect = key_point;
        float speed = myData._MoveSpeed;
        key_point.x *= speed * 0.3f;
        key_point.z *= speed * 0.3f;
        MoveDirect(key_point);
    }
    public void InputEnd() {
        inputDirect = Vector3.zero;
    }
    #endregion

    #region キャラクターの方向ベクトルをSelectDirectに変換

    /// <summary>
    /// ベクトルの方向指定
    /// </summary>
    /// <param name="direction"></param>
    public int SelectDirect(Vector3 direction) {

        int state = 0;
        if (direction.y > ZERO_RANGE) {
            state = 1;
        } else if (direction.y < -ZERO_RANGE) {
            state = 7;
        } else {
            state = 4;
        }

        if (direction.x > ZERO_RANGE) {
            state++;
        } else if (direction.x < -ZERO_RANGE) {
            state--;
        }
        return state;
    }

    /// <summary>
    /// Returns an attack column 0 to 2 starting from 1. Infinity rally steers by the far opponent's
    /// x with a 0.06 dead zone. NPC mode returns the first table index exceeded, or 1 if none is.
    /// Otherwise the column follows x with the 0.6 dead zone, so x = 0.7 gives 2.
    /// </summary>
    public int SelectDirect_Swipe_Attack(Vector3 direction) {
        int state = 1;


        if (Singleton<GameManager>.Instance.DebugManager.DebugParam.IsInfinityRallyMode) {
            int index;
            var aiP = mOtherManager.GetFarCharctor(transform.position, out index);
            if (aiP.transform.localPosition.x > 0.06f) {
                state++;
            } else if (aiP.transform.localPosition.x < -0.06f) {
                state--;
            }
            return state;
        }


        if (Singleton<GameManager>.Instance.IsPlayerNpcMode) {
            UnityEngine.Random.InitState(
            System.DateTime.Now.Hour * 60 * 60 * 1000
            + System.DateTime.Now.Minute * 60 * 1000
            + System.DateTime.Now.Second * 1000
            + System.DateTime.Now.Millisecond);
            int attack_directtion = UnityEngine.Random.Range(0, 99);
            for (int i = 0; i < CharacterSingleton<PlayerManager>.Instance.PlayerParam.AttackDirectionPercentage.Length; i++) {
                if (attack_directtion > CharacterSingleton<PlayerManager>.Instance.PlayerParam.AttackDirectionPercentage[i]) {
                    state = i;
                    break;
                }
            }
            return state;

        }

        if (direction.x > ZERO_RANGE_MAX) {
            state++;
        } else if (direction.x < -ZERO_RANGE_MAX) {
            state--;
        }
        return state;
    }


    /// <summary>
    /// NPC mode draws 0 to 7, and a draw equal to the ball's PosNo moves one step: up for multiples
    /// of 3, down otherwise, so 3 becomes 4 and 5 becomes 4. Otherwise the grid uses a 0.6 dead
    /// zone on y and 0.2 on x, so (0.3, 0.7) gives 2.
    /// </summary>
    public int SelectDirect_Swipe(Vector3 direction) {
        int state = 0;

        if (Singleton<GameManager>.Instance.IsPlayerNpcMode) {
            UnityEngine.Random.InitState(
            System.DateTime.Now.Hour * 60 * 60 * 1000
            + System.DateTime.Now.Minute * 60 * 1000
            + System.DateTime.Now.Second * 1000
            + System.DateTime.Now.Millisecond);
            state = UnityEngine.Random.Range(0, 8);
            if (state == Singleton<BallManager>.Instance.PosNo) {
                if (state % 3 == 0) {
                    state++;
                } else {
                    state--;
                }
            }
            return state;
        }
        if (direction.y > ZERO_RANGE_MAX) {
            state = 1;
        } else if (direction.y < -ZERO_RANGE_MAX) {
            state = 7;
        } else {
            state = 4;
        }

        if (direction.x > ZERO_RANGE) {
            state++;
        } else if (direction.x < -ZERO_RANGE) {
            state--;
        }
        return state;
    }

    /// <summary>
    /// Returns 0 to 15: the index of the first threshold above x, capped at the last index checked.
    /// For example x = −0.75 gives 1, x = −1 gives 0 and x = 0.9 gives 15.
    /// </summary>
    public int SelectDirect_Swipe_PlayerServe(Vector3 direction) {
        int state = 0;
        if (direction.y > ZERO_RANGE_MAX) {
            state = 0;
        } else if (direction.y < ZERO_RANGE) {
            state = 0;
        } else {
            state = 0;
        }

        float[] thresholds = new float[] { -0.8f, -0.7f, -0.6f, -0.5f, -0.4f, -0.3f, -0.2f, -0.1f, 0.0f, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.7f };

        int i = 0;
        for (; i < thresholds.Length - 1; i++) {
            if (direction.x < thresholds[i]) {
                break;
            }
        }
        state = state + i;

        return state;
    }


    /// <summary>
    /// Left and right only: 3 for right, 2 for left, 0 inside the 0.2 dead zone.
    /// </summary>
    public int SelectDirect_SwipeLR(Vector3 direction) {
        int state = 0;
        if (direction.x > ZERO_RANGE) {
            state = 3;
        } else if (direction.x < -ZERO_RANGE) {
            state = 2;
        }

        return state;
    }

    #endregion

    /// <summary>
    /// The control player uses the serve mapping of the swiped direction. Otherwise the analog key
    /// picks a 3×3 cell, and a cell equal to PosNo moves one step as in SelectDirect_Swipe.
    /// </summary>
    public override int SelectDirect() {

        if (IsControlplayer) {
            return SelectDirect_Swipe_PlayerServe(controlDirectionStack);
        }

        int state = 0;
        if (mControllerGUI.AnalogKey.Position.y > ZERO_RANGE) {
            state = 1;
        } else if (mControllerGUI.AnalogKey.Position.y < -ZERO_RANGE) {
            state = 7;
        } else {
            state = 4;
        }

        if (mControllerGUI.AnalogKey.Position.x > ZERO_RANGE) {
            state++;
        } else if (mControllerGUI.AnalogKey.Position.x < -ZERO_RANGE) {
            state--;
        }

        if (state == Singleton<BallManager>.Instance.PosNo) {
            if (state % 3 == 0) {
                state++;
            } else {
                state--;
            }
        }

        return state;
    }
    public override SubControllerGUI.COLOR_STATE ServeDecisionColor() {
        return colorStatus;
    }

    /// <summary>
    /// Reads the swipe into controlDirectionStack and reports whether any direction was given.
    /// </summary>
    public override bool ServeDecision() {
        Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController().GetDirection(colorStatus, out controlDirectionStack);
        if (controlDirectionStack == Vector3.zero) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Raises the direction's y to at least 0.2.
    /// </summary>
    public override void AdjustmentServe() {
        if (controlDirectionStack.y < 0.2f) {
            controlDirectionStack.y = 0.2f;
        }

    }

    /// <summary>
    /// Binds the controller GUI to this character again.
    /// </summary>
    public void ChangeController() {
        mControllerGUI.SetPlayer(this);
    }
    /// <summary>
    /// ボタンを押した時
    /// </summary>
    public void PushActionButton() {
        mPushActionFlg = true;
        switch (NowState) {
            case State.Wait:

                break;
            case State.ServeWait:
                //少ししたらスパイク可能になる
                NowState = State.ServeToss;
                mAnimNameFlg = CharacterAnimation.AnimationState.ServeStart;
                mCharacterAnimation.CrossFadeChange(CharacterAnimation.AnimationState.ServeStart);
                Singleton<BallManager>.Instance.ServeStart();

                break;
            case State.ServeToss:
                //サーブトスからのアタック

                break;
            case State.ServeAttack:

                break;
            case State.Receive:
                break;
            case State.Toss:

                break;
            case State.Attack:

                break;
            case State.Block:
                //だめ
                break;
            case State.Jump:
                break;
        }
    }


    /// <summary>
    /// Each assignment, even of the current value, fires ChangeStateTrigger(true).
    /// </summary>
    public override State NowState {
        get {
            return mNowState;
        }
        set {
            mNowState = value;
            ChangeStateTrigger(true);

        }
    }

    public PlayerControllerGUI ControllerGUI {
        get {
            return mControllerGUI;
        }
    }

    public float GreatRate {
        get { return mGreatRate; }
        set { mGreatRate = value; }
    }
    public float GoodRate {
        get { return mGoodRate; }
        set { mGoodRate = value; }
    }
}
