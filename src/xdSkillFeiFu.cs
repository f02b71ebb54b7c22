/*
 * Throws a single projectile per shot toward a point at a fixed distance, in the direction of the
 * target or straight ahead. Each projectile owns a list in hitedListList, found through its
 * userData index. onAmmoHit applies the skill effect to each non-building role at most once per
 * list. A null hitWho clears that list. Once the projectile reports no return leg, its slot is set
 * to null, and when every slot is null the outer list is emptied so indices restart from 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class xdSkillFeiFu : xdSkillBase
{
	public GameObject shootAmmo;

	public GameObject qishouFx0;

	public GameObject qishouFx1;

	public GameObject baofaFx0;

	public GameObject beiJiZhongFx0;

	public float jianFeiSuDu = 25f;

	private List<List<xdBaseRoleLogic>> hitedListList = new List<List<xdBaseRoleLogic>>(0);

	public xdSkillFeiFu()
	{
	}

	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillFeiFu xdSkillFeiFu = (xdSkillFeiFu)cpSkb;
		this.shootAmmo = xdSkillFeiFu.shootAmmo;
		this.qishouFx0 = xdSkillFeiFu.qishouFx0;
		this.qishouFx1 = xdSkillFeiFu.qishouFx1;
		this.baofaFx0 = xdSkillFeiFu.baofaFx0;
		this.beiJiZhongFx0 = xdSkillFeiFu.beiJiZhongFx0;
		this.jianFeiSuDu = xdSkillFeiFu.jianFeiSuDu;
	}

	public override void startSkill()
	{
		if (this.qishouFx0)
		{
			this.mRole.setHitFx(this.mRole, this.qishouFx0.name, 0);
		}
		if (this.qishouFx1)
		{
			this.mRole.setHitFx(this.mRole, this.qishouFx1.name, 1);
		}
	}

	public override void skillShoot()
	{
		if (this.baofaFx0)
		{
			this.mRole.setHitFx(this.mRole, this.baofaFx0.name, 0);
		}
		if (!this.shootAmmo)
		{
			return;
		}
		List<xdBaseRoleLogic> list = new List<xdBaseRoleLogic>(0);
		this.hitedListList.Add(list);
		int idx = this.hitedListList.Count - 1;
		// The projectile carries a zero-damage physical info. Its hits are applied through
		// goSkillEff in onAmmoHit instead.
		xdRolePropSpc.xdDamageInfo xdDamageInfo = default(xdRolePropSpc.xdDamageInfo);
		xdDamageInfo.damage = 0f;
		xdDamageInfo.type = default(xdRolePropSpc.xdDamageTyp);
		xdDamageInfo.type2 = default(xdRolePropSpc.xdDamageTyp);
		xdDamageInfo.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;
		// Flight distance = skillEffectRange[1] + skillEffectRange[2] * quality. For example, 8 +
		// 1 * 3 gives an end point 11 units away.
		float num2 = this.skillEffectRange[1] + this.skillEffectRange[2] * (float)this.skTpl.quality;
		Vector3 position;
		if (this.mSkillTargetLg)
		{
			position = this.mSkillTargetLg.footMan.transform.position - this.mRole.footMan.transform.position;
			position.y = 0f;
			position = this.mRole.footMan.transform.position + position.normalized * num2;
		}
		else
		{
			position = this.mRole.footMan.transform.position + this.mRole.footMan.transform.forward * num2;
		}
		// Launches from shoot point 0 when the role has one, otherwise from its feet.
		GameObject footManShootPoint = this.mRole.getFootManShootPoint(0);
		Vector3 wrdPos;
		if (footManShootPoint != null)
		{
			wrdPos = footManShootPoint.transform.position;
		}
		else
		{
			wrdPos = this.mRole.footMan.transform.position;
		}
		xdAmmo xdAmmo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(this.mRole, wrdPos, position, this.shootAmmo.name, null, this.jianFeiSuDu, xdDamageInfo, null);
		xdAmmo.funcHandleCheckHit = new xdAmmo.notifyAmmoHitMeHandle2(this.onAmmoHit);
		xdAmmo.checkHitRange = this.skillEffectRange[0];
		// The index stays valid because slots are set to null rather than removed, and the list is
		// only cleared once no slot is in use.
		xdAmmo.userData = idx;
		xdAmmo.activeReturnAmmo(false);
		xdAmmo.lastPos = position;
		xdAmmo.avgSpeed = true;
		xdAmmo.setAvgApplyManHigh(true);
	}

	private bool onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHitMe)
	{
		List<xdBaseRoleLogic> list = this.hitedListList[hitAmmo.userData];
		if (hitWho != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				xdBaseRoleLogic xdBaseRoleLogic = list[i];
				if (xdBaseRoleLogic == hitWho)
				{
					// A role already in this projectile's list is ignored, so it takes the effect
					// only once until the list is cleared.
					return true;
				}
			}
			if (hitWho.isRealBuild())
			{
				return true;
			}
			base.goSkillEff(hitWho, this.beiJiZhongFx0, null);
			list.Add(hitWho);
		}
		else
		{
			// Clearing lets roles hit on the way out be hit again while a return leg still exists,
			// in which case the slot is kept.
			list.Clear();
			if (hitAmmo.isExistReturnAmmo())
			{
				return true;
			}
			this.hitedListList[hitAmmo.userData] = null;
			int num = 0;
			for (int j = 0; j < this.hitedListList.Count; j++)
			{
				List<xdBaseRoleLogic> list2 = this.hitedListList[j];
				num += (list2 != null) ? 1 : 0;
			}
			if (num < 1)
			{
				this.hitedListList.Clear();
			}
		}
		return true;
	}
}
