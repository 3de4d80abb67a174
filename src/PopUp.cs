using UnityEngine;

/// <summary>
/// ポップアップ。Open で表示し、中のボタン（メッセージ "Close"）で閉じる。
/// </summary>
public class PopUp : MonoBehaviour
{
	public void Open()
	{
		this.gameObject.SetActive(true);
	}

	private void Close()
	{
		this.gameObject.SetActive(false);
	}
}
