using UnityEngine;


/**
* @brief 兵书事件的触发条件
*/
public enum BSEveCondition_
{
	/// <summary>
	/// Zero is the default, so an unset condition reads as cdt_null.
	/// </summary>
	cdt_null = 0,


	/// <summary>
	/// Time triggers use 1 to 4 and role triggers 11 to 16, so 5 to 10 are unused.
	/// </summary>
	cdt_AtTime =						1, //在某一时间 100      参数1.附属怪物索引 1.要怪物参数,2.时间000 
	cdt_GapTime =						2, //间隔一段时间 []      参数1.附属怪物索引 1.要怪物参数,2.关卡开始后发送给本事件开始计时的间隔时间000 
	cdt_GapTimeNum =					3, //间隔一段时间多次 []  参数1.附属怪物索引 1.要怪物参数,2.先间隔时间201,3.再间隔时间201,4.再间隔时间201,5.时间000 
	cdt_AtTimeAfterCreate =				4, //在创建事件之后经过一定时间时 

	/* 对角色的触发条件  */
	cdt_RoleAppear  =					11, //在某一时间 []        参数 1.附属怪物索引,2.主角色索引(0玩家,1第一个,2第二个...)
	cdt_RoleDie =						12, //在某一时间 []        参数 1.附属怪物索引,2.主角色索引(0玩家,1第一个,2第二个...)
    cdt_RoleLive = 13,      //间隔一段时间 []  参数  1.附属怪物索引  2.主角色索引(0玩家,1第一个,2第二个...)
	cdt_RoleHp =						14,  //不断检查角色的HP状态 参数 1.附属怪物索引,2.主角色索引(0玩家,1第一个,2第二个...),3.Hp百分比
	cdt_RoleAtPos =						15, //某个角色在某个格子	参数 1.附属怪物索引,2.主角色索引(0玩家,1第一个,2第二个...),3.位置列表 R_11_13_81_82 (行号为一位，列号为两位)
	cdt_RoleUseSkill =					16, //某个角色释放了某个技能     参数 1.附属怪物索引,2.主角色索引(0玩家,1第一个,2第二个...),3.位置列表 R_11_13_81_82 (行号为一位，列号为两位)
};

    

/**
* @brief 兵书事件
*/
public struct BSEve_
{
	public int id;				//13000

	/// <summary>
	/// As string fields of a struct, check and dosome are null, not empty, in default(BSEve_).
	/// </summary>
	public string check;		//条件

	public string dosome;		//该做的事情队列

	public int del;	//1  检查条件均满足，事件该做的事情只做一次后，事件删除

};



/**
* @brief 兵书事件的将要去做的事情
*/
public enum BSEveDoType_
{
	/// <summary>
	/// do_null is 0, the value of an unset action type.
	/// </summary>
	do_null=0,


	do_CreateNewEve =	1, //创建的新的兵书事件 参数:S数字中不带0	
	do_DelEve =			2, //删除兵书事件 参数:S 

	do_CreateRole =		3,  //创建新的角色 参数:S 角色索引 + 大写S + 出生的站位索引

    do_RoleMove =       4,     //角色走路  1.角色索引，2.要来的位置，3.是否简单移动(这种移动不带攻击，不带寻路)

    do_RoleUseSkill =   5,     // 角色释放了某个技能

    do_PlotDialog =     6,     //剧情对话  动画第一个文字1.种类(1表示头顶，2表示集中)，   2.角色索引(我方就用正数，敌方用负数)，  3.要说的第几句话(像这种901一样) 

	do_MoveCamera =		7,	   //移动摄像机 1.目标位置,2.花费时间

    do_Tip =            8,     //心情 参数 1.角色索引，2.表情种类(这里的可以再添加)

	do_MapTip =			9,	   //在盒子里显示一句话的提示给玩家 1.提示的文字，2.目标颜色的R百分比，3.G百分比,4.B百分比

    do_Win =            10,   // 关卡胜利 参数 

    do_Lose =           11,   // 关卡失败 参数 

    /// <summary>
    /// A packed position splits back as row = value / 10 and column = value % 10, so 61 is row 6,
    /// column 1.
    /// </summary>
    do_CreatePlayer =   12,		//创建主角 参数 1.角色类型：1主角，2暖暖，3J少爷之流，4猪哥..
                               // 2号部分： 第几个被创建的主角,1为我方，2为敌方 
                               // 3号部分： 3.出生位置 列+10倍行 | 1 + 10*6 = 61

	do_CreatePkPlayer = 13,		//创建PK主角 参数 1.角色类型：1主角C102，2暖暖C1033，3猪哥C107，
                                    //      4J少爷C101，5洛鹏C104，6贩卖机117,7贩卖机118,8贩卖机119，9 102 
								// 2号部分： 第几个被创建的主角,1为我方，2为敌方,0则无所谓不让创建 
								// 3号部分： 3.出生位置 列+10倍行 | 1 + 10*6 = 61
								// 4号部分： 4.出生方向 斜右上1斜右下2斜左下3斜左上4上5右6下7左8

    do_ShowFuhuo =      14,     //显示结算服务器发来的得分弹版 1.该得分版所在的位置Y，参考值为218，最上面的位置,2.要显示的内容1没心情2.没能量3战斗中死5.时间超过4分

    do_CreateTa =      15,     //创建ta 参数 1.居中横坐标

	do_DelTa =		   16,		//删除ta 参数 1.居中横坐标


	do_Deliver =		17,		//投送 参数 1.居中横坐标,2.投送角色1浪人,2猪哥,3 J少爷
                                   


    do_ExplosionMoney =18, //玩家继续模式死亡时爆款

	do_KillSome =		19, //清除一些角色 参数 1.陆方否,2.清除类型1:全部，2:非主角3:主角

	do_ShowBTTip =		20, //显示兵书提示框 参数 1.提示ID

	do_StopAllAiAndLg = 21,
	
	do_CycleRoleSelfDirect = 22, //循环所有角色的方向，斜角就90度+当前角度

    do_HideUIAndPlayerNoOp = 23,  //隐藏UI和玩家可控角色不能操作

    do_CameraCG = 24,  //镜头轮切

    do_Manjingtou = 25,  //慢镜头
};
