// The start of the program: plays the Unity player's part for the game's scenes.
using System;
using System.IO;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = "savedata";
		TextReader input = Console.In;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else input = new StreamReader(args[i]);
		}
		Start(Path.GetFullPath(data));
		string line;
		while ((line = input.ReadLine()) != null)
		{
			Run(line);
		}
		return 0;
	}

	/// <summary>Resets the engine, registers the scenes and loads the first one, as the player does at launch.</summary>
	public static void Start(string persistentDataPath)
	{
		Engine.Reset();
		Directory.CreateDirectory(persistentDataPath);
		Engine.PersistentDataPath = persistentDataPath;
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.First);
		Engine.Step();
	}

	/// <summary>Runs one command line: wait, tap, hold, down, move, up, swipe, text, screen, scene, look, debug.</summary>
	public static void Run(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		switch (w[0])
		{
		case "wait": Engine.Step(w.Length > 1 ? Int(w[1]) : 1); break;
		case "tap":
		case "hold":
			Vector2? p = Where(w, 1);
			if (p == null) Console.WriteLine("no active object: " + w[1]);
			else Hold(p.Value, w[0] == "tap" ? 1 : Int(w[w.Length - 1]));
			break;
		case "down": Engine.Touch(Int(w[1]), TouchPhase.Began, new Vector2(Float(w[2]), Float(w[3]))); Engine.Step(); break;
		case "move": Engine.Touch(Int(w[1]), TouchPhase.Moved, new Vector2(Float(w[2]), Float(w[3]))); Engine.Step(); break;
		case "up": Engine.Touch(Int(w[1]), TouchPhase.Ended, new Vector2(Float(w[2]), Float(w[3]))); Engine.Step(); break;
		case "swipe": Swipe(new Vector2(Float(w[1]), Float(w[2])), new Vector2(Float(w[3]), Float(w[4])), w.Length > 5 ? Int(w[5]) : 5); break;
		case "text":
			if (Engine.Keyboard != null) { Engine.Keyboard.text = line.Trim().Substring(4).Trim(); Engine.Keyboard.done = true; }
			Engine.Step();
			break;
		case "screen": Engine.SetScreen(Int(w[1]), Int(w[2])); break;
		case "scene": UnityEngine.SceneManagement.SceneManager.LoadScene(w[1]); Engine.Step(); break;
		case "look":
			if (w.Length > 1 && !w[1].StartsWith("#")) LookAt(w[1]);
			else Look();
			break;
		case "debug": SetDebug(w[1], w[2]); break;
		default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	/// <summary>Touches one point for the given frames, then lets go.</summary>
	static void Hold(Vector2 p, int frames)
	{
		Engine.Touch(0, TouchPhase.Began, p);
		Engine.Step();
		for (int i = 1; i < frames; i++)
		{
			Engine.Touch(0, TouchPhase.Stationary, p);
			Engine.Step();
		}
		Engine.Touch(0, TouchPhase.Ended, p);
		Engine.Step();
	}

	/// <summary>Drags one finger from a to b over the given frames.</summary>
	static void Swipe(Vector2 a, Vector2 b, int frames)
	{
		Engine.Touch(0, TouchPhase.Began, a);
		Engine.Step();
		for (int i = 1; i <= frames; i++)
		{
			Engine.Touch(0, TouchPhase.Moved, Vector2.Lerp(a, b, (float)i / frames));
			Engine.Step();
		}
		Engine.Touch(0, TouchPhase.Ended, b);
		Engine.Step();
	}

	/// <summary>The screen point of an active object (by name or path, seen through the GUI camera), or "X Y"; null when no such object is active.</summary>
	static Vector2? Where(string[] w, int i)
	{
		float x;
		if (float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out x)) return new Vector2(x, Float(w[i + 1]));
		GameObject target = GameObject.Find(w[i]);
		if (target == null) return null;
		return ScreenPoint(target);
	}

	public static Vector2 ScreenPoint(GameObject target)
	{
		return GameObject.Find("GUICamera").GetComponent<Camera>().WorldToScreenPoint(target.transform.position);
	}

	/// <summary>What the screen shows: the active sprites and texts under the GUI, then one OnGUI pass (its labels and boxes).</summary>
	static void Look()
	{
		foreach (string root in new[] { "GUICamera", "GameGUI" })
		{
			GameObject go = GameObject.Find(root);
			if (go != null) Look(go.transform);
		}
		Engine.OnGUI();
	}

	static void Look(Transform t)
	{
		tk2dBaseSprite sprite = t.GetComponent<tk2dBaseSprite>();
		if (sprite != null) Console.WriteLine(PathOf(t) + (sprite.CurrentSprite.name == "" ? "" : ": sprite " + sprite.CurrentSprite.name));
		UnityEngine.UI.Text text = t.GetComponent<UnityEngine.UI.Text>();
		if (text != null) Console.WriteLine(PathOf(t) + ": text \"" + text.text + "\"");
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) Look(t.GetChild(i));
	}

	/// <summary>One object, inactive ones too: its world position, whether it is active and whether its renderer is shown.</summary>
	static void LookAt(string name)
	{
		GameObject go = Engine.Find(name);
		if (go == null) { Console.WriteLine("no object: " + name); return; }
		Renderer renderer = go.GetComponent<Renderer>();
		Console.WriteLine(PathOf(go.transform) + ": at " + go.transform.position + (go.activeInHierarchy ? ", active" : ", inactive")
			+ (renderer == null ? "" : renderer.enabled ? ", shown" : ", hidden"));
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	/// <summary>Sets one of DebugManager's switches, as the inspector does: "isHitCircle true", "DebugParam.IsDebugMode true", "shootRate 50".</summary>
	static void SetDebug(string name, string value)
	{
		object target = Singleton<GameManager>.Instance.DebugManager;
		string[] path = name.Split('.');
		for (int i = 0; i < path.Length - 1 && target != null; i++) target = target.GetType().GetField(path[i])?.GetValue(target);
		System.Reflection.FieldInfo field = target?.GetType().GetField(path[path.Length - 1]);
		if (field == null) { Console.WriteLine("no debug switch: " + name); return; }
		field.SetValue(target, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
	}

	static int Int(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }
	static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
