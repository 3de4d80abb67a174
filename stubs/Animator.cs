// Stand-in for the Unity engine: a plain Animator (named states with a length, parameters and
// transitions read from a controller description in Resources/Animators/<Name>.json) and Animation.
// No bones are moved: only the state, its time and the parameters are kept.
// Controller file: {"defaultState": name, "states": [{"name", "length" (s), "positions" (optional):
//     {"Child/Path": {"x", "y", "z"}} (local positions the clip holds those children at)}],
//   "parameters": [{"name", "type": Float|Int|Bool|Trigger, "value" (default)}],
//   "transitions": [{"from": state or "Any", "to", "exitTime" (normalized, optional),
//     "conditions": [{"param", "mode": If|IfNot|Equals|NotEqual|Greater|Less, "value"}]}]}.
// Each Update the state's time runs by deltaTime * speed; then the first transition whose source,
// exit time and conditions all hold is taken (its triggers are used up), and the state's positions are
// applied; Play and CrossFade switch at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public struct AnimatorStateInfo
	{
		internal string name;
		internal float time;

		public bool IsName(string name) { return this.name != null && this.name == name; }
		public float normalizedTime { get { return time; } }
	}

	public struct AnimatorTransitionInfo { }

	/// <summary>A controller description: states with a clip length, parameters with defaults, transitions.</summary>
	public class RuntimeAnimatorController : Object
	{
#pragma warning disable CS0649 // filled from the JSON file
		/// <summary>positions: local positions the clip holds child paths at while the state plays.</summary>
		internal class State { public string name; public float length = 1f; public Dictionary<string, Vector3> positions; }
		internal class Parameter { public string name; public AnimatorControllerParameterType type; public float value; }
		internal class Condition { public string param; public string mode = "If"; public float value; }
		/// <summary>from: a state name or "Any"; exitTime: the normalized time the source must reach (none: -1).</summary>
		internal class Transition { public string from; public string to; public float exitTime = -1f; public Condition[] conditions = new Condition[0]; }
		internal class Data
		{
			public string defaultState;
			public State[] states = new State[0];
			public Parameter[] parameters = new Parameter[0];
			public Transition[] transitions = new Transition[0];
		}

#pragma warning restore CS0649

		internal Data data;

		internal State Find(string stateName) { return Array.Find(data.states, s => s.name == stateName); }
	}

	public class Animator : Behaviour
	{
		RuntimeAnimatorController controller;
		RuntimeAnimatorController.State state;
		float time;
		Dictionary<string, float> values = new Dictionary<string, float>();

		public float speed { get; set; } = 1f;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set
			{
				controller = value;
				values.Clear();
				state = null;
				time = 0f;
				if (value == null) return;
				foreach (var p in value.data.parameters) values[p.name] = p.value;
				state = value.Find(value.data.defaultState) ?? (value.data.states.Length > 0 ? value.data.states[0] : null);
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { name = state?.name, time = state == null ? 0f : Normalized };
		}

		float Normalized => time / Math.Max(state.length, 1e-4f);

		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }

		/// <summary>Starts the state from its beginning; the state already playing goes on.</summary>
		public void Play(string stateName)
		{
			if (state == null || state.name != stateName) Play(stateName, 0, 0f);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			var s = controller?.Find(stateName);
			if (s == null) { Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName); return; }
			state = s;
			time = normalizedTime * s.length;
		}

		/// <summary>The stand-in switches at once; the blend itself is not modelled.</summary>
		public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName, 0, 0f); }

		public void SetTrigger(string name) { values[name] = 1f; }
		public void ResetTrigger(string name) { values[name] = 0f; }
		public void SetBool(string name, bool value) { values[name] = value ? 1f : 0f; }
		public void SetInteger(string name, int value) { values[name] = value; }
		public int GetInteger(string name) { float v; return values.TryGetValue(name, out v) ? (int)v : 0; }

		void Update()
		{
			if (state == null) return;
			time += Time.deltaTime * speed;
			foreach (var t in controller.data.transitions)
			{
				if (t.from != "Any" && t.from != state.name) continue;
				if (t.from == "Any" && t.to == state.name) continue;
				if (t.exitTime >= 0f && Normalized < t.exitTime) continue;
				if (!Array.TrueForAll(t.conditions, Holds)) continue;
				foreach (var c in t.conditions)
					if (IsTrigger(c.param)) values[c.param] = 0f;
				Play(t.to, 0, 0f);
				break;
			}
			if (state.positions == null) return;
			foreach (var p in state.positions)
			{
				Transform child = transform.Find(p.Key);
				if (child != null) child.localPosition = p.Value;
			}
		}

		bool IsTrigger(string name)
		{
			return Array.Exists(controller.data.parameters, p => p.name == name && p.type == AnimatorControllerParameterType.Trigger);
		}

		bool Holds(RuntimeAnimatorController.Condition c)
		{
			float v;
			values.TryGetValue(c.param, out v);
			switch (c.mode)
			{
			case "If": return v != 0f;
			case "IfNot": return v == 0f;
			case "Equals": return v == c.value;
			case "NotEqual": return v != c.value;
			case "Greater": return v > c.value;
			case "Less": return v < c.value;
			default: return false;
			}
		}
	}

	/// <summary>Legacy Animation: plays its clip (length in seconds) when enabled; isPlaying ends after it.</summary>
	public sealed class Animation : Behaviour
	{
		[SerializeField] float clipLength = 1f;
		float played;

		public bool isPlaying { get { return played < clipLength; } }

		void OnEnable() { played = 0f; }
		void Update() { played += Time.deltaTime; }
	}
}
