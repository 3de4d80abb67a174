/*
 * Wraps Unity's Social API on the Google Play Games platform for sign-in, score and achievement
 * reporting, and the built-in leaderboard and achievement screens. LogIn activates the platform
 * and starts asynchronous authentication, and its callback sets mAuthenticated. Every report and
 * show method returns early until that flag is true, and the report methods also skip in the
 * editor. Achievements are looked up by name in the serialized achievements array, and
 * AchievementInfo picks the platform-specific ID.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

[System.Serializable]
public class AchievementInfo
{
	[SerializeField] string name;
    [SerializeField] string id;			// iOSのID
    [SerializeField] string id_Android;	// Andoridは別で読むように変更
    [SerializeField] float num;

	public string Name {
		get { return name; }
	}

	/// <summary>
	/// On Android the separate Android ID is returned, on any other platform the iOS one. An empty
	/// or null result makes the report methods skip that entry.
	/// </summary>
	public string ID {
		get {
			if(Application.platform == RuntimePlatform.Android) {
				return id_Android;
			}
			return id;
		}
	}

	/// <summary>
	/// A Num of 1 marks a one-step achievement, reported as complete; any other value is treated as
	/// incremental.
	/// </summary>
	public float Num {
		get { return num; }
	}
}

public class SocialManager : Singleton<SocialManager>
{
    [SerializeField]
    private AchievementInfo[] achievements;
    private bool mAuthenticated = false;


    /// <summary>
    /// Keeps the object the singleton resolves to across scene loads and destroys any other copy,
    /// so one manager and its login state survive.
    /// </summary>
    void Awake()
    {
        if(this == Instance)
            DontDestroyOnLoad(gameObject);
        else
            Destroy(gameObject);
    }

    // Use this for initialization
    void Start () {
    }
    
	public void LogIn()
	{
        mAuthenticated = false;
		GooglePlayGames.PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(OnAuthentication);
	}

    /// <summary>
    /// Casts Social.Active to PlayGamesPlatform, so LogIn must have activated that platform first.
    /// </summary>
    public void LogOut()
    {
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
        mAuthenticated = false;
        Debug.Log("ログアウトボタンがタッチされました。");
    }

    public void ReportScore(string leaderboardID, long score)
    {
        if(!mAuthenticated)
            return;

        if(Application.isEditor)
            return;
        
        Social.ReportScore(score, leaderboardID, OnReportedScore);
    }

    public void ReportAchievement(string name)
    {
        if(!mAuthenticated)
            return;

        if(Application.isEditor)
            return;

        // Every entry with a matching name is reported, so duplicate names report more than once.
        foreach(AchievementInfo achi in achievements)
        {
            if(achi.Name != name)
                continue;

            if(achi.ID == null || achi.ID.Length == 0)
                continue;

            if(achi.Num == 1)
                Social.ReportProgress(achi.ID, 100.0, OnReportedProgress);
            else
                ((GooglePlayGames.PlayGamesPlatform)Social.Active).IncrementAchievement(achi.ID, 1, OnReportedProgress);
        }
    }
    
    /// <summary>
    /// For example, num 2.7 on an incremental entry adds (int)2.7 = 2 steps. On a Num-1 entry, any
    /// num of 1 or more completes it, while 0.5 falls to the increment branch with (int)0.5 = 0.
    /// </summary>
    public void ReportAchievement(string name, float num)
    {
        if(!mAuthenticated)
            return;

        if(Application.isEditor)
            return;

        if(num == 0)
            return;

        foreach(AchievementInfo achi in achievements)
        {
			if(achi.Name != name)
				continue;
			
			if(achi.ID == null || achi.ID.Length == 0)
				continue;

			if(achi.Num == 1 && num >= achi.Num)
            	Social.ReportProgress(achi.ID, 100.0, OnReportedProgress);
			else
				((GooglePlayGames.PlayGamesPlatform)Social.Active).IncrementAchievement(achi.ID, (int)num, OnReportedProgress);
        }
    }
	
	/// <summary>
	/// Unlike the report methods, this has no editor check.
	/// </summary>
	public void ShowLeaderboardUI()
	{
		if(!mAuthenticated)
			return;

		Social.ShowLeaderboardUI();
	}

	public void ShowAchievementsUI()
	{
		if(!mAuthenticated)
			return;

		Social.ShowAchievementsUI();
	}

    void OnAuthentication(bool success)
    {
        if(success)
        {
            mAuthenticated = true;
            Debug.Log("complete login to social.");
        }
        else
        {
            Debug.Log("failed login.");
        }
    }

    void OnReportedScore(bool success)
    {
        if(success)
            Debug.Log("success report score.");
        else
            Debug.Log("failed report score.");
    }

    void OnReportedProgress(bool success)
    {
        if(success)
            Debug.Log("success report progress.");
        else
            Debug.Log("failed report progress.");
    }

    public bool Authenticated { get { return mAuthenticated; } }
}
