using UnityEngine;



/**
* @brief 新手训练营-兵书-点击点儿
*/
public enum BTTrainBoxId_
{
	MyAvatar = 0,		//我
	Head_0,				//对面0号
	Head_1,				//对面1号
	Head_2,				//对面2号
	Movepos,			//走格子
	UseSkill1,			//用技能1
	ChangeTarget,		//换目标
	AutoFight,			//自动寻找新目标并击杀
	KillThisOne,		//击杀该目标
	UseWenzhangSkill,	//释放文章技能
	/// <summary>
	/// Members count up from 0, so this equals the box count, 10.
	/// </summary>
	BTTrainBoxMax
};
