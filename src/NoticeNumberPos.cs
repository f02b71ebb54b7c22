/// <summary>
/// Position slots of a NoticeNumber badge, passed straight to SetNoticePos.
/// </summary>
public class NoticeNumberPos
{
	public const int LEFTBOTTOM = 4;
}
