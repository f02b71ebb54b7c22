/// <summary>
/// Config table ids of configDB.
/// </summary>
public enum cfgType
{
	CFG_CALL = 1,
	CFG_BUY = 7,
}
