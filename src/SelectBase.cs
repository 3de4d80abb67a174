/*
 * Shows one page of buttons at a time using GameManager.PageNum, so the current page is kept in
 * GameManager and not here. NextPage and BackPage are private and reached by message; they step
 * within 0 to mMaxPage - 1 and then redraw. With mMaxPage 4, page 3 hides the next arrow and page
 * 0 hides the back arrow; with the default of 1, both arrows are hidden.
 */
using UnityEngine;

/// <summary>
/// ページ切り替えのある選択画面。現在のページは GameManager.PageNum。
/// </summary>
public class SelectBase : MonoBehaviour
{
	protected int mMaxPage = 1;

	// ページごとのボタンの親
	[SerializeField] protected GameObject[] pageObject;
	[SerializeField] protected GameObject nextButton;
	[SerializeField] protected GameObject backButton;

	// 現在のページのボタンだけを表示し、端のページではページ送りボタンを隠す
	protected void DispUpdate()
	{
		int page = Singleton<GameManager>.Instance.PageNum;
		for(int i = 0; i < pageObject.Length; i++)
		{
			pageObject[i].SetActive(i == page);
		}
		nextButton.SetActive(page < mMaxPage - 1);
		backButton.SetActive(page > 0);
	}

	private void NextPage()
	{
		if(Singleton<GameManager>.Instance.PageNum < mMaxPage - 1)
		{
			Singleton<GameManager>.Instance.PageNum++;
		}
		DispUpdate();
	}

	private void BackPage()
	{
		if(Singleton<GameManager>.Instance.PageNum > 0)
		{
			Singleton<GameManager>.Instance.PageNum--;
		}
		DispUpdate();
	}
}
