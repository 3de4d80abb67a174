/*
 * Shows the Out, In, Net or Miss child object for 15 frames after DispGUI; Update then hides it
 * and, except after Net, starts the main GUI's point animation. Any result other than Net sets
 * End, so later calls are ignored until Init clears it, while a Net can still be replaced.
 */
using UnityEngine;

/// <summary>
/// アウト・イン・ネットのタイミング判定.
/// </summary>
public class InOutMiss : MonoBehaviour {

	// 表示するGUIの種類
	public enum Parts
	{
		OFF,
		Out,
		In,
		Net,
		Miss,
	}
	private Parts GUI;
	
	private bool End;						// trueの時には何もしない

	private int GUITimer;					// GUIを消すまでのフレーム数

	// Use this for initialization
	void Start () {
		GUI = Parts.OFF;
		GUITimer = 0;
	}
	
	// Update is called once per frame
	void Update () {

		if (GUITimer > 0)
		{
			GUITimer--;
			// The timer counts frames, not seconds, so the display lasts a shorter time at higher
			// frame rates.
			if(GUITimer == 0) {
				// 各一部のGUIを映さない.
				if (GUI == Parts.Out)
				{
					transform.Find("Out").gameObject.SetActive(false);
				}
				if (GUI == Parts.In)
				{
					transform.Find("In").gameObject.SetActive(false);
				}
				if (GUI == Parts.Net)
				{
					transform.Find("Net").gameObject.SetActive(false);
				}
				if (GUI == Parts.Miss)
				{
					transform.Find("Miss").gameObject.SetActive(false);
				}

				// ポイント演出
				if(GUI != Parts.Net) {
					Singleton<InGameGUIManager>.Instance.MainGUI.PointGetAnimation();
				}

				GUI = Parts.OFF;
			}
		}
	}

	// 各変数の初期化
	public void Init()
	{
		GUITimer = 0;
		GUI = Parts.OFF;
		End = false;
		transform.Find("Net").gameObject.SetActive(false);
	}

	public void DispGUI(Parts NewGUI)
	{
		if(End){
			return;
		}

		// Only Net needs hiding here; any other part sets End when shown, so DispGUI returns early
		// before reaching this.
		if (GUI != Parts.OFF)
		{
			// Netの時だけ
			if (GUI == Parts.Net)
			{
				transform.Find("Net").gameObject.SetActive(false);
			}
		}

		GUI = NewGUI;
		if(NewGUI != Parts.Net){
			End = true;
		}

		if (GUI == Parts.Out)
		{
			transform.Find("Out").gameObject.SetActive(true);
		}
		if (GUI == Parts.In)
		{
			transform.Find("In").gameObject.SetActive(true);
		}
		if (GUI == Parts.Net)
		{
			transform.Find("Net").gameObject.SetActive(true);
		}
		if (GUI == Parts.Miss)
		{
			transform.Find("Miss").gameObject.SetActive(true);
		}
		GUITimer = 15;
	}
}
