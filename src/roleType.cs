/// <summary>
/// Kind of a role, read from the role table (column 38) into roleBaseData.role_type. Reward lists
/// sort roles by this value, lowest first.
/// </summary>
public enum roleType
{
	RT_ROLE = 1,			//主角
	RT_BABY = 2,			//宝宝
	RT_NORMAL_MONSTER = 3,	//普通怪物
	RT_ELITE = 4,			//精英
	RT_CAILIAO = 5,			//材料
}
