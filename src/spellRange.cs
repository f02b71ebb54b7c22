/// <summary>
/// Cast range type, read from the skill table (column 9) into skillData.sRange. No code names a
/// member.
/// </summary>
public enum spellRange
{
}
