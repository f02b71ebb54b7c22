/// <summary>
/// Channel the client was published on (platformSys.get_channel_sur).
/// </summary>
public enum channel_sur
{
	cs_ralvilor,
}
