/// <summary>
/// Config table ids of configDB.
/// </summary>
public enum cfgEnumType
{
	tUnion = 19,
}
