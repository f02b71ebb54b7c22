/*
 * Sends a ground spike from the caster toward the target, or straight ahead when there is no
 * target, over skillEffectRange[0]. Each cast keeps its own list of roles it has hit, found
 * through the projectile's userData. onAmmoHit knocks up each hostile role once, or only passes on
 * the projectile damage when the role is immune to skill debuffs. notifyRoleFlyUpOver applies the
 * spell effects when the knock-up ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class xdSkillDichuanci : xdSkillBase
{
	public GameObject shootAmmo;
	public GameObject baofaFx;
	public GameObject baofa2Fx;
	public GameObject beijizhongFx;
	public GameObject beijizhong2Fx;
	public GameObject beijizhong3Fx;
	public GameObject beijizhong4Fx;
	public bool isDadifengsui;
	/// <summary>
	/// Holds one hit list per cast that is still in flight. An index stays fixed until every list
	/// has been released.
	/// </summary>
	private List<List<xdBaseRoleLogic>> hitedListList = new List<List<xdBaseRoleLogic>>(0);
	public xdSkillDichuanci() : base()
	{
	}
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillDichuanci skillDichuanci = (xdSkillDichuanci)cpSkb;
		this.shootAmmo = skillDichuanci.shootAmmo;
		this.baofaFx = skillDichuanci.baofaFx;
		this.baofa2Fx = skillDichuanci.baofa2Fx;
		this.beijizhongFx = skillDichuanci.beijizhongFx;
		this.beijizhong2Fx = skillDichuanci.beijizhong2Fx;
		this.beijizhong3Fx = skillDichuanci.beijizhong3Fx;
		this.beijizhong4Fx = skillDichuanci.beijizhong4Fx;
		this.isDadifengsui = skillDichuanci.isDadifengsui;
	}
	public override void initSkill()
	{
	}
	public override void startSkill()
	{
	}
	public override void skillShoot()
	{
		if (this.baofaFx)
		{
			this.mRole.setShootFx(this.mRole, this.baofaFx.name, 0);
		}
		if (this.baofa2Fx)
		{
			this.mRole.setHitFxNoBind(this.mRole, this.baofa2Fx.name, 0);
		}
		List<xdBaseRoleLogic> hitedList = new List<xdBaseRoleLogic>(0);
		this.hitedListList.Add(hitedList);
		// The new list's index is stored in userData so the callback finds this cast's own hits.
		int userData = this.hitedListList.Count - 1;
		xdRolePropSpc.xdDamageInfo def = default(xdRolePropSpc.xdDamageInfo);
		def.damage = 0f;
		def.type = (def.type2 = default(xdRolePropSpc.xdDamageTyp));
		def.attackType = xdRolePropSpc.xdDamageAttackTyp.skill;
		Vector3 targetPos;
		Vector3 direction;
		// Toward a target the direction is flattened to the ground plane, so the spike runs
		// skillEffectRange[0] along the floor. Without a target, the caster's forward direction is
		// used.
		if (this.mSkillTargetLg)
		{
			direction = this.mSkillTargetLg.footMan.transform.position - this.mRole.footMan.transform.position;
			targetPos = direction;
			targetPos.y = 0f;
			targetPos = this.mRole.footMan.transform.position + targetPos.normalized * this.skillEffectRange[0];
		}
		else
		{
			direction = this.mRole.footMan.transform.forward;
			targetPos = this.mRole.footMan.transform.position + direction * this.skillEffectRange[0];
		}
		Vector3 position = this.mRole.footMan.transform.position;
		// Speed is skillEffectRange[2], raised to at least 1. Hits are checked within
		// skillEffectRange[1].
		xdAmmo ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(this.mRole, position, targetPos, this.shootAmmo.name, null, (this.skillEffectRange[2] < 1f) ? 1f : this.skillEffectRange[2], def, null);
		ammo.funcHandleCheckHit = new xdAmmo.notifyAmmoHitMeHandle2(this.onAmmoHit);
		ammo.checkHitRange = this.skillEffectRange[1];
		ammo.avgSpeed = true;
		ammo.userData = userData;
		// The projectile's model is set 0.5 above the caster's foot height.
		targetPos = ammo.geroy.transform.localPosition;
		targetPos.y = position.y + 0.5f;
		ammo.geroy.transform.localPosition = targetPos;
		ammo.setAvgApplyManHigh(true);
	}
	private bool onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHitMe)
	{
		// Allies and unrelated bodies are ignored before the hit list is read.
		if (hitWho)
		{
			xdRolePropSpc.enuXdCampState campState = hitWho.checkTargetRelative(this.mRole);
			if (campState == xdRolePropSpc.enuXdCampState.alliance || campState == xdRolePropSpc.enuXdCampState.notRelevantLiveBody)
			{
				return true;
			}
		}
		// A role already in this cast's list is skipped, so one spike hits each role at most once.
		List<xdBaseRoleLogic> hitedList = this.hitedListList[hitAmmo.userData];
		if (hitWho != null)
		{
			for (int i = 0; i < hitedList.Count; i++)
			{
				xdBaseRoleLogic hited = hitedList[i];
				if (hited == hitWho)
				{
					return true;
				}
			}
			if (hitWho.isRealBuild())
			{
				return true;
			}
			// Roles with no skill-debuff immunity are knocked up. The mode is 1 when isDadifengsui
			// is set and 0 otherwise. Immune roles only take the projectile damage.
			if (hitWho.nXzCtrlRoleSkillDebuffInvaild < 1)
			{
				if (this.isDadifengsui)
				{
					hitWho.setRoleFlyUp(new footManLogic.notifyRoleSpcl(this.notifyRoleFlyUpOver), whoHitMe.selfInZone, xdRolePropSpc.xdDamageInfo.def, 1);
				}
				else
				{
					hitWho.setRoleFlyUp(new footManLogic.notifyRoleSpcl(this.notifyRoleFlyUpOver), whoHitMe.selfInZone, xdRolePropSpc.xdDamageInfo.def, 0);
				}
				if (this.beijizhongFx)
				{
					this.mRole.setHitFx(hitWho, this.beijizhongFx.name, 1);
				}
				if (this.beijizhong2Fx)
				{
					this.mRole.setHitFx(hitWho, this.beijizhong2Fx.name, 0);
				}
			}
			else
			{
				hitWho.notifyHitMe(hitAmmo.damageInfo, whoHitMe, false, 1, null);
			}
			hitedList.Add(hitWho);
		}
		else
		{
			// When the spike ends its own list is emptied and released. The lists are only cleared once every
			// cast has ended, so indices stay valid while other spikes are still in flight.
			hitedList.Clear();
			this.hitedListList[hitAmmo.userData] = null;
			// Counts the lists still in use. Once none is left, the whole list is emptied so
			// indices restart from 0.
			int hitedCount = 0;
			for (int j = 0; j < this.hitedListList.Count; j++)
			{
				List<xdBaseRoleLogic> otherList = this.hitedListList[j];
				hitedCount += (otherList != null) ? 1 : 0;
			}
			if (hitedCount < 1)
			{
				this.hitedListList.Clear();
			}
		}
		return true;
	}
	/// <summary>
	/// Runs when a knock-up ends. It plays landing effects and applies spell1 effects to the role.
	/// </summary>
	public void notifyRoleFlyUpOver(xdMapZoneSpc.zoneObjectTyp hitTarget, xdMapZoneSpc.zoneObjectTyp whoHitMe, xdRolePropSpc.xdDamageInfo _di)
	{
		xdBaseRoleLogic target = hitTarget.ftLg as xdBaseRoleLogic;
		if (this.beijizhong3Fx)
		{
			this.mRole.setHitFx(target, this.beijizhong3Fx.name, 1);
		}
		if (this.beijizhong4Fx)
		{
			this.mRole.setHitFx(target, this.beijizhong4Fx.name, 0);
		}
		this.goSkillEff(target, null, null);
		xdSkillBase moduleNameInAllSkill = this.mRole.getModuleNameInAllSkill("xdSkillbdManniututeng");
		// A skill whose template class is xdSkillDadifengsui also applies spell2 effects when the
		// caster owns xdSkillbdManniututeng above quality 3.
		if (moduleNameInAllSkill != null && this.skTpl.className == "xdSkillDadifengsui" && moduleNameInAllSkill.skTpl.quality > 3)
		{
			this.goSkillEff2(target, null, null);
		}
	}
}
