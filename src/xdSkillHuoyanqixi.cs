/*
 * Hits a cone in front of the caster. The cone points toward the live target, or along the
 * caster's forward if there is none. Its radius is skillEffectRange[0] and its full angle is
 * skillEffectRange[1]. When effDianran is set, initSkill swaps the function of each direct-type
 * effect in spell1EffList for effectHuoyanqixi. That function raises damage on roles carrying buff
 * template ID 63. If the caster owns xdSkillbdLongzuxuetong above quality 2, the first effect also
 * gains a damage add scaled from magic attack.
 */
using UnityEngine;
using xdRolePropSpc;
public class xdSkillHuoyanqixi : xdSkillBase
{
    public GameObject	baofadian1Fx;
	public GameObject	beiJiZhongFx1;
    public bool			effDianran;
	
	public xdSkillHuoyanqixi()
	{
	}
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillHuoyanqixi	tplSkill = (xdSkillHuoyanqixi)cpSkb;
		baofadian1Fx = tplSkill.baofadian1Fx;
		beiJiZhongFx1 = tplSkill.beiJiZhongFx1;
		effDianran = tplSkill.effDianran;
		setIsShootFaceTarget(true);
    }
    public override void initSkill()
    {
        if (effDianran)
        {
            foreach (xdSkillEffect ef in spell1EffList)
            {
                if (ef.effTplIf.sf_Type == skillEffect_functionType.sft_direct)
                {
                    ef.func = effectHuoyanqixi;
                }
            }
        }
    }
	
	public override void startSkill()
	{

	}
	public override void skillShoot()
	{
		if(baofadian1Fx) mRole.setHitFx(mRole, baofadian1Fx.name);
		
		// The cone is tested against half its angle on each side. For example, a value of 90 keeps
		// roles less than 45 degrees off the aim direction.
		float		halfEffectAngle = skillEffectRange[1] * 0.5f;
		float		effectRange = skillEffectRange[0];
		Vector3		tarDir;
		if(mSkillTargetLg && !mSkillTargetLg.isRoleDead() && !mSkillTargetLg.mRecycleFlag && !mSkillTargetLg.isRealBuild())
			tarDir = mSkillTargetLg.footMan.transform.position - mRole.footMan.transform.position;
		else
			tarDir = mRole.footMan.transform.forward;
        // Flattening the aim direction keeps height differences from widening the angle.
        tarDir.y = 0;
		
		lgList.Clear();
		for(int i=0;i<sceneZoneManager.inst.zoneRBObjList.Count;i++)
		{
			xdMapZoneSpc.zoneObjectTyp roleItem = sceneZoneManager.inst.zoneRBObjList[i];
			xdBaseRoleLogic _role = (xdBaseRoleLogic)roleItem.ftLg;
			if((null==_role) || _role.isRoleDead() || _role.isRealBuild() || _role.mRecycleFlag) continue;//死亡或不存在的角色
			Vector3 viewDir = ( _role.transform.position - mRole.transform.position);
			float angleOk = Vector3.Angle(tarDir, viewDir.normalized);
			//! 是否需要和目标比较确定位置
			if(angleOk < halfEffectAngle)
			if(mRole.isViewWithTargetGrid(_role.selfInZone, mRole.selfInZone, effectRange) && goSkillConfirmEffectRelative(_role))
			{
				lgList.Add(_role);
			}
		}
        mSkillNeighbourCount = lgList.Count;
		for(int i=0;i<lgList.Count;i++)
		{
			xdBaseRoleLogic _mbrl = lgList[i];
			if(_mbrl!=null)
			{
                /// 增益效果
                xdSkillBase skb = mRole.getModuleNameInAllSkill("xdSkillbdLongzuxuetong");
                if (skb != null && skb.skTpl.quality > 2)
                {
                    // This rewrites the first effect of spell1EffList itself, so the change stays
                    // on that effect after this cast. The same values are written again for each
                    // target. For example, a level value of 100 with base magic attack 400 gives
                    // 50.
                    xdSkillEffect skef = spell1EffList[0];
                    skef.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDamage;
                    skef.addSubOpParam1 = (skef.effTplIf.lvlEffectValue + mRole.propIO.getBaseProp(enuXdRoleProp.rpMagicAttack)) * 0.1f;
                }
                goSkillEff(_mbrl, beiJiZhongFx1);
			}
		}
	}
	public override void cancelSkill()
	{

	}

    /// <summary>
    /// Scans the hit role's buffs and uses only the first one with ID 63 that has at least two
    /// control parameters. Damage grows by p0 + p1 * qua of itself. For example, damage 200, p0
    /// 0.2, p1 0.05 and qua 2 give 200 + 200 * 0.3 = 260.
    /// </summary>
    public xdDamageInfo effectHuoyanqixi(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdDamageInfo di)
    {
        foreach (xdBaseRoleBuffer bf in hitWho.mBufferList)
        {
            //负面状态
            if (bf.buffTplBd.ID == 63&& bf.buffTplBd.list_control_param.Count>1)
            {
                di.damage += di.damage*(bf.buffTplBd.list_control_param[0]+ bf.buffTplBd.list_control_param[1] * bf.buffTplBd.qua);
                break;
            }
        }
        return di;
    }
}
