/*
 * Hits every living, non-building unit within skillEffectRange[0] of the caster that passes
 * goSkillConfirmEffectRelative, after playing start and release effects on the caster. Targets are
 * gathered into lgList first and effects are applied in a second pass, with mSkillNeighbourCount
 * set to the target count in between. If the caster has the xdSkillbdShangjiezhanshi passive above
 * quality 2 and this skill's template class is xdSkillVortexBlade, the second effect set is also
 * applied to the caster once per target found.
 */
using UnityEngine;

public class xdSkillVortexBlade : xdSkillBase
{
	public GameObject baofa0Fx;
	public GameObject guangxiaoFx;
	public GameObject commonFx;
	public GameObject baofa1Fx;
	public GameObject baofa2Fx;
	public GameObject baofa3Fx;
	public GameObject zishenxixueFx;
	public GameObject direnbeijizhongFx;
	
	public override void onDestorySelf(){
	}
	
	public override void onCopyData(xdSkillBase cpSkb){
		xdSkillVortexBlade skk = (xdSkillVortexBlade)cpSkb;
		baofa0Fx = skk.baofa0Fx;
		guangxiaoFx = skk.guangxiaoFx;
		commonFx = skk.commonFx;
		baofa1Fx = skk.baofa1Fx;
		baofa2Fx = skk.baofa2Fx;
		baofa3Fx = skk.baofa3Fx;
		direnbeijizhongFx = skk.direnbeijizhongFx;
		zishenxixueFx = skk.zishenxixueFx;
	}
	
	public override void startSkill(){
		if(commonFx){
			mRole.setHitFxNoBind(mRole,commonFx.name,1);
		}
		if(guangxiaoFx){
			mRole.setHitFxNoBind(mRole,guangxiaoFx.name,0);
		}
		if(baofa0Fx){
			mRole.setHitFxNoBind(mRole,baofa0Fx.name,1);
		}
	}
	
	public override void skillShoot(){
		if(baofa1Fx){
			mRole.setHitFxNoBind(mRole,baofa1Fx.name,1);
		}
		if(baofa2Fx){
			mRole.setHitFx(mRole,baofa2Fx.name,0);
		}
		if(baofa3Fx){
			mRole.setHitFx(mRole,baofa3Fx.name,1);
		}
		float effRna = skillEffectRange[0];
		float shanghai = 0.0f;
		
		// lgList is not declared in this class and still holds the previous cast's targets until
		// it is cleared here.
		lgList.Clear();
		for(int i=0;i<sceneZoneManager.inst.zoneRBObjList.Count;++i){
			xdMapZoneSpc.zoneObjectTyp zp = sceneZoneManager.inst.zoneRBObjList[i];
			xdBaseRoleLogic hitPlayer = (xdBaseRoleLogic)zp.ftLg;
			if(hitPlayer == null || hitPlayer.isRoleDead() || hitPlayer.mRecycleFlag || hitPlayer.isRealBuild()){
				continue;
			}
			
			// The distance test is made between the two units' zone grid entries against effRna.
			if(!mRole.isViewWithTargetGrid(hitPlayer.selfInZone,mRole.selfInZone,effRna)){
				continue;
			}
			if(!goSkillConfirmEffectRelative(hitPlayer)){
				continue;
			}
			lgList.Add(hitPlayer);
		}
		mSkillNeighbourCount = lgList.Count;
		for(int i=0;i<lgList.Count;++i){
			xdBaseRoleLogic hitPlayer = lgList[i];
			if(hitPlayer != null){
				goSkillEff(hitPlayer,direnbeijizhongFx,null);
				xdSkillBase skBase = mRole.getModuleNameInAllSkill("xdSkillbdShangjiezhanshi");
				// Example: three targets with a quality 3 passive apply goSkillEff2 to the caster
				// three times in one cast.
				if(skBase != null && skTpl.className == "xdSkillVortexBlade" && skBase.skTpl.quality > 2){
					goSkillEff2(mRole,null,null);
				}
			}
		}
		if(shanghai > 0.0f && !mRole.isRoleDead() && !mRole.mRecycleFlag){
			float xixuePrc = skillEffectRange[1] + skillEffectRange[2] * (float)skTpl.quality;
			if(xixuePrc > 0.0f){
				xdRolePropSpc.xdDamageInfo hf;
				hf.damage = shanghai*xixuePrc;
				hf.attackType = xdRolePropSpc.xdDamageAttackTyp.skill;
				hf.type2 = hf.type = xdRolePropSpc.xdDamageTyp.holy;
				if(hf.damage < 1.0f){
					hf.damage = 1.0f;
				}
				bool ifOk = mRole.notifyHitMe(hf,mRole,false,0,null);
				if(zishenxixueFx){
					mRole.setHitFxNoBind(mRole,zishenxixueFx.name,1);
				}
			}
		}
	}
	
	public override void cancelSkill(){
	}
	
	public override bool skillShootUpdate(){
		return false;
	}
	
}
