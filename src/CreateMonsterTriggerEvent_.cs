/// <summary>
/// How a list of waves is spawned; the number is the "TriggerEvent" of the stage's
/// TriggerEventList (lgBattleSceneDataAnalyze: 1 to 6, 7 being the event mode with no member).
/// 怪隔怪 (next wave once the last is gone) is the no-monster trigger.
/// </summary>
public enum CreateMonsterTriggerEvent_
{
	eve_VariableTimeCreate = 1,		//按时间刷怪
	eve_StationaryTimeCreate = 2,	//同时间间隔刷怪
	eve_LoopListCreate = 3,			//循环列表刷怪
	eve_NoMonsterNow = 4,			//无怪时刷怪
	怪隔怪 = eve_NoMonsterNow,
	eve_GailvCreateEnemy = 5,		//概率刷怪
	eve_CreateTaByTime = 6,			//按时间造塔
}
