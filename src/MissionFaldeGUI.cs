/// <summary>
/// 試合に負けた時のGUI. Its buttons in the scene send Retry and BackToCouseSelect to the
/// InGameGUIManager.
/// </summary>
public class MissionFaldeGUI : GUIBase
{
}
