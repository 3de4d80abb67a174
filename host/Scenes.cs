// The scenes of the built game: each builder creates a scene's objects from the game's components.
using UnityEngine;

public static class Scenes
{
	public const string First = "Title";

	public static void Register()
	{
		Engine.RegisterScene(First, TitleScene.Build);
		Engine.RegisterScene("BaseStageSelect", StageSelectScene.Build);
		Engine.RegisterScene("BaseGameMain", GameMainScene.Build);
	}
}
