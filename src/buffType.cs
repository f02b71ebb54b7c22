/// <summary>
/// Buff class, read from the buff table (column 14): 0 boon, 1 bane, 2 special
/// (xdBaseRoleBufferMgr.applyBuffer).
/// </summary>
public enum buffType
{
	bt_buff = 0,		//增益
	bt_debuff = 1,		//减益
	bt_spe_buff = 2,	//特殊
}
