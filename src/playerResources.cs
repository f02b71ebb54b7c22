/*
 * Tracks the player's rune counts and soul-card counts in two dictionaries keyed by ID.
 * initResource seeds both with zero counts from fixed rune IDs, from the open-goddess list in
 * config 6 and from the goddess table. Later setters overwrite or adjust counts, and the soul-card
 * ones call init_goddess_sale after each change.
 */
using UnityEngine;
using System.Collections.Generic;
using Mono.Data.Sqlite;

public partial class playerResources
{
    public Dictionary<int, int> dic_rune = new Dictionary<int, int>();
    //多余的魂卡
    public Dictionary<int, int> dic_fight_soul = new Dictionary<int, int>();

    public playerResources()
    {
    }
    /// <summary>
    /// Must run once on fresh dictionaries, because Dictionary.Add throws on an existing key. A
    /// second call, or a soul_id already in the open-goddess list, raises an exception.
    /// </summary>
    public void initResource()
    {
        //0-99个符石
        for (int i = 5010; i < 5100; i++)
        {
            dic_rune.Add(i, 0);
        }

        //初始化开放的女神的魂卡
        versionCfg owner = configDB.Ins.getConfig(6) as versionCfg;
        // Without that config the soul cards stay empty and init_goddess_sale does not run.
        if (null == owner)
        {
            return;
        }
        List<int> lits = owner.list_open_goddess;
        for (int i = 0; i < lits.Count; i++)
        {
            int gg = lits[i];
            dic_fight_soul.Add(gg, 0);
        }
        //初始化英雄魂卡
        Dictionary<int, goddessData> test = BabyCallConfig.Ins.dic_goddess;
        foreach (KeyValuePair<int, goddessData> item in test)
        {
            goddessData data = item.Value;
            dic_fight_soul.Add(data.soul_id, 0);
        }
        init_goddess_sale();
    }
    //其他卡清零
    public void clear_fight_soul_count()
    {
        // Keys are copied first because assigning through the indexer while enumerating the same
        // dictionary invalidates the enumerator.
        List<int> list_keys = new List<int>();
        foreach (KeyValuePair<int, int> item in dic_fight_soul)
        {
            int key = item.Key;
            list_keys.Add(key);
           
        }
        int listCount = list_keys.Count;
        for (int ii = 0; ii < listCount; ii++)
        {
            dic_fight_soul[list_keys[ii]] = 0;
        }
        
    }
    public void modify_fight_soul(int real_id,int count)
    {

        // The indexer throws for an ID that was never seeded or synced. count may be negative, so
        // 3 with count -2 leaves 1.
        int old_count = dic_fight_soul[real_id];
        old_count += count;
        dic_fight_soul[real_id] = old_count;
        init_goddess_sale();
    }
    public void sysc_soul_count(int role_id, int count)
    {
        // Sets an absolute count and adds unknown IDs instead of throwing as modify_fight_soul
        // does.
        if (dic_fight_soul.ContainsKey(role_id))
        {
            dic_fight_soul[role_id] = count;

        }
        else
        {
            dic_fight_soul.Add(role_id, count);
        }
        init_goddess_sale();
    }

  public void sysn_res_count(int role_id, int count)
    {
        if (dic_rune.ContainsKey(role_id))
        {
            dic_rune[role_id] = count;
        }
        else
        {
            dic_rune.Add(role_id, count);
        }

    }
    
    
    // 获取当前魂卡数量
    public int getSoulCount(int real_id)
    {
        int count = dic_fight_soul[real_id];
        return count;
    }
    //根据卡牌类型得道卡牌ID 列表
    public List<int> full_resource_ids_with_type(itemDefine.item_category category)
    {
        List<int> result = new List<int>();
        int cat = (int)category;
        // The enum's integer value is quoted into the text, so a category of 3 gives type='3'. The
        // using block disposes the reader once all IDs are read.
        string sql = "SELECT id FROM item_resources WHERE type=" + "'" + cat + "'";
        using (SqliteDataReader sqReader = dotaClient.Ins.execute_theDB_query(sql))
        {
            while (sqReader.Read())
            {
                result.Add(sqReader.GetInt32(0));
            }
        }
        return result;
    }
}
