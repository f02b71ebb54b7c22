/*
 * Plays up to two effects on the caster, then collects every role in the zone list, except the
 * caster, that is alive, not recycled, not a real build, within skillEffectRange[0] by grid view
 * of the caster, and accepted by goSkillConfirmEffectRelative. Each collected role gets the skill
 * effect and is made to choose the caster's footMan as its target.
 */
using UnityEngine;
using System.Collections.Generic;
public class xdSkillFenkuangshenzhang : xdSkillBase
{
	public GameObject			baofa1Fx;
	public GameObject			baofa2Fx;
	
    public xdSkillFenkuangshenzhang()
    {
	}
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillFenkuangshenzhang tplSkill = (xdSkillFenkuangshenzhang)cpSkb;
		baofa1Fx = tplSkill.baofa1Fx;
		baofa2Fx = tplSkill.baofa2Fx;
		setIsShootFaceTarget(false);
	}
	
	public override void startSkill()
	{

	}
    /// <summary>
    /// 执行技能
    /// </summary>
	public override void skillShoot()
	{
		if(baofa1Fx) mRole.setHitFxNoBind(mRole, baofa1Fx.name);
		if(baofa2Fx) mRole.setShootFx(mRole, baofa2Fx.name);
		float	effectRange = skillEffectRange[0];
		
		List<xdMapZoneSpc.zoneObjectTyp> roleList = sceneZoneManager.inst.zoneRBObjList;
		// lgList is a shared member list, so it is cleared before the scan to drop roles gathered
		// by an earlier cast.
		lgList.Clear();
		for(int i=0;i<roleList.Count;i++)
		{
			xdMapZoneSpc.zoneObjectTyp roleItem = roleList[i];
			xdBaseRoleLogic _role = (xdBaseRoleLogic)roleItem.ftLg;
			if((null==_role) || _role.isRoleDead() || _role.mRecycleFlag || _role.isRealBuild()) continue;//死亡或不存在的角色
			if(roleItem == mRole.selfInZone) continue;
		    //! 是否需要和目标比较确定位置
			if(mRole.isViewWithTargetGrid(_role.selfInZone, mRole.selfInZone, effectRange) && goSkillConfirmEffectRelative(_role))
			{
                lgList.Add(_role);
			}
		}
		// The count is stored once every neighbour is gathered and before any effect is applied.
		mSkillNeighbourCount = lgList.Count;
		for(int i=0;i<lgList.Count;i++)
		{
			xdBaseRoleLogic _mbrl = lgList[i];
			if(_mbrl!=null)
			{
				goSkillEff( _mbrl );
				// Each affected role is turned onto the caster's footMan after taking the effect.
				_mbrl.chooseTarget(mRole.footMan);
			}
		}
	}
}
