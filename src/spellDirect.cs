/// <summary>
/// Cast direction kept on skillData.spellDir. No code names a member.
/// </summary>
public enum spellDirect
{
}
