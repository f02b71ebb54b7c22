/// <summary>
/// Input box of the mail reply; an NGUI UIInput that the mail screen finds by this type.
/// </summary>
public class lgUIInputExpand : UIInput
{
}
