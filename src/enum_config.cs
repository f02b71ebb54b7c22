/// <summary>
/// Config table ids of configDB, passed straight to getConfig.
/// </summary>
public class enum_config
{
	public const int cfg_xhb_open_lvl = 11;
}
