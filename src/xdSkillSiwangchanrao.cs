/*
 * Fires one projectile forward from the caster's feet and, as it flies, applies the skill's
 * effects with a hit effect to each unit it touches, at most once per unit per cast and never to
 * buildings. Each cast gets its own hit list in hitedListList, and the ammo carries that list's
 * index in userData, so overlapping casts stay apart. Unless noCureSelf is set, initSkill routes
 * direct-type effects to effectShanghai. For every hit, that method launches a second, arcing
 * projectile from the hit unit carrying holy damage equal to healthPrc times the damage dealt, and
 * onAmmoHitHealth passes it on to the ammo's target. healthPrc is recomputed in every skillShoot,
 * so a newer cast overrides the value used by hits from an earlier cast still in flight.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class xdSkillSiwangchanrao : xdSkillBase
{
	public float kuloujiansudu = 12.0f;
	public float jiaxuejiansudu = 9.0f;
	public float jianFeiHuDu = 10.0f;
	public GameObject shootAmmo;
	public GameObject shootAmmoHealth;
	public GameObject baofadian0Fx;
	public GameObject baofadian1Fx;
	public GameObject beijizhongFx;
	public GameObject selfbeijizhongFx;
	/// <summary>
	/// One hit list per cast, addressed by the index stored in the ammo's userData.
	/// </summary>
	List<List<xdBaseRoleLogic>> hitedListList = new List<List<xdBaseRoleLogic>>();
	float healthPrc;
	public bool noCureSelf = false;
	
	public override void onCopyData(xdSkillBase cpSkb){
		xdSkillSiwangchanrao skk = (xdSkillSiwangchanrao)cpSkb;
		shootAmmo = skk.shootAmmo;
		shootAmmoHealth = skk.shootAmmoHealth;
		baofadian0Fx = skk.baofadian0Fx;
		baofadian1Fx = skk.baofadian1Fx;
		beijizhongFx = skk.beijizhongFx;
		selfbeijizhongFx = skk.selfbeijizhongFx;
		kuloujiansudu = skk.kuloujiansudu;
		jiaxuejiansudu = skk.jiaxuejiansudu;
		jianFeiHuDu = skk.jianFeiHuDu;
		noCureSelf = skk.noCureSelf;
		setIsShootFaceTarget(true);
	}
	
	public override void initSkill(){
		if(noCureSelf == false){
			for(int i=0;i<this.spell1EffList.Count;++i){
				xdSkillEffect se = spell1EffList[i];
				if(se.effTplIf.sf_Type == skillEffect_functionType.sft_direct){
					// Only effects of type sft_direct get this callback; other effect types keep
					// their own func.
					se.func = effectShanghai;
				}
			}
		}
	}
	
	// 吸血效果
	public xdRolePropSpc.xdDamageInfo effectShanghai(xdBaseRoleLogic hitWho,xdBaseRoleLogic whoHit,roleBehaviorEventInner rbf,xdRolePropSpc.xdDamageInfo di){
		xdRolePropSpc.xdDamageInfo ddi;
		
		ddi.attackType = xdRolePropSpc.xdDamageAttackTyp.skill;
		ddi.type2 = ddi.type = xdRolePropSpc.xdDamageTyp.holy;
		// Example: with healthPrc 0.2 and 150 damage dealt, the returned projectile carries 30
		// holy damage.
		ddi.damage = di.damage * healthPrc;
		xdAmmo ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(hitWho,mRole,shootAmmoHealth.name,null,jiaxuejiansudu,ddi,onAmmoHitHealth);
		ammo.arcFlyHeightSpeed = jianFeiHuDu;
		ammo.axisDirOpen = true;
		ammo.axisDirStartPos = hitWho.footMan.transform.position;
		// Picks a random angle between -80 and 80 for the axis-direction mode turned on above,
		// starting from the hit unit's feet.
		ammo.axisDirAngle = UnityEngine.Random.Range(-80.0f,80.0f); 
		// The incoming di is returned unchanged, so the hit's own damage is not reduced by
		// launching the return projectile.
		return di;
	}
	
	void onAmmoHitHealth(xdAmmo hitAmmo,xdBaseRoleLogic whoHitMe,bool isPlayFx){
		// Nothing is delivered if the caster is missing, dead, a building or flagged for
		// recycling.
		if(this.mRole == null || mRole.isRoleDead() || mRole.isRealBuild() || mRole.mRecycleFlag){
			return;
		}
		
		hitAmmo.targetLg.notifyAmmoHitMe(hitAmmo,mRole,selfbeijizhongFx != null);
	}
	
	public override void skillShoot(){
		if(baofadian0Fx != null){
			mRole.setShootFx(mRole,baofadian0Fx.name,0);
		}
		if(baofadian1Fx != null){
			mRole.setHitFxNoBind(mRole,baofadian1Fx.name,0);
		}
		
		List<xdBaseRoleLogic> singleMissHitList = new List<xdBaseRoleLogic>();
		hitedListList.Add(singleMissHitList);
		
		int hitListIndex = hitedListList.Count - 1;
		float effHit = skillEffectRange[0];
		float effEnd = skillEffectRange[1];
		// Example: range[2] 0.1, range[3] 0.05 and quality 2 give 0.2; an xdSkillbdWangshiaishang
		// passive of quality 3 passes both checks below and adds 0.05 twice, for 0.3.
		healthPrc = skillEffectRange[2] + skillEffectRange[3] * (float)skTpl.quality;
		xdSkillBase skBase = mRole.getModuleNameInAllSkill("xdSkillbdWangshiaishang");
		if(skBase != null){
			if(skBase.skTpl.quality > 1){
				healthPrc += 0.05f;
			}
			if(skBase.skTpl.quality > 2){
				healthPrc += 0.05f;
			}
		}
		Vector3 vstart = mRole.footMan.transform.position;
		Vector3 vend = mRole.footMan.transform.position + mRole.transform.forward * effHit;
		vend.y = vstart.y;
		xdRolePropSpc.xdDamageInfo ddi;
		// The flying projectile itself carries zero damage; onAmmoHit applies the skill effects
		// instead.
		ddi.damage = 0.0f;
		ddi.type2 = ddi.type = xdRolePropSpc.xdDamageTyp.physical;
		ddi.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;
		xdAmmo ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole,vstart,vend,shootAmmo.name,null,kuloujiansudu,ddi,null);
		ammo.funcHandleCheckHit = onAmmoHit;
		// Range[0] sets how far forward the projectile flies, while range[1] sets the radius in
		// which it checks for hits.
		ammo.checkHitRange = effEnd;
		ammo.userData = hitListIndex;
	}
	
	bool onAmmoHit(xdAmmo hitAmmo,xdBaseRoleLogic hitWho,xdBaseRoleLogic whoHitMe){
		// A null hitWho marks the end of the flight: that cast's list is emptied and released, and
		// all lists are dropped once every cast has finished, so stored indexes stay valid while
		// any cast still flies.
		List<xdBaseRoleLogic> hitedList = hitedListList[hitAmmo.userData];
		if(hitWho != null){
			for(int i=0;i<hitedList.Count;++i){
				xdBaseRoleLogic rl = hitedList[i];
				if(rl == hitWho){
					return true;
				}
			}
			// Buildings are skipped without effects or a record, but still return true like every
			// other path.
			if(hitWho.isRealBuild()){
				return true;
			}
			goSkillEff(hitWho,beijizhongFx,null);
			hitedList.Add(hitWho);
		}else{
			hitedList.Clear();
			hitedListList[hitAmmo.userData] = null;
			int sumCount = 0;
			for(int i=0;i<hitedListList.Count;++i){
				List<xdBaseRoleLogic> lg = hitedListList[i];
				if(lg != null){
					++sumCount;
				}
			}
			if(sumCount < 1){
				hitedListList.Clear();
			}
		}
		return true;
	}
}
