/*
 * Plain data records for the battle field screen: level bands, ranking rows, the player's overall
 * battle field state, matchmaking details and a ranking per area id. uiBattleFieldMag reads
 * battleFieldDb, building one level button per dengjiList entry and up to ten ranking rows from
 * dengjiPaiHangList.
 */
using System.Collections.Generic;

public class battleFieldInfoLv
{
	public int id;
	public int startLv;
	public int endLv;
	public int pk_scene_id;
    public int super_atk_price;
}
public class battleFieldPlayDb
{
	public int mingci;
	public int pingzhi;
	public int dengji;
	public int lianshengcishu;
	public string wanjiaMing;
	public int world_uuid;
}
public class battleFieldDb
{
	/// <summary>
	/// uiBattleFieldMag uses this 1-based: quality 1 selects the first colour prefix in
	/// UIStringMag.
	/// </summary>
	public int wanjiaPingzhi;
	public string wanjiaMingzi = string.Empty;
	public int zuorishenglishu;
	public int lianshengshuDay;
	public int lianshengshuHist;
	public int lianshengshuNow;
	public int shengyucishu;
	public int zuidacishu;
	public int dangqianpaiming;
	public float shengyuTimeSec;
	public bool jixuzhanchang;
	/// <summary>
	/// Both lists start empty rather than null.
	/// </summary>
	public List<battleFieldInfoLv> dengjiList = new List<battleFieldInfoLv>( 0 );
	public List<battleFieldPlayDb> dengjiPaiHangList = new List<battleFieldPlayDb>( 0 );
}
public class battleFieldPipeiDb
{
	public pkPlayer thisFightPlayer;
	public int zhanci;
	public int shenyuzhanJiangli;
	public int quanlitiaozhanXiaohao;
}
public class battleRank
{
	public int id;
	public List<battleFieldPlayDb> list_rank = new List<battleFieldPlayDb>();
}
