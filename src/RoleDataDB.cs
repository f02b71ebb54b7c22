/*
 * Holds role configuration in memory: role rows read from SQLite by _init_roledata, a
 * level-to-experience table and tavern entries, all behind a lazily created singleton. Loaders
 * fill it through addRole, addLvl_Exp and addTavernBaby, and each one refuses a duplicate key with
 * -1. Lookups either hit a dictionary directly or scan it for the first matching value. Role
 * lookups return clone() results rather than the stored objects.
 */
using UnityEngine;
using System.Collections.Generic;
using Mono.Data.Sqlite;

public partial class roleDataDB
{
    private Dictionary<float, roleBaseData> dic_roleDB = null;
    private Dictionary<int, int> dic_role_exp = null;

    public Dictionary<int, babyInTavern> dic_tavern = new Dictionary<int, babyInTavern>();

    public int max_role_lvl = 99; //配置表内的最高级别，开2星和3星的时候就会改



    public roleDataDB()
    {

    }
    private static roleDataDB _ins = null;
    // 在酒馆需要对多个版本的角色循环读取，此处定一个字符串限制读取的
    public string selectSql = string.Empty;
    public static roleDataDB Ins
    {
        get
        {
            // The first access builds the instance with empty dictionaries and loads nothing, so
            // data appears only after the add methods are called.
            if (_ins == null)
            {
                _ins = new roleDataDB();
                _ins.initDB();
            }
            return _ins;
        }
    }
    /// <summary>
    /// Replaces both dictionaries with new empty ones, so calling it again after loading discards
    /// every role and level entry. dic_tavern is not touched.
    /// </summary>
    public void initDB()
    {

        dic_roleDB = new Dictionary<float, roleBaseData>();
        dic_role_exp = new Dictionary<int, int>();

    }
    public int addRole(roleBaseData role)
    {
        // A repeated ID is logged and rejected with -1, and the first role stays in place.
        if (dic_roleDB.ContainsKey(role.ID))
        {
            Debug.Log("error..... addrole");
            return -1;
        }

        dic_roleDB.Add(role.ID, role);
        return 0;
    }

    /// <summary>
    /// Maps one reader row to a role by column position, so the query feeding it must return the
    /// columns in exactly this order. Column 8 is skipped. A row whose ID is 0.1 or below gives
    /// null with the rest unread, and callers must handle that.
    /// </summary>
    private roleBaseData _init_roledata(SqliteDataReader sqReader)
    {
        roleBaseData role = new roleBaseData();
        role.ID = sqReader.GetFloat(0);
        if ((role.ID <= 0.1))
            return null;

        role.Name = sqReader.GetString(1);
        role.str_normalAttack = sqReader.GetString(2);
        role.str_magicattack = sqReader.GetString(3);
        role.str_phyDefense = sqReader.GetString(4);
        role.str_magicDefense = sqReader.GetString(5);
        role.str_life = sqReader.GetString(6);
        role.s_lifeRec = sqReader.GetString(7);
        role.fStrength = sqReader.GetFloat(9);
        role.strengthAdd = sqReader.GetFloat(10);

        role.fAgile = sqReader.GetFloat(11);
        role.agileAdd = sqReader.GetFloat(12);
        role.fWit = sqReader.GetFloat(13);
        role.witAdd = sqReader.GetFloat(14);
        role.fStamina = sqReader.GetFloat(15);
        role.staminaAdd = sqReader.GetFloat(16);
        role.s_att_speed = sqReader.GetString(17);
        role.s_move_speed = sqReader.GetString(18);
        role.s_att_range = sqReader.GetString(19);
        role.guardRange = sqReader.GetFloat(20);
        role.seeRange = sqReader.GetFloat(21);
        role.s_critProb = sqReader.GetString(22);
        role.s_critValue = sqReader.GetString(23);
        role.s_dodgeProb = sqReader.GetString(24);


        role.s_phyDefense_strike = sqReader.GetString(25);
        role.s_magicDefense_strike = sqReader.GetString(26);

        role.shield = sqReader.GetFloat(27);

        role.s_CDReduce = sqReader.GetString(28);

        role.quality = sqReader.GetInt32(29);
        role.exp = sqReader.GetFloat(30);



        int attype = sqReader.GetInt32(31);
        role.attack_type = (attackType)attype;
        role.rat = (role_attack_type)sqReader.GetInt32(32);

        role.hero_type = (heroType)sqReader.GetInt32(33);
        role.fbxName = sqReader.GetString(34);
        role.real_id = sqReader.GetInt32(35);
        role.icon = sqReader.GetString(36);
        role.ai_level = sqReader.GetInt32(37);

        role.role_type = (roleType)sqReader.GetInt32(38);
        //玩家真实防御力
        role.realDefense = sqReader.GetFloat(39);
        //玩家的升级模型配置
        role.upgrageCfg = sqReader.GetString(40);

        role.hero_career = sqReader.GetInt32(41);
        role.music_cfg = sqReader.GetString(42);
        //十秒回血百分比
        role.health_recvpre = sqReader.GetString(43);
        //对应英雄级别
        role.star = sqReader.GetInt32(44);
        //种族id
        role.race = sqReader.GetInt32(45);
        //魔法盾
        role.MagicShield = sqReader.GetFloat(46);
        //英雄描述
        role.describe = sqReader.GetString(47);
        role.s_hujiao = sqReader.GetString(48);
        role.BGdescribe = sqReader.GetString(49);
        role.damage_reduction = sqReader.GetFloat(50);
        role.s_teancity = sqReader.GetString(51);
        role.initTable();
        return role;

    }
    // 根据ID 获取默认为最低一级的配置表
    public roleBaseData getRoleByID(int id)
    {
        roleBaseData role = null;
        // The int id is converted to the float key. A miss leaves role null and returns null.
        dic_roleDB.TryGetValue(id, out role);
        if (null == role)
        {
            return null;
        }
        role = role.clone();
        return role;
    }

    // 根据英雄ＩＤ　和品质获取，英雄配置表  ；品质线上是默认的1品（白）
    public roleBaseData getRoleBy_ID_Quality(int role_id, int q)
    {
		// Linear scan that returns the first entry with this ID and quality. Entries added through
		// addRole are keyed by their ID, so at most one has a given ID, and q only decides whether
		// it is returned.
		foreach (var item in dic_roleDB) {
			if( item.Value.ID == role_id && item.Value.quality == q )
			{
				roleBaseData roleback = item.Value.clone ();
				return roleback;
			}
		}
       
        return null;
    }
	//根据真实ID（net_d)获取英雄配置表ID（role_id）
	public int net_id_to_role_id(int net_id,int quality)
	{
        // The first entry whose real_id and quality match gives its ID, truncated to int. When
        // nothing matches the result is 1, not an error value.
        foreach (var item in dic_roleDB) {
            if (item.Value.real_id == net_id && item.Value.quality == quality)
                return (int)item.Value.ID;
        }
		return 1;

	}
    public int addLvl_Exp(int lvl, int needExp)
    {

        if (dic_role_exp.ContainsKey(lvl))
        {
            Debug.LogError("error..... addLvl_Exp");
            return -1;
        }

        dic_role_exp.Add(lvl, needExp);
        // Tracks the highest level loaded but never drops below the initial 99: adding level 120
        // sets it to 120, while adding level 50 leaves it at 99.
        if (lvl >= max_role_lvl)
            max_role_lvl = lvl;
        return 0;

    }

    public int getLvl_needExp(int lvl)
    {
        int exp = 0;
        // An unknown level leaves exp at 0, so 0 comes back rather than an error.
        dic_role_exp.TryGetValue(lvl, out exp);
        return exp;
    }

    public int addTavernBaby(babyInTavern baby)
    {
        // initTable runs before the duplicate check, so a rejected entry is still initialised but
        // not stored.
        baby.initTable();
        if (dic_tavern.ContainsKey(baby.id))
        {
            Debug.Log("读取酒馆配置错误");
            return -1;
        }

        dic_tavern.Add(baby.id, baby);
        return 0;
    }
    public babyInTavern getTavernBaby(int id)
    {
        babyInTavern baby = null;
        dic_tavern.TryGetValue(id, out baby);

        return baby;
    }

    //  索引值 ：在酒馆的拥有的英雄 
    public babyInTavern getTavernBaby_by_roleID(int role_id)
    {
        babyInTavern baby = null;
        // Returns the first entry with this role_id in enumeration order, or null when none match.
        foreach (var item in dic_tavern)
        {
            if (item.Value.role_id == role_id)
                return item.Value;
        }
        return baby;
    }
}
