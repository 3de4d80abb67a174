using UnityEngine;
using System.Collections;

/// <summary>
/// 評価GUIクラス.
/// </summary>
public class EvaluationGUI : MonoBehaviour {

    /// <summary>
    /// 評価スプライト.
    /// </summary>
    [SerializeField]
    private tk2dSprite evaluationSprite = null;

    /// <summary>
    /// GUIを表示しているカメラ.
    /// </summary>
    [SerializeField]
    private Camera GUICamera;

    /// <summary>
    /// サブコントローラークラス.
    /// </summary>
    [SerializeField]
    private SubControllerGUI subController = null;

    /// <summary>
    /// 矢印の位置を補正する値.
    /// </summary>
    [SerializeField]
    private float correctionPositionY = 0;

    /// <summary>
    /// 評価テキストが表示されるまでの時間.
    /// </summary>
    [SerializeField]
    private float waitTime = 0;

    /// <summary>
    /// アニメーションのフラグ.
    /// </summary>
    private bool animationFlag = false;

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// アニメーションが終了した時に呼ばれる処理.
    /// </summary>
    private void AnimationEnd() {
        // Clearing the flag also ends AnimationCoroutine on its next frame check, so the flag and
        // the sprite's active state go off together.
        animationFlag = false;
        evaluationSprite.gameObject.SetActive(false);
    }

    /// <summary>
    ///  アニメーションが終了した時に呼ばれる処理.
    /// </summary>
    private void AnimationContinuation() {
        // Second half of the pop-up: iTween calls this by name after the grow tween, then shrinks
        // the sprite back to zero over 0.5 seconds and calls AnimationEnd.
        Hashtable scaleHash = new Hashtable();
        scaleHash.Add("scale", new Vector3(0, 0, 1));
        scaleHash.Add("time", 0.5f);
        scaleHash.Add("delay", 0.0f);
        scaleHash.Add("oncompletetarget", this.gameObject);
        scaleHash.Add("oncomplete", "AnimationEnd");
        iTween.ScaleTo(evaluationSprite.gameObject, scaleHash);
    }

    /// <summary>
    /// 評価の表示.
    /// </summary>
    /// <param name="state"></param>
    public void DisplayEvaluation(SubControllerGUI.COLOR_STATE state) {
        // Started by string name, so renaming WaitAnimation breaks this call without a compile
        // error.
        StartCoroutine("WaitAnimation", state);
    }

    /// <summary>
    /// アニメーションが終わるまで待つ.
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    private System.Collections.IEnumerator WaitAnimation(SubControllerGUI.COLOR_STATE state
        ) {
        // 時間待ち
        yield return new WaitForSeconds(waitTime);
        evaluationSprite.gameObject.SetActive(true);

        // The sprite name is the prefix plus a suffix picked from the colour state; RED gives
        // "evaluation_good", GREEN "evaluation_great", BLUE "evaluation_bad".
        string sprite_name = "evaluation_";

        switch (state) {
            case SubControllerGUI.COLOR_STATE.RED:
                sprite_name += "good";
                break;
            case SubControllerGUI.COLOR_STATE.GREEN:
                sprite_name += "great";
                break;
            case SubControllerGUI.COLOR_STATE.BLUE:
                sprite_name += "bad";
                break;
            // Any other state leaves just the prefix, so SetSprite is asked for a sprite named
            // "evaluation_".
            default:
                break;
        }
        evaluationSprite.SetSprite(sprite_name);
        // アニメーションのフラグをtrueにする
        animationFlag = true;

        // This coroutine only waits for animationFlag to go false; it changes nothing on screen.
        StartCoroutine("AnimationCoroutine");
        // Scale starts at zero so the tween grows the sprite from nothing up to 2x in 0.3 seconds.
        evaluationSprite.transform.localScale = new Vector3(0, 0, 1);
        Hashtable scaleHash = new Hashtable();
        scaleHash.Add("scale", new Vector3(2, 2, 1));
        scaleHash.Add("time", 0.3f);
        scaleHash.Add("delay", 0.0f);
        scaleHash.Add("oncompletetarget", this.gameObject);
        // iTween looks up the oncomplete method by name on oncompletetarget, so the method names
        // must match exactly.
        scaleHash.Add("oncomplete", "AnimationContinuation");
        iTween.ScaleTo(evaluationSprite.gameObject, scaleHash);


        yield break;
    }

    /// <summary>
    /// アニメーションのコルーチン.
    /// </summary>
    /// <returns></returns>
    private System.Collections.IEnumerator AnimationCoroutine() {
        while (true) {
            // アニメーションのフラグをチェックする
            if (!animationFlag) {
                // フラグがfalseならコルーチンを抜ける
                yield break;
            }
            // 次のフレームまで待つ
            yield return null;
        }
    }
}
