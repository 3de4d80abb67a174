using UnityEngine;

public class BlockCollisionManager : MonoBehaviour {

	//ブロックアクションのコリジョンを保持する配列
    [SerializeField]
    [Header("ブロックアクションのコリジョン")]
    private GameObject[] m_BlockCollision;


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //ブロックコリジョンのゲッター
    public GameObject[] BlockCollision
    {
        get { return m_BlockCollision; }
    }

}
