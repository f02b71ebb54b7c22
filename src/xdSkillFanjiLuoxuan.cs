/*
 * Triggers a spinning counter-strike from hurt events rather than from its own shoot. startSkill
 * registers myRoleByHurt and myRoleByModuleTrans on the role, and cancelSkill removes both. When
 * the role is hurt outside its cooldown, outside click-shoot and while no spin is playing, a
 * random roll may hit every eligible role in view range and start the spin animation. The spin
 * runs with noShowAllAnimPlay set. skillShootUpdate counts down the cooldown and the remaining
 * spin time, restoring the previous animation when the spin ends, and always returns false.
 * myRoleByModuleTrans replays the spin after a model change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class xdSkillFanjiLuoxuan : xdSkillBase
{
	public GameObject direnbeijizhongFx;

	public GameObject baofaFx;

	public float playRotAnimSpeed = 1f;

	/// <summary>
	/// Cooldown in seconds between triggers; it is set to 0.3 on each trigger.
	/// </summary>
	private float chufajiangeAge;

	/// <summary>
	/// Remaining spin time. It falls by the animation speed times deltaTime, so a speed-2 clip of
	/// length 1 ends after 0.5 s.
	/// </summary>
	private float luoxuanAnimAge;

	private float luoxuanAnimLength;

	private float luoxuanAnimSpeed;

	public xdSkillFanjiLuoxuan()
	{
	}

	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillFanjiLuoxuan xdSkillFanjiLuoxuan = (xdSkillFanjiLuoxuan)cpSkb;
		this.playRotAnimSpeed = xdSkillFanjiLuoxuan.playRotAnimSpeed;
		this.baofaFx = xdSkillFanjiLuoxuan.baofaFx;
		this.direnbeijizhongFx = xdSkillFanjiLuoxuan.direnbeijizhongFx;
	}

	public override void initSkill()
	{
		// Falls back to "common" when the role has no animation named by skillAnimName.
		if (!this.mRole.isFootManActExist(this.skillAnimName))
		{
			this.skillAnimName = "common";
		}
	}

	public override void startSkill()
	{
		this.mRole.nXzFuncByHurtList.Add(new xdBaseRoleLogic.funcByHurt(this.myRoleByHurt));
		this.mRole.nXzFuncByModuleTransList.Add(new xdBaseRoleLogic.funcByModuleTrans(this.myRoleByModuleTrans));
		this.luoxuanAnimAge = 0f;
		this.luoxuanAnimLength = 0f;
		this.luoxuanAnimSpeed = 0f;
	}

	public override void cancelSkill()
	{
		this.mRole.nXzFuncByHurtList.Remove(new xdBaseRoleLogic.funcByHurt(this.myRoleByHurt));
		this.mRole.nXzFuncByModuleTransList.Remove(new xdBaseRoleLogic.funcByModuleTrans(this.myRoleByModuleTrans));
		// If the skill is cancelled mid-spin, the previous animation is restored at once so the
		// role is not left in the spin pose with attacks blocked.
		if (this.luoxuanAnimAge > 0f && this.mRole.noShowAllAnimPlay)
		{
			this.resetPrevAnim();
		}
	}

	public override bool skillShootUpdate()
	{
		if (this.chufajiangeAge > 0f)
		{
			this.chufajiangeAge -= Time.deltaTime;
			if (this.chufajiangeAge < 0f)
			{
				this.chufajiangeAge = 0f;
			}
		}
		if (this.luoxuanAnimAge > 0f && this.mRole.noShowAllAnimPlay)
		{
			this.luoxuanAnimAge -= this.luoxuanAnimSpeed * Time.deltaTime;
			if (this.luoxuanAnimAge <= 0f)
			{
				this.resetPrevAnim();
			}
		}
		return false;
	}

	private void resetPrevAnim()
	{
		this.mRole.noShowAllAnimPlay = false;
		this.mRole.blockAttack = false;
		// A special action is replayed. An empty or attack state returns to root, and any other
		// state is set again.
		if (this.mRole.footManActState == footManLogic.enuFootManAct.spcAct)
		{
			this.mRole.resetFootManAct(this.mRole.getCurrentAnimFootMan());
		}
		else if (this.mRole.footManActState == footManLogic.enuFootManAct.empty || this.mRole.footManActState == footManLogic.enuFootManAct.attack)
		{
			this.mRole.setFootManAct(footManLogic.enuFootManAct.root);
		}
		else
		{
			this.mRole.setFootManAct(this.mRole.footManActState);
		}
	}

	private void myRoleByModuleTrans(bool orgRole)
	{
		// After a module swap the spin animation is set again on the new model. Its time is
		// derived from the stored progress, and length, remaining time and speed are re-read from
		// the new state.
		if (this.luoxuanAnimAge > 0f && this.mRole.noShowAllAnimPlay)
		{
			this.mRole.noShowAllAnimPlay = false;
			footManLogic.enuFootManAct footManActState = this.mRole.footManActState;
			AnimationState animationState = this.mRole.setFootManAct(this.skillAnimName, true, false, this.playRotAnimSpeed);
			animationState.time = animationState.length - (1f - this.luoxuanAnimAge / this.luoxuanAnimLength);
			this.luoxuanAnimAge = animationState.length - animationState.time;
			this.luoxuanAnimLength = animationState.length;
			this.luoxuanAnimSpeed = animationState.speed;
			// The saved action state is restored so that playing the spin does not change the
			// role's tracked footManActState.
			this.mRole.footManActState = footManActState;
			this.mRole.noShowAllAnimPlay = true;
		}
	}

	private void myRoleByHurt(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit)
	{
		if (this.chufajiangeAge <= 0f)
		{
			if (!this.mRole.isSkillInClickShootState())
			{
				if (this.luoxuanAnimAge <= 0f)
				{
					if (!this.mRole.noShowAllAnimPlay)
					{
						// Trigger chance = skillEffectRange[0] + skillEffectRange[2] * quality,
						// plus 0.03 if the module's quality is above 2 and another 0.02 if it is
						// above 3. For example, 0.1 + 0.02 * 3 = 0.16 becomes 0.21 with a
						// quality-4 module.
						float num = this.skillEffectRange[0] + this.skillEffectRange[2] * (float)this.skTpl.quality;
						xdSkillBase moduleNameInAllSkill = this.mRole.getModuleNameInAllSkill("xdSkillbdZhangepaoxiao");
						if (moduleNameInAllSkill != null)
						{
							if (moduleNameInAllSkill.skTpl.quality > 2)
							{
								num += 0.03f;
							}
							if (moduleNameInAllSkill.skTpl.quality > 3)
							{
								num += 0.02f;
							}
						}
						float num2 = UnityEngine.Random.Range(0f, 0.999999f);
						if (num2 < num)
						{
							// An attack in progress is cancelled, and further attacks stay blocked
							// until resetPrevAnim clears blockAttack.
							if (this.mRole.mFAtAttack)
							{
								this.mRole.cancleAttack(true);
								this.mRole.blockAttack = true;
							}
							if (this.baofaFx)
							{
								this.mRole.setHitFx(this.mRole, this.baofaFx.name, 0);
							}
							float num3 = this.skillEffectRange[1];
							this.lgList.Clear();
							for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
							{
								xdMapZoneSpc.zoneObjectTyp zoneObjectTyp = sceneZoneManager.inst.zoneRBObjList[i];
								xdBaseRoleLogic xdBaseRoleLogic = (xdBaseRoleLogic)zoneObjectTyp.ftLg;
								if (!(xdBaseRoleLogic == null) && !xdBaseRoleLogic.isRoleDead() && !xdBaseRoleLogic.mRecycleFlag && !xdBaseRoleLogic.isRealBuild() && zoneObjectTyp != this.mRole.selfInZone)
								{
									// The area is a view-range check of radius
									// skillEffectRange[1]. There is no ally filter here beyond
									// goSkillConfirmEffectRelative.
									if (this.mRole.isViewWithTargetGrid(xdBaseRoleLogic.selfInZone, this.mRole.selfInZone, num3) && base.goSkillConfirmEffectRelative(xdBaseRoleLogic))
									{
										this.lgList.Add(xdBaseRoleLogic);
									}
								}
							}
							this.mSkillNeighbourCount = this.lgList.Count;
							for (int j = 0; j < this.lgList.Count; j++)
							{
								xdBaseRoleLogic xdBaseRoleLogic2 = this.lgList[j];
								if (xdBaseRoleLogic2 != null)
								{
									base.goSkillEff(xdBaseRoleLogic2, this.direnbeijizhongFx, null);
								}
							}
							footManLogic.enuFootManAct footManActState = this.mRole.footManActState;
							AnimationState animationState = this.mRole.setFootManAct(this.skillAnimName, true, false, this.playRotAnimSpeed);
							this.luoxuanAnimLength = animationState.length;
							this.luoxuanAnimAge = animationState.length;
							this.luoxuanAnimSpeed = animationState.speed;
							this.mRole.footManActState = footManActState;
							this.chufajiangeAge = 0.3f;
							this.mRole.noShowAllAnimPlay = true;
						}
					}
				}
			}
		}
	}
}
