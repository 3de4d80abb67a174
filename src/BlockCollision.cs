using UnityEngine;

//ブロックをしたかどうかを確認するやつ。
public class BlockCollision : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
