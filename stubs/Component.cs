// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectField;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField.transform; } }
		/// <summary>
		/// The tag can only be read through a component in this stub, unlike Unity, where
		/// Component.tag can also be set.
		/// </summary>
		public string tag { get { return gameObjectField.tag; } }
		public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }

		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObjectField.GetComponent(type); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObjectField.GetComponentInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		internal bool awoken, live, started;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				enabledField = value;
				// Disabling only stops messages in this stub and sends no OnDisable, unlike Unity,
				// which calls OnDisable when an active, enabled script is disabled.
				if (!value) live = false;
				else SendOnEnable();
			}
		}

		/// <summary>Makes an awoken, enabled behaviour on an active object live (getting messages) with OnEnable, unless it is already.</summary>
		internal void SendOnEnable()
		{
			if (awoken && enabledField && !live && !destroyed && gameObject.activeInHierarchy) { live = true; Engine.Call(this, "OnEnable", null); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine((IEnumerator)Engine.Invoke(this, m, value));
		}

		internal Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(co);
			co.Advance();
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.coroutines)
				if (co.owner == this) co.done = true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine: resumed once a frame after Update, or once its WaitForSeconds has passed in scaled time.</summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int resumeFrame;
		internal double resumeTime;

		internal void Advance()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e.ToString()); more = false; }
			if (!more) { done = true; return; }
			resumeFrame = Engine.frame + 1;
			resumeTime = routine.Current is WaitForSeconds w ? Engine.time + w.seconds : 0;
		}
	}
}
