using UnityEngine;

public class TournamentSelect : SelectBase {

    // Use this for initialization
    void Start ()
	{
		// Four pages, matching the four tournaments per page used by the match preview.
		mMaxPage = 4;
		DispUpdate();
		
    }
    
    // Update is called once per frame
    void Update () {
		
	}
}
