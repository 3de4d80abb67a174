/*
 * Base for switchable in-game screens: Open and Close toggle the serialized GUI object and call
 * the overridable hooks, and ChangeGUIMySelf has the manager close all listed screens, then open
 * this one.
 */
using UnityEngine;

/// <summary>
/// GUIの基底クラス.
/// </summary>
public class GUIBase : MonoBehaviour
{
    // GUIのオブジェクト.
    [SerializeField]
    protected GameObject GUI;

    // GUIを開く.
    public void Open()
    {
        // OpenStart runs only on a hidden-to-shown change; opening an already open screen does
        // nothing, and Close mirrors this.
        if (GUI.activeSelf == false)
        {
            GUI.SetActive(true);
            OpenStart();
            Debug.Log("OPEN " + this);
        }
    }

    // GUIを開く時の処理.
    public virtual void OpenStart()
    {
    }

    // GUIを閉じる.
    public void Close()
    {
        if (GUI.activeSelf == true)
        {
            GUI.SetActive(false);
            CloseStart();
            Debug.Log("CLOSE " + this);
        }
    }

    // GUIを閉じる時の処理.
    public virtual void CloseStart()
    {
    }

    /// <summary>
    /// GUIを変更.
    /// </summary>
    public virtual void ChangeGUIMySelf()
    {
        // インスタンスを取得する
        InGameGUIManager guiManager = Singleton<InGameGUIManager>.Instance;
        // 呼び出し先を設定する
        guiManager.CnageGUI(this);
    }

}
