/*
 * Saves and loads game state as five separate binary files under Common.GetDocumentPath(): system
 * settings, player progress, 16 character unlock flags, 16 stage slots and a profile object ID.
 * Each nested class writes and reads its own fields with BinaryWriter and BinaryReader in a fixed
 * order. The outer private methods open one file per class, write or read a double version header
 * first, then pass the stream to that class. Save and Load call the five parts in the same order.
 * A loader whose file is missing writes the current in-memory values instead of reading, so
 * playerData, niftyCloud and every charaInfo and stageInfo slot must already hold instances before
 * Load runs.
 */
using UnityEngine;
using System;
using System.IO;

[Serializable]
public class SaveData
{
    /// <summary>
    /// The file has no field tags, so Save and Load must visit fields in the same order: int, int,
    /// bool, bool, bool, int, bool, int. With 4-byte ints and 1-byte bools that is 20 bytes after
    /// the 8-byte version header.
    /// </summary>
    [Serializable]
    public class SystemData
    {
		/// <summary>
		/// Written as an 8-byte double at the head of the system file; LoadSystemData only logs
		/// when the stored value differs, then reads on with this layout.
		/// </summary>
		public const double Version = 0.0;

        [SerializeField] bool isUpgrade = false;
        [SerializeField] bool isTutorial = false;
        [SerializeField] bool isStartUp = false;
		//Own Company's Advertisement index
	    [SerializeField] int nextDisplayOwnCompanyAdIndex = 0;
        [SerializeField] [Header("アプリのバージョン情報")]
        int mApplyVersion = 0;
        [SerializeField] [Header("ゲーム内で不正を行ったかどうかを見る")]
        bool m_IsInjustice = false;
		//音量
        [SerializeField] int  bgmVolume = 100;    // BGMのボリューム
        [SerializeField] int  seVolume = 100;     // SEのボリューム

        public int NextDisplayOwnCompanyAdIndex {
			get {
				return nextDisplayOwnCompanyAdIndex;
			}
			set {
				nextDisplayOwnCompanyAdIndex = value;
			}
		}

		public bool IsStartUp {
            get { return isStartUp; }
            set { isStartUp = value; }
        }

        public int BGMVolume {
            get { return bgmVolume; }
            set { bgmVolume = value; }
        }

        public int SEVolume {
            get { return seVolume; }
            set { seVolume = value; }
        }

        public bool IsUpgrade {
            get { return isUpgrade; }
            set { isUpgrade = value; }
        }

        public bool IsTutorial {
            get { return isTutorial; }
            set { isTutorial = value; }
        }

        /// <summary>
        /// Writes isStartUp before isTutorial, which is not the declaration order; Load mirrors
        /// this order, so reordering either method alone shifts every later value.
        /// </summary>
        public void Save(BinaryWriter writer)
        {
            writer.Write(bgmVolume);
            writer.Write(seVolume);
            writer.Write(isUpgrade);
            writer.Write(isStartUp);
            writer.Write(isTutorial);
            writer.Write(mApplyVersion);
            writer.Write(m_IsInjustice);
            writer.Write(nextDisplayOwnCompanyAdIndex);
        }
        
        public void Load(BinaryReader reader)
        {
            bgmVolume = reader.ReadInt32();
            seVolume = reader.ReadInt32();
            isUpgrade = reader.ReadBoolean();
            isStartUp = reader.ReadBoolean();
            isTutorial = reader.ReadBoolean();
            mApplyVersion = reader.ReadInt32();
            m_IsInjustice = reader.ReadBoolean();
		    nextDisplayOwnCompanyAdIndex = reader.ReadInt32();
        }
    }

    /// <summary>
    /// The player file is read back purely by position: name string, two bools, the isUseCharaNum
    /// ints, two ints, the isPossibleCharacter bools, 3 × CharaDataNum ints, two ints, then one
    /// bool.
    /// </summary>
    [Serializable]
    public class PlayerData
    {
		/// <summary>
		/// Written ahead of the player fields; LoadPlayerData passes the stored value to Load
		/// without comparing it to this constant.
		/// </summary>
		public const double Version = 0.10;

        /// <summary>
        /// BinaryWriter.Write(string) throws on null, so this must be assigned before Save; the
        /// string is stored with a length prefix.
        /// </summary>
        [SerializeField] string isPlayerName;           // プレイヤーデータ保存文
        [SerializeField] bool isPlayerNameEdit;            
        
        [SerializeField] bool isFirstStartUp   = false;      // プレイヤーが初めてのスタートアップかどうか

        [SerializeField] bool isTutorialPlayed = false;     // チュートリアルをプレイ済みかどうか
        /// <summary>
        /// Has no initializer, so it must be assigned before Save or Load. Load fills it in place
        /// and reads exactly Length ints, so its length must match the length it had when the file
        /// was written.
        /// </summary>
        [SerializeField] int[] isUseCharaNum;               // プレイヤーが使用してるキャラクター
        [SerializeField] int isOpenCharaNum = 1;            // 現在プレイヤーが使用可能な最大キャラ数

        [SerializeField] int bannerCount;                   // 広告のカウントクリック数

        /// <summary>
        /// Save and Load both loop over the current Length, so an array of another size assigned
        /// through the setter changes the file layout.
        /// </summary>
        [SerializeField] bool[] isPossibleCharacter = new bool[CharaDataNum];  // キャラごとの使用可能かどうかのフラグ
        /// <summary>
        /// Three rows of CharaDataNum characters; Save and Load use the bounds 3 and CharaDataNum
        /// rather than the array size.
        /// </summary>
        [SerializeField] int[,] isPowerUpCharacter = new int[3,CharaDataNum];  // キャラ毎のパワーアップの情報
        [SerializeField] int isMatchNumber;                       // 対戦回数を記録
        [SerializeField] int isWinNumber;                   // 勝利回数を記録

        public string IsPlayerName {
             get { return isPlayerName; }
             set { isPlayerName = value; }
        }

        public bool IsPlayerNameEdit {
            get { return isPlayerNameEdit; }
            set { isPlayerNameEdit = value; }
        }
        
        public bool IsFirstStartUp {
            get { return isFirstStartUp; }
            set { isFirstStartUp = value; }
        }

        public bool IsTutorialPlayed {
            get { return isTutorialPlayed; }
            set { isTutorialPlayed = value; }
        }

        public int[] IsUseCharaNum {
            get { return isUseCharaNum; }
            set { isUseCharaNum = value; }
        }

        public int IsOpenCharaNum {
            get { return isOpenCharaNum; }
            set { isOpenCharaNum = value; }
        }

        public int BannerCount {
            get { return bannerCount; }
            set { bannerCount = value; }
        }

        public bool[] IsPossibleCharacter {
            get { return isPossibleCharacter; }
            set { isPossibleCharacter = value; }
        }

        public int[,] IsPowerUpCharacter {
            get { return isPowerUpCharacter; }
            set { isPowerUpCharacter = value; }
        }

		public int IsMatchNumber {
			get { return isMatchNumber; }
			set { isMatchNumber = value; }
		}

		public int IsWinNumber {
			get { return isWinNumber; }
			set { isWinNumber = value; }
		}

        /// <summary>
        /// Every array must be non-null here. The power-up block alone is 3 × 16 = 48 ints, or 192
        /// bytes.
        /// </summary>
        public void Save(BinaryWriter writer)
        {
            writer.Write(isPlayerName);
            writer.Write(isPlayerNameEdit);
            writer.Write(isTutorialPlayed);

            //トレーニング中で動かすキャラが入れ替わっているかどうか
            if(Singleton<GameManager>.Instance.TrainingNum != 0 && Singleton<GameManager>.Instance.TrainingPlayer){
                // This branch writes only entries 1 and 0, in that order, so the stored pair is
                // swapped. For example, {3, 7} is stored as 7 then 3, and a later Load puts 7 at
                // index 0. The condition reads the GameManager singleton on every save, so that
                // instance must be reachable.
                writer.Write(isUseCharaNum[1]);
                writer.Write(isUseCharaNum[0]);
            }else{
                // Otherwise each entry is written in index order, the order Load reads them back.
                for(int i = 0; i < isUseCharaNum.Length; i++){
                    writer.Write(isUseCharaNum[i]);
                }
            }
            writer.Write(isOpenCharaNum);
            writer.Write(bannerCount);

            for(int i = 0; i < isPossibleCharacter.Length; i++)
            {
                writer.Write(isPossibleCharacter[i]);
            }
            
            // Row-major order: all 16 values of row 0, then row 1, then row 2. Load nests its
            // loops the same way, so swapping the loops in only one of the two methods would mix
            // up rows and columns.
            for(int i = 0; i < 3; i++)
			{
            	for(int j = 0; j < CharaDataNum; j++)
            	{
                	writer.Write(isPowerUpCharacter[i,j]);
            	}
			}

            writer.Write(isMatchNumber);
            writer.Write(isWinNumber);
            writer.Write(isFirstStartUp);
        }
        
        /// <summary>
        /// Fills the existing arrays in place rather than allocating new ones, and reads in the
        /// same order whatever version is passed. A file shorter than this layout makes a read
        /// throw partway through, after the earlier fields have already been overwritten.
        /// </summary>
        public void Load(double version, BinaryReader reader)
        {
            isPlayerName = reader.ReadString();
            isPlayerNameEdit = reader.ReadBoolean();
            isTutorialPlayed = reader.ReadBoolean();
            for(int i = 0; i < isUseCharaNum.Length; i++)
            {
                isUseCharaNum[i] = reader.ReadInt32();
            }
            isOpenCharaNum = reader.ReadInt32();
            bannerCount = reader.ReadInt32();
            for(int i = 0; i < isPossibleCharacter.Length; i++)
            {
                isPossibleCharacter[i] = reader.ReadBoolean();
            }
            for(int i = 0; i < 3; i++)
			{
	            for(int j = 0; j < CharaDataNum; j++)
	            {
	                isPowerUpCharacter[i,j] = reader.ReadInt32();
	            }
			}
			isMatchNumber = reader.ReadInt32();
            isWinNumber = reader.ReadInt32();
            isFirstStartUp = reader.ReadBoolean();
        }
    }


    /// <summary>
    /// One flag per character. Its file holds the version, a slot count, then one byte per slot.
    /// </summary>
    [Serializable]
    public class CharaInfo
    {
        public const double Version = 0.0;

        [SerializeField] bool isCharacterUnlock = false;

        public bool IsCharacterUnlock {
            get { return isCharacterUnlock; }
            set { isCharacterUnlock = value; }
        }

        public void Save(BinaryWriter writer)
        {
            writer.Write(isCharacterUnlock);
        }
        
        public void Load(BinaryReader reader)
        {
            isCharacterUnlock = reader.ReadBoolean();
        }
    }

    /// <summary>
    /// Takes two bytes per stage in the stage file, isUnlock then isClear.
    /// </summary>
    [Serializable]
    public class StageClearInfo
    {
        public const double Version = 0.0;

        [SerializeField] bool isUnlock = false;
        [SerializeField] bool isClear = false;

		public bool IsUnlock {
			get { return isUnlock; }
			set { isUnlock = value; }
		}

		public bool IsClear {
			get { return isClear; }
			set { isClear = value; }
		}

        public void Save(BinaryWriter writer)
        {
            writer.Write(isUnlock);
            writer.Write(isClear);
        }
        
        public void Load(BinaryReader reader)
        {
            isUnlock = reader.ReadBoolean();
            isClear = reader.ReadBoolean();
        }
    }

    // ニフティクラウド情報
    [Serializable]
    public class NiftyCloudData
    {
		public const double Version = 0.0;

        /// <summary>
        /// Written with BinaryWriter.Write(string), which throws on null, so it must be set
        /// whenever SaveNiftyCloudData runs, including the run on first Load when the file is
        /// missing.
        /// </summary>
        [SerializeField] string profileObjectID;        // このデバイス情報

        public string ProfileObjectID {
            get { return profileObjectID; }
            set { profileObjectID = value; }
        }

        public void Save(BinaryWriter writer)
        {
            writer.Write(profileObjectID);
        }
        
        public void Load(BinaryReader reader)
        {
            profileObjectID = reader.ReadString();
        }
    }

    /// <summary>
    /// Each name is appended directly to Common.GetDocumentPath(). Each part has its own file, so
    /// each loader can create, check and rewrite its file separately.
    /// </summary>
    private const string SystemDataName = "BeachValley_system.dat";
    private const string PlayerDataName = "BeachValley_player.dat";
    private const string CharaDataName = "BeachValley_chara.dat";
    private const string StageDataName = "BeachValley_stage.dat";
    private const string NiftyCloudDataName = "BeachValley_niftyCloud.dat";

    /// <summary>
    /// These are the slot counts written into the stage and character files. They also fix the
    /// sizes of charaInfo, stageInfo and the player's per-character arrays.
    /// </summary>
    private const int StageDataNum = 16;
    private const int CharaDataNum = 16;

    public SystemData systemData;
    public PlayerData playerData;
    public CharaInfo[] charaInfo = new CharaInfo[CharaDataNum];
    public StageClearInfo[] stageInfo = new StageClearInfo[StageDataNum];
    public NiftyCloudData niftyCloud;

	/// <summary>
	/// Rewrites all five files in this order; FileMode.Create truncates each existing file before
	/// writing.
	/// </summary>
	public void Save()
	{
        SaveSystemData();
        SavePlayerData();
        SaveCharaData();
        SaveStageData();
        SaveNiftyCloudData();
	}

	/// <summary>
	/// systemData is created here only when its file is missing, so the other part objects must
	/// already exist. If one loader throws, the loaders after it do not run.
	/// </summary>
	public void Load()
	{
        LoadSystemData();
        LoadPlayerData();
        LoadCharaData();
        LoadStageData();
        LoadNiftyCloudData();
	}

    /// <summary>
    /// Builds first-run defaults. The ad index is set to 0, the same value as its field
    /// initializer, and both volumes stay at 100.
    /// </summary>
    void MakeInitialSystemData()
    {
        systemData = new SystemData();
        systemData.NextDisplayOwnCompanyAdIndex = 0;
    }

    void SaveSystemData()
    {
        string filePath = Common.GetDocumentPath() + SystemDataName;
        using(FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
        using(BinaryWriter writer = new BinaryWriter(file))
        {
            // このファイルのバージョン情報
            writer.Write(SystemData.Version);

            systemData.Save(writer);
        }
    }

    /// <summary>
    /// With no file, defaults are created and written at once, so the next start takes the read
    /// path. Otherwise the header mismatch is only logged, and the fields are read into the
    /// existing systemData, which must already be assigned.
    /// </summary>
    void LoadSystemData()
    {
        string filePath = Common.GetDocumentPath() + SystemDataName;
        if(!File.Exists(filePath))
        {
            MakeInitialSystemData();
            SaveSystemData();
            Debug.Log("new system data created.");
            return;
        }

        using(FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read))
        using(BinaryReader reader = new BinaryReader(file))
        {
            double version = reader.ReadDouble();
            if(version != SystemData.Version)
            {
                Debug.Log("system data version is different.");
            }

            systemData.Load(reader);
        }
    }

    void SavePlayerData()
    {
        string filePath = Common.GetDocumentPath() + PlayerDataName;
        using(FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
        using(BinaryWriter writer = new BinaryWriter(file))
        {
            writer.Write(PlayerData.Version);
            playerData.Save(writer);
        }
    }

    /// <summary>
    /// With no file, the current playerData is written unchanged, so its name and arrays must
    /// already be set before this runs.
    /// </summary>
    void LoadPlayerData()
    {
        string filePath = Common.GetDocumentPath() + PlayerDataName;
        if(!File.Exists(filePath))
        {
            SavePlayerData();
            Debug.Log("new player data created.");
            return;
        }

        using(FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read))
        using(BinaryReader reader = new BinaryReader(file))
        {
            double version = reader.ReadDouble();
            playerData.Load(version, reader);
        }
    }

	/// <summary>
	/// Layout: double version, int count (16), then 16 × 2 bytes, for a total of 8 + 4 + 32 = 44
	/// bytes.
	/// </summary>
	void SaveStageData()
	{
        string filePath = Common.GetDocumentPath() + StageDataName;
        using(FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
        using(BinaryWriter writer = new BinaryWriter(file))
        {
            writer.Write(StageClearInfo.Version);
            writer.Write(StageDataNum);
            
            for(int i = 0; i < StageDataNum; i++)
            {
                stageInfo[i].Save(writer);
            }
        }
	}
	
	void LoadStageData()
	{
        string filePath = Common.GetDocumentPath() + StageDataName;
        if(!File.Exists(filePath))
        {
            SaveStageData();
            Debug.Log("new stage data created.");
            return;
        }

        using(FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read))
        using(BinaryReader reader = new BinaryReader(file))
        {
            double version = reader.ReadDouble();
            if(version != StageClearInfo.Version)
            {
                Debug.Log("stage clear data version is different.");
            }
            
            // For example, a file holding 12 slots fills stageInfo[0..11], leaves slots 12–15 at
            // their in-memory values, and is then rewritten with all 16. A file holding 20 fills
            // 16 slots, and the extra 4 are dropped on rewrite.
            int readSlotNum = reader.ReadInt32();
            // Reads the stored count, at most the 16 slots of stageInfo.
            for(int i = 0; i < Mathf.Min(readSlotNum, StageDataNum); i++)
            {
                stageInfo[i].Load(reader);
            }
            
            // A count other than 16 rewrites this file at the current size, once it is closed;
            // the files not yet loaded are left as they are.
            if(readSlotNum != StageDataNum)
            {
                // Closing the reader releases the read handle before SaveStageData reopens the
                // same path with FileMode.Create. The using blocks then dispose objects that are
                // already closed, which the stream classes allow.
                reader.Close();
                SaveStageData();
            }
        }
	}

    /// <summary>
    /// Same shape as the stage file with one byte per slot: 8 + 4 + 16 = 28 bytes.
    /// </summary>
    void SaveCharaData()
    {
        string filePath = Common.GetDocumentPath() + CharaDataName;
        using(FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
        using(BinaryWriter writer = new BinaryWriter(file))
        {
            writer.Write(CharaInfo.Version);
            writer.Write(CharaDataNum);
            
            for(int i = 0; i < CharaDataNum; i++)
            {
                charaInfo[i].Save(writer);
            }
        }
    }
    
    void LoadCharaData()
    {
        string filePath = Common.GetDocumentPath() + CharaDataName;
        if(!File.Exists(filePath))
        {
            SaveCharaData();
            Debug.Log("new chara data created.");
            return;
        }

        using(FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read))
        using(BinaryReader reader = new BinaryReader(file))
        {
            double version = reader.ReadDouble();
            if(version != CharaInfo.Version)
            {
                Debug.Log("chara data version is different.");
            }
            
            int readSlotNum = reader.ReadInt32();
            // Like the stage loader, reads the stored count, at most the 16 slots of charaInfo.
            for(int i = 0; i < Mathf.Min(readSlotNum, CharaDataNum); i++)
            {
                charaInfo[i].Load(reader);
            }
            
            // Same repair as the stage loader: a count other than 16 closes the reader, then
            // rewrites the file with 16 slots.
            if(readSlotNum != CharaDataNum)
            { 
                reader.Close();
                SaveCharaData();
            }
        }
    }

    void SaveNiftyCloudData()
    {
        string filePath = Common.GetDocumentPath() + NiftyCloudDataName;
        using(FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
        using(BinaryWriter writer = new BinaryWriter(file))
        {
            writer.Write(NiftyCloudData.Version);
            niftyCloud.Save(writer);
        }
    }

    /// <summary>
    /// The version header is read only to move past it and is not compared; with no file, the
    /// current niftyCloud is written.
    /// </summary>
    void LoadNiftyCloudData()
    {
        string filePath = Common.GetDocumentPath() + NiftyCloudDataName;
        if(!File.Exists(filePath))
        {
            SaveNiftyCloudData();
            Debug.Log("new NiftyCloud data created.");
            return;
        }
        
        using(FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read))
        using(BinaryReader reader = new BinaryReader(file))
        {
            double version = reader.ReadDouble();
            niftyCloud.Load(reader);
        }
    }
}
