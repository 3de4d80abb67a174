/*
 * Coordinates the player's two characters in a rally. Start gives the first one control, places
 * both with InitCharacterPos and binds the serve marker to it. Each frame, Update repositions them
 * through CoatMoveChange. On the player's turn it also, once per pending receive, puts receivers
 * into Receive state and drops all control, then has the chase character chase the ball, and may
 * hide the block icon. Receive flags are raised by ChangeReceiveCharacter or
 * OutAreaFarReceiveCharacter and cleared by ClearReceiveCharacter. The scoring overrides add
 * points and move serve rights between this manager and EnemyManager.
 */
using UnityEngine;

public class PlayerManager : CharacterSingleton<PlayerManager > {

    /// <summary>
    /// Supplies OtherTurn_ForwardPosZ, which is added to the forward line whenever a character is
    /// sent forward outside the player's turn.
    /// </summary>
    [SerializeField][Header("プレイヤー用パラメーターのアセットデータ")]
    PlayerSettingParameter m_PlayerParam;

    // ターゲットポイントの親オブジェクト
    [SerializeField]
    GameObject controlMark;

    [SerializeField]
    PlayerCamera mainCamera;

    [SerializeField]
    public Transform mainCameraPosition;

    /// <summary>
    /// Its serveNow value, cast to int, picks the serving character; Start and ChangeLookCharacter
    /// rebind it, and ControlPoint exposes its GameObject.
    /// </summary>
    [SerializeField]
    ControllerPoint controllerPoint ;

    /// <summary>
    /// Index read by ControlPlayer; only ChangeControlPlayer() changes it, by swapping it with
    /// mAutoMovePlayerNo, so the two stay 0 and 1 in some order.
    /// </summary>
    int mControlPlayerNo;

    int mAutoMovePlayerNo = 1;

    /// <summary>
    /// True from when a receiver is chosen until ClearReceiveCharacter runs; FreeMoveCortChange
    /// does nothing while it is false.
    /// </summary>
    bool mReceiveFlag;

    /// <summary>
    /// One-shot companion of mReceiveFlag: Update consumes it to switch receivers to Receive state
    /// once, then clears it.
    /// </summary>
    bool mReceiveInitFlag;

    private Player mShotPlayer;

    /// <summary>
    /// The control flag is set before InitCharacterPos runs; the marker is then bound to the first
    /// character and hidden until ChangeReceiveCharacter shows it.
    /// </summary>
    void Start() {

        mNowCourt = 0;
        mServeRight = true;
        
        // 最初はコントロールを取る
        characterObj[0].GetComponent<Player>().IsControlplayer = true;

        InitCharacterPos();

        // これでサーブの対象が決まってるので、ここでフラグを付けて更新できるようにしておく
        controllerPoint.SetUpdatePosition(
                ControllerPoint.SERVE_NOW.CHARA_1 ,
                characterObj[0].transform);


        controllerPoint.gameObject.SetActive(false);

    }

    void Update()
    {
        CoatMoveChange();

        // サーブ時は飛んできた場所によって動く
        if( StageManager.Instance.NowTurn == StageManager.Turn.Player ){
            // Only with no chase character; the inner test then also requires a pending receive
            // that has not yet been handled.
            if( (mChaseCharactor == null ) && 
                 !( StageManager.Instance.IsInCourt( BallManager.Instance.FallPoint.position , mNowCourt ) && mReceiveFlag == false )){
                if( mReceiveFlag && mReceiveInitFlag ) {

                    // ターゲットマークの状態変更
                    for( int i=0; i < characterObj.Length ; i++ ){
                        if( characterObj[i].ReceiveActive == true ){
                            characterObj[i].NowState = CharacterBase.State.Receive ;
                        }
                    }
                    
                    for( int i=0; i < characterObj.Length ; i++ ){

                        characterObj[i].IsControlplayer     = false ;

                    }
                    // Cleared so these changes happen once per receive; mReceiveFlag stays set.
                    mReceiveInitFlag = false ;
                }
            }
        }

        // 追跡対象がいれば追跡行動をとる
        if( (mChaseCharactor != null) && StageManager.Instance.NowTurn == StageManager.Turn.Player ){
            // Called each frame while a chase character exists on the player's turn.
            mChaseCharactor.ChaseBall();
        }

        ChangeSecondIcon();
    }

    // 自分がポイント取った処理
    public override void GetMyPoint(  ){

        // Serve passes to the player only if it did not already hold it: ChangeLookCharacter flips
        // which character is serve-entitled, and ServeCounter counts the change.
        StageManager.Instance.AddPlayerPoint();

        // サーブ権の切り替え判定
        // ポイントを取ったプレイヤーが自分じゃなければ変えとく
        if ( 
            PlayerManager.Instance.ServeRight == false
        ) {

            // 自分がポイントを取ってなおかつ、サーブ権がAIの場合に変更する
            ChangeLookCharacter ();

            // サーブの有利不利をカウントする
            StageManager.Instance.ServeCounter++;

        }

        // Set unconditionally, so after any player point the player serves and the enemy does not.
        PlayerManager.Instance.ServeRight = true;
        EnemyManager.Instance.ServeRight = false;

    }

    // 相手がポイント取った処理
    public override void GetOtherPoint(  ){
        
        // Mirror of GetMyPoint: if the enemy did not hold serve, EnemyManager.ServeChangeCount
        // runs and ServeCounter counts the change; afterwards the enemy always holds serve.
        StageManager.Instance.AddEnemyPoint();

        // サーブ権の切り替え判定
        // ポイントを取ったプレイヤーが相手じゃなければ変えとく
        if ( 
            EnemyManager.Instance.ServeRight == false
        ) {

            // 自分がポイントを取ってなおかつ、サーブ権が相手の場合に変更する
            EnemyManager.Instance.ServeChangeCount(  );

            // サーブの有利不利をカウントする
            StageManager.Instance.ServeCounter++;

        }

        PlayerManager.Instance.ServeRight = false;
        EnemyManager.Instance.ServeRight = true;

    }


    // サーブを変更する先のキャラクターを指定する
    public override void ChangeServeCharacter( ) {

        // いったん全部外す
        for( int i=0; i < characterObj.Length ; i++ ){
            // Entitlement is cleared first so that only the character picked below holds it
            // afterwards.
            characterObj[i].IsServeEntitled = false;
        }

        // これでサーブの対象が決まってるので、ここでフラグを付けて更新できるようにしておく
        // サーブflgを更新
        mServeCharacter = GetCharacter( (int)controllerPoint.serveNow ) ;
        // The marker's serveNow value is used directly as the character index, so the marker
        // decides who serves.
        mServeCharacter.IsServeEntitled = true;

    }

    // ラリー時のコート移動処理
    bool FreeMoveCortChange(  ){

        // サーブは除く
        if( mReceiveFlag == false ){
            // Only during a receive; otherwise CoatMoveChange's per-character rules place the
            // characters.
            return false;
        }

        // Forward and back lines lie a quarter of the court's z scale either side of its centre:
        // centre 0 and scale 8 give 2 and -2.
        float nowPosZ = court.position.z + court.localScale.z/2f / 2f; // フォーワード位置
        float nowPosBackZ = court.position.z - court.localScale.z/2f / 2f; // バック位置

        // まず, ボールの位置によって判定
        CharacterBase control = null;
        CharacterBase notcontrol = null;

        // コントロールフラグのついて無いプレイヤーを探す
        for( int i=0; i < characterObj.Length ; i++ ){
            // If both or neither character holds the control flag, one of these stays null and the
            // method gives up.
            if( characterObj[i].IsControlplayer == true ){
                control = characterObj[i];
            }
            else {
                notcontrol = characterObj[i];
            }
        }

        // もし, 検出できなかったらreturn;
        if( !control || !notcontrol ) {
            return false;
        }

        // The partner keeps its current y and, unless changed below, its z; its x is mirrored
        // about the court centre, so centre 0 and a controlled x of 1.5 give -1.5.
        Vector3 newP = notcontrol.transform.position;

        Player p = (Player)control;

        // 上のコートにいる場合、移動しない
        if( ( nowPosZ +  court.localScale.z/2f / 2f >= p.transform.position.z ) && 
            ( nowPosZ -  court.localScale.z/2f / 2f <= p.transform.position.z ) 
        ) {
        }
        // TOPコートに入ってしまった通知が出た場合
        else if( nowPosBackZ + court.localScale.x/2f / 2f >= p.transform.position.z ) {
        
            // 相手コート == BACKコートにInしている場合
            if( ( nowPosBackZ -  court.localScale.z/2f / 2f <= p.transform.position.z ) ) {
                // Controlled player in the back band: the partner takes the forward line, plus
                // OtherTurn_ForwardPosZ outside the player's turn; the forward band changes
                // nothing.
                newP.z = ( StageManager.Instance.NowTurn == StageManager.Turn.Player ) ? nowPosZ : (nowPosZ + m_PlayerParam.OtherTurn_ForwardPosZ); 
            }
        }


        // x座標はコントローラーの反転で判定
        newP.x = court.position.x * 2f - control.transform.position.x ;

        // 移動先を登録
        notcontrol.MovePointPos( newP );

        // True makes CoatMoveChange skip its per-character repositioning this frame.
        return true;

    }

    // コート自動移動処理
    public override void CoatMoveChange(  ){

        // 毎回チェック対象を作成しておく
        float nowPosZ = court.position.z + court.localScale.z/2f / 2f; // フォーワード位置
        float nowPosBackZ = court.position.z - court.localScale.z/2f / 2f; // バック位置
        // Left and right columns lie a quarter of the court's x scale either side of centre:
        // centre 0 and scale 6 give -1.5 and 1.5.
        float nowPosR   = court.position.x  + court.localScale.x/2f/ 2f; // 右コートの位置
        float nowPosL   = court.position.x  - court.localScale.x/2f / 2f; // 左コートの位置
        // -1 means no blocker this frame.
        int blockerIndex = -1;

        // If either of the enemy's first two characters is waiting to attack, the player character
        // nearer the fall point blocks, with ties going to index 0.
        for( int i = 0; i < 2 ; i++ ){

            if ( 
                CharacterSingleton<EnemyManager>.Instance.GetCharacter( i ).NowState == CharacterBase.State.AttackWait
            ) {

                float firstSqrDistance = ( characterObj[ 0 ].transform.position - BallManager.Instance.FallPoint.position ).sqrMagnitude;
                float secondSqrDistance = ( characterObj[ 1 ].transform.position - BallManager.Instance.FallPoint.position ).sqrMagnitude;
                
                if ( firstSqrDistance > secondSqrDistance )
                {
                    blockerIndex = 1;
                }
                else {
                    blockerIndex = 0;
                }
            }

        }

        // 相手が攻撃待ちの場合、落下点に近いキャラをブロック位置へ移動させる
        for( int i = 0; i < characterObj.Length ; i++ ){
            if( blockerIndex == i ) {
                // Only x follows the fall point, offset by BlockOffset; y and z keep
                // autoCourtChangePos's last value, and the return skips every other move this
                // frame.
                autoCourtChangePos.x = BallManager.Instance.FallPoint.position.x + characterObj[i].BlockOffset;
                characterObj[i].MovePointPos( autoCourtChangePos );
                return;
            }
        }

        // 相手ターンでボールが奥にある場合、サーブ順のプレイヤーの追従先を変更
        if ( StageManager.Instance.NowTurn == StageManager.Turn.Enemy )
        {
            // Only while the ball's z is above 5 on the enemy's turn.
            if ( BallManager.Instance.transform.position.z > 5.0f ) {

                Player bPlayer = PlayerManager.Instance.ServePlayer2;
                // Without IsControlplayerFlg2, the serve-order player chases the back line at its
                // own x; with it, its chase point is reset to zero.
                if ( !bPlayer.IsControlplayerFlg2 )
                {

                    Vector3 move = bPlayer.transform.position;
                    move.z = nowPosBackZ;
                    bPlayer.ChasePoint = move;

                }
                else {
                    bPlayer.ChasePoint = Vector3.zero;
                }


            }
        }

        // 自由に移動する
        if( FreeMoveCortChange() ){
            return;
        }

        for( int i = 0; i < characterObj.Length ; i++ ){

            if( blockerIndex == i ) {
                continue;
            }

            // The target starts at the current position, so any axis not set below stays where it
            // is.
            autoCourtChangePos = characterObj[i].transform.position;

            // 取り合えずアニメーションを分けておくか・・・
            if( characterObj[i].CheckAnimation() ) {

                // ココ固有の移動は無しに
                if ( 
                    characterObj[ i ] != ChaseCharactor && 
                    // 奥の人がレシーブしてる時は移動しない
                    ( ( characterObj[ i ].transform.position.y <= 0.1f ) && characterObj[i].ReceiveActive == false ) &&
                    ( characterObj[ i ].NowState != CharacterBase.State.ServeWait && characterObj[ i ].NowState != CharacterBase.State.ServeToss )
                ){

                    // Reached only for a grounded (y at most 0.1), non-receiving character that is
                    // not chasing or serving; p is its partner.
                    Player p = GetAntithesisPlayer(i);

                    // 上だったらなんもしない
                    if( ( nowPosZ +  court.localScale.z/2f / 2f >= p.transform.position.z ) && 
                        ( nowPosZ -  court.localScale.z/2f / 2f <= p.transform.position.z ) 
                    ) {
                    }
                    // 相手コートがTOP側だった場合
                    else if( nowPosBackZ + court.localScale.z/2f / 2f >= p.transform.position.z ) {

                        // 自コートがBACK側だった場合
                        if( ( nowPosBackZ -  court.localScale.z/2f / 2f <= p.transform.position.z ) ) {
                            // Partner in the back band: this character takes the forward line,
                            // plus OtherTurn_ForwardPosZ outside the player's turn.
                            autoCourtChangePos.z = ( StageManager.Instance.NowTurn == StageManager.Turn.Player ) ? nowPosZ : (nowPosZ + m_PlayerParam.OtherTurn_ForwardPosZ) ; 
                        }
                    }


                    // 相手プレイヤーがぶつかったら、自分のホームポジションに突っ込む 
                    // この時カメラに映っているコートかそうじゃないかの判定を行う
                    // 右コートにいて、Leftの相手がいる場合は、左コートがFrontになる
                    if( ( nowPosR  + court.localScale.x/2f / 2f >= p.transform.position.x ) && 
                        ( nowPosR -  court.localScale.x/2f / 2f <= p.transform.position.x ) 
                    ) {
                        // A partner in the right column sends this one left, and vice versa:
                        // centre 0 and scale 6 make the right column x 0 to 3, so a partner at 2
                        // sends this one to -1.5.
                        autoCourtChangePos.x = nowPosL ;
                    }
                    // 右コートにいて、Leftの相手がいる場合は、左コートがFrontになる
                    else if( ( nowPosL  + court.localScale.x/2f / 2f >= p.transform.position.x ) && 
                            ( nowPosL -  court.localScale.x/2f / 2f <= p.transform.position.x ) 
                    ) {
                        autoCourtChangePos.x = nowPosR ;
                    }


                    // 座標を更新する
                    characterObj[i].MovePointPos( autoCourtChangePos );

                }

            }
        }
    }

    // サーブ始めるひとにボールとかを移動させる
    // サーブ時は自分たちのコートの手前に移動させる
    public override void InitCharacterPos(  ) {

        // 敵 / 自分のフォーワード / バックの位置
        float nowPosZ = court.position.z + court.localScale.z/2f / 2f; // フォーワード位置
        float nowPosBackZ = court.position.z - court.localScale.z/2f / 2f; // バック位置

        // In training mode both columns are then replaced by the centre x, so both characters line
        // up on it.
        float nowPosR   = court.position.x  + court.localScale.x/2f / 2f; // 右コートの位置
        float nowPosL   = court.position.x  - court.localScale.x/2f / 2f; // 左コートの位置

        // 練習モードの時.
        // とりあえずはサーブ位置に持ってくる
    if( GameManager.Instance.TrainingNum != TrainingNumType.TrainingOff ) {

        // 右端がサーブ待ちの場合、絶対左ではない
        nowPosL = court.position.x;

        // 左端がサーブ待ちの場合、絶対右ではない
        nowPosR = court.position.x;

    }

        // Becomes ServeWait if any character is waiting to serve; this decides below whether a
        // receiver is picked.
        CharacterBase.State serveWait = CharacterBase.State.Wait;
        for( int i = 0; i < characterObj.Length ; i++ ){

            // 初期化はブルブルしないように取り敢えずこの位置
            autoCourtChangePos = characterObj[i].transform.position;

            // サーブ待ちフラグ
            serveWait = (characterObj[i].NowState == CharacterBase.State.ServeWait) ? characterObj[i].NowState : serveWait ;

            // ユーザーから動かされてるキャラは除く
            if ( 
                characterObj[ i ] != ChaseCharactor &&
                characterObj[i].NowState != CharacterBase.State.ServeToss
            ){

                // Reached for every character except the chase character and one mid-toss; p is
                // its partner.
                Player p = GetAntithesisPlayer(i);

                if (
                    i == 0
                ) {
                    autoCourtChangePos.x = nowPosL;
                }
                else if ( 
                          i == 1
                ) {
                    autoCourtChangePos.x = nowPosR;
                }

                // サーブ待ち状態じゃなかったら、
                // 相手側の手前に移動するように処理をする
                if (
                    characterObj[i].NowState != CharacterBase.State.ServeWait
                ){
                    
                    // TOP方向を見ているキャラの場合・
                    if( ( nowPosZ +  court.localScale.z/2f / 2f >= p.transform.position.z ) && 
                        ( nowPosZ -  court.localScale.z/2f / 2f <= p.transform.position.z ) 
                    ) {
                        
                        // 政権を持ってて、サーブ待ちの場合はスルー
                        // じゃなかった場合は、フォーワードポジション
                        autoCourtChangePos.z = nowPosBackZ;
                    }
                    // 相手コートがBACKだった場合
                    else if( nowPosBackZ + court.localScale.x/2f / 2f >= p.transform.position.z ) {
                        // A partner in the forward band sends this one to the back line; a partner
                        // in the back band sends it to the forward line, plus
                        // OtherTurn_ForwardPosZ outside the player's turn.
                        if( ( nowPosBackZ -  court.localScale.z/2f / 2f <= p.transform.position.z ) ) {

                            autoCourtChangePos.z = ( StageManager.Instance.NowTurn == StageManager.Turn.Player ) ? nowPosZ : (nowPosZ + m_PlayerParam.OtherTurn_ForwardPosZ) ; 
                        }
                    }

                    // サーブ条件で切り替える
                    if( characterObj[ i ].IsServeEntitled ) {
                        // Serve entitlement overrides both: the server always stands on the back
                        // line.
                        autoCourtChangePos.z = nowPosBackZ;
                    }

                }

                // Written straight to the transform instead of being handed to MovePointPos.
                characterObj[ i ].transform.position = autoCourtChangePos;

            }

            characterObj[ i ].InitMoveSpeed();
            characterObj[ i ].OtherLookCourt();
            // Resetting the partner still covers both characters, since with two characters each
            // is the other's partner once.
            GetAntithesisPlayer(i).ControllerGUI.HideAnalogKeyButton();
            GetAntithesisPlayer(i).IsControlplayerFlg  = false ;
            GetAntithesisPlayer(i).IsControlplayerFlg2 = false ;
            GetAntithesisPlayer(i).IsControlplayerCnt  = 0 ;


        }

        // プレイヤー初期化
        mShotPlayer = null;

        // レシーブ中のキャラはいない・・
        ClearReceiveCharacter(  );

        // サーブ置きの状態ではない場合
        if( serveWait != CharacterBase.State.ServeWait ) {

            // Outside a serve wait, the serve-entitled character becomes the receiver; the clear
            // just above leaves it the only one.
            ChangeReceiveCharacter( );
            for( int i = 0; i < characterObj.Length ; i++ ){
                if( characterObj[ i ].ReceiveActive ) {
                    characterObj[ i ].pCharacterAnimation.SetInitWaitAnimationInfo();
                }
            }

        }

        // 把握レバーの初期化
        InGameGUIManager.Instance.MainGUI.GetSubController().AllInitGoodMeter(  );

    }

    /// <summary>
    /// The block icon stays if a character is the chase character after the first touch, or, after
    /// two or more enemy touches in the enemy's turn, stands within 2 horizontal units of the fall
    /// point.
    /// </summary>
    private void ChangeSecondIcon(){

        // サーブ中、または、プレイヤーチェンジがない場合は処理しない
        for( int i = 0; i < characterObj.Length ; i++ ){

            Player player = (Player)characterObj[ i ];

            if ( BallTouchCount == 1 && ChaseCharactor == ( player )
            ) {
                return;
            }

            if (
                StageManager.Instance.NowTurn == StageManager.Turn.Enemy &&
                EnemyManager.Instance.BallTouchCount >= 2
            ) {

                // ターゲットマーク
                Vector3 ballPos = BallManager.Instance.FallPoint.position;
                // Heights are zeroed so only horizontal distance counts.
                ballPos.y = 0;

                Vector3 playerPos = player.transform.position;
                playerPos.y = 0;

                if ( Vector3.Distance( ballPos, playerPos ) < 2 ) {
                    return;
                }

            }

        }

        // 予測ライン削除
        InGameGUIManager.Instance.GeneralGUI.BlockIconActive( false );

    }

    // サーブ権持ってる時の特別処理
    protected override void ServeInit(){

    }

    // 中心から遠いほうのキャラクターをレシーブ対象にする
    public void OutAreaFarReceiveCharacter(  ) {

        // 検索対象
        CharacterBase find = null;
        // A strict comparison starting from 0 keeps the earlier index on ties and never picks a
        // character at its parent's origin.
        float len = 0f;

        for( int i = 0; i < characterObj.Length ; i++ ){

            if( len < characterObj[i].transform.localPosition.magnitude ) {

                len = characterObj[i].transform.localPosition.magnitude;
                find = characterObj[i];

            }

        }

        // 中心から一定距離以上ならレシーブ対象に移す
        if ( find ) {

            mReceiveFlag = find.ReceiveActive = mReceiveInitFlag = true;

        }

    }

    // レシーブ時に、レシーブ飛ばされたサーバーに変更します
    public void ChangeReceiveCharacter( ){

        // レシーブタグ付きのキャラを探す
        for( int i = 0; i < characterObj.Length ; i++ ){
            
            // Each serve-entitled character becomes a receiver and shows its collision and the
            // marker; flags are only raised here.
            if( characterObj[ i ].IsServeEntitled ) {

                mReceiveFlag = characterObj[i].ReceiveActive = mReceiveInitFlag = true; 

                // ターゲットマーク付ける
                characterObj[i].ReceiveCollisionSetActive(true);

                // 把握用の把握レバーを表示
                ControlPoint.SetActive(true);
            }

        }

    }

    // サーブ権のあるキャラのコントロールを切り替える
    public void ChangeServeController( bool Active ){
        for( int i = 0; i < characterObj.Length ; i++ ){

            if( characterObj[i].IsServeEntitled ) {
                characterObj[ i ].IsControlplayer = Active;
            }
        
        }
    }

    // サーブレシーブのタイミングと同時にコントロールキャラも切り替えます
    public void ChangeLookCharacter(  ){

        // Flips IsServeEntitled on each character; the newly entitled one gets the marker, with
        // its index used as the SERVE_NOW value.
        for( int i = 0; i < characterObj.Length ; i++ ){
            
            if( characterObj[ i ].IsServeEntitled == false ) {

                // プレイヤーアイコンもあわせる
                characterObj[i].IsServeEntitled = true;
                controllerPoint.SetUpdatePosition( (ControllerPoint.SERVE_NOW)i , characterObj[ i ].transform );
            }
            else {

                // プレイヤーアイコンはサーブ側に
                characterObj[ i ].IsServeEntitled = false;
            }
        }

    }

    // コントロール移動でベースキャラクターを切り替える
    public override void ChangeChaseCharactor( ) {

        // With no chase character this does nothing; otherwise the chase role moves to the other
        // character.
        if( mChaseCharactor != null ){
            mChaseCharactor = GetOtherCharacter(mChaseCharactor) ;
        }

    }

    // 指定プレイヤーでベースキャラを切り替える
    public override void ChangeChaseCharactor( CharacterBase chara ) {
        mChaseCharactor = GetOtherCharacter(chara) ;
    }

    // レシーブは平等に評価する
    public void ClearReceiveCharacter() {
        // Clears every character's receive flag and collision so the next choice starts from none.
        for( int i = 0; i < characterObj.Length ; i++ ) {
            characterObj[ i ].ReceiveActive = false ;
            characterObj[ i ].ReceiveCollisionSetActive(false);
        }

        mReceiveInitFlag = mReceiveFlag = false;

    }

    // プレイヤーのみコントロールを入れ替える処理
    public void ChangeControlPlayer(  ) {
        // Swaps indices only; characterObj stays in order, and the camera follows the newly
        // controlled player.
        Common.Swap(  ref mControlPlayerNo, ref mAutoMovePlayerNo  );
        // The camera follows the newly controlled character, whose chase point is reset to zero.
        mainCamera.ChangeTarget( ControlPlayer.transform );
        ControlPlayer.ChasePoint = Vector3.zero ;
    }

    // 強制入れ替え処理
    public void ChangeControlPlayer( CharacterBase control ) {
        // Computed before the array is rewritten; control then sits at index 0 and the other
        // character at index 1.
        CharacterBase notControl = GetOtherCharacter( control );
        characterObj[0] = ( Player )control ;
        // ControlPlayer reads index mControlPlayerNo, so this resets control's chase point only
        // when that index is 0.
        ControlPlayer.ChasePoint = Vector3.zero ;
        mainCamera.ChangeTarget( PlayerPlayer.transform ); // カメラも
        characterObj[1] = ( Player )notControl ;
    }

    // コントロール中のプレイヤーを返す
    public Player ServePlayer {
        get {
            for( int i = 0; i < 2 ; i++ ){
                if( characterObj[ i ].IsControlplayer ) {
                    return ( Player )characterObj[ i ];
                }
            }

            return null;
        }
    }

    // サーブ順のプレイヤーを返す
    public Player ServePlayer2 {
        get {
            // ServeCounterCP 0 or 1 gives index 0, 2 or 3 gives 1, and 4 or 5 gives 0 again, so
            // the server changes every two counts; BlockPlayer takes the other index.
            return ( Player )characterObj[ ( StageManager.Instance.ServeCounterCP / 2 ) & 0x1 ];
        }
    }

    // ブロック中のプレイヤーを返す
    public Player BlockPlayer {
        get {
            return ( Player )characterObj[ ( ( StageManager.Instance.ServeCounterCP / 2 ) + 1 ) & 0x1 ];
        }
    }

    // 現在プレイヤーが操作しているキャラクターを返す
    public Player ControlPlayer {
        get {
            return ( Player )characterObj[ mControlPlayerNo ];
        }
    }

    // AIが基本的に行動してるキャラクター
    public Player AutoMovePlayer {
        get {
            return ( Player )characterObj[ mAutoMovePlayerNo ];
        }
    }

    // 自分を返す。多分現在しか使わないだろう
    public Player PlayerPlayer {
        get {
            return ( Player )characterObj[ 0 ];
        }
    }

    // プレイヤー相反するプレイヤーを返す
    public Player GetAntithesisPlayer( int index ) {

        // Mirror index, with 0 and 1 swapping when there are two characters; the uint cast also
        // catches negatives, so length 2 and index 5 give -4 and fall back to index 0.
        int otherIndex = characterObj.Length - 1 - index;
        if(( uint )otherIndex >= characterObj.Length ){
            return ( Player )characterObj[ 0 ];
        }else{
            return ( Player )characterObj[ otherIndex ];
        }

    }

    // ボールを打つ時は遠い方から打つ
    public Vector3 GetFarCharacterPos() {

        // もし, z方向で判定して、遠かったら
        return ( characterObj[ 1 ].transform.position.z > characterObj[ 0 ].transform.position.z ) ? characterObj[ 0 ].transform.position : characterObj[ 1 ].transform.position;
    }

    // デバッグデータ書いとく
    private void OnGUI(){
        // Debug display only, shown when the debug flag is on.
        if( !( GameManager.Instance.DebugManager.DebugParam.IsDebugMode ) ) {
            return;
        }

        GameManager.Instance.DebugManager.AnimationStateDisplay( 0, characterObj[ 0 ].name, characterObj[ 0 ].GetAnimation );
        GameManager.Instance.DebugManager.AnimationStateDisplay( 1, characterObj[ 1 ].name, characterObj[ 1 ].GetAnimation );

    }

    // プレイヤーパラメーター
    public PlayerSettingParameter PlayerParam {
        get
        {
            return m_PlayerParam;
        }
    }

    // プレイヤーが打った時のフラグを返す・指定する
    public bool IsPlayerShot {

        get {
            return isShotFlag;
        }

        set {
            isShotFlag = value;
        }

    }

    // 打ったプレイヤーを返す・指定する
    public Player ShotPlayer
    {
        get
        {
            return mShotPlayer;
        }

        set
        {
            mShotPlayer = value;
        }
    }


    // コントローラーポイントのオブジェクトを返す
    public GameObject ControlPoint {
        get { return controllerPoint.gameObject; }
    }
}
