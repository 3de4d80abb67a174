/*
 * Runs a persistent full-screen fade built on iTween ValueTo. A value moves between 0 and 1,
 * UpdateFade writes it into the UI image's alpha, and the completion handler can send a message to
 * a caller's object. Only one callback is stored, so starting a fade replaces the callback of any
 * fade still running.
 */
using UnityEngine;
using System.Collections;

public class Fade : Singleton<Fade>
{
	[SerializeField]
	private GameObject filter;

	[SerializeField]
	private UnityEngine.UI.Image filterSecond;
	
	public float DefaultFadeTime
	{
		get{ return defaultFadeTime; }
	}
	[SerializeField]
	private float defaultFadeTime = 1.0f;		
		
	private GameObject mCallbackTarget;
		
	private string mCallbackMethodName;

	private void Awake()
	{
		// Only the instance that Fade.Instance returns survives scene loads; any other copy
		// destroys itself.
		if( this == Fade.Instance ) {
			DontDestroyOnLoad(this.gameObject);
		}
		else {
			Destroy(this.gameObject);
		}
	}
	
	public void FadeIn()
	{
		FadeIn(defaultFadeTime, null, null);
	}

	public void FadeIn(float time)
	{
		FadeIn(time, null, null);
	}
	    
    public void FadeIn(float time, GameObject callbackTarget, string callbackMethodName)
	{
		mCallbackTarget = callbackTarget;
		mCallbackMethodName = callbackMethodName;
		
		var args = new Hashtable();
		args.Add("from", 1.0f);
		args.Add("to", 0.0f);
		args.Add("time", time);
		// Ignoring the time scale keeps the fade moving while Time.timeScale is 0.
		args.Add("ignoretimescale", true);
		args.Add("oncompletetarget", gameObject);
		args.Add("onupdate", "UpdateFade");
		args.Add("oncomplete", "CompleteFadeIn");
		iTween.ValueTo(gameObject, args);
	}
	    
    public void FadeOut()
	{
		FadeOut(defaultFadeTime, null, null);
	}

	public void FadeOut(float time)
	{
		FadeOut(time, null, null);
	}
	    
    public void FadeOut(float time, GameObject callbackTarget, string callbackMethodName)
	{
		mCallbackTarget = callbackTarget;
		mCallbackMethodName = callbackMethodName;
		
		var args = new Hashtable();
		args.Add("from", 0.0f);
		args.Add("to", 1.0f);
		args.Add("time", time);
		args.Add("ignoretimescale", true);
		args.Add("oncompletetarget", gameObject);
		args.Add("onupdate", "UpdateFade");
		args.Add("oncomplete", "CompleteFadeOut");
		iTween.ValueTo(gameObject, args);	
		
		// The filter object is switched on for a fade-out and switched off again in
		// CompleteFadeIn.
		filter.SetActive(true);
	}
	
	private void UpdateFade(float alpha)
	{
		
		// The filter material's alpha is held at 0 on every step, so only filterSecond shows the
		// fade.
		Color filterColor = filter.GetComponent<Renderer>().material.color;
		filterColor.a = 0;
		filter.GetComponent<Renderer>().material.color = filterColor;
		
		Color imageColor = filterSecond.color;
		imageColor.a = alpha;
		filterSecond.color = imageColor;
	}
	
	private void CompleteFadeIn()
	{
		filter.SetActive(false);
		
		//CompleteFadeIn でコールバックを呼ぶパターン
		if( (mCallbackTarget != null ) && (mCallbackMethodName != null) && (mCallbackMethodName.Length > 0) )
		{
			mCallbackTarget.SendMessage(mCallbackMethodName);
		}
	}
	
	private void CompleteFadeOut()
	{
		Debug.Log("CompleteFadeOut");
		//CompleteFadeOut でコールバックを呼ぶパターン
		if( (mCallbackTarget != null ) && (mCallbackMethodName != null) && (mCallbackMethodName.Length > 0) ) 
		{
			mCallbackTarget.SendMessage(mCallbackMethodName);			
		}		
	}
}
