/// <summary>
/// Battle type (SetDuType, DUType_) of an expedition fight.
/// </summary>
public enum eDungeonType
{
	COF = 9,	//DUType_.Yuanzheng
}
