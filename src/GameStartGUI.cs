/*
 * Runs the game-start sequence: opening the screen activates the Ready sprite and starts its
 * falling animation, scaled by the app's resolution scale, and the public Go and vanish methods
 * start the later animations. GameMainStart asks the GUI manager to switch to the screen that has
 * a component named MainGUI, which closes this one.
 */
using UnityEngine;

/// <summary>
/// ゲーム開始時のGUIのクラス.
/// </summary>
public class GameStartGUI : GUIBase
{
	// *******************************
	// private variable.
	// *******************************

	// Ready.
	[SerializeField]
	private FallBouncingAnimation readySprite = null;

	// Go.
	[SerializeField]
	private ScaleBouncingAnimation goSprite = null;

	// スタート前の画像のアニメーション.
	[SerializeField]
	private SpriteAlphaBouncingAnimation[] startGoVanish = null;

	// スタート時1の画像のアニメーション.
	[SerializeField]
	private SpriteAlphaBouncingAnimation[] endGoVanish = null;

	// start method.
	void Start () {
	}
	
	// update method	
	void Update () {

	}


	// GUIを開く時の処理.
	public override void OpenStart(){
		// ゲーム開始のアニメーションを始める.
		StartAnimation();
	}

	// GUIを閉じる時の処理.
	public override void CloseStart(){
		
	}

	// 開始時のアニメーション.
	public void StartAnimation(){
		// アニメーションをはじめる.
		StartReadySpriteAnimation();
	}
	
	/// <summary>
	/// Ready状態のGOスプライトを呼び出す.
	/// </summary>
	public void StartReadySpriteAnimation(){
		// ゲームオブジェクトを起動状態にする.
		readySprite.gameObject.SetActive(true);
		// スプライトのアニメーションを起動する.
		readySprite.StartAnimation(Singleton<AppInfo>.Instance.ResolutionScale);
	}
	
	/// <summary>
	/// ReadyスプライトからGoスプライトへに繰り上げる.
	/// </summary>
	public void StartGoSpriteAnimation(){
		// ゲームオブジェクトを起動状態にする.
		goSprite.gameObject.SetActive(true);
		// スプライトのアニメーションを起動する.
		goSprite.StartAnimation();
	}

	/// <summary>
	/// StartGoVanish and EndGoVanish differ only in which inspector array of fade animations they
	/// start together.
	/// </summary>
	public void StartGoVanish() {
		// スプライトのアニメーションを起動する.
		foreach (SpriteAlphaBouncingAnimation vanishAnimation in startGoVanish) {
			// Each animation is only started here; the loop does not wait for any of them to
			// finish.
			vanishAnimation.StartAnimation();
		}
	}

	public void EndGoVanish() {
		// スプライトのアニメーションを起動する.
		foreach (SpriteAlphaBouncingAnimation vanishAnimation in endGoVanish) {
			vanishAnimation.StartAnimation();
		}
	}

	// ゲームメインスタート
	public void GameMainStart(){
		// インスタンスを取得する
		InGameGUIManager mgr = Singleton<InGameGUIManager>.Instance;
		// 呼び出し先のGUIをセットする
		mgr.SetStringChangeGUI("MainGUI");
	}
}
