/// <summary>
/// Which update list a lgCheckUpdate registers in.
/// </summary>
public enum UICheckType_
{
	Type_Null,
	Player,
	Hero,
}
