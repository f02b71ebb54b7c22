/// <summary>
/// One line of a reward list: name and quality, with the count summed over equal entries.
/// </summary>
public struct UIShowItem_
{
	public string name;
	public int quality;
	public int Num;
}
