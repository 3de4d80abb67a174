/*
 * Tints this object's material with BeforeColor at start, then switches it to HitColor whenever
 * GameManager reports a training point.
 */
using UnityEngine;

public class FlashPanel : MonoBehaviour {
	public Renderer rend;
	public Color BeforeColor = new Color(0f,0f,0f,0f), HitColor = new Color(0f,1f,0f,1f);
	// Use this for initialization
	void Start ()
	{
		rend = GetComponent<Renderer>();		
		// 元々の色
		rend.material.shader = Shader.Find("_Color");     
		rend.material.SetColor("_Color", BeforeColor);
		// シューダの適応
		rend.material.shader = Shader.Find("Custom/FadeShader");
		rend.material.SetColor("_MainColor", BeforeColor);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Singleton<GameManager>.Instance.TrainingGetPoint){
			rend.material.color = HitColor;
			// Clearing the flag makes each reported point trigger the switch only once.
			Singleton<GameManager>.Instance.TrainingGetPoint = false;
		}	
	}
}
