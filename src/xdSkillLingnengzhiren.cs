/*
 * A ranged attack whose hit splits into secondary shots. skillShoot fires the caster's ammo at the
 * target. onAmmoHit applies effects to that target, then sends a scatter projectile from it to
 * each other non-allied role inside a fan at the impact point. onAmmoHit_san applies effects to
 * the role a scatter shot reaches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class xdSkillLingnengzhiren : xdSkillBase
{
	public GameObject shootAmmo;

	public GameObject shootSanAmmo;

	public GameObject beijizhongFx;

	public GameObject beijizhongSanFx;

	public xdSkillLingnengzhiren()
	{
	}

	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillLingnengzhiren src = (xdSkillLingnengzhiren)cpSkb;
		this.shootAmmo = src.shootAmmo;
		this.shootSanAmmo = src.shootSanAmmo;
		this.beijizhongFx = src.beijizhongFx;
		this.beijizhongSanFx = src.beijizhongSanFx;
	}

	public override void initSkill()
	{
		base.setAutoClickOpen(true);
		for (int i = 0; i < base.spell1EffList.Count; i++)
		{
			xdSkillEffect effect = base.spell1EffList[i];
			effect.hurtSort = -12;
		}
	}

	public override void startSkill()
	{
	}

	public override void skillShoot()
	{
		xdRolePropSpc.xdDamageInfo invalid;
		invalid.damage = 0f;
		invalid.type2 = default(xdRolePropSpc.xdDamageTyp);
		invalid.type = default(xdRolePropSpc.xdDamageTyp);
		invalid.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;
		// The role's own AmmoName takes priority, and shootAmmo is used only when that name is
		// empty; the projectile carries zero damage.
		xdAmmoMgr.inst.giveMeAmmoHitEnemy(this.mRole, this.mSkillTargetLg, (!(this.mRole.AmmoName == string.Empty)) ? this.mRole.AmmoName : this.shootAmmo.name, null, this.mRole.ammoSpeed, invalid, new xdAmmo.notifyAmmoHitMeHandle(this.onAmmoHit));
	}

	private void onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
	{
		base.goSkillEff(this.mSkillTargetLg, this.beijizhongFx, null);
		xdRolePropSpc.xdDamageInfo invalid;
		invalid.damage = 0f;
		invalid.type2 = default(xdRolePropSpc.xdDamageTyp);
		invalid.type = default(xdRolePropSpc.xdDamageTyp);
		invalid.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;
		xdRolePropSpc.xdDamageInfo arg = invalid;
		List<xdMapZoneSpc.zoneObjectTyp> zoneRBObjList = sceneZoneManager.inst.zoneRBObjList;
		// The fan radius grows with quality, for example 3 + 4 × 0.5 = 5; the angle passed is half
		// of skillEffectRange[2].
		float range = base.skillEffectRange[0] + (float)base.skTpl.quality * base.skillEffectRange[1];
		Vector3 shootDir = hitAmmo.lastPos - this.mRole.footMan.transform.position;
		// Flattened to the horizontal plane so height differences do not tilt the fan.
		shootDir.y = 0f;
		shootDir.Normalize();
		xdMapZoneSpc.zoneObjectTyp zoneObj = null;
		for (int i = 0; i < zoneRBObjList.Count; i++)
		{
			zoneObj = zoneRBObjList[i];
			xdBaseRoleLogic role = (xdBaseRoleLogic)zoneObj.ftLg;
			xdRolePropSpc.enuXdCampState campState = this.mRole.checkTargetRelative(role);
			if (!(role == null) && !role.isRoleDead() && !role.isRealBuild() && !role.mRecycleFlag && campState != xdRolePropSpc.enuXdCampState.alliance)
			{
				if (!(zoneObj == this.mRole.selfInZone))
				{
					// The caster and the primary target are excluded, so neither receives a
					// scatter shot.
					if (!(zoneObj == this.mSkillTargetLg.selfInZone))
					{
						if (base.goSkillEffFan0(role, this.mSkillTargetLg, hitAmmo.lastPos, shootDir, range, base.skillEffectRange[2] * 0.5f))
						{
							xdAmmoMgr.inst.giveMeAmmoHitEnemy(this.mSkillTargetLg, role, this.shootSanAmmo.name, null, this.mRole.ammoSpeed, arg, new xdAmmo.notifyAmmoHitMeHandle(this.onAmmoHit_san));
						}
					}
				}
			}
		}
	}

	private void onAmmoHit_san(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
	{
		// A scatter shot whose target is gone applies nothing.
		if (!hitAmmo.targetLg)
		{
			return;
		}
		base.goSkillEff2(hitAmmo.targetLg, this.beijizhongSanFx, null);
	}
}
