/*
 * Runs the title screen: starts the menu music and ocean sound, then branches on
 * PlayerData.IsFirstStartUp. While that flag is false, the privacy policy GUI is shown and
 * how-to-play can be opened. Once it is true, the start button replaces the how-to-play button.
 * TouchDisplay plays the decide sound and loads nextSceneName.
 */
using UnityEngine;

public class TitleManager : MonoBehaviour
{
	[SerializeField]
	private GameObject HowToPlayButton;
	[SerializeField]
	private GameObject StartButton;
	[SerializeField]
	private GameObject HowToPlayGUI;
	[SerializeField]
	[Header("プライバシーポリシーのGUI")]
	private GameObject PrivacyPolicyGUI;
	private GameObject touchSprite;
	[SerializeField]
	private string nextSceneName = "BaseStageSelect";

	void Start ()
	{
		Singleton<SoundManager>.Instance.PlayBGM( "MenuBGM", SoundManager.BGMType.Primary );
		Singleton<SoundManager>.Instance.PlaySE( "SE_Ocean", SoundManager.BGMType.Primary);
		if(!Singleton<GameManager>.Instance.PlayerData.IsFirstStartUp)
		{
			this.PrivacyPolicyGUI.SetActive(true);
		}
		else
		{
			this.HowToPlayButton.gameObject.SetActive(false);
			this.StartButton.gameObject.SetActive(true);
		}
	}

	private void TouchDisplay()
	{
		Singleton<SoundManager>.Instance.PlaySE( "SE_Decide" );
		Singleton<GameManager>.Instance.LoadNextScene( nextSceneName );
	}

	private void TouchHowToPlayDisplay()
	{
		Singleton<SoundManager>.Instance.PlaySE( "SE_Decide" );
		// The flag is false only until how-to-play has been opened once, so later taps just play
		// the sound.
		if(!Singleton<GameManager>.Instance.PlayerData.IsFirstStartUp)
		{
			this.OpenHowToPlay();
		}
	}

	private void OpenHowToPlay()
	{
		this.HowToPlayGUI.gameObject.SetActive(true);
		// The first start ends here: saved as soon as how-to-play opens, before the buttons are swapped over.
		Singleton<GameManager>.Instance.PlayerData.IsFirstStartUp = true;
		Singleton<GameManager>.Instance.Save();
		this.HowToPlayButton.gameObject.SetActive(false);
		this.StartButton.gameObject.SetActive(true);
	}
}
