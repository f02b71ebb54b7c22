using UnityEngine;



/**
* @brief 副本的类型枚举
*/
public enum BarriersType
{
	BarriersTypeNull						=0,	//空
	KillAllInLimTime						=1,	//在限定时间内击杀所有怪物
	HoldOnTime								=2,	//保卫时间
	KillBoss								=3,	//击败BOSS
	KillElite								=4,	//击杀所有精英敌人
	SpecialChallenge						=5,	//通关挑战-特殊战斗-无通关条件
};


/**
* @brief 副本失败的规则
*/
public enum BarriersLoseCondition
{
	/// <summary>
	/// Zero is the default, so an unset lose rule means the level is won once finished.
	/// </summary>
	ConditionNull							=0,		//关卡打完即赢
	FriendAllDie							=1,		//友方全部被击杀即输
	OutLimitTime							=2
};
