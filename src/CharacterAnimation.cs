/*
 * Drives a character's Animator from a table of per-state settings and switches which hand object
 * is visible. Init must run first. It stores the Animator, the hand objects and the fade time. It
 * loads the shared AnimeInfo table, which is static, so the first Init fills it and every instance
 * reuses it. It also loads the parameter table and selects entry 0 as current. CrossFadeChange,
 * BoolChange, TriggerChange and NumChange each index the table by AnimationState and act only when
 * that entry differs from the current one; they drive the Animator, show the hand chosen by
 * mHandState, record the entry and zero mFadeCount. IsRotation, IsMove and IsChange read the flags
 * of the current entry.
 */
using UnityEngine;

/// <summary>
/// キャラクターのアニメーションを管理
/// </summary>
public class CharacterAnimation : MonoBehaviour
{
    /// <summary>アニメーションのキャラクター情報格納</summary>
    [System.Serializable]
    public class AnimeInfo
    {
        /// <summary>アニメーションの名前</summary>
        [Header("アニメーションの名前")]
        public string mAnimationName;
        /// <summary>手の状態</summary>
        [Header("手の状態")]
        public int mHandState;
        /// <summary>回転できるかどうか(true:回転yes false:回転No)</summary>
        [Header("回転できるかどうか")]
        public bool rotationFlg;
        /// <summary>移動できるかどうか(true:移動yes false:移動No)</summary>
        [Header("移動できるかどうか")]
        public bool moveFlg;
        /// <summary>アニメーションが続いてる間は次のアニメーションに遷移しない(true:遷移しない false:遷移する)</summary>
        [Header("アニメーションが続いてる間は次のアニメーションに遷移しない")]
        public bool animationChangeFlg;
        /// <summary>使うアニメーションのステータス</summary>
        [Header("使うアニメーションのステータス")]
        [SerializeField]
        private AnimationState m_AnimationState;
        /// <summary>ステータスを数値化したもの</summary>
        private int mNumber;
        /// <summary>アニメーションのコンストラクタ</summary>
        /// <param name="anime_str">アニメーションの名前</param>
        /// <param name="hand_state">手の状態</param>
        /// <param name="rotation_flg">回転できるかどうか</param>
        /// <param name="move_flg">移動できるかどうか</param>
        /// <param name="animation_change_flg">アニメーション変更できるかどうか</param>
        public AnimeInfo(string anime_str, int hand_state, bool rotation_flg, bool move_flg,bool animation_change_flg)
        {
            // The constructor copies only these five values, so m_AnimationState keeps its default
            // of Wait (0) unless serialization sets it.
            mAnimationName = anime_str;
            mHandState = hand_state;
            rotationFlg = rotation_flg;
            moveFlg = move_flg;
            animationChangeFlg = animation_change_flg;
        }
        /// <summary>ステータスの数値化したものを数める</summary>
        public void SetNumber()
        {
            // Stores the integer value of the serialized state, so an entry set to ServeStart
            // holds 10.
            mNumber = (int)m_AnimationState;
        }
    }
    /// <summary>アニメーションパラメーター情報格納</summary>
    [System.Serializable]
    public class AnimeParameterInfo
    {
        /// <summary>パラメーターの名前</summary>
        [Header("パラメーターの名前")]
        public string ParameterName;
        /// <summary>パラメーターのタイプ</summary>
        [Header("パラメーターのタイプ")]
        public AnimatorControllerParameterType ParameterType;
        /// <summary>Int型</summary>
        [Header("Int型の初期数値")]
        public int IntParameter;
        /// <summary>Float型</summary>
        [Header("Float型の初期数値")]
        public float FloatParameter;
        /// <summary>Bool型</summary>
        [Header("Bool型の初期数値")]
        public bool BoolParameter;
    }
    /// <summary>アニメーションのステータス情報格納</summary>
    public enum AnimationParameterStatus
    {
        /// <summary>
        /// Null is -1 so that MoveDirect starts at 0, which lets each following member be used
        /// directly as an index into the parameter table.
        /// </summary>
        Null = -1,          // ステータス破棄
        MoveDirect,         // 移動方向
        SpikeFlag,          // スパイクフラグ
        ServeStart,         // サーブスタート
        ReceiveStart,       // レシーブスタート
        AttackRun,          // 攻撃走り
        AttackJump,         // 攻撃ジャンプ
        AttackSpike,        // 攻撃スパイク
        NormalWait,         // 通常待機
        /// <summary>
        /// Num is 8, the number of real entries before it, so the parameter table needs eight
        /// elements for every status to index in range.
        /// </summary>
        Num,                // ステータスの数
    }
    /// <summary>アニメーションのステータス格納</summary>
    public enum AnimationState
    {
        /// <summary>
        /// Wait is 0, the table entry that Init and SetInitWaitAnimationInfo select as the starting
        /// state.
        /// </summary>
        Wait,               // 待機
        MoveFront,          // 前移動
        MoveRight,          // 右移動
        MoveLeft,           // 左移動
        MoveBack,           // 後ろ移動
        ServeWait,          // サーブ待機
        ServeMoveFront,     // サーブで前移動
        ServeMoveRight,     // サーブで右移動
        ServeMoveLeft,      // サーブで左移動
        ServeMoveBack,      // サーブで後ろ移動
        /// <summary>
        /// ServeStart is 10, so CrossFadeChange(ServeStart) reads mAnimeInfo[10]; the table order
        /// must follow this enum order.
        /// </summary>
        ServeStart,         // サーブ開始
        Receive,            // レシーブ
        ReceiveFront,       // 前レシーブ
        ReceiveRight,       // 右レシーブ
        ReceiveLeft,        // 左レシーブ
        DivingReceive,      // ダイビングレシーブ
        Toss1,              // トス1
        Toss2,              // トス2
        AttackRun,          // アタック走り
        AttackJump,         // アタックジャンプ
        AttackSpike,        // アタックスパイク
        BlockFront,         // 前ブロック
        NormalWait,         // 通常待機
        Wait2,              // 別の待機
        /// <summary>
        /// Num is 24, the count of states before it, so mAnimeInfo needs 24 entries for every state
        /// to index in range.
        /// </summary>
        Num,                // ステータス数
    }
    //
    //  変数宣言(メンバー変数)
    //
    // このクラスで使うアニメーション指定してるControllerを取得
    Animator mAnimator;
    // 手の状態
    GameObject[] mHand;
    // 何秒かけてアニメーションが切り替わるか
    float mTransition;
    // アニメーションの情報格納
    private static AnimeInfo[] mAnimeInfo = null;

    // フェードチェンジの時間
    float mFadeTime = 0.2f;
    // フェードが始まってからのカウント
    float mFadeCount;
    // 切り替えたアニメーションの情報格納
    AnimeInfo animeInfo;
    // アニメーションのパラメーター情報
    AnimeParameterInfo parameterInfo;
    // パラメーター情報
    AnimeParameterInfo[] mParameterInfo;
    // キャラクターのアニメーションステータス
    public AnimationSettingParameter mAnimationParame;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {

    }
    /// <summary>
    /// 初期化2
    /// </summary>
    private void Start()
    {

    }
    /// <summary>
    /// 毎フレーム更新
    /// </summary>
    private void Update()
    {
        // フェードが始まってからのカウントを増やす
        mFadeCount += Time.deltaTime;
        // 今のアニメーションの情報を取得
        AnimatorStateInfo nowInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
    }
    /// <summary>
    /// 滑らかなアニメーションの切り替え
    /// </summary>
    /// <param name="state">アニメーションのステータス</param>
    public void CrossFadeChange(AnimationState state)
    {
        // 切り替えたいアニメーションのステータスと今のアニメーションのステータスが違ったら変更
        if (animeInfo != mAnimeInfo[(int)state])
        {
            // 取得したアニメーションのステータスを基に指定したフレームかけて滑らかにアニメーションを切り替え
            mAnimator.CrossFade(mAnimeInfo[(int)state].mAnimationName, mTransition);
            // 手の状態を全部非アクティブにする
            foreach (var hand in mHand)
            {
                // Every hand is hidden first, so at most one hand stays visible after the switch.
                hand.SetActive(false);
            }
            // 切り替えたアニメーションの手の状態の数値を参照し、ラケットをアクティブにする
            // 配列のサイズよりステータスの数が大きかったら実行しないようにする
            if(mAnimeInfo[(int)state].mHandState < mHand.Length)
            {
                // With two hand objects, mHandState 0 or 1 shows that hand, while 2 or more fails
                // the check above and leaves all hands hidden.
                mHand[mAnimeInfo[(int)state].mHandState].SetActive(true);
            }
            
            // 新しくアニメーションの情報を再設定
            animeInfo = mAnimeInfo[(int)state];
            // 経過時間を初期化
            mFadeCount = 0f;
            // デバック表示
            Debug.Log(animeInfo.mAnimationName + " " + animeInfo.animationChangeFlg);
        }
    }
    /// <summary>
    /// ブール型のアニメーション切り替え
    /// </summary>
    /// <param name="state">アニメーションのステータス</param>
    /// <param name="boolName">ブール型の変数の名前</param>
    public void BoolChange(CharacterAnimation.AnimationState state, string boolName,float time)
    {
        // 切り替えたいアニメーションのステータスと今のアニメーションのステータスが違ったら変更
        if (animeInfo != mAnimeInfo[(int)state])
        {
            // The state info is read before the bool or Play changes the Animator, so
            // normalizedTime still belongs to the clip that was playing.
            AnimatorStateInfo nowInfo = mAnimator.GetCurrentAnimatorStateInfo(0);

            // 指定したブール型の変数をtrueに変更
            mAnimator.SetBool(boolName, true);
            // 時刻を調整
            mAnimator.Play(mAnimeInfo[(int)state - 1].mAnimationName, 0, nowInfo.normalizedTime);
            // 手の状態を全部非アクティブにする
            foreach (var hand in mHand)
            {
                // Hands are cleared here just as in CrossFadeChange, so the hand shown depends
                // only on the new entry.
                hand.SetActive(false);
            }
            // 切り替えたアニメーションの手の状態の数値を参照し、ラケットをアクティブにする
            // 配列のサイズよりステータスの数が大きかったら実行しないようにする
            if (mAnimeInfo[(int)state].mHandState < mHand.Length)
            {
                // The hand comes from the entry for state itself, not from the entry whose clip is
                // played above.
                mHand[mAnimeInfo[(int)state].mHandState].SetActive(true);
            }

            // 新しくアニメーションの情報を再設定
            animeInfo = mAnimeInfo[(int)state];
            // 経過時間を初期化
            mFadeCount = 0f;
            // デバック表示
            Debug.Log(animeInfo.mAnimationName + " " + animeInfo.animationChangeFlg);
        }
    }
    /// <summary>
    /// トリガー型のアニメーション切り替え
    /// </summary>
    /// <param name="state">アニメーションのステータス</param>
    /// <param name="triggerName">トリガー型の変数の名前</param>
    /// <param name="anotherAnime">先に再生するアニメーションの名前</param>
    public void TriggerChange(CharacterAnimation.AnimationState state, string triggerName, string anotherAnime = null)
    {
        // 切り替えたいアニメーションのステータスと今のアニメーションのステータスが違ったら変更
        if (animeInfo != mAnimeInfo[(int)state])
        {
            // The state info is captured while the old clip is still current, so its progress can
            // carry into anotherAnime.
            AnimatorStateInfo nowInfo = mAnimator.GetCurrentAnimatorStateInfo(0);

            // Without anotherAnime, only the trigger below changes the Animator, and the
            // controller's transitions decide what plays.
            if(anotherAnime != null)
            {
                // Starting anotherAnime at the old clip's normalizedTime keeps the same progress,
                // so at 0.4 through the old clip it begins 40% in; the trigger is set afterwards.
                mAnimator.Play(anotherAnime, 0, nowInfo.normalizedTime);
            }
            // 指定したトリガー型の変数をtrueに変更
            mAnimator.SetTrigger(triggerName);
            // 手の状態を全部非アクティブにする
            foreach (var hand in mHand)
            {
                // Hiding every hand before showing one keeps the hand objects consistent with the
                // recorded entry.
                hand.SetActive(false);
            }
            // 切り替えたアニメーションの手の状態の数値を参照し、ラケットをアクティブにする
            // 配列のサイズよりステータスの数が大きかったら実行しないようにする
            if (mAnimeInfo[(int)state].mHandState < mHand.Length)
            {
                // Unlike CrossFadeChange and BoolChange, this method and NumChange write no debug
                // log after switching.
                mHand[mAnimeInfo[(int)state].mHandState].SetActive(true);
            }

            // 新しくアニメーションの情報を再設定
            animeInfo = mAnimeInfo[(int)state];
            // 経過時間を初期化
            mFadeCount = 0f;
        }
    }
    /// <summary>
    /// Clears one named trigger that may still be pending, so it cannot fire a transition later.
    /// </summary>
    public void ResetTrigger(string triggerName)
    {
        // This touches only the Animator; the current entry and the hands are left as they are.
        mAnimator.ResetTrigger(triggerName);
    }
    /// <summary>
    /// 数値型のアニメーション切り替え
    /// </summary>
    /// <param name="state">アニメーションのステータス</param>
    /// <param name="numName">数値型の変数の名前</param>
    /// <param name="num">アニメーションナンバー</param>
    /// <param name="anotherAnime">先に再生するアニメーションの名前</param>
    public void NumChange(CharacterAnimation.AnimationState state, string numName,int num, string anotherAnime = null)
    {
        // 切り替えたいアニメーションのステータスと今のアニメーションのステータスが違ったら変更
        if (animeInfo != mAnimeInfo[(int)state])
        {
            // The current clip's progress is read before the integer parameter changes, for use by
            // the optional Play below.
            AnimatorStateInfo nowInfo = mAnimator.GetCurrentAnimatorStateInfo(0);

            // The integer is set whether or not anotherAnime is given; only the jump to a named
            // clip is optional.
            if(anotherAnime != null)
            {
                // Plays anotherAnime from the same normalized time as the clip that was playing,
                // then the integer below selects the transition.
                mAnimator.Play(anotherAnime, 0, nowInfo.normalizedTime);
            }

            // 指定した数値型の変数をnumの値に変更
            mAnimator.SetInteger(numName, num);
            // 手の状態を全部非アクティブにする
            foreach (var hand in mHand)
            {
                // Hands are reset before the new entry's hand is shown, as in the other change
                // methods.
                hand.SetActive(false);
            }
            // 切り替えたアニメーションの手の状態の数値を参照し、ラケットをアクティブにする
            // 配列のサイズよりステータスの数が大きかったら実行しないようにする
            if (mAnimeInfo[(int)state].mHandState < mHand.Length)
            {
                // The range check against mHand.Length keeps mHandState values that are too large
                // from indexing past the array.
                mHand[mAnimeInfo[(int)state].mHandState].SetActive(true);
            }

            // 新しくアニメーションの情報を再設定
            animeInfo = mAnimeInfo[(int)state];
            // 経過時間を初期化
            mFadeCount = 0f;
        }
    }
    /// <summary>
    /// 指定したアニメーションステータス情報を参照しているかどうか
    /// </summary>
    /// <param name="status">アニメーションのステータス</param>
    /// <returns>参照しているかどうか(true:参照している false:参照していない)</returns>
    public bool GetInfoAnimation(AnimationState status)
    {
        // ステータスの参照
        if (animeInfo == mAnimeInfo[(int)status])
        {
            // 参照していたらtrueを返す
            return true;
        }
        // 参照していなかったらfalseを返す
        return false;
    }

    /// <summary>
    /// 回転できるかどうか
    /// </summary>
    public bool IsRotation { get { return animeInfo.rotationFlg; } }
    /// <summary>
    /// 移動できるかどうか
    /// </summary>
    public bool IsMove { get { return animeInfo.moveFlg; } }
    /// <summary>
    /// 連続できるかどうか
    /// </summary>
    public bool IsChange { get { return animeInfo.animationChangeFlg; } }
    /// <summary>
    /// 今のアニメーションステータスを返す
    /// </summary>
    public AnimeInfo AnimeInfoData { get { return animeInfo; } }
    /// <summary>
    /// アニメーションの情報を返す
    /// </summary>
    public AnimeInfo[] anime { get { return mAnimeInfo; } }
    /// <summary>
    /// アニメーション切り替え
    /// </summary>
    /// <param name="boolName">アニメーションの Bool で再生を切り替える変数の名前</param>
    /// <param name="active">アニメーションの Bool で再生を切り替える bool の true か false </param>
    public void SetAnimationBool(string boolName, bool active)
    {
        // Sets the bool directly, without the sameness check and without updating the current
        // entry, the hands or mFadeCount.
        mAnimator.SetBool(boolName, active);
    }
    /// <summary>
    /// 初期化
    /// </summary>
    public void SetInitWaitAnimationInfo()
    {
        // 参照するアニメーションの情報を初期化
        animeInfo = mAnimeInfo[0];
    }
    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(Animator animator, GameObject[] hand, float transition, AnimationSettingParameter animationParame)
    {
        // アニメーターの設定  
        mAnimator = animator;
        // 手の状態
        mHand = hand;
        // 何秒かけてアニメーション切り替えるか
        mTransition = transition;
        // アニメーションの値設定
        mAnimationParame = animationParame;

        // mAnimeInfo is static, so only the first Init in the program loads it, and later Init
        // calls with a different asset keep the first table.
        if (mAnimeInfo == null)
        {
            // アニメーションの情報をスクリプタブルオブジェクトから引っ張る
            mAnimeInfo = mAnimationParame.CharacterAnimeInfo;
        }

        // mParameterInfo belongs to each instance, so this check only skips reloading when Init
        // runs again on the same component.
        if(mParameterInfo == null)
        {
            // アニメーションの情報をスクリプタブルオブジェクトから引っ張る
            mParameterInfo = mAnimationParame.CharacterParameterInfo;
        }


        // 参照するアニメーションの情報を初期化
        animeInfo = mAnimeInfo[0];
        // The first parameter entry is taken as current, just as entry 0 of the animation table
        // is.
        parameterInfo = mParameterInfo[0];

    }
    /// <summary>
    /// トリガーのリセットをまとめて行うメソッド
    /// </summary>
    public void ResetTriggerAnimation()
    {
        // The parameter table is indexed by AnimationParameterStatus, so ServeStart reads element
        // 2; its order must match that enum.
        mAnimator.ResetTrigger(mParameterInfo[(int)AnimationParameterStatus.ServeStart].ParameterName);
        // ReceiveStart reads element 3 of the parameter table.
        mAnimator.ResetTrigger(mParameterInfo[(int)AnimationParameterStatus.ReceiveStart].ParameterName);
        // AttackRun reads element 4; each reset clears a trigger that was set but not yet used by
        // a transition.
        mAnimator.ResetTrigger(mParameterInfo[(int)AnimationParameterStatus.AttackRun].ParameterName);
        // AttackJump reads element 5.
        mAnimator.ResetTrigger(mParameterInfo[(int)AnimationParameterStatus.AttackJump].ParameterName);
        // AttackSpike reads element 6.
        mAnimator.ResetTrigger(mParameterInfo[(int)AnimationParameterStatus.AttackSpike].ParameterName);
        // NormalWait reads element 7. MoveDirect (0) and SpikeFlag (1) are not reset here.
        mAnimator.ResetTrigger(mParameterInfo[(int)AnimationParameterStatus.NormalWait].ParameterName);
    }
}
