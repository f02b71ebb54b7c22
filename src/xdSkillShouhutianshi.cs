/*
 * Applies the skill's effect to every live non-building role within range[0] of the caster and
 * adds a hit effect where it lands. If the role also owns xdSkillbdHuihuangguanghuan, the first
 * spell effect is first set to extend buff time by half a second per quality level above 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class xdSkillShouhutianshi : xdSkillBase 
{
	public GameObject baofadianFx = null;
	public GameObject baofadian2Fx = null;
	public GameObject beijizhongFx = null;
	
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillShouhutianshi skTar = (xdSkillShouhutianshi )cpSkb;
		this.baofadianFx = skTar.baofadianFx;
		this.baofadian2Fx = skTar.baofadian2Fx;
		this.beijizhongFx = skTar.beijizhongFx;
		setIsShootFaceTarget(false);
	}
	
	public override void startSkill()
	{
	}

	public override void skillShoot()
	{
		if(this.baofadianFx)
		{
			mRole.setHitFx(mRole,this.baofadianFx.name,0);
		}
		
		if(this.baofadian2Fx)
		{
			mRole.setShootFx(mRole,this.baofadian2Fx.name,0);
		}
		
		//判断角色的技能是否有惠皇光环，当有的时候可以增加守护天使的特效存在时间
		xdSkillBase hhghSk = mRole.getModuleNameInAllSkill("xdSkillbdHuihuangguanghuan");
		
		List<xdMapZoneSpc.zoneObjectTyp> aList = sceneZoneManager.inst.zoneRBObjList;
		xdMapZoneSpc.zoneObjectTyp obk;
		float rgTar = this.skillEffectRange[0];
		for(int i = 0;i < aList.Count;i++)
		{
			obk = aList[i];
			xdBaseRoleLogic tarLg = (xdBaseRoleLogic)obk.ftLg;
			
			if(!tarLg || tarLg.isRoleDead() || tarLg.isRealBuild() || tarLg.mRecycleFlag)
			   continue;
			if(mRole.isViewWithTargetGrid(tarLg.selfInZone,mRole.selfInZone,rgTar))
			{
				//技能buff增加属性功能
				if(hhghSk != null)
				{
					// This changes spell1EffList[0] itself, so the setting stays after this cast;
					// it is rewritten with the same value for each target.
					xdSkillEffect skillef = this.spell1EffList[0];
					skillef.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
					
					// Quality 3 gives 0.5 × 2 = 1.0, and quality 1 gives 0.
					skillef.addSubOpParam1 = 0.5f * (hhghSk.skTpl.quality - 1);
					
				}
				
				// No relation check is made here; goSkillEff's result alone decides whether the
				// hit effect plays.
				bool bIsHitMe = goSkillEff(tarLg,null,null);
				if(bIsHitMe && this.beijizhongFx)
				{
					mRole.setHitFx(tarLg,this.beijizhongFx.name,0);
				}
			}
		}
	}

} //xdSkillShouhutianshi end  
