/// <summary>
/// Which event UI the explore screen last showed; 0 means none.
/// </summary>
public enum soEvent
{
	SO_BAG_EVENT = 1,
	SO_PLAYER_EVENT = 2,
	SO_MONST_EVENT = 3,
	SO_MAP_EXP = 4,
}
