/*
 * At start, hides the iPhone object and shows the Android object, skipping whichever is
 * unassigned.
 */
using UnityEngine;

public class SwitchPlatform : MonoBehaviour
{

	[SerializeField]
	private GameObject iPhoneObj = null;
	[SerializeField]
	private GameObject androidObj = null;

	// Use this for initialization
	void Start()
	{
		if (iPhoneObj != null)
		{
			iPhoneObj.SetActive(false);
		}
		if (androidObj != null)
		{
			androidObj.SetActive(true);
		}
	}
}
