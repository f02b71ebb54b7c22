/*
 * Fires a line of three timed blasts straight ahead of the caster, each landing further out and
 * dealing area damage. skillShoot plays the release effects, fixes the caster's forward direction
 * and position, and enables the extra per-frame update. skillShootExUpdate then spawns a blast
 * every paoJiangeTime seconds and turns the update off after the third. Direct-type effects pass
 * through effectBaozha for a passive-based bonus.
 */
using System.Collections.Generic;
using UnityEngine;

public class xdSkillHuimieyinyin : xdSkillBase
{
	private int tolPaoCount = 3;

	public float paoJiangeTime = 0.3f;

	public GameObject baofadian0Fx;

	public GameObject baofadian1Fx;

	public GameObject paoFx;

	public GameObject beijizhongFx0;

	private int curPaoCount;

	private float commonAge;

	private Vector3 dirPao = Vector3.one;

	private Vector3 startPosPao = Vector3.one;

	public xdSkillHuimieyinyin()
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
		xdSkillHuimieyinyin src = (xdSkillHuimieyinyin)cpSkb;
		this.baofadian0Fx = src.baofadian0Fx;
		this.baofadian1Fx = src.baofadian1Fx;
		this.beijizhongFx0 = src.beijizhongFx0;
		this.paoFx = src.paoFx;
		this.paoJiangeTime = src.paoJiangeTime;
		// Shooting does not turn the caster toward the target; the blasts follow the caster's own
		// forward direction.
		this.setIsShootFaceTarget(false);
	}

	public xdRolePropSpc.xdDamageInfo effectBaozha(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di)
	{
		xdSkillBase passiveSkill = this.mRole.getModuleNameInAllSkill("xdSkillbdMowangjianglin");
		if (passiveSkill != null)
		{
			// The bonus adds 10% above quality 2 and 5% at quality 2, so 100 damage becomes 110 or
			// 105; without the passive the damage is unchanged.
			if (passiveSkill.skTpl.quality > 2)
			{
				di.damage += di.damage * 0.1f;
			}
			else if (passiveSkill.skTpl.quality > 1)
			{
				di.damage += di.damage * 0.05f;
			}
		}
		return di;
	}

	public override void skillShoot()
	{
		if (this.baofadian0Fx != null)
		{
			this.mRole.setHitFx(this.mRole, this.baofadian0Fx.name, 0);
		}
		if (this.baofadian1Fx != null)
		{
			this.mRole.setShootFx(this.mRole, this.baofadian1Fx.name, 0);
		}
		this.curPaoCount = 0;
		this.commonAge = 0f;
		// Direction and origin are captured once, so moving or turning after release does not bend
		// the line of blasts.
		this.dirPao = this.mRole.footMan.transform.forward;
		this.startPosPao = this.mRole.footMan.transform.position;
		base.setIsSkillShootExUpdate(true);
	}

	public override void skillShootExUpdate()
	{
		this.commonAge += Time.deltaTime;
		if (this.commonAge >= this.paoJiangeTime)
		{
			this.commonAge = 0f;
			float step = base.skillEffectRange[1];
			float radius = base.skillEffectRange[0];
			// With a step of 2 in skillEffectRange[1], the blasts land 2, 4 and 6 units out;
			// skillEffectRange[0] is the radius of each blast.
			float distance = step * (float)(this.curPaoCount + 1);
			Vector3 tagPos = this.startPosPao + this.dirPao * distance;
			if (this.paoFx)
			{
				xdMapZoneSpc.xdFx.applyFx(this.paoFx.name, null, null, tagPos, Vector3.one, Quaternion.identity, true, 1);
			}
			sceneZoneManager.inst.shakeMainCamera();
			List<xdMapZoneSpc.zoneObjectTyp> zoneRBObjList = sceneZoneManager.inst.zoneRBObjList;
			this.lgList.Clear();
			for (int i = 0; i < zoneRBObjList.Count; i++)
			{
				xdMapZoneSpc.zoneObjectTyp zoneObj = zoneRBObjList[i];
				xdBaseRoleLogic role = (xdBaseRoleLogic)zoneObj.ftLg;
				if (!(role == null) && !role.isRoleDead() && !role.mRecycleFlag && !role.isRealBuild())
				{
					// The caster's own zone object is skipped, so the blasts never hit the caster.
					if (!(zoneObj == this.mRole.selfInZone))
					{
						if (xdSkillBase.isInCycle(role, tagPos, radius) && base.goSkillConfirmEffectRelative(role))
						{
							this.lgList.Add(role);
						}
					}
				}
			}
			this.mSkillNeighbourCount = this.lgList.Count;
			for (int j = 0; j < this.lgList.Count; j++)
			{
				xdBaseRoleLogic target = this.lgList[j];
				if (target != null)
				{
					base.goSkillEff(target, this.beijizhongFx0, null);
				}
			}
			// tolPaoCount is 3, so the extra update is switched off after the third blast.
			this.curPaoCount++;
			if (this.curPaoCount >= this.tolPaoCount)
			{
				base.setIsSkillShootExUpdate(false);
			}
		}
	}
}
