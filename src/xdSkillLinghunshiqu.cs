/*
 * Collects souls from defeated enemies and turns them into bonus attack for the caster. initSkill
 * subscribes to role creation, and each new role other than the caster gets onRoleDead attached
 * once. An enemy's death launches a healing projectile from the corpse back to the caster; its
 * arrival raises the soul count and recomputes the attack bonus. getLinghunshu exposes the count
 * to other skills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class xdSkillLinghunshiqu : xdSkillBase
{
	public GameObject shootAmmoHealth;

	public GameObject beijizhongFx;

	private float linghunAddAttack;

	private int linghunShu;

	public float jiaxuejiansudu = 9f;

	public float jianFeiHuDu = 10f;

	public xdSkillLinghunshiqu()
	{
	}

	public int getLinghunshu()
	{
		return this.linghunShu;
	}

	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillLinghunshiqu src = (xdSkillLinghunshiqu)cpSkb;
		this.beijizhongFx = src.beijizhongFx;
		this.shootAmmoHealth = src.shootAmmoHealth;
		this.jiaxuejiansudu = src.jiaxuejiansudu;
		this.jianFeiHuDu = src.jianFeiHuDu;
	}

	public override void initSkill()
	{
		// Paired with the removal in onDestorySelf so the handler is unsubscribed when the skill
		// is destroyed.
		xdBattleSceneLeader.inst.funcByRoleCreateList.Add(new xdBattleSceneLeader.funcByRoleCreate(this.onNewRole));
	}

	public override void onDestorySelf()
	{
		xdBattleSceneLeader.inst.funcByRoleCreateList.Remove(new xdBattleSceneLeader.funcByRoleCreate(this.onNewRole));
	}

	public void onNewRole(xdBaseRoleLogic newRole)
	{
		if (newRole != this.mRole)
		{
			bool needAdd = true;
			for (int i = 0; i < newRole.nXzFuncByDeadList.Count; i++)
			{
				xdBaseRoleLogic.funcByDead handler = newRole.nXzFuncByDeadList[i];
				// Delegates compare equal by target and method, so this finds an earlier
				// registration of the same handler and prevents duplicates.
				if (handler == new xdBaseRoleLogic.funcByDead(this.onRoleDead))
				{
					needAdd = false;
					break;
				}
			}
			if (needAdd)
			{
				newRole.nXzFuncByDeadList.Add(new xdBaseRoleLogic.funcByDead(this.onRoleDead));
			}
		}
	}

	public void onRoleDead(xdBaseRoleLogic whoDead, bool liveOrDead)
	{
		if (!liveOrDead && !(this.mRole == null) && !(whoDead == null))
		{
			if (!whoDead.isRealBuild() && !whoDead.isASummoner)
			{
				// Only enemies that are not buildings or flagged isASummoner yield a soul, and
				// none do while initDead is set.
				if (this.mRole.checkTargetRelative(whoDead) == xdRolePropSpc.enuXdCampState.against && !xdBattleSceneLeader.inst.initDead)
				{
					xdAmmo ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(whoDead, this.mRole, this.shootAmmoHealth.name, null, this.jiaxuejiansudu, xdRolePropSpc.xdDamageInfo.def, new xdAmmo.notifyAmmoHitMeHandle(this.onAmmoHitHealth));
					ammo.arcFlyHeightSpeed = this.jianFeiHuDu;
					ammo.axisDirOpen = true;
					ammo.axisDirStartPos = whoDead.footMan.transform.position;
					// The projectile arcs with a random sideways angle between -80 and 80.
					ammo.axisDirAngle = UnityEngine.Random.Range(-80f, 80f);
				}
			}
		}
	}

	private void onAmmoHitHealth(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
	{
		int extraCap = 0;
		xdSkillBase passiveSkill = this.mRole.getModuleNameInAllSkill("xdSkillbdMowangjianglin");
		if (passiveSkill != null)
		{
			if (passiveSkill.skTpl.quality > 3)
			{
				extraCap = 2;
			}
			this.linghunShu += ((passiveSkill.skTpl.quality > 4) ? 2 : 1);
		}
		else
		{
			this.linghunShu++;
		}
		if ((float)this.linghunShu > base.skillEffectRange[3] + (float)extraCap)
		{
			this.linghunShu = (int)base.skillEffectRange[3];
		}
		float attack = this.mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack);
		// The previous bonus is subtracted before the new one is added, so the bonus is replaced
		// rather than stacked. With 5 + 1 × level 3 + 2 × quality 2 = 12 per soul, three souls
		// give 36.
		attack -= this.linghunAddAttack;
		this.linghunAddAttack = (base.skillEffectRange[0] + base.skillEffectRange[1] * (float)base.skTpl.lvl + base.skillEffectRange[2] * (float)base.skTpl.quality) * (float)this.linghunShu;
		attack += this.linghunAddAttack;
		this.mRole.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack, (double)attack);
		if (this.beijizhongFx)
		{
			this.mRole.setHitFx(this.mRole, this.beijizhongFx.name, 1);
		}
	}
}
