/*
 * Handles the player-name entry screen: it opens the device's touch keyboard prefilled with the
 * current name, and when the keyboard reports done it validates the text with WordChack's chain of
 * static checks. A valid name is trimmed by RemoveOutLength, written to GameManager and saved. An
 * invalid one leaves the stored name unchanged and records an error kind in inputErrorInfo. On the
 * following frame Update turns that kind into a message loaded through autoTextSetter and an
 * opened popup, then clears it, while the label is kept in step with GameManager's name every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextInput : MonoBehaviour {

    /* UnityEngine.TouchScreenKeyboard型 */
    private TouchScreenKeyboard keyboard;

    /* Text型 - 「Input Name」を表示するために使用 */
    [SerializeField]
    private Text nameText;

    /* 入力フォームが開いているかどうかのフラグ */
    private bool keyboardOpenFlg = false;

    /// <summary>
    /// Members follow the order in which WordChack tests them; None means no error is pending.
    /// </summary>
    public enum InputErrorInfo {
        None,
        LengthError,
        SpaceError,
        HalfKatakana,
        NGWord,
    }

    //入力エラー情報を一時的に保持しておく変数
    private InputErrorInfo inputErrorInfo;

    /* 入力された名前 */
    private string inputtedName = "Test";

    /// <summary>
    /// Receives the error text file names below; each one is loaded only when it is non-null and
    /// non-empty.
    /// </summary>
    [SerializeField]
    private AutoTextSetter autoTextSetter;
    [SerializeField]
    private string lengthErrorTextFileName;
    [SerializeField]
    private string spaceErrorTextFileName;
    [SerializeField]
    private string halfKatakanaErrorTextFileName;
    [SerializeField]
    private string nGWordErrorTextFileName;

    [SerializeField]
    private PopUp errorPopUp;

    [SerializeField]
    private int MaxLengthAllHalfSize = 10;
    [SerializeField]
    private int MaxLengthDontHalfSize = 6;
    [SerializeField]
    private int MixLength = 2;//最低限の文字数

    /// <summary>
    /// Both the label and the keyboard's starting text begin from the stored name, so reopening the
    /// screen drops any earlier typed text.
    /// </summary>
    void OnEnable() {
        nameText.text = Singleton<GameManager>.Instance.IsPlayerName;

        inputtedName = Singleton<GameManager>.Instance.IsPlayerName;
    }

    //入力フォームを表示
    private void DispKeyboard() {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        // The keyboard is prefilled with inputtedName, which is set back to the stored name after
        // a rejected entry.
        this.keyboard = TouchScreenKeyboard.Open(this.inputtedName, TouchScreenKeyboardType.Default);
        // Marks a pending result, so the done branch in Update runs once per opened keyboard
        // instead of on every frame while done stays true.
        this.keyboardOpenFlg = true;
    }

    void OnGUI() {

    }

    public InputErrorInfo GetInputErrorInfo() {
        return this.inputErrorInfo;
    }

    public void ResetInputErrorInfo() {
        Debug.Log("ResetInputErrorInfo 値をリセットしました");
        this.inputErrorInfo = InputErrorInfo.None;
    }

    void Update() {
        // An error recorded by WordChack in an earlier frame is handled here; the switch runs
        // before the reset below, so the message is chosen before inputErrorInfo returns to None.
        switch (this.inputErrorInfo) {

        case InputErrorInfo.None:
            break;

        case InputErrorInfo.LengthError:
            if (this.lengthErrorTextFileName != null && this.lengthErrorTextFileName.Length != 0) {
                this.autoTextSetter.LoadText(0, this.lengthErrorTextFileName);
            }
            break;

        case InputErrorInfo.SpaceError:
            if (this.spaceErrorTextFileName != null && this.spaceErrorTextFileName.Length != 0) {
                this.autoTextSetter.LoadText(0, this.spaceErrorTextFileName);
            }
            break;

        case InputErrorInfo.HalfKatakana:
            if (this.halfKatakanaErrorTextFileName != null && this.halfKatakanaErrorTextFileName.Length != 0) {
                this.autoTextSetter.LoadText(0, this.halfKatakanaErrorTextFileName);
            }
            break;

        case InputErrorInfo.NGWord:
            if (this.nGWordErrorTextFileName != null && this.nGWordErrorTextFileName.Length != 0) {
                this.autoTextSetter.LoadText(0, this.nGWordErrorTextFileName);
            }
            break;

        default:
            break;
        }

        //エラーが発生している場合
        if (this.inputErrorInfo != InputErrorInfo.None) {

            // Clearing first means the popup opens once per error, not on every frame.
            ResetInputErrorInfo();

            if (this.errorPopUp != null) {
                this.errorPopUp.Open();
            }
        }

        // Updateセマンティクスなので、毎フレーム調べる
        if (this.nameText.text != Singleton<GameManager>.Instance.IsPlayerName) {
            // Reassigning only on change avoids touching the Text every frame; any other text
            // shown here is replaced by GameManager's value.
            this.nameText.text = Singleton<GameManager>.Instance.IsPlayerName;
        }


        // keyboardOpenFlg stops the same finished keyboard from being processed again on later
        // frames.
        if (this.keyboard != null && this.keyboard.done && keyboardOpenFlg) {
            Debug.Log("this.keyboard.done 判定がtrue");
            inputtedName = this.keyboard.text;
            if (WordChack(inputtedName, ref inputErrorInfo)) {
                // A rejected entry restores the stored name as the next starting text; the error
                // kind now sits in inputErrorInfo for the next Update.
                inputtedName = Singleton<GameManager>.Instance.IsPlayerName;
            } else {
                //最大文字数を超えていればそこまでの文字列に切る
                inputtedName = RemoveOutLength(inputtedName, inputtedName);
                nameText.text = inputtedName;
                // The name is read back from the label after trimming, marked as edited and
                // persisted with Save.
                Singleton<GameManager>.Instance.IsPlayerName = nameText.text;
                Singleton<GameManager>.Instance.IsPlayerNameEdit = true;
                Singleton<GameManager>.Instance.Save();
            }
            this.keyboardOpenFlg = false;
        }
    }

    /// <summary>
    /// Stops at the first check that matches and writes its kind into the ref argument, returning
    /// true; when all pass it returns false and leaves the argument untouched. For example a single
    /// space fails the length check first and reports LengthError, not SpaceError.
    /// </summary>
    public static bool WordChack(string word, ref InputErrorInfo inputErrorInfo) {

        if (IsLengthCheck(word)) {
            inputErrorInfo = InputErrorInfo.LengthError;
            return true;
        }

        if (IsSpace(word)) {
            inputErrorInfo = InputErrorInfo.SpaceError;
            return true;
        }

        if (IsHalfKatakana(word)) {
            inputErrorInfo = InputErrorInfo.HalfKatakana;
            return true;
        }

        if (IsNGWord(word)) {
            inputErrorInfo = InputErrorInfo.NGWord;
            return true;
        }

        return false;
    }


    // 文字数チェック
    public static bool IsLengthCheck(string word) {
        // Length counts UTF-16 code units, so an empty string is too short and a character outside
        // the BMP counts as two.
        int min = 2;
        if (word.Length < min) {
            Debug.Log("最小の文字数未満になっている");
            Debug.Log("現在の文字数 : " + word.Length);
            Debug.Log("最小の文字数 : " + min);
            return true;
        }

        return false;
    }


    // スペース
    public static bool IsSpace(string word) {
        if (word.IndexOf(' ') >= 0) {
            Debug.Log("半角スペースが含まれている");
            return true;
        }
        else if (word.IndexOf("\u3000") >= 0) {
            Debug.Log("全角スペースが含まれている");
            return true;
        }

        return false;
    }

    // 半角カタカナ判断
    public static bool IsHalfKatakana(string word) {
        for (int i = 0; i < word.Length; i++) {
            // U+FF65 through U+FF9F are the halfwidth katakana forms, including the halfwidth
            // middle dot and sound marks.
            if (0xFF65 <= word[i] && word[i] <= 0xFF9F) {
                Debug.Log("半角カタカナが含まれている");
                return true;
            }
        }

        return false;
    }

    //NGワードチェック
    public static bool IsNGWord(string word) {
        // Japanese entries use a case-sensitive substring search; English entries below ignore
        // case, so "ABC" is caught by an entry "abc".
        for (int i = 0; i < NGWord.Japanese.Length; i++) {
            if (word.IndexOf(NGWord.Japanese[i]) >= 0) {
                Debug.Log("NGワードが含まれている（日本語）");
                Debug.Log("NGワード : " + NGWord.Japanese[i]);
                return true;
            }
        }

        for (int i = 0; i < NGWord.English.Length; i++) {
            if (word.IndexOf(NGWord.English[i], System.StringComparison.OrdinalIgnoreCase) >= 0) {
                Debug.Log("NGワードが含まれている（英語）");
                Debug.Log("NGワード : " + NGWord.English[i]);
                return true;
            }
        }

        return false;
    }



    // ひらがな判断
    public static bool IsHiragana(string word) {
        for (int i = 0; i < word.Length; i++) {
            // Besides the hiragana block, U+30FC (the prolonged sound mark) and U+30A0 also count,
            // so a katakana name with a long vowel mark matches here too.
            if (0x3041 <= word[i] && word[i] <= 0x309F || word[i] == 0x30FC || word[i] == 0x30A0) {
                return true;
            }
        }

        return false;
    }

    public static bool IsFullwidthKatakana(string word) {
        for (int i = 0; i < word.Length; i++) {
            // Covers the katakana block, the katakana phonetic extensions, and the combining and
            // spacing voiced sound marks U+3099–U+309C.
            if (0x30A0 <= word[i] && word[i] <= 0x30FF || 0x31F0 <= word[i] && word[i] <= 0x31FF || 0x3099 <= word[i] && word[i] <= 0x309C) {
                return true;
            }
        }

        return false;
    }

    public static bool IsKanji(string word) {
        for (int i = 0; i < word.Length; i++) {
            // Unified ideographs up to U+9FCF, compatibility ideographs and extension A;
            // ideographs outside the BMP arrive as surrogate pairs and are not matched.
            if (0x4E00 <= word[i] && word[i] <= 0x9FCF || 0xF900 <= word[i] && word[i] <= 0xFAFF || 0x3400 <= word[i] && word[i] <= 0x4DBF) {
                return true;
            }
        }

        return false;
    }

    public static bool IsFullAlphabet(string word) {
        for (int i = 0; i < word.Length; i++) {
            // Fullwidth capitals only; lowercase letters of either width are never matched.
            if (0xFF21 <= word[i] && word[i] <= 0xFF3A) {
                return true;
            }
            // ASCII capitals count too, so one uppercase ASCII letter makes a name count as full
            // width.
            if ('A' <= word[i] && word[i] <= 'Z') {
                return true;
            }
        }

        return false;
    }

    public static bool IsFullNumber(string word) {
        for (int i = 0; i < word.Length; i++) {
            if (0xFF10 <= word[i] && word[i] <= 0xFF19) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// One matching character is enough, so it switches the whole name to the shorter limit.
    /// </summary>
    public static bool IsFullwidth(string word) {
        if (IsHiragana(word)) {
            return true;
        }

        if (IsFullwidthKatakana(word)) {
            return true;
        }

        if (IsKanji(word)) {
            return true;
        }

        if (IsFullAlphabet(word)) {
            return true;
        }

        if (IsFullNumber(word)) {
            return true;
        }

        return false;
    }

    //最大値を超えていたら、最大値の文字列に切って返す
    public static string RemoveOutLength(string word, string inputtedName) {
        // A name with any full-width character is capped at 6, otherwise at 10; inputtedName's
        // length is tested and word is cut, and Update passes the same string for both. For
        // example "あいうえおかき" (7) becomes "あいうえおか", and "abcdefghijkl" (12) becomes "abcdefghij".
        int maxLengthAllHalfSize = 10;
        int maxLengthDontHalfSize = 6;

        string result = word;
        int maxLength = maxLengthAllHalfSize;
        if (TextInput.IsFullwidth(word)) {
            maxLength = maxLengthDontHalfSize;
        }

        if (inputtedName.Length > maxLength) {
            result = word.Remove(maxLength);
        }

        return result;

    }



}
