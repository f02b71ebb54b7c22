/// <summary>
/// Extra effect of a skill effect, read from the effect table (column 5) into
/// skillEffectData.speEffect. No code names a member.
/// </summary>
public enum skillSpeEffect
{
}
