/// <summary>
/// Kind of an explore log line (SoLog.logtype).
/// </summary>
public enum outputLogType
{
	OUPUT = 1,		//连胜奖励
	MEET = 2,		//遇见
	FOUND = 3,		//发现
	FIGHT = 4,		//战斗
	OTHER = 5,		//事件
}
