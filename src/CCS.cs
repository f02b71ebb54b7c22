/// <summary>
/// Values of dotaClient.ComeFrom and From2Menu for a fight started from the explore screen.
/// </summary>
public class CCS
{
	public const int FIGHT_BACK = 2;	//战斗后返回
	public const int explore = 6;		//探索
}
