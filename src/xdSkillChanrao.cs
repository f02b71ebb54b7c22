/*
 * Plays caster effects when the skill starts, then on shoot plays a shoot effect and applies the
 * first spell effect list, with the HIT_A effect, to the current target.
 */
using UnityEngine;

public class xdSkillChanrao : xdSkillBase
{
	public GameObject commonFx;
	public GameObject FX_BF_A;
	public GameObject FX_BF_M;
	public GameObject HIT_A;
	public xdSkillChanrao() : base()
	{
	}
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillChanrao skillChanrao = (xdSkillChanrao)cpSkb;
		this.commonFx = skillChanrao.commonFx;
		this.FX_BF_A = skillChanrao.FX_BF_A;
		this.FX_BF_M = skillChanrao.FX_BF_M;
		this.HIT_A = skillChanrao.HIT_A;
	}
	public override void startSkill()
	{
		if (this.commonFx != null)
		{
			this.mRole.setHitFx(this.mRole, this.commonFx.name, 1);
		}
		if (this.FX_BF_A != null)
		{
			this.mRole.setHitFx(this.mRole, this.FX_BF_A.name, 1);
		}
	}
	public override void skillShoot()
	{
		if (this.FX_BF_M != null)
		{
			this.mRole.setShootFx(this.mRole, this.FX_BF_M.name, 0);
		}
		// With no target, or a target that is dead, a real build or flagged for recycling, only
		// the shoot effect plays and no skill effect is applied.
		if (this.mSkillTargetLg == null || this.mSkillTargetLg.isRoleDead() || this.mSkillTargetLg.isRealBuild() || this.mSkillTargetLg.mRecycleFlag)
		{
			return;
		}
		xdSkillBase moduleNameInAllSkill = this.mRole.getModuleNameInAllSkill("xdSkillbdZiranzhangwo");
		// When the caster also owns xdSkillbdZiranzhangwo above quality 2, the first entry of
		// spell1EffList is set to dot-damage mode with parameter 0.1 before it is applied, so that
		// list must hold at least one entry.
		if (moduleNameInAllSkill != null && moduleNameInAllSkill.skTpl.quality > 2)
		{
			xdSkillEffect effect = this.spell1EffList[0];
			effect.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDotDamage;
			effect.addSubOpParam1 = 0.1f;
		}
		this.goSkillEff(this.mSkillTargetLg, this.HIT_A, null);
	}
	public override void cancelSkill()
	{
	}
	public override bool skillShootUpdate()
	{
		return false;
	}
}
