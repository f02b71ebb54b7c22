/// <summary>
/// Battle type (SetDuType, DUType_) of an explore fight: against a monster or a player.
/// </summary>
public enum fightType
{
	SOREPAL_TARGET = 3,		//DUType_.Explore_Normal
	SOREPAL_FIGHT = 4,		//DUType_.Explore_PK
}
