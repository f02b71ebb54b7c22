/// <summary>
/// Id of an unlock trigger registered with gameEventMgr; each id may be registered once.
/// </summary>
public enum event_type_id
{
	eti_none = 0,
	eti_me_suicong_open,		//随从
	eti_me_baoguo_open,			//包裹
	eti_me_wenzhang_open,		//纹章
	eti_me_shangcheng_open,		//商城
	eti_yindi_despawn,			//隐地
	eti_zhanyi1_open,			//战役
	eti_jiaoduchang_open,		//较斗场
	eti_me_jjc_open,			//竞技场
	eti_me_skill_2_open,
	eti_me_baby_2_open,
	eti_me_baby_3_open,
	eti_me_baby_4_open,
	eti_me_skill_3_open,
	eti_me_skill_4_open,
}
