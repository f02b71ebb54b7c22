/// <summary>
/// Language of the text table.
/// </summary>
public enum Language_Type
{
}
