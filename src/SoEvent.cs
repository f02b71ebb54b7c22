using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What one explore step met (eventType): 1 a monster or a found reward, 2 a player, 3 another
/// event. For type 1, gettype/item_id/qtt and eventReward are the reward.
/// </summary>
public class SoEvent
{
	public int eventType;
	public int gettype;		//outputType
	public int item_id;
	public int qtt;
	public rewardContent eventReward;
	public SoMapInfo theMap;
	public List<normalRoleBase> list_theMonster = new List<normalRoleBase>();
	public pkPlayer player;
	public SoOtherEventCfg otherEvent;

	public void createEvent(int type, int getType, int id, int count)
	{
		eventType = type;
		gettype = getType;
		item_id = id;
		qtt = count;
	}

	/// <summary>
	/// The monsters shown for a monster fight: one role of the map's boss id (KillThisId) at the
	/// map's level.
	/// </summary>
	public void initShowMonster()
	{
		list_theMonster.Clear();
		if (theMap.KillThisId > 0)
		{
			list_theMonster.Add(helpFunction.createRole(theMap.KillThisId, 1, getLvl()));
		}
	}

	public string getFightTargetName()
	{
		if (eventType == 2)
		{
			return player.player.nickName;
		}
		return theMap.Name;
	}

	public int getLvl()
	{
		if (eventType == 2)
		{
			return player.player.lvl;
		}
		return theMap.lvl_need;
	}

	/// <summary>
	/// Picks one of the configured other events at random; none stays null.
	/// </summary>
	public void randomOtherEvent()
	{
		List<SoOtherEventCfg> list = SoAreaDB.Ins.list_otherEvent;
		if (list.Count > 0)
		{
			otherEvent = list[Random.Range(0, list.Count)];
		}
	}

	/// <summary>
	/// The log line of this event: an encounter for a fight, the reward for a found reward, the
	/// text for an other event. Null for an empty event.
	/// </summary>
	public SoLog copyEventLog()
	{
		SoLog log = new SoLog();
		if (eventType == 1 && theMap != null && theMap.ID == 0)
		{
			log.logtype = (int)outputLogType.FOUND;
			log.gain.getType = gettype;
			log.gain.item_id = item_id;
			log.gain.count = qtt;
		}
		else if (eventType == 1 || eventType == 2)
		{
			log.logtype = (int)outputLogType.MEET;
			log.meetInfo.fighttarget = eventType;
			log.meetInfo.Name = getFightTargetName();
			log.meetInfo.Level = getLvl();
		}
		else if (eventType == 3)
		{
			log.logtype = (int)outputLogType.OTHER;
			log.other = otherEvent;
		}
		else
		{
			return null;
		}
		return log;
	}

	public void clear()
	{
		eventType = 0;
		gettype = 0;
		item_id = 0;
		qtt = 0;
		eventReward = null;
		theMap = null;
		list_theMonster.Clear();
		player = null;
		otherEvent = null;
	}

	public void Release()
	{
		clear();
	}
}
