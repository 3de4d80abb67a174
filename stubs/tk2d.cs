// Stand-in for 2D Toolkit (tk2dBaseSprite, tk2dSprite, tk2dButton, tk2dCamera): blank sprites that keep
// their name, id, colour and scale; buttons hit-tested through the GUI camera; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A sprite of the (blank) collection: only its name.</summary>
public class tk2dSpriteDefinition
{
	public string name;
}

[RequireComponent(typeof(MeshRenderer))]
public abstract class tk2dBaseSprite : MonoBehaviour
{
	/// <summary>The blank collection holds every name asked for; ids are given in the order names are first seen.</summary>
	static readonly List<string> names = new List<string> { "" };

	/// <summary>Size in pixels of every blank sprite at scale 1.</summary>
	internal static readonly Vector2 BlankSize = new Vector2(64f, 64f);

	public int spriteId { get; set; }
	public Color color { get; set; } = Color.white;
	public Vector3 scale { get; set; } = Vector3.one;
	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = names[spriteId] }; } }

	public int GetSpriteIdByName(string name)
	{
		int id = names.IndexOf(name);
		if (id < 0) { id = names.Count; names.Add(name); }
		return id;
	}

	public bool SetSprite(string spriteName)
	{
		spriteId = GetSpriteIdByName(spriteName);
		return true;
	}

	/// <summary>Local bounds of the mesh: the blank size times scale, centred on the object.</summary>
	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(Mathf.Abs(BlankSize.x * scale.x), Mathf.Abs(BlankSize.y * scale.y), 0f));
	}
}

public class tk2dSprite : tk2dBaseSprite
{
	/// <summary>The sprite's size in pixels before scaling.</summary>
	public Vector2 GetOriginalSize() { return BlankSize; }
}

public class tk2dCamera : MonoBehaviour
{
	[SerializeField] int nativeResolutionWidth = 960;
	[SerializeField] int nativeResolutionHeight = 640;

	/// <summary>The resolution the GUI was laid out for.</summary>
	public Vector2 NativeResolution { get { return new Vector2(nativeResolutionWidth, nativeResolutionHeight); } }
	/// <summary>The screen it is shown on.</summary>
	public Vector2 TargetResolution { get { return new Vector2(Screen.width, Screen.height); } }
}

/// <summary>
/// The legacy tk2d button: a touch that begins over it raises ButtonDownEvent, AutoFire each frame it is held
/// over it (leaving raises Up, coming back Down again); let go over it raises ButtonPressedEvent, sends
/// messageName to targetObject, then ButtonUpEvent.
/// </summary>
public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandlerDelegate(tk2dButton source);

	public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonUpEvent;
	public event ButtonHandlerDelegate ButtonPressedEvent;
	public event ButtonHandlerDelegate ButtonAutoFireEvent;

	public GameObject targetObject;
	public string messageName = "";

	bool down, over;
	int finger;

	void OnEnable() { down = false; }

	void Update()
	{
		if (!down)
		{
			foreach (Touch t in Input.touches)
			{
				if (t.phase != TouchPhase.Began || !Hit(t.position)) continue;
				down = over = true;
				finger = t.fingerId;
				ButtonDownEvent?.Invoke(this);
				return;
			}
			return;
		}
		Touch? touch = null;
		foreach (Touch t in Input.touches) if (t.fingerId == finger) touch = t;
		bool released = touch == null || touch.Value.phase == TouchPhase.Ended || touch.Value.phase == TouchPhase.Canceled;
		bool hit = touch != null && Hit(touch.Value.position);
		if (released)
		{
			down = false;
			if (!over || !hit) return;
			ButtonPressedEvent?.Invoke(this);
			if (targetObject != null && !string.IsNullOrEmpty(messageName)) targetObject.SendMessage(messageName);
			ButtonUpEvent?.Invoke(this);
			return;
		}
		if (over && !hit) { over = false; ButtonUpEvent?.Invoke(this); }
		else if (!over && hit) { over = true; ButtonDownEvent?.Invoke(this); }
		if (over) ButtonAutoFireEvent?.Invoke(this);
	}

	/// <summary>Whether the screen point, seen through the GUI camera ("GUICamera", else Camera.main), falls inside the collider (else the sprite) in x and y.</summary>
	bool Hit(Vector2 screen)
	{
		GameObject gui = GameObject.Find("GUICamera");
		Camera cam = gui != null ? gui.GetComponent<Camera>() : Camera.main;
		if (cam == null) return false;
		float depth = Vector3.Dot(transform.position - cam.transform.position, cam.transform.forward);
		Vector3 p = cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, depth));
		Bounds b;
		Collider col = GetComponent<Collider>();
		if (col != null)
		{
			if (!col.enabled) return false;
			b = col.bounds;
		}
		else
		{
			tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
			if (sprite == null) return false;
			Vector3 size = Vector3.Scale(sprite.GetBounds().size, transform.lossyScale);
			b = new Bounds(transform.position, new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), 0f));
		}
		Vector3 lo = b.min, hi = b.max;
		return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y;
	}
}
