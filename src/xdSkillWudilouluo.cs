/*
 * Single-shot skill: startSkill plays a start effect on the owner, and skillShoot plays the
 * release effect and applies the skill effect, with beijizhongFx, to the target.
 */
using UnityEngine;
using xdRolePropSpc;

// 普通性技能

public class xdSkillWudilouluo : xdSkillBase
{
	public GameObject qishouFx=null;
	public GameObject baofadianFx=null;		// 技能释放效果
	public GameObject beijizhongFx=null;	// 这个是在爆击的hitempty上的
	
	public xdSkillWudilouluo()
	{
	}
	
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillWudilouluo skillWudilouluo=(xdSkillWudilouluo)cpSkb;
		qishouFx=skillWudilouluo.qishouFx;
		baofadianFx=skillWudilouluo.baofadianFx;								//!< 技能视效
		beijizhongFx=skillWudilouluo.beijizhongFx;								//!< 这个是在爆击的hitempty上的
	}
	
	public override void startSkill()	/**开始施展技能的这一瞬间效果    */
	{
		if(qishouFx)
		{
			mRole.setHitFx(mRole,qishouFx.name,0);
		}
	}
	
	public override void cancelSkill()
	{
	}
	
	public override void skillShoot()				// 效果实施了，该干嘛干嘛
	{
		// 短暂特效
		if(baofadianFx)
		{
			mRole.setShootFx(mRole,baofadianFx.name,0);
		}
		// The effect applies only to a live, unrecycled, non-building target in alliance with the
		// owner.
		if(!mSkillTargetLg || mSkillTargetLg.isRoleDead() || mSkillTargetLg.mRecycleFlag
			|| mSkillTargetLg.isRealBuild() || mRole.checkTargetRelative(mSkillTargetLg) != enuXdCampState.alliance)
		{
			return;
		}
		// 技效果发生
		bool b_flag=goSkillEff(mSkillTargetLg,beijizhongFx);
	}
}
