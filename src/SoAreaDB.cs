using System.Collections.Generic;

/// <summary>
/// Explore config: areas, monster battle maps and the random other events.
/// </summary>
public class SoAreaDB
{
	public Dictionary<int, SoAreaDate> dic_area = new Dictionary<int, SoAreaDate>();
	public Dictionary<int, SoMapInfo> dic_monsterMap = new Dictionary<int, SoMapInfo>();
	public List<SoOtherEventCfg> list_otherEvent = new List<SoOtherEventCfg>();

	private static SoAreaDB _ins = null;
	public static SoAreaDB Ins
	{
		get
		{
			if (_ins == null)
			{
				_ins = new SoAreaDB();
			}
			return _ins;
		}
	}

	/// <summary>
	/// The area of the id, or null.
	/// </summary>
	public SoAreaDate getMapCfg(int id)
	{
		SoAreaDate area = null;
		dic_area.TryGetValue(id, out area);
		return area;
	}

	/// <summary>
	/// The battle map of the id, or null.
	/// </summary>
	public SoMapInfo getMonstrMap(int map_id)
	{
		SoMapInfo map = null;
		dic_monsterMap.TryGetValue(map_id, out map);
		return map;
	}
}
