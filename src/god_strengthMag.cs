/*
 * Holds parsed configuration records and plain data holders. Each JSON-backed class parses its
 * record the moment the string property is assigned, reading the "id", "base" and "delta" keys
 * into typed fields. rolePropCfg also keeps the raw string so its getter can return it. The
 * remaining classes are value carriers with public fields and no logic.
 */
using UnityEngine;
using System.Collections;
using xdRolePropSpc;

public class roleProp
{
    public enuXdRoleProp prop_id;
    public float prop_value;
    public float real_value;
}
public class rolePropCfg
{
    /// <summary>
    /// Raw JSON kept only so the PROP_CFG getter can hand back exactly what was assigned.
    /// </summary>
    string prop_cfg;
    public enuXdRoleProp prop_id;
    public float baseValue;
    public float lvl_add;


    public string PROP_CFG
    {
        set
        {
            prop_cfg = value;
            // If the text does not deserialize to a dictionary, the "as" cast yields null and the
            // following index throws, so a malformed record fails on assignment.
            var dict = MiniJSON.Json.Deserialize(prop_cfg) as System.Collections.IDictionary;
            int id = System.Convert.ToInt32(dict["id"]);
            baseValue = (float)System.Convert.ToDouble(dict["base"]);
            lvl_add = (float)System.Convert.ToDouble(dict["delta"]);
            // The numeric id is cast directly to the enum, so ids outside its defined members
            // still produce a value instead of an error.
            prop_id = (enuXdRoleProp)id;
            
        }

        get
        {
            return prop_cfg;
        }
    }
   
	
	
   
}

public class god_equip_up_need_cfg
{
    public string CFG_NEED
    {
        set
        {
            this.str_cfg = value;
            // Same parse as the prop config, but every value goes through Convert.ToInt32, which
            // rounds fractional JSON numbers to the nearest integer.
            var dict = MiniJSON.Json.Deserialize(this.str_cfg) as System.Collections.IDictionary;
            need_id = System.Convert.ToInt32(dict["id"]);
            base_need = System.Convert.ToInt32(dict["base"]);
            lvl_add = System.Convert.ToInt32(dict["delta"]);
        }
    }

    string str_cfg;
    public int need_id;
    public int base_need;
    public int lvl_add;
}

public class res_by_base_lvl_cfg
{
    public string CFG_NEED
    {
        set
        {
            this.str_cfg = value;
            // Parses identically to god_equip_up_need_cfg, filling the same three integer fields
            // from "id", "base" and "delta".
            var dict = MiniJSON.Json.Deserialize(this.str_cfg) as System.Collections.IDictionary;
            need_id = System.Convert.ToInt32(dict["id"]);
            base_need = System.Convert.ToInt32(dict["base"]);
            lvl_add = System.Convert.ToInt32(dict["delta"]);
        }
    }

    string str_cfg;
    public int need_id;
    public int base_need;
    public int lvl_add;
}

public class res_des_by_ID_count
{
    public int need_id;
    public int count;
}
public class god_equip_up_need
{
    public int need_id;
    public int count;
}
