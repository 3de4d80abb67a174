/*
 * Starts a looping iTween move on this object by a configured offset from where it starts, and
 * exposes stop, pause and resume for that tween.
 */
using UnityEngine;
using System.Collections;

public class MoveObj : MonoBehaviour 
{
	[SerializeField]
	private iTween.LoopType loopType = iTween.LoopType.loop;					//iTweenでのループの動き方(loop,pingpong,none)のいずれか
	[SerializeField]
	private iTween.EaseType easeType = iTween.EaseType.linear;					//iTweenでの動く感じ(spring,easeInOutSineなど)のいずれか

	//移動初期化　移動させたいときにはこの値に移動先を設定する。基本ねここに入れたほうがいい。
	[SerializeField]
	private Vector3 moveTo = Vector3.zero;										//移動先

	//スタート時の初期化
	void Start () 
	{
		StartiTween();
	}

	//毎フレームの更新
	void Update () 
	{
	}

	//iTweenの設定
	public void StartiTween()
	{
		Hashtable hashTable = new Hashtable();
		// Only non-zero axes are added, so the other axes are not tweened. For example, moveTo
		// (0,2,0) at height 1 moves to y=3 and leaves x and z as they are.
		if (moveTo.x != 0)
		{
			hashTable.Add("x" , transform.position.x + moveTo.x);
		}
		if (moveTo.y != 0)
		{
			hashTable.Add("y" , transform.position.y + moveTo.y);
		}
		if (moveTo.z != 0)
		{
			hashTable.Add("z" , transform.position.z + moveTo.z);
		}
		hashTable.Add("looptype" , loopType);
		hashTable.Add("easeType" , easeType);
		//移動の設定(時間はInspector上から調整)
		iTween.MoveTo( gameObject , hashTable );
	}

	//移動の終了
	public void EndiTween()
	{
		iTween.Stop( gameObject );
	}

	//移動の中断
	public void PauseiTween()
	{
		iTween.Pause( gameObject );
	}

	//移動の再開
	public void ResumeiTween()
	{
		iTween.Resume( gameObject );
	}

}
