/// <summary>
/// Skill special effect type, read from the skill table (column 11) into skillData.setType. No
/// code names a member.
/// </summary>
public enum skillEffectType
{
}
