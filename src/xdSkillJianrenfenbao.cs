/*
 * Channels an area attack around the caster. For a computed duration the caster loops an
 * animation, and every hitTime seconds the skill's effects are applied to roles within
 * skillEffectRange[0]. skillShoot sets up the timers, the looping effect and animation, and puts
 * the role into a forced-move, non-rotating state. skillShootUpdate ticks the hits and returns
 * true until the duration ends, then restores the role. cancelSkill performs the same restore if
 * the channel is interrupted, and chargeOver keeps the restore from running twice.
 */
using System.Collections.Generic;
using UnityEngine;

public class xdSkillJianrenfenbao : xdSkillBase
{
	public float hitTime = 0.2f;

	public GameObject baofadian1Fx;

	public GameObject beijizhong1Fx;

	public string fenbaoDonghua;

	private float hitAge;

	private float fenbaoAge;

	private float fenbaoTime;

	private bool chargeOver;

	private AnimationState fenbaoAnim;

	private WrapMode OldWarpMode;

	private xdMapZoneSpc.xdFx febaoFx;

	public xdSkillJianrenfenbao()
	{
	}

	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillJianrenfenbao src = (xdSkillJianrenfenbao)cpSkb;
		this.baofadian1Fx = src.baofadian1Fx;
		this.beijizhong1Fx = src.beijizhong1Fx;
		this.fenbaoDonghua = src.fenbaoDonghua;
		this.setIsShootFaceTarget(false);
	}

	public override void startSkill()
	{
	}

	public override void skillShoot()
	{
		// hitAge starts at zero, so the first hit lands on the first update tick.
		this.hitAge = 0f;
		this.fenbaoAge = 0f;
		this.chargeOver = false;
		// The duration is skillEffectRange[1] plus quality times skillEffectRange[2] plus one
		// hitTime; for example, 2 + 3 × 0.5 + 0.2 = 3.7 s.
		this.fenbaoTime = base.skillEffectRange[1] + (float)base.skTpl.quality * base.skillEffectRange[2] + this.hitTime;
		if (this.baofadian1Fx)
		{
			this.febaoFx = this.mRole.setHitFx(this.mRole, this.baofadian1Fx.name, 0);
			this.febaoFx.setLoopPlay(-1);
		}
		else
		{
			this.febaoFx = null;
		}
		base.goSkillEff2(this.mRole, null, null);
		// If the configured animation is missing, the "attack" animation is used instead; the
		// original wrap mode is saved so it can be restored later.
		this.fenbaoAnim = this.mRole.setFootManAct(this.fenbaoDonghua, true, false, 2f);
		if (!this.fenbaoAnim)
		{
			this.fenbaoAnim = this.mRole.setFootManAct("attack", true, false, 2f);
		}
		this.OldWarpMode = this.fenbaoAnim.wrapMode;
		this.fenbaoAnim.wrapMode = WrapMode.Loop;
		this.mRole.noShowAllAnimPlay = true;
		this.mRole.autoChgSpeedAnmi = false;
		this.mRole.setCtrlRoleNoRot(true);
		// Registered so the looping animation is fetched again whenever the role invokes this
		// list; both teardown paths remove it.
		this.mRole.nXzFuncByModuleTransList.Add(new xdBaseRoleLogic.funcByModuleTrans(this.myRoleByModuleTrans));
		this.mRole.invalidRoleSpcl = true;
		this.mRole.openFroceActionMove = true;
	}

	private void myRoleByModuleTrans(bool orgRole)
	{
		// Acts only while the channel owns the animation: it restores the old clip's wrap mode,
		// then fetches the animation again and loops it.
		if (this.mRole.noShowAllAnimPlay)
		{
			this.fenbaoAnim.wrapMode = this.OldWarpMode;
			this.fenbaoAnim = null;
			this.mRole.noShowAllAnimPlay = false;
			this.fenbaoAnim = this.mRole.setFootManAct(this.fenbaoDonghua, true, false, 2f);
			if (!this.fenbaoAnim)
			{
				this.fenbaoAnim = this.mRole.setFootManAct("attack", true, false, 2f);
			}
			this.OldWarpMode = this.fenbaoAnim.wrapMode;
			this.fenbaoAnim.wrapMode = WrapMode.Loop;
			this.mRole.noShowAllAnimPlay = true;
		}
	}

	public override void cancelSkill()
	{
		// Only a skill in its shooting state is torn down here.
		if (base.state != xdSkillNpc.skillState.skillShoot)
		{
			return;
		}
		if (!this.chargeOver)
		{
			if (!this.mRole.mRecycleFlag && !this.mRole.isRoleDead())
			{
				this.chargeOver = true;
				this.mRole.setCtrlRoleNoRot(false);
				this.mRole.noShowAllAnimPlay = false;
				this.mRole.autoChgSpeedAnmi = true;
				this.fenbaoAnim.wrapMode = this.OldWarpMode;
				// Jumping to the clip's end lets it finish at once instead of looping on.
				this.fenbaoAnim.time = this.fenbaoAnim.length;
				this.fenbaoAnim = null;
				this.mRole.nXzFuncByModuleTransList.Remove(new xdBaseRoleLogic.funcByModuleTrans(this.myRoleByModuleTrans));
				this.mRole.setStopWalk(true, false);
			}
			if (this.febaoFx != null)
			{
				this.febaoFx.closeFx();
			}
		}
		this.mRole.openFroceActionMove = false;
		this.mRole.invalidRoleSpcl = false;
		// A running role returns to the move action and the run animation; otherwise it switches
		// to the root animation.
		if (this.mRole.getFootManAct() == footManLogic.enuFootManAct.run)
		{
			this.mRole.setFootManActStop();
			this.mRole.MyAction = enuBaseRoleAction.braMove;
			this.mRole.setFootManAct(footManLogic.enuFootManAct.run);
		}
		else
		{
			this.mRole.setFootManActStop();
			this.mRole.setFootManAct(footManLogic.enuFootManAct.root);
		}
	}

	public override bool skillShootUpdate()
	{
		this.hitAge -= Time.deltaTime;
		if (this.hitAge <= 0f)
		{
			xdSkillBase passiveSkill = this.mRole.getModuleNameInAllSkill("xdSkillbdJinzhanjianji");
			this.lgList.Clear();
			for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
			{
				xdMapZoneSpc.zoneObjectTyp zoneObj = sceneZoneManager.inst.zoneRBObjList[i];
				xdBaseRoleLogic role = (xdBaseRoleLogic)zoneObj.ftLg;
				if (!(role == null) && !role.isRoleDead() && !role.mRecycleFlag && !role.isRealBuild())
				{
					if (xdSkillBase.isInCycle(role, this.mRole.footMan.transform.position, base.skillEffectRange[0]) && base.goSkillConfirmEffectRelative(role))
					{
						this.lgList.Add(role);
					}
				}
			}
			this.mSkillNeighbourCount = this.lgList.Count;
			for (int j = 0; j < this.lgList.Count; j++)
			{
				xdBaseRoleLogic target = this.lgList[j];
				if (target != null)
				{
					if (passiveSkill != null)
					{
						xdSkillEffect effect = this.spell1EffList[0];
						effect.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDamage;
						// With the passive present, the first effect gets added damage of 2 plus
						// the passive's level, for example 5 at level 3, set before each target is
						// processed.
						effect.addSubOpParam1 = 2f + (float)passiveSkill.skTpl.lvl * 1f;
					}
					base.goSkillEff(target, this.beijizhong1Fx, null);
				}
			}
			// Resets the hit timer; with a hitTime of 0.2 the area hits five times per second.
			this.hitAge = this.hitTime;
		}
		this.fenbaoAge += Time.deltaTime;
		if (this.fenbaoAge < this.fenbaoTime)
		{
			return true;
		}
		this.chargeOver = true;
		this.mRole.setCtrlRoleNoRot(false);
		this.mRole.noShowAllAnimPlay = false;
		this.mRole.autoChgSpeedAnmi = true;
		this.fenbaoAnim.wrapMode = this.OldWarpMode;
		this.fenbaoAnim.time = this.fenbaoAnim.length;
		this.fenbaoAnim = null;
		this.mRole.nXzFuncByModuleTransList.Remove(new xdBaseRoleLogic.funcByModuleTrans(this.myRoleByModuleTrans));
		if (this.febaoFx != null)
		{
			this.febaoFx.closeFx();
		}
		return false;
	}
}
