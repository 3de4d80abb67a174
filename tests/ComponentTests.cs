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
}
