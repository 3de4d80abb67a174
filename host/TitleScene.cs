// The Title scene: the kept managers (game, sound, fade, social), the GUI camera and the title screen
// driven by TitleManager (privacy policy, how-to-play, start).
using UnityEngine;

public static class TitleScene
{
	public static void Build()
	{
		GameObject game = global::Build.Object("GameManager", null, typeof(GameManager), typeof(DebugManager), typeof(AppInfo), typeof(LanguageManager));
		global::Build.Set(game.GetComponent<GameManager>(), "debugManager", game.GetComponent<DebugManager>());
		global::Build.Object("SoundManager", null, typeof(SoundManager));

		// The fade: a covering filter (renderer kept clear) holding the UI image whose alpha fades.
		GameObject fade = global::Build.Object("Fade", null, typeof(Fade));
		GameObject filter = global::Build.Object("Filter", fade, typeof(MeshRenderer));
		UnityEngine.UI.Image image = global::Build.Object("FilterImage", filter).AddComponent<UnityEngine.UI.Image>();
		image.color = new Color(0f, 0f, 0f, 0f);
		filter.SetActive(false);
		global::Build.Set(fade.GetComponent<Fade>(), "filter", filter);
		global::Build.Set(fade.GetComponent<Fade>(), "filterSecond", image);

		global::Build.Object("SocialManager", null, typeof(SocialManager));

		GameObject gui = global::Build.GuiCamera();

		GameObject title = global::Build.Object("TitleManager", null, typeof(TitleManager));
		TitleManager manager = title.GetComponent<TitleManager>();

		GameObject policy = Sprite("PrivacyPolicyGUI", gui, 0f, 60f, typeof(AutoScaleSprite));
		policy.SetActive(false);
		GameObject howToPlayButton = Button("HowToPlayButton", gui, title, "TouchHowToPlayDisplay", -250f);
		GameObject startButton = Button("StartButton", gui, title, "TouchDisplay", -250f);
		startButton.SetActive(false);

		// How-to-play: pages turned by NextButton; after the last one it hands on to TouchDisplay.
		GameObject howToPlay = global::Build.Object("HowToPlayGUI", gui, typeof(HowToPlayGUI));
		GameObject window = Sprite("Window", howToPlay, 0f, 60f, typeof(AutoScaleSprite));
		Sprite("Title", window, 0f, 200f, typeof(AutoScaleSprite));
		GameObject[] pages = { Sprite("Page0", window, 0f, 0f, typeof(AutoScaleSprite)), Sprite("Page1", window, 0f, 0f, typeof(AutoScaleSprite)) };
		pages[1].SetActive(false);
		// Under the window it goes with it; the window's AutoScaleSprite moves only marked children.
		GameObject next = Button("NextButton", window, howToPlay, "NextHowToPlay", 0f);
		next.GetComponent<BoxCollider>().size = new Vector3(600f, 300f, 1f);
		next.AddComponent<AutoScaleSprite>();
		HowToPlayGUI howToPlayGUI = howToPlay.GetComponent<HowToPlayGUI>();
		global::Build.Set(howToPlayGUI, "m_HowToPlayWindow", window);
		global::Build.Set(howToPlayGUI, "m_NextProcessingObject", title);
		global::Build.Set(howToPlayGUI, "m_NextProcessing", "TouchDisplay");
		global::Build.Set(howToPlayGUI, "m_HowToPlayObject", pages);
		howToPlay.SetActive(false);

		global::Build.Set(manager, "HowToPlayButton", howToPlayButton);
		global::Build.Set(manager, "StartButton", startButton);
		global::Build.Set(manager, "HowToPlayGUI", howToPlay);
		global::Build.Set(manager, "PrivacyPolicyGUI", policy);
	}

	static GameObject Sprite(string name, GameObject parent, float x, float y, System.Type scaler)
	{
		return global::Build.Object(name, parent, new Vector3(x, y, 10f), typeof(tk2dSprite), scaler);
	}

	static GameObject Button(string name, GameObject parent, GameObject target, string message, float y)
	{
		return global::Build.Button(name, parent, target, message, new Vector3(0f, y, 10f), 240f, 80f);
	}
}
