// Stand-in for Unity UI (UnityEngine.UI) and RectTransform: the components hold their values; nothing is drawn.
namespace UnityEngine
{
	public sealed class RectTransform : Transform { }
}

namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Image : Graphic { }

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}
}
