// Stand-in for the Unity engine: the on-screen keyboard. The host types into the last one opened (Engine.Keyboard).
namespace UnityEngine
{
	public enum TouchScreenKeyboardType { Default }

	public class TouchScreenKeyboard
	{
		public string text { get; set; }
		/// <summary>Set by the host when the user presses done.</summary>
		public bool done { get; set; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			return Engine.Keyboard = new TouchScreenKeyboard { text = text };
		}
	}
}
