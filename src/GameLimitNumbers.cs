using UnityEngine;

// <summary>
// 制限時間・ストロークの数字を表示するGUI.
// </summary>
public class GameLimitNumbers : MonoBehaviour
{
	// *******************************
	// private variable.
	// *******************************

	// スプライト.
	[SerializeField]
	private tk2dSprite titleSprite;

	// 時間のゲージ.
	[SerializeField]
	private NumberCounter timeNumbers;

	// ストロークのゲージ.
	[SerializeField]
	private NumberCounter strokeNumbers;

	// タイムのタイトル用スプライト名.
	[SerializeField]
	private string timeTitleSpriteName = null;
	// ストロークのタイトル用スプライト名.
	[SerializeField]
	private string strokeTitleSpriteName = null;

	// 階層.
	[SerializeField]
	private GameObject timeComma;

	/// <summary>
	/// タイム表示.
	/// </summary>
	public void SetTime(float time) {
		// Example: 125.7 seconds gives Minute 2.095 and Second 5.7, so the number is 2*100+5 =
		// 205, shown as 2:05 next to timeComma.
		float Minute = time / 60.0f;
		float Second = time % 60.0f;

		// The cast applies to Minute before the multiply, so the fractional minute is dropped.
		int SetNumber = (int)Minute * 100 + (int)Second;
		timeNumbers.SetNum(SetNumber);
	}

	/// <summary>
	/// クリアタイム.
	/// </summary>
	/// <param name="time"></param>
	/// <param name="timeLimit"></param>
	public void SetClearTime(float time, float timeLimit) {
		// Time used is the limit minus the time left. The added 1 rounds the truncated seconds up
		// before the split; 60-59.3=0.7 shows 001, not 000, and 59.3 shows 100, not 060.
		float use_time = timeLimit - time + 1.0f;
		float Minute = use_time / 60.0f;
		float Second = use_time % 60.0f;

		int SetNumber = (int)Minute * 100 + (int)Second;
		timeNumbers.SetNum(SetNumber);
	}

	/// <summary>
	/// ストローク数.
	/// </summary>
	/// <param name="num"></param>
	public void SetStroke(int num) {
		// ストロークを表示をセットする.
		strokeNumbers.SetNum(num);
	}
}
