/*
 * Keeps a shadow mesh under its parent: each frame it casts a ray straight down from the parent's
 * position, shifted by an offset, against the Ground layer only. It places and tilts the shadow at
 * the hit point and hides the mesh when nothing is hit or no parent is set.
 */
using UnityEngine;

public class RoundShadow : MonoBehaviour {

    // 地表からオフセット分浮かせたところからRayを発射する
    // (文字通り値はマイナスにしておくこと)
    [SerializeField]
    private float raycastOffsetHeight;

    // 影のRenderer
    MeshRenderer mMeshRenderer;

    // 地面のレイヤーマスク
    int mLayerMask;

    // Use this for initialization
	void Start () {

        // 影のRendererを取得
        mMeshRenderer = transform.GetComponentInChildren<MeshRenderer>( );
        if ( mMeshRenderer == null ) {
            Debug.LogError( "no MeshRenderer in " + gameObject.name );
        }

        // 地面のレイヤーマスクを構築
        mLayerMask = ( 1 << LayerMask.NameToLayer( "Ground" ) );
    }
	
	// Update is called once per frame
	void Update () {

        // 影のターゲットがセットされてなかったらエラー
        if ( transform.parent == null ) {
            mMeshRenderer.enabled = false;
            Debug.LogError( "no parent!" );
            return;
        }

        // The offset is added to the parent's y, so a negative value starts the ray below the
        // parent.
        RaycastHit hit;

        // 影のターゲットの座標を取得
        Vector3 org = transform.parent.position;

        // オフセット分浮かせる
        org.y += raycastOffsetHeight;

        // 地面のGridColliderから下にむかって飛ばしてみる
        if ( Physics.Raycast( org, -Vector3.up, out hit, Mathf.Infinity, mLayerMask ) ) {

            // 当たっていたら使わせてもらう
            transform.position = hit.point;

            // 接地面方向に合わせて傾ける
            transform.rotation = Quaternion.FromToRotation( Vector3.up, hit.normal );

            // 影を表示しておく
            mMeshRenderer.enabled = true;
        }
        else {
            // 当たっていなかったら影を非表示
            mMeshRenderer.enabled = false;
        }
    }
}
