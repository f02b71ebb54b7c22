/*
 * Builds buff records from the buff table of the SQLite database reached through
 * dotaClient.Ins.theDB. getBuff queries by id on every call and maps the first row through
 * _init_buffData. addSkillBuff fills a separate in-memory dictionary that getBuff does not read.
 */
using Mono.Data.Sqlite;
using System.Collections.Generic;
using UnityEngine;

public class skillBuffDB
{
    private skillBuffDB()
    {
        dic_SkillBuff = new Dictionary<int, buffData>(); 
    }
    static skillBuffDB _ins = null;
    public static skillBuffDB Ins
    {
        get{
            if(_ins == null )
            {
                _ins = new skillBuffDB();
            }
            return _ins;
        }
    }

    Dictionary<int, buffData> dic_SkillBuff;

    /// <summary>
    /// Returns the buff built from the first matching row, disposing the reader before it returns.
    /// With no matching row it returns null.
    /// </summary>
    public buffData getBuff(int buffID)
    {
        string sqid = string.Empty;
        sqid = buffID.ToString();

        string sqlQuery = "select * FROM buff where id = " + sqid;
        SqliteDataReader sqReader = dotaClient.Ins.theDB.ExecuteQuery(sqlQuery);
        while (sqReader.Read())
        {
            buffData buff = _init_buffData(sqReader);
            sqReader.Dispose();
            sqReader.Close();
            sqReader = null;
            return buff;
        }
        return null;
    }

    /// <summary>
    /// Reads columns by position, so the buff table's column order must match these indexes.
    /// Columns 5-7, 8-10 and 11-13 each fill one of the three property slots with a type, a
    /// parameter type and a change value, and initBuff runs last on the filled record.
    /// </summary>
    private buffData _init_buffData(SqliteDataReader sqReader)
    {
        buffData buff = null;
        buff = new buffData(); 
        buff.ID  = sqReader.GetInt32(0);
        buff.name = sqReader.GetString(1);
        buff.effectNo = sqReader.GetString(2);
        buff.cType = (contorlType)sqReader.GetInt16(3);
        buff.dotSpaceTime = sqReader.GetFloat(4);

        buff.prop1.type = (xdRolePropSpc.enuXdRoleProp)sqReader.GetInt32(5);
        buff.prop1.paramType = (buffParamType)sqReader.GetInt32(6);
        buff.prop1.changeValue = sqReader.GetString(7);

        buff.prop2.type = (xdRolePropSpc.enuXdRoleProp)sqReader.GetInt32(8);
        buff.prop2.paramType = (buffParamType)sqReader.GetInt32(9);
        buff.prop2.changeValue = sqReader.GetString(10);

        buff.prop3.type = (xdRolePropSpc.enuXdRoleProp)sqReader.GetInt32(11);
        buff.prop3.paramType = (buffParamType)sqReader.GetInt32(12);
        buff.prop3.changeValue = sqReader.GetString(13);

        buff.bType = (buffType)sqReader.GetInt32(14);
        buff.str_restraint = sqReader.GetString(15);

        buff.buff_zk = sqReader.GetInt32(16);
        buff.control_param_str = sqReader.GetString(17);
        buff.control_param_float = sqReader.GetString(18);

        buff.initBuff();
        return buff;
    }

    /// <summary>
    /// Returns -1 for an ID already stored; otherwise returns the dictionary size after adding.
    /// </summary>
    public int addSkillBuff(buffData buff)
    {
        if(dic_SkillBuff.ContainsKey(buff.ID))
        {
            Debug.Log("addSkillBuff error.......");
            return -1;
        }
        dic_SkillBuff.Add(buff.ID, buff);
        return dic_SkillBuff.Count;
    }
}
