// AIAC_MoveNow and AIAC_Protect name the enum as xdBaseRoleAction.enuBaseRoleAction; every other
// script names it without the namespace.
global using xdBaseRoleAction;

namespace xdBaseRoleAction
{
	/// <summary>
	/// What a role is doing (xdBaseRoleLogic.MyAction); xdBaseRoleLogic.Update runs the process of
	/// the current action. A role starts stopped.
	/// </summary>
	public enum enuBaseRoleAction
	{
		braNull,		//无
		braStop,		//停止
		braFroceStop,	//强制停止
		braOrgAttack,	//原地攻击
		braHunter,		//追击
		braAttack,		//攻击
		braMove,		//移动
		braItem,		//使用物品
		braSkill,		//技能
		braVictory,		//胜利
		braBorn,		//出生
		braDead,		//死亡
	}
}
