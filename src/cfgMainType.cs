/// <summary>
/// Config table ids of configDB.
/// </summary>
public enum cfgMainType
{
	CFG_UNION = 19,
}
