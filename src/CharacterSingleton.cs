using UnityEngine;

/// <summary>
/// Adds the lazily found Instance to a team manager; CharacterSingletonBase keeps its own Awake.
/// </summary>
public class CharacterSingleton<T> : CharacterSingletonBase where T : CharacterSingletonBase
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
