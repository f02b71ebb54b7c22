/// <summary>
/// Kind of a damage-over-time effect, kept on DOTParam.dotType. No code names a member.
/// </summary>
public enum DOTEffect
{
}
