/*
 * Destroys its own game object once targetAnimation stops playing, polling once per frame from a
 * coroutine started in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleEffect : MonoBehaviour
{
	[SerializeField]
	private Animation targetAnimation;
	[SerializeField]
	private string soundName;
	
	private void Start()
	{
		StartCoroutine("WaitAnimationEnd");
	}
	
	private IEnumerator WaitAnimationEnd()
	{
		while( targetAnimation.isPlaying ) {
			yield return 0;
		}
		Destroy(gameObject);
	}
}
