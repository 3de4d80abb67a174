using UnityEngine;



public class TrainingInfoGUI : MonoBehaviour
{
	private CharacterSingletonBase mMyManager;
	//触れたときの加算点
	public int scoreValue = 1;
	private Vector3 mPointPos = new Vector3( 0.0f, 0.0f, 0.0f );

	// Use this for initialization
	void Awake () {
		// Awake runs when the object is made, so the count is reset before Init raises it.
		ScoreManager_ballcount.BallCount_Num_score = ScoreManager_ballmaxcount.BallCount_MaxNum_score;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Init( CharacterSingletonBase manager )
	{
		mMyManager = manager;
		// Adds again on every Init call, so linking twice counts twice.
		ScoreManager_ballcount.BallCount_Num_score = ScoreManager_ballcount.BallCount_Num_score + scoreValue;
		if ( mMyManager.GetPointFlg ) {
			ScoreManager.Success_Num_score = ScoreManager.Success_Num_score + scoreValue;
		}
	}

	//ON/OFF
	public void SetActive( bool Active )
	{
		gameObject.SetActive( Active );
	}
}
