/*
 * Runs a stage through its phases. Each public Common method does the shared work for its phase,
 * then calls a protected virtual hook that subclasses may override and that is empty here. Serving
 * resets the ball, the GUI and both character managers. Touch input goes to the Player at the
 * given index. Results pass through StageManager's clear judgement. The stage then ends by
 * returning to course select or showing the failure screen, or it moves on to the next stage.
 */
using UnityEngine;

public class StageFlowBase : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	#region ゲームフロー分省略
	public void GameInitCommon()
	{				
		GameInit();
	}
	protected virtual void GameInit(){}
	
	public void ServeStartCommon()
	{
		Singleton<InGameGUIManager>.Instance.MainGUI.GetSubController ().Disable ();		
		// Every serve puts the ball back at the same fixed point, (1, 1, 0).
		Singleton<BallManager>.Instance.transform.position = new Vector3(1.0f , 1.0f , 0.0f);
		Singleton<StageManager>.Instance.ReturnWait();
		Singleton<InGameGUIManager>.Instance.MainGUI.UpdatePoint ();
		CharacterSingleton<PlayerManager>.Instance.ServeInitCommon();
		CharacterSingleton<EnemyManager>.Instance.ServeInitCommon();
		Singleton<InGameGUIManager>.Instance.SetStringChangeGUI ("ServeGUI");
		Singleton<BallManager>.Instance.ShotHitFlag = false;
		ServeStart();
	}
	protected virtual void ServeStart(){}
	
	public void TouchStartCommon()
	{		
		TouchStart();
	}
	protected virtual void TouchStart(){}
	
	/// <summary>
	/// The character at control_player must be a Player, or the cast throws InvalidCastException
	/// before the hook runs.
	/// </summary>
	public void TouchEndCommon(int control_player)
	{
		((Player)CharacterSingleton<PlayerManager>.Instance.GetCharacter(control_player)).InputEnd();
		TouchEnd();
	}
	protected virtual void TouchEnd(){}
	public void TouchUpdateCommon(Vector3 key_point , int control_player)
	{
		((Player)CharacterSingleton<PlayerManager>.Instance.GetCharacter(control_player)).InputUpdate(key_point);
		TouchUpdate();
	}
	protected virtual void TouchUpdate(){}
	
	public void PointResultCommon()
	{
		Singleton<InGameGUIManager>.Instance.SetStringChangeGUI ("PointResultGUI");		
		PointResult();
	}
	protected virtual void PointResult(){}
	
	public void ResultCheckCommon()
	{
		Singleton<StageManager>.Instance.ClearJudge();		
		ResultCheck();
	}
	protected virtual void ResultCheck(){}
	public void ResultStartCommon()
	{
		Singleton<InGameGUIManager>.Instance.SetStringChangeGUI ("ResultGUI");
		ResultStart();
	}
	protected virtual void ResultStart(){}
	
	public void ResultEndCommon()
	{					
		// The subclass hook runs before StageManager's end and clear flags are read.
		ResultEnd();
		if (Singleton<StageManager>.Instance.GameEndFlg) 
		{
			Debug.Log ("END");
			if(Singleton<StageManager>.Instance.GameClearFlg)
			{
				Debug.Log ("END Clear");
				// After clearing a training stage with TrainingPlayer set, the first two
				// IsUseCharaNum entries trade places.
				if(Singleton<GameManager>.Instance.TrainingNum != TrainingNumType.TrainingOff && Singleton<GameManager>.Instance.TrainingPlayer == true)
				{
					int tmp = Singleton<GameManager>.Instance.IsUseCharaNum[0];
					Singleton<GameManager>.Instance.IsUseCharaNum[0] = Singleton<GameManager>.Instance.IsUseCharaNum[1];
					Singleton<GameManager>.Instance.IsUseCharaNum[1] = tmp;
					
				}
				Singleton<InGameGUIManager>.Instance.BackToCouseSelect();
			}
			else
			{	
				Debug.Log ("END Falde");
				Singleton<InGameGUIManager>.Instance.SetStringChangeGUI("MissionFaldeGUI");
			}
		}
		else
		{			
			Debug.Log ("Next");
	        // This branch runs when GameEndFlg is false, whatever GameClearFlg holds.
	        Singleton<InGameGUIManager>.Instance.NextStage();
		}
	}
	protected virtual void ResultEnd(){}
	
	#endregion
}
