/// <summary>
/// A local push notice: id, text, time in seconds since 1970 and whether it repeats daily.
/// </summary>
public class PushNoticeData_
{
	public int NoticeId;
	public string NoticeMsg;
	public int NoticeTime;
	public bool isRepeatDay;
}
