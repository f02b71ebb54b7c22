/// <summary>
/// One rune of the rune table: its id and its draw weight.
/// </summary>
public class RuneInfo_
{
	public int id;
	public int quanzhong;	//权重
}
