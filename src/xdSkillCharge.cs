/*
 * Moves the caster in a straight charge under its own control and applies effects on contact.
 * skillShoot takes manual control of the role, clears its grid block and registers onRolePrevDead
 * on the target; that callback records the target's grid cell if it is about to die. Each
 * skillShootUpdate then steps the caster toward the target at chargeSpeed. If the target dies, is
 * recycled or has a positive nXzCtrlRoleNoBySelected, the caster heads for a remembered grid point
 * instead. On arrival or contact, onChargeOver sets the grid block again, unregisters the callback
 * and stops walking. When isSkillXisheng is set, initSkill replaces the direct-type effect
 * functions with effectChongDiren and effectChongZiji.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class xdSkillCharge : xdSkillBase
{
	/// <summary>
	/// Charge speed in world units per second; each update moves chargeSpeed * Time.deltaTime.
	/// </summary>
	public float chargeSpeed = 30f;

	public GameObject commonFx;

	public GameObject yanFx;

	public GameObject baofaFx;

	public GameObject mubiaojizhongFx;

	public GameObject mubiaojizhongFx2;

	public string chongfengDonghua = string.Empty;

	public bool isSkillXisheng;

	public bool isYemanchongzhuang;

	/// <summary>
	/// Destination used once there is no live target to chase. lastDeadPointX/Y hold its grid cell,
	/// and -1 means no cell has been recorded yet.
	/// </summary>
	private Vector3 lastDeadPoint;

	private int lastDeadPointX;

	private int lastDeadPointY;

	/// <summary>
	/// Attachment indices passed to setHitFx in startSkill. onCopyData copies them along with the
	/// effect objects.
	/// </summary>
	private int commonFxIdxPos = 1;

	private int yanFxIdxPos;

	private int baofaFxIdxPos = 1;

	private int mubiaojizhongFxIdxPos = 1;

	/// <summary>
	/// Reusable buffer filled by searchNearbyNoBlockGrid, which saves allocating a list every
	/// frame.
	/// </summary>
	private List<xdGrid> gl = new List<xdGrid>(0);

	/// <summary>
	/// Target whose prev-death list holds onRolePrevDead. It is kept separately because
	/// mSkillTargetLg may be set to null mid-charge, and onChargeOver still has to remove the
	/// callback.
	/// </summary>
	private xdBaseRoleLogic saveLg;

	/// <summary>
	/// Becomes true once the caster reaches its destination or makes contact. cancelSkill checks it
	/// so the finishing steps are not run a second time.
	/// </summary>
	private bool chargeOver;

	/// <summary>
	/// Flattened unit direction from caster to target, captured at shoot time and later used as the
	/// knockback direction.
	/// </summary>
	private Vector3 jituiOrg = Vector3.zero;

	public xdSkillCharge()
	{
	}

	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillCharge xdSkillCharge = (xdSkillCharge)cpSkb;
		this.commonFx = xdSkillCharge.commonFx;
		this.yanFx = xdSkillCharge.yanFx;
		this.baofaFx = xdSkillCharge.baofaFx;
		this.mubiaojizhongFx = xdSkillCharge.mubiaojizhongFx;
		this.mubiaojizhongFx2 = xdSkillCharge.mubiaojizhongFx2;
		this.chongfengDonghua = xdSkillCharge.chongfengDonghua;
		this.isSkillXisheng = xdSkillCharge.isSkillXisheng;
		this.isYemanchongzhuang = xdSkillCharge.isYemanchongzhuang;
		this.commonFxIdxPos = xdSkillCharge.commonFxIdxPos;
		this.yanFxIdxPos = xdSkillCharge.yanFxIdxPos;
		this.baofaFxIdxPos = xdSkillCharge.baofaFxIdxPos;
		this.mubiaojizhongFxIdxPos = xdSkillCharge.mubiaojizhongFxIdxPos;
		base.setIsDeathTargetContinue(true);
	}

	public override void initSkill()
	{
		if (!this.isSkillXisheng)
		{
			return;
		}
		for (int i = 0; i < this.spell1EffList.Count; i++)
		{
			xdSkillEffect xdSkillEffect = this.spell1EffList[i];
			if (xdSkillEffect.effTplIf.sf_Type == skillEffect_functionType.sft_direct)
			{
				xdSkillEffect.func = new xdSkillEffect.funcEffectByHurt(this.effectChongDiren);
			}
		}
		for (int j = 0; j < this.spell2EffList.Count; j++)
		{
			xdSkillEffect xdSkillEffect2 = this.spell2EffList[j];
			if (xdSkillEffect2.effTplIf.sf_Type == skillEffect_functionType.sft_direct)
			{
				xdSkillEffect2.func = new xdSkillEffect.funcEffectByHurt(this.effectChongZiji);
			}
		}
	}

	/// <summary>
	/// Raises damage by the getAgeHealthProp / getFinalHealthProp ratio of the hit role, clamped to
	/// 0..1. For example, 400 / 1000 gives 0.4, so 50 damage becomes 70; at most the damage
	/// doubles.
	/// </summary>
	public xdRolePropSpc.xdDamageInfo effectChongDiren(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di)
	{
		double finalHealthProp = hitWho.propIO.getFinalHealthProp();
		double ageHealthProp = hitWho.propIO.getAgeHealthProp();
		float num = (float)(ageHealthProp / finalHealthProp);
		if (num > 1f)
		{
			num = 1f;
		}
		if (num < 0f)
		{
			num = 0f;
		}
		di.damage += di.damage * num;
		return di;
	}

	/// <summary>
	/// Damage becomes a fraction of the caster's own getAgeHealthProp value, where fraction =
	/// skillEffectRange[0] - skillEffectRange[1] * quality. The result is capped so at least 1
	/// remains. For example, {0.3, 0.05} at quality 2 gives 0.2, so a value of 500 yields 100. A
	/// value of 1 would leave 0.8, which is below 1, so the damage becomes 0.
	/// </summary>
	public xdRolePropSpc.xdDamageInfo effectChongZiji(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di)
	{
		float num = this.skillEffectRange[0] - this.skillEffectRange[1] * (float)this.skTpl.quality;
		double num2 = (double)num * this.mRole.propIO.getAgeHealthProp();
		double ageHealthProp = this.mRole.propIO.getAgeHealthProp();
		if (num2 >= ageHealthProp)
		{
			num2 = ageHealthProp - 1.0;
		}
		if (ageHealthProp - num2 < 1.0)
		{
			num2 = 0.0;
		}
		di.damage = (float)num2;
		return di;
	}

	public override void startSkill()
	{
		if (this.commonFx)
		{
			this.mRole.setHitFx(this.mRole, this.commonFx.name, this.commonFxIdxPos);
		}
		if (this.yanFx)
		{
			this.mRole.setHitFx(this.mRole, this.yanFx.name, this.yanFxIdxPos);
		}
		if (this.baofaFx)
		{
			this.mRole.setHitFx(this.mRole, this.baofaFx.name, this.baofaFxIdxPos);
		}
	}

	/// <summary>
	/// Stores the dying role's grid cell so skillShootUpdate can finish the charge on that cell
	/// rather than at the caster's current cell.
	/// </summary>
	public bool onRolePrevDead(xdBaseRoleLogic whoDead, bool nowBesureDead)
	{
		this.lastDeadPointX = whoDead.selfInZone.inGridX;
		this.lastDeadPointY = whoDead.selfInZone.inGridY;
		return true;
	}

	public override void skillShoot()
	{
		// Reset to -1 on every shot so skillShootUpdate can tell whether the death callback fired
		// during this charge.
		this.lastDeadPointY = -1;
		this.lastDeadPointX = -1;
		if (this.mSkillTargetLg && !this.mSkillTargetLg.isRealBuild())
		{
			this.chargeOver = false;
			this.mRole.autoChgSpeedAnmi = false;
			this.mRole.roleSpclState = enuRoleSpclMode.myHandle;
			this.mRole.mPlayerCurRot = footManLogic.FOOTMAN_BASEROT_MAX - 0.5f;
			// Clears the caster's live grid block while it charges. onChargeOver sets it again
			// with true on the cell where the charge ends.
			xdAIGridPathFind.inst.setLiveGridBlock(this.mRole.selfInZone, -1, -1, false);
			this.mSkillTargetLg.nXzFuncByPrevDeadList.Add(new xdBaseRoleLogic.funcByPrevDead(this.onRolePrevDead));
			this.saveLg = this.mSkillTargetLg;
			sceneZoneManager.inst.checkRBInRBBack(this.mRole.selfInZone);
			// If the role has no chongfengDonghua animation, the charge plays "run" instead.
			AnimationState animationState = this.mRole.setFootManAct(this.chongfengDonghua, true, false, 2f);
			if (!animationState)
			{
				this.mRole.setFootManAct("run", true, false, 2f);
			}
			this.jituiOrg = this.mSkillTargetLg.footMan.transform.position - this.mRole.footMan.transform.position;
			this.jituiOrg.y = 0f;
			this.jituiOrg.Normalize();
		}
	}

	/// <summary>
	/// Acts only while the skill is in its shoot state and the charge has not finished. It restores
	/// automatic speed animation and normal state. The grid block, callback removal and stop in
	/// onChargeOver run only if the caster is alive and not recycled.
	/// </summary>
	public override void cancelSkill()
	{
		if (this.state != xdSkillNpc.skillState.skillShoot)
		{
			return;
		}
		if (!this.chargeOver)
		{
			this.mRole.autoChgSpeedAnmi = true;
			this.mRole.roleSpclState = enuRoleSpclMode.nl;
			if (!this.mRole.mRecycleFlag && !this.mRole.isRoleDead())
			{
				this.onChargeOver();
			}
		}
	}

	/// <summary>
	/// Returns true while the charge should keep stepping, and false once it is done or when the
	/// target is a building.
	/// </summary>
	public override bool skillShootUpdate()
	{
		if (this.mSkillTargetLg && this.mSkillTargetLg.isRealBuild())
		{
			return false;
		}
		if (this.mSkillTargetLg && (this.mSkillTargetLg.isRoleDead() || this.mSkillTargetLg.mRecycleFlag))
		{
			// If the death callback recorded a cell, the charge heads to that cell's centre at the
			// target's height. Otherwise it uses the caster's own current cell, so the charge ends
			// where it stands.
			if (this.lastDeadPointX > -1)
			{
				this.lastDeadPoint = xdAIGridPathFind.inst.getXDGrid(this.lastDeadPointX, this.lastDeadPointY).wldCenterPos;
				this.lastDeadPoint.y = this.mSkillTargetLg.footMan.transform.position.y;
			}
			else
			{
				Vector2 vector = xdAIGridPathFind.inst.transWorldPosToGridPos(this.mRole.footMan.transform.position);
				xdGrid xdGrid = xdAIGridPathFind.inst.getXDGrid((int)vector.x, (int)vector.y);
				this.lastDeadPoint = xdGrid.wldCenterPos;
				this.lastDeadPoint.y = this.mRole.footMan.transform.position.y;
				this.lastDeadPointX = xdGrid.x;
				this.lastDeadPointY = xdGrid.y;
			}
			this.mSkillTargetLg = null;
		}
		// For a target with a positive nXzCtrlRoleNoBySelected, the charge stops chasing. It heads
		// to the caster's current cell if that cell has no static grid, otherwise to the first
		// free neighbour found, and as a last resort to the target's position.
		if (this.mSkillTargetLg && this.mSkillTargetLg.nXzCtrlRoleNoBySelected > 0)
		{
			Vector2 vector3 = xdAIGridPathFind.inst.transWorldPosToGridPos(this.mRole.footMan.transform.position);
			xdGrid xdGrid2 = xdAIGridPathFind.inst.getXDGrid((int)vector3.x, (int)vector3.y);
			if (!xdGrid2.isContainStaticGrid())
			{
				this.lastDeadPoint = xdGrid2.wldCenterPos;
				this.lastDeadPoint.y = this.mRole.footMan.transform.position.y;
				this.lastDeadPointX = xdGrid2.x;
				this.lastDeadPointY = xdGrid2.y;
			}
			else
			{
				this.gl.Clear();
				xdAIGridPathFind.inst.searchNearbyNoBlockGrid(xdGrid2.wldCenterPos, this.gl, 1);
				if (this.gl.Count > 0)
				{
					xdGrid2 = this.gl[0];
					this.lastDeadPoint = xdGrid2.wldCenterPos;
					this.lastDeadPoint.y = this.mRole.footMan.transform.position.y;
					this.lastDeadPointX = xdGrid2.x;
					this.lastDeadPointY = xdGrid2.y;
				}
				else
				{
					this.lastDeadPoint = this.mSkillTargetLg.footMan.transform.position;
					this.lastDeadPoint.y = this.mRole.footMan.transform.position.y;
					Vector2 vector4 = xdAIGridPathFind.inst.transWorldPosToGridPos(this.lastDeadPoint);
					this.lastDeadPointX = (int)vector4.x;
					this.lastDeadPointY = (int)vector4.y;
				}
			}
			this.mSkillTargetLg = null;
		}
		if (!this.mRole.mRecycleFlag && !this.mRole.isRoleDead())
		{
			Vector3 vector5;
			// Stepping toward a fixed point. An angle above 89° between the direction before the
			// step and the direction after it means the step went past the point. For example,
			// with 0.3 remaining, speed 30 and deltaTime 0.02, the step is 0.6, the direction
			// flips by 180° and the caster snaps to the point.
			if (!this.mSkillTargetLg || this.mSkillTargetLg.isRoleDead() || this.mSkillTargetLg.mRecycleFlag)
			{
				vector5 = this.lastDeadPoint - this.mRole.footMan.transform.position;
				vector5.y = 0f;
				Vector3 normalized = vector5;
				vector5 = this.mRole.footMan.transform.position + vector5.normalized * (this.chargeSpeed * Time.deltaTime);
				Vector3 remain = this.lastDeadPoint - vector5;
				remain.y = 0f;
				float num = Vector3.Angle(normalized.normalized, remain.normalized);
				float num2 = (this.lastDeadPoint - vector5).magnitude;
				if (num2 < 1E-05f || num > 89f)
				{
					vector5 = this.lastDeadPoint;
					this.chargeOver = true;
				}
			}
			else
			{
				vector5 = this.mSkillTargetLg.footMan.transform.position - this.mRole.footMan.transform.position;
				vector5.y = 0f;
				vector5 = this.mRole.footMan.transform.position + vector5.normalized * (this.chargeSpeed * Time.deltaTime);
				// Contact is a radius-1 check around the target's feet.
				if (xdSkillBase.isInCycle(this.mRole, this.mSkillTargetLg.footMan.transform.position, 1f))
				{
					// If the target is itself charging at this role, the target's skill applies
					// its own effect to this caster as well. This update then returns false before
					// moving the caster and before onChargeOver runs.
					xdSkillBase xzSkill = this.mSkillTargetLg.getSkill("xdSkillCharge");
					bool flag = false;
					if (xzSkill != null)
					{
						xdSkillCharge xdSkillCharge = (xdSkillCharge)xzSkill;
						if (xdSkillCharge.state == xdSkillNpc.skillState.skillShoot && xdSkillCharge.mSkillTargetLg == this.mRole)
						{
							xdSkillBase moduleNameInAllSkill = this.mSkillTargetLg.getModuleNameInAllSkill("xdSkillbdShangjiezhanshi");
							// With a "xdSkillbdShangjiezhanshi" module above quality 1, the first
							// spell-1 effect is switched to seasAddBuffTime with parameter 1. The
							// change is written into the effect object and is not reverted here.
							if (moduleNameInAllSkill != null && xdSkillCharge.skTpl.className == "xdSkillCharge" && moduleNameInAllSkill.skTpl.quality > 1)
							{
								xdSkillEffect xdSkillEffect = xdSkillCharge.spell1EffList[0];
								xdSkillEffect.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
								xdSkillEffect.addSubOpParam1 = 1f;
							}
							xdSkillCharge.goSkillEff(this.mRole, xdSkillCharge.mubiaojizhongFx, null);
							flag = true;
						}
					}
					xdSkillBase moduleNameInAllSkill2 = this.mRole.getModuleNameInAllSkill("xdSkillbdShangjiezhanshi");
					if (moduleNameInAllSkill2 != null && this.skTpl.className == "xdSkillCharge" && moduleNameInAllSkill2.skTpl.quality > 1)
					{
						// The same switch is applied to this skill's own effect, but at index 1 of
						// spell1EffList.
						xdSkillEffect xdSkillEffect2 = this.spell1EffList[1];
						xdSkillEffect2.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
						xdSkillEffect2.addSubOpParam1 = 1f;
					}
					base.goSkillEff(this.mSkillTargetLg, this.mubiaojizhongFx, null);
					// Only for non-allied targets, the caster and the target choose each other as
					// targets.
					if (this.isYemanchongzhuang && this.mSkillTargetLg.checkTargetRelative(this.mRole) != xdRolePropSpc.enuXdCampState.alliance)
					{
						this.mSkillTargetLg.chooseTarget(this.mRole.footMan);
						this.mRole.chooseTarget(this.mSkillTargetLg.footMan);
					}
					if (this.isSkillXisheng)
					{
						// The target is knocked 3.5 units along the direction captured at shoot
						// time, starting from its current position.
						Vector3 vector6 = this.jituiOrg * 3.5f;
						vector6 += this.mSkillTargetLg.footMan.transform.position;
						this.mSkillTargetLg.setRoleFlyForward(null, this.mRole.selfInZone, vector6, true, xdRolePropSpc.xdDamageInfo.def);
					}
					if (flag)
					{
						return false;
					}
					this.chargeOver = true;
				}
			}
			// The new position is written every frame, and the caster's zone entry is re-added so
			// zone queries see where it now stands.
			this.mRole.footMan.transform.position = vector5;
			Vector2 vector7 = xdAIGridPathFind.inst.transWorldPosToGridPos(this.mRole.footMan.transform.position);
			sceneZoneManager.inst.addZoneObject(this.mRole.selfInZone, false);
			if (this.chargeOver)
			{
				this.onChargeOver();
				this.mRole.autoChgSpeedAnmi = true;
				this.mRole.roleSpclState = enuRoleSpclMode.nl;
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Sets the caster's grid block on its current cell. If the cell the zone reports contains
	/// static grid, the block is set instead on the recorded death cell or on the live target's
	/// cell.
	/// </summary>
	private void onChargeOver()
	{
		Vector2 vector = xdAIGridPathFind.inst.transWorldPosToGridPos(this.mRole.footMan.transform.position);
		xdAIGridPathFind.inst.setLiveGridBlock(this.mRole.selfInZone, (int)vector.x, (int)vector.y, true);
		sceneZoneManager.inst.checkCycInRBList(this.mRole.selfInZone);
		xdGrid xdGrid = xdAIGridPathFind.inst.getXDGrid(this.mRole.selfInZone.inGridX, this.mRole.selfInZone.inGridY);
		if (xdGrid.isContainStaticGrid())
		{
			if (!this.mSkillTargetLg || this.mSkillTargetLg.isRoleDead() || this.mSkillTargetLg.mRecycleFlag)
			{
				xdAIGridPathFind.inst.setLiveGridBlock(this.mRole.selfInZone, this.lastDeadPointX, this.lastDeadPointY, true);
			}
			else
			{
				xdAIGridPathFind.inst.setLiveGridBlock(this.mRole.selfInZone, this.mSkillTargetLg.selfInZone.inGridX, this.mSkillTargetLg.selfInZone.inGridY, true);
			}
		}
		if (this.saveLg != null)
		{
			// Removing with a fresh delegate works because C# delegates compare equal when they
			// have the same target and the same method.
			this.saveLg.nXzFuncByPrevDeadList.Remove(new xdBaseRoleLogic.funcByPrevDead(this.onRolePrevDead));
			this.saveLg = null;
		}
		this.mRole.checkSeparateOverLapSelf();
		this.mRole.setStopWalk(true, false);
	}
}
