/*
 * Holds one role's table data and the stats derived from it, turning strings into numbers in
 * stages. initTable splits the icon and sound strings and parses each two-part and four-part
 * numeric string into its propTwo or propFour holder. help_calc_prop then computes the current
 * stats from the two-part holders for a given qLvl, and paramUpgradeCfg turns the upgrade string
 * into integers. mPropertyMap is a lookup of five stats keyed by strSkillDefine names, holding the
 * values present when it was last built. clone copies the table fields and reruns initTable so the
 * copy rebuilds its own holders.
 */
using UnityEngine;
using System.Collections.Generic;  //使用列表
using System;   //系统类
using System.Globalization;

public class roleBaseData
    : System.IDisposable  //继承系统类，固定格式
{
    // 基础数据

    public string BGdescribe = "adasd234234";
    //基础属性
    public float ID = 0;
    public string Name;
    public float life = 0;
    public float lifeRec = 0;  //生命恢复
	public float magic = 0;
    public float magicRec = 0;//魔法恢复值
    public float normalAttack = 0;
    public float skillAttack = 0;
    public float phyDefense = 0;//物理防御
    public float phyDefense_strike = 0;
    public float magicDefense =0;//法术防御
    public float magicDefense_strike = 0;//法术防御
    public float critProb = 0; //暴击概率
    public float critValue = 0;//暴击伤害
    public float dodgeProb = 0;//闪避概率
    public float lifeGet = 0;//生命汲取
    public float attackSpeed = 0;//攻击速度
    public float moveSpeed = 0;//移动速度
    public float attackRange = 0;//攻击范围
    public float seeRange = 0; //视野范围
    public float shield = 0; //护盾
    public roleType role_type; //英雄角色类型
    public attackType attack_type; //英雄攻击类型
    public float CDReduce = 0;//CD缩减
    public heroType hero_type; //英雄类型
    public float fStamina = 0;//体魄
    public float fStrength = 0;//力量
    public float fAgile = 0;//敏捷
    public float fWit = 0;//智力
    public float staminaAdd = 0;//体力转换
    public float strengthAdd = 0;//力量转换
    public float agileAdd = 0;//敏捷转换
    public float witAdd = 0;//智力转换
    public int quality = 0;
    public string fbxName; //对应的prefab名字
    public float guardRange = 0;
    public role_attack_type rat; //角色攻击类型，用于怪物、技能攻击类型
    public int real_id = 0;
    public string icon;//后面对应UItable表中
    /// <summary>
    /// initTable fills these from icon, which is expected as 'atlas,sprite'.
    /// </summary>
    public string icon_spriteName;
    public string icon_atlas;
    public int ai_level = 0;//怪物等级
    public biologyType biology_type; //生物类型
    public float lifeRecPer = 0; //生命吸取系数
    public float realDefense = 0;//穿透防御
    public float exp = 0; //经验
    public float ui_lifeRec = 0;

    public int ui_attackSpeed = 0;
    public int ui_moveSpeed = 0;
    public int ui_attackRange = 0;
    public int ui_guardRange = 0;
    public int ui_seeRange = 0;
    public float ui_critProb = 0; //暴击概率
    public float ui_critValue = 0;//暴击伤害
    public float ui_phyDefense_strike = 0;
    public float ui_magicDefense_strike = 0;//法术防御
    public float ui_CDReduce = 0;//CD缩减

    /// <summary>
    /// Each holds four comma-separated numbers that initTable parses into p_attack, p_magicAttack,
    /// p_life, p_phyDefance and p_magicDefance.
    /// </summary>
    public string str_normalAttack;
    public string str_magicattack;
    public string str_life;
    public string str_phyDefense;
    public string str_magicDefense;
    public string upgrageCfg;//升级自己所需的经验或碎片
    /// <summary>
    /// Filled by paramUpgradeCfg from upgrageCfg.
    /// </summary>
    public List<int> list_upgrage_cfg = new List<int>();
    public float base_normalAttack;	//基础物攻
    public float lvl_normailAttack;	//每等级物攻
    public float base_magicattack;	//基础魔攻 
    public float lvl_magicattack;	//每等级魔攻
    public float base_life;	//基础生命
    public float lvl_life;	//每等级生命
    public float base_phyDefense;//基础物防
    public float lvl_phyDefense;	//每等级物防
    public float base_magicDefense;	//基础魔防
    public float lvl_magicDefense;	//每等级魔防
    public int hero_career; //英雄系别
    /// <summary>
    /// Expected as two comma-separated parts that initTable copies into music_normalAttack and
    /// music_death.
    /// </summary>
    public string music_cfg;//声音配置
    public string music_normalAttack;//普通攻击音效
    public string music_death;//死亡音效
    public string health_recvpre;
    public int star; //星级
    public int MaxSoul;
    public int race;//种族
    public float MagicShield;
    public string describe;//介绍
    public float damage_reduction;
    public string s_hujiao = string.Empty; //技能相关之一

    /// <summary>
    /// 静态数据
    /// 从csv中直接读取过来
    /// </summary>
    public string s_move_speed;
    public string s_att_speed;
    public string s_att_range;
    public string s_phyDefense_strike;
    public string s_magicDefense_strike;
    public string s_lifeRec;
    public string s_dodgeProb;
    public string s_critProb;
    public string s_critValue;
    public string s_CDReduce;
    /// <summary>
    /// Set by help_calc_prop from p_teancity, which initTable parses from s_teancity.
    /// </summary>
    public float teancity = 0;
    public string s_teancity;

    /// <summary>
    /// 转换后得到的动态数据
    /// 用来保存各个属性基础及成长值
    /// </summary>
    public propTwo p_move_speed = new propTwo();
    public propTwo p_att_speed = new propTwo();
    public propTwo p_att_range = new propTwo();
    public propTwo p_phyDefense_strike = new propTwo();
    public propTwo p_magicDefense_strike = new propTwo();
    public propTwo p_lifeRec = new propTwo();
    public propTwo p_dodgeProb = new propTwo();
    public propTwo p_critProb = new propTwo();
    public propTwo p_critValue = new propTwo();
    public propTwo p_CDReduce = new propTwo();

    /// <summary>
    /// Filled by initTable from the str_ strings; help_calc_prop does not read them.
    /// </summary>
    public propFour p_life = new propFour();
    public propFour p_attack = new propFour();
    public propFour p_magicAttack = new propFour();
    public propFour p_phyDefance = new propFour();
    public propFour p_magicDefance = new propFour();
    public propTwo p_teancity = new propTwo();

	//SB: 星英雄升级需要材料 
	public List<item_up_need> list_upgrage_cfg_SB = new List<item_up_need>();
    /// <summary>
    /// Stores copies of the float stats, so later changes to life and the other mapped stats show
    /// here only after RefreshPropertyMap.
    /// </summary>
    public Dictionary<string, float> mPropertyMap = new Dictionary<string, float>();
    /// <summary>
    /// Field initializers run before this body, so the map starts with zero stats; code that sets
    /// the mapped stats later must call RefreshPropertyMap, as clone does.
    /// </summary>
    public roleBaseData()
    {
        BuildPropertyMap();
    }

    //拷贝构造函数
    public roleBaseData(roleBaseData sur)
    {
    }

    public void BuildPropertyMap()
    {
        // Only entries 1, 11, 16, 17 and 37 of that array serve as keys. Assigning through the
        // indexer overwrites an existing key, so rebuilding never throws on duplicates.
        string[] typeNames = strSkillDefine.des_effect_impact_type_cn;
        mPropertyMap[typeNames[1]] = this.life;
        mPropertyMap[typeNames[11]] = this.normalAttack;
        mPropertyMap[typeNames[16]] = this.phyDefense;
        mPropertyMap[typeNames[17]] = this.magicDefense;
        mPropertyMap[typeNames[37]] = this.skillAttack;
    }

    public void RefreshPropertyMap()
    {
        BuildPropertyMap();
    }

    //析构
    ~roleBaseData()
    {
        p_move_speed = null;
        p_att_speed = null;
        p_att_range = null;
        p_phyDefense_strike = null;
        p_magicDefense_strike = null;
        p_lifeRec = null;
        p_dodgeProb = null;
        p_critProb = null;
        p_critValue = null;
        p_CDReduce = null;
        p_life = null;
        p_attack = null;
        p_magicAttack = null;
        p_phyDefance = null;
        p_magicDefance = null;
        p_teancity = null;
        describe = string.Empty;
        BGdescribe = string.Empty;
        list_upgrage_cfg_SB.Clear();
        list_upgrage_cfg.Clear();
        Dispose();
        GC.SuppressFinalize(true);
    }

    //复制一份数据
    public roleBaseData clone()
    {
        // The new object's map holds zeros; the five mapped stats are copied first so
        // RefreshPropertyMap can store their values.
        roleBaseData copy = new roleBaseData();
        copy.life = this.life;
        copy.normalAttack = this.normalAttack;
        copy.skillAttack = this.skillAttack;
        copy.phyDefense = this.phyDefense;
        copy.magicDefense = this.magicDefense;
        copy.RefreshPropertyMap();

        // Stats that help_calc_prop computes, such as moveSpeed and critProb, are not copied, so
        // the copy holds 0 for them until help_calc_prop runs on it.
        copy.ID = this.ID;
        copy.Name = this.Name;
        copy.str_normalAttack = this.str_normalAttack;
        copy.str_magicattack = this.str_magicattack;
        copy.str_phyDefense = this.str_phyDefense;
        copy.str_magicDefense = this.str_magicDefense;
        copy.str_life = this.str_life;
        copy.s_lifeRec = this.s_lifeRec;
        copy.fStrength = this.fStrength;
        copy.strengthAdd = this.strengthAdd;
        copy.fAgile = this.fAgile;
        copy.agileAdd = this.agileAdd;
        copy.fWit = this.fWit;
        copy.witAdd = this.witAdd;
        copy.fStamina = this.fStamina;
        copy.staminaAdd = this.staminaAdd;
        copy.s_att_speed = this.s_att_speed;
        copy.s_move_speed = this.s_move_speed;
        copy.s_att_range = this.s_att_range;
        copy.guardRange = this.guardRange;
        copy.seeRange = this.seeRange;
        copy.s_critProb = this.s_critProb;
        copy.s_critValue = this.s_critValue;
        copy.s_dodgeProb = this.s_dodgeProb;
        copy.s_phyDefense_strike = this.s_phyDefense_strike;
        copy.s_magicDefense_strike = this.s_magicDefense_strike;
        copy.shield = this.shield;
        copy.s_CDReduce = this.s_CDReduce;
        copy.quality = this.quality;
        copy.exp = this.exp;
        copy.attack_type = this.attack_type;
        copy.rat = this.rat;
        copy.hero_type = this.hero_type;
        copy.fbxName = this.fbxName;
        copy.real_id = this.real_id;
        copy.icon = this.icon;
        copy.ai_level = this.ai_level;
        copy.role_type = this.role_type;
        copy.realDefense = this.realDefense;
        copy.upgrageCfg = this.upgrageCfg;
        copy.hero_career = this.hero_career;
        copy.music_cfg = this.music_cfg;
        copy.health_recvpre = this.health_recvpre;
        copy.star = this.star;
        copy.race = this.race;
        copy.MagicShield = this.MagicShield;
        copy.describe = this.describe;
        copy.s_hujiao = this.s_hujiao;
        copy.BGdescribe = this.BGdescribe;
        copy.damage_reduction = this.damage_reduction;
        copy.s_teancity = this.s_teancity;
        copy.MaxSoul = this.MaxSoul;
        copy.biology_type = this.biology_type;
        copy.magic = this.magic;
        // New lists give the copy its own list objects, so adding or removing entries on one does
        // not change the other.
        copy.list_upgrage_cfg = new List<int>(this.list_upgrage_cfg);
        copy.list_upgrage_cfg_SB = new List<item_up_need>(this.list_upgrage_cfg_SB);

        // The p_ holders and the split icon and sound fields are not copied; initTable rebuilds
        // them from the copied strings, so it must run after they are all set. It splits icon and
        // music_cfg, so both must be non-null.
        copy.initTable();
        return copy;
    }

    //释放
    public void Dispose()
    {
    }

    /// <summary>
    /// 参数化升级经验或碎片
    /// </summary>
    public void paramUpgradeCfg()
    {
        // '0' means there is nothing to parse and leaves the list unchanged. Otherwise the parts
        // are appended, so '100,200' adds 100 and 200; a second call appends them again, and an
        // empty or non-numeric part makes int.Parse throw.
        if (upgrageCfg == "0")
        {
            return;
        }
        string[] splitStr = upgrageCfg.Split(',');
        int listCnt = splitStr.Length;
        for (int i = 0; i < listCnt; i++)
        {
            list_upgrage_cfg.Add(int.Parse(splitStr[i]));
        }
    }

    public void help_calc_prop(int qLvl)
    {
        // Each stat is base plus growth times qLvl: pBase 3 and pAdd 0.5 with qLvl 4 give 3 + 0.5
        // × 4 = 5. initTable must have filled the holders first; otherwise every stat computes to
        // 0.
        moveSpeed = p_move_speed.pBase + p_move_speed.pAdd * (float)qLvl;
        attackSpeed = p_att_speed.pBase + p_att_speed.pAdd * (float)qLvl;
        attackRange = p_att_range.pBase + p_att_range.pAdd * (float)qLvl;
        phyDefense_strike = p_phyDefense_strike.pBase + p_phyDefense_strike.pAdd * (float)qLvl;
        magicDefense_strike = p_magicDefense_strike.pBase + p_magicDefense_strike.pAdd * (float)qLvl;
        lifeRec = p_lifeRec.pBase + p_lifeRec.pAdd * (float)qLvl;
        dodgeProb = p_dodgeProb.pBase + p_dodgeProb.pAdd * (float)qLvl;
        critProb = p_critProb.pBase + p_critProb.pAdd * (float)qLvl;
        critValue = p_critValue.pBase + p_critValue.pAdd * (float)qLvl;
        CDReduce = p_CDReduce.pBase + p_CDReduce.pAdd * (float)qLvl;
        teancity = p_teancity.pBase + p_teancity.pAdd * (float)qLvl;
    }

    public void Release()
    {
    }

    public void initTable()
    {
        // The int cast drops the fraction toward zero, so an attackSpeed of 2.7 gives 2.
        ui_attackSpeed = (int)this.attackSpeed;
        ui_moveSpeed = (int)this.moveSpeed;

        // Exactly two parts are needed; any other count empties both fields and logs a message.
        string[] str = icon.Split(',');
        if (str.Length == 2)
        {
            icon_atlas = str[0];
            icon_spriteName = str[1];
        }
        else
        {
            this.icon_atlas = string.Empty;
            this.icon_spriteName = string.Empty;
            Debug.Log("角色图标不对.....");
        }


        // With any other part count, music_normalAttack and music_death keep their previous
        // values.
        string[] cfg = this.music_cfg.Split(',');
        if(cfg.Length == 2)
        {
            this.music_normalAttack = cfg[0];
            this.music_death = cfg[1];
        }

        //===table to prop
        _parse_two_prop(this.s_move_speed, this.p_move_speed);
        _parse_two_prop(this.s_att_speed, this.p_att_speed);
        _parse_two_prop(this.s_att_range, this.p_att_range);
        _parse_two_prop(this.s_phyDefense_strike, this.p_phyDefense_strike);
        _parse_two_prop(this.s_magicDefense_strike, this.p_magicDefense_strike);
        _parse_two_prop(this.s_lifeRec, this.p_lifeRec);
        _parse_two_prop(this.s_dodgeProb, this.p_dodgeProb);
        _parse_two_prop(this.s_critProb, this.p_critProb);
        _parse_two_prop(this.s_critValue, this.p_critValue);
        _parse_two_prop(this.s_CDReduce, this.p_CDReduce);
        _parse_four_prop(this.str_life, this.p_life);
        _parse_four_prop(this.str_normalAttack, this.p_attack);
        _parse_four_prop(this.str_magicattack, this.p_magicAttack);
        _parse_four_prop(this.str_phyDefense, this.p_phyDefance);
        _parse_four_prop(this.str_magicDefense, this.p_magicDefance);
        _parse_two_prop(s_teancity, this.p_teancity);

    }

    public void OnDestroy()
    {
    }

    private void _parse_two_prop(string str, propTwo prop)
    {
        // The expected format is "base,add". On a part-count mismatch, prop keeps its earlier
        // values and only an error is logged. Values are parsed with the invariant culture, so
        // '.' is the decimal point.
        string[] str_temp = str.Split(',');
        if (str_temp.Length == 2)
        {
            prop.pBase = Convert.ToSingle(str_temp[0], CultureInfo.InvariantCulture);
            prop.pAdd = Convert.ToSingle(str_temp[1], CultureInfo.InvariantCulture);
        }
        else
        {
            Debug.LogError("角色属性配置错误： " + str);
        }
    }
    private void _parse_three_prop(string str, propThree prop)
    {
        string[] str_temp = str.Split(',');
        if (str_temp.Length == 3)
        {
            // The three parts go in order to pBase, pQuaAdd and pLvlAdd, parsed with the current
            // culture's number format, unlike the two- and four-part parsers.
            prop.pBase = Convert.ToSingle(str_temp[0]);
            prop.pQuaAdd = Convert.ToSingle(str_temp[1]);
            prop.pLvlAdd = Convert.ToSingle(str_temp[2]);
        }
        else
        {
            Debug.LogError("角色属性配置错误： " + str);
        }
    }
    private void _parse_four_prop(string str, propFour prop)
    {
        string[] str_temp = str.Split(',');
        if (str_temp.Length == 4)
        {
            // The four parts go in order to pBase, pQuaAdd, pLvlAdd and pLvlBase, so '100,5,10,2'
            // sets them to 100, 5, 10 and 2. A wrong part count only logs, while a non-numeric
            // part makes Convert.ToSingle throw.
            prop.pBase = Convert.ToSingle(str_temp[0], CultureInfo.InvariantCulture);
            prop.pQuaAdd = Convert.ToSingle(str_temp[1], CultureInfo.InvariantCulture);
            prop.pLvlAdd = Convert.ToSingle(str_temp[2], CultureInfo.InvariantCulture);
            prop.pLvlBase = Convert.ToSingle(str_temp[3], CultureInfo.InvariantCulture);
        }
        else
        {
            Debug.LogError("角色属性配置错误： " + str);
        }
    }
};

/// <summary>
/// These holders are classes, so passing one to a _parse method lets it fill the object a field
/// already holds instead of returning new values.
/// </summary>
public class propTwo
{
    public float pBase = 0;
    public float pAdd = 0;
};

public class propThree
{
    public float pBase = 0;
    public float pQuaAdd = 0;
    public float pLvlAdd = 0;
};

public class propFour
{
    public float pBase = 0;
    public float pQuaAdd = 0;
    public float pLvlAdd = 0;
    public float pLvlBase = 0;
};
