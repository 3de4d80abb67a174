using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Training modes; TrainingNum == 0 means normal play.
/// </summary>
public enum TrainingNumType
{
	TrainingOff = 0,
	TrainingServe,
}

/// <summary>
/// Kept across scenes: owns the save data, the values one scene hands to the next and the scene
/// changes with their fade.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	[SerializeField]
	private DebugManager debugManager;

	private SaveData mSaveData;
	private string mNextSceneName;

	// シーン間で受け渡す値
	public TrainingNumType TrainingNum { get; set; }
	public bool TrainingPlayer { get; set; }
	public bool TrainingGetPoint { get; set; }
	public bool TrainingCollisionOutFlg { get; set; }
	public bool IsPlayerNpcMode { get; set; }
	public int StageNo { get; set; }
	public int PageNum { get; set; }
	// -1 はランキング無し
	public int playerRank = -1;
	public List<string> UserList = new List<string>();

	public DebugManager DebugManager
	{
		get { return debugManager; }
	}

	void Awake()
	{
		// Only the first instance survives scene loads; a later copy removes itself.
		if( this != Instance )
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		LoadSaveData();
	}

	/// <summary>
	/// Every section is created first: SaveData writes the in-memory defaults for a missing file
	/// and reads into the existing objects otherwise.
	/// </summary>
	private void LoadSaveData()
	{
		mSaveData = new SaveData();
		mSaveData.systemData = new SaveData.SystemData();
		mSaveData.playerData = new SaveData.PlayerData();
		mSaveData.playerData.IsPlayerName = "";
		mSaveData.playerData.IsUseCharaNum = new int[] { 0, 1 };
		for(int i = 0; i < mSaveData.charaInfo.Length; i++)
		{
			mSaveData.charaInfo[i] = new SaveData.CharaInfo();
		}
		for(int i = 0; i < mSaveData.stageInfo.Length; i++)
		{
			mSaveData.stageInfo[i] = new SaveData.StageClearInfo();
		}
		mSaveData.niftyCloud = new SaveData.NiftyCloudData();
		mSaveData.niftyCloud.ProfileObjectID = "";
		mSaveData.Load();
	}

	public void Save()
	{
		mSaveData.Save();
	}

	public SaveData.PlayerData PlayerData
	{
		get { return mSaveData.playerData; }
	}

	public string IsPlayerName
	{
		get { return mSaveData.playerData.IsPlayerName; }
		set { mSaveData.playerData.IsPlayerName = value; }
	}

	public bool IsPlayerNameEdit
	{
		get { return mSaveData.playerData.IsPlayerNameEdit; }
		set { mSaveData.playerData.IsPlayerNameEdit = value; }
	}

	public int[] IsUseCharaNum
	{
		get { return mSaveData.playerData.IsUseCharaNum; }
	}

	public int[,] IsPowerUpCharacter
	{
		get { return mSaveData.playerData.IsPowerUpCharacter; }
	}

	public int IsWinNumber
	{
		get { return mSaveData.playerData.IsWinNumber; }
	}

	public int IsMatchNumber
	{
		get { return mSaveData.playerData.IsMatchNumber; }
	}

	/// <summary>
	/// 0..1 for the sliders and the sound; the save file keeps 0..100.
	/// </summary>
	public float BGMVolume
	{
		get { return mSaveData.systemData.BGMVolume / 100f; }
		set { mSaveData.systemData.BGMVolume = Mathf.RoundToInt(value * 100f); }
	}

	public float SEVolume
	{
		get { return mSaveData.systemData.SEVolume / 100f; }
		set { mSaveData.systemData.SEVolume = Mathf.RoundToInt(value * 100f); }
	}

	public bool GetClearData(int stage)
	{
		return mSaveData.stageInfo[stage].IsClear;
	}

	/// <summary>
	/// A tournament match's end: the match is counted, a win too, with StageNo's tournament cleared; then
	/// saved. The serve training counts nothing.
	/// </summary>
	public void MatchEnd(bool win)
	{
		if (TrainingNum != TrainingNumType.TrainingOff)
		{
			return;
		}
		PlayerData.IsMatchNumber++;
		if (win)
		{
			PlayerData.IsWinNumber++;
			mSaveData.stageInfo[StageNo].IsClear = true;
		}
		Save();
	}

	/// <summary>
	/// Fades out, loads the scene when the fade-out completes, then fades back in.
	/// </summary>
	public void LoadNextScene(string sceneName)
	{
		mNextSceneName = sceneName;
		Fade.Instance.FadeOut(Fade.Instance.DefaultFadeTime, gameObject, "OnFadeOutComplete");
	}

	private void OnFadeOutComplete()
	{
		// A scene may be left from the pause (timeScale 0): the fade runs on real time, but the next scene would stay frozen.
		Time.timeScale = 1f;
		SceneManager.LoadScene(mNextSceneName);
		Fade.Instance.FadeIn();
	}
}
