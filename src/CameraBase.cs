using UnityEngine;

/// <summary>
/// Base camera; subclasses override UpdateImmediately and SetActive. ChaseFlg is write-only and
/// defaults to true.
/// </summary>
public class CameraBase: MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// このカメラを即時更新させる
	public virtual void UpdateImmediately(){
	}

    /// <summary>
    /// Activates or deactivates the whole GameObject, so Update stops while inactive.
    /// </summary>
    public virtual void SetActive( bool active ) {
        gameObject.SetActive( active );
    }

	public bool ChaseFlg{
		set{
			mChaseFlg = value;
		}
	}

	// 追従フラグ
	[SerializeField]
	protected bool mChaseFlg = true ;

}
