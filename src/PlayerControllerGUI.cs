/*
 * Turns one finger on the analog key into a move input for the stage flow, and passes the serve
 * button's press on to the player. PushAnalogKey picks the finger to follow when the key is
 * pressed, and Update reads that finger each frame and sends TouchUpdateCommon. Once the finger
 * lifts, or the key is hidden, EndAnalogKey recentres the knob and sends TouchEndCommon. SetPlayer
 * must run before any input, since both paths read mPlayer.CharacterNo.
 */
using UnityEngine;

/// <summary>
/// キャラクター1人分のコントローラー. サーブボタンとアナログキー.
/// </summary>
public class PlayerControllerGUI : MonoBehaviour
{
	/// <summary>
	/// アナログキーの入力. Position is the knob's offset from the key centre in key radii:
	/// x to the right, y up, at most 1 long.
	/// </summary>
	public class Key
	{
		public Vector3 Position;
	}

	// サーブボタン.
	[SerializeField]
	private GameObject serveButton = null;

	// アナログキー(押した所から指を追う).
	[SerializeField]
	private tk2dButton analogKeyButton = null;

	// アナログキーのつまみ.
	[SerializeField]
	private Transform analogKeyKnob = null;

	// つまみの動く半径.
	[SerializeField]
	private float analogKeyRadius = 80f;

	// UI用カメラ.
	[SerializeField]
	private Camera GUICamera = null;

	// 移動入力を渡すゲームフロー.
	[SerializeField]
	private StageFlowBase stageFlow = null;

	private Player mPlayer;
	private Key mAnalogKey = new Key();
	/// <summary>
	/// -1 means no finger is being followed, and Update then returns at once.
	/// </summary>
	private int mTouchId = -1;

	void Awake()
	{
		analogKeyButton.ButtonDownEvent += new tk2dButton.ButtonHandlerDelegate(this.PushAnalogKey);
	}

	void Update()
	{
		if (mTouchId < 0)
		{
			return;
		}
		foreach (Touch touch in Input.touches)
		{
			if (touch.fingerId == mTouchId && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				// Example with radius 80: a finger 40 right of and 120 above the key centre gives
				// (0.5, 1.5), about 1.58 long. That is clamped to (0.32, 0.95), and the knob is
				// drawn at about (25, 76).
				Vector3 offset = (GUICamera.ScreenToWorldPoint(touch.position) - analogKeyButton.transform.position) / analogKeyRadius;
				// The depth component is dropped so that only the direction on the screen plane
				// counts.
				offset.z = 0f;
				if (offset.magnitude > 1f)
				{
					offset = offset.normalized;
				}
				mAnalogKey.Position = offset;
				analogKeyKnob.localPosition = offset * analogKeyRadius;
				stageFlow.TouchUpdateCommon(offset, mPlayer.CharacterNo);
				return;
			}
		}
		// 指が離れた.
		EndAnalogKey();
	}

	// 操作するキャラクターを設定.
	public void SetPlayer(Player player)
	{
		mPlayer = player;
	}

	public Key AnalogKey
	{
		get { return mAnalogKey; }
	}

	public void DispServeButton()
	{
		serveButton.SetActive(true);
	}

	public void HideServeButton()
	{
		serveButton.SetActive(false);
	}

	public void DispAnalogKey()
	{
		analogKeyButton.gameObject.SetActive(true);
	}

	public void HideAnalogKeyButton()
	{
		// A live touch is ended first, so the flow receives TouchEndCommon instead of keeping the
		// last direction.
		if (mTouchId >= 0)
		{
			EndAnalogKey();
		}
		analogKeyButton.gameObject.SetActive(false);
	}

	// サーブボタンが押された(ボタンのメッセージ).
	private void PushServeButton()
	{
		// The method is private, so it is reached by the serve button's message.
		mPlayer.PushActionButton();
	}

	// アナログキーが押された: キーに一番近い指を追う.
	private void PushAnalogKey(tk2dButton source)
	{
		// Every touch is measured, not only the one that pressed the key; the nearest touch that
		// has not ended becomes the followed finger.
		float nearest = float.MaxValue;
		foreach (Touch touch in Input.touches)
		{
			float distance = (GUICamera.ScreenToWorldPoint(touch.position) - analogKeyButton.transform.position).magnitude;
			if (touch.phase != TouchPhase.Ended && distance < nearest)
			{
				nearest = distance;
				mTouchId = touch.fingerId;
			}
		}
	}

	private void EndAnalogKey()
	{
		mTouchId = -1;
		mAnalogKey.Position = Vector3.zero;
		analogKeyKnob.localPosition = Vector3.zero;
		stageFlow.TouchEndCommon(mPlayer.CharacterNo);
	}
}
