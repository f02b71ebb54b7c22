/// <summary>
/// Creature type kept on roleBaseData.biology_type. No code names a member.
/// </summary>
public enum biologyType
{
}
