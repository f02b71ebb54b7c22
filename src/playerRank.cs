/*
 * Ranking row data. The constructor fills a placeholder name, level 99 and fight value 2199.
 */
using UnityEngine;

public class playerRank  {
	public int rank;
	public string playerName;
	public int lvl;
	public int fightValue;
	public int world_id;
	public int job_type;
	public int star;//竞技场的难度
	public int quality = 1;

	public playerRank()
	{
		playerName = UIStringMag.inst.PlayerPaiming;
		lvl = 99;
		fightValue = 2199;
	}

}
