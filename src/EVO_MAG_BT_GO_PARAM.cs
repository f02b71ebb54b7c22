/// <summary>
/// Click ids of the evolution screen's buttons.
/// </summary>
public enum EVO_MAG_BT_GO_PARAM
{
	btGo_Evolution = 0,
	btGo_Close = 1,
}
