/// <summary>
/// Who the level-up screen feeds (useitemtype): 0 the main hero, 1 a pet.
/// </summary>
public enum upType
{
	MASTER = 0,
	BABY = 1,
}
