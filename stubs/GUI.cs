// Stand-in for the Unity engine: immediate-mode GUI (OnGUI) holders; a label's or box's text is printed as a line
// (Engine.Output), nothing is drawn and no button is ever pressed.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public sealed class GUIStyle
	{
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public class GUI
	{
		public static void Label(Rect position, string text) { Engine.Output(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Engine.Output(text); }
		public static void Box(Rect position, string text) { Engine.Output(text); }
		public static bool Button(Rect position, string text) { return false; }
	}
}
