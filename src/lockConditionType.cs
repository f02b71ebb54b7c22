/// <summary>
/// What keeps a skill locked (skillData.get_unlock_condition).
/// </summary>
public enum lockConditionType
{
	lct_none,		//已解锁
	lct_lvl,		//等级
	lct_quality,	//品质
}
