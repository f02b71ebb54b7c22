/*
 * Describes a skill whose fields arrive from a database row as raw strings. initTable parses them
 * into lists, cooldown, spell length, begin and end effects, and buff-clear and area-buff IDs.
 * initSkillLvlAndQuality then scales cooldown and spell length by quality and passes quality and
 * level to every effect. getCurValue resolves named values, such as damage or buff values, against
 * the parsed effects, and the next-level and next-quality variants evaluate the same name on a
 * skill built for the changed level or quality. The remaining methods price level and quality
 * upgrades from skillConfig and report how a locked skill opens for its owner.
 */
using System;
using System.Collections.Generic;
using UnityEngine; 

//技能类型
public enum skillType
{ 
    mustKill = 1,//必杀技能
    common = 2,//普通技能
}

/// <summary>
/// 技能数据
/// </summary>
public class skillData
{
    public int ID;//数据库中的ID
    public string name;//技能名称
    public string icon;//该技能的图标
    public string icon_spriteName;
    public string icon_atlas;
    public skillType type;//技能类型
    /// <summary>
    /// getCurValue reads this owner's attack stats for "Total" values, and the owner is also set on
    /// the skills built for the next level or quality.
    /// </summary>
    public normalRoleBase refMain;//创建它的主人
    public string aniParam;//技能的动画路径，只有一个动画的形式
    public List<string> List_ani;//类似于攻击动作的数组，当你有多个动作连招时，可以使用数组
    public spellType spType;//技能施法类型
    public skillTargetType sttType;//目标对象类型。
    public string strColdTime;//该技能的冷却时间
    /// <summary>
    /// initTable fills this from the first part of strColdTime; coldTime is then this base plus
    /// cdModifyValue times quality.
    /// </summary>
    public float cdBaseValue;//cd基础值
    public float cdModifyValue;//cd值
    public float coldTime;//该技能的冷却时间
    public string strSpellLenth;//技能施法距离
    public float spellLengthBaseValue;//施法距离
    /// <summary>
    /// initTable fills this from the second part of strSpellLenth; spellLenght is then the base
    /// plus this value times quality.
    /// </summary>
    public float spellLengthModify;
    public float spellLenght;//施法距离
    public spellDirect spellDir;//施法方向
    public spellRange sRange;//施法范围类型
    public string str_rangeParam;//施法范围
    public List<float> list_rangeParam;//施法范围参数
    public spellWay spWay;//花费的施法方式
    public float spellWayParam;//施法杀戮值
    public skillSpeType sst;//技能类型
    public skillEffectType setType;//技能特效类型
    public string strSETType;//技能特效类型参数
    public List<float> list_SETType_Param;//技能特效类型

    public string str_effect_ID_begin;//使用技能的所有Icon ID
    public List<skillEffectData> list_effect_begin;
    public string str_effect_ID_end;//使用技能的所有Icon ID
    public List<skillEffectData> list_effect_end;
    /// <summary>
    /// Holds the begin effects followed by the end effects, in the order their IDs appear.
    /// getCurValue addresses this list by the digit at the end of a value name.
    /// </summary>
    public List<skillEffectData> list_effect_total;

    public string className;//由于技能筛选 用到的名称
    public bool autoSpell;//是否自动施法
    public string describe;//技能描述
    public string buffClear;//清除buff用的。负面buff
    /// <summary>
    /// Stays 0 until initSkillLvlAndQuality runs. get_lvl_up_need passes it to
    /// skillConfig.getQuaModify, which needs a value from 1 to 6.
    /// </summary>
    public int quality = 0;
    public int lvl = 0;
    public int uuid = 0;

    public List<int> list_buff_clear; 

    public bool isOpen = true;//该技能是否为开放状态 默认所有技能都是开放的

    public string ai_param;
    public string area_buff;
    public string music_cfg;
    public string music_start;
    public string music_explode;
    /// <summary>
    /// Holds the nonzero area buff IDs that initTable parses from area_buff.
    /// </summary>
    public List<int> list_area_buff = new List<int>();
    public skillData()
    {
        List_ani = new List<string>();
        list_rangeParam = new List<float>();
        list_SETType_Param = new List<float>();
        list_effect_begin = new List<skillEffectData>();
        list_effect_end = new List<skillEffectData>();
        list_effect_total = new List<skillEffectData>();
        list_buff_clear = new List<int>();
    }

    /// <summary>
    /// Calls Release on each non-null effect in list_effect_total; the lists themselves keep their
    /// entries.
    /// </summary>
    public void Release()
    {
        for (int i = list_effect_total.Count, j = 0; j < i; j++)
        {
            if (list_effect_total[j] != null)
            {
                list_effect_total[j].Release();
            }
        }
    }

    /// <summary>
    /// Runs when the object is garbage collected and empties only four of the lists.
    /// </summary>
    ~skillData()
    { 
        list_effect_begin.Clear();
        list_effect_end.Clear();
        list_effect_total.Clear();
        list_SETType_Param.Clear();
    }

    /// <summary>
    /// Quality drives the cooldown and spell length: with strColdTime "10,-0.5" and q = 4, coldTime
    /// = 10 + -0.5 * 4 = 8. The level is only stored here and passed on to each effect.
    /// </summary>
    public void initSkillLvlAndQuality(int q, int l)//初始施放技能的品阶和等级
    { 
        quality = q;
        lvl = l;
        coldTime = cdBaseValue + cdModifyValue * quality;
        spellLenght = spellLengthBaseValue + spellLengthModify * quality;
        foreach(skillEffectData data in list_effect_total)
        {
            data.initSkillLvlAndQuality(q, l);
        }
    }

    //初始化对应的技能
    public bool initTable()
    {
        // Only List_ani, list_rangeParam and list_effect_begin are emptied first, so the other
        // lists keep growing if this runs twice on one instance. Every path that does not throw
        // returns true.
        list_effect_begin.Clear();
        List_ani.Clear();
        list_rangeParam.Clear();
        
        string[] tm = icon.Split(new char[]{','});

        // The icon field takes the form "atlas,sprite". Any other shape logs an error and blanks
        // both parts.
        if(tm.Length == 2)
        {
            icon_atlas = tm[0];
            icon_spriteName = tm[1];
        }
        else
        {
            icon_atlas = string.Empty;
            icon_spriteName = string.Empty;
            Debug.LogError("技能图标不对.....");
        }

        string[] cd = strColdTime.Split(new char[] { ',' });
        // Cooldown text takes the form "base,modify". Until initSkillLvlAndQuality runs, coldTime
        // is base + modify, which is the quality 1 value. With no culture given, float.Parse
        // follows the current culture's decimal separator.
        if (cd.Length == 2)
        {
            cdBaseValue = float.Parse(cd[0]);
            cdModifyValue = float.Parse(cd[1]);
            coldTime = cdBaseValue + cdModifyValue;
        }
        else
        {
            Debug.Log("cd time errror id: " + ID);
        }

        string[] spellLen = strSpellLenth.Split(new char[]{','});

        // A malformed spell length is skipped without logging and leaves the three spell length
        // fields at 0.
        if(spellLen.Length == 2)
        {
            spellLengthBaseValue = float.Parse(spellLen[0]);
            spellLengthModify = float.Parse(spellLen[1]);
            spellLenght = spellLengthBaseValue + spellLengthModify;
        }

        string[] list_param = aniParam.Split(new char[] { ',' });
        //初始连接动作
        for (int i = 0; i < list_param.Length; i++)
        {
            List_ani.Add(list_param[i]);
        }

        // Every range and type parameter must be numeric. An empty string splits into one empty
        // part and float.Parse throws, so these fields need at least one value.
        string[] range = str_rangeParam.Split(',');

        for (int i = 0; i < range.Length; i++)
        {
            list_rangeParam.Add(float.Parse(range[i]));
        }
        //初始化的技能类型参数

        string[] param = strSETType.Split(',');
        for (int i = 0; i < param.Length; i++)
        {
            list_SETType_Param.Add(float.Parse(param[i]));
        }

        string[] icon_param = str_effect_ID_begin.Split(new char[] { ',' });

        int len = icon_param.Length;
        //初始图标ID
        for (int i = 0; i < icon_param.Length; i++)
        {
            // Each effect is loaded from the database by its ID. ID 0 means no effect and is
            // skipped without logging; any other unknown ID logs an error.
            skillEffectData icon_id = skillEffectDB.Ins.findEffect(int.Parse(icon_param[i]));
            if (icon_id != null)
            {
                list_effect_begin.Add(icon_id);
                list_effect_total.Add(icon_id);
            }
            else
            {
                if (int.Parse(icon_param[i]) != 0)
                {
                    Debug.LogError("effectdata is error name:  " + name);
                }
            }
        }

        string[] icon_param_end = str_effect_ID_end.Split(new char[] { ',' });
        //初始图标ID
        for (int i = 0; i < icon_param_end.Length; i++)
        {
            skillEffectData icon_id = skillEffectDB.Ins.findEffect(int.Parse(icon_param_end[i]));
            if (icon_id != null)
            {
                list_effect_end.Add(icon_id);
                list_effect_total.Add(icon_id);
            }
            else
            {
                if (int.Parse(icon_param_end[i]) != 0)
                {
                    Debug.LogError("effectdata is error" + name);
                }
            }
        }

        // Buff-clear and area-buff IDs use 0 for none, and zero entries are dropped: "0" gives an
        // empty list and "12,0,15" gives [12, 15]. An empty string makes int.Parse throw.
        string[] buff_clear = buffClear.Split(',');
        for (int i = 0; i < buff_clear.Length; i++)
        {
            int cid = int.Parse(buff_clear[i]);
            if (cid != 0)
                list_buff_clear.Add(cid);
        }

        string[] abf = area_buff.Split(',');
        for (int i = 0; i < abf.Length; i++)
        {
            int cid = int.Parse(abf[i]);
            if (cid != 0)
                list_area_buff.Add(cid);
        }

        string[] clk = music_cfg.Split(',');
        // music_cfg needs exactly two parts, start first and then explode; otherwise both music
        // fields keep their current values.
        if (clk.Length == 2)
        {
            music_start = clk[0];
            music_explode = clk[1];
        }
        return true;
    }

    /// <summary>
    /// Searches the buffs of every effect in list_effect_total and returns the first one with a
    /// matching ID. When none matches, it logs an error and returns null.
    /// </summary>
    buffData getBuffByID(int id)
    {
        for (int i = 0, len = list_effect_total.Count; i < len; i++)
        {
            skillEffectData effect = list_effect_total[i];
            for (int j = 0, leng = effect.list_buff.Count; j < leng; j++)
            {
                buffData buff = effect.list_buff[j];
                if (buff.ID == id)
                {
                    return buff;
                }
            }
        }
        Debug.LogError("查找buff错误，技能名字 " + name);
        return null;
    }

    /// <summary>
    /// Reads the final character as a 1-based index, so "Damage2" gives 1. Only one trailing digit
    /// counts, so "Damage12" also gives 1, and a non-digit ending makes int.Parse throw.
    /// </summary>
    int getValueIndex(string v)
    {
        int len = v.Length;
        string lastC = v.Substring(len - 1);
        int index = int.Parse(lastC);
        return index - 1;
    }


    /// <summary>
    /// Names are tested with Contains in the order below, and the first match wins. Unknown names,
    /// and any index past the end of list_effect_total, give 0.
    /// </summary>
    public float getCurValue(string valueName)
    {
        if (valueName.Contains("buff"))
        {
            string buffMsg = valueName;

            // A buff name has three underscore-separated parts; for example, "buff_305_pt2" reads
            // prop2.calcValue of buff 305. A parameter other than pt1 to pt3 gives 0.
            string[] ms = buffMsg.Split(new char[] { '_' });
            if (ms.Length != 3)
            {
                Debug.LogError("技能描述buff填写错误 " + name);
                return 0;
            }
            int bid = int.Parse(ms[1]);
            string param = ms[2];
            buffData buff = getBuffByID(bid);
            if (buff == null)
            {
                Debug.LogError("技能描述buff填写错误 " + name);
                return 0;
            }
            if (param == "pt1")
            {
                return buff.prop1.calcValue;
            }
            else if (param == "pt2")
            {
                return buff.prop2.calcValue;
            }
            else if (param == "pt3")
            {
                return buff.prop3.calcValue;
            }
            return 0;
        }
        else if (valueName.Contains("effecttype"))
        {
            int id = getValueIndex(valueName);
            if (id >= list_effect_total.Count)
            {
                return 0;
            }
            skillEffectData effectData = list_effect_total[id];
            return (int)effectData.effectType;
        }
        else if (valueName.Contains("impacttype"))
        {
            int id = getValueIndex(valueName);
            if (id >= list_effect_total.Count)
            {
                return 0;
            }
            skillEffectData effectData = list_effect_total[id];
            return effectData.impact_type;
        }
        else if (valueName.Contains("DamagePer"))
        {
            // The "DamagePer" test must stay ahead of the "Damage" test, because
            // Contains("Damage") also matches every "DamagePer" name.
            int id = getValueIndex(valueName);
            if (id >= list_effect_total.Count)
            {
                return 0;
            }
            skillEffectData effectData = list_effect_total[id];
            return effectData.spellModifyValue;
        }
        else if (valueName.Contains("Damage"))
        {
            int id = getValueIndex(valueName);
            if (id >= list_effect_total.Count)
            {
                return 0;
            }
            skillEffectData effectData = list_effect_total[id];
            return effectData.lvlEffectValue;
        }
        else if (valueName.Contains("efftime"))
        {
            int id = getValueIndex(valueName);
            if (id >= list_effect_total.Count)
            {
                return 0;
            }
            skillEffectData effectData = list_effect_total[id];
            return (effectData.sustainTime);
        }
        else if (valueName.Contains("Total"))
        {
            // Returns 0 while dotaClient.Ins.theMe is null.
            if (dotaClient.Ins.theMe == null)
            {
                return 0;
            }

            int id = getValueIndex(valueName);
            if (id >= list_effect_total.Count)
            {
                return 0;
            }

            skillEffectData effectData = list_effect_total[id];
            float at = 0;
            // impact_type 11 scales by the owner's normal attack and 37 by its skill attack. Any
            // other type uses 0, which leaves only the level value.
            if (effectData.impact_type == 11)
            {
                at = refMain.prop.normalAttack;
            }
            else if (effectData.impact_type == 37)
            {
                at = refMain.prop.skillAttack;
            }

            // Example: lvlEffectValue 50, spellModifyValue 1.5 and normalAttack 100 give 50 + 1.5
            // * 100 = 200; the cast to int truncates any fraction.
            float total = effectData.lvlEffectValue + effectData.spellModifyValue * (at);
            return (int)total;
        }
        else if (valueName == "Colddown")
        {
            return (coldTime);
        }
        else if (valueName == "Dottime")
        {
            // Returns the DOT interval of the first buff in the first buff-type effect that has
            // any buffs.
            for (int i = 0; i < list_effect_total.Count; i++)
            {
                skillEffectData effect = list_effect_total[i];
                if (effect.sf_Type == skillEffect_functionType.sft_buff && effect.list_buff.Count > 0)
                {
                    buffData buff = effect.list_buff[0];
                    return (buff.dotSpaceTime);
                }
            }
            return 0;
        }
        else if (valueName == "spelllength")
        {
            return spellLenght;
        }
        else if (valueName == "spellrange")
        {
            // Returns the first range parameter, or 0 when no range values were parsed.
            if (list_rangeParam.Count > 0)
            {
                return list_rangeParam[0];
            }
            else
            {
                return 0;
            }
        }
        return 0;
    }

    /// <summary>
    /// Evaluates the same name on a skill that helpFunction.createSkill returns for lvl + 1.
    /// Setting refMain keeps "Total" values based on the same owner's attack.
    /// </summary>
    public float getNextLvlValue(string valueName)
    {
        skillData skill = helpFunction.createSkill(this , quality ,lvl + 1 );
        skill.refMain = refMain;
        return skill.getCurValue(valueName);
    }

    /// <summary>
    /// Works like getNextLvlValue, but for quality + 1 at the current level.
    /// </summary>
    public float getNextQualityValue(string valueName)
    {
        skillData skill = helpFunction.createSkill(this, quality + 1, lvl);
        skill.refMain = refMain;
        return skill.getCurValue(valueName);
    }

    /// <summary>
    /// Builds two needs: item 1, priced from the current level's row, and item 7 with a count of 1.
    /// </summary>
    public List<item_up_need> get_lvl_up_need()
    {
        int ssIndex = 0;
        // After the ssIndex - 1 below, must-kill skills read type multiplier slot 1 and all other
        // skills read slot 0.
        if (type == skillType.mustKill)
        {
            ssIndex = 2;
        }
        else
        {
            ssIndex = 1;
        }

        skillLvlUpCfg cfg = skillConfig.Ins.getCfg(lvl);

        List<item_up_need> list = new List<item_up_need>();
        item_up_need need = new item_up_need();
        if (cfg == null)
        {
            need.itemCount = 1;
            Debug.LogError("没有该技能升级配置");
        }
        else
        {
            // Example: baseMerit 100, a type multiplier of 1.25 and a quality multiplier of 1.1
            // give 137.5, which rounds up to 138. A missing level row falls back to a count of 1.
            need.itemCount = (Mathf.CeilToInt(cfg.baseMerit * skillConfig.Ins.getTypeModify(ssIndex - 1) * skillConfig.Ins.getQuaModify(quality)));
        }
        need.itemID = 1;

        list.Add(need);

        item_up_need money = new item_up_need();
        money.itemID = 7;
        money.itemCount = 1;//--使用1金币
        list.Add(money);

        return list;
    }

    /// <summary>
    /// Passes quality straight to skillConfig, where an unknown quality gives an empty list.
    /// </summary>
    public List<item_up_need> get_quality_up_need()
    {
        //先在配置中读出需要的数量
        List<item_up_need> list = skillConfig.Ins.get_baby_quality_up_need(quality);

        return list;
    }

    //判断升级是否够
    public int is_can_quality_up(normalRoleBase own)
    {
        // Returns 0 when the owner's level reaches the level its quality upgrade needs, otherwise
        // -1.
        int need_lvl = own.get_quality_up_lvl_need();
        int own_lvl = own.lvl;
        if (need_lvl <= own_lvl)
        {
            return 0;
        }
        return -1;
    }

    //取技能在玩家身上的位置
    private int _get_skill_in_role_pos(normalRoleBase own)
    {
        List<skillData> list = own.list_skill;
        // Matches by reference and returns a 1-based slot, so the third skill gives 3. Returns -1
        // when the skill is not in the owner's list.
        for (int i = list.Count, j = 0; j < i; j++)
        {
            skillData skill = list[j];
            if(skill == this)
            {
                return j + 1;
            }
        }
        return -1;
    }

    //获取技能解锁条件
    public lockCondition get_unlock_condition(normalRoleBase own)
    {
        // A null owner gets this default condition back, with type at its default value and msg at
        // its initial value.
        lockCondition info = new lockCondition();
        if (own == null)
        {
            Debug.LogError("技能拥有者不能为空");
            return info;
        }

        // Open skills report no condition. Locked skills read the open table from configDB entry
        // 10, and when that table is missing they are also reported with no condition.
        if (isOpen)
        {
            info.type = lockConditionType.lct_none;
        }
        else
        {
            int skill_pos = _get_skill_in_role_pos(own);
            zhujueSkillOpenCfg cfg = configDB.Ins.getConfig(10) as zhujueSkillOpenCfg;
            if (cfg == null)
            {
                info.type = lockConditionType.lct_none;
                return info;
            }
            // Player roles unlock a slot by level and other roles by quality. The quality number
            // in info.qtt also indexes UI_Quality_to_des to build the message.
            if (own.prop.role_type == roleType.RT_ROLE)
            {
                info.type = lockConditionType.lct_lvl;
                info.qtt = cfg.get_openLvl_by_skillPos(skill_pos);
                string lvl_msg = string.Format(
                    UIStringMag.inst.lvl_skill_can_not_open_des, info.qtt);
                info.msg = lvl_msg;
                return info;
            }
            else
            {
                info.type = lockConditionType.lct_quality;
                info.qtt = cfg._get_openQuality_by_skillPos(skill_pos);
                string qua_name = UIStringMag.inst.UI_Quality_to_des[info.qtt];
                string des = UIStringMag.inst.qua_skill_can_not_open_des;
                string qua_msg = string.Format(des, qua_name);
                info.msg = qua_msg;
                return info;
            }
        }
        return info;
    }
}

public class DOTParam{
    public DOTEffect dotType;
    public float spellBaseValue;
    public float qualityModifyValue;
    public float lvlBaseValue;
    public float lvlQualityModifyValue;
}

/// <summary>
/// Holds the result of get_unlock_condition: the condition type, the required level or quality in
/// qtt, and a display message. The msg initializer reads UIStringMag.inst when each instance is
/// constructed.
/// </summary>
public class lockCondition
{
    public lockConditionType type;
    public int qtt;
    public string msg = UIStringMag.inst.CharInit;
}
