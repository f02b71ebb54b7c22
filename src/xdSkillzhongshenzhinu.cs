/*
 * Strikes every valid role around the caster at once. skillShoot gathers live, non-building roles
 * within skillEffectRange[0] that pass the relation check and applies the primary effect to each.
 * It adds the secondary effect when the xdSkillbdLeitingzhishen passive is above quality 2. The
 * spell1 direct-damage hook adds bonuses based on buff stacks and on that passive.
 */
using UnityEngine;

/**
 * 众神之怒
 */
public class xdSkillzhongshenzhinu : xdSkillBase{
	public GameObject baofadian1Fx;				// 爆发电1特效：
	public GameObject shandianFx;				// 雷电1特效： 
	public GameObject beiJiZhongFx1;			// 技能目标特效1：
	public bool baohanyinshen;					// 有隐身技能
	
	public xdSkillzhongshenzhinu(){}
	
	public override void onCopyData( xdSkillBase cpSkb ){
		xdSkillzhongshenzhinu otherSelf = (xdSkillzhongshenzhinu) cpSkb;
		
		baofadian1Fx		= otherSelf.baofadian1Fx;
		beiJiZhongFx1		= otherSelf.beiJiZhongFx1;
		baohanyinshen		= otherSelf.baohanyinshen;
		shandianFx			= otherSelf.shandianFx;
	}
	
	public override void initSkill(){
		for( int i=0; i < spell1EffList.Count; ++i ){
			xdSkillEffect effI = spell1EffList[i];
			if( effI.effTplIf.sf_Type == skillEffect_functionType.sft_direct ){
				effI.func = effectLeizhong;
			}
		}
	}
	
	public xdRolePropSpc.xdDamageInfo effectLeizhong( xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di ){
		int count = hitWho.mBufferList.Count;
		// Only the first buff with ID 155 and at least one stack counts, at 7% per stack. Three
		// stacks add 21%.
		for( int i=0; i < count; ++i ){
			xdBaseRoleBuffer iBuf = hitWho.mBufferList[i];
			
			if( iBuf.buffTplBd.ID == 155 && iBuf.buffStackCount > 0 ){
				di.damage += di.damage * (iBuf.buffStackCount * 0.07f);
				break;
			}
		}// for i
		
		// 获取额外伤害
		xdSkillBase bSkill = mRole.getModuleNameInAllSkill("xdSkillbdLeitingzhishen");
		if( bSkill != null ){
			// This flat bonus comes after the percentage. Level 3 at quality 2 gives 5 + 4 + 20 =
			// 29.
			di.damage += 5 + 2*(bSkill.skTpl.lvl-1) + 20*(bSkill.skTpl.quality-1);
		}
		
		return di;
	}
	
	public override void startSkill(){
	
	}
	
	public override void skillShoot(){
		// 准备 播放爆发电1特效
		if( baofadian1Fx ){ mRole.setShootFx(mRole, baofadian1Fx.name); }
		
		float coll_dis = skillEffectRange[0];

		Vector3 mRolePos = mRole.footMan.transform.position;
		
		lgList.Clear();
		
		// 对碰撞检测到的敌人进行作用范围判断
		for( int j=0; j < sceneZoneManager.inst.zoneRBObjList.Count; ++j ){
			xdMapZoneSpc.zoneObjectTyp zoI = sceneZoneManager.inst.zoneRBObjList[j];
			
			xdBaseRoleLogic targetI = zoI.ftLg as xdBaseRoleLogic;
			
			if( !targetI || targetI.isRoleDead() || targetI.mRecycleFlag || targetI.isRealBuild() ){
				continue;
			}
			
			if( xdSkillBase.isInCycle(targetI, mRolePos, coll_dis) && 
				goSkillConfirmEffectRelative(targetI)
			){
				lgList.Add(targetI);
			}
		}// for j
		
		// The count is set before any effect is applied, so every target in this cast sees the
		// same value.
		mSkillNeighbourCount = lgList.Count;
		for( int i=0; i < lgList.Count; ++i ){
			xdBaseRoleLogic hitLg = lgList[i];
			if( hitLg != null ){
				// 播放雷电1特效 仅对敌人
				if( shandianFx && mRole.checkTargetRelative(hitLg) == xdRolePropSpc.enuXdCampState.against ){
					mRole.setHitFx(hitLg, shandianFx.name);
				}
				
				// 播放被击中1特效
				bool isEff1 = goSkillEff(hitLg, beiJiZhongFx1);
				
				// 判断是否执行众神微笑子技能效果
				if( isEff1 ){
					xdSkillBase bSkill = mRole.getModuleNameInAllSkill("xdSkillbdLeitingzhishen");
					if( bSkill != null && skTpl.className == "xdSkillzhongshenzhinu" && bSkill.skTpl.quality > 2 ){
						goSkillEff2(hitLg, null);
					}
				}
			}// if( hitLg != null
		}// for i
	}
	
	public override void cancelSkill(){
	}
	
	public override bool skillShootUpdate(){
		
		return false;
	}
}// class xdSkillzhongshenzhinu
