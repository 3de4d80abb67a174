// Stand-in for iTween: MoveTo, ScaleTo and ValueTo run over frames on an iTween component added to the
// target; callbacks (onupdate, oncomplete) are sent by name, as iTween does, without needing a receiver.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these eight ease names exist in this stub, while iTween also has cubic, quart, quint,
	/// circ, bounce, back, elastic, spring and punch curves; naming one of those as a string makes
	/// the Enum.Parse in Launch throw instead of tweening.
	/// </summary>
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInSine, easeOutSine, easeInOutSine, easeOutExpo, linear }
	public enum LoopType { none, loop, pingPong }

	string type;
	Hashtable args;
	float time = 1f, delay, running;
	EaseType ease = EaseType.easeOutExpo;
	LoopType loop = LoopType.none;
	bool local, realTime, begun, reverse, paused;
	Vector3 start, end;
	float from, to;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

	public static void Stop(GameObject target) { foreach (iTween t in Tweens(target)) t.End(); }
	public static void Pause(GameObject target) { foreach (iTween t in Tweens(target)) t.paused = true; }
	public static void Resume(GameObject target) { foreach (iTween t in Tweens(target)) t.paused = false; }

	static iTween[] Tweens(GameObject target) { return target.components.OfType<iTween>().Where(t => t.enabled && !t.destroyed).ToArray(); }

	/// <summary>Stops at once (no more updates this frame) and goes at the end of the frame.</summary>
	void End() { enabled = false; Destroy(this); }

	/// <summary>A new tween replaces one of the same kind already running on the object.</summary>
	static void Launch(GameObject target, string type, Hashtable raw)
	{
		var args = new Hashtable();
		foreach (DictionaryEntry e in raw) args[((string)e.Key).ToLowerInvariant()] = e.Value;
		foreach (iTween old in Tweens(target)) if (old.type == type) old.End();
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.args = args;
		if (args.Contains("time")) t.time = Convert.ToSingle(args["time"]);
		if (args.Contains("delay")) t.delay = Convert.ToSingle(args["delay"]);
		if (args.Contains("easetype")) t.ease = args["easetype"] is EaseType et ? et : (EaseType)Enum.Parse(typeof(EaseType), (string)args["easetype"], true);
		if (args.Contains("looptype")) t.loop = args["looptype"] is LoopType lt ? lt : (LoopType)Enum.Parse(typeof(LoopType), (string)args["looptype"], true);
		t.local = args.Contains("islocal") && (bool)args["islocal"];
		t.realTime = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
	}

	/// <summary>Start and end values are taken when the delay is over.</summary>
	void Begin()
	{
		begun = true;
		if (type == "value") { from = Convert.ToSingle(args["from"]); to = Convert.ToSingle(args["to"]); return; }
		start = type == "scale" ? transform.localScale : local ? transform.localPosition : transform.position;
		end = start;
		if (args[type == "scale" ? "scale" : "position"] is Vector3 v) end = v;
		if (args.Contains("x")) end.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) end.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) end.z = Convert.ToSingle(args["z"]);
	}

	void Update()
	{
		if (paused) return;
		running += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!begun)
		{
			if (running < delay) return;
			running -= delay;
			Begin();
		}
		float percent = time > 0f ? Mathf.Clamp01(running / time) : 1f;
		Apply(Ease(reverse ? 1f - percent : percent));
		if (percent < 1f) return;
		switch (loop)
		{
		case LoopType.loop: running = 0f; break;
		case LoopType.pingPong: running = 0f; reverse = !reverse; break;
		default:
			End();
			Callback("oncomplete");
			break;
		}
	}

	void Apply(float k)
	{
		if (type == "value") { Callback("onupdate", from + (to - from) * k); return; }
		Vector3 v = start + (end - start) * k;
		if (type == "scale") transform.localScale = v;
		else if (local) transform.localPosition = v;
		else transform.position = v;
		Callback("onupdate");
	}

	void Callback(string kind, object value = null)
	{
		string method = args[kind] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = args[kind + "target"] as GameObject ?? gameObject;
		target.Send(method, value ?? args[kind + "params"]);
	}

	float Ease(float t)
	{
		switch (ease)
		{
		case EaseType.linear: return t;
		case EaseType.easeInQuad: return t * t;
		case EaseType.easeOutQuad: return -t * (t - 2f);
		case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -2f * t * t + 4f * t - 1f;
		case EaseType.easeInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
		case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
		case EaseType.easeInOutSine: return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
		default: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
		}
	}
}
