using UnityEngine;

/// <summary>
/// Copies only the x position of the Transform picked by the point's serveNow each frame; y and z
/// stay.
/// </summary>
public class SetPosition : MonoBehaviour {

    // 数字で指定してください
    [SerializeField]
    Transform[] targetTransform ;

    [SerializeField]
    ControllerPoint point ;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        UpdatePositionX();

	}

    // X位置同期用
    void UpdatePositionX(  ) {

        Vector3 position = transform.position ;
        // serveNow cast to int indexes targetTransform, so the array needs an entry for each
        // serveNow value.
        position.x = targetTransform[ ( int )point.serveNow ].position.x;

        transform.position = position;
    }
}
