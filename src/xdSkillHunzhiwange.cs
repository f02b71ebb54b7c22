/*
 * Releases expanding shockwaves centred on the caster that hit each role at most once and deal
 * less damage toward the edge. skillShoot records a new blast, taking its radius, expansion time
 * and edge damage ratio from skillEffectRange, and enables the extra update. skillShootExUpdate
 * grows each live blast's radius every frame, applies effects to newly reached roles and drops
 * finished blasts. Blasts from repeated casts coexist in hunbaozhaList, and the extra update stops
 * once the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class xdSkillHunzhiwange : xdSkillBase
{
	public GameObject qishou0Fx;

	public GameObject baofadian0Fx;

	public GameObject baofadian1Fx;

	public GameObject baofadian2Fx;

	public GameObject beijizhongFx0;

	/// <summary>
	/// Index of the blast being processed in skillShootExUpdate; effectBaozha reads it to pick that
	/// blast's centre and falloff.
	/// </summary>
	private int curHunbaozhaIdx;

	private List<xdSkillHunzhiwange.hunbaozha> hunbaozhaList = new List<xdSkillHunzhiwange.hunbaozha>(0);

	public xdSkillHunzhiwange()
	{
	}

	public override void initSkill()
	{
		for (int i = 0; i < base.spell1EffList.Count; i++)
		{
			xdSkillEffect effect = base.spell1EffList[i];
			if (effect.effTplIf.sf_Type == skillEffect_functionType.sft_direct)
			{
				effect.func = new xdSkillEffect.funcEffectByHurt(this.effectBaozha);
			}
		}
	}

	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillHunzhiwange src = (xdSkillHunzhiwange)cpSkb;
		this.baofadian0Fx = src.baofadian0Fx;
		this.baofadian1Fx = src.baofadian1Fx;
		this.baofadian2Fx = src.baofadian2Fx;
		this.beijizhongFx0 = src.beijizhongFx0;
		this.qishou0Fx = src.qishou0Fx;
	}

	public xdRolePropSpc.xdDamageInfo effectBaozha(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di)
	{
		xdSkillHunzhiwange.hunbaozha blast = this.hunbaozhaList[this.curHunbaozhaIdx];
		// Damage falls off linearly with distance. For radius 10 and ratio 0.4, a role 5 units
		// away gives t = 0.5, so 100 damage becomes 70; at or beyond the radius it becomes 40.
		float t = Mathf.Min((blast.baozhazhongxinPos - hitWho.footMan.transform.position).magnitude / blast.kuosanbanjin, 1f);
		di.damage = Mathf.Lerp(di.damage, di.damage * blast.baoliubaifenbi, t);
		return di;
	}

	public override void startSkill()
	{
		if (this.qishou0Fx != null)
		{
			this.mRole.setHitFxNoBind(this.mRole, this.qishou0Fx.name, 0);
		}
	}

	public override void skillShoot()
	{
		if (this.baofadian0Fx != null)
		{
			this.mRole.setHitFxNoBind(this.mRole, this.baofadian0Fx.name, 0);
		}
		if (this.baofadian1Fx != null)
		{
			this.mRole.setShootFx(this.mRole, this.baofadian1Fx.name, 0);
		}
		if (this.baofadian2Fx != null)
		{
			this.mRole.setShootFxNoBind(this.mRole, this.baofadian2Fx.name, 0);
		}
		xdSkillHunzhiwange.hunbaozha blast = new xdSkillHunzhiwange.hunbaozha();
		this.hunbaozhaList.Add(blast);
		// skillEffectRange holds the final radius at index 0, the time to reach it at index 1, and
		// the fraction of damage kept at the edge at index 2.
		blast.kuosanbanjin = base.skillEffectRange[0];
		blast.kuosanshijian = base.skillEffectRange[1];
		blast.baoliubaifenbi = base.skillEffectRange[2];
		// The centre is fixed at release, so later movement of the caster does not move the wave.
		blast.baozhazhongxinPos = this.mRole.footMan.transform.position;
		blast.dangqianshijian = 0f;
		base.setIsSkillShootExUpdate(true);
	}

	public override void skillShootExUpdate()
	{
		xdSkillLinghunshiqu soulSkill = (xdSkillLinghunshiqu)this.mRole.getModuleNameInAllSkill("xdSkillLinghunshiqu");
		xdSkillHunzhiwange.hunbaozha blast = null;
		this.curHunbaozhaIdx = 0;
		int i;
		for (i = 0; i < this.hunbaozhaList.Count; i++)
		{
			blast = this.hunbaozhaList[i];
			blast.dangqianshijian += Time.deltaTime;
			// The radius grows linearly. With radius 10 and time 2 s, the wave reaches 2.5 units
			// after 0.5 s and stays at 10 once the time is up.
			float progress = blast.dangqianshijian / blast.kuosanshijian;
			progress = ((progress <= 1f) ? progress : 1f);
			float kuosanduan = Mathf.Lerp(0f, blast.kuosanbanjin, progress);
			List<xdMapZoneSpc.zoneObjectTyp> zoneRBObjList = sceneZoneManager.inst.zoneRBObjList;
			this.lgList.Clear();
			for (int j = 0; j < zoneRBObjList.Count; j++)
			{
				xdMapZoneSpc.zoneObjectTyp zoneObj = zoneRBObjList[j];
				xdBaseRoleLogic role = (xdBaseRoleLogic)zoneObj.ftLg;
				if (!(role == null) && !role.isRoleDead() && !role.mRecycleFlag && !role.isRealBuild())
				{
					if (!(zoneObj == this.mRole.selfInZone))
					{
						if (xdSkillBase.isInCycle(role, blast.baozhazhongxinPos, kuosanduan) && base.goSkillConfirmEffectRelative(role))
						{
							this.lgList.Add(role);
						}
					}
				}
			}
			this.mSkillNeighbourCount = this.lgList.Count;
			for (int k = 0; k < this.lgList.Count; k++)
			{
				xdBaseRoleLogic target = this.lgList[k];
				if (target != null)
				{
					// hitRoleList lets roles this blast already struck be skipped while the wave
					// keeps growing.
					bool alreadyHit = false;
					for (int l = 0; l < blast.hitRoleList.Count; l++)
					{
						if (target == blast.hitRoleList[l])
						{
							alreadyHit = true;
							break;
						}
					}
					if (!alreadyHit)
					{
						// When the caster also has the soul skill, the first effect gains extra
						// damage of 15% of magic attack per collected soul; for example, 4 souls
						// and 200 magic attack add 120.
						if (soulSkill != null)
						{
							xdSkillEffect effect = this.spell1EffList[0];
							effect.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDamage;
							effect.addSubOpParam1 = soulSkill.getLinghunshu() * this.mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack) * 0.15f;
						}
						bool hit = base.goSkillEff(target, this.beijizhongFx0, null);
						if (hit)
						{
							blast.hitRoleList.Add(target);
						}
						else
						{
							// A role that was not hit is still marked as hit when the effects'
							// byFalseSort values sum above zero; the sum only counts while the
							// role is alive and not recycled.
							int falseSortSum = 0;
							for (int m = 0; m < this.spell1EffList.Count; m++)
							{
								xdSkillEffect spellEffect = this.spell1EffList[m];
								if (target.isRoleDead() || target.mRecycleFlag)
								{
									break;
								}
								falseSortSum += spellEffect.byFalseSort;
							}
							if (falseSortSum > 0)
							{
								blast.hitRoleList.Add(target);
							}
						}
					}
				}
			}
			this.curHunbaozhaIdx++;
		}
		// Removal runs as a separate pass that advances the index only when nothing is removed, so
		// no blast is skipped.
		i = 0;
		while (i < this.hunbaozhaList.Count)
		{
			blast = this.hunbaozhaList[i];
			if (blast.dangqianshijian >= blast.kuosanshijian)
			{
				this.hunbaozhaList.Remove(blast);
			}
			else
			{
				i++;
			}
		}
		if (this.hunbaozhaList.Count < 1)
		{
			base.setIsSkillShootExUpdate(false);
		}
	}

	public override bool skillShootUpdate()
	{
		return false;
	}

	private class hunbaozha
	{
		public Vector3 baozhazhongxinPos = Vector3.one;

		public float kuosanbanjin;

		public float kuosanshijian;

		public float baoliubaifenbi;

		public float dangqianshijian;

		public List<xdBaseRoleLogic> hitRoleList = new List<xdBaseRoleLogic>(0);

		public hunbaozha()
		{
		}
	}
}
