/*
 * Singleton table of spawn positions keyed by id and parsed from comma strings. Looking up an
 * unknown id logs an error and returns the zero vector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class mapStartPosCfg
{
    public Dictionary<int, Vector4> dic_pos = new Dictionary<int, Vector4>();
    public mapStartPosCfg()
    {
        
    }

    private static mapStartPosCfg _ins = null;
    public static mapStartPosCfg Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new mapStartPosCfg();
            }

            return _ins;
        }
    }

    /// <summary>
    /// Accepts three or four numbers: "1.5,0,-3" gives (1.5, 0, -3, 0). Other part counts and
    /// duplicate ids log an error and are ignored, so the first entry wins. float.Parse throws on a
    /// non-numeric part.
    /// </summary>
    public void addCfg(int id, string pos)
    {
        if (dic_pos.ContainsKey(id))
        {
            Debug.LogError("地图出生点多余:  " + id);
            return;
        }
        Vector4 t1 = new Vector4(0,0,0,0);
        string[] arr = pos.Split(',');
        int len = arr.Length;
        if (len == 3 || len == 4)
        {
            t1.x = float.Parse(arr[0]);
            t1.y = float.Parse(arr[1]);
            t1.z = float.Parse(arr[2]);
            if (len == 4)
            {
                t1.w = float.Parse(arr[3]);
            }
        }
        else
        {
            Debug.LogError("地图出生点错误:  " + id);
            return;
        }

        dic_pos.Add(id, t1);
    }

    public Vector4 get_pos_cfg(int pos_id)
    {
        // A missing id returns (0, 0, 0, 0) instead of throwing.
        Vector4 ret = new Vector4(0,0,0,0);
        if (dic_pos.ContainsKey(pos_id))
        {
            ret = dic_pos[pos_id];
        }
        else
        {
            Debug.LogError("map start pos is error");
        }
        return ret;
    }


}
