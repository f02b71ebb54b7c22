/// <summary>
/// Click ids of the explore screen's buttons.
/// </summary>
public enum explorerButtons
{
	BACK,
	FIGHT,
	ADDFRIEND,
	FORWARD,
	PAYFIGHT,
	ESCAPE,
}
