/*
 * Fires a single projectile at the current target and, when it lands, applies the skill's effects
 * with knockback. startSkill plays up to three caster effects at their mount points. skillShoot
 * launches the ammo with an empty damage record and registers onAmmoHit. onAmmoHit applies the
 * effects and pushes the target away from the caster, and onCollid adds a further effect when the
 * push ended against a wall. initSkill routes every direct-type effect through effectshezhong,
 * which can double damage.
 */
using UnityEngine;

public class xdSkillFroceShoot : xdSkillBase
{
	public int xuliMountPos = 1;

	public int commonMountPos = 1;

	public int jianMountPos = 1;

	public GameObject shootAmmo;

	public float jiZhongHouTuiJuli = 5f;

	public float jianFeiSuDu = 10f;

	public GameObject xuliFx0;

	public GameObject commonFx1;

	public GameObject jianFx2;

	public GameObject beiJiZhongFx3;

	public GameObject beiJiZhongFx4;

	public GameObject beiJiZhongFx5;

	private bool isCollidOnWall;

	private xdAmmo.notifyAmmoHitMeHandle funcNAHitMe;

	public xdSkillFroceShoot()
	{
	}

	public override void initSkill()
	{
		// Only direct-type spell effects get the damage hook; effects of other types keep their
		// own handler.
		for (int i = 0; i < base.spell1EffList.Count; i++)
		{
			xdSkillEffect effect = base.spell1EffList[i];
			if (effect.effTplIf.sf_Type == skillEffect_functionType.sft_direct)
			{
				effect.func = new xdSkillEffect.funcEffectByHurt(this.effectshezhong);
			}
		}
	}

	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillFroceShoot src = (xdSkillFroceShoot)cpSkb;
		this.shootAmmo = src.shootAmmo;
		this.xuliFx0 = src.xuliFx0;
		this.commonFx1 = src.commonFx1;
		this.jianFx2 = src.jianFx2;
		this.beiJiZhongFx3 = src.beiJiZhongFx3;
		this.beiJiZhongFx4 = src.beiJiZhongFx4;
		this.beiJiZhongFx5 = src.beiJiZhongFx5;
		this.xuliMountPos = src.xuliMountPos;
		this.commonMountPos = src.commonMountPos;
		this.jianMountPos = src.jianMountPos;
		this.jiZhongHouTuiJuli = src.jiZhongHouTuiJuli;
		this.jianFeiSuDu = src.jianFeiSuDu;
	}

	public override void cancelSkill()
	{
	}

	public xdRolePropSpc.xdDamageInfo effectshezhong(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di)
	{
		// Damage doubles, for example 120 becomes 240, only when the caster has the named passive
		// above quality 1 and this instance's template class is this skill itself.
		xdSkillBase passiveSkill = this.mRole.getModuleNameInAllSkill("xdSkillbdShangjiesheshou");
		if (passiveSkill != null && base.skTpl.className == "xdSkillFroceShoot" && passiveSkill.skTpl.quality > 1)
		{
			di.damage *= 2f;
		}
		return di;
	}

	public override void skillShoot()
	{
		if (this.mSkillTargetLg && this.shootAmmo != null)
		{
			// The ammo carries zero physical damage; the real damage comes from the skill effects
			// applied in onAmmoHit.
			xdRolePropSpc.xdDamageInfo damageInfo;
			damageInfo.damage = 0f;
			damageInfo.type2 = default(xdRolePropSpc.xdDamageTyp);
			damageInfo.type = default(xdRolePropSpc.xdDamageTyp);
			damageInfo.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;
			this.funcNAHitMe = new xdAmmo.notifyAmmoHitMeHandle(this.onAmmoHit);
			// Cleared before each shot so onCollid does not act on the previous shot's knockback
			// result.
			this.isCollidOnWall = false;
			xdAmmoMgr.inst.giveMeAmmoHitEnemy(this.mRole, this.mSkillTargetLg, this.shootAmmo.name, null, this.jianFeiSuDu, damageInfo, this.funcNAHitMe);
		}
	}

	private void onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
	{
		// Dead, recycled or building targets get neither effects nor knockback.
		if (this.mSkillTargetLg == null || this.mSkillTargetLg.isRoleDead() || this.mSkillTargetLg.isRealBuild() || this.mSkillTargetLg.mRecycleFlag)
		{
			return;
		}
		bool hit = base.goSkillEff(this.mSkillTargetLg, this.beiJiZhongFx3, this.beiJiZhongFx4);
		if (hit)
		{
			// The knockback is measured from the caster's position and covers skillEffectRange[0];
			// its result is kept for onCollid.
			this.isCollidOnWall = base.roleByPushBack(new footManLogic.notifyRoleSpcl(this.onCollid), this.mSkillTargetLg, this.mRole.footMan.transform.position, base.skillEffectRange[0]);
		}
	}

	public void onCollid(xdMapZoneSpc.zoneObjectTyp hitTarget, xdMapZoneSpc.zoneObjectTyp whoHitMe, xdRolePropSpc.xdDamageInfo _di)
	{
		if (this.isCollidOnWall)
		{
			base.goSkillEff2(this.mSkillTargetLg, this.beiJiZhongFx5, null);
		}
	}

	public override void startSkill()
	{
		if (this.xuliFx0)
		{
			this.mRole.setHitFxNoBind(this.mRole, this.xuliFx0.name, this.xuliMountPos);
		}
		if (this.commonFx1)
		{
			this.mRole.setShootFx(this.mRole, this.commonFx1.name, this.commonMountPos);
		}
		if (this.jianFx2)
		{
			this.mRole.setShootFx(this.mRole, this.jianFx2.name, this.jianMountPos);
		}
	}

	public override bool skillShootUpdate()
	{
		return false;
	}
}
