/*
 * Open stores the button name before OpenProces runs, so a subclass can build its display from
 * that name, and it activates the object only afterwards. Open() passes an empty name.
 */
using UnityEngine;

/// <summary>
/// 選択画面の基底。ボタンから開かれ、押されたボタンの名前を覚えてから OpenProces で表示を作る。
/// </summary>
public class StageSelectBase : MonoBehaviour
{
	// 押されたボタンの名前（TOP画面から開いた場合は空）
	protected string pushButtonName = string.Empty;

	// 画面ごとの表示処理
	protected virtual void OpenProces()
	{
	}

	// TOP画面から開く
	public void Open()
	{
		Open(string.Empty);
	}

	public void Open(string buttonName)
	{
		pushButtonName = buttonName;
		OpenProces();
		this.gameObject.SetActive(true);
	}

	public void Close()
	{
		this.gameObject.SetActive(false);
	}
}
