/// <summary>
/// Defines roleSkills, which holds one role's four skill ID slots, each with a matching AI
/// parameter string. It also defines a loader class whose two static methods return success or a
/// new default skillData, without reading the quality or level passed in.
/// </summary>
public class roleSkills
{
    /// <summary>
    /// skillsDB stores this record under this key and treats a zero skill slot as empty.
    /// </summary>
    public int role_id;
    public int skill_id1;
    public int skill_id2;
    public int skill_id3;
    public int skill_id4;

    public string ai_param1;
    public string ai_param2;
    public string ai_param3;
    public string ai_param4;
}

public class skillBuffLoadHander
{
    public skillBuffLoadHander()
    {
    }
    
    public static bool bulidSkillData(ref skillData data, int quality, int lvl)
    {
        return true;
    }

    public static skillData getSkillData(int skillID, int quality, int lvl)
    { 
        skillData data = new skillData();
        return data;
    }
}
