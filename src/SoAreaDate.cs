/// <summary>
/// One explore area: its id, the stamina a step costs, the win streak of its reward and the map
/// of its player fights.
/// </summary>
public class SoAreaDate
{
	public int id;
	public int sta;		//每次消耗体力
	public int combo;	//连胜次数
	public int pkMapID;	//玩家战斗地图
}
