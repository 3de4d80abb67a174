/*
 * Marks a point on the ground under a tracked transform. Each frame it copies that transform's x
 * and z and pins the height to 0.01, and SetUpdatePosition switches which object it follows.
 */
using UnityEngine;
using System;

public class ControllerPoint : MonoBehaviour {

	//更新する物体の参照
	private Transform updateObject;

	//誰を更新するか
	[NonSerialized]
	public SERVE_NOW serveNow;
	public enum SERVE_NOW{
		CHARA_1,
		CHARA_21,
	}

	void Awake()
	{
		updateObject = transform;

	}

	void Update () {

		//プレイヤーの少し上に常にある
		Vector3 pos = updateObject.position;
		pos.y = 0.01f;
		transform.position = pos;

	}

	//追いかける物体を入れる
	public void SetUpdatePosition(SERVE_NOW nowPlayer, Transform objectPlyer)
	{
		serveNow = nowPlayer;
		updateObject = objectPlyer;
	}
}
