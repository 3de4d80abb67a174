using UnityEngine;

/// <summary>
/// Both overrides are empty, so only the shared steps in the base Common methods run: ClearJudge
/// and the end-of-stage branching.
/// </summary>
public class ScoreAttackFlow : StageFlowBase {

	// Use this for initialization
	void Start () {				
	}
	
	// Update is called once per frame
	void Update () {	
	}
	protected override void ResultEnd ()
	{
	}
	protected override void ResultCheck ()
	{
	}
}
