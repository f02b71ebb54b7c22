/// <summary>
/// Summon kind shown by the result screen; the values are callNeedCfg.calltype
/// (1 normal, 2 high, 3 ten times, 4 super, 5 ten normal).
/// </summary>
public enum CallType
{
	call_null = 0,
	normalcall = 1,		//普通召唤
	call = 2,			//高级召唤
	call10Times = 3,	//十次召唤
	supercall = 4,		//超级召唤
	normaltencall = 5,	//普通十连
	sscall = 6,
}
