/// <summary>
/// Result of the last battlefield fight; reward is null when there is no result to show.
/// </summary>
public class battleResult
{
	public Reward reward;

	public class Reward
	{
		public int id;					//排名
		public rewardContent combo;		//连胜奖励
	}
}
