/*
 * Drops a projectile onto the target's feet, or onto the caster's feet when there is no target.
 * When the projectile's flight ends, onAmmoHit damages valid roles around the landing point,
 * places the first area buff and may summon a role whose base stats are derived from the caster's.
 * finalPos is written on shoot and read in the callback, so the landing point is the target's
 * position at cast time.
 */
using System.Collections.Generic;
using UnityEngine;

public class xdSkillDiYuHuo : xdSkillBase
{
	public GameObject shootAmmo;
	public GameObject qishou1Fx;
	public GameObject qishou2Fx;
	public GameObject qishou3Fx;
	public GameObject baofa1Fx;
	public GameObject baofa2Fx;
	public GameObject hitFx;
	public GameObject zazhongdimianFx;
	public GameObject zhaohuanchuxianFx;
	public float jianFeiSuDu = 8f;
	private Vector3 finalPos;
	public xdSkillDiYuHuo() : base()
	{
	}
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillDiYuHuo skillDiYuHuo = (xdSkillDiYuHuo)cpSkb;
		this.qishou1Fx = skillDiYuHuo.qishou1Fx;
		this.qishou2Fx = skillDiYuHuo.qishou2Fx;
		this.qishou3Fx = skillDiYuHuo.qishou3Fx;
		this.baofa1Fx = skillDiYuHuo.baofa1Fx;
		this.baofa2Fx = skillDiYuHuo.baofa2Fx;
		this.hitFx = skillDiYuHuo.hitFx;
		this.zazhongdimianFx = skillDiYuHuo.zazhongdimianFx;
		this.zhaohuanchuxianFx = skillDiYuHuo.zhaohuanchuxianFx;
		this.shootAmmo = skillDiYuHuo.shootAmmo;
		this.jianFeiSuDu = skillDiYuHuo.jianFeiSuDu;
	}
	/// <summary>
	/// Spell2 effects carry the skill quality as their summon level.
	/// </summary>
	public override void initSkill()
	{
		for (int i = 0; i < this.spell2EffList.Count; i++)
		{
			xdSkillEffect effect = this.spell2EffList[i];
			effect.mObtainSummLevel = this.skTpl.quality;
		}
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
		if (this.qishou3Fx != null)
		{
			this.mRole.setShootFx(this.mRole, this.qishou3Fx.name, 0);
		}
	}
	public override void skillShoot()
	{
		if (this.baofa1Fx != null)
		{
			this.mRole.setHitFx(this.mRole, this.baofa1Fx.name, 0);
		}
		if (this.shootAmmo != null)
		{
			// The target falls back to the caster, and that fallback stays stored in
			// mSkillTargetLg.
			if (!this.mSkillTargetLg)
			{
				this.mSkillTargetLg = this.mRole;
			}
			this.finalPos = this.mSkillTargetLg.footMan.transform.position;
			// The up vector is tilted 40° about Z, then turned 40° about Y. The projectile starts
			// 18 units along that direction from the landing point and falls in at an angle.
			Quaternion rotation = Quaternion.AngleAxis(-40f, Vector3.forward);
			Vector3 up = Vector3.up;
			up = rotation * up;
			rotation = Quaternion.AngleAxis(-40f, Vector3.up);
			up = rotation * up;
			Vector3 srcPos = this.finalPos + up.normalized * 18f;
			xdRolePropSpc.xdDamageInfo def = default(xdRolePropSpc.xdDamageInfo);
			def.damage = 0f;
			def.type = (def.type2 = default(xdRolePropSpc.xdDamageTyp));
			def.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;
			// The projectile carries a zero physical damage value. Its real effects are applied in
			// onAmmoHit.
			xdAmmo ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(this.mRole, srcPos, this.finalPos, this.shootAmmo.name, null, this.jianFeiSuDu, def, null);
			ammo.funcHandleCheckHit = new xdAmmo.notifyAmmoHitMeHandle2(this.onAmmoHit);
			ammo.checkHitRange = 0f;
		}
	}
	private bool onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHitMe)
	{
		// Calls that name a role do nothing and return true. Only the call with no role runs the
		// impact at finalPos.
		if (hitWho == null)
		{
			if (this.zazhongdimianFx)
			{
				xdMapZoneSpc.xdFx.applyFx(this.zazhongdimianFx.name, null, null, this.finalPos, Vector3.one, Quaternion.identity, true, 1);
			}
			List<xdMapZoneSpc.zoneObjectTyp> zoneRBObjList = sceneZoneManager.inst.zoneRBObjList;
			float range = this.skillEffectRange[0];
			this.lgList.Clear();
			for (int i = 0; i < zoneRBObjList.Count; i++)
			{
				xdMapZoneSpc.zoneObjectTyp zoneObject = zoneRBObjList[i];
				xdBaseRoleLogic role = (xdBaseRoleLogic)zoneObject.ftLg;
				// Gathers live, non-recycled, non-building roles within skillEffectRange[0] of the
				// landing point, other than the caster, that goSkillConfirmEffectRelative accepts.
				if (!(role == null) && !role.isRoleDead() && !role.mRecycleFlag && !role.isRealBuild() && zoneObject != this.mRole.selfInZone && xdSkillBase.isInCycle(role, this.finalPos, range) && this.goSkillConfirmEffectRelative(role))
				{
					this.lgList.Add(role);
				}
			}
			this.mSkillNeighbourCount = this.lgList.Count;
			for (int j = 0; j < this.lgList.Count; j++)
			{
				xdBaseRoleLogic target = this.lgList[j];
				if (!(target == null) && this.goSkillEff(target, null, null) && this.hitFx)
				{
					target.setHitFx(target, this.hitFx.name, 1);
				}
			}
			// Only the first area buff in the template is placed, at the landing point.
			if (this.skTpl.list_area_buff.Count > 0)
			{
				terrainBufferMgr.inst.applyBuffer(this.skTpl.list_area_buff[0], this.skTpl.quality, this.skTpl.lvl, this.mRole, this.finalPos, Quaternion.identity);
			}
			// A summon appears only when the spell2 effects succeed on the caster.
			bool summoned = this.goSkillEff2(this.mRole, null, null);
			if (summoned)
			{
				xdBaseRoleLogic summon = this.doPutSummRoleAround(null, this.finalPos, this.zhaohuanchuxianFx, 0, false, 2);
				double baseHealthProp = this.mRole.propIO.getBaseHealthProp();
				// Summon health is the caster's base health plus about 1.4 times that amount: 1000
				// gives about 2400. Attack is scaled by 1.2, defense by 1.5, magic defense by 0.7
				// and magic attack by 0.5. The remaining rates and views are copied unchanged.
				summon.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpHealth, baseHealthProp + baseHealthProp * 1.39999997615814209);
				summon.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack, (double)(this.mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack) * 1.2f));
				summon.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefense, (double)(this.mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefense) * 1.5f));
				summon.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre, (double)this.mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre));
				summon.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefense, (double)(this.mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefense) * 0.7f));
				summon.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre, (double)this.mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre));
				summon.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre, (double)this.mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre));
				summon.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblPre, (double)this.mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblPre));
				summon.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDodgePre, (double)this.mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpDodgePre));
				summon.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAlertView, (double)this.mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAlertView));
				summon.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpEyeView, (double)this.mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpEyeView));
				summon.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack, (double)(this.mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack) * 0.5f));
				// The summon's attack CD is fixed at 1.0, whatever the caster's value is.
				summon.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime, 1.0);
				// Current health is filled to the new base value, and the health bar shows current
				// over final health.
				summon.propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth, summon.propIO.getBaseHealthProp());
				summon.mHealthLg.setHealthTipValue((float)(summon.propIO.getAgeHealthProp() / summon.propIO.getFinalHealthProp()));
			}
			sceneZoneManager.inst.shakeMainCamera();
		}
		// True is returned on every call, whether or not a role was named.
		return true;
	}
	public override void cancelSkill()
	{
	}
	public override bool skillShootUpdate()
	{
		return false;
	}
}
