// The BaseStageSelect scene: the GUI camera, the top menu and the select screens (tournament select and
// preview, team edit, training select, ranking with the user profile, how-to-play, options with the
// volume sliders and the name entry), joined by StageSelectManager; the social buttons send their
// messages to the kept SocialManager.
using UnityEngine;
using UnityEngine.UI;

public static class StageSelectScene
{
	public static void Build()
	{
		// The social buttons below send to this object, so a SocialManager must already be in the
		// scene when Build runs; FindObjectOfType gives null otherwise, and reading .gameObject
		// then throws.
		GameObject social = Object.FindObjectOfType<SocialManager>().gameObject;

		GameObject gui = global::Build.GuiCamera();
		Node("BG", gui, 0f, 0f, typeof(tk2dSprite), typeof(AutoScaleBG));

		// It is built with no parent, so Node's z rule does not apply to it. The screens reach it
		// through button messages that name its private methods, and it reaches them through the
		// fields set at the end of Build.
		GameObject managerObj = global::Build.Object("StageSelectManager", null, typeof(StageSelectManager));
		StageSelectManager manager = managerObj.GetComponent<StageSelectManager>();

		// Top menu
		GameObject top = Node("TopMenu", gui, 0f, 0f);
		// Each message names a private method of StageSelectManager, such as OpenTournamentSelect
		// or OpenTeamEdit, and the button reaches it by that name; renaming either side breaks the
		// button.
		Button("TournamentButton", top, managerObj, "OpenTournamentSelect", -240f, 150f);
		Button("TeamEditButton", top, managerObj, "OpenTeamEdit", 0f, 150f);
		Button("TrainingButton", top, managerObj, "OpenTrainingSelect", 240f, 150f);
		Button("RankingButton", top, managerObj, "OpenLeaderBoard", -240f, 50f);
		Button("OptionButton", top, managerObj, "OpenOption", 240f, 50f);
		// These four target the SocialManager's GameObject instead of the manager, so their
		// messages must match SocialManager's methods.
		Button("LogInButton", top, social, "LogIn", -330f, -150f);
		Button("LogOutButton", top, social, "LogOut", -110f, -150f);
		Button("LeaderboardUIButton", top, social, "ShowLeaderboardUI", 110f, -150f);
		Button("AchievementsUIButton", top, social, "ShowAchievementsUI", 330f, -150f);

		// Tournament select: four pages of four tournament buttons (the name's last digit is the number in the page)
		GameObject select = Node("TournamentSelect", gui, 0f, 0f, typeof(TournamentSelect));
		GameObject[] pages = new GameObject[4];
		tk2dButton[] tournaments = new tk2dButton[16];
		// Index p*4+i runs from 0 to 15 in page order: page 2, button 3 is tournaments[11], named
		// Page2Tournament3. These buttons get no message target; StageSelectManager.Start hooks
		// their pressed event, and PushTournamentButton passes the button's name on to
		// TournamentMatch.
		for (int p = 0; p < 4; p++)
		{
			pages[p] = Node("Page" + p, select, 0f, 0f);
			for (int i = 0; i < 4; i++)
				tournaments[p * 4 + i] = Button("Page" + p + "Tournament" + i, pages[p], null, null, -330f + 220f * i, 50f).GetComponent<tk2dButton>();
		}
		// Set writes into the TournamentSelect component. These fields belong to SelectBase, whose
		// private NextPage and BackPage are the messages of the two arrow buttons.
		Set(select, "pageObject", pages);
		Set(select, "nextButton", Button("NextPage", select, select, "NextPage", 330f, -150f));
		Set(select, "backButton", Button("BackPage", select, select, "BackPage", -330f, -150f));
		Button("TournamentSelectBack", select, managerObj, "OpenTop", 0f, -250f);
		// Every screen is wired first and then hidden, so only the top menu stays active;
		// StageSelectManager switches screens with CloseAll and Open.
		select.SetActive(false);

		// Tournament preview
		GameObject match = Node("TournamentMatch", gui, 0f, 0f, typeof(TournamentMatch));
		Node("Title", match, 0f, 280f, typeof(tk2dSprite), typeof(AutoScaleSprite));
		GameObject window = Node("Window", match, 0f, 0f, typeof(tk2dSprite), typeof(AutoScaleSprite));
		GameObject level = Node("Level", window, -196f, 200f, typeof(tk2dSprite), typeof(AutoScaleSprite));
		Node("Num00", level, 40f, 0f, typeof(tk2dSprite), typeof(AutoScaleSprite));
		Node("Num01", level, 70f, 0f, typeof(tk2dSprite), typeof(AutoScaleSprite));
		GameObject rank = Node("Rank", window, 150f, 200f);
		// Five rank icons, Icon00 to Icon04, sit in a row 30 apart, from x 0 to 120 under Rank.
		for (int j = 0; j < 5; j++) Node("Icon0" + j, rank, 30f * j, 0f, typeof(tk2dSprite), typeof(AutoScaleSprite));
		// The preview windows get one meter per stat, while the team edit windows get two.
		CharaWindow(Node("Chara00", window, -200f, 0f, typeof(tk2dSprite), typeof(AutoScaleSprite)), 1);
		CharaWindow(Node("Chara01", window, 200f, 0f, typeof(tk2dSprite), typeof(AutoScaleSprite)), 1);
		Node("Clear", window, 0f, 120f, typeof(tk2dSprite), typeof(AutoScaleSprite));
		GameObject canvas = Node("Canvas", match, 0f, 0f);
		// The text sits two levels below Canvas, under an empty node named GameObject, and its
		// AutoTextSetter is given that same Text as its only target.
		GameObject description = Node("Text", Node("GameObject", canvas, 0f, 0f), 0f, 150f, typeof(Text), typeof(AutoTextSetter));
		Set(description, "texts", new Text[] { description.GetComponent<Text>() });
		Set(match, "windowObject", window);
		// There is one column of stat numbers per character, at the same x as the window it
		// belongs to.
		Set(match, "canvasObject", new GameObject[] { StatTexts("Param00", canvas, -200f), StatTexts("Param01", canvas, 200f) });
		Button("MatchStartButton", match, managerObj, "StartMatch", 200f, -250f);
		Button("MatchBack", match, managerObj, "OpenTournamentSelect", -200f, -250f);
		match.SetActive(false);

		// Team edit: the two chosen characters
		GameObject team = Node("TeamEdit", gui, 0f, 0f, typeof(TeamEdit));
		Set(team, "windowObject", new GameObject[] { CharaWindow(Node("Chara00", team, -200f, 0f, typeof(tk2dSprite), typeof(AutoScaleSprite)), 2), CharaWindow(Node("Chara01", team, 200f, 0f, typeof(tk2dSprite), typeof(AutoScaleSprite)), 2) });
		Set(team, "canvasObject", new GameObject[] { StatTexts("Param00", team, -200f), StatTexts("Param01", team, 200f) });
		Button("TeamEditBack", team, managerObj, "OpenTop", 0f, -250f);
		team.SetActive(false);

		// Training select: one character, its description, the serve training start
		GameObject training = Node("TrainingSelect", gui, 0f, 0f, typeof(TrainingSelect));
		// Training has a single window and a single stat column, passed as plain objects instead
		// of the arrays used in team edit.
		Set(training, "windowObject", CharaWindow(Node("Chara00", training, -200f, 0f, typeof(tk2dSprite), typeof(AutoScaleSprite)), 2));
		GameObject trainingCanvas = StatTexts("Param00", training, -200f);
		// It is placed 400 to the right of a column that sits at -200, so the description lands at
		// x 200, where team edit shows its second window.
		GameObject charaText = Node("Chara_Text", trainingCanvas, 400f, 0f, typeof(Text), typeof(AutoTextSetter));
		Set(charaText, "texts", new Text[] { charaText.GetComponent<Text>() });
		Set(training, "canvasObject", trainingCanvas);
		// ChangeTrainingPlayer reopens this screen without CloseAll, so the screen redraws in
		// place.
		Button("TrainingChangePlayer", training, managerObj, "ChangeTrainingPlayer", -250f, -250f);
		Button("TrainingStartButton", training, managerObj, "StartTraining", 250f, -250f);
		Button("TrainingBack", training, managerObj, "OpenTop", 0f, -250f);
		training.SetActive(false);

		// Ranking: rank rows Frame_00.. and the player's own row; a profile button opens the user info
		GameObject board = Node("LeaderBoard", gui, 0f, 0f, typeof(LeaderBoard));
		GameObject list = Node("List", board, 0f, 0f, typeof(RectTransform));
		// Rows Frame_00 to Frame_04 sit at y 220, 150, 80, 10 and -60. The player's own row
		// follows at -170, below the list and outside it.
		for (int i = 0; i < 5; i++) RankRow("Frame_0" + i, list, 220f - 70f * i);
		GameObject own = RankRow("MyRank", board, -170f);
		// The profile is a sibling of the ranking under the GUI camera, not its child, so it can
		// be shown while the ranking is hidden; its Close shows leaderBoardObject again.
		GameObject info = Node("UserInfo", gui, 0f, 0f, typeof(UserInfoGUI));
		Set(info, "leaderBoardObject", board);
		// Set picks UserInfoGUI here, because the Text components sit on child nodes and Set only
		// looks at components on the object itself.
		Set(info, "rankText", Node("RankNum", info, -200f, 100f, typeof(Text)).GetComponent<Text>());
		Set(info, "nameText", Node("Name", info, 0f, 100f, typeof(Text)).GetComponent<Text>());
		Set(info, "winsText", Node("Wins", info, 200f, 100f, typeof(Text)).GetComponent<Text>());
		// Close is private in UserInfoGUI, so this message is the only way to reach it.
		Button("UserInfoClose", info, info, "Close", 0f, -250f);
		info.SetActive(false);
		Set(board, "parentObject", list);
		Set(board, "myParentObject", own);
		Set(board, "transferObject", info);
		Button("LeaderBoardBack", board, managerObj, "OpenTop", 0f, -250f);
		board.SetActive(false);

		// How to play: its own Open hides the top menu and shows page 0; NextButton turns the pages, then back to the top
		GameObject howToPlay = Node("HowToPlayGUI", gui, 0f, 0f, typeof(HowToPlayGUI));
		GameObject howWindow = Node("Window", howToPlay, 0f, 60f, typeof(tk2dSprite), typeof(AutoScaleSprite));
		Node("Title", howWindow, 0f, 200f, typeof(tk2dSprite), typeof(AutoScaleSprite));
		GameObject[] howPages = new GameObject[3];
		for (int i = 0; i < 3; i++) howPages[i] = Node("Page" + i, howWindow, 0f, 0f, typeof(tk2dSprite), typeof(AutoScaleSprite));
		// Under the window's sprite AutoScaleSpriteButton defers to it, and the window's AutoScaleSprite moves only marked children.
		Button("NextButton", howWindow, howToPlay, "NextHowToPlay", 0f, -310f).AddComponent<AutoScaleSprite>();
		howWindow.SetActive(false);
		Set(howToPlay, "m_HowToPlayWindow", howWindow);
		Set(howToPlay, "m_BeforeGUI", top);
		Set(howToPlay, "m_HowToPlayObject", howPages);
		// This button is added to the top menu only after that screen is wired, at y 50 between
		// the ranking and option buttons. HowToPlayGUI.Open, not the manager, switches screens for
		// this one.
		Button("HowToPlayButton", top, howToPlay, "Open", 0f, 50f);

		// Options: BGM and SE sliders, the player name with its error pop-up
		GameObject option = Node("Option", gui, 0f, 0f);
		// Each slider is a button with no message, and its VolumeController handles the input; the
		// two sliders differ only in VolumeType and height.
		Slider("BGMVolume", option, VolumeController.VolumeType.BGM, 150f);
		Slider("SEVolume", option, VolumeController.VolumeType.SE, 50f);
		GameObject popUp = Node("ErrorPopUp", option, 0f, -150f, typeof(PopUp));
		Button("PopUpClose", popUp, popUp, "Close", 0f, -60f);
		// Tapping the name opens the keyboard through TextInput.DispKeyboard. An invalid name
		// shows the matching error text file in the pop-up, through the AutoTextSetter set below.
		GameObject input = Node("NameInput", option, 0f, -50f, typeof(TextInput));
		Button("NameButton", input, input, "DispKeyboard", 0f, 0f);
		Set(input, "nameText", Node("NameText", input, -250f, 0f, typeof(Text)).GetComponent<Text>());
		// The message lives inside the pop-up, so the error text is visible only while the pop-up
		// is.
		GameObject message = Node("Message", popUp, 0f, 0f, typeof(Text), typeof(AutoTextSetter));
		Set(message, "texts", new Text[] { message.GetComponent<Text>() });
		Set(input, "autoTextSetter", message.GetComponent<AutoTextSetter>());
		Set(input, "lengthErrorTextFileName", "Text/NameLengthError");
		Set(input, "spaceErrorTextFileName", "Text/NameSpaceError");
		Set(input, "halfKatakanaErrorTextFileName", "Text/NameHalfKatakanaError");
		Set(input, "nGWordErrorTextFileName", "Text/NameNGWordError");
		Set(input, "errorPopUp", popUp.GetComponent<PopUp>());
		popUp.SetActive(false);
		// CloseOption saves through GameManager before returning to the top, so leaving by this
		// button keeps the volume and the name.
		Button("OptionBack", option, managerObj, "CloseOption", -330f, -250f);
		// The option screen has no component of its own, so the manager shows and hides it as a
		// plain GameObject.
		option.SetActive(false);

		global::Build.Set(manager, "topMenu", top);
		// GetComponent gives null unless TournamentSelect derives from SelectBase; in the same
		// way, the other screens must derive from StageSelectBase.
		global::Build.Set(manager, "tournamentSelect", select.GetComponent<SelectBase>());
		global::Build.Set(manager, "tournamentMatch", match.GetComponent<StageSelectBase>());
		global::Build.Set(manager, "teamEdit", team.GetComponent<StageSelectBase>());
		global::Build.Set(manager, "trainingSelect", training.GetComponent<StageSelectBase>());
		global::Build.Set(manager, "leaderBoard", board.GetComponent<StageSelectBase>());
		global::Build.Set(manager, "optionMenu", option);
		// These are the sixteen buttons built above, in page order.
		global::Build.Set(manager, "tournamentButtons", tournaments);
	}

	static GameObject Node(string name, GameObject parent, float x, float y, params System.Type[] components)
	{
		// The position is local to the parent. Objects directly under one named GUICamera get z 10
		// and all deeper nodes get z 0, so only the screen roots carry the depth offset and their
		// children stay level with them.
		return global::Build.Object(name, parent, new Vector3(x, y, parent.name == "GUICamera" ? 10f : 0f), components);
	}

	/// <summary>Sets a serialized field of the object's only game component.</summary>
	static void Set(GameObject go, string field, object value)
	{
		// The search includes inactive objects, but the check keeps only components on go itself
		// that come from the game's own assembly, so Text and other UI components are passed over.
		// The first match wins, and if nothing matches the value is dropped without an error.
		foreach (MonoBehaviour c in go.GetComponentsInChildren<MonoBehaviour>(true))
		{
			if (c.gameObject == go && c.GetType().Assembly == typeof(StageSelectManager).Assembly) { global::Build.Set(c, field, value); return; }
		}
	}

	static GameObject Button(string name, GameObject parent, GameObject target, string message, float x, float y)
	{
		// Every button is 200 by 60; the sliders resize their collider afterwards.
		return global::Build.Button(name, parent, target, message, new Vector3(x, y, 0f), 200f, 60f);
	}

	/// <summary>A character window: portrait, name and a gauge with meters per stat.</summary>
	static GameObject CharaWindow(GameObject window, int meters)
	{
		Node("Chara", window, 0f, 100f, typeof(tk2dSprite), typeof(AutoScaleSprite));
		Node("Name", window, 0f, 40f, typeof(tk2dSprite), typeof(AutoScaleSprite));
		// The stat rows sit at y 0, -30 and -60, matching StatTexts. Each row gets a Gage holding
		// meters from Meter00 upward, all placed at the gage's origin.
		string[] stats = { "Attack", "Speed", "Defence" };
		for (int s = 0; s < 3; s++)
		{
			GameObject gage = Node("Gage", Node(stats[s], window, 0f, -30f * s, typeof(tk2dSprite), typeof(AutoScaleSprite)), 0f, 0f, typeof(tk2dSprite), typeof(AutoScaleSprite));
			for (int m = 0; m < meters; m++) Node("Meter0" + m, gage, 0f, 0f, typeof(tk2dSprite), typeof(AutoScaleSprite));
		}
		return window;
	}

	static GameObject StatTexts(string name, GameObject parent, float x)
	{
		GameObject go = Node(name, parent, x, 0f);
		// The number texts sit at x 100 and y 0, -30 and -60, beside the stat rows of the window
		// placed at the same x.
		Node("Attack_Num", go, 100f, 0f, typeof(Text));
		Node("Speed_Num", go, 100f, -30f, typeof(Text));
		Node("Defence_Num", go, 100f, -60f, typeof(Text));
		return go;
	}

	static GameObject RankRow(string name, GameObject parent, float y)
	{
		GameObject row = Node(name, parent, 0f, y);
		// The profile button has no message target.
		Button("Button_profile", row, null, null, 330f, 0f);
		Node("RankNum", row, -330f, 0f, typeof(Text));
		Node("Name", row, -150f, 0f, typeof(Text));
		Node("Wins", row, 50f, 0f, typeof(Text));
		Node("WinRate", row, 180f, 0f, typeof(Text));
		return row;
	}

	static void Slider(string name, GameObject parent, VolumeController.VolumeType type, float y)
	{
		GameObject go = Button(name, parent, null, null, 0f, y);
		// The collider is widened to 440 by 40 so that the whole bar, which starts 200 left of
		// centre, can be touched.
		go.GetComponent<BoxCollider>().size = new Vector3(440f, 40f, 1f);
		VolumeController volume = go.AddComponent<VolumeController>();
		global::Build.Set(volume, "volumeType", type);
		// VolumeController scales the bar's length and the cursor's range to the screen; the bar's start only moves.
		global::Build.Set(volume, "barSprite", Node("Bar", go, -200f, 0f, typeof(tk2dSprite), typeof(AutoScalePosition)).GetComponent<tk2dSprite>());
		global::Build.Set(volume, "cursorSprite", Node("Cursor", go, 0f, 0f, typeof(tk2dSprite)));
	}
}
