/// <summary>
/// 能力値の行動の種類 (CharacterInfo._AttackFlowHeight / _AttackRandHeight の添え字).
/// </summary>
public class StatusSystem
{
	public enum Action
	{
		RECEIVE = 0,
		TOSS = 1,
		ATTACK = 2,
		SERVE = 4,
	}
}
