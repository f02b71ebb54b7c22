/*
 * Applies timed buffers to a battle role and removes them again, along with the pooled visual
 * effects and the scale, colour and texture changes that go with them. xdBaseRoleBuffer.start
 * either merges a new buffer into a same-id buffer already on the role or replaces that buffer,
 * then applies the control effect, the property deltas and the art effects. update runs each
 * frame: it deals periodic damage, grants timed property gains, watches shields and calls
 * onDestroy on expiry, which undoes each of those steps. xdBufferArtEffectMgr loads art templates
 * once into a static list and reuses idle instances by name. Its update drives the shared list of
 * processArtEffectEvt scale events until each one reports state 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class xdBaseRoleBuffer {
	public xdSkillBase parentSkill = null;
	/// <summary>
	/// roleLg is the role carrying this buffer. whosBuffRoleLg is the role that applied it; it is
	/// passed as the attacker to notifyHitMe and supplies the attack value for st_prop_add_onTime
	/// damage.
	/// </summary>
	public xdBaseRoleLogic roleLg,whosBuffRoleLg;
	/// <summary>
	/// The damage type of each periodic hit in update is taken from here. A merge replaces it
	/// whenever the new buffer has a higher dotHitValue.
	/// </summary>
	public xdRolePropSpc.xdDamageInfo inDi;
	public buffData buffTplBd = null;
	/// <summary>
	/// Filled only when an st_bianlong buffer opens, so the closing call passes the same object
	/// back to the role.
	/// </summary>
	private xdTransFightMode transFightMode=new xdTransFightMode();
	
	public int id;
	public contorlType ctrlEffectMode = contorlType.st_none;
	public buffType ctrlBuffType = buffType.bt_debuff;
	/// <summary>
	/// 是否是dot buffer
	/// </summary>
	public bool isHotOrDot = false;
	/// <summary>
	/// Seconds, compared against lifeAge in update; a negative value never expires. start reads it
	/// without assigning it, so the caller sets it first, and ctrlEffect may shorten it by the
	/// role's tenacity.
	/// </summary>
	public float lifeTime;
	/// <summary>
	/// hot or dot buffer周期
	/// </summary>
	public float dotSpAge;
	/// <summary>
	/// hot or dot buffer每秒增加or减少的hp
	/// </summary>
	public float dotHitValue;
	/// <summary>
	/// Damage per periodic tick, derived in calDotInfo and never below 1.
	/// </summary>
	public float dotJumpHitValue;
	/// <summary>
	/// Entries added once by start. Each is a separate xdRoleProp, so onDestroy can pass the exact
	/// same objects to setRemoveProp.
	/// </summary>
	public List<xdRolePropSpc.xdRoleProp> propChgList = new List<xdRolePropSpc.xdRoleProp>(0);
	/// <summary>
	/// Entries that changeProp adds again on every period of an st_prop_add_onTime buffer, so the
	/// gain accumulates until onDestroy removes them all.
	/// </summary>
	public List<xdRolePropSpc.xdRoleProp> propChgListAdd = new List<xdRolePropSpc.xdRoleProp>(0);
		
	/// <summary>
	/// Each flag is set while the matching shield kind is active; update destroys the buffer only
	/// once all three are false.
	/// </summary>
	private bool haveShield = false, haveMagicShield = false,haveResistShield=false;
	/// <summary>
	/// Records whether the stun was really applied, so that closing releases only a stun this
	/// buffer started.
	/// </summary>
	private bool stunApplied = false;
	/// <summary>
	/// lastRoleHit is the per-period damage computed in ctrlEffect; when lastRoleHitSort is
	/// positive, it selects magic attack and damage type 0.
	/// </summary>
	private float lastRoleHit;
	private float lastRoleHitSort;
	public bool isDestroy=false;
	/// <summary>
	/// Capped by list_control_param[0] for st_stack buffers.
	/// </summary>
	public int buffStackCount = 1;
	public int resistCount = 0;
	public int dotJumpCount = 0;
	public int dotJumpIdx=0;
	/// <summary>
	/// A value above 0 means the buffer lives in mStaticBufferList and is torn down through
	/// onDestroy2.
	/// </summary>
	public int nWhichBuffList=0;
	public float lifeAge=0;
	/// <summary>
	/// Starts equal to dotSpAge, so an st_prop_add_onTime buffer fires its first gain on the first
	/// update.
	/// </summary>
	public float addPropAge;

	/// <summary>
	/// artEffectFunc uses this without a null check, so it has to be assigned before start.
	/// </summary>
	public xdBufferArtEffectMgr aeMgr;
	public List<xdBufferArtEffect> aeList = new List<xdBufferArtEffect>(0);

	/// <summary>
	/// Returns 0 when the buffer was merged into an existing one and 1 when it was attached itself.
	/// lifeTime, dotSpAge, dotHitValue and inDi must already be set on this instance. whichBuffList
	/// 100001 skips the same-id merge completely.
	/// </summary>
	public int start(xdBaseRoleLogic lg, xdBaseRoleLogic whoBuffMe, buffData dbTemp, int whichBuffList) {
		parentSkill = null;
		roleLg = lg;
		whosBuffRoleLg = whoBuffMe;
		buffTplBd = dbTemp;
		
		id = dbTemp.ID;
		ctrlBuffType = dbTemp.bType;
		ctrlEffectMode = contorlType.st_none;
		haveShield=false;
		haveMagicShield=false;
		haveResistShield=false;
		isDestroy=false;
		resistCount=0;
		buffStackCount = 1;
		dotJumpIdx=0;
		nWhichBuffList=0;
		lifeAge=0;
		addPropAge = dotSpAge;
		
		// i advances only past non-matching buffers; on a match, the loop either returns or calls
		// onDestroy, which removes tmpBf from mBufferList and shifts the next entry into index i.
		for (int i = 0; i < roleLg.mBufferList.Count;) {
			xdBaseRoleBuffer tmpBf = roleLg.mBufferList[i];
			if (tmpBf.id == id && whichBuffList != 100001) {
				// An existing buffer of equal or higher quality absorbs this one: it takes the
				// longer lifetime, period and hit values and returns 0. A lower-quality one is
				// destroyed and replaced.
				if (tmpBf.buffTplBd.qua >= buffTplBd.qua) {
					// A longer negative lifetime is stored as -1, which update treats as never
					// expiring.
					if (lifeTime > tmpBf.lifeTime) {
						if (lifeTime>=0)
							tmpBf.lifeTime = lifeTime;
						else
							tmpBf.lifeTime = -1;
					}
					if (dotSpAge > tmpBf.dotSpAge) {
						tmpBf.dotSpAge = dotSpAge;
					}
					if (dotHitValue > tmpBf.dotHitValue) {
						tmpBf.dotHitValue = dotHitValue;
						tmpBf.inDi = inDi;
					}
					// Restarts the existing buffer's clock, so a reapplied buffer runs its full
					// lifetime again.
					tmpBf.lifeAge=0;
					// Example: with list_control_param[0] = 3, a buffer at 3 stacks goes to 4 and
					// is clamped back to 3.
					if(dbTemp.cType == contorlType.st_stack){
						tmpBf.buffStackCount++;
						if(dbTemp.list_control_param.Count>0){
							int maxStackCnt=(int)dbTemp.list_control_param[0];
							if(tmpBf.buffStackCount>maxStackCnt)
								tmpBf.buffStackCount=maxStackCnt;
						}
					}
					tmpBf.calDotInfo();
					return 0;//不需要启动，在更新过程中自动执行DotBuffer了
				} else {
					// The replacing buffer inherits the old stack count plus one, capped the same
					// way, before the old buffer is destroyed.
					if(dbTemp.cType == contorlType.st_stack){
						buffStackCount = tmpBf.buffStackCount;
						buffStackCount++;
						if(dbTemp.list_control_param.Count>0){
							int maxStackCnt=(int)dbTemp.list_control_param[0];
							if(buffStackCount>maxStackCnt)
								buffStackCount=maxStackCnt;
						}
					}
					tmpBf.onDestroy();
				}
			} else {
				i++;
			}
		}//end for

		if (dbTemp != null) {
			ctrlEffectMode = dbTemp.cType;
			// When the role resists the control, no properties or art effects are applied, but the
			// buffer is still attached below and can deal damage over time.
			bool boo2 = ctrlEffect(true);
			if (boo2) {
				int nKey;
				float val;
				bool bigSmallOk=false;
				bool actonTime = false;
				bool propPre=false;
				for (int i = 0; i < dbTemp.list_prop.Count; i++) {
					buffProp tmpBufferProp = dbTemp.list_prop[i];
					bigSmallOk=false;
					actonTime = false;
					propPre=false;
					nKey = (int)tmpBufferProp.type;
					// Deltas are computed from the role's base value, not the final one, and
					// passed with the three flags to mathFunc.
					val = roleLg.propIO.getBaseProp(tmpBufferProp.type);
					xdRolePropSpc.xdRoleProp rp = new xdRolePropSpc.xdRoleProp();
					if(tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpAttackCDTime){
						actonTime=true;
					}		
					
					if (tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre||
						tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre||
						tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpHealthRecvPre||
						tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpHealthStealPre||
						tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpAttackDblPre||
						tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpWalkSpeed||
						tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpAiView||
						tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpAlertView||
						tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpEyeView||
						tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpHealthRecv||
						tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpAttackView||
						tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpDamageReduce){
						bigSmallOk=true;
					}					
					if (tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpDodgePre||
						tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre||
						tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpSkillCDReducePre){
						propPre=true;
					}
					// Any other paramType leaves this key at its default, but the entry is still
					// added and tracked.
					switch (tmpBufferProp.paramType) {
					case buffParamType.bpat_valueAdd:
						rp.propList[nKey] = mathFunc.math_prop_type_add(val,tmpBufferProp.calcValue,bigSmallOk,actonTime,propPre);
						break;
					case buffParamType.bpat_valueSub:
						rp.propList[nKey] = mathFunc.math_prop_type_reduce(val,tmpBufferProp.calcValue,bigSmallOk,actonTime,propPre);
						break;
					case buffParamType.bpat_percentAdd:
						rp.propList[nKey] = mathFunc.math_prop_type_add_per(val,tmpBufferProp.calcValue,bigSmallOk,actonTime,propPre);
						break;
					case buffParamType.bpat_percentSub:
						rp.propList[nKey] = mathFunc.math_prop_type_reduce_per(val,tmpBufferProp.calcValue,bigSmallOk,actonTime,propPre);
						break;
					}

					// Shield amounts are clamped to zero or more; only a positive amount marks the
					// buffer as a shield that update watches.
					if (tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpShield) {
						rp.propList[nKey] = (rp.propList[nKey]>0) ? rp.propList[nKey] : 0;
						if(rp.propList[nKey]>0)
							haveShield=true;
					}
					if (tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpMagicShield) {
						rp.propList[nKey] = (rp.propList[nKey]>0) ? rp.propList[nKey] : 0;
						if(rp.propList[nKey]>0)
							haveMagicShield=true;
					}
					roleLg.propIO.setAddProp(rp);
					propChgList.Add(rp);
				}//end for
				
				artEffectFunc(true);
			}
		}
		// Runs after ctrlEffect, so the tick count uses the lifetime as shortened by tenacity.
		calDotInfo();
		nWhichBuffList = whichBuffList;
		// Static-list buffers are stored without firing the buffer-change callback.
		if(whichBuffList>0){
			roleLg.mStaticBufferList.Add(this);	
		}else{
			roleLg.mBufferList.Add(this);	
			roleLg.setCallBackBufferChange(this, true);		
		}
		return 1;
	}
	
	/// <summary>
	/// Applies the template properties again from the current base values and appends the results
	/// to propChgListAdd. It is called once per period by update.
	/// </summary>
	private void changeProp(){
		int nKey; 
		float val;
		bool bigSmallOk=false;
		bool actonTime = false;
		bool propPre=false;
		for (int i = 0; i < buffTplBd.list_prop.Count; i++) {
			buffProp tmpBufferProp = buffTplBd.list_prop[i];
			bigSmallOk=false;
			actonTime = false;
			propPre=false;
			nKey = (int)tmpBufferProp.type;
			val = roleLg.propIO.getBaseProp(tmpBufferProp.type);
			xdRolePropSpc.xdRoleProp rp = new xdRolePropSpc.xdRoleProp();
			if(tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpAttackCDTime){
				actonTime=true;
			}		
			
			if (tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre||
				tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre||
				tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpHealthRecvPre||
				tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpHealthStealPre||
				tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpAttackDblPre||
				tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpWalkSpeed||
				tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpAiView||
				tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpAlertView||
				tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpEyeView||
				tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpHealthRecv||
				tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpAttackView||
				tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpDamageReduce){
				bigSmallOk=true;
			}					
			// Unlike start, this list does not flag rpSkillCDReducePre.
			if (tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpDodgePre||
				tmpBufferProp.type == xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre){
				propPre=true;
			}
			switch (tmpBufferProp.paramType) {
			case buffParamType.bpat_valueAdd:
				rp.propList[nKey] = mathFunc.math_prop_type_add(val,tmpBufferProp.calcValue,bigSmallOk,actonTime,propPre);
				break;
			case buffParamType.bpat_valueSub:
				rp.propList[nKey] = mathFunc.math_prop_type_reduce(val,tmpBufferProp.calcValue,bigSmallOk,actonTime,propPre);
				break;
			case buffParamType.bpat_percentAdd:
				rp.propList[nKey] = mathFunc.math_prop_type_add_per(val,tmpBufferProp.calcValue,bigSmallOk,actonTime,propPre);
				break;
			case buffParamType.bpat_percentSub:
				rp.propList[nKey] = mathFunc.math_prop_type_reduce_per(val,tmpBufferProp.calcValue,bigSmallOk,actonTime,propPre);
				break;
			}
			roleLg.propIO.setAddProp(rp);
			propChgListAdd.Add(rp);
		}//end for
	}

	/// <summary>
	/// Example: lifeTime 10, dotSpAge 3 and dotHitValue 100 give 3 ticks of floor(33.3) = 33. A
	/// dotHitValue of 2 would give floor(0.66) = 0, which is raised to 1. lifeTime of 0 or less
	/// gives 0 ticks.
	/// </summary>
	private void calDotInfo(){
		dotJumpIdx=0;
		if (dotSpAge > 1e-05f && ctrlEffectMode != contorlType.st_prop_add_onTime) {
			if(lifeTime<=0){
				dotJumpCount=0;
				dotJumpHitValue=1;
			}else{
				dotJumpCount = Mathf.FloorToInt(lifeTime/dotSpAge);
				if (dotJumpCount > 0) {
					dotJumpHitValue = Mathf.FloorToInt(dotHitValue / dotJumpCount);
					if (dotJumpHitValue < 1.0f)
						dotJumpHitValue = 1;
				} else {
					dotJumpHitValue=1;
				}
			}
		}		
	}
	
// buffmgr will manage xdBaseRoleBuffer's ondestroy func,so preform this func in buffmgr's ondestroy func	
	public void destroySelf() {
		// Only drops references and clears lists; nothing is undone on the role here, so onDestroy
		// has to run first.
		roleLg = null;
		whosBuffRoleLg = null;
		buffTplBd = null;
		propChgList.Clear();
		propChgListAdd.Clear();
		aeMgr = null;
		aeList.Clear();
	}
	public void onDestroy() {
		// Buffers from the static list take the teardown path that removes them from
		// mStaticBufferList.
		if(nWhichBuffList>0){
			onDestroy2();
			return;
		}
		// Runs while buffTplBd is still set, because ctrlEffect reads its parameters; buffTplBd is
		// cleared only at the end.
		ctrlEffect(false);
		
	//for calced prop
		if (roleLg != null) {	//maybe roleLogic destroyed in front of this
			for (int i = 0; i < propChgList.Count; i++) {
				xdRolePropSpc.xdRoleProp rp = propChgList[i];
				roleLg.propIO.setRemoveProp(rp);
			}
		}
		propChgList.Clear();
		
		//for calced tplprop
		if (roleLg != null) {	//maybe roleLogic destroyed in front of this
			for (int i = 0; i < propChgListAdd.Count; i++) {
				xdRolePropSpc.xdRoleProp rp = propChgListAdd[i];
				roleLg.propIO.setRemoveProp(rp);
			}
		}
		propChgListAdd.Clear();	

		artEffectFunc(false);
		// update and other holders can check this after the buffer has left the role's list.
		isDestroy=true;
		if(roleLg != null){
			roleLg.mBufferList.Remove(this);
			roleLg.setCallBackBufferChange(this, false);
		}
		buffTplBd = null;
		parentSkill = null;
	}	
	/// <summary>
	/// Same teardown as onDestroy, but it removes the buffer from mStaticBufferList and fires no
	/// change callback.
	/// </summary>
	public void onDestroy2() {
		ctrlEffect(false);
		if (roleLg != null) {	//maybe roleLogic destroyed in front of this
			for (int i = 0; i < propChgList.Count; i++) {
				xdRolePropSpc.xdRoleProp rp = propChgList[i];
				roleLg.propIO.setRemoveProp(rp);
			}
		}
		propChgList.Clear();

		if (roleLg != null) {	//maybe roleLogic destroyed in front of this
			for (int i = 0; i < propChgListAdd.Count; i++) {
				xdRolePropSpc.xdRoleProp rp = propChgListAdd[i];
				roleLg.propIO.setRemoveProp(rp);
			}
		}
		propChgListAdd.Clear();	

		artEffectFunc(false);
		isDestroy=true;
		if(roleLg != null){
			roleLg.mStaticBufferList.Remove(this);
		}
		buffTplBd = null;
		parentSkill = null;
	}

	/// <summary>
	/// Forwards the notice to every art effect currently attached.
	/// </summary>
	public void annceBufferRoleTrans() {
		for (int i = 0; i < aeList.Count; i++) {
			xdBufferArtEffect aeBase = aeList[i];
			aeBase.annceBufferRoleTrans();
		}
	}

	/// <summary>
	/// Opens or closes the role state for ctrlEffectMode. It returns false only when there is no
	/// role or when the role's nXzCtrlRoleSkillNoControl count rejects one of the control types.
	/// Only those control types set boo, which enables the tenacity shortening.
	/// </summary>
	private bool ctrlEffect(bool open) {
		if (roleLg == null) {
			return false;
		}
		bool boo = false;
		switch (ctrlEffectMode) {
			case contorlType.st_noControl:
				// While the role holds skill no-control, the control is refused and a failure
				// number is shown above its head.
				if(roleLg.nXzCtrlRoleSkillNoControl>0){
					//try to add number pic to head: debuff effect failed signal
					xdBattleNumberMgr.inst.setNumberOnRoleHead(roleLg, 34, enuXdBattleNumberStyle.white, enuXdBattleNumberSignStyle.nullg, false, roleLg.footMan.transform.position, xdBattleNumberMgr.CHNOFFSET);
					return false;
				}
				roleLg.setCtrlRoleNoControl(open,(buffTplBd.list_control_param.Count<1)?false:buffTplBd.list_control_param[0]>0);
				boo = true;
				break;
			case contorlType.st_forbid_move:
				if(roleLg.nXzCtrlRoleSkillNoControl>0){
					//try to add number pic to head: debuff effect failed signal
					xdBattleNumberMgr.inst.setNumberOnRoleHead(roleLg, 34, enuXdBattleNumberStyle.white, enuXdBattleNumberSignStyle.nullg, false, roleLg.footMan.transform.position, xdBattleNumberMgr.CHNOFFSET);
					return false;
				}
				roleLg.setCtrlRoleNoMove(open);
				boo = true;
				break;
			case contorlType.st_stun:
				if(open && roleLg.nXzCtrlRoleSkillNoControl>0){
					//try to add number pic to head: debuff effect failed signal
					xdBattleNumberMgr.inst.setNumberOnRoleHead(roleLg, 34, enuXdBattleNumberStyle.white, enuXdBattleNumberSignStyle.nullg, false, roleLg.footMan.transform.position, xdBattleNumberMgr.CHNOFFSET);
					return false;
				}
				// A stun refused on open leaves stunApplied false, so the later close does not
				// release a stun placed by another buffer.
				if(open || stunApplied)
					roleLg.setCtrlRoleStun(open);
				stunApplied = open;
				boo = true;
				break;
			case contorlType.st_sleep:
				if(roleLg.nXzCtrlRoleSkillNoControl>0){
					//try to add number pic to head: debuff effect failed signal
					xdBattleNumberMgr.inst.setNumberOnRoleHead(roleLg, 34, enuXdBattleNumberStyle.white, enuXdBattleNumberSignStyle.nullg, false, roleLg.footMan.transform.position, xdBattleNumberMgr.CHNOFFSET);
					return false;
				}
				roleLg.setCtrlRoleSleep(open);
				boo = true;
				break;
			case contorlType.st_silent:
				if(roleLg.nXzCtrlRoleSkillNoControl>0){
					//try to add number pic to head: debuff effect failed signal
					xdBattleNumberMgr.inst.setNumberOnRoleHead(roleLg, 34, enuXdBattleNumberStyle.white, enuXdBattleNumberSignStyle.nullg, false, roleLg.footMan.transform.position, xdBattleNumberMgr.CHNOFFSET);
					return false;
				}
				roleLg.setCtrlRoleSilent(open);
				boo = true;
				break;
			case contorlType.st_changce_model:
				if(roleLg.nXzCtrlRoleSkillNoControl>0){
					//try to add number pic to head: debuff effect failed signal
					xdBattleNumberMgr.inst.setNumberOnRoleHead(roleLg, 34, enuXdBattleNumberStyle.white, enuXdBattleNumberSignStyle.nullg, false, roleLg.footMan.transform.position, xdBattleNumberMgr.CHNOFFSET);
					return false;
				}
				roleLg.setCtrlRoleByTrans(open, buffTplBd.control_param_str);
				boo = true;
				break;
			case contorlType.st_reflect_attack:
				// Reflect strength is param1 plus quality times param2.
				roleLg.setCtrlRoleHurtReflect(open, (int)buffTplBd.list_control_param[0], buffTplBd.list_control_param[1] + (buffTplBd.qua * buffTplBd.list_control_param[2]), buffTplBd.control_param_str);

				break;
			case contorlType.st_reflect_addBuff:
				roleLg.setCtrlRoleBufferReflect(open, buffTplBd.control_param_str);
				break;
			case contorlType.st_damage_up:
				// Bonus is param1 + param3 * lvl + qua * param2; for example 10 + 2*5 + 3*1 = 23.
				roleLg.setRoleAttackUpToRace(open, (int)buffTplBd.list_control_param[0], buffTplBd.list_control_param[1] + buffTplBd.list_control_param[3] * buffTplBd.lvl + (buffTplBd.qua * buffTplBd.list_control_param[2]));
				break;
			case contorlType.st_bianlong:
				if(open){
					transFightMode.fightMode = buffTplBd.list_control_param[0];
					transFightMode.fightDist = buffTplBd.list_control_param[1];
				}
				roleLg.setCtrlRoleByTransFight(open, buffTplBd.control_param_str, transFightMode);
				break;
			case contorlType.st_hurtResist:
				// update destroys the buffer once resistCount falls below 1 while this flag is
				// set.
				haveResistShield=open;
				roleLg.setCtrlRoleHurtResist(open, (int)buffTplBd.list_control_param[0]+buffTplBd.qua*(int)buffTplBd.list_control_param[1], this);
				break;
			case contorlType.st_immunization:
				roleLg.setCtrlRoleImmunization(open,(int)buffTplBd.list_control_param[0],(int)buffTplBd.list_control_param[1],(int)buffTplBd.list_control_param[2]);
				break;
			case contorlType.st_damage_immunization:
				roleLg.setCtrlRoleDamageImmunization(open,(int)buffTplBd.list_control_param[0]);
				break;
			case contorlType.st_conditionBuff:
				roleLg.setCtrlRoleConditionBuff(open,(int)buffTplBd.list_control_param[0],(int)buffTplBd.list_control_param[1]);
				break;
			case contorlType.st_stack:
				break;
			case contorlType.st_prop_add_onTime:
				// Runs on both open and close. Example: caster attack 200 with param4 0.5 gives
				// 100; adding param0 20, (lvl 3 - 1) * param2 5 and (qua 2 - 1) * param1 4 gives
				// 134.
				lastRoleHitSort = buffTplBd.list_control_param[3];
				if (lastRoleHitSort > 0) {
					lastRoleHit = whosBuffRoleLg.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack) * buffTplBd.list_control_param[4];
				} else {
					lastRoleHit = whosBuffRoleLg.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttack) * buffTplBd.list_control_param[4];
				}
				lastRoleHit += buffTplBd.list_control_param[0] + (buffTplBd.lvl - 1) * buffTplBd.list_control_param[2] + (buffTplBd.qua - 1) * buffTplBd.list_control_param[1];
				break;
			case contorlType.st_skill_noControl:
				roleLg.setCtrlRoleSkillNoControl(open);
			    break;   
			default:
			    break;
		}//end switch
		
		//对控制buff根据韧性适当缩短控制时间
		if (open && boo) {
			if(lifeTime>0){

			// Example: tenacity 100 with role level 10 and buff level 10 gives 100 / 500 = 0.2, so
			// a 5 s control lasts 4 s. The ratio is capped at 0.95, so at least 5% of the time
			// remains.
			float toughness = roleLg.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpTenacity) / ((roleLg.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpLevel) + buffTplBd.lvl) * 25);
			if (toughness > 0.95f)
				toughness = 0.95f;
			toughness = 1 - toughness;
			lifeTime *= toughness;
			}
		}//end if
		return true;
	}

	private void artEffectFunc(bool open) {
		if (open) {
			// Existing effects are destroyed first only when more than one is attached.
			if (aeList.Count>1) {
				for (int i = 0; i < aeList.Count; i++) {
					xdBufferArtEffect aeBase = aeList[i];
					aeBase.destroySelf();
				}
				aeList.Clear();
			}
			if (true) {
				xdBufferArtEffect aeBase;
				for (int i = 0; i < buffTplBd.list_art_effect_name.Count; i++) {
					string aeName = buffTplBd.list_art_effect_name[i];
					// A name with no matching template yields null and is skipped.
					aeBase = aeMgr.applyBufferArtEffect(aeName, roleLg);
					if (aeBase) {
						aeList.Add(aeBase);
					}
				}
			}
		} else {
			for (int i = 0; i < aeList.Count; i++) {
				xdBufferArtEffect aeBase = aeList[i];
				aeBase.destroySelf();
			}
			aeList.Clear();
		}
	}

	/// <summary>
	/// Called every frame while the buffer is attached. Periodic damage is dealt before the expiry
	/// check, so the last tick lands in the same frame the buffer ends.
	/// </summary>
	public void update() {
		lifeAge += Time.deltaTime;
		
		if(dotJumpCount>0){
			// Counts the whole periods elapsed, capped at dotJumpCount. Example: with dotSpAge 1,
			// a frame that moves lifeAge from 0.9 to 2.1 fires ticks for indices 0 and 1.
			int tmpDotJumpIdx = Mathf.FloorToInt(lifeAge / dotSpAge);
			if(tmpDotJumpIdx>=dotJumpCount)
				tmpDotJumpIdx = dotJumpCount;
			xdRolePropSpc.xdDamageInfo pdi;
			pdi.damage = dotJumpHitValue;
			pdi.type = pdi.type2 = inDi.type;
			pdi.attackType = xdRolePropSpc.xdDamageAttackTyp.skill;
			for (int i = dotJumpIdx; i < tmpDotJumpIdx; i++) {
				// Sleep buffers pass 10 instead of 1 as this argument.
				roleLg.notifyHitMe(pdi,whosBuffRoleLg, false, (ctrlEffectMode==contorlType.st_sleep)?10:1, null);
			}
			dotJumpIdx=tmpDotJumpIdx;
		}
		
		if (lifeTime >= 0) {
			if (lifeAge > lifeTime) {
				onDestroy();
				return ;
			}
		} else {
			// Keeps a non-expiring buffer's age at zero.
			lifeAge=0;
		}

		if (ctrlEffectMode == contorlType.st_prop_add_onTime) {
			addPropAge+=Time.deltaTime;
			if (addPropAge >= dotSpAge) {
				changeProp();
				addPropAge = 0.0f;
				// Damage is dealt only when the computed hit is about 1 or more; the damage type
				// is 0 for magic attack and 1 otherwise.
				if (lastRoleHit > 0.999f) {
					xdRolePropSpc.xdDamageInfo pdi;
					pdi.damage = lastRoleHit;
					int demageType = (lastRoleHitSort > 0)?0:1;
					xdRolePropSpc.xdDamageTyp demageTyp = ((xdRolePropSpc.xdDamageTyp)demageType);
					pdi.type2 = pdi.type = demageTyp;
					pdi.attackType = xdRolePropSpc.xdDamageAttackTyp.skill;
					roleLg.notifyHitMe(pdi,whosBuffRoleLg, false, 1, null);
				}
			}
		}

		// Sums the shield amount left in this buffer's stored entries; once it is effectively
		// zero, the flag clears, and the buffer ends if no other shield kind is still active.
		if (haveShield) {
			float val=0;
			int nKey=(int)xdRolePropSpc.enuXdRoleProp.rpShield;
			for (int i = 0; i < propChgList.Count; i++) {
				xdRolePropSpc.xdRoleProp rp = propChgList[i];
				val+=(float)rp.propList[nKey];
			}
			if (val < 1e-07f) {
				haveShield = false;
				if (!haveMagicShield&&!haveResistShield) {
					onDestroy();
				}
			}
		}
		if (haveMagicShield) {
			float val=0;
			int nKey=(int)xdRolePropSpc.enuXdRoleProp.rpMagicShield;
			for (int i = 0; i < propChgList.Count; i++) {
				xdRolePropSpc.xdRoleProp rp = propChgList[i];
				val+=(float)rp.propList[nKey];
			}
			if (val < 1e-07f) {
				haveMagicShield = false;
				if (!haveShield&&!haveResistShield) {
					onDestroy();
				}
			}

		}
		if (haveResistShield) {
			if(resistCount<1){
				haveResistShield=false;
				if (!haveShield&&!haveMagicShield) {
					onDestroy();
				}
			}
		}
	}
}

#region xdBufferArtEffectMgr
/// <summary>
/// Keeps a per-manager pool of art effect instances and a static template list shared by all
/// managers.
/// </summary>
public class xdBufferArtEffectMgr {
	private static List<xdBufferArtEffect> aeTplList = new List<xdBufferArtEffect>(0);
	private List<xdBufferArtEffect> aeList = new List<xdBufferArtEffect>(0);

	public xdBufferArtEffectMgr() {
		
	}

	/// <summary>
	/// Loads every prefab under the Resources folder buffFxSetting and keeps the ones that carry an
	/// xdBufferArtEffect.
	/// </summary>
	public void initLoadArtTemplet() {
		UnityEngine.Object[] objs = Resources.LoadAll("buffFxSetting");
		int len = objs.Length;
		xdBufferArtEffect aeBase;
		for (int i = 0; i < len; i++) {
			aeBase = ((GameObject)objs[i]).GetComponent<xdBufferArtEffect>();
			if (aeBase) {
				aeTplList.Add(aeBase);
			}
		}
	}
	
	/// <summary>
	/// Templates load lazily on first use. It returns a reused idle instance, a new instance of the
	/// matching template, or null when no template name matches.
	/// </summary>
	public xdBufferArtEffect applyBufferArtEffect(string aeName, xdBaseRoleLogic lg) {
		if (aeTplList.Count < 1) {
			initLoadArtTemplet();
		}
		xdBufferArtEffect aeBf = null;
		for (int i = 0; i < aeList.Count; i++) {
			xdBufferArtEffect aeBase = aeList[i];
			if (aeBase.name == aeName) {
				// Only instances that are not in use and have updateState below 1 are reused.
				if ((!aeBase.used)&&aeBase.updateState < 1) {
					aeBf = aeBase;
					aeBf.start(lg);
					break;
				}
			}
		}
		if (!aeBf) {
			for (int i = 0; i < aeTplList.Count; i++) {
				xdBufferArtEffect aeBase = aeTplList[i];
				if (aeName == aeBase.name) {
					aeBf = ((xdBufferArtEffect)GameObject.Instantiate(aeBase));
					// Renamed because Instantiate changes the name, and the pool is searched by
					// name.
					aeBf.name = aeName;
					aeBf.transform.parent = GameObject.Find("GUI").transform;
					aeBf.start(lg);
					aeList.Add(aeBf);
					break;
				}
			}
		}
		return aeBf;
	}

	/// <summary>
	/// Clearing the static template list affects every manager; the next apply reloads the
	/// templates.
	/// </summary>
	public void destroySelf() {
		xdBufferArtEffect.rebackArtEffectBefore();
		xdBufferArtEffect xda = null;
		for (int i = 0; i < aeList.Count; i++) {
			xda = aeList[i];
			xda.OnDestroy();
			GameObject.Destroy(xda.gameObject);
		}
		aeList.Clear();
		aeTplList.Clear();
	}

	/// <summary>
	/// i advances only for kept events; removed events shift the list, so count is refreshed. An
	/// event that finishes during its update is removed on the next call.
	/// </summary>
	public void update() {
		int count = xdBufferArtEffect.paeeList.Count;
		for (int i = 0; i<count;) {
			processArtEffectEvt paee = xdBufferArtEffect.paeeList[i];
			if (paee.evtUpdateState > 0) {
				i++;
				paee.update();
			} else {
				xdBufferArtEffect.paeeList.Remove(paee);
				count = xdBufferArtEffect.paeeList.Count;
			}
		}
	}
}

#endregion




#region processArtEffectEvt
/// <summary>
/// Animates a role's footMan scale toward a target over toDestTime; whoEff and the target fields
/// are set before start.
/// </summary>
public class processArtEffectEvt {
	public xdBufferArtEffect whoEff;
	public int evtUpdateState=0;
	public int evtType = 0;
	public float srcSize = 0;
	public float destMulSize = 0;
	public float toDestTime, toDestAge = 0;
	
	public processArtEffectEvt prevOldEvt = null;
	
	public void start() {
		// A previous event of the same type merges in: durations are averaged and multipliers
		// summed. Example: 1 s and 0.5 s give 0.75 s, and 1.5 plus 1.2 give 2.7. A sum below 0.1
		// falls back to 1.
		if ((prevOldEvt != null) && (prevOldEvt.evtType == evtType)) {
			//avg old and current effect val
			toDestTime = (toDestTime + prevOldEvt.toDestTime) * 0.5f;
			destMulSize = destMulSize + prevOldEvt.destMulSize;
			if (destMulSize < 0.1f) {
				destMulSize = 1.0f;
			}
		}
		srcSize = whoEff.mLg.footMan.transform.localScale.x;
		evtUpdateState = 1;
		// Marks the role's scale as driven by this event until it finishes or is restored.
		whoEff.mLg.haveCtrlFootManScale = true;
	}

	public void update() {
		//		run linear
		toDestAge += Time.deltaTime;
		// Progress is linear; a duration below 0.0001 jumps straight to the end.
		float mul = (toDestTime < 0.0001f) ? 1.0f : toDestAge / toDestTime;
		if (mul >= 1.0f) {
			mul = 1.0f;
			// Only type 1 finishes and releases control; type 0 holds the final scale and stays in
			// the update list.
			if (evtType == 1) {
				whoEff.mLg.haveCtrlFootManScale = false;
				whoEff.updateState = 0;
				evtUpdateState = 0;
			}
		}
		float destVal = 0;
		if (evtType == 0) {
			destVal = destMulSize * whoEff.mLg.FootManScale * whoEff.mLg.userFootManScale;
		} else {
			destVal = whoEff.mLg.FootManScale * whoEff.mLg.userFootManScale;
		}
		float val = Mathf.Lerp(srcSize * whoEff.mLg.userFootManScale, destVal, mul);
		GameObject go = whoEff.mLg.footMan;
		float localVal = go.transform.localScale.x;
		if (val != localVal) {
			float doubleScale = val;
			val *= whoEff.mLg.userFootManScale;
			go.transform.localScale = new Vector3(val, val, val);
			// The label child is counter-scaled to 1 / userFootManScale; with a factor of 2,
			// footMan scales by 2 and the label by 0.5.
			if (whoEff.mLg.userFootManScale != 1) {
				val = doubleScale / go.transform.localScale.x;
				whoEff.mLg.selfInZone.lbi.transform.localScale = new Vector3(val, val, val);
			}
		}
	}

	/// <summary>
	/// Snaps straight to the resting scale, resets the label to unit scale and ends the event.
	/// </summary>
	public void immediateRestore() {
		GameObject go = whoEff.mLg.footMan;
		float val = whoEff.mLg.FootManScale * whoEff.mLg.userFootManScale;
		go.transform.localScale = new Vector3(val, val, val);
		whoEff.mLg.selfInZone.lbi.transform.localScale = Vector3.one;
									
		whoEff.mLg.haveCtrlFootManScale = false;
		evtUpdateState = 0;
		whoEff.updateState = 0;
	}
}
#endregion

#region processAeMaterialColor
/// <summary>
/// Sets the footMan renderers' _Color to color, or back to the role's FootManColor; the default
/// color is opaque black.
/// </summary>
public class processAeMaterialColor {
	public xdBufferArtEffect whoEff;
	public Color color=new Color(0,0,0,1);
	
	public void immediateRestore(){	
		for (int i = 0; i < whoEff.mLg.FootManRendererList.Count; i++) {
			Renderer r = whoEff.mLg.FootManRendererList[i];
			r.material.SetColor("_Color", whoEff.mLg.FootManColor);
		}
		// The second list is handled only when it is a different list object, so no renderer is
		// written twice.
		if ((object)whoEff.mLg.footManRendererList != whoEff.mLg.FootManRendererList) {
			for (int i = 0; i < whoEff.mLg.footManRendererList.Count; i++) {
				Renderer r = whoEff.mLg.footManRendererList[i];
				r.material.SetColor("_Color", whoEff.mLg.FootManColor);
			}
		}	
	}	
	
	public void immediateEvt() {
		for (int i = 0; i < whoEff.mLg.FootManRendererList.Count; i++) {
			Renderer r = whoEff.mLg.FootManRendererList[i];
			r.material.SetColor("_Color", color);
		}
		if ((object)whoEff.mLg.footManRendererList != whoEff.mLg.FootManRendererList) {
			for (int i = 0; i < whoEff.mLg.footManRendererList.Count; i++) {
				Renderer r = whoEff.mLg.footManRendererList[i];
				r.material.SetColor("_Color", color);
			}
		}
	}
}
#endregion

#region processAeMaterialTex
/// <summary>
/// Swaps the main texture of the footMan renderer and restores the role's FootManTex.
/// </summary>
public class processAeMaterialTex {
	public xdBufferArtEffect whoEff;
	public Texture2D tex;

	public void immediateRestore() {
		whoEff.mLg.FootManRenderer.material.SetTexture("_MainTex", whoEff.mLg.FootManTex);
		// The second renderer is written only when it differs from the first one.
		if (whoEff.mLg.footManRenderer != whoEff.mLg.FootManRenderer) {
			whoEff.mLg.footManRenderer.material.SetTexture("_MainTex", whoEff.mLg.FootManTex);
		}
	}

	public void immediateEvt() {
		whoEff.mLg.FootManRenderer.material.SetTexture("_MainTex", tex);
		if (whoEff.mLg.footManRenderer != whoEff.mLg.FootManRenderer) {
			whoEff.mLg.footManRenderer.material.SetTexture("_MainTex", tex);
		}
	}
}
#endregion
