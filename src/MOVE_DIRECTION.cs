/// <summary>
/// アニメーターの "move_direct" の値 (CharacterBase.MoveState と同じ値).
/// </summary>
public enum MOVE_DIRECTION
{
	MOVE_NONE = -1,
}
