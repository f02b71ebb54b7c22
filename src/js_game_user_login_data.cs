/// <summary>
/// Player data of the game server's user/login replies (helpFunction.initPlyerInfo); most values
/// are kept as the reply's text.
/// </summary>
public class js_game_user_login_data
{
	public string coin;
	public string diamond;
	public string exp;
	public string level;
	public string name;
	public string num;
	public string role;
	public string sta;
	public string merit;
	public string repute;
	public string soul;
	public string quality;
	public int yzCoin;				//远征币
	public int unionScore;			//公会积分
	public string guide_step;
	public string vip_level;
	public string sp;
	public int sp_update_time;
	public int star;
	public int quaLvl;
	public string lastStaUpdateTIme;
	public string createTime;
	public int status;
}
