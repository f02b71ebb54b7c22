/// <summary>
/// Whether an effect heals or hurts over time. hodType is never set from the tables, so it keeps
/// 0, which is not hdt_hot: buffs are applied as damage over time.
/// </summary>
public enum hotOrDotType
{
	hdt_hot = 1,
}
