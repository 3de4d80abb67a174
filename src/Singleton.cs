using UnityEngine;

/// <summary>
/// Base of the scene-wide managers. Instance is looked up on first use and cached, so it works
/// from other objects' Awake and keeps naming the first instance while later copies remove
/// themselves (Fade, SocialManager, GameManager).
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// A destroyed instance compares equal to null, so the next scene's copy is found.
			if(instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
