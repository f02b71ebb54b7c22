/*
 * Fires a chain of ammo. The first shot goes from the caster to the skill target. Each hit picks a
 * random live, non-building enemy near the hit point and fires the next shot from the struck role,
 * until the hit count reaches tanshecishu. Direct damage effects also get a hook that raises
 * damage when the target carries one of four listed buffs.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 连环冰冻
 */
public class xdSkilllianhuanbingdong : xdSkillBase{
	public GameObject shootAmmo;				// 弹药：
	public GameObject baofaFx0;					// 施放特效0：
	public GameObject beijizhongFx0;			// 技能目标特效0：
	public float jianFeiSuDu = 15f;									// 子弹弹道飞行速度
	public float danyaogaodu = 1f;									// 弹药抛射高度：
	
	private int tanshecishu = 1;			// 弹道射击次数
	private float shecheng = 1f;			// 技能连锁射程
	List<xdBaseRoleLogic> collTagList = new List<xdBaseRoleLogic>(0);			// 碰撞的目标Logic列表
	
	public xdSkilllianhuanbingdong(){}
	
	public override void onCopyData( xdSkillBase cpSkb ){
		xdSkilllianhuanbingdong otherSelf = (xdSkilllianhuanbingdong) cpSkb;
		
		shootAmmo		= otherSelf.shootAmmo;
		baofaFx0		= otherSelf.baofaFx0;
		beijizhongFx0	= otherSelf.beijizhongFx0;
		jianFeiSuDu		= otherSelf.jianFeiSuDu;
		danyaogaodu		= otherSelf.danyaogaodu;
	}
	
	public override void initSkill(){
		for( int i=0; i < spell1EffList.Count; ++i ){
			xdSkillEffect effI = spell1EffList[i];
			if( effI.effTplIf.sf_Type == skillEffect_functionType.sft_direct ){
				effI.func = effectLianhuanbingdong;
			}
		}
		
		for( int i=0; i < spell2EffList.Count; ++i ){
			xdSkillEffect effI = spell2EffList[i];
			if( effI.effTplIf.sf_Type == skillEffect_functionType.sft_direct ){
				effI.func = effectLianhuanbingdong;
			}
		}
	}
	
	public override void skillShoot(){
		// The hit count is skillEffectRange[1] plus quality times skillEffectRange[2], for example
		// 2 + 3×1 = 5. The xdSkillbdHanbingzhiwang passive above quality 4 adds 2 more.
		tanshecishu = (int) skillEffectRange[1] + skTpl.quality * (int) skillEffectRange[2];
		shecheng = skillEffectRange[0];
		
		xdSkillBase bSkill = mRole.getModuleNameInAllSkill("xdSkillbdHanbingzhiwang");
		if( bSkill != null && bSkill.skTpl.quality > 4 ){
			tanshecishu += 2;
		}
		
		// 准备 施放效果0
		if( baofaFx0 ){ mRole.setShootFx(mRole, baofaFx0.name); }
		
		if( tanshecishu > 0 ){
			// 准备从角色发射弹药
			xdAmmo iAmmo = xdAmmoMgr.inst.giveMeAmmoHitEnemy( mRole, mSkillTargetLg, shootAmmo.name, null,
				jianFeiSuDu, xdRolePropSpc.xdDamageInfo.def, onAmmoHit);
			// userData numbers each hit in the chain, starting at 1.
			iAmmo.userData = 1;
		}
	}
	
	private void onAmmoHit( xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx  ){
		// 播放 被击中特效0
		if( hitAmmo.userData < 2 ){
			if( hitAmmo.targetLg && !hitAmmo.targetLg.isRealBuild() ){
				goSkillEff(mSkillTargetLg, beijizhongFx0);
			}
		}else{
			if( hitAmmo.targetLg && !hitAmmo.targetLg.isRealBuild() ){
				goSkillEff2(mSkillTargetLg, beijizhongFx0);
			}
		}
		
		// 第二个目标选择
		if( hitAmmo.userData < tanshecishu ){
			collTagList.Clear();
			List<xdMapZoneSpc.zoneObjectTyp> RBList = sceneZoneManager.inst.zoneRBObjList;	// 获取角色列表
			int rbObjCnt = RBList.Count;
			for (int i=0; i < rbObjCnt; ++i) {
				// 计算与目标之间的距离
				xdMapZoneSpc.zoneObjectTyp zoI = RBList[i];
				xdBaseRoleLogic targetI = zoI.ftLg as xdBaseRoleLogic;
				
				// Only the current target is excluded, so consecutive hits land on different
				// roles, but an earlier role can be hit again.
				if( !targetI || targetI.isRoleDead() || targetI.mRecycleFlag || targetI.isRealBuild() ||
					mSkillTargetLg == targetI || mRole.checkTargetRelative(targetI) != xdRolePropSpc.enuXdCampState.against ){
					continue;
				}
				if( xdSkillBase.isInCycle(targetI, hitAmmo.lastPos, shecheng) ){
					collTagList.Add(targetI);
				}
				
			}// for (int i
			
			// 在搜索到的目标列表中随机选择在一个敌人
			int idx = (collTagList.Count > 0) ? UnityEngine.Random.Range(0, collTagList.Count) : -1;
			
			if( idx > -1 ){
				// The new target is stored before firing, so the next onAmmoHit applies its
				// effects to that role.
				mSkillTargetLg = collTagList[idx];
				
				// 准备从角色发射弹药
				xdAmmo iAmmo = xdAmmoMgr.inst.giveMeAmmoHitEnemy( hitAmmo.targetLg, mSkillTargetLg, 
						shootAmmo.name, null, jianFeiSuDu, xdRolePropSpc.xdDamageInfo.def, onAmmoHit);
				iAmmo.userData = hitAmmo.userData +1;
				
				// 发射弹药后，设置一下射程出发点
				iAmmo.geroy.transform.position = hitAmmo.geroy.transform.position;
			}
		}
	}
	
	public xdRolePropSpc.xdDamageInfo effectLianhuanbingdong( xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di ){
		xdBaseRoleBuffer iBuf = null;
		
		for( int i=0; i < hitWho.mBufferList.Count; ++i ){
			iBuf = hitWho.mBufferList[i];
			// Only the first matching buff with at least two control params counts. Damage rises
			// by param0 + param1 × buff quality, for example 0.2 + 0.05×2 = 30%.
			if( iBuf.buffTplBd.ID == 22 ||
				iBuf.buffTplBd.ID == 2 ||
				iBuf.buffTplBd.ID == 137 ||
				iBuf.buffTplBd.ID == 58 ){
				
				if( iBuf.buffTplBd.list_control_param.Count > 1 ){
					di.damage += di.damage * (iBuf.buffTplBd.list_control_param[0] + iBuf.buffTplBd.list_control_param[1]*iBuf.buffTplBd.qua);
					break;
				}
			}
		}// for i
		
		return di;
	}
}// class xdSkilllianhuanbingdong
