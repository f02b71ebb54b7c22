/*
 * Loads skills from the skill table of the SQLite database behind dotaClient.Ins.theDB, by class
 * name or by id, each time building a new skillData and running its initTable. It also keeps in
 * memory the registered skills, a pool of skill IDs for random picks, per-role skill slots and
 * per-id quality upgrade needs. The add methods fill these and the matching getters read them. The
 * constructor is private, so all access goes through Ins, which creates the instance on first use.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using System.Collections.Generic;
using System;


public class skillsDB
{
    private skillsDB()
    {
        dic_skills = new Dictionary<int, skillData>();
        list_random_skill = new List<int>();
        dic_monster_skill = new Dictionary<int, List<int>>();
        dic_skill_quality_needs = new Dictionary<int, skillQuaNeed>();
    }
    static skillsDB _ins = null;
    public static skillsDB Ins {
        get {
            if(_ins == null)
            {
                _ins = new skillsDB();
            }
            return _ins;
        }
    }

    Dictionary<int, skillData> dic_skills;
    /// <summary>
    /// applyRandomSkillID reads this pool. The same ID may appear more than once, which makes it
    /// more likely to be picked.
    /// </summary>
    List<int> list_random_skill;
    Dictionary<int, List<int>> dic_monster_skill;
    Dictionary<int, skillQuaNeed> dic_skill_quality_needs;
    /// <summary>
    /// Holds role skill slots keyed by role_id, filled by addMonsterSkill.
    /// </summary>
    Dictionary<int, roleSkills> dic_role_skills = new Dictionary<int, roleSkills>();
	public skillData getSkill(string clsName)
    {
        string strSkillID = string.Empty;
        // Single quotes are doubled so the class name can sit inside the quoted SQL literal. A
        // null name leaves strSkillID null, and concatenation turns it into an empty literal.
        strSkillID = clsName == null ? null : clsName.Replace("'", "''");
        
        string sqlQuery = "select * FROM skill where classname ='" + strSkillID + "'";
        Debug.LogError(sqlQuery);
        SqliteDataReader sqReader = dotaClient.Ins.theDB.ExecuteQuery(sqlQuery);
        // Only the first matching row is used; with no matching row this returns null.
        while (sqReader.Read())
        {
            skillData skill = _init_skillData(sqReader);
            sqReader.Dispose();
            sqReader.Close();
            sqReader = null;
            return skill;
        }
        return null;
    }
	public skillData getSkill(int skillID)
    {
        string strSkillID = string.Empty;
        strSkillID = skillID.ToString();
        string sqlQuery = "select * FROM skill where id = " + strSkillID;
        SqliteDataReader sqReader = dotaClient.Ins.theDB.ExecuteQuery(sqlQuery);
        while (sqReader.Read())
        {
            skillData skill = _init_skillData(sqReader);
            sqReader.Dispose();
            sqReader.Close();
            sqReader = null;
            return skill;
        }
        return null;
    }
    //创建技能信息
    private skillData _init_skillData(SqliteDataReader sqReader)
    {
        // Reads columns by position, so the skill table's order must match, and column 19 is not
        // read. initTable runs before this returns, so the text columns must already be in the
        // forms it parses, or it throws.
        skillData skill = new skillData();
        skill.ID = sqReader.GetInt32(0);
        skill.name = sqReader.GetString(1);
        skill.icon = sqReader.GetString(2);
        skill.type = (skillType)sqReader.GetInt16(3);
        skill.aniParam = sqReader.GetString(4);
        skill.spType = (spellType)sqReader.GetInt32(5);
        skill.sttType = (skillTargetType)sqReader.GetInt32(6);
        skill.strColdTime = sqReader.GetString(7);
        skill.strSpellLenth = sqReader.GetString(8);
        skill.sRange = (spellRange)sqReader.GetInt32(9);
        skill.str_rangeParam = sqReader.GetString(10);
        skill.setType = (skillEffectType)sqReader.GetInt32(11);
        skill.strSETType = sqReader.GetString(12);
        skill.str_effect_ID_begin = sqReader.GetString(13);
        skill.str_effect_ID_end = sqReader.GetString(14);
        skill.className = sqReader.GetString(15);
        skill.autoSpell = sqReader.GetBoolean(16);
        skill.sst = (skillSpeType)sqReader.GetInt32(17);
        skill.spWay = (spellWay)sqReader.GetInt32(18);
        skill.buffClear = sqReader.GetString(20);
        skill.describe = sqReader.GetString(21);
        skill.ai_param = sqReader.GetString(22);
        skill.area_buff = sqReader.GetString(23);
        skill.music_cfg = sqReader.GetString(24);
        skill.initTable();
        return skill;
    }
    public int addSkill(skillData skill)
    {
        if(dic_skills.ContainsKey(skill.ID))
        {
            Debug.Log("skillDB error");
        }
        dic_skills.Add(skill.ID, skill);
        return (0);
    }

    /// <summary>
    /// Returns the pool size after adding, so the first ID returns 1.
    /// </summary>
    public int addRandomSkillID(int skillid)
    { 
        list_random_skill.Add(skillid);
        return list_random_skill.Count;
    }

    /// <summary>
    /// Picks uniformly: Random.Range with int arguments excludes the upper bound, which gives an
    /// index from 0 to n - 1. The pool must hold at least one ID, because an empty pool reads slot
    /// 0 and throws.
    /// </summary>
    public int applyRandomSkillID()
    { 
        int n = list_random_skill.Count;
        int r = UnityEngine.Random.Range(0, n);
        return list_random_skill[r];
    }

    public int addMonsterSkill(roleSkills skills)
    {
        if(dic_role_skills.ContainsKey(skills.role_id))
        {
            Debug.LogError("addMonsterSkill error");
        }
        dic_role_skills.Add(skills.role_id ,skills);
        return 0;
    }

    /// <summary>
    /// Collects the role's nonzero skill IDs in slot order, so slots 101, 0, 205, 0 give [101,
    /// 205]. An unknown role gives an empty list rather than null.
    /// </summary>
    public List<int> getMonsterSkillIDList(int monsterID)
    {
        List<int> list = new List<int>();
        roleSkills skills = getMonsterSkills(monsterID);
        if(skills == null)
        {
            return list;
        }

        if(skills.skill_id1 != 0)
        {
            list.Add(skills.skill_id1);
        }

        if(skills.skill_id2 != 0)
        {
            list.Add(skills.skill_id2);
        }

        if(skills.skill_id3 != 0)
        {
            list.Add(skills.skill_id3);
        }

        if(skills.skill_id4 != 0)
        {
            list.Add(skills.skill_id4);
        }

        return list;
    }

    /// <summary>
    /// Returns null for a role that was never registered.
    /// </summary>
    public roleSkills getMonsterSkills(int monsterID)
    { 
        roleSkills skills = null;
        dic_role_skills.TryGetValue(monsterID, out skills);
        return skills;
    }
    //--技能升级所需的技能数量
    public int addSkillQualityUpNeed(skillQuaNeed skill)
    { 
        if(dic_skill_quality_needs.ContainsKey(skill.id))
        {
            Debug.Log("addSkillQualityUpNeed error"); 
        }
        dic_skill_quality_needs.Add(skill.id, skill);
        return 0;
    }

    /// <summary>
    /// Logs an error and returns null when no need is registered for the id.
    /// </summary>
    public skillQuaNeed getSkillQualityNeed(int id)
    { 
        skillQuaNeed skill = null;
        dic_skill_quality_needs.TryGetValue(id, out skill);

        if(skill == null)
        {
            Debug.LogError("没有技能升级需要配置...");
        }
        return skill;
    }
}
