/*
 * Builds skill effect records from the effect table of the SQLite database behind
 * dotaClient.Ins.theDB. findEffect queries by id on each call and maps the first row through
 * _init_skillEffectData. skillData.initTable relies on it and treats a null result for ID 0 as no
 * effect. addSkillEffect fills an in-memory dictionary that findEffect does not consult.
 */
using Mono.Data.Sqlite;
using System.Collections.Generic;
using UnityEngine;

public class skillEffectDB
 {
    public skillEffectDB()
    {
        dic_skillEffect = new Dictionary<int, skillEffectData>();
    }

    static skillEffectDB _ins = null;
    public static skillEffectDB Ins
    {
        get
        {
            if(_ins == null)
            {
                _ins = new skillEffectDB();
            }
            return _ins;
        }
    }

    Dictionary<int, skillEffectData> dic_skillEffect;

    /// <summary>
    /// Returns null when no row matches; otherwise returns the first row's effect after the reader
    /// is disposed.
    /// </summary>
    public skillEffectData findEffect(int id)
    {
        string sqlId = string.Empty;
        sqlId = id.ToString();
        string sqlQuery = "select * FROM effect where id = " + sqlId;
        SqliteDataReader sqReader = dotaClient.Ins.theDB.ExecuteQuery(sqlQuery);
        while (sqReader.Read())
        {
            skillEffectData effect = _init_skillEffectData(sqReader);
            sqReader.Dispose();
            sqReader.Close();
            sqReader = null;
            return effect;
        }
        return null;
    }
    
    /// <summary>
    /// Reads columns 0 to 12 by position, so the table's column order must match. initEffectData
    /// runs on the filled record before it is returned.
    /// </summary>
    private skillEffectData _init_skillEffectData(SqliteDataReader sqReader)
    {
        skillEffectData effect = null;
        effect = new skillEffectData();
        effect.effectID = sqReader.GetInt32(0);
        effect.name = sqReader.GetString(1);
        effect.effectTarget = (skillTargetType)sqReader.GetInt16(2);
        effect.sf_Type = (skillEffect_functionType)sqReader.GetInt16(3);
        effect.effectType = (shengXiaoType)sqReader.GetInt16(4);
        effect.speEffect = (skillSpeEffect)sqReader.GetInt16(5);
        effect.strSustainTime = sqReader.GetString(6);
        effect.spellModfiy = sqReader.GetString(7);
        effect.lvlModfiy = sqReader.GetString(8);
        effect.buffID = sqReader.GetInt32(9);
        effect.buff_zk = sqReader.GetString(10);
        effect.impact_type = sqReader.GetInt32(11);
        effect.effId_Ex = sqReader.GetInt32(12);
        effect.initEffectData();
        return effect;
    }

    public skillEffectData getdEffect(string name)
    { 
        skillEffectData effect = new skillEffectData();
        return null;
    }

    /// <summary>
    /// Returns -1 for an effectID already stored; otherwise returns the count after adding.
    /// </summary>
    public int addSkillEffect(skillEffectData eff)
    {
        if(dic_skillEffect.ContainsKey(eff.effectID))
        {
            Debug.Log("addSkillEffect error....");
            return -1;
        }
        
        dic_skillEffect.Add(eff.effectID, eff);
        return dic_skillEffect.Count;
    }
}
