/// <summary>
/// Mail list shown; the values are the tab button ids 1 to 3.
/// </summary>
public enum ShowMailType_
{
	t_sys = 1,		//系统
	t_award = 2,	//奖励
	t_LeaveMsg = 3,	//留言
}
