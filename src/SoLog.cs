/// <summary>
/// One line of the explore log. logtype (outputLogType) tells which part holds it: gain for a
/// reward, meetInfo for an encounter, result for a fight, other for an event.
/// </summary>
public class SoLog
{
	public int logtype;
	public Gain gain = new Gain();
	public Meet meetInfo = new Meet();
	public Result result = new Result();
	public SoOtherEventCfg other;

	public class Gain
	{
		public int getType;		//outputType
		public int item_id;
		public int count;
	}

	public class Meet
	{
		public int fighttarget;	//1 怪物 2 玩家
		public string Name;
		public int Level;
	}

	public class Result
	{
		public int fighttarget;
		public int fightResult;	//1 胜利
		public string Name;
	}
}
