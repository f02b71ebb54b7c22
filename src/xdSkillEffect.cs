/*
 * Applies one configured skill effect to a target role. A skill or a behaviour tree first calls
 * start, then calls effect or effectSumm for each target. effect checks the camp relation, then
 * branches on the function type into buff application, buff clearing, cooldown reduction or direct
 * damage and healing. addSubOpParam1 and effAddSub work as a one-shot modifier: every return path
 * of effect and effectSumm resets them. Results stay in alreadyHurt, alreadyCure, byFalseSort and
 * mObtainBuffer for the caller.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJson;

/**
 * 技能效果单位，一个技能效果有很多属性组成技能效果，类似身体组成部分
 */
public class xdSkillEffect{
	public funcEffectByHurt func;				// 技能函数
	
	public skillEffectData effTplIf;			// 技能效果的数据
	public xdSkillBase parentSkill;				// 效果挂载到技能上
	public xdBaseRoleLogic mRole;				// 效果挂载到角色身上
	public xdBaseRoleLogic mRbfRole;			// 行为树挂载到角色身上
	public xdBaseRoleLogic mObtainSummRole;		// 技能造物角色
	public roleBehaviorEventInner mRbf;			// 角色行为树
	
	/// <summary>
	/// Filled only when effect finds a combined effect through effId_Ex. Otherwise notifyHitMe gets
	/// null instead of this object.
	/// </summary>
	public xdRolePropSpc.xdDamageInfoAndEx mDamageIE			// 伤害分解 
		= new xdRolePropSpc.xdDamageInfoAndEx();
	public int hurtSort;						// 伤害类型
	public int parentListIdx;					// 技能列表.{0~前摇特效 1~后摇特效}
	public int byFalseSort;						// 效果未成功原因
	public int inWhichBuffList;					// Buff放在哪个Buff列表中[0=普通 1=Super 2=Dot/Hot]
	public float alreadyHurt;					// 技能效果造成的伤害
	public float alreadyCure;					// 技能效果造成的治疗
	
	public float addSubOpParam1;				// 技能效果的加减操作数
	public xdSkillNpc.skillEffAddSubTyp effAddSub;	// 技能效果的加减操作符
	
	public int mObtainSummLevel = 1;			// 技能效果所造物体等级
	
	public xdSkillEffect(){}
	
	/**
	 * 释放子对象资源
	 */
	public void OnDestroy() {
		effTplIf = null;
		parentSkill = null;
		mRole = null;
		mRbfRole = null;
		mObtainSummRole = null;
		// Also tears down the behaviour-tree holder. Its links to logic and props are cut, and
		// each non-null entry of mUpdateEventPropList is destroyed before the list is cleared.
		if( mRbf != null ){
			mRbf.mLg = null;
			mRbf.mProp = null;
			
			for( int i=0; i < mRbf.mUpdateEventPropList.Count; ++i ){
				if( mRbf.mUpdateEventPropList[i] != null ){
					mRbf.mUpdateEventPropList[i].OnDestroy();
				}
			}
			mRbf.mUpdateEventPropList.Clear();
		}
	}
	
	/**
	 * 开启技能效果
	 */
	public void start(skillEffectData eti, xdSkillBase parentSk) {
		// Skill path. The caster comes from the parent skill and mRbf is cleared, so damage is
		// computed through mRole's behaviour logic.
		effTplIf = eti;
		parentSkill = parentSk;
		mRole = parentSkill.mRole;
		mRbf = null;
	}
	
	/**
	 * 开启技能效果
	 */
	public void start(skillEffectData eti, roleBehaviorEventInner rbf){
		// Behaviour-tree path. mRole is cleared, so later calls compute damage through mRbf and
		// check camp relations with mRbfRole.
		effTplIf = eti;
		mRbf = rbf;
		mRole = null;
	}
	
	/**
	 * 游戏逻辑检查某条技能效果的作用目标是不是我针对的目标
	 */
	public bool testAllianceEffect( xdBaseRoleLogic hitLg ){
		if( hitLg == null ){ return false; }
		xdBaseRoleLogic chkR = mRole ? mRole : mRbfRole;
		
		xdRolePropSpc.enuXdCampState state = chkR.checkTargetRelative( hitLg );
		
		// stt_enemy accepts any relation except alliance. stt_ours accepts only alliance.
		// stt_anyone or an unset type (0) accepts every relation.
		if(	(effTplIf.effectTarget == skillTargetType.stt_enemy && state != xdRolePropSpc.enuXdCampState.alliance) ||
			(effTplIf.effectTarget == skillTargetType.stt_ours && state == xdRolePropSpc.enuXdCampState.alliance) ||
			(effTplIf.effectTarget == skillTargetType.stt_anyone || effTplIf.effectTarget == 0) 
		){
			return true;
		}
		
		return false;
	}
	
	/**
	 * 造物技能实现
	 */
	public bool effectSumm(){
		// The old summon reference is dropped, so a failed creation leaves it null.
		if( mObtainSummRole ){ mObtainSummRole = null; }
		
		if( effTplIf.effId_Ex < 0 ){
			// 清除技能效果的加减操作
			addSubOpParam1 = 0f;
			effAddSub = xdSkillNpc.skillEffAddSubTyp.seasNone;
			return false;
		}
		
		if( effTplIf.sf_Type == skillEffect_functionType.sft_call ){
			// Duration is sustainTime, plus addSubOpParam1 only under seasAddSummTime. For
			// example, 10 + 3 gives 13.
			mObtainSummRole = lgByUseBattleScene.inst.CreatRoleBySkill( mRole, effTplIf.buffID, 
					parentSkill.skTpl.lvl, mObtainSummLevel, 
					effTplIf.sustainTime + ((effAddSub==xdSkillNpc.skillEffAddSubTyp.seasAddSummTime) ? addSubOpParam1 : 0),
					true, true );
			if( mObtainSummRole != null ){
				mObtainSummRole.isASummoner = true;
			}
			
			// 清除技能效果的加减操作
			addSubOpParam1 = 0f;
			effAddSub = xdSkillNpc.skillEffAddSubTyp.seasNone;
			
			return ((mObtainSummRole == null) ? false : true);
			
		}else if( effTplIf.sf_Type == skillEffect_functionType.sft_copy_call ){
			// Copies a role from the caster, then copies the caster's AI onto it using the same
			// duration rule.
			mObtainSummRole = xdBattleSceneLeader.inst.copyCreateRole( mRole, parentSkill.mRole );
			if( mObtainSummRole != null ){
				mObtainSummRole.isASummoner = true;
				lgAIFunS.inst.CopyAi(mRole,
					mObtainSummRole,
					effTplIf.sustainTime + ((effAddSub==xdSkillNpc.skillEffAddSubTyp.seasAddSummTime) ? addSubOpParam1 : 0)
				);
			}
			
			// 清除技能效果的加减操作
			addSubOpParam1 = 0f;
			effAddSub = xdSkillNpc.skillEffAddSubTyp.seasNone;
			return ((mObtainSummRole == null) ? false : true);
		}
		
		// 清除技能效果的加减操作
		addSubOpParam1 = 0f;
		effAddSub = xdSkillNpc.skillEffAddSubTyp.seasNone;
		return false;
	}
	
	/// <summary>
	/// Hands over the buffer kept by the last effect call and clears it, so a second call returns
	/// null.
	/// </summary>
	public xdBaseRoleBuffer getObtainBuffer(){
		xdBaseRoleBuffer tmpBuf = mObtainBuffer;
		mObtainBuffer = null;
		return tmpBuf;
	}
	
	
	public xdBaseRoleBuffer mObtainBuffer = null;			// 技能效果获得的Buff
	
	/**
	 * 判断目标的作用范围是不是我想要的目标
	 */
	public bool confirmEffectRelative( xdBaseRoleLogic hitLg ){
		// Uses the camp rule of testAllianceEffect, but also rejects summon types and negative
		// effId_Ex, matching effect's early exits.
		if( hitLg == null || effTplIf.sf_Type == skillEffect_functionType.sft_call ||
			effTplIf.sf_Type == skillEffect_functionType.sft_copy_call ||
			effTplIf.effId_Ex < 0
		){ return false; }
		
		xdBaseRoleLogic chkR = mRole ? mRole : mRbfRole;
		
		xdRolePropSpc.enuXdCampState state = chkR.checkTargetRelative( hitLg );
		
		if(	(effTplIf.effectTarget == skillTargetType.stt_enemy && state != xdRolePropSpc.enuXdCampState.alliance) ||
			(effTplIf.effectTarget == skillTargetType.stt_ours && state == xdRolePropSpc.enuXdCampState.alliance) ||
			(effTplIf.effectTarget == skillTargetType.stt_anyone || effTplIf.effectTarget == 0) 
		){
			return true;
		}
		return false;
	}
	
	/**
	 * 技能效果作用到目标身上<br>
	 * hitLg   -- 目标逻辑层<br>
	 * npcCount -- 技能指定范围内的目标数量，用于技能范围减伤效果<br>
	 */
	public bool effect(xdBaseRoleLogic hitLg, int nNeighbourCount){
		// Per-call results are reset first, so afterwards they describe only this target.
		alreadyHurt = 0f;
		alreadyCure = 0f;
		byFalseSort = 0;
		mObtainBuffer = null;
		
		if( hitLg == null || effTplIf.sf_Type == skillEffect_functionType.sft_call ||
			effTplIf.sf_Type == skillEffect_functionType.sft_copy_call ||
			effTplIf.effId_Ex < 0
		){
			// 清除技能效果的加减操作
			addSubOpParam1 = 0f;
			effAddSub = xdSkillNpc.skillEffAddSubTyp.seasNone;
			return false;
		}
		
		xdBaseRoleLogic chkR = mRole ? mRole : mRbfRole;
		
		xdRolePropSpc.enuXdCampState state = chkR.checkTargetRelative( hitLg );
		
		
		// A camp mismatch returns false without touching the target.
		if(	(effTplIf.effectTarget == skillTargetType.stt_enemy && state != xdRolePropSpc.enuXdCampState.alliance) ||
			(effTplIf.effectTarget == skillTargetType.stt_ours && state == xdRolePropSpc.enuXdCampState.alliance) ||
			(effTplIf.effectTarget == skillTargetType.stt_anyone || effTplIf.effectTarget == 0) 
		){
			// not return
		}else{
			// 清除技能效果的加减操作
			addSubOpParam1 = 0f;
			effAddSub = xdSkillNpc.skillEffAddSubTyp.seasNone;
			return false;
		}
		
		switch( effTplIf.sf_Type ){
		case skillEffect_functionType.sft_none:					// 无属性效果
			break;
		
		/**
		 * 技能Buff效果
		 */
		case skillEffect_functionType.sft_buff:{
				xdBaseRoleBuffer tmpBuf;
				bool ua = true;						// use ap之意
				
				// 没有显示逻辑层说明是同步模式，直接用自己的逻辑层
				roleBehaviorEventInner consultRBE = mRole ? mRole.mRoleBehaviorLg.inner : mRbf;
				
				// Each buffData gets its own damage value and buffer. The first buffer that fails
				// to apply ends the loop and fails the effect.
				for( int ib=0; ib < effTplIf.list_buff.Count; ++ib ){
					buffData bditem = effTplIf.list_buff[ib];
					xdRolePropSpc.xdDamageInfo di = consultRBE.getSkillEffectDamage(this, hitLg);
					
					// 根据技能效果加减运算属性运算伤害数值
					if( effAddSub == xdSkillNpc.skillEffAddSubTyp.seasDotDamage ){
						// Scales the damage by 1 + addSubOpParam1. For example, 40 with 0.25
						// becomes 50.
						di.damage = di.damage + di.damage*addSubOpParam1;
					}
					if( effAddSub == xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime ){ /*nothing*/ }
					
					if( di.type != xdRolePropSpc.xdDamageTyp.recovery && di.type != xdRolePropSpc.xdDamageTyp.recoveryMagic ){
						// Area falloff for non-healing damage. More than 5 neighbours gives 50%, 5
						// gives 60%, 4 gives 70% and 3 gives 80%. Fewer neighbours keep full
						// damage, so 100 damage with 4 neighbours becomes 70.
						if( nNeighbourCount > 5 ){ di.damage *= 0.5f; }
						else if( nNeighbourCount > 4 ){ di.damage *= 0.6f; }
						else if( nNeighbourCount > 3 ){ di.damage *= 0.7f; }
						else if( nNeighbourCount > 2 ){ di.damage *= 0.8f; }
					}
					
					
					xdBaseRoleBufferMgr bufInst = xdBaseRoleBufferMgr.inst;						// Buff单例对象
					
					// 有技能控制添加角色的免控等级
					if( bditem.cType == contorlType.st_stun ||
						bditem.cType == contorlType.st_silent ||
						bditem.cType == contorlType.st_forbid_move ||
						bditem.cType == contorlType.st_changce_model ||
						bditem.cType == contorlType.st_noControl ||
						bditem.cType == contorlType.st_sleep
					){
						// Apply chance is 1 minus 1% for each level the target is above the skill,
						// and never exceeds 1. Target level 30 against skill level 20 gives 0.9,
						// so about one hit in ten is resisted and reported through notifyByHurt.
						float level = parentSkill ? (hitLg.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpLevel) - parentSkill.skTpl.lvl) : 0f;
						if( level < 0 ){ level = 0; }
						level = 1 - level*0.01f;
						if( level <= Random.Range(0f, 1f) ){
							hitLg.notifyByHurt(xdRolePropSpc.xdDamageInfo.def, mRole, -1000);
						}else{
							// 给目标获得一个Buff效果
							tmpBuf = bufInst.applyBuffer(hitLg,
								chkR,
								((effAddSub==xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime) ? addSubOpParam1 : 0) + effTplIf.sustainTime, 
								bditem.dotSpaceTime, di, 
								(effTplIf.hodType == hotOrDotType.hdt_hot),
								bditem,
								inWhichBuffList);
							
							// Only buffs sent to a non-zero buff list are handed back. With
							// several buffData entries, the last one wins.
							if( inWhichBuffList > 0 ){
								mObtainBuffer = tmpBuf;
							}
							
							if( tmpBuf == null ){
								ua = false;
								break;
							}
						}
					}else{
						// 给目标获得一个Buff效果
						tmpBuf = bufInst.applyBuffer(hitLg,
							chkR,
							((effAddSub==xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime) ? addSubOpParam1 : 0) + effTplIf.sustainTime, 
							bditem.dotSpaceTime, di, 
							(effTplIf.hodType == hotOrDotType.hdt_hot),
							bditem,
							inWhichBuffList);
						
						if( inWhichBuffList > 0 ){
							mObtainBuffer = tmpBuf;
						}
						
						if( tmpBuf == null ){
							ua = false;
							break;
						}
					}
					
					
				}// for ib
				
				// A failed buffer on a dead or recycled target fails silently. Otherwise
				// byFalseSort becomes 1 and the target gets a zero hurt notice.
				if( !ua ){
					if( hitLg.isRoleDead() || hitLg.mRecycleFlag){
						// 清除技能效果的加减操作
						addSubOpParam1 = 0f;
						effAddSub = xdSkillNpc.skillEffAddSubTyp.seasNone;
						return false;
					}else{
						byFalseSort = 1;
						hitLg.notifyByHurt(xdRolePropSpc.xdDamageInfo.def, mRole, 0);
						// 清除技能效果的加减操作
						addSubOpParam1 = 0f;
						effAddSub = xdSkillNpc.skillEffAddSubTyp.seasNone;
						return false;
					}
				}
			}
			break;
			
		/**
		 * 技能摧毁特效效果（场景左键点击效果特有，用于清除目标身上的某种Buff效果）
		 */
		case skillEffect_functionType.sft_clear:{
				xdBaseRoleLogic hitWho = hitLg;
				
				int tmpBuffZK = 0;
				
				for( int i=0; i < effTplIf.list_buff_zk.Count; ++i ){
					tmpBuffZK = effTplIf.list_buff_zk[i];
					
					int tmpint = hitWho.mBufferList.Count;
					// After onDestroy the count is re-read and j stays put, so the entry that
					// shifts into slot j is checked next.
					for (int j=0; j < tmpint; ) {
						xdBaseRoleBuffer tmpBuf = hitWho.mBufferList[j];
						if( tmpBuf.buffTplBd.buff_zk == tmpBuffZK ){
							tmpBuf.onDestroy();
							tmpint = hitWho.mBufferList.Count;
						}else{ j++; }
					}// for j
				}
				
				// 清除技能效果的加减操作
				addSubOpParam1 = 0f;
				effAddSub = xdSkillNpc.skillEffAddSubTyp.seasNone;
				return true;
			}
		
		
		/**
		 * 技能降低CD效果
		 */
		case skillEffect_functionType.sft_cd_reduce:{
				
				// 计算降低CD
				float reduceAmount = effTplIf.lvlBaseValue + effTplIf.lvlQModifyValue*parentSkill.skTpl.quality;
				
				// reduceAmount is a fraction of each other skill's cooldown time. Base 0.1 plus
				// 0.05 per quality at quality 2 gives 0.2, which takes 2 off a 10-second skill's
				// mCoolDownAge, floored at 0.
				foreach( var nd in hitLg.mSkillTolList ){
					if( nd != null && nd != parentSkill ){
						nd.mCoolDownAge -= reduceAmount*nd.skillCoolDownTime;
						if( nd.mCoolDownAge < 0 ){
							nd.mCoolDownAge = 0;
						}
					}
				}
				
				// 清除技能效果的加减操作
				addSubOpParam1 = 0f;
				effAddSub = xdSkillNpc.skillEffAddSubTyp.seasNone;
				return true;
			}
			
		
		/**
		 * 技能伤害&治疗效果
		 */
		default:{
				roleBehaviorEventInner consultRBE = mRole ? mRole.mRoleBehaviorLg.inner : mRbf;
				float tmpfloat = 0f;
				// The template value is raised only for this damage call and restored afterwards,
				// so the shared template is not left changed.
				if( effAddSub == xdSkillNpc.skillEffAddSubTyp.seasDamage ){ 
					tmpfloat = effTplIf.lvlEffectValue;
					effTplIf.lvlEffectValue += addSubOpParam1;
				}
				
				xdRolePropSpc.xdDamageInfo di = consultRBE.getSkillEffectDamage(this, hitLg);
				
				if( effAddSub == xdSkillNpc.skillEffAddSubTyp.seasDamage ){ 
					effTplIf.lvlEffectValue = tmpfloat;
				}
				
				// 查看是否存在与技能同效果组合伤害
				bool hasEx = false;
				// Effects in the same spell list (spell1 when parentListIdx is 0, otherwise
				// spell2) whose effectID equals effId_Ex add their damage, and both parts are
				// recorded.
				if( effTplIf.effId_Ex > 0 && parentSkill ){
					List<xdSkillEffect> spcEffList = (parentListIdx == 0) ? parentSkill.spell1EffList : parentSkill.spell2EffList;
					foreach( var nd in spcEffList ){
						if( nd.effTplIf.effectID == effTplIf.effId_Ex ){
							// 计算
							xdRolePropSpc.xdDamageInfo di2 = consultRBE.getSkillEffectDamage(nd, hitLg);
							mDamageIE.baseDi = di;
							mDamageIE.exDi = di2;
							
							di.damage += di2.damage;
							hasEx = true;
						}
					}
				}
				
				if( di.type != xdRolePropSpc.xdDamageTyp.recovery && di.type != xdRolePropSpc.xdDamageTyp.recoveryMagic ){
					if( nNeighbourCount > 5 ){ di.damage *= 0.5f; }
					else if( nNeighbourCount > 4 ){ di.damage *= 0.6f; }
					else if( nNeighbourCount > 3 ){ di.damage *= 0.7f; }
					else if( nNeighbourCount > 2 ){ di.damage *= 0.8f; }
				}
				
				// The skill-specific hook runs after falloff, so it adjusts the reduced value.
				if( func != null ){
					di = func(hitLg, mRole, consultRBE, di);
				}
				
				bool isOk = hitLg.notifyHitMe(di, chkR, false, hurtSort+12, (hasEx ? mDamageIE : null));
				if( !isOk ){
					byFalseSort = 1;
					// 清除技能效果的加减操作
					addSubOpParam1 = 0f;
					effAddSub = xdSkillNpc.skillEffAddSubTyp.seasNone;
					return false;
				}else{
					// alreadyHurt sums all non-healing damage. alreadyCure counts only recovery,
					// not recoveryMagic.
					if( di.type != xdRolePropSpc.xdDamageTyp.recovery && 
						di.type != xdRolePropSpc.xdDamageTyp.recoveryMagic
					){
						alreadyHurt += di.damage;
					}
					if( di.type == xdRolePropSpc.xdDamageTyp.recovery ){
						alreadyCure += di.damage;
					}
				}
			}
			break;
		}
		
		// 清除技能效果的加减操作
		addSubOpParam1 = 0f;
		effAddSub = xdSkillNpc.skillEffAddSubTyp.seasNone;
		return true;
	}
	
	/**
	 * 技能需要的特殊函数（特效）
	 */
	public delegate xdRolePropSpc.xdDamageInfo funcEffectByHurt( xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di );
	
}// class xdSkillEffect
