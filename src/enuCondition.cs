/// <summary>
/// Whether a battle condition decides a win or a loss; DrawCondition marks a condition that has
/// been left.
/// </summary>
public enum enuCondition
{
	WinCondition,
	LoseCondition,
	DrawCondition,
}
