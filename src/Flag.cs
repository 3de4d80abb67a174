using UnityEngine;

public class Flag : MonoBehaviour {

	//何個目のフラグか
	private int flagIndex;

	private bool mCatchFlag;


	void Awake()
	{

	}

	// Use this for initialization
	void Start () {
		mCatchFlag = false;
		// Registers with the manager in Start, so FlagManager must exist first and the index
		// follows spawn order.
		flagIndex = FlagManager.Instance.SetFlagData(this);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//フラグをキャッチしたかどうか
	public bool	CatchFlag{
		get{return mCatchFlag;}
		set{mCatchFlag = value;}
	}
	 


}
