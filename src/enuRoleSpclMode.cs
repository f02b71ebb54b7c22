/// <summary>
/// Special state of a role (footManLogic.roleSpclState), nl when it has none. normal names the
/// same value: xdBaseRoleLogic.Update runs the normal actions only while the role is in it.
/// </summary>
public enum enuRoleSpclMode
{
	nl = 0,				//无特殊状态
	normal = nl,
	myHandle,			//技能自己控制
	flyUp,				//击飞
	pushOut,			//击退
}
