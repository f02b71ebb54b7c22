/*
 * Keeps area buff records keyed by id in one shared instance that Ins creates on first access.
 * Loaders register records with addAreaBuff, and getAreaBuff returns null for an unknown id.
 */
using System.Collections.Generic;
using UnityEngine;
public class areaBuffDB
{
    Dictionary<int, areaBuffData> dic_area_buff = new Dictionary<int, areaBuffData>();
    public areaBuffDB()
    { 
    }
    static areaBuffDB _ins = null;
    public static areaBuffDB Ins
    {
        get {
            if ( _ins == null)
            {
                _ins = new areaBuffDB();
            }
            return _ins;
        }
    }

    /// <summary>
    /// An id that is already registered returns -1 and keeps the stored record. Otherwise this
    /// returns the count after insertion, so the first add returns 1.
    /// </summary>
    public int addAreaBuff(areaBuffData buff)
    {
        if(dic_area_buff.ContainsKey(buff.id))
        {
            Debug.Log("addAreaBuff .....");
            return -1;
        }
        dic_area_buff.Add(buff.id, buff);
        return this.dic_area_buff.Count;
    }
    
    public areaBuffData getAreaBuff(int id)
    {
        areaBuffData buff = null;
        dic_area_buff.TryGetValue(id, out buff);
        return buff;
    }
    
}
