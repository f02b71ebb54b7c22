/*
 * Applies the first effect set to a main target and the second set to units around it. The main
 * target is the chosen unit only when it is an ally and isJiandingyizhi is off; otherwise, or when
 * nothing is chosen, it is the caster. Units within skillEffectRange[0] of the main target that
 * pass goSkillConfirmEffectRelative2 get the second set. Whether they get it depends on
 * isJiandingyizhi or isYexingchengzhang and on the quality of a matching passive skill.
 */
using UnityEngine;
using System.Collections.Generic;

public class xdSkillXili : xdSkillBase
{
	public GameObject baofadian0Fx;
	public GameObject baofadian1Fx;
	public GameObject beijizhongMainFx;
	public GameObject beijizhongAllinFx;
	public GameObject beijizhongEnmyFx;
	
	public bool isJiandingyizhi;
	public bool isYexingchengzhang;
	public bool isMinglingGuanghuan;
	
	public override void onCopyData(xdSkillBase cpSkb){
		xdSkillXili sk = (xdSkillXili)cpSkb;
		baofadian0Fx = sk.baofadian0Fx;
		baofadian1Fx = sk.baofadian1Fx;
		beijizhongMainFx = sk.beijizhongMainFx;
		beijizhongAllinFx = sk.beijizhongAllinFx;
		beijizhongEnmyFx = sk.beijizhongEnmyFx;
		
		isJiandingyizhi = sk.isJiandingyizhi;
		isYexingchengzhang = sk.isYexingchengzhang;
		setIsShootFaceTarget(false);
	}
	
	public override void startSkill(){
		
	}
	
	public override void skillShoot(){
		if(baofadian0Fx){
			mRole.setShootFx(mRole,baofadian0Fx.name,0);
		}
		if(baofadian1Fx){
			mRole.setHitFx(mRole,baofadian1Fx.name,0);
		}
		if(mSkillTargetLg == null){
			mSkillTargetLg = mRole;
		}
		
		bool ba;
		xdRolePropSpc.enuXdCampState ecs = mRole.checkTargetRelative(mSkillTargetLg);
		// A non-ally target or the isJiandingyizhi flag both force the caster itself as the main
		// target.
		if(ecs != xdRolePropSpc.enuXdCampState.alliance || isJiandingyizhi){
			mSkillTargetLg = mRole;
		}
		ba = goSkillEff(mSkillTargetLg,null,null);
		if(ba && beijizhongMainFx){
			mRole.setHitFxNoBind(mSkillTargetLg,beijizhongMainFx.name,0);
		}
		List<xdMapZoneSpc.zoneObjectTyp> playerList = sceneZoneManager.inst.zoneRBObjList;
		xdMapZoneSpc.zoneObjectTyp zp;
		xdBaseRoleLogic hitPlayer;
		
		float effHit = skillEffectRange[0];
		
		lgList.Clear();
		for(int i=0;i<playerList.Count;++i){
			zp = playerList[i];
			hitPlayer = (xdBaseRoleLogic)zp.ftLg;
			// The main target is excluded by comparing its zone entry, so it never receives the
			// neighbour effects here.
			if((hitPlayer == null || hitPlayer.isRoleDead() || hitPlayer.mRecycleFlag || hitPlayer.isRealBuild() || zp == this.mSkillTargetLg.selfInZone)){
				continue;
			}
			
			xdRolePropSpc.enuXdCampState hiec = mSkillTargetLg.checkTargetRelative(hitPlayer);
			// This ally bonus runs before the range check, so with the passive above quality 1
			// every living, non-building ally of the main target in the zone list gets the first
			// set, however far away it is.
			if(hiec == xdRolePropSpc.enuXdCampState.alliance && isJiandingyizhi){
				xdSkillBase skb = mRole.getModuleNameInAllSkill("xdSkillbdManniututeng");
				if(skb != null && skb.skTpl.quality > 1){
					ba = goSkillEff(hitPlayer,null,null);
					if(ba && beijizhongAllinFx){
						mRole.setHitFx(hitPlayer,beijizhongAllinFx.name,0);
					}
				}
			}
			
			if(!mRole.isViewWithTargetGrid(hitPlayer.selfInZone,mSkillTargetLg.selfInZone,effHit)){
				continue;
			}
			if(!goSkillConfirmEffectRelative2(hitPlayer)){
				continue;
			}
			lgList.Add(hitPlayer);
		}
		mSkillNeighbourCount = lgList.Count;
		for(int i=0;i<lgList.Count;++i){
			hitPlayer = lgList[i];
			if(hitPlayer != null){
				// isJiandingyizhi takes precedence over isYexingchengzhang; with neither flag set,
				// every gathered unit gets the second set without a passive check.
				if(isJiandingyizhi){
					xdSkillBase skb = mRole.getModuleNameInAllSkill("xdSkillbdManniututeng");
					if(skb != null && skb.skTpl.quality > 2){
						ba = goSkillEff2(hitPlayer,null,null);
						if(ba){
							// Above quality 4 the hit unit is also made to choose the caster's
							// footMan as its target.
							if(skb.skTpl.quality > 4){
								hitPlayer.chooseTarget(mRole.footMan);
							}
							if(beijizhongEnmyFx){
								mRole.setHitFx(hitPlayer,beijizhongEnmyFx.name,0);
							}
						}
					}
				}else if(isYexingchengzhang){
					xdSkillBase skb = mRole.getModuleNameInAllSkill("xdSkillbdJinglingningju");
					if(skb != null && skb.skTpl.quality > 2){
						ba = goSkillEff2(hitPlayer,null,null);
						if(ba && beijizhongEnmyFx){
							mRole.setHitFx(hitPlayer,beijizhongEnmyFx.name,0);
						}
					}
				}else{
					ba = goSkillEff2(hitPlayer,null,null);
					if(ba && beijizhongEnmyFx){
						mRole.setHitFx(hitPlayer,beijizhongEnmyFx.name,0);
					}
				}
			}
		}
	}
	
	public override void cancelSkill(){
	}
}
