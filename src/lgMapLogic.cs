/*
 * Holds the static dungeon layout: areas, each with ordered normal and elite map lists, and
 * per-map config rows read from an SQLite reader. _init_map turns a row into a mapBaseInfo, and
 * initTable splits the row's packed "atlas,sprite" and sub-id strings. addArea must run before
 * addMapBaseInfo for that area, because a map whose area is unknown is rejected unless it is a
 * special arena map. Every map that addMapBaseInfo accepts is also stored in dic_map_total, so
 * getMapBaseInfo finds normal, elite and arena maps by id. mapBaseDB is a lazily built singleton
 * whose dictionaries start empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
 
//区域数据
public class areaData
{
    public int id;
    public string name;
    public string describe;

    public mapDefine.areaType type;
    /// <summary>
    /// getAreaByPos matches on this number together with the area type.
    /// </summary>
    public int areaNo;              //区域顺序
    public int need_lvl;
    /// <summary>
    /// addMapBaseInfo fills this list in insertion order. mapLogic compares its Count with the
    /// cleared position to decide when an area is finished.
    /// </summary>
    public List<mapBaseInfo> list_normal_mission;
    public List<mapBaseInfo> list_elite_mission;

	public areaData(){
        list_normal_mission = new List<mapBaseInfo>();
        list_elite_mission = new List<mapBaseInfo>();
	}
}

public class mapBaseInfo
{
	public int ID;
	public string Name;
    public string describe;
	public int stamina;
	public int areaID;
    public int areaPos;
	public mapDefine.mapLvlType levelType;
	public mapDefine.mapType mapType;
	public int exp;
                             public int lvl_need;
	public int dayTimes;
	public string sceneName;
	public lgAIAction meAction;
	public lgAIAction friendAction;
	public int time;
	public string monsterInfo;
    public int KillThisId;
    public int KillThisNum;
    public int star_time;
    public string reward;

    public string small_pic;
    public string small_map_icon_atlse;     // -- 地图小图片所在的图集
    public string small_map_icom_spirite;   // -- 地图小图片show的sprite 名字

    public string icon;
    public string icon_spriteName;              //--地图图标的名字
    public string icon_atlas;                   //--右侧图片地图图标在的图集
    public string icon_before;
    public string icon_spriteName_before = string.Empty;      //--地图图标的名字
    public string icon_atlas_before = string.Empty;           //--右侧图片地图图标在的图集

    public string icon_bg;
    public string icon_spriteName_bg = string.Empty;      //--地图图标的名字
    public string icon_atlas_bg = string.Empty;           //--右侧图片地图图标在的图集

    public string str_music;
    public string str_sub_id;
    public string diaoluoshuoming;

    public float MapIntensity;
    public List<int> sub_level_id = new List<int>();

    public int shengchengshengfu;
    public mapBaseInfo()
    {
        // 180 is only a default; _init_map overwrites time from column 17.
        time = 180;
    }

    /// <summary>
    /// Must run after the raw string fields are set. Each icon field must hold exactly two comma
    /// parts, atlas then sprite: "A,B" gives atlas A and sprite B. Any other part count logs an
    /// error. The parsed fields then keep their earlier values, except for icon, whose atlas and
    /// sprite fields are reset to empty.
    /// </summary>
    public void initTable()
    {
        string[] arr;
        arr = small_pic.Split(',');
        if (arr.Length == 2)
        {
            small_map_icon_atlse = arr[0];
            small_map_icom_spirite = arr[1];
        }
        else
        {
            Debug.LogError("副本小地图配置错误.....mapid: " + ID);
        }

        arr = icon.Split(',');
        if (arr.Length == 2)
        {
            icon_atlas = arr[0];
            icon_spriteName = arr[1];
        }
        else
        {
            icon_atlas = string.Empty;
            icon_spriteName = string.Empty;
            Debug.LogError("副本图标不对..... ID " + ID);
        }

        arr = icon_before.Split(',');
        if (arr.Length == 2)
        {
            icon_atlas_before = arr[0];
            icon_spriteName_before = arr[1];
        }
        else
        {
            Debug.LogError("副本图标不对前景..... ID " + ID);
        }

        arr = icon_bg.Split(',');
        if (arr.Length == 2)
        {
            icon_atlas_bg = arr[0];
            icon_spriteName_bg = arr[1];
        }
        else
        {
            Debug.LogError("副本图标不对背景..... ID " + ID);
        }

        //计算子地图
        arr = str_sub_id.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        int len = arr.Length;
        for (int i = 0; i < len; i++ )
        {
            // Empty entries are dropped, so "101,,102" yields 101 and 102. A non-numeric part
            // makes int.Parse throw. Ids are appended, so a second call to initTable would add
            // them twice.
            int id = int.Parse(arr[i]);
            sub_level_id.Add(id);
        }
    }
}

public partial class mapBaseDB
{
    private Dictionary<int, mapBaseInfo> dic_map_total; 

    public Dictionary<int, areaData> dic_area_total;  //key =  id

    public string area_id = "area_id";
    public string map_type = "map_type";
    public string selectSql = string.Empty;

    public mapBaseDB(){
    }

    #region SingleTon
    private static mapBaseDB _ins = null;

    public static mapBaseDB Ins
    {
        get {
            if (_ins == null)
            {
                _ins = new mapBaseDB();
                _ins.init();
            }
            return _ins;
        }
    }

    #endregion


    public void init()
    {
        dic_map_total = new Dictionary<int, mapBaseInfo>();
        dic_area_total = new Dictionary<int, areaData>();
    }

    public int get_area_count()
    {
        return 20;
    }

    /// <summary>
    /// Returns 0 on success and -1 when the map is rejected. When the area is known, a normal or
    /// elite map joins the matching list. Any other type there only logs an error and is still
    /// registered by id. A duplicate id on that path makes Dictionary.Add throw, whereas the arena
    /// branch checks for a duplicate first and returns -1.
    /// </summary>
    public int addMapBaseInfo(mapBaseInfo map)
    {
        int area_id = map.areaID;
        areaData a = getArea(area_id);
        if (a != null)
        {
            if (map.mapType == mapDefine.mapType.map_normal)
            {
                a.list_normal_mission.Add(map);
            }
            else if (map.mapType == mapDefine.mapType.map_elite)
            {
                a.list_elite_mission.Add(map);
            }
            else
            {
                Debug.LogError("map type not right");
            }
        }
        else
        {
            // Arena maps need no area. getArea returns null silently for id 0; any other missing
            // id also logs an error before reaching here.
            if (map.mapType == mapDefine.mapType.map_spe_arena)
            {
                if (dic_map_total.ContainsKey(map.ID))
                {
                    Debug.LogError("地图配置错误 : " + map.ID);
                    return -1;
                }

                dic_map_total.Add(map.ID, map);
                return 0;
            }

            Debug.LogError("addMapBaseInfo  error, not find area");
            return -1;
        }

        dic_map_total.Add(map.ID, map);
        return 0;
    }

    /// <summary>
    /// Returns the new area count (1 or more) on success. A duplicate id returns -1 and leaves the
    /// first area in place.
    /// </summary>
    public int addArea(areaData area)
    {
        areaData look = null;
        dic_area_total.TryGetValue(area.id, out look);
        if (look != null)
        {
            Debug.LogError("addArea error id:  " + area.id);
            return -1;
        }

        dic_area_total.Add(area.id, area);
        return dic_area_total.Count;
    }

	/// <summary>
	/// Throws instead of returning null, so callers must only ask for ids that addMapBaseInfo
	/// accepted.
	/// </summary>
	public mapBaseInfo getMapBaseInfo(int id){
		mapBaseInfo ret = null;
        dic_map_total.TryGetValue(id, out ret);
		if(ret == null){
			throw new Exception("map not find");
		}	
		return ret;
	}

    /// <summary>
    /// Column ordinals 0 to 27 are fixed, so the query's column order must match this list exactly.
    /// initTable finishes the row.
    /// </summary>
    private mapBaseInfo _init_map(SqliteDataReader sqReader)
    {
        mapBaseInfo map = new mapBaseInfo();
        map.ID = sqReader.GetInt32(0);
        map.Name = sqReader.GetString(1);
        map.describe = sqReader.GetString(2);
        map.stamina = sqReader.GetInt32(3);
        map.areaID = sqReader.GetInt32(4);
        map.levelType = (mapDefine.mapLvlType)sqReader.GetInt32(5);
        map.mapType = (mapDefine.mapType)sqReader.GetInt32(6);
        map.exp = sqReader.GetInt32(7);
        map.lvl_need = sqReader.GetInt32(8);
        map.dayTimes = sqReader.GetInt32(9);
        map.sceneName = sqReader.GetString(10);
        map.meAction = (lgAIAction)sqReader.GetInt32(11);
        map.friendAction = (lgAIAction)sqReader.GetInt32(12);
        map.areaPos = sqReader.GetInt32(13);
        map.KillThisId = sqReader.GetInt32(14);
        map.KillThisNum = sqReader.GetInt32(15);
        map.monsterInfo = sqReader.GetString(16);
        map.time = sqReader.GetInt32(17);
        map.star_time = sqReader.GetInt32(18);
        map.reward = sqReader.GetString(19);
        map.small_pic = sqReader.GetString(20);
        map.icon = sqReader.GetString(21);
        map.str_music = sqReader.GetString(22);
        map.str_sub_id = sqReader.GetString(23);
        map.icon_before = sqReader.GetString(24);
        map.icon_bg = sqReader.GetString(25);
        map.diaoluoshuoming = sqReader.GetString(26);
        map.MapIntensity = sqReader.GetFloat(27);
        map.initTable();
        return map;
    }

    /// <summary>
    /// Returns null for an unknown id. Id 0 returns null quietly; any other unknown id also logs an
    /// error. HasArea is the silent check.
    /// </summary>
    public areaData getArea(int id)
    {
        selectSql = id.ToString();
        selectSql = "select * FROM area where id = " + selectSql;

        areaData ret = null; 
     
        dic_area_total.TryGetValue(id, out ret);
        if (ret == null)
        {
            if (id == 0)
                return null;

            Debug.LogError("地图未找到， ID: " + id);
        }

        return ret;
    }

    public bool HasArea(int id)
    {
        selectSql = id.ToString();
        selectSql = "select * FROM area where id = " + selectSql;
        areaData ret = null;
        dic_area_total.TryGetValue(id, out ret);
        if (ret == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Scans every area and returns the first one whose areaNo and type both match. If several
    /// match, the one returned depends on dictionary enumeration order. No match logs an error and
    /// returns null.
    /// </summary>
    public areaData getAreaByPos(int pos, mapDefine.areaType t)
    {
        foreach (KeyValuePair<int,areaData> k in dic_area_total)
        {
            if (k.Value.areaNo == pos && k.Value.type == t)
                return k.Value;
        }
        Debug.LogError("地图配置错误id： " + pos);
        return null;
    }
}

public class mapDefine
{
    public enum mapType
    {
        map_none = 0,
        map_normal = 1,
        map_elite = 2,
        map_spe_arena = 3,
    }

    public enum mapLvlType
    {
        mt_none = 0,
        mt_limit_kill_monster = 1,
        mt_insist_time = 2,
        mt_boss = 3,
        mt_elite = 4,
        mt_spe_activily = 5,        //限时副本？
        mt_PvP = 6,             //竞技场
    }

    // ---------------------
    public enum areaType
    {
        at_none = 0,
        at_main = 1,
        at_activity = 2,
    }

    /// <summary>
    /// Result of mapLogic.get_area_state: noPass while any map has no star record, pass when every
    /// map has one, perfect when every map has 3 stars.
    /// </summary>
    public enum areaState
    {
        sa_none = 0,
        as_noPass = 1,  // -- 有关卡未通过
        as_pass = 2,    // -- 全部通关
        as_perfect = 3, // -- 全部完美通关
    }


}
