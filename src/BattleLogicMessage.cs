/// <summary>
/// Battle messages queued by lgTimerMag and delivered by BattleLogicMessageDispatcher to the
/// conditions registered for them.
/// </summary>
public enum BattleLogicMessage
{
	msg_FriendAllDown,						//友方全灭
	msg_HeroDeath,							//英雄死亡
	msg_SomeOneBeKilled,					//某人被杀
	msg_SceneLimTimeOut,					//场景限时到
	msg_EnemyAllDown,						//敌方全灭
	msg_UntilTimeOut,						//坚持到时间
	msg_CreateEnemyVariableTime,			//按时间刷怪
	msg_CreateEnemySameTime,				//同时间间隔刷怪
	msg_CreateEnemyLoopList,				//循环列表刷怪
	msg_CreateEnemyNoMonsterNow,			//无怪时刷怪
	msg_CreateEnemyNoMonsterNowLimitTime,	//无怪时刷怪的限时
	msg_GailvCreateEnemy,					//概率刷怪
	msg_CreatTaByTime,						//按时间造塔
}
