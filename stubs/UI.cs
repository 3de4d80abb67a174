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

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic { }

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
	}
}
