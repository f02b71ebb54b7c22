/*
 * Periodic skill. startSkill reads the interval from skillEffectRange[0] and, from
 * skillEffectRange[1], whether the target or the owner is affected. skillShootUpdate then applies
 * the effect once per interval.
 */
using UnityEngine;
using xdRolePropSpc;

// 持续性技能，技能效果是随时的，并非是有明显的冷却的

public class xdSkillSustained : xdSkillBase
{
	public GameObject qishouFx=null;
	public GameObject baofadianFx=null;
	public bool UseToTarget = false;
	float usejiangeTime=0f;
	public float	jiangeTime=1f;
	public bool b_IniOpen = true;
	
	public xdSkillSustained()
	{
	}
	
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillSustained skillSustained=(xdSkillSustained)cpSkb;
		qishouFx=skillSustained.qishouFx;
		baofadianFx=skillSustained.baofadianFx;
		b_IniOpen=skillSustained.b_IniOpen;
	}
	
	public override void startSkill()
	{
		if(qishouFx)
		{
			mRole.setHitFx(mRole,qishouFx.name,0);
		}
		jiangeTime=skillEffectRange[0];//效果间隔时间
		usejiangeTime = 0f;
		// Preloading the timer with the full interval makes the first update fire at once.
		if(b_IniOpen)
		{
			usejiangeTime=jiangeTime;
		}
		UseToTarget = skillEffectRange[1]==1f ? true : false;
	}
	
	public override void cancelSkill()
	{
	}
	
	public override void skillShoot()
	{			
	}
	
	public override bool skillShootUpdate()
	{
		if(mSkillTargetLg && mSkillTargetLg.isRealBuild())
		{
			return false;
		}
		
		if(usejiangeTime<jiangeTime)
		{
			usejiangeTime+=Time.deltaTime;
		}
		else
		{
			// The timer restarts from 0, so time beyond the interval is dropped.
			usejiangeTime=0f;
			
			// 技效果发生
			bool b_succ=false;
			xdSkillEffect uaeff;
			xdBaseRoleLogic tgtLgToBedmged=mSkillTargetLg;
			if(!UseToTarget)
			{
				tgtLgToBedmged = mRole;
			}
			if(tgtLgToBedmged==null)
			{
				return false;
			}
			b_succ = goSkillEff(tgtLgToBedmged);
			if(b_succ && baofadianFx)
			{
				mRole.setShootFx(tgtLgToBedmged,baofadianFx.name,0);
			}
		}
		return false;
	}
}
