/*
 * Keeps the player's dungeon progress on the client: the current normal and elite area and
 * position, the best star count per map, and elite run and purchase counts per map. Server data
 * enters through initMapProgress, sysn_mapLastPos, initEpicTimes and sysn_JYMap_BuyInfo.
 * handleMapOver advances progress and stars after a fight, and re_login_game clears state for the
 * next login. Area and map structure come from mapBaseDB, which must be loaded first. Map start
 * and map over messages are also forwarded by method name to scene objects through Unity
 * SendMessage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class mapLogic
{
    public bool isInitNet;                       // 是否同步了服务器的数据( 玩家的类中应该存储进度信息)

    public int curAreaID;                        // 当前进行中区域1ID
    /// <summary>
    /// Number of cleared normal maps in curAreaID. When it reaches the area's normal map count,
    /// progress moves to the next area at 0.
    /// </summary>
    public int curNormalLevelID;                  // (当前通关完成的副本ID)

    //精英副本所在的地图信息
    public int last_ask_map_pos;
    /// <summary>
    /// Both fields must be set before handleMapOver runs. It reads last_ask_map_pos as the position
    /// just fought and last_start_map_id as the map whose stars to record.
    /// </summary>
    public int last_start_map_id;

    public List<int> list_elite_victory = new List<int>();      //涉及到的区域

    /// <summary>
    /// Maps map id to best star count. A map counts as cleared once it has any entry, and 3 stars
    /// counts as perfect.
    /// </summary>
    public Dictionary<int, int> dic_map_star = new Dictionary<int, int>();         // 所有地图的星星信息
    public GameObject Obj_DungeonMag;
    /// <summary>
    /// handleMapStart invokes this method name on Obj_DungeonMag; MapOverCallFun plays the same
    /// role for Obj_BattleSceneMag.
    /// </summary>
    public string MapStartCallFun;

    public GameObject Obj_BattleSceneMag;
    public string MapOverCallFun;

    /// <summary>
    /// Maps map id to elite runs used. handleEpicMapStart adds one per successful start, and a
    /// successful refresh sets the count to 0.
    /// </summary>
    public Dictionary<int, int> dic_epic = new Dictionary<int, int>();                  // 精英副本进度
    public Dictionary<int, int> dic_epic_Buy = new Dictionary<int, int>();                  // 精英副本进度
    public int epic_reflash_price = 30;                                // 刷新精英副本花费

    //跳转页面战报用的
    public mapBaseInfo fight_map;
    /// <summary>
    /// fight_map must be set before handleMapOver, which reads its areaID. handleEpicMapStart reads
    /// map_start.
    /// </summary>
    public mapBaseInfo map_start;

    public mapLogic()
    {
        isInitNet = false;
        curAreaID = 1;
    }

    #region SingleTon
    private static mapLogic _ins = null;
    public static mapLogic Ins
    {
        get {
            if (_ins == null)
            {
                _ins = new mapLogic();
            }
            return _ins;
        }
    }
    #endregion

    /// <summary>
    /// Returns the purchase count for the map, or 0 when the map has no entry.
    /// </summary>
    public int GetHasBug_jy(int mapid)
    {
        int ret = 0;
        if (dic_epic_Buy != null)
        {
            if (!dic_epic_Buy.TryGetValue(mapid, out ret))
            {
                ret = 0;
            }
        }
        return ret;
    }

    /// <summary>
    /// dic_epic_Buy is cleared here as well.
    /// </summary>
    public void re_login_game()
    {
        dic_map_star.Clear();
        dic_epic.Clear();
        dic_epic_Buy.Clear();
        list_elite_victory.Clear();
        isInitNet = false;
        // Only curAreaID is reset among the positions. curNormalLevelID and the elite position
        // fields keep their values until the next server sync overwrites them.
        this.curAreaID = 1;
    }

    public mapDefine.areaState get_area_state(int id)
    {
        return get_area_state(id, mapDefine.mapType.map_normal);
    }
    /// <summary>
    /// Any choosetype other than map_normal reads the elite list. For a two-map area, stars {3, 2}
    /// give as_pass, {3, 3} give as_perfect, and a missing entry gives as_noPass. An empty list or
    /// an unknown area gives sa_none.
    /// </summary>
    public mapDefine.areaState get_area_state(int id,mapDefine.mapType choosetype)
    {
        areaData area = mapBaseDB.Ins.getArea(id);
        if (area == null)
        {
            return mapDefine.areaState.sa_none;
        }

        List<mapBaseInfo> editdatalist = new List<mapBaseInfo>();
        if (choosetype == mapDefine.mapType.map_normal)
        {
            editdatalist = area.list_normal_mission;
        }else{
            editdatalist = area.list_elite_mission;
        }

        int info_len = editdatalist.Count;
        if (info_len > 0)
        {
            for (int i = 0; i < info_len; i++)
            {
                mapBaseInfo map = editdatalist[i];
                int map_id = map.ID;
                if (dic_map_star.ContainsKey(map_id))
                {
                    continue;
                }
                else
                {
                    return mapDefine.areaState.as_noPass;
                }
            }
            
            //都通关了   看有没有完美通关的
            for(int i = 0; i < info_len; i++)
            {
                mapBaseInfo map = editdatalist[i];
                int map_id = map.ID;
                // The indexer cannot miss here, because the first loop returned as soon as a map
                // had no entry.
                int star = dic_map_star[map_id];
                if (star != 3)
                    return mapDefine.areaState.as_pass;
            }

            return mapDefine.areaState.as_perfect;
        }

        return mapDefine.areaState.sa_none;
    }


    // ---------------- 
    public int getMapStar(int map_id)
    {
        if (dic_map_star.ContainsKey(map_id))
        {
            return dic_map_star[map_id];
        }else {
            return 0;
        }
    }

    // 从配置表中读取信息
    public void init_cfg()
    {
        // Replaces the default refresh price of 30 with refreshEpic.baseValue from the buy config.
        buyCfg cfg = configDB.Ins.getConfig((int)cfgType.CFG_BUY) as buyCfg;
        epic_reflash_price = cfg.refreshEpic.baseValue;
    }

    // 初始化总的副本信息
    public void initMapProgress(js_game_level_progress msg, js_game_level_progress msg2, List<object> star)
    {
        // msg carries normal progress and msg2 carries elite progress. Each star entry is a
        // dictionary with id and value, and a repeated id keeps the last value. client_open_map
        // then advances the area if the stored position already completes it.
        isInitNet = true;
        curAreaID = msg.area_id;
        curNormalLevelID = msg.map_pos;
        curepicAreaID = msg2.area_id;
        curepicLevelID = msg2.map_pos;

        for (int i = 0; i < star.Count; i++)
        {
            IDictionary tmp = (IDictionary)star[i];
            int map_id = System.Convert.ToInt32(tmp["id"]);
            int value = System.Convert.ToInt32(tmp["value"]);
            if (dic_map_star.ContainsKey(map_id))
            {
                dic_map_star[map_id] = value;
            }else {
                dic_map_star.Add(map_id, value);
            }
        }

        client_open_map();
    }

    /// <summary>
    /// Example: area 2 has 5 normal maps and the server sends position 5. If area 3 exists,
    /// progress becomes area 3, position 0; otherwise it stays at area 2, position 5.
    /// </summary>
    private void client_open_map()
    {
        int max_area_id = mapBaseDB.Ins.dic_area_total.Count;
        areaData a = mapBaseDB.Ins.getArea(curAreaID);
        if (a == null)
        {
            Debug.LogError("副本进度错误. 区域ID  " + curAreaID);
            return;
        }
        int max_count = a.list_normal_mission.Count;
        if (curNormalLevelID == max_count && curAreaID <= max_area_id)
        {
            if (mapBaseDB.Ins.dic_area_total.ContainsKey(curAreaID + 1))
            {
                this.curAreaID++;
                this.curNormalLevelID = 0;
            }
        }
    }

    /// <summary>
    /// Run counts and purchase counts are always written, so a purchase count the server has reset
    /// to zero is reset here too.
    /// </summary>
    public void initEpicTimes(List<object> list)
    {
        // Each entry is a dictionary with id, times and buytimes, and both counts replace any
        // stored value.
        for (int i = 0; i < list.Count; i++)
        {
            IDictionary tmp = (IDictionary)list[i];
            int ID = System.Convert.ToInt32(tmp["id"]);
            int times = System.Convert.ToInt32(tmp["times"]);
            int buytimes = System.Convert.ToInt32(tmp["buytimes"]);
            updateEpicTimes(ID, times);
            updateBuyEpicTimes(ID, buytimes);

        }
    }

    private void updateEpicTimes(int ID, int ts)
    {
        if (dic_epic.ContainsKey(ID))
        {
            dic_epic[ID] = ts;
        }else {
            dic_epic.Add(ID, ts);
        }
    }

    public void sysn_JYMap_BuyInfo(object netData)
    {
        // netData must be a List<object> of the same entries that initEpicTimes reads. With any
        // other type the as cast gives null, and list.Count throws.
        List<object> list = netData as List<object>;

        for (int i = 0; i < list.Count; i++)
        {
            IDictionary tmp = (IDictionary)list[i];
            int ID = System.Convert.ToInt32(tmp["id"]);
            int times = System.Convert.ToInt32(tmp["times"]);
            int buytimes = System.Convert.ToInt32(tmp["buytimes"]);
            updateEpicTimes(ID, times);
            updateBuyEpicTimes(ID, buytimes);
        }
    }

    private void updateBuyEpicTimes(int ID, int ts)
    {
        if (dic_epic_Buy.ContainsKey(ID))
        {
            dic_epic_Buy[ID] = ts;
        }
        else
        {
            dic_epic_Buy.Add(ID, ts);
        }
    }

    //处理精英副本开场后的处理
    private void handleEpicMapStart(int returnCode)
    {
        // Needs map_start set to the started map. Only a successful start of an elite map adds a
        // run, and a map with no entry yet starts at 1.
        if (returnCode == 0)    // 成功
        {
            if (map_start.mapType == mapDefine.mapType.map_elite)    // 是精英副本
            {
                if (dic_epic.ContainsKey(map_start.ID))
                {
                    dic_epic[map_start.ID]++;
                }else {
                    dic_epic.Add(map_start.ID, 1);
                }
            }
        }
    }


    //是否可以打今天的地图
    public bool is_map_open(mapBaseInfo map)
    {
        return true;
    }
    public bool is_map_open(int id)
    {
        return true;
    }


    //帧听服务器副本开始
    public void handleMapStart(js_map_start msg)
    {
        // Unity's bool conversion makes this check fail for a missing or destroyed object, and the
        // message is then skipped.
        if (Obj_DungeonMag && MapStartCallFun != string.Empty)
        {
            Obj_DungeonMag.SendMessage(MapStartCallFun, msg);
        }
    }

    //监听服务器副本结束
    public void handleMapOver(js_map_over msg)
    {
        if (Obj_BattleSceneMag && MapOverCallFun != string.Empty)
        {
            Obj_BattleSceneMag.SendMessage(MapOverCallFun, msg);
        }

        int max_area_id = mapBaseDB.Ins.dic_area_total.Count;
        areaData a = mapBaseDB.Ins.getArea(curAreaID);
        if (a == null)
        {
            Debug.LogError("副本进度错误.");
            return;
        }

        int max_count = a.list_normal_mission.Count;


        // ----------
        if (fight_map.areaID < curAreaID)
        {
            //已经打过的小于最新的数据 小于的不处理
        }
        else if (curNormalLevelID < max_count)
        {
            //在解锁区域的副本
            if (last_ask_map_pos >= curNormalLevelID)   // curNormalLevelID 是已解锁的 last_ask_map_pos 是刚打过的
            {
                curNormalLevelID = last_ask_map_pos;    //把当前进度刷成刚打过的
                if (curNormalLevelID == max_count)
                {
                    if (curAreaID < max_area_id + 1 && mapBaseDB.Ins.HasArea(curAreaID + 1))
                    {
                        curAreaID++;
                        curNormalLevelID = 0;
                        Debug.LogError("通关过副本开下一个副本 ：" + curAreaID);
                    }
                    else
                    {
                        Debug.LogError("通关过副本");
                    }
                }
            }
        }
        else
        {
            //超过最大副本
            if (curAreaID < max_area_id + 1)
            {
                // Here the position already equals the area's map count, for instance after
                // client_open_map found no next area. Progress moves on once the next area exists.
                if (mapBaseDB.Ins.HasArea(curAreaID + 1))
                {
                    curAreaID++;
                    curNormalLevelID = 0;
                }
            }
            else
            {
                Debug.LogError("通关过副本");
            }

        }

        // Stars only rise. With 2 stored, a new result of 1 keeps 2 and a result of 3 stores 3. A
        // first result is stored as it is.
        int star = msg.data.gain.star;
        if (dic_map_star.ContainsKey(last_start_map_id))
        {
            int sr = dic_map_star[last_start_map_id];
            if (star > sr)
                dic_map_star[last_start_map_id] = star;
        }
        else
        {
            dic_map_star.Add(last_start_map_id, star);
        }
    }

    //请求刷新精英副本
    public void ask_reflash_epic_map(mapBaseInfo map)
    {
        gameModule.ask_reflash_epic_map(map);
    }
    public void do_reflash_epic_map(int returnCode, IDictionary d, packItem pack)
    {
        // Stops the loading indicator in all cases. On success the map id is the fourth comma
        // field of pack.P, and that map's elite run count goes back to 0 if it is tracked. Codes 1
        // to 3 are only logged.
        Loading.Ins.StopLoading();
        if (returnCode == 0)
        {	// 成功   pack.P
            string[] arr = pack.P.Split(',');
            int ID = int.Parse(arr[3]);
            if (dic_epic.ContainsKey(ID))
            {
                dic_epic[ID] = 0;
            }
            gameEventCenter.Broadcast(gameEventCenter.EPIC_REFLASH_SUCC);
        }
        else
        {
            if (returnCode == 1)
            {
                Debug.LogError("该地图不是精英副本");
            }
            if (returnCode == 2)
            {
                Debug.LogError("地图未找到");
            }
            if (returnCode == 3)
            {
                Debug.LogError("钻石不足");
            }
        }
    }

    #region pTable

    //请求刷新精英副本回调
    public static void handle_reflash_epic_map(int returnCode, IDictionary d, packItem pack)
    {
        // Static entry point for the packet table; it forwards to the singleton.
        mapLogic.Ins.do_reflash_epic_map(returnCode, d, pack);
    }
    #endregion

    //       -- 	area_id:玩家上次玩的区域 
    //	--	map_pos: 玩家上次玩得位置 
    //	--	area_id2: 玩家上次玩的精英区域 
    //	--	map_pos2: 玩家上次玩得精英位置
    public void sysn_mapLastPos(object netData)
    {
        // Overwrites all four positions from the dictionary. Unlike initMapProgress, it does not
        // advance areas or touch stars.
        IDictionary result = (IDictionary)netData;
        this.curAreaID = System.Convert.ToInt32(result["area_id"]);
        this.curNormalLevelID = System.Convert.ToInt32(result["map_pos"]);
        this.curepicAreaID = System.Convert.ToInt32(result["area_id2"]);
        this.curepicLevelID =  System.Convert.ToInt32(result["map_pos2"]);
    }

    /// <summary>
    /// Elite area and position, set only from server data by initMapProgress and sysn_mapLastPos.
    /// </summary>
    public int curepicAreaID;
    public int curepicLevelID;
}
