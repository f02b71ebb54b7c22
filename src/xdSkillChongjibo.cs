/*
 * Knocks back every valid role near the caster's feet. startSkill plays wind-up effects.
 * skillShoot gathers roles within skillEffectRange[0] of the caster and applies spell1 effects to
 * each of them. Each role that is hit is pushed away from the caster. Owned passive skills at
 * certain qualities add damage, change a buff effect or apply spell2 effects.
 */
using UnityEngine;

public class xdSkillChongjibo : xdSkillBase
{
	public GameObject qishou1Fx;
	public GameObject qishou2Fx;
	public GameObject baofadian1Fx;
	public GameObject beiJiZhongFx1;
	/// <summary>
	/// Distance a hit role is pushed back. The push and the camera shake only happen while tanfei
	/// is true.
	/// </summary>
	public float jiZhongHouTuiJuli = 6f;
	public bool tanfei = true;
	public xdSkillChongjibo() : base()
	{
	}
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillChongjibo skillChognjibo = (xdSkillChongjibo)cpSkb;
		this.qishou1Fx = skillChognjibo.qishou1Fx;
		this.qishou2Fx = skillChognjibo.qishou2Fx;
		this.baofadian1Fx = skillChognjibo.baofadian1Fx;
		this.beiJiZhongFx1 = skillChognjibo.beiJiZhongFx1;
		this.jiZhongHouTuiJuli = skillChognjibo.jiZhongHouTuiJuli;
		this.tanfei = skillChognjibo.tanfei;
		this.setIsShootFaceTarget(false);
	}
	/// <summary>
	/// Hooks every direct-type spell1 effect to effectLeizhong, so its damage passes through that
	/// method before it lands.
	/// </summary>
	public override void initSkill()
	{
		for (int i = 0; i < this.spell1EffList.Count; i++)
		{
			xdSkillEffect effect = this.spell1EffList[i];
			if (effect.effTplIf.sf_Type == skillEffect_functionType.sft_direct)
			{
				effect.func = new xdSkillEffect.funcEffectByHurt(this.effectLeizhong);
			}
		}
	}
	/// <summary>
	/// Adds 5% to the damage when the caster owns xdSkillbdHuoyandashi above quality 2: 200 becomes
	/// 200 + 10 = 210. Otherwise the damage info comes back unchanged.
	/// </summary>
	public xdRolePropSpc.xdDamageInfo effectLeizhong(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di)
	{
		xdSkillBase moduleNameInAllSkill = this.mRole.getModuleNameInAllSkill("xdSkillbdHuoyandashi");
		if (moduleNameInAllSkill != null && moduleNameInAllSkill.skTpl.quality > 2)
		{
			di.damage += di.damage * 0.05f;
		}
		return di;
	}
	public override void startSkill()
	{
		if (this.qishou1Fx != null)
		{
			this.mRole.setHitFx(this.mRole, this.qishou1Fx.name, 0);
		}
		if (this.qishou2Fx != null)
		{
			this.mRole.setHitFx(this.mRole, this.qishou2Fx.name, 1);
		}
	}
	public override void skillShoot()
	{
		if (this.baofadian1Fx != null)
		{
			this.mRole.setHitFx(this.mRole, this.baofadian1Fx.name, 0);
		}
		// lgList is shared with the base class and is refilled on each shoot, so targets never
		// carry over from an earlier cast.
		this.lgList.Clear();
		for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
		{
			xdMapZoneSpc.zoneObjectTyp zoneObject = sceneZoneManager.inst.zoneRBObjList[i];
			xdBaseRoleLogic role = (xdBaseRoleLogic)zoneObject.ftLg;
			// Takes live, non-recycled, non-building roles inside the radius that
			// goSkillConfirmEffectRelative accepts.
			if (role && !role.isRoleDead() && !role.isRealBuild() && !role.mRecycleFlag && xdSkillBase.isInCycle(role, this.mRole.footMan.transform.position, this.skillEffectRange[0]) && this.goSkillConfirmEffectRelative(role))
			{
				this.lgList.Add(role);
			}
		}
		// The neighbour count is recorded before any effect is applied and covers every gathered
		// role, including ones whose effect then misses.
		this.mSkillNeighbourCount = this.lgList.Count;
		for (int j = 0; j < this.lgList.Count; j++)
		{
			xdBaseRoleLogic target = this.lgList[j];
			if (!(target == null))
			{
				xdSkillBase moduleNameInAllSkill = this.mRole.getModuleNameInAllSkill("xdSkillbdShangjiefashi");
				// Only a skill whose template class is xdSkillBingshuangzhanxing, paired with
				// xdSkillbdShangjiefashi above quality 2, gets its second spell1 effect set to add
				// buff time by 1. spell1EffList needs at least two entries in that case.
				if (moduleNameInAllSkill != null && this.skTpl.className == "xdSkillBingshuangzhanxing" && moduleNameInAllSkill.skTpl.quality > 2)
				{
					xdSkillEffect effect = this.spell1EffList[1];
					effect.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
					effect.addSubOpParam1 = 1f;
				}
				// Pushback and the spell2 bonus apply only to targets the effect actually hit.
				bool hit = this.goSkillEff(target, this.beiJiZhongFx1, null);
				if (hit)
				{
					if (this.tanfei)
					{
						this.roleByPushBack(null, target, this.mRole.transform.position, this.jiZhongHouTuiJuli);
					}
					xdSkillBase flameSkill = this.mRole.getModuleNameInAllSkill("xdSkillbdHuoyandashi");
					// Needs xdSkillbdHuoyandashi above quality 3, one step higher than the damage
					// bonus in effectLeizhong.
					if (flameSkill != null && flameSkill.skTpl.quality > 3)
					{
						this.goSkillEff2(target, null, null);
					}
				}
			}
		}
		// The camera shakes once per shoot while tanfei is set, even when no role was hit.
		if (this.tanfei)
		{
			sceneZoneManager.inst.shakeMainCamera();
		}
	}
	public override void cancelSkill()
	{
	}
}
