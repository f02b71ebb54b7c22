/*
 * Scene-wide owner of active role buffs. The inst property finds this component on "mainMap" or
 * attaches it there. applyBuffer screens a request against death, control counters and exclusion
 * rules, builds the buff and keeps it for ticking. Update ticks live buffs, drops destroyed ones,
 * then ticks the shared art-effect manager that Awake creates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using xdRolePropSpc;

public class xdBaseRoleBufferMgr : MonoBehaviour
{
	static public xdBaseRoleBufferMgr Inst = null;
	static public xdBaseRoleBufferMgr inst
	{
		get
		{
			// Resolves the instance lazily: it reuses the component on "mainMap" or adds one if
			// absent, and stays null if that object does not exist.
			if(Inst == null)
			{
				GameObject goTemp = GameObject.Find("mainMap");
				if( goTemp != null )
				{
					xdBaseRoleBufferMgr at = goTemp.GetComponent<xdBaseRoleBufferMgr>();
					Inst = at;
					if( at == null )
					{
						Inst = goTemp.AddComponent<xdBaseRoleBufferMgr>();
					}
				}
			}
			return Inst;
		}
	}
		
	public xdBaseRoleBuffer applyBuffer(xdBaseRoleLogic roleLg, xdBaseRoleLogic whoBuffMe, float effTime, float dotSpTime, xdDamageInfo dotHitValue, 
		bool dotOrHot, buffData bdTemp, int whichBuffList)
	{
		if(whichBuffList < 1) //创建buff时判断是否已死亡,配置表内Buff
		{
			if(roleLg.isRoleDead() || roleLg.mRecycleFlag)
				return null;
		}
		
		switch(bdTemp.bType)
		{
		case buffType.bt_buff://(Byte) 缓存等级(0-增益,1-减益,2-特殊)
			if(roleLg.nXzCtrlRoleSkillBuffInvaild > 0) //受西洲控制,无视Buff
				return null;
			break;
		case buffType.bt_debuff:
			if(roleLg.nXzCtrlRoleSkillDebuffInvaild > 0)
				return null;
			break;
		case buffType.bt_spe_buff:
			if(roleLg.nXzCtrlRoleSkillNAbuffInvaild > 0)
				return null;
			break;
		}
		
		//互斥判断
		for(int i=0; i<bdTemp.list_restraint.Count; ++i)
		{
			// Rejects the new buff if any buff already on the role has a buff_zk equal to any ID
			// in this buff's restraint list.
			int buffID = bdTemp.list_restraint[i];
			
			for(int bci=roleLg.mBufferList.Count, z=0; z<bci; ++z)
			{
				xdBaseRoleBuffer brbTemp = roleLg.mBufferList[z];
				
				if(brbTemp.buffTplBd.buff_zk == buffID) //已存在这个buff
				{
					return null;
				}
			}
		}
		
		xdBaseRoleBuffer xbrb = new xdBaseRoleBuffer();
		
		xbrb.lifeTime = effTime;
		xbrb.dotSpAge = dotSpTime;
		xbrb.dotHitValue = dotHitValue.damage;
		xbrb.isHotOrDot = dotOrHot;
		xbrb.inDi = dotHitValue;
		xbrb.aeMgr = mAeMgr;
		
		// The buff is returned even when start gives zero or less, but only a positive result puts
		// it on the list that Update ticks.
		int retRet = xbrb.start(roleLg, whoBuffMe, bdTemp, whichBuffList);
		if(retRet > 0)
		mBuffList.Add(xbrb);
		
		return xbrb;
	}
	
	void Awake()
	{
		mAeMgr = new xdBufferArtEffectMgr();
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		xdBaseRoleBuffer xbrb;
		// The index advances only for live buffs, because removing a destroyed one shifts the next
		// entry into the same slot.
		for(int i=0; i<mBuffList.Count;)
		{
			xbrb = mBuffList[i];
			if(!xbrb.isDestroy)
			{
				xbrb.update();
				++i;
			}
			else
				mBuffList.Remove(xbrb);
		}
		
		mAeMgr.update();
	}
	
	public void destroySelf()
	{
		for(int i=0; i<mBuffList.Count; ++i)
		mBuffList[i].destroySelf();
		
		mAeMgr.destroySelf();
		
		// Clearing Inst lets the next inst access find or add a fresh component.
		if(Inst != null)
			Destroy(Inst);
		Inst = null;
	}

	List<xdBaseRoleBuffer> mBuffList = new List<xdBaseRoleBuffer>(0);
	xdBufferArtEffectMgr mAeMgr = null;
}
