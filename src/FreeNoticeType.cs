/// <summary>
/// Position index of a floating notice; 0 is the usual one.
/// </summary>
public enum FreeNoticeType
{
	Nmt_Nomal = 0,
}
