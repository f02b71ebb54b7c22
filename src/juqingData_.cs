/// <summary>
/// One line of a story scene: the fightMessage id of the text and the role who says it.
/// </summary>
public struct juqingData_
{
	public int SayId;
	public xdBaseRoleLogic showRole;
}
