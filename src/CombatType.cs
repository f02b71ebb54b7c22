/// <summary>
/// State of a team slot.
/// </summary>
public enum CombatType
{
	isNull,
	isEmpty,
	isLock,
	isBaby,
}
