// Issue 5: the select scene's jobs, driven through the host from the title.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Each lookup starts from the object named GUICamera and walks the slash path below its
	/// transform, so every path in these tests is relative to that camera.
	/// </summary>
	static GameObject Gui(string path) { return GameObject.Find("GUICamera").transform.Find(path).gameObject; }
	static string Text(string path) { return Gui(path).GetComponent<Text>().text; }
	static string Sprite(string path) { return Gui(path).GetComponent<tk2dSprite>().CurrentSprite.name; }
	static GameManager Game { get { return Singleton<GameManager>.Instance; } }

	/// <summary>
	/// Every menu test begins here: Support.Start gives a fresh save folder and the scene command
	/// then loads the select scene; the folder is returned so a test can restart with Program.Start
	/// on the same saves and check what was written.
	/// </summary>
	static string Select()
	{
		string dir = Support.Start();
		Support.Run("scene BaseStageSelect");
		return dir;
	}

	[Fact]
	public void TournamentPageButtonPreviewsItsMatchAndStartsIt()
	{
		Select();
		// The save object is a private field, so reflection reaches it to mark stage 11 cleared
		// before the tournament menu opens; the preview's Clear mark checked below depends on
		// this.
		var save = (SaveData)typeof(GameManager).GetField("mSaveData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Game);
		save.stageInfo[11].IsClear = true;
		// The two page turns and the page button pick the tournament whose index, 11, the next
		// assertion checks.
		Support.Run("tap TournamentButton", "tap NextPage", "tap NextPage", "tap Page2Tournament3");
		Assert.Equal(11, Game.StageNo);
		// The level is shown one digit per sprite: stage 11 is previewed as level 12, the same
		// number the description text gives, so the first digit sprite ends in 1 and the second in
		// 2.
		Assert.Equal("num_d_1", Sprite("TournamentMatch/Window/Level/Num00"));
		Assert.Equal("num_d_2", Sprite("TournamentMatch/Window/Level/Num01"));
		Assert.Equal("50/100", Text("TournamentMatch/Canvas/Param01/Speed_Num"));
		// Tournament 11: rank 8 (three stars of the second style, two of the first), opponents 00 and 02.
		Assert.Equal("m_rank_srar02", Sprite("TournamentMatch/Window/Rank/Icon02"));
		Assert.Equal("m_rank_srar01", Sprite("TournamentMatch/Window/Rank/Icon03"));
		Assert.Equal("charaimage_00", Sprite("TournamentMatch/Window/Chara00/Chara"));
		Assert.Equal("charaimage_02", Sprite("TournamentMatch/Window/Chara01/Chara"));
		Assert.True(Gui("TournamentMatch/Window/Clear").activeSelf);
		Assert.Equal("Level 12 point match: beat the two opponents to clear it.", Text("TournamentMatch/Canvas/GameObject/Text"));
		// The wait covers the scene change; in SessionTests the new scene is present 62 waits
		// after a change starts, so 120 leaves room for it to finish.
		Support.Run("tap MatchStartButton", "wait 120");
		// Starting a tournament match leaves training off, and the two enemies loaded are the
		// opponents 00 and 02 that the preview showed.
		Assert.Equal(TrainingNumType.TrainingOff, Game.TrainingNum);
		Assert.Null(GameObject.Find("StageSelectManager"));
		Assert.NotNull(Object.FindObjectOfType<StageManager>());
		Assert.Equal(11, Game.StageNo);
		EnemyManager enemies = CharacterSingleton<EnemyManager>.Instance;
		Assert.Equal(new[] { 0, 2 }, new[] { enemies.GetCharacter(0).ModelNo, enemies.GetCharacter(1).ModelNo });
	}

	[Fact]
	public void TeamEditShowsBaseAndPowerUpBars()
	{
		Select();
		// A power-up of 20 is set before the screen opens; it shows only on Param01 and Chara01,
		// while Param00 keeps its base 50.
		Game.IsPowerUpCharacter[0, 1] = 20;
		Support.Run("tap TeamEditButton");
		Assert.Equal("charaimage_01", Sprite("TeamEdit/Chara01/Chara"));
		Assert.Equal("70/100", Text("TeamEdit/Param01/Attack_Num"));
		// Both bars scale at 0.43 per point: the base 50 gives 21.5 and base plus power-up, 70,
		// gives 30.1; the third argument compares to three decimal places.
		Assert.Equal(21.5f, Gui("TeamEdit/Chara01/Attack/Gage/Meter00").transform.localScale.x, 3);
		Assert.Equal(30.1f, Gui("TeamEdit/Chara01/Attack/Gage/Meter01").transform.localScale.x, 3);
		Assert.Equal("50/100", Text("TeamEdit/Param00/Attack_Num"));
	}

	[Fact]
	public void TrainingSelectShowsTheSecondCharacterAndStartsTheServeTraining()
	{
		Select();
		// The change button switches the shown character to 01, whose name sprite and serve text
		// are checked before training starts.
		Support.Run("tap TrainingButton", "tap TrainingChangePlayer");
		Assert.Equal("field_name_ply_01_jp", Sprite("TrainingSelect/Chara00/Name"));
		Assert.Equal("Serve training with character 01: serve into the far court.", Text("TrainingSelect/Param00/Chara_Text"));
		Support.Run("tap TrainingStartButton");
		// Starting selects serve training with the player flag set, and the chosen character 1 is
		// moved to the first slot of the pair, giving 1 then 0.
		Assert.Equal(TrainingNumType.TrainingServe, Game.TrainingNum);
		Assert.True(Game.TrainingPlayer);
		Assert.Equal(new[] { 1, 0 }, Game.IsUseCharaNum);
	}

	[Fact]
	public void LeaderBoardShowsTheOwnRowAndItsProfile()
	{
		Select();
		// With 3 wins out of 4 matches the own row shows a win rate of 3 / 4 × 100 = 75 written
		// with two decimals, and a dash in place of a rank number.
		Game.IsPlayerName = "Sally";
		Game.PlayerData.IsWinNumber = 3;
		Game.PlayerData.IsMatchNumber = 4;
		Support.Run("tap RankingButton");
		Assert.Equal("Sally", Text("LeaderBoard/MyRank/Name"));
		Assert.Equal("3", Text("LeaderBoard/MyRank/Wins"));
		Assert.Equal("75.00", Text("LeaderBoard/MyRank/WinRate"));
		Assert.Equal("-", Text("LeaderBoard/MyRank/RankNum"));
		// With no listed users the first list row hides its profile button, yet the own profile
		// still opens, and opening it hides the leaderboard.
		Assert.False(Gui("LeaderBoard/List/Frame_00/Button_profile").activeSelf);
		Support.Run("tap Button_profile");
		Assert.Equal("-", Text("UserInfo/RankNum"));
		Assert.False(Gui("LeaderBoard").activeSelf);
		// Opened again with two listed users: a row for each, under its own name.
		Game.UserList.AddRange(new[] { "Ann", "Bob" });
		// Reopening the board is what lists the added users; each row's rank is its position plus
		// one, so the second row shows 2, and only filled rows show a profile button.
		Support.Run("tap UserInfoClose", "tap LeaderBoardBack", "tap RankingButton");
		Assert.Equal("Ann", Text("LeaderBoard/List/Frame_00/Name"));
		Assert.Equal("Bob", Text("LeaderBoard/List/Frame_01/Name"));
		Assert.Equal("2", Text("LeaderBoard/List/Frame_01/RankNum"));
		Assert.True(Gui("LeaderBoard/List/Frame_01/Button_profile").activeSelf);
		Assert.False(Gui("LeaderBoard/List/Frame_02/Button_profile").activeSelf);
	}

	[Fact]
	public void HowToPlayTurnsPagesThenGoesBackToTheMenu()
	{
		Select();
		Support.Run("tap HowToPlayButton");
		// The menu is hidden while the guide is open; each Next shows the following page, and
		// after the third Next the guide window closes and the menu returns.
		Assert.True(Gui("HowToPlayGUI/Window/Page0").activeSelf);
		Assert.False(Gui("TopMenu").activeSelf);
		Support.Run("tap NextButton");
		Assert.False(Gui("HowToPlayGUI/Window/Page0").activeSelf);
		Assert.True(Gui("HowToPlayGUI/Window/Page1").activeSelf);
		Support.Run("tap NextButton", "tap NextButton");
		Assert.False(Gui("HowToPlayGUI/Window").activeSelf);
		Assert.True(Gui("TopMenu").activeSelf);
	}

	[Fact]
	public void VolumeSliderTouchedInTheMiddleGivesHalfAndIsSaved()
	{
		string dir = Select();
		// The tap lands in the slider's middle, which gives volume 0.5, a bar sprite scale of 12.5
		// and a cursor at local x 0.
		Support.Run("tap OptionButton", "tap BGMVolume");
		Assert.Equal(0.5f, Game.BGMVolume);
		Assert.Equal(12.5f, Gui("Option/BGMVolume/Bar").GetComponent<tk2dSprite>().scale.x, 3);
		Assert.Equal(0f, Gui("Option/BGMVolume/Cursor").transform.localPosition.x, 3);
		Support.Run("tap OptionBack");
		// Program.Start reloads from the same folder, so reading 0.5 back shows the volume was
		// written to the save.
		Program.Start(dir);
		Assert.Equal(0.5f, Game.BGMVolume);
	}

	[Fact]
	public void NameEntryRefusesBadNamesAndCutsGoodOnes()
	{
		string dir = Select();
		Support.Run("tap OptionButton");
		string[][] refused = {
			new[] { "a", "Please enter a name of at least 2 characters." },
			new[] { "ab cd", "Spaces cannot be used in a name." },
			new[] { "ｱｲｳ", "Half-width katakana cannot be used in a name." },
			new[] { "BitchQueen", "This name contains a word that cannot be used." } };
		// Each refused name must show its own message in the error popup and leave the name field
		// empty; the popup is closed before the next try.
		foreach (string[] r in refused)
		{
			Support.Run("tap NameButton", "text " + r[0], "wait 1");
			Assert.Equal(r[1], Text("Option/ErrorPopUp/Message"));
			Assert.True(Gui("Option/ErrorPopUp").activeSelf);
			Assert.Equal("", Text("Option/NameInput/NameText"));
			Support.Run("tap PopUpClose");
		}
		// A twelve-letter lower-case name is cut to its first ten letters, and a seven-character
		// full-width name to six, which then survives a restart.
		Support.Run("tap NameButton", "text abcdefghijkl", "wait 1");
		Assert.Equal("abcdefghij", Text("Option/NameInput/NameText"));
		Support.Run("tap NameButton", "text あいうえおかき", "wait 1");
		Assert.Equal("あいうえおか", Game.IsPlayerName);
		Program.Start(dir);
		Assert.Equal("あいうえおか", Game.IsPlayerName);
	}

	[Fact]
	public void LogInIsRefusedAndTheMenuGoesOn()
	{
		Select();
		var lines = new List<string>();
		// Engine output is collected into a list so the login failure message can be asserted.
		Engine.Output = lines.Add;
		// After the failed login the leaderboard button and the tournament button still respond,
		// ending on the open tournament select.
		Support.Run("tap LogInButton", "wait 5", "tap LeaderboardUIButton", "tap TournamentButton");
		Assert.Contains("failed login.", lines);
		Assert.False(Singleton<SocialManager>.Instance.Authenticated);
		Assert.True(Gui("TournamentSelect").activeSelf);
	}

	[Fact]
	public void NameRulesCheckInOrderAndMatchNGWords()
	{
		// WordChack returns true for a refused name and writes the reason through the ref
		// argument; error is not reset between the first calls because each refused call
		// overwrites it.
		TextInput.InputErrorInfo error = TextInput.InputErrorInfo.None;
		Assert.True(TextInput.WordChack("ｱ", ref error));
		Assert.Equal(TextInput.InputErrorInfo.LengthError, error);
		// A full-width space with two half-width katakana gives SpaceError rather than the
		// katakana error, so the space rule is checked first; three characters also pass the
		// length rule.
		Assert.True(TextInput.WordChack("\u3000ｱｲ", ref error));
		Assert.Equal(TextInput.InputErrorInfo.SpaceError, error);
		Assert.True(TextInput.WordChack("SHITe", ref error));
		Assert.Equal(TextInput.InputErrorInfo.NGWord, error);
		// The fourth name is refused as well, its reason left unchecked; error is reset before the
		// last name, which returns false and leaves error at None.
		Assert.True(TextInput.WordChack("あ死ねあ", ref error));
		error = TextInput.InputErrorInfo.None;
		Assert.False(TextInput.WordChack("Sally", ref error));
		Assert.Equal(TextInput.InputErrorInfo.None, error);
	}

	[Fact]
	public void NameLengthLimitDropsToSixForAnyFullWidthOrCapital()
	{
		// The limit is ten characters, dropping to six when any character is full-width or a
		// capital: eleven plain letters keep ten, a leading full-width letter or capital keeps
		// six, and eight plain letters stay whole.
		Assert.Equal("abcdefghij", TextInput.RemoveOutLength("abcdefghijk", "abcdefghijk"));
		Assert.Equal("あabcde", TextInput.RemoveOutLength("あabcdefgh", "あabcdefgh"));
		Assert.Equal("Abcdef", TextInput.RemoveOutLength("Abcdefgh", "Abcdefgh"));
		Assert.Equal("abcdefgh", TextInput.RemoveOutLength("abcdefgh", "abcdefgh"));
	}
}
