/*
 * Runs the far-court side's characters each frame: it picks a character to chase the ball's
 * landing point during the enemy turn, moves idle characters into place relative to their partner
 * and the ball, and fires queued special shots. Other code raises CurvesAttackFlag or
 * CurvesServeFlag after setting FallPoint and ShotData through the public setters. Update then
 * hands them to BallManager once and clears the flag. The scoring methods update StageManager
 * points and serve rights. ServeChangeCount flips serveNum, and ChangeServeCharacter reads
 * serveNum, so the flip must come first for a new server to be picked.
 */
using UnityEngine;
using CharacterInfo = CharacterInfoExcelData.CharacterInfo;

/// <summary>
/// The static Instance comes from CharacterSingleton and is what the scoring and movement code
/// below reads back through EnemyManager.Instance.
/// </summary>
public class EnemyManager : CharacterSingleton<EnemyManager>
{
    //敵用パラメーターのアセットデータ
    [SerializeField, Header("敵用パラメーターのアセットデータ")]
    EnemySettingParameter m_EnemyParam;

    /// <summary>
    /// This is a z offset added to the net's default z when a grounded idle character is sent back
    /// to its home depth.
    /// </summary>
    public float DefaultZPos
    {
        get { return m_EnemyParam.DefaultZPos; }
    }

    public EnemySettingParameter EnemyParam
    {
        get { return m_EnemyParam; }
    }

    //ボールを投げた人数
    int serveNum = 0;

    //曲打ち待機中
    bool mCurvesAttackFlag = false;
    /// <summary>
    /// This is a one-shot request: while true, the next Update launches an attack built from
    /// ShotData and FallPoint and then clears the flag.
    /// </summary>
    public bool CurvesAttackFlag
    {
        set { mCurvesAttackFlag = value; }
        get { return mCurvesAttackFlag; }
    }

    //曲ぐるみ
    bool mCurvesServeFlag = false;
    /// <summary>
    /// This is a one-shot request like CurvesAttackFlag, but Update turns it into a serve.
    /// </summary>
    public bool CurvesServeFlag
    {
        set { mCurvesServeFlag = value; }
        get { return mCurvesServeFlag; }
    }

    //落下位置
    Vector3 mFallPoint;
    /// <summary>
    /// This target point is passed to both queued shots, and is separate from BallManager's
    /// FallPoint transform that the chase and positioning code read.
    /// </summary>
    public Vector3 FallPoint
    {
        set { mFallPoint = value; }
        get { return mFallPoint; }
    }

    //キャラクター情報
    CharacterInfo mShotData;
    /// <summary>
    /// It is passed by ref to BallManager, so that call can replace the stored value.
    /// </summary>
    public CharacterInfo ShotData
    {
        set { mShotData = value; }
        get { return mShotData; }
    }

    /// <summary>
    /// 構築後の処理
    /// </summary>
    void Start()
    {
        // Court 1 is also the court that Update checks the landing point against before choosing a
        // chaser.
        mNowCourt = 1;      //敵は奥コート
        mServeRight = false;
        // InitCharacterPos returns early during the Enemy or NULL turn, so positions are only set
        // here if another turn is already active.
        InitCharacterPos();  //ポジション初期化
        serveNum = 0;
    }

    /// <summary>
    /// 敵プレイヤーのアップデート
    /// </summary>
    void Update()
    {
        // Repositioning runs before the chase logic every frame.
        CoatMoveChange();

        // A chaser is chosen only when none is held, it is the enemy turn, and the landing point
        // lies inside court 1.
        if (mChaseCharactor == null && Singleton<StageManager>.Instance.NowTurn == StageManager.Turn.Enemy)
        {// サーブボールをロックしている時以外
            if (Singleton<StageManager>.Instance.IsInCourt(Singleton<BallManager>.Instance.FallPoint.position, mNowCourt))
            {
                int tNearNo = 0;
                mChaseCharactor = GetNearCharctor(Singleton<BallManager>.Instance.FallPoint.position, out tNearNo);
            }
        }
        else if (mChaseCharactor != null && Singleton<StageManager>.Instance.NowTurn == StageManager.Turn.Enemy && (!Singleton<BallManager>.Instance.ServeWaitFlag))
        {
            // A held chaser follows the ball only while no serve is waiting.
            mChaseCharactor.ChaseBall();
        }
        else
        {
            // This branch is reached when it isn't the enemy turn or a serve is waiting; the
            // chaser's target is then reset to zero.
            if (mChaseCharactor)
            {
                mChaseCharactor.ChasePoint = Vector3.zero;
            }
        }

        // 曲打ち
        if (mCurvesAttackFlag)
        {
            // The aim always comes from character 0's SelectDirect_Attack, whichever character
            // holds the ball.
            Singleton<BallManager>.Instance.AddAttack_Second(
                ref mShotData,
                this,
                Vector3.zero,
                mFallPoint,
                characterObj[0].SelectDirect_Attack());

            // Clearing the flag at once makes each request fire exactly one shot.
            mCurvesAttackFlag = false;
        }

        // 曲ぐるみ
        if (mCurvesServeFlag)
        {
            // This also aims with character 0, through SelectDirect(0, 5).
            Singleton<BallManager>.Instance.AddServe_Second(
                ref mShotData,
                Vector3.zero,
                mFallPoint,
                characterObj[0].SelectDirect(0, 5),
                1);

            mCurvesServeFlag = false;
        }
    }

    /// <summary>
    /// サーブ開始
    /// </summary>
    public void StartServe()
    {
        // サーブコルーチンの開始
        mServeCharacter.StartCoroutine("ServeUpdate");
    }

    /// <summary>
    /// サーブプレイヤーの変更
    /// </summary>
    public override void ChangeServeCharacter()
    {
        // serveNum only ever alternates between 0 and 1 through ServeChangeCount, so this picks
        // one of the first two characters.
        mServeCharacter = GetCharacter(serveNum);
    }

    /// <summary>
    /// 敵の横移動位置変わる
    /// </summary>
    public override void CoatMoveChange()
    {
        //選択画面中、更新しない
        if (Singleton<StageManager>.Instance.NowTurn == StageManager.Turn.NULL)
        {
            return;
        }

        // No character is moved until BallManager reports ServeFlg2.
        if (!Singleton<BallManager>.Instance.ServeFlg2)
        {
            return;
        }

        //プレイヤーがどっち側にいるか
        float UpPointZ = court.position.z + (court.localScale.z / 2) / 2;
        // With the line above, these are the centres of each half of the court, at position ±
        // scale/4. For example, a court at z=10 with scale z=8 gives Up=12 and Down=8. The zone
        // tests below use the same ±2, so the Up zone is 10..14 and Down is 6..10, and a partner
        // at exactly 10 counts as Up.
        float DownPointZ = court.position.z - (court.localScale.z / 2) / 2;
        float RightPointX = court.position.x + (court.localScale.x / 2) / 2;
        float LeftPointX = court.position.x - (court.localScale.x / 2) / 2;

        //ボールをブロックしようとしているキャラクター
        short tChooseFlg = -1;
        // Only player characters 0 and 1 are checked. If either is in AttackWait, the enemy nearer
        // the fall point becomes the blocker, and a tie goes to character 0. The distances don't
        // depend on i, so both passes give the same answer.
        for (short i = 0; i < 2; i++)
        {
            if (PlayerManager.Instance.GetCharacter(i).NowState == CharacterBase.State.AttackWait)
            {
                float tDis1 = (characterObj[0].transform.position - Singleton<BallManager>.Instance.FallPoint.position).sqrMagnitude;
                float tDis2 = (characterObj[1].transform.position - Singleton<BallManager>.Instance.FallPoint.position).sqrMagnitude;

                if (tDis1 > tDis2)
                {
                    tChooseFlg = 1;
                }
                else
                {
                    tChooseFlg = 0;
                }
            }
        }

        //待機状態になってい移動させる
        for (int i = 0; i < characterObj.Length; i++)
        {
            // During the enemy turn, only characters in Wait or NormalWait are moved, and none are
            // moved while BallTouchCount is 0; outside that turn every character is moved.
            if (Singleton<StageManager>.Instance.NowTurn == StageManager.Turn.Enemy)
            {
                if (EnemyManager.Instance.GetCharacter(i).NowState != CharacterBase.State.Wait
                    && EnemyManager.Instance.GetCharacter(i).NowState != CharacterBase.State.NormalWait)
                {
                    continue;
                }
                else if (EnemyManager.Instance.GetCharacter(i).NowState != CharacterBase.State.Receive
                    && EnemyManager.Instance.BallTouchCount == 0)
                {
                    continue;
                }
            }

            // The move starts from the current position, so any axis not set below stays where it
            // is.
            autoCourtChangePos = characterObj[i].transform.position;

            //キャラクターサイズ
            float tPlayerSize = court.localScale.z / 2 / 2;

            // tChooseFlg stays -1 when no player is in AttackWait, so no character blocks; a
            // blocker only shifts x to the fall point plus BlockOffset.
            if (tChooseFlg == i)
            {
                autoCourtChangePos.x = Singleton<BallManager>.Instance.FallPoint.position.x + characterObj[i].BlockOffset;

                characterObj[i].MovePointPos(autoCourtChangePos);
            }
            else
            {
                //プレイヤー参照用
                Enemy tAntithesisPlayer = GetAntithesisPlayer(i);

                //プレイヤーサイズ
                if (tAntithesisPlayer.transform.position.z < autoCourtChangePos.z
                    && characterObj[i].CheckAnimation())
                {
                    //奥に来るよう位置を設定
                    if (UpPointZ + court.localScale.z / 2 / 2 >= tAntithesisPlayer.transform.position.z &&
                       UpPointZ - court.localScale.z / 2 / 2 <= tAntithesisPlayer.transform.position.z)
                    {
                        // This runs only when the partner is nearer the net side in z: a partner
                        // in the Up zone sends this character Down, and the reverse. A partner in
                        // neither zone leaves z unchanged; with the numbers above, a partner at
                        // z=13 sends this one to 8.
                        autoCourtChangePos.z = DownPointZ;
                    }
                    else if (DownPointZ + court.localScale.z / 2 / 2 >= tAntithesisPlayer.transform.position.z &&
                      DownPointZ - court.localScale.z / 2 / 2 <= tAntithesisPlayer.transform.position.z)
                    {
                        autoCourtChangePos.z = UpPointZ;
                    }

                    //ポジションフラグが前なら横は移動しません
                    if (EnemyManager.Instance.GetCharacter(i).PosisionFlg == 0)
                    {
                        // With PosisionFlg 0 the character is centred in x; any other value
                        // mirrors the partner across Right and Left, as below.
                        autoCourtChangePos.x = court.position.x;
                    }
                    else
                    {//ポジションフラグが後なら列の横に移動します
                        if (RightPointX + court.localScale.x / 2 / 2 >= tAntithesisPlayer.transform.position.x &&
                          RightPointX - court.localScale.x / 2 / 2 <= tAntithesisPlayer.transform.position.x)
                        {
                            autoCourtChangePos.x = LeftPointX;
                        }
                        else if (LeftPointX + court.localScale.x / 2 / 2 >= tAntithesisPlayer.transform.position.x &&
                          LeftPointX - court.localScale.x / 2 / 2 <= tAntithesisPlayer.transform.position.x)
                        {
                            autoCourtChangePos.x = RightPointX;
                        }
                    }

                    // This uses MovePointPos, whereas InitCharacterPos writes transform.position
                    // directly.
                    characterObj[i].MovePointPos(autoCourtChangePos);
                }
                else if (characterObj[i].CheckAnimation())
                {
                    // Only a character at or below y=0.1 is sent back to the net's z plus
                    // DefaultZPos, keeping its x.
                    if (characterObj[i].transform.position.y <= 0.1f)
                    {
                        autoCourtChangePos.z = StageManager.Instance.netDefaultpos.transform.position.z + DefaultZPos;

                        characterObj[i].MovePointPos(autoCourtChangePos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places characters at once using the same zone rules as CoatMoveChange, but with no blocker
    /// and no PosisionFlg check, so x is always mirrored. Every character then gets its move speed
    /// reset and is turned to face the other court.
    /// </summary>
    public override void InitCharacterPos()
    {
        //初期配置
        if (Singleton<StageManager>.Instance.NowTurn == StageManager.Turn.Enemy
            || Singleton<StageManager>.Instance.NowTurn == StageManager.Turn.NULL)
        {
            return;
        }

        //プレイヤーがどっち側にいるか
        float UpPointZ = court.position.z + (court.localScale.z / 2) / 2;
        float DownPointZ = court.position.z - (court.localScale.z / 2) / 2;
        float RightPointX = court.position.x + (court.localScale.x / 2) / 2;
        float LeftPointX = court.position.x - (court.localScale.x / 2) / 2;


        for (int i = 0; i < characterObj.Length; i++)
        {
            autoCourtChangePos = characterObj[i].transform.position;

            //キャラクターサイズ
            float tPlayerSize = court.localScale.z / 2 / 2;

            //プレイヤー参照用
            Enemy tAntithesisPlayer = GetAntithesisPlayer(i);

            //プレイヤーサイズ
            if (tAntithesisPlayer.transform.position.z < autoCourtChangePos.z
                && characterObj[i].CheckAnimation())
            {
                //奥に来るよう位置を設定
                if (UpPointZ + court.localScale.z / 2 / 2 >= tAntithesisPlayer.transform.position.z &&
                   UpPointZ - court.localScale.z / 2 / 2 <= tAntithesisPlayer.transform.position.z)
                {
                    autoCourtChangePos.z = DownPointZ;
                }
                else if (DownPointZ + court.localScale.z / 2 / 2 >= tAntithesisPlayer.transform.position.z &&
                  DownPointZ - court.localScale.z / 2 / 2 <= tAntithesisPlayer.transform.position.z)
                {
                    autoCourtChangePos.z = UpPointZ;
                }

                if (RightPointX + court.localScale.x / 2 / 2 >= tAntithesisPlayer.transform.position.x &&
                  RightPointX - court.localScale.x / 2 / 2 <= tAntithesisPlayer.transform.position.x)
                {
                    autoCourtChangePos.x = LeftPointX;
                }
                else if (LeftPointX + court.localScale.x / 2 / 2 >= tAntithesisPlayer.transform.position.x &&
                  LeftPointX - court.localScale.x / 2 / 2 <= tAntithesisPlayer.transform.position.x)
                {
                    autoCourtChangePos.x = RightPointX;
                }

                // The position is set directly, with no movement over time.
                characterObj[i].transform.position = autoCourtChangePos;
            }
            else if (characterObj[i].CheckAnimation())
            {
                if (characterObj[i].transform.position.y <= 0.1f)
                {
                    autoCourtChangePos.z = Singleton<StageManager>.Instance.netDefaultpos.transform.position.z + DefaultZPos;

                    characterObj[i].transform.position = autoCourtChangePos;
                }
            }

            // This runs for every character, including those left where they were.
            characterObj[i].InitMoveSpeed();

            characterObj[i].OtherLookCourt();
        }
    }

    /// <summary>
    /// エネミーマネージャーから、プレイヤーマネージャーにポイントを加算
    /// </summary>
    public override void GetMyPoint()
    {
        //スコアを入れた側のポイント加算
        Singleton<StageManager>.Instance.AddEnemyPoint();

        // The serve changes hands only if this side didn't already hold it: serveNum flips and
        // ServeCounter goes up.
        if (!EnemyManager.Instance.ServeRight)
        {
            ServeChangeCount();
            Singleton<StageManager>.Instance.ServeCounter++;
        }

        PlayerManager.Instance.ServeRight = false;
        EnemyManager.Instance.ServeRight = true;
    }

    /// <summary>
    /// プレイヤーマネージャーから、エネミーマネージャーにポイントを加算
    /// </summary>
    public override void GetOtherPoint()
    {
        //スコアを入れられた側のポイント加算
        Singleton<StageManager>.Instance.AddPlayerPoint();

        // On the player side, a lost serve is handed over through ChangeLookCharacter instead of
        // serveNum.
        if (!PlayerManager.Instance.ServeRight)
        {
            PlayerManager.Instance.ChangeLookCharacter();
            Singleton<StageManager>.Instance.ServeCounter++;
        }

        PlayerManager.Instance.ServeRight = true;
        EnemyManager.Instance.ServeRight = false;
    }

    public Enemy GetAntithesisPlayer(int num)
    {
        // The partner is the mirrored index, so with two characters 0 pairs with 1. The uint cast
        // turns a negative value into a huge one: num=2 gives -1, which becomes 4294967295 and
        // falls back to character 0.
        uint tPartnerNo = (uint)(characterObj.Length - 1 - num);

        if (tPartnerNo >= characterObj.Length)
        {
            // The (Enemy) cast throws InvalidCastException if the element isn't an Enemy.
            return (Enemy)characterObj[0];
        }
        else
        {
            return (Enemy)characterObj[tPartnerNo];
        }
    }

    /// <summary>
    /// ゲーム中のサーブプレイヤーを変更
    /// </summary>
    public void ServeChangeCount()
    {
        if (isInitFlag)
        {
            // This toggles only once isInitFlag is set: 0 becomes 1, and any other value becomes
            // 0.
            serveNum = serveNum == 0 ? 1 : 0;
        }
    }

    void OnGUI()
    {
        // Drawing happens only in debug mode.
        if (!Singleton<GameManager>.Instance.DebugManager.DebugParam.IsDebugMode)
        {
            return;
        }

        // キャラクターアニメーション状態表示
        Singleton<GameManager>.Instance.DebugManager.AnimationStateDisplay(2, characterObj[0].name, characterObj[0].GetAnimation);
        // Rows 2 and 3 show the first two characters' animation states, so at least two characters
        // must exist.
        Singleton<GameManager>.Instance.DebugManager.AnimationStateDisplay(3, characterObj[1].name, characterObj[1].GetAnimation);
    }
}
