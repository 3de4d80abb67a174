/*
 * Keeps up to four flag objects and three index-addressed arrays that enemy logic uses to find
 * free positions and assign flags. A flag is created with CreateFlag and registers itself in its
 * own Start through SetFlagData(Flag), which stores it in the next slot, parents it here and
 * returns its index. ResetData destroys the registered flags and restarts numbering at zero. Index
 * -1 means "no flag": the getters then return null, zero or false, and the setters do nothing.
 */
using UnityEngine;

	public class FlagManager : Singleton<FlagManager> 
	{
		//フラグの数
		private const int flagMaxNum = 4;
		//現在のフラグの数
		private int flagNowNum;
		
		//選択されているフラグの番号　この番号の場所にフラグを取る敵がいる
		private int[] mSelectFlagNum;

		private bool[] mFlagOpenFlag;

		//フラグの有効かをチェック 敵が取りに行けるポジションを調べるために使う。
		private Vector3[] mCandidatePos;

		//作るフラグはこっち
		[SerializeField]
		private GameObject FlagModel;
		//今あるフラグのスクリプトの参照先
		protected Flag[] flagData = new Flag[flagMaxNum];

		void Awake()
		{

		}

		// Use this for initialization
		void Start () 
		{
		
		}
		
		// Update is called once per frame
		void Update () 
		{
		}

		public void CreateFlag(Vector3 pos)
		{
			// The cap is checked against registered flags only, and a new flag registers itself in
			// its Start.
			if(flagNowNum >= flagMaxNum)
				return;

			Instantiate(FlagModel, pos, Quaternion.identity);
		}

		//フラグのデータを削除
		public void ResetData()
		{
			// Only the first flagNowNum slots are touched, because slots are always filled in
			// order from zero.
			for(int i = 0; i < flagNowNum; i++)
			{
				// Destroys the flag objects and empties their slots.
				Destroy(flagData[i].gameObject);
				flagData[i] = null;
			}
			flagNowNum = 0;
		}

		//フラグがプレファブで出された時にスクリプトに参照渡して貰う。
		public int SetFlagData(Flag flag)
		{
			flagData[flagNowNum] = flag;
			flagData[flagNowNum].transform.parent = transform;
			int registeredIndex = flagNowNum;
			flagNowNum ++;
			return registeredIndex;
		}

		//空の間隔を調べるための初期化
		public void InitializeCandidate(int count)
		{
			// The candidate, selection and open-flag arrays must each be created with their
			// Initialize method before Set or Get is called. Their indices are positions or
			// enemies, not flag slots.
			mCandidatePos = new Vector3[count];
		}

		//空いてる場所を入れる
		public void SetCandidatePos(int index, Vector3 pos)
		{
			mCandidatePos[index] = pos;
		}

		//空いてる場所を取得する。
		public Vector3 GetCandidatePos(int index)
		{
			return mCandidatePos[index];
		}

		public int GetCandidatePosNum()
		{
			return mCandidatePos.Length;
		}

		//フラグ取りに行く場所を初期化
		public void InitializeSelectFlagNum(int count)
		{
			mSelectFlagNum = new int[count];
		}
		//取りに行くフラグ番号を入れる
		public void SetSelectFlagNum(int index, int flagNum)
		{
			mSelectFlagNum[index] = flagNum;
		}
		//取りに行くフラグ番号を取得する。 このインデックス番目の敵はこの番号のフラグを取りに行く
		public int GetSelectFlagNum(int index)
		{
			return mSelectFlagNum[index];
		}

		public int GetSelectFlagNumLength()
		{
			return mSelectFlagNum.Length;
		}

		public void InitializeFlagOpenFlg(int count)
		{
			mFlagOpenFlag = new bool[count];
		}

		public void SetFlagOpenFlg(int index, bool open)
		{
			mFlagOpenFlag[index] = open;
		}

		public bool GetFlagOpenFlg(int index)
		{
			return mFlagOpenFlag[index];
		}

		public int GetFlagOpenFlgLength()
		{
			return mFlagOpenFlag.Length;
		}

		//フラグの情報をとる
		public Flag GetFlagData(int index)
		{
			if( index == -1)
				return null;

			return flagData[index];
		}

		public void SetFlagData(int index, Flag flag)
		{
			if( index == -1)
				return;

			flagData[index] = flag;
		}

		//フラグの位置をとる
		public Vector3 GetFlagPos(int index)
		{
			if( index == -1)
				return new Vector3(0,0,0);
			
			return flagData[index].transform.position;
		}

		//フラグのキャッチフラグ情報を入れる
		public void SetCatchFlag(int index, bool caught)
		{
			if( index == -1)
				return;
			
			flagData[index].CatchFlag = caught;
		}
		
		//フラグのキャッチフラグ情報を取得する
		public bool GetCatchFlag(int index)
		{
			if( index == -1)
				return false;
			
			return flagData[index].CatchFlag;
		}

		public int FlagNowNum
		{
			get{return flagNowNum;}
		}
		
	}
