/*
 * Shows one team's character portraits, point count and serve marker. Init links to the team's
 * manager and sets each portrait from the model number of the character at the same index. If
 * points were just gained, it plays the point animations; otherwise it shows the total at once. A
 * team whose marker is showing but has lost the serve blinks the marker, then passes to the other
 * team's panel, which shows its own marker and the next button.
 */
using UnityEngine;
using System.Collections;

public class TeamInfoGUI : MonoBehaviour
{
	/// <summary>
	/// Three blinks of 0.1 s shown and 0.3 s hidden take 1.2 s before the serve passes over.
	/// </summary>
	static int FlashingAnimationNum = 3;
	static float DispTime = 0.1f;
	static float HideTime = 0.3f;

	[SerializeField]
	CharactorInfoGUI[] characterInfo = null;
	[SerializeField]
	NumberCounter pointInfo = null;
	[SerializeField]
	tk2dSprite serveRight = null;
	[SerializeField]
	TeamInfoGUI otherTeamInfo = null;
	[SerializeField]
	GameObject nextButton = null;
	[SerializeField]
	FallBouncingAnimation moveAnimation = null;
	[SerializeField]
	SpriteAlphaBouncingAnimation alphaAnimation = null;

	CharacterSingletonBase mMyManager = null;
	Vector3 mPointPos = Vector3.zero;

	// Use this for initialization
	void Start()
	{
		// Captured so EndMoveAnimation can put the point display back where it started.
		this.mPointPos = this.moveAnimation.transform.localPosition;
		this.pointInfo.SetNum(0);
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void Init(CharacterSingletonBase manager)
	{
		this.mMyManager = manager;

		for (int i = 0; i < this.characterInfo.Length; i++)
		{
			this.characterInfo[i].Init(this.mMyManager.GetCharacter(i).ModelNo);
		}

		if (this.mMyManager.GetPointFlg == true)
		{
			this.moveAnimation.StartAnimation(AppInfo.Instance.ResolutionScale);
			this.alphaAnimation.StartAnimation();
		}
		else
		{
			this.pointInfo.SetNum(StageManager.Instance.GetTeamPoint(this.mMyManager));
		}

		// If the marker is shown and this team still has the serve, the next button appears at
		// once. A hidden marker leaves the next button to the other team's panel.
		if (this.serveRight.gameObject.activeSelf == true &&
			this.mMyManager.ServeRight == false)
		{
			this.StartCoroutine("ChangeServeRight");
		}
		else if (this.serveRight.gameObject.activeSelf == true &&
			this.mMyManager.ServeRight == true)
		{
			nextButton.SetActive(true);
		}
	}

	IEnumerator ChangeServeRight()
	{
		for(int i = 0; i < FlashingAnimationNum; i++)
		{
			this.serveRight.gameObject.SetActive(true);
			yield return new WaitForSeconds(DispTime);
			this.serveRight.gameObject.SetActive(false);
			yield return new WaitForSeconds(HideTime);
		}
		otherTeamInfo.DispServeRight();
	}

	void DispServeRight()
	{
		this.serveRight.gameObject.SetActive(true);
		nextButton.SetActive(true);
	}

	void EndMoveAnimation()
	{
		// The total is written only when the move animation ends, so the count stays unchanged
		// while the animation plays.
		this.pointInfo.SetNum(StageManager.Instance.GetTeamPoint(this.mMyManager));
		this.moveAnimation.transform.localPosition = this.mPointPos;
	}

	void EndAlphaAnimation()
	{
		this.moveAnimation.GetComponent<tk2dSprite>().color = new Color(255f, 255f, 255f, 1f);
	}
}
