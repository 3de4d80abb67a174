/*
 * Steps through instruction pages inside a how-to-play window. Open hides the earlier screen and
 * every page, then shows the window with page 0. NextHowToPlay hides the current page and shows
 * the next one. After the last page, Close hides the window and hands control to the first
 * configured target.
 */
using UnityEngine;

public class HowToPlayGUI : StageSelectBase
{
	[Header("操作説明画面")]
	[SerializeField] private GameObject m_HowToPlayWindow;
	[Header("操作説明を開く前の画面(優先度:1)")]
	[SerializeField] private GameObject m_BeforeGUI;
	[Header("操作説明の次に遷移する処理のObject(優先度:2)")]
	[SerializeField] private GameObject m_NextProcessingObject;
	[Header("操作説明の次に遷移する処理(優先度:2)")]
	[SerializeField] private string m_NextProcessing;
	[Header("操作説明の次に遷移する画面(優先度:3)")]
	[SerializeField] private GameObject m_NextGUI;
	[Header("操作説明オブジェクト")]
	[SerializeField] private GameObject[] m_HowToPlayObject;

    protected override void OpenProces()
    {
        GameObject titleObject = m_HowToPlayWindow.transform.Find("Title").gameObject;
        tk2dSprite title = titleObject.GetComponent<tk2dSprite>();
        // The title sprite name is the title prefix plus the language suffix from LanguageManager.
        title.spriteId = title.GetSpriteIdByName("menu_titile_howtoplay" + Singleton<LanguageManager>.Instance.ReturnLanguageString());
    }
    
	int mHowToPlayCount;
	void Update()
	{
	}

	private void NextHowToPlay()
	{
		Singleton<SoundManager>.Instance.PlaySE("SE_Decide");

		m_HowToPlayObject[mHowToPlayCount].SetActive(false);

		mHowToPlayCount++;
		// After the last page, the count equals the array length, so the window closes instead of
		// showing another page.
		if (mHowToPlayCount >= m_HowToPlayObject.Length)
		{
			Close();
			return;
		}

		m_HowToPlayObject[mHowToPlayCount].SetActive(true);
	}

	public void Open()
	{
		Singleton<SoundManager>.Instance.PlaySE("SE_Decide");

		if (m_BeforeGUI)
		{
			m_BeforeGUI.SetActive(false);
		}
		mHowToPlayCount = 0;
		for(int ix = 0; ix < m_HowToPlayObject.Length; ix++)
		{
			m_HowToPlayObject[ix].SetActive(false);
		}
		m_HowToPlayWindow.SetActive(true);
		m_HowToPlayObject[mHowToPlayCount].SetActive(true);
	}
	public void Close()
	{
		m_HowToPlayWindow.SetActive(false);
		bool handedOver = false;
		// Targets are tried in header priority order: the earlier screen, then a SendMessage call
		// by method name, then the next screen; only the first one set runs.
		if (m_BeforeGUI)
		{
			m_BeforeGUI.SetActive(true);
			handedOver = true;
		}
		else if (m_NextProcessingObject && m_NextProcessing != null)
		{
			m_NextProcessingObject.SendMessage(m_NextProcessing);
			handedOver = true;
		}
		else if (m_NextGUI)
		{
			m_NextGUI.SetActive(true);
			handedOver = true;
		}
		if (!handedOver)
		{
			Debug.LogError("HowToPlayGUI:正常に終了しませんでした。");
		}
	}
}
