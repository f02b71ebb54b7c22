using System.Collections.Generic;

/// <summary>
/// Monster stat changes by mission type.
/// </summary>
public class roleAddPropConfig
{
	public Dictionary<monster_mission_type, roleAddPropCfg> dic_cfg = new Dictionary<monster_mission_type, roleAddPropCfg>();

	private static roleAddPropConfig _ins = null;
	public static roleAddPropConfig Ins
	{
		get
		{
			if (_ins == null)
			{
				_ins = new roleAddPropConfig();
			}
			return _ins;
		}
	}

	/// <summary>
	/// The config of the mission type, or null.
	/// </summary>
	public roleAddPropCfg getCfg(monster_mission_type type)
	{
		roleAddPropCfg cfg = null;
		dic_cfg.TryGetValue(type, out cfg);
		return cfg;
	}
}
