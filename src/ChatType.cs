/// <summary>
/// Two chat channels; by declaration order World is 0 and Union 1.
/// </summary>
public enum ChatType
{
	World,
	Union,
}
