/*
 * Central in-game GUI hub reached through Singleton. It holds the switchable screens in guiArray,
 * and switching closes every listed screen before opening the target. The target is given either
 * by reference or by a component type name; for example, "MainGUI" opens the first array entry
 * whose object carries that component. It also exposes the main, general and evaluation GUIs and a
 * serve flag, and has button handlers that load scenes or pause by setting Time.timeScale to zero.
 */
using UnityEngine;

/// <summary>
/// ゲーム内で使うGUIを管理するクラス.
/// </summary>
public class InGameGUIManager : Singleton<InGameGUIManager>
{
	// サーブできるか否か.
	private bool mServeFlg = false;

	// 各GUIの格納配列クラス
	[SerializeField]
	private GUIBase[] guiArray = null;

	// メインGUI
	[SerializeField]
	private MainGUI mainGUI =  null;

	// 全体GUI.
	[SerializeField]
	private GeneralGUI generalGUI = null;

	// 評価GUI.
	[SerializeField]
	private EvaluationGUI evaluationGUI = null;

	// ポーズ用GUIの親オブジェクト.
	[SerializeField]
	private GameObject pauseGUI = null;

	// GUI設定用パラメータクラス
	[SerializeField]
	private GUISettingParameter m_GUISettingParameter = null;

	// リザルトのスコア獲得演出中.
	[System.NonSerialized]
	public bool pointResultGUI;

	void Start()
	{
		Singleton<SoundManager>.Instance.PlaySE("SE_Ocean", SoundManager.BGMType.Primary);
	}

	////////////////////////////////
	///// GUIの切り替え処理
	///////////////////////////////

	// 文字列指定によるみGUIの変更.
	public void SetStringChangeGUI(string changeGUI)
	{
		// 配列文だけ繰り返す.
		foreach (GUIBase gui in guiArray)
		{
			// Nullでなかったら.
			if (gui != null)
			{
				// 切り替える先のゲームオブジェクトを取得する.
				var next = (GUIBase)gui.gameObject.GetComponent(changeGUI);
				// ゲームオブジェクトがNullでなかったら.
				if (next != null)
				{
					// GUIを変更する.
					CnageGUI(next);
					// 抜ける.
					break;
				}
			}
		}
	}

	// GUIを変更.
	public void CnageGUI(GUIBase gui)
	{
		// 映し出されているGUIをすべて消す.
		CloseGUI();
		// GUIを映し出す.
		gui.Open();
	}

	// GUIを閉じる.
	public void CloseGUI()
	{
		// 配列文だけ繰り返す.
		foreach (GUIBase gui in guiArray)
		{
			// Nullで無かったら.
			if (gui != null)
			{
				// GUIを映さない.
				gui.Close();
			}
		}
	}

	// Nameを表示.
	public void SetActiveCharacterName(bool active)
	{
		// Forwards to GeneralGUI, which also turns per-frame name-tag tracking on or off.
		generalGUI.SetActiveCharacterName(active);
	}

	// サーブフラグ
	public bool ServeFlg
	{
		get
		{
			// ServeFlg is a plain stored flag; this class never reads or sets it on its own.
			return mServeFlg;
		}
		set
		{
			mServeFlg = value;
		}
	}

	////////////////////////////////
	///// ボタンで使用するメソッド
	///////////////////////////////

	/// <summary>
	/// リトライを呼ぶ.
	/// </summary>
	public void Retry()
	{
		// Retry and NextStage both load the BaseGameMain scene; the two buttons differ only in
		// name.
		Singleton<GameManager>.Instance.LoadNextScene("BaseGameMain");
	}

	/// <summary>
	/// ポーズを開く.
	/// </summary>
	private void PauseOpen()
	{
		// SEの再生
		Singleton<SoundManager>.Instance.PlaySE("SE_Decide");

		// ゲームを停止させる.
		Time.timeScale = 0.0f;
		// With timeScale at 0, time-scaled motion and physics stop while the pause object is
		// shown; resuming needs timeScale set back above 0.
		pauseGUI.SetActive(true);
	}

	/// <summary>
	/// ネクストステージを呼ぶ.
	/// </summary>
	public void NextStage()
	{
		Singleton<GameManager>.Instance.LoadNextScene("BaseGameMain");
	}

	/// <summary>
	/// コース選択に戻る.
	/// </summary>
	public void BackToCouseSelect()
	{
		Singleton<GameManager>.Instance.LoadNextScene("BaseStageSelect");
	}

	/// <summary>
	/// ポーズGUIのガード.
	/// </summary>
	/// <returns></returns>
	public bool PauseConfirmation()
	{
		bool check = false;

		// activeInHierarchy counts the pause screen as open only when its parent objects are
		// active too.
		if (pauseGUI.activeInHierarchy == true)
		{
			check = true;
		}

		return check;
	}
	/// <summary>
	/// メインGUI.
	/// </summary>
	public MainGUI MainGUI
	{
		get
		{
			return mainGUI;
		}
	}

	/// <summary>
	/// 評価GUI.
	/// </summary>
	public EvaluationGUI EvaluationGUI
	{
		get
		{
			return evaluationGUI;
		}
	}

	/// <summary>
	/// 元のGUI.
	/// </summary>
	public GeneralGUI GeneralGUI
	{
		get
		{
			return generalGUI;
		}
	}

	public GUISettingParameter GUISettingParame 
	{
		get
		{
			return m_GUISettingParameter;
		}
	}
}
