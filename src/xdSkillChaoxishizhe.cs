/*
 * Runs a targeted strike that also hits roles in a fan-shaped area pointing from the caster toward
 * the target. initSkill enables auto-click and sets the hurtSort of the first-spell effects.
 * startSkill plays wind-up effects on the caster. skillShoot hits the chosen target first, then
 * rebuilds the shared lgList with every other eligible role the fan test accepts and hits each of
 * them. When the role has a "xdSkillbdShangjiangfengfan" module of quality above 4, every role hit
 * this way also receives goSkillEff2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class xdSkillChaoxishizhe : xdSkillBase
{
	public GameObject qishouFx;

	public GameObject qishou2Fx;

	public GameObject baofadianFx;

	public GameObject baofadian2Fx;

	public GameObject baofadian3Fx;

	public GameObject beijizhongFx;

	public GameObject beijizhongFx2;

	public xdSkillChaoxishizhe()
	{
	}

	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillChaoxishizhe xdSkillChaoxishizhe = (xdSkillChaoxishizhe)cpSkb;
		this.qishouFx = xdSkillChaoxishizhe.qishouFx;
		this.qishou2Fx = xdSkillChaoxishizhe.qishou2Fx;
		this.baofadianFx = xdSkillChaoxishizhe.baofadianFx;
		this.baofadian2Fx = xdSkillChaoxishizhe.baofadian2Fx;
		this.baofadian3Fx = xdSkillChaoxishizhe.baofadian3Fx;
		this.beijizhongFx = xdSkillChaoxishizhe.beijizhongFx;
		this.beijizhongFx2 = xdSkillChaoxishizhe.beijizhongFx2;
	}

	public override void initSkill()
	{
		base.setAutoClickOpen(true);
		for (int i = 0; i < this.spell1EffList.Count; i++)
		{
			xdSkillEffect xdSkillEffect = this.spell1EffList[i];
			// Every first-spell effect gets the same hurtSort of -12 before any shot is fired.
			xdSkillEffect.hurtSort = -12;
		}
	}

	public override void startSkill()
	{
		if (this.qishouFx)
		{
			this.mRole.setHitFx(this.mRole, this.qishouFx.name, 1);
		}
		if (this.qishou2Fx)
		{
			this.mRole.setShootFx(this.mRole, this.qishou2Fx.name, 0);
		}
	}

	public override void skillShoot()
	{
		// If the target is missing, dead, being recycled or a building, the shot ends with no
		// effects at all. This guarantees that the direction computed below always starts from a
		// valid target position.
		if (!this.mSkillTargetLg || this.mSkillTargetLg.isRoleDead() || this.mSkillTargetLg.mRecycleFlag || this.mSkillTargetLg.isRealBuild())
		{
			return;
		}
		if (this.baofadianFx)
		{
			this.mRole.setHitFxNoBind(this.mRole, this.baofadianFx.name, 0);
		}
		if (this.baofadian3Fx)
		{
			this.mRole.setHitFx(this.mRole, this.baofadian3Fx.name, 0);
		}
		if (this.baofadian2Fx)
		{
			this.mRole.setShootFx(this.mRole, this.baofadian2Fx.name, 0);
		}
		// The module is looked up once per shot, so the primary target and all the fan targets
		// pass the same quality check.
		xdSkillBase moduleNameInAllSkill = this.mRole.getModuleNameInAllSkill("xdSkillbdShangjiangfengfan");
		// The target's hit effect and the extra goSkillEff2 run only when goSkillEff reports true.
		// The fan search below runs whether or not it does.
		bool flag = base.goSkillEff(this.mSkillTargetLg, this.beijizhongFx, null);
		if (flag)
		{
			if (this.beijizhongFx)
			{
				this.mRole.setHitFx(this.mSkillTargetLg, this.beijizhongFx.name, 0);
			}
			if (moduleNameInAllSkill != null && moduleNameInAllSkill.skTpl.quality > 4)
			{
				base.goSkillEff2(this.mSkillTargetLg, null, null);
			}
		}
		// The direction is flattened onto the ground plane before normalizing. If caster and
		// target stand at the same XZ point, it normalizes to a zero vector.
		Vector3 vector = this.mSkillTargetLg.footMan.transform.position - this.mRole.footMan.transform.position;
		vector.y = 0f;
		vector.Normalize();
		// skillEffectRange[0] and half of skillEffectRange[1] go to goSkillEffFan0. For example,
		// ranges {6, 90} pass 6 and 45.
		float num = this.skillEffectRange[1] * 0.5f;
		float num2 = this.skillEffectRange[0];
		List<xdMapZoneSpc.zoneObjectTyp> zoneRBObjList = sceneZoneManager.inst.zoneRBObjList;
		this.lgList.Clear();
		for (int i = 0; i < zoneRBObjList.Count; i++)
		{
			xdMapZoneSpc.zoneObjectTyp zoneObjectTyp = zoneRBObjList[i];
			xdBaseRoleLogic xdBaseRoleLogic = (xdBaseRoleLogic)zoneObjectTyp.ftLg;
			xdRolePropSpc.enuXdCampState campState = this.mRole.checkTargetRelative(xdBaseRoleLogic);
			// Allies are skipped, as are the caster and the primary target, so the target already
			// hit above is not hit a second time.
			if (!xdBaseRoleLogic || xdBaseRoleLogic.isRoleDead() || xdBaseRoleLogic.isRealBuild() || xdBaseRoleLogic.mRecycleFlag || campState == xdRolePropSpc.enuXdCampState.alliance || zoneObjectTyp == this.mRole.selfInZone || zoneObjectTyp == this.mSkillTargetLg.selfInZone)
			{
				continue;
			}
			if (base.goSkillEffFan0(xdBaseRoleLogic, this.mRole, xdBaseRoleLogic.footMan.transform.position, vector, num2, num) && base.goSkillConfirmEffectRelative(xdBaseRoleLogic) && base.goSkillConfirmEffectRelative2(xdBaseRoleLogic))
			{
				this.lgList.Add(xdBaseRoleLogic);
			}
		}
		// mSkillNeighbourCount records how many extra roles the fan found on this shot, not
		// counting the primary target.
		this.mSkillNeighbourCount = this.lgList.Count;
		for (int j = 0; j < this.lgList.Count; j++)
		{
			xdBaseRoleLogic xdBaseRoleLogic2 = this.lgList[j];
			if (xdBaseRoleLogic2 != null)
			{
				base.goSkillEff(xdBaseRoleLogic2, this.beijizhongFx, null);
				if (moduleNameInAllSkill != null && moduleNameInAllSkill.skTpl.quality > 4)
				{
					base.goSkillEff2(xdBaseRoleLogic2, null, null);
				}
			}
		}
	}
}
