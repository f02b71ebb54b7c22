/// <summary>
/// Two message channels: public first (0), union second (1).
/// </summary>
public enum MegType
{
	PublicMessage,
	UnionMessage,
}
