using UnityEngine;

/// <summary>
/// Marks an object Active or Wait; it starts Active unless set otherwise in the Inspector.
/// </summary>
public class Target : MonoBehaviour {

	public enum State{
		Wait,
		Active,
	}

	// Use this for initialization
	void Awake () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public bool IsActive(){
		if( state == Target.State.Active ){
			return true;
		}else{
			return false;
		}
	}

	[SerializeField]
	State state = State.Active;
}
