/*
 * Holds the map's event definitions, turns selected ids into live BSOneEve checkers, polls them on
 * each Execute, and forwards placement and death notices to them. It also caches string-to-number
 * and split conversions; ReSet clears both lists and all three caches.
 */
using UnityEngine;
using System.Collections.Generic;

public class lgBSEveMag
{
	/// <summary>
	/// AddBSEve skips ids at or below this value.
	/// </summary>
	private int jibenEveMaxId;
	public List<BSEve_> MyMapEvedata = new List<BSEve_>();
	public List<BSOneEve> MyCheckEve = new List<BSOneEve>();
	public GameObject playerTarget;
	//重置
	public void ReSet()
	{
		if (MyMapEvedata != null) MyMapEvedata.Clear();
		if (MyCheckEve != null) MyCheckEve.Clear();
		stringtofloat.Clear();
		stringtoint.Clear();
		stringtostringlist.Clear();
	}
	//执行剧情逻辑
	public void Execute()
	{
		// Each checker whose Check passes runs DoEve in the same pass.
		for (int i = 0; i < MyCheckEve.Count; i++)
		{
			if (MyCheckEve[i].Check())
			{
				MyCheckEve[i].DoEve();
			}
		}
	}
	//删除我的剧情ID
	public void DelMeEve(int id)
	{
		// Takes a list index, not an event id; the loop then renumbers inListId so each entry
		// again equals its position.
		MyCheckEve.RemoveAt(id);
		for (int i = 0; i < MyCheckEve.Count; i++)
		{
			MyCheckEve[i].inListId = i;
		}
	}
	//删除我的剧情ID的数据
	public void DelMeEve(List<int> eveids)
	{
		for (int j = 0; j < eveids.Count; j++)
		{
			// i advances only when nothing is removed, because removal shifts the next entry into
			// slot i; each entry with a matching id gets DelThisEve before removal.
			for (int i = 0; i < MyCheckEve.Count; )
			{
				if (MyCheckEve[i].id == eveids[j])
				{
					MyCheckEve[i].DelThisEve();
					MyCheckEve.Remove(MyCheckEve[i]);
				}
				else
				{
					i++;
				}
			}
		}
		for (int i = 0; i < MyCheckEve.Count; i++)
		{
			MyCheckEve[i].inListId = i;
		}
	}
	//添加我的剧情ID对象
	public void AddBSEve(List<int> eveids)
	{
		for (int i = 0; i < eveids.Count; i++)
		{
			if (eveids[i] <= jibenEveMaxId) continue;
			for (int j = 0; j < MyMapEvedata.Count; j++)
			{
				// Each matching definition yields its own checker, so duplicate definitions give
				// duplicate checkers. del becomes true when the definition's del is 0, and IniSome
				// runs after the checker is in the list.
				if (MyMapEvedata[j].id == eveids[i])
				{
					BSOneEve onee = new BSOneEve();
					onee.MyMag = this;
					onee.id = MyMapEvedata[j].id;
					onee.SetCheckContion(MyMapEvedata[j].check);
					onee.SetDosome(MyMapEvedata[j].dosome);
					onee.del = MyMapEvedata[j].del == 0 ? true : false;
					MyCheckEve.Add(onee);
					onee.IniSome();
				}
			}
		}
	}
	//设置剧情数据
	public void SetBSEveData(List<BSEve_> evedata)
	{
		// Stores the caller's list itself, not a copy.
		MyMapEvedata = evedata;
	}
	//确认某个ai被放到战斗界面中
	public void PutInBattleScene(lgRoleAIMag thisAi, Vector3 thisPos)
	{
		for (int j = 0; j < MyCheckEve.Count; j++)
		{
			MyCheckEve[j].PutInBattleScene(thisAi, thisPos);
		}
	}
	//确认某个ai死亡
	public void RoleDie(lgRoleAIMag thisAi)
	{
		for (int j = 0; j < MyCheckEve.Count; j++)
		{
			MyCheckEve[j].RoleDie(thisAi);
		}
	}
	//当剧情结束后，整个剧情处理完毕以后的回掉
	public void CB_JuqingEnd()
	{
		// A pending player target is applied once and cleared before the battle logic is unpaused.
		if (playerTarget != null)
		{
			lgRoleAIMag aib = BattleSceneNpcMag.inst.GetPlayerAi();
			aib.MyLogic.chooseTarget(playerTarget);
			playerTarget = null;
		}
		lgByUseBattleScene.inst.PauseBattleSceneLogic(false);
	}
	float resultstringtofloat = 0;
	Dictionary<string, float> stringtofloat = new Dictionary<string, float>(0);
	//全string转换到float
	public float getstringtofloat(string thisstr)
	{
		resultstringtofloat = 0;
		// Each distinct string is parsed once; if float.Parse throws, nothing is cached.
		if (!stringtofloat.TryGetValue(thisstr, out resultstringtofloat))
		{
			resultstringtofloat = float.Parse(thisstr);
			stringtofloat.Add(thisstr, resultstringtofloat);
		}
		return resultstringtofloat;
	}
	int resultstringtoint = 0;
	Dictionary<string, int> stringtoint = new Dictionary<string, int>(0);
	//全string转换到int
	public int getstringtoint(string thisstr)
	{
		resultstringtoint = 0;
		// Same caching as getstringtofloat; an int.Parse failure also caches nothing.
		if (!stringtoint.TryGetValue(thisstr, out resultstringtoint))
		{
			resultstringtoint = int.Parse(thisstr);
			stringtoint.Add(thisstr, resultstringtoint);
		}
		return resultstringtoint;
	}
	string[] resultstringtostringlist = null;
	List<tempstruct_> stringtostringlist = new List<tempstruct_>(0);
	tempstruct_ thistempstruct = new tempstruct_();
	//获取切割后的字符串
	public string[] getstringtostringlist(string thisstr, char thischar)
	{
		resultstringtostringlist = null;
		// A cached entry matches only when both the string and the separator match, so one string
		// split by two different chars is cached twice. The returned array is the cached instance
		// shared by every caller.
		for (int i = 0; i < stringtostringlist.Count; i++)
		{
			if (stringtostringlist[i].str == thisstr)
			{
				if (stringtostringlist[i].fenge == thischar)
				{
					resultstringtostringlist = stringtostringlist[i].strList;
					break;
				}
			}
		}
		if (resultstringtostringlist == null)
		{
			tempstruct_ data = new tempstruct_();
			data.str = thisstr;
			data.fenge = thischar;
			data.strList = thisstr.Split(thischar);
			stringtostringlist.Add(data);
			resultstringtostringlist = data.strList;
		}
		return resultstringtostringlist;
	}
}
