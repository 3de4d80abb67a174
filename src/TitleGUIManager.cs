/*
 * Drives the title screen tap: Start finds the touch_start prompt by name, and TouchDisplay hides
 * it, plays a sound, then shows the how-to-play screen if the tutorial isn't played, otherwise
 * asks GameManager to load nextSceneName.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleGUIManager : MonoBehaviour {

    /// <summary>
    /// Public but not serialized, so it is never filled from the Inspector and must be assigned
    /// from code.
    /// </summary>
    [System.NonSerialized]
    public GameObject PrivacyPolicyGUI;

    [SerializeField]
    private GameObject HowToPlayGUI;
    private GameObject touchSprite;
    [SerializeField]
    private string nextSceneName = "BaseStageSelect";

    // Use this for initialization
    void Start() {
        // GameObject.Find returns only active objects, so the prompt must be active when Start
        // runs for TouchDisplay to work.
        touchSprite = GameObject.Find("touch_start");
    }



    void TouchDisplay() {
        touchSprite.SetActive(false);
        Singleton<SoundManager>.Instance.PlaySE("SE_Decide");

        //チュートリアルを終了していない場合にはチュートリアルがスタートする
        if (!Singleton<GameManager>.Instance.PlayerData.IsTutorialPlayed) {
            OpenHowToPlay();
        }
        //終了している場合にはステージ選択に戻る,ゲーム開始
        else {
            Singleton<GameManager>.Instance.LoadNextScene(nextSceneName);
        }
    }

    //遊び方GUIを表示するメソッド
    void OpenHowToPlay() {
        HowToPlayGUI.gameObject.SetActive(true);
    }

}
