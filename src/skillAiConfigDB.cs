/*
 * Holds two lookup tables in one shared instance: skill AI settings keyed by config id, and AI
 * level settings keyed by level. Loaders fill them with the add methods, and the getters log an
 * error and return null when a key is missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class skillAiConfigDB
{
    Dictionary<int, skillAiConfig> dic_AIConfig = new Dictionary<int,skillAiConfig>();
    Dictionary<int, aiLevelConfig> dic_AILevelConfig = new Dictionary<int,aiLevelConfig>();
    public skillAiConfigDB()
    { 
    }
    static skillAiConfigDB _ins = null;
    public static skillAiConfigDB Ins
    {
        get{
            if(_ins == null)
            {
                _ins = new skillAiConfigDB();
            }
            return _ins;
        }
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if the id was already added, so each id must be
    /// loaded only once.
    /// </summary>
    public void addskillAiConfig(skillAiConfig config)
    {
        dic_AIConfig.Add(config.id ,config);
    }

    public skillAiConfig getSkillAIConfig(int id)
    {
        skillAiConfig cfg = null;
        dic_AIConfig.TryGetValue(id,out cfg);

        if(cfg == null)
        {
            Debug.LogError("没有该AI配置");
        }

        return cfg;
    }

    public void addAILevelConfig(aiLevelConfig config)
    {
        // Entries are keyed by level, so two level configs with the same lvl cannot both be
        // stored; the second Add throws.
        dic_AILevelConfig.Add(config.lvl ,config);
    }

    public aiLevelConfig getAILevelConfig(int lvl)
    {
        aiLevelConfig cfg = null;
        dic_AILevelConfig.TryGetValue(lvl,out cfg);

        if(cfg == null)
        {
            Debug.LogError("没有该AI配置");
        }

        return cfg;
    }
}
