/// <summary>
///   网络请求回调的 returnID
/// </summary>
public class net_msg_id_define
{
	/// <summary>
	/// packMgr parses a reply only with this code; any other one triggers a resend.
	/// </summary>
	public const int NM_OK = 0;
	public const int NM_TIMEOUT = 1;
	public const int NM_HTTP_ERROR = 2;
	public const int NM_EXCEPTION = 3;
}
