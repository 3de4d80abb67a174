// Issue 4: the title screen, save and load, a scene change with its fade, and the save rules they rest on.
using System.IO;
using UnityEngine;
using Xunit;

public class SessionTests
{
	/// <summary>
	/// Filter is the fade overlay under the Fade singleton, and Alpha reads its image's alpha,
	/// which the scene change test tracks.
	/// </summary>
	static GameManager Game { get { return Singleton<GameManager>.Instance; } }
	static GameObject Filter { get { return Singleton<Fade>.Instance.transform.Find("Filter").gameObject; } }
	static float Alpha { get { return Filter.transform.Find("FilterImage").GetComponent<UnityEngine.UI.Image>().color.a; } }

	[Fact]
	public void FirstStartShowsPolicyHowToPlaySavesAndStartLoadsStageSelectThenASecondStartShowsStart()
	{
		string dir = Support.Start();
		// The player file is deleted once the first screen is up, so its reappearance proves the
		// HowToPlay tap writes it.
		string player = Path.Combine(dir, "BeachValley_player.dat");
		Assert.NotNull(GameObject.Find("PrivacyPolicyGUI"));
		Assert.Null(GameObject.Find("StartButton"));
		File.Delete(player);
		Support.Run("tap HowToPlayButton");
		Assert.NotNull(GameObject.Find("HowToPlayGUI/Window/Page0"));
		Assert.Null(GameObject.Find("HowToPlayButton"));
		Assert.True(File.Exists(player));
		// Thirty waits after the start tap the title is still present, and after a hundred more
		// the stage select has replaced it.
		Support.Run("tap StartButton", "wait 30");
		Assert.NotNull(Object.FindObjectOfType<TitleManager>());
		Support.Run("wait 100");
		Assert.Null(Object.FindObjectOfType<TitleManager>());
		Assert.NotNull(Object.FindObjectOfType<StageSelectBase>());
		// The first start is over: a second start goes straight to the start button.
		Program.Start(dir);
		Assert.NotNull(GameObject.Find("StartButton"));
		Assert.Null(GameObject.Find("PrivacyPolicyGUI"));
		Assert.Null(GameObject.Find("HowToPlayButton"));
	}

	[Fact]
	public void SecondStartReadsBackWhatTheFirstSaved()
	{
		string dir = Support.Start();
		Game.IsPlayerName = "Sally";
		Game.IsUseCharaNum[0] = 5;
		Game.IsUseCharaNum[1] = 9;
		Game.BGMVolume = 0.25f;
		Game.SEVolume = 0.7f;
		// The HowToPlay tap is what writes the save, as the first test shows, so the restart reads
		// back the name, characters and volumes set just before it.
		Support.Run("tap HowToPlayButton");
		Program.Start(dir);
		Assert.Equal("Sally", Game.IsPlayerName);
		Assert.Equal(new[] { 5, 9 }, Game.IsUseCharaNum);
		Assert.Equal(0.25f, Game.BGMVolume);
		Assert.Equal(0.7f, Game.SEVolume);
		// The menu music, found by clip name, must be playing at the loaded BGM volume of 0.25.
		AudioSource bgm = System.Array.Find(Singleton<SoundManager>.Instance.gameObject.GetComponentsInChildren<AudioSource>(), s => s.clip.name == "MenuBGM");
		Assert.True(bgm.isPlaying);
		Assert.Equal(0.25f, bgm.volume);
	}

	[Fact]
	public void SceneChangeFadesOutLoadsThenFadesIn()
	{
		Support.Start();
		TitleManager before = Object.FindObjectOfType<TitleManager>();
		// Time.timeScale is 0 before the change, so the fade must advance on unscaled time; the
		// change sets it back to 1, asserted after the load.
		Time.timeScale = 0f;
		Game.LoadNextScene("Title");
		// After 30 waits the overlay is mid-fade, alpha between 0.1 and 0.99, and the old title is
		// still loaded; by 62 a new TitleManager exists while the overlay stays for the fade-in,
		// which ends by 124 with the overlay off at alpha 0.
		Support.Run("wait 30");
		Assert.True(Filter.activeSelf);
		Assert.InRange(Alpha, 0.1f, 0.99f);
		Assert.Equal(before, Object.FindObjectOfType<TitleManager>());
		Support.Run("wait 32");
		Assert.NotEqual(before, Object.FindObjectOfType<TitleManager>());
		Assert.True(Filter.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Support.Run("wait 62");
		Assert.False(Filter.activeSelf);
		Assert.Equal(0f, Alpha);
	}

	[Fact]
	public void VolumesAreStoredAsWholePercentAndAFreshSaveIsFull()
	{
		string dir = Support.Start();
		Assert.Equal(1f, Game.BGMVolume);
		Game.BGMVolume = 0.5f;
		Game.Save();
		// The system file starts with a double, skipped here, then the BGM volume as a whole
		// percent, 0.5 giving 50, then a stored 100 left at the fresh full default.
		using (BinaryReader reader = new BinaryReader(File.OpenRead(Path.Combine(dir, "BeachValley_system.dat"))))
		{
			reader.ReadDouble();
			Assert.Equal(50, reader.ReadInt32());
			Assert.Equal(100, reader.ReadInt32());
		}
	}

	[Fact]
	public void AMissingSaveFileIsWrittenWithDefaultsAndTheOthersAreRead()
	{
		string dir = Support.Start();
		Game.IsPlayerName = "Bob";
		Game.Save();
		// Only the stage file is deleted; the restart writes it again with defaults while the name
		// is still read from the files left in place.
		string stage = Path.Combine(dir, "BeachValley_stage.dat");
		File.Delete(stage);
		Program.Start(dir);
		Assert.True(File.Exists(stage));
		Assert.Equal("Bob", Game.IsPlayerName);
	}

	/// <summary>Chara and stage files of another slot count (an older 15, a larger 17) are read and rewritten at 16.</summary>
	[Fact]
	public void SaveFilesOfAnotherSlotCountAreReadAndRewritten()
	{
		string dir = Support.Start();
		// Each file is written by hand as a double, the slot count, then per slot one bool for
		// chara or two for stage, with only slot 3 true: 15 chara slots and 17 stage slots.
		foreach ((string name, int slots) in new[] { ("chara", 15), ("stage", 17) })
			using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(dir, "BeachValley_" + name + ".dat"))))
			{
				w.Write(0.0);
				w.Write(slots);
				for (int i = 0; i < slots; i++) { w.Write(i == 3); if (name == "stage") w.Write(i == 3); }
			}
		// After the restart slot 3's unlock and clear flags are read from both files, and each
		// file is rewritten with a count of 16.
		Program.Start(dir);
		var save = (SaveData)typeof(GameManager).GetField("mSaveData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Game);
		Assert.True(save.charaInfo[3].IsCharacterUnlock);
		Assert.True(Game.GetClearData(3));
		foreach (string name in new[] { "chara", "stage" })
			using (BinaryReader r = new BinaryReader(File.OpenRead(Path.Combine(dir, "BeachValley_" + name + ".dat"))))
			{
				r.ReadDouble();
				Assert.Equal(16, r.ReadInt32());
			}
	}
}
