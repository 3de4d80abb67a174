using UnityEngine;


	//各遮蔽物のサイズを保持クラス
	public class StageObjectCollision : MonoBehaviour 
	{
		//遮蔽物(敵チーム側から)から線をのばしてその長さを求める。
		[SerializeField]
		private float checkLength = 1.0f;

		// Use this for initialization
		void Awake () 
		{
	
		}

		void Start()
		{

		}

		void Update () 
		{
		}

		//チェックする線の長さ
		public float CheckLength
		{
			get{return checkLength;}
		}


}
