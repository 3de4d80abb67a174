// Issue 8: the self-running components as the host's scenes place them.
using UnityEngine;
using Xunit;

public class ComponentTests
{
	/// <summary>
	/// At 1920 x 960 (ratios 2 and 1.5 to the native 960 x 640) a top-level GUI sprite under GUICamera moves by
	/// the per-axis ratios and grows by the smaller one; its marked child takes the smaller one on both.
	/// </summary>
	[Fact]
	public void AutoScaleSpriteFitsAGuiSpriteToTheScreen()
	{
		Support.Start();
		Support.Run("screen 1920 960", "scene BaseStageSelect", "tap TeamEditButton", "wait 1");
		Transform window = GameObject.Find("GUICamera/TeamEdit/Chara01").transform;
		Assert.Equal(new Vector3(400f, 0f, 0f), window.position);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1f), window.GetComponent<tk2dSprite>().scale);
		Transform portrait = window.Find("Chara");
		Assert.Equal(new Vector3(0f, 150f, 0f), portrait.localPosition);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1f), portrait.GetComponent<tk2dSprite>().scale);
	}

	/// <summary>
	/// The serve training's pieces made at run time: a flash panel with no renderer set takes its own and flashes on
	/// a point; a training info given its point at once keeps it past its first frame.
	/// </summary>
	[Fact]
	public void TrainingPanelAndInfoMadeAtRunTime()
	{
		Support.Start();
		Support.Run("scene BaseGameMain", "wait 1");
		GameObject panel = new GameObject("Panel");
		panel.AddComponent<MeshRenderer>();
		Color hit = panel.AddComponent<FlashPanel>().HitColor;
		Support.Run("wait 1");
		Singleton<GameManager>.Instance.TrainingGetPoint = true;
		Support.Run("wait 1");
		Assert.Equal(hit, panel.GetComponent<MeshRenderer>().material.color);
		Assert.False(Singleton<GameManager>.Instance.TrainingGetPoint);
		ScoreManager_ballmaxcount.BallCount_MaxNum_score = 5;
		new GameObject("Info").AddComponent<TrainingInfoGUI>().Init(CharacterSingleton<PlayerManager>.Instance);
		Support.Run("wait 1");
		Assert.Equal(6, ScoreManager_ballcount.BallCount_Num_score);
	}
}
