/// <summary>
/// Skill kind, read from the skill table (column 17) into skillData.sst. No code names a member.
/// </summary>
public enum skillSpeType
{
}
