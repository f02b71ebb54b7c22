/*
 * Lets the caster come back once after a confirmed death while the cooldown is at zero. startSkill
 * registers death callbacks on the role. onRolePrevDead marks a fake death and keeps the body.
 * onRoleDead records that the death went through. skillShootUpdate then, frame by frame, plays the
 * death animation, recycles the role and starts the cooldown and the fuhuojishi countdown. When
 * the countdown ends, the role is put back where it died with part of its health, creation
 * handlers run, and spell2 effects hit nearby roles.
 */
using System.Collections.Generic;
using UnityEngine;

public class xdSkillChongsheng : xdSkillBase
{
	public GameObject fuhuoQianFx;
	public GameObject fuhuoFx;
	public float fuhuojishi = 2f;
	public GameObject beijizhongFx;
	/// <summary>
	/// Seconds left until the revive. It only counts down while fakeDeading is true.
	/// </summary>
	private float fuhuojishiAge;
	private bool playAnimed;
	private bool fakeDead;
	private bool fakeDeading;
	private bool fakeDeadRecv;
	private bool curBodyReserve;
	private xdMapZoneSpc.xdFx fuhuoQianFxFx;
	private Vector3 deadPos;
	public xdSkillChongsheng() : base()
	{
	}
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillChongsheng skillChongsheng = (xdSkillChongsheng)cpSkb;
		this.fuhuoQianFx = skillChongsheng.fuhuoQianFx;
		this.fuhuoFx = skillChongsheng.fuhuoFx;
		this.fuhuojishi = skillChongsheng.fuhuojishi;
		this.beijizhongFx = skillChongsheng.beijizhongFx;
	}
	public override void startSkill()
	{
		// Callbacks are added only when no revive is in progress, so a restart during the
		// countdown does not register them a second time.
		if (!this.fakeDeading)
		{
			this.fakeDead = false;
			this.fakeDeading = false;
			this.fuhuoQianFxFx = null;
			this.mRole.nXzFuncByPrevDeadList.Add(new xdBaseRoleLogic.funcByPrevDead(this.onRolePrevDead));
			this.mRole.nXzFuncByDeadList.Add(new xdBaseRoleLogic.funcByDead(this.onRoleDead));
		}
	}
	/// <summary>
	/// The callbacks stay registered while a fake death is pending. Removal with a new delegate
	/// works because delegates compare equal by target and method.
	/// </summary>
	public override void cancelSkill()
	{
		if (!this.fakeDead)
		{
			this.mRole.nXzFuncByPrevDeadList.Remove(new xdBaseRoleLogic.funcByPrevDead(this.onRolePrevDead));
			this.mRole.nXzFuncByDeadList.Remove(new xdBaseRoleLogic.funcByDead(this.onRoleDead));
		}
	}
	/// <summary>
	/// Acts only on a confirmed death while the aura is open and no revive is running. It returns
	/// false while faking a death and true when the cooldown is still running.
	/// </summary>
	public bool onRolePrevDead(xdBaseRoleLogic whoDead, bool nowBesureDead)
	{
		if (!nowBesureDead || this.fakeDeading || !this.mAuraOpen || this.mRole.isRealBuild())
		{
			return false;
		}
		// mBodyReserve is forced on so the body is kept for the revive. The old value is saved and
		// put back after the revive.
		if (this.mCoolDownAge <= 0f)
		{
			this.fakeDead = true;
			this.fakeDeadRecv = false;
			this.playAnimed = false;
			this.curBodyReserve = whoDead.mBodyReserve;
			whoDead.mBodyReserve = true;
		}
		else
		{
			this.fakeDead = false;
		}
		return !this.fakeDead;
	}
	/// <summary>
	/// A death report with liveOrDead false is the second signal skillShootUpdate waits for before
	/// it starts the revive sequence.
	/// </summary>
	public void onRoleDead(xdBaseRoleLogic whoDead, bool liveOrDead)
	{
		if (this.mRole.isRealBuild())
		{
			return;
		}
		if (!liveOrDead)
		{
			this.fakeDeadRecv = true;
		}
	}
	public override bool skillShootUpdate()
	{
		if (this.mRole.isRealBuild())
		{
			return false;
		}
		if (this.fakeDeadRecv && this.fakeDead)
		{
			// The death animation starts from time 0, and only once per fake death.
			if (!this.playAnimed)
			{
				AnimationState animationState = this.mRole.setFootManAct("death", true, false, 1f);
				this.playAnimed = true;
				animationState.time = 0f;
			}
			// The rest of the sequence waits until the role is in the normal special state, so it
			// may take several frames after the death animation starts.
			if (this.mRole.roleSpclState == enuRoleSpclMode.nl)
			{
				this.deadPos = this.mRole.transform.position;
				this.mRole.setRoleRecycle(true);
				this.mRole.footMan.SetActive(true);
				// The cooldown starts at revive time. With xdSkillbdXuezhou at quality 5, two
				// 10-second cuts apply, so 35 becomes 15. Each cut is floored at 0.
				this.mCoolDownAge = this.getNextCDTime();
				xdSkillBase moduleNameInAllSkill = this.mRole.getModuleNameInAllSkill("xdSkillbdXuezhou");
				if (moduleNameInAllSkill != null)
				{
					if (moduleNameInAllSkill.skTpl.quality > 3)
					{
						this.mCoolDownAge -= 10f;
						if (this.mCoolDownAge < 0f)
						{
							this.mCoolDownAge = 0f;
						}
					}
					if (moduleNameInAllSkill.skTpl.quality > 4)
					{
						this.mCoolDownAge -= 10f;
						if (this.mCoolDownAge < 0f)
						{
							this.mCoolDownAge = 0f;
						}
					}
				}
				if (this.fuhuoQianFx)
				{
					this.fuhuoQianFxFx = this.mRole.setHitFx(this.mRole, this.fuhuoQianFx.name, 0);
				}
				this.fakeDead = false;
				this.fakeDeading = true;
				this.fuhuojishiAge = this.fuhuojishi;
				this.mAuraOpen = true;
				this.mRole.setCtrlRoleNoControl(true, false);
				this.mRole.noShowAllAnimPlay = true;
				this.fakeDeadRecv = false;
			}
		}
		// The cooldown ticks down on every update, including during the revive countdown.
		this.mCoolDownAge -= Time.deltaTime;
		if (this.mCoolDownAge < 0f)
		{
			this.mCoolDownAge = 0f;
		}
		if (this.fakeDeading)
		{
			this.fuhuojishiAge -= Time.deltaTime;
			if (this.fuhuojishiAge <= 0f)
			{
				this.mRole.activeSelfDirect();
				this.mRole.putRoleInMap(this.deadPos);
				double finalHealth = this.mRole.propIO.getFinalHealthProp();
				// Revive health is final health times (range0 + range1 × quality). For example,
				// 1000 × (0.2 + 0.05 × 4) = 400, and it is never below 1.
				int reviveHealth = (int)(finalHealth * (double)(this.skillEffectRange[0] + this.skillEffectRange[1] * (float)this.skTpl.quality));
				if (reviveHealth < 1)
				{
					reviveHealth = 1;
				}
				this.mRole.propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth, (double)reviveHealth);
				this.mRole.setCtrlRoleNoControl(false, false);
				this.mRole.noShowAllAnimPlay = false;
				this.mRole.mBodyReserve = this.curBodyReserve;
				this.mRole.setFootManAct(footManLogic.enuFootManAct.root);
				// Creation handlers run again so other systems treat the revived role like a
				// freshly created one.
				List<xdBattleSceneLeader.funcByRoleCreate> createHandlers = xdBattleSceneLeader.inst.funcByRoleCreateList;
				for (int i = 0; i < createHandlers.Count; i++)
				{
					xdBattleSceneLeader.funcByRoleCreate handler = createHandlers[i];
					if (handler != null)
					{
						handler(this.mRole);
					}
				}
				List<xdMapZoneSpc.zoneObjectTyp> zoneRBObjList = sceneZoneManager.inst.zoneRBObjList;
				this.lgList.Clear();
				for (int j = 0; j < zoneRBObjList.Count; j++)
				{
					xdMapZoneSpc.zoneObjectTyp zoneObject = zoneRBObjList[j];
					xdBaseRoleLogic role = (xdBaseRoleLogic)zoneObject.ftLg;
					// Spell2 targets are live roles within skillEffectRange[2] of the revive
					// point. The caster is excluded.
					if (!(role == null) && !role.isRoleDead() && !role.mRecycleFlag && !role.isRealBuild() && zoneObject != this.mRole.selfInZone && xdSkillBase.isInCycle(role, this.mRole.transform.position, this.skillEffectRange[2]) && this.goSkillConfirmEffectRelative2(role))
					{
						this.lgList.Add(role);
					}
				}
				this.mSkillNeighbourCount = this.lgList.Count;
				for (int k = 0; k < this.lgList.Count; k++)
				{
					xdBaseRoleLogic target = this.lgList[k];
					if (!(target == null))
					{
						this.goSkillEff2(target, this.beijizhongFx, null);
					}
				}
				// The pre-revive effect is closed here and the revive effect replaces it.
				if (this.fuhuoQianFxFx != null)
				{
					this.fuhuoQianFxFx.closeFx();
					this.fuhuoQianFxFx = null;
				}
				if (this.fuhuoFx)
				{
					this.mRole.setHitFx(this.mRole, this.fuhuoFx.name, 0);
				}
				this.fakeDeading = false;
			}
		}
		return false;
	}
}
