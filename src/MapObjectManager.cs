/*
 * Gathers the MoveObj and Target components under this object once in Awake. It then passes each
 * tween command to every gathered MoveObj and counts the Targets that report active. The arrays
 * are not refreshed after Awake, so objects added later are not reached.
 */
using UnityEngine;

public class MapObjectManager : Singleton<MapObjectManager> {

	public enum TargetActivType
	{
		 None
		,Oder
		,Random
		,Time
	};
	MoveObj[] targetMoveChild;
	Target[] targetChild;
	
	void Awake () {
		targetMoveChild = gameObject.GetComponentsInChildren<MoveObj> ();
		targetChild = gameObject.GetComponentsInChildren<Target> ();

	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartiTweenAll()
	{
		foreach (MoveObj c in targetMoveChild) 
		{
			c.StartiTween ();
		}							
	}
	public void EndiTweenAll()
	{
		foreach (MoveObj c in targetMoveChild) 
		{
			c.EndiTween ();
		}							
	}
	public void PauseiTweenAll()
	{
		foreach (MoveObj c in targetMoveChild) 
		{
			c.PauseiTween();
		}							
	}
	public void ResumeiTweenAll()
	{
		foreach (MoveObj c in targetMoveChild) 
		{
			c.ResumeiTween();
		}							
	}
	/// <summary>
	/// Returns 0 when no Target was gathered.
	/// </summary>
	public int ActiveCount()
	{
		int count = 0;
		foreach (Target c in targetChild) 
		{
			if(c.IsActive())
				count++;
		}
		return count;
	}
}
