/// <summary>
/// Who the level-up screen feeds (useitemtype): 0 a pet, 1 the main hero.
/// </summary>
public enum upType
{
	BABY = 0,
	MASTER = 1,
}
