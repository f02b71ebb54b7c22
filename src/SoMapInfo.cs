/// <summary>
/// Battle map of an explore fight. ID 0 marks a found reward with no fight.
/// </summary>
public class SoMapInfo : mapBaseInfo
{
}
