/// <summary>
/// Config table ids of configDB, passed straight to getConfig.
/// </summary>
public class ConfigType
{
	public const int UNION_CFG = 19;
}
