// Stand-in for the Unity engine: Rigidbody (moved by Physics.Step) and UnityEngine.AI.NavMeshAgent.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 spin;

		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }

		/// <summary>Stored only (no rotation is simulated); capped at Unity's default 7 rad/s.</summary>
		public Vector3 angularVelocity
		{
			get { return spin; }
			set { spin = value.sqrMagnitude > 49f ? value.normalized * 7f : value; }
		}

		/// <summary>No body sleeps in the stand-in, so there is nothing to wake.</summary>
		public void WakeUp() { }
	}
}

namespace UnityEngine.AI
{
	/// <summary>No navigation mesh: Move offsets the object.</summary>
	public sealed class NavMeshAgent : Behaviour
	{
		public void Move(Vector3 offset) { transform.position += offset; }
	}
}
