/*
 * Shared team logic for one side of the court: it owns that side's characters and counts ball
 * touches in a rally. It picks who chases, serves or blocks, and turns where the ball fell into a
 * point for one side. A serve starts with ServeInitCommon, which resets the rally state.
 * AddBallTouchCount and IsMaxBallTouch then track the three-touch limit until FallBall or
 * MissAction ends the rally. Subclasses fill in the virtual hooks ServeInit, ChangeServeCharacter,
 * GetMyPoint, GetOtherPoint and InitCharacterPos, which do nothing here. The per-character picks
 * skip characters that are blocking or have already spiked.
 */
using UnityEngine;

public class CharacterSingletonBase : MonoBehaviour {

	//ボールタッチカウント (レシーブ、トス、その次がアタック)
	public enum TouchCount { Receive = 0, Toss = 1 }

	//コートの参照
	[SerializeField]
	protected CharacterBase[] characterObj;
	[SerializeField]
	protected Transform court;
	public int mNowCourt;
	//ボールのタッチをした数
	public int mBallTouchCount;
	//ボールが入! エリアに入ってから最低限プレイする場所
	public Vector3 autoCourtChangePos;
	[System.NonSerialized]
	public int LarryCount;
	//前回サーブをとったエリア
	protected bool mServeRight;
	//今サーブ中か
	protected bool isShotFlag;
	//サーブをするキャラクター
	protected CharacterBase mServeCharacter;
	//ボールめがけて行くキャラクター
	protected CharacterBase mChaseCharactor;
	//ボールを地面にぶつけて!ポイントゲットしたかどうか
	private bool mGetPointFlg;
	//初期化したかどうか
	protected bool isInitFlag;

	//ブロックをされた時の予備2回（カウンターかディフェンスか）
	protected int mMaxBallTouchCount = 3;


	void Awake()
	{
		//キャラクターにナンバーを付ける
		for(int i = 0; i < characterObj.Length; i++)
		{
			// The array index becomes CharacterNo, so GetCharacter(no) and the per-number default
			// positions all use the same numbering.
			characterObj[i].CharacterNo = i;
		}

		//初めにサーブを打つのは1番目のキャラクター
		mServeCharacter = characterObj[0];
	}

	//プレイ無しでウェイトに戻る処理
	public void WaitInit()
	{
	}

	public void LarryEndInit()
	{
		foreach(CharacterBase character in characterObj)
		{
			character.LarryEndInit();
		}
	}

	//ボールから一番遠いキャラクターを求める
	public CharacterBase GetFarCharctor(Vector3 pos, out int count)
	{
		//ボールから一番遠いキャラクター
		Debug.Log("GetFarCharctor");
		// Squared distances are enough to rank characters and avoid a square root. Because
		// distanceRef starts at 0 and the test is strict, a character standing exactly on pos is
		// never chosen.
		float distance = float.PositiveInfinity;
		float distanceRef = 0;
		CharacterBase charactorRef = null;
		count = 0;
		int charaCount = 0;

		foreach (CharacterBase chara in characterObj)
		{
			distance = (chara.transform.position - pos).sqrMagnitude; 
			Debug.Log ("distance "+ distance);
			// Example: for squared distances 4 and 9 with neither character blocking or spiked,
			// the second is kept and count becomes 1. If no character qualifies, the result is
			// null and count stays 0.
			if (distance > distanceRef && chara.NowState != CharacterBase.State.Block && !chara.IsSpikeShoted) 
			{
				Debug.Log (chara);
				Debug.Log (distance);
				distanceRef = distance;
				charactorRef = chara;
				count = charaCount;
			}
			charaCount++;
		}

		return charactorRef;
	}

	//ボールから一番近いキャラクターを求める
	public CharacterBase GetNearCharctor(Vector3 pos, out int count)
	{
		//ボールから一番近いキャラクター
		Debug.Log("GetNearCharctor");
		float distance = 0;
		float distanceRef = float.PositiveInfinity;
		CharacterBase charactorRef = null;
		count = 0;
		int charaCount = 0;
		
		foreach (CharacterBase chara in characterObj)
		{
			distance = (chara.transform.position - pos).sqrMagnitude; 
			// Uses the same filter as GetFarCharctor with the comparison flipped. For squared
			// distances 4 and 9 it returns the first character and count 0.
			if (distance < distanceRef && chara.NowState != CharacterBase.State.Block && !chara.IsSpikeShoted)
			{
				distanceRef = distance;
				charactorRef = chara;
				count = charaCount;
			}
			charaCount++;
		}
		
		return charactorRef;
	}

	public CharacterBase GetOtherCharacter(CharacterBase character)
	{
		foreach (CharacterBase other in characterObj)
		{
			// Returns the first character that is not the given one, which with two characters is
			// the partner. It returns null only when every element equals the argument.
			if (character != other)
				return other;
		}
		return null;
	}

	public CharacterBase GetCharacter(int no)
	{
		return characterObj[no];
	}

	//キャラクターへの参照を取得
	public CharacterBase CharacterObj(int i)
	{
		return characterObj[i];
	}

	public void AddBallTouchCount()
	{
		mBallTouchCount++;
		// Every new touch clears the hit flag, so FallBall's out-of-court rules only see a hit
		// made after the latest touch.
		BallManager.Instance.PlayerHitFlg = false;
		Debug.Log("BallManager.Instance.PlayerHitFlg = false ");
		Debug.Log("AddBallTouchCount: " + mBallTouchCount);
		// Loops over this team's count but indexes both managers, so each team must have at least
		// as many characters as this one.
		for(int i = 0;i  < characterObj.Length; i ++){
			// Random.Range with int bounds excludes the maximum, so Range(0, 2) yields 0 or 1.
			CharacterSingleton<EnemyManager>.Instance.GetCharacter(i).PosisionFlg = Random.Range(0, 2);
			CharacterSingleton<PlayerManager>.Instance.GetCharacter(i).PosisionFlg = Random.Range(0, 2);
			CharacterSingleton<PlayerManager>.Instance.GetCharacter(i).ReflexSet();
			CharacterSingleton<EnemyManager>.Instance.GetCharacter(i).ReflexSet();
		}
	}

	public void SubBallTouchCount()
	{
		mBallTouchCount--;
	}

	public void ReSetBallTouchCount()
	{
		mBallTouchCount = 0; 
		mChaseCharactor = null;
		for(int i = 0;i  < characterObj.Length; i ++){
			CharacterSingleton<PlayerManager>.Instance.GetCharacter(i).ReflexSet();
			CharacterSingleton<EnemyManager>.Instance.GetCharacter(i).ReflexSet();
		}
	}

	public bool IsMaxBallTouch()
	 {
		// With the limit of 3, the fourth touch would be over the limit. IsMaxBallTouch turns true
		// once the third touch has been counted.
		if (mBallTouchCount >= mMaxBallTouchCount)
			return true;

		return false;
	}

	//サーブのキャラクターを決める(共通の処理)
	public void ServeInitCommon()
	{
		//初めてのサーブならこのキャラクターがサーブを打つ
		if (isInitFlag == true && mServeRight == true) {
			ChangeServeCharacter ();
		} else if (mServeRight == true) {
			isInitFlag = true; 
			mServeCharacter.IsServeEntitled = true;
		}
		// The touch count, the chaser and every character's wait state are reset before the server
		// is set up, so the serve starts from a clean rally.
		ReSetBallTouchCount ();
		
		mGetPointFlg = false;
		for(int i = 0; i < characterObj.Length; i++)
		{
			characterObj[i].WaitInit();
		}


		//サーブ受けるのは向こうだった場合こっちはすぐに動く必要ない。
		if (mServeRight == true)
		{
			mServeCharacter.ServeInit();
			StageManager.Instance.ChangeTurn (mServeCharacter.myType);
			ServeInit ();
		}
		
		InitCharacterPos (); //みんな中心に向かって走る


		isShotFlag = false;

		LarryCount = 0;
		

		BallManager.Instance.IsBlockedWarning = false;	//敵がブロックをしない！

	}

	public void InitSpikeCertification()
	{
		for(int i = 0; i < characterObj.Length; i++)
		{
			characterObj[i].IsSpikeShoted = false;
		}
	}

	//個人毎の初期化 
	protected virtual void ServeInit(){}

	//サーブ打つキャラクターを切り替え
	public virtual void ChangeServeCharacter(){}

	//キャラクターステートへの参照を取得
	public CharacterBase.State GetState(int no)
	{
		return characterObj[no].NowState;
	}

	//試合終了して、点数に加算(個人が抱えてる)
	public virtual void GetMyPoint(){}

	//試合終了して、点数に加算(個人が抱えてる) 相手
	public virtual void GetOtherPoint(){}
	

	/// <summary>
	/// The point goes to one side through the overridable GetMyPoint or GetOtherPoint, chosen from
	/// the collider tag the ball fell on and the turn type. Any TrainingNum other than the two
	/// cases awards nothing.
	/// </summary>
	public virtual void FallBall(GameObject obj, string tag, StageManager.Turn type)
	{
		switch(GameManager.Instance.TrainingNum)
		{
		case TrainingNumType.TrainingOff:

			CharacterSingleton<PlayerManager>.Instance.ControlPoint.SetActive(false);

			// A ball landing on a character is always the other side's point and is recorded as a
			// miss.
			if (tag == "Character") {
				GetOtherPoint(); //プレイヤーが得点
				StageManager.Instance.PointTypeSet(StageManager.PointGetType.Miss);
				BallManager.Instance.IsCharaHitFlag = true;
			} else if (BallManager.Instance.IsNetHitFlag) {
				if(type == StageManager.Turn.Player){
					if(tag == "EnemyCourt"){
						GetMyPoint(); 
					}else{
						GetOtherPoint(); //プレイヤーが得点
					}
				}else{
					if(tag == "PlayerCourt"){
						GetMyPoint(); 
					}else{
						GetOtherPoint(); //プレイヤーが得点
					}
				}
			} else if (tag == "PlayerCourt") {
				if (type == StageManager.Turn.Player)
					GetOtherPoint();//プレイヤーが得点
				else 
					GetMyPoint(); //あなた得点！
				StageManager.Instance.PointTypeSet(StageManager.PointGetType.In);
			} else if (tag == "EnemyCourt") {
				if (type == StageManager.Turn.Player)
					GetMyPoint();//プレイヤーが得点
				else 
					GetOtherPoint(); //敵が得点
				StageManager.Instance.PointTypeSet(StageManager.PointGetType.In);
			} else if(tag == "EnemyOutCourt"){
				// Out on the enemy side gives the other side the point, except during the enemy
				// turn after ServeFlg2 when a player hit is recorded.
				if(!BallManager.Instance.ServeFlg2){
					GetOtherPoint();
				}else if(type == StageManager.Turn.Enemy){
					if(BallManager.Instance.PlayerHitFlg){
						GetMyPoint();
					}else{
						GetOtherPoint();
					}
				}else{
					GetOtherPoint();
				}
				StageManager.Instance.PointTypeSet(StageManager.PointGetType.Out);

			}else if(tag == "PlayerOutCourt"){
				if(type == StageManager.Turn.Player){
					if(BallManager.Instance.PlayerHitFlg){
						GetMyPoint();
					}else{
						GetOtherPoint(); 
					}
				}else{
					GetOtherPoint(); 
				}
				StageManager.Instance.PointTypeSet(StageManager.PointGetType.Out);
			} else {
				 GetOtherPoint();
				StageManager.Instance.PointTypeSet(StageManager.PointGetType.Out);
			}
		break;
		case TrainingNumType.TrainingServe:

			GameObject gui = GameObject.Find ("GameGUI/MainGUI/GUI");
			InOutMiss ioutmissGui = gui.GetComponent<InOutMiss>();
			
			CharacterSingleton<PlayerManager>.Instance.ControlPoint.SetActive(false);
			
			// In serve training only a landing tagged "Court" counts. It scores, shows the time-up
			// animation and the "In" display, and sets TrainingGetPoint. Any other tag shows the
			// failed animation and the "Out" display.
			if (tag == "Court") {
				GetMyPoint();
				StageManager.Instance.PointTypeSet(StageManager.PointGetType.In);
				InGameGUIManager.Instance.MainGUI.StartAnimation(MainGUI.Animation.TimeUp);
				ioutmissGui.DispGUI (InOutMiss.Parts.In);

				GameManager.Instance.TrainingGetPoint = true;
				
			} else {
				GetOtherPoint(); 
				StageManager.Instance.PointTypeSet(StageManager.PointGetType.Out);
				
				InGameGUIManager.Instance.MainGUI.StartAnimation(MainGUI.Animation.Failed);
				ioutmissGui.DispGUI (InOutMiss.Parts.Out);
			}
		break;
		}
	}
	/// <summary>
	/// Ends the rally as a miss by this side. It sets the point and hit flags, awards the other
	/// side, resets both teams' rally state and plays the point animation.
	/// </summary>
	public virtual void MissAction(){
		StageManager.Instance.GetPointFlg = true;
		BallManager.Instance.NowFrameHitFlg = true;
		Debug.Log ("MissAction:mNowFrameHitFlg");
		GetOtherPoint(); //プレイヤーが得点
		StageManager.Instance.PointTypeSet(StageManager.PointGetType.Miss);
		PlayerManager.Instance.LarryEndInit();
		EnemyManager.Instance.LarryEndInit();
		InGameGUIManager.Instance.MainGUI.PointGetAnimation ();
	}

	//誰が取りに行くか決める。取りに行く人を交代でチェンジする。
	public virtual void ChangeChaseCharactor()
	{
		// Alternates the chaser only when one is already set, so the first chaser must be chosen
		// through SetChaseCharacter or the overload below.
		if(mChaseCharactor != null)
		{
			mChaseCharactor = GetOtherCharacter(mChaseCharactor);
		}
	}

	public virtual void ChangeChaseCharactor(CharacterBase chara)
	{
		mChaseCharactor = GetOtherCharacter (chara);
	}

	public virtual void CoatMoveChange()
	{

	}

	//どちらが取りに行く人を初期化して指定する。
	public virtual void InitChase()
	{
		mChaseCharactor = null;
	}

	public virtual CharacterBase GetChaseCharactor()
	{
		return mChaseCharactor;
	}

	public void SetChaseCharacter(CharacterBase character)
	{
		mChaseCharactor = character;
	}

	/// <summary>
	/// Called on the opposing manager when an enemy jumps. It sends the player team's designated
	/// blocker into Block, and BlockEndFlg keeps this to one block until the flag is cleared.
	/// </summary>
	public void OtherTeamJunpEnemy(CharacterBase junp_character)
	{
		if(BallManager.Instance.BlockEndFlg == true)
			return;

		PlayerManager.Instance.BlockPlayer.NowState = CharacterBase.State.Block;
		 BallManager.Instance.BlockEndFlg = true;
	}
	
	public void OtherTeamJunp(CharacterBase junp_character)
	{
		// The sentinel values mean that only a character whose IsBlock distance is under 1000 can
		// block. If nobody is that close, no one blocks and BlockEndFlg stays false.
		int no = -1;
		float distance = 1000.0f;
		
		if(BallManager.Instance.BlockEndFlg == true)
			return;
		
		for(int i = 0; i < characterObj.Length; i++)
		{
			float getDistance = characterObj[i].IsBlock(junp_character);
			if( getDistance < distance)
			{
				no = i;
				distance = getDistance;
			}
		}
		
		if (no >= 0)
		{
			characterObj[no].NowState = CharacterBase.State.Block;
			BallManager.Instance.BlockEndFlg = true;
		}
	}

	/// <summary>
	/// Returns the first character that is not chasing. It falls back to the first character when
	/// every one is the chaser.
	/// </summary>
	public CharacterBase GetChaseNotCharacter()
	{
		for(int i = 0; i < characterObj.Length; i++)
		{
			if(characterObj[i] != mChaseCharactor)
			{
				return characterObj[i];
			}
		}
		return characterObj[0];
	}

	public virtual void InitCharacterPos()
	{
	}

	//////////////////////////////////////////////////////////////////
	#region プロパティ
	public Transform MyCourt
	{
		get{ return court;}
	}
	
	//サーブの権利。false なら左上から、trueなら右上から
	public bool ServeRight
	{
		get{return mServeRight;}
		// Outside normal play (TrainingOff) assignments are silently ignored, so training modes
		// keep whatever serve side was already set.
		set{ if ( GameManager.Instance.TrainingNum == TrainingNumType.TrainingOff ) mServeRight = value;}
	}
	
	//サーブを打つキャラクター
	public CharacterBase ServeCharacter
	{
		get{return mServeCharacter;}
	}
	
	//ボールのタッチをした数
	public int BallTouchCount
	{
		get{return mBallTouchCount;}
	}
	
	//ボールめがけて行くキャラクター
	public CharacterBase ChaseCharactor
	{
		get{return mChaseCharactor;}
	}
	
	//ボールを地面にぶつけて!ポイントゲットしたかどうか
	public bool GetPointFlg
	{
		get{return mGetPointFlg;}
		set{
			mGetPointFlg = value;
		}
	}
	#endregion

}
