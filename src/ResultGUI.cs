/// <summary>
/// 試合結果のGUI. Its button in the scene sends ResultEndCommon to the flow.
/// </summary>
public class ResultGUI : GUIBase
{
}
