/*
 * Tracks whether the castle has been broken and plays its break effect only on the first break
 * request; later requests are ignored and report false.
 */
using UnityEngine;

public class Castle : MonoBehaviour {

	private Animator mAnimator;

	private bool mBreakFlag;

	public bool BreakFlg{
		get{return mBreakFlag;}
	}

	void Awake()
	{
		mAnimator = this.GetComponentInChildren<Animator>();
		mBreakFlag = false;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only the first call sets the flag, plays the sound, sets the animator bool and restarts the
	/// "Start" state, then returns true; every later call returns false.
	/// </summary>
	public bool CastleBreak()
	{
		if(mBreakFlag){
			return false;
		}
		
		mBreakFlag = true;
		SoundManager.Instance.PlaySE("SE_Castle");
		Debug.Log("CastleBreak");
		mAnimator.SetBool("IsCastleBreak",true);
		
		mAnimator.Play("Start");

		return true;
	}
}
