/// <summary>
/// サーブ待ちのGUI. Opened by the flow at each serve start; in the scene it shows the same
/// objects as the main GUI, so the score and controls stay up while the serve is set.
/// </summary>
public class ServeGUI : GUIBase
{
}
