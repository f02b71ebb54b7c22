/// <summary>
/// Config table ids of configDB.
/// </summary>
public enum fileTypeList
{
	buyCfgFile = 7,
	unionCfgFile = 19,
}
