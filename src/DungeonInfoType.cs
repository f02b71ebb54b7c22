/// <summary>
/// Which stage info panel is open.
/// </summary>
public enum DungeonInfoType
{
	DungeonNull,
	NormalDuInfo,
	EliteDuInfo,
}
