/// <summary>
/// Two member kinds, kJJC and kJJC_TZ, with the values 0 and 1.
/// </summary>
public enum JJCMemberType
{
	kJJC,
	kJJC_TZ,
}
