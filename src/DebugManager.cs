using UnityEngine;

/// <summary>
/// The game's debug switches, all off by default, and the debug labels drawn from OnGUI.
/// </summary>
public class DebugManager : BaseDebugManager
{
	[System.Serializable]
	public class DebugParameter
	{
		public bool IsDebugMode;
		public bool IsInfinityRallyMode;
	}

	public DebugParameter DebugParam = new DebugParameter();
	public bool isTiming;
	public bool isHitCircle;
	public bool isSuperSpike_InFlag;
	public int shootRate;

	/// <summary>
	/// One line per row: the character's name and how far its current animation state has played.
	/// </summary>
	public void AnimationStateDisplay(int row, string name, Animator animator)
	{
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
		DebugGUILabel(new Rect(10f, 10f + row * 30f, 400f, 30f), name + " : " + info.normalizedTime.ToString("f2"));
	}
}
