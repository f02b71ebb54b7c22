/// <summary>
/// Win-streak reward of the explore area: reward type (gettype, as outputType), id and amount, and
/// the current streak.
/// </summary>
public class comboEvent
{
	public int gettype;
	public int id;
	public int qtt;
	public int comboCount;

	public void clear()
	{
		gettype = 0;
		id = 0;
		qtt = 0;
		comboCount = 0;
	}
}
