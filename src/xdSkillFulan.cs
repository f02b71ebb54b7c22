/*
 * Works as a toggle: each startSkill call flips skillOpening. Opening spawns a looping effect
 * fixed to the caster's footMan and turns on per-frame skillShootExUpdate calls. Closing closes
 * that effect and turns the updates off. While the skill is open, skillShootExUpdate adds up frame
 * time and fires a pulse every hitEffectTime, which is skillEffectRange[0]. A pulse applies the
 * effect to every qualifying role within hitRange, which is skillEffectRange[1], and applies
 * goSkillEff2 to the caster. If the caster dies or is recycled, the skill shuts itself down and
 * reports false through mCallBackSkillOpen.
 */
using UnityEngine;
using System.Collections.Generic;
public class xdSkillFulan : xdSkillBase
{
	public GameObject			jinengkaiqiFx0;
	
	/// <summary>
	/// Startup value only, because startSkill overwrites it from skillEffectRange[0] on every call.
	/// </summary>
	private float				hitEffectTime=1;
    private float				hitEffectAge;
	private float				hitRange;
    private xdMapZoneSpc.xdFx   jinengkaiqiObjFx;

    public xdSkillFulan()
    {
	}
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillFulan tplSkill = (xdSkillFulan)cpSkb;
		jinengkaiqiFx0 = tplSkill.jinengkaiqiFx0;
		setIsShootFaceTarget(false);
	}
	public override void initSkill()
	{
		skillOpening = false;
	}
	public override void startSkill()
	{
		hitEffectTime = skillEffectRange[0];
		hitRange = skillEffectRange[1];
		// Despite its name, this holds the new state: true when the skill was closed and is now
		// opening.
		bool	bOldSkillOpening = !skillOpening;
		if(bOldSkillOpening)
		{
			if(jinengkaiqiFx0 != null) 
			{
				jinengkaiqiObjFx = mRole.setHitFx(mRole, jinengkaiqiFx0.name);
				jinengkaiqiObjFx.setLoopPlay(-1);
				jinengkaiqiObjFx.setFixSubOrg(mRole.footMan);
			}
			// Starting the age at the full interval makes the first pulse fire on the first update
			// after opening. For example, with an interval of 2, the age is 2, which is at least
			// 2, so the pulse fires at once.
			hitEffectAge = hitEffectTime;
			setIsSkillShootExUpdate(true);
		}
		else
		{
			if(jinengkaiqiObjFx != null)
			{
				jinengkaiqiObjFx.closeFx();
				jinengkaiqiObjFx = null;
			}
			setIsSkillShootExUpdate(false);
		}
		skillOpening = bOldSkillOpening;
	}
	public override void cancelSkill()
	{

	}
    /// <summary>
    /// 执行技能伤害
    /// </summary>
	public override void skillShoot()
	{

	}
	public override void skillShootExUpdate()
	{
		if(skillOpening)
		{
			hitEffectAge += Time.deltaTime;
			// With an interval of 1.5 and frames of 0.5, pulses fire on opening and then on every
			// third frame.
			if(hitEffectAge >= hitEffectTime)
			{
				List<xdMapZoneSpc.zoneObjectTyp> roleList = sceneZoneManager.inst.zoneRBObjList;
				lgList.Clear();
				for(int i=0; i<roleList.Count; i++)
				{
					xdMapZoneSpc.zoneObjectTyp roleItem = roleList[i];
					xdBaseRoleLogic _role = (xdBaseRoleLogic)roleItem.ftLg;
					if((null==_role) || _role.isRoleDead() || _role.mRecycleFlag || _role.isRealBuild()) continue;//死亡或不存在的角色
					//! 是否需要和目标比较确定位置
					if(mRole.isViewWithTargetGrid(_role.selfInZone, mRole.selfInZone, hitRange) && goSkillConfirmEffectRelative(_role))
					{
						lgList.Add(_role);
					}
				}
				mSkillNeighbourCount = lgList.Count;
				for(int i=0; i<lgList.Count; i++)
				{
					xdBaseRoleLogic _mbrl = lgList[i];
					if(_mbrl != null)
					{
						goSkillEff( _mbrl );
					}
				}
				goSkillEff2( mRole );
				// The age is reset to zero rather than reduced by the interval, so any overshoot
				// within a frame is dropped and pulses can drift later.
				hitEffectAge = 0;
			}
			// This check comes after the pulse, so a pulse can still fire in the same frame the
			// caster is found dead.
			if(mRole.isRoleDead() || mRole.mRecycleFlag)
			{
				skillOpening = false;
				if(jinengkaiqiObjFx != null)
				{
					jinengkaiqiObjFx.closeFx();
					jinengkaiqiObjFx = null;
				}
				setIsSkillShootExUpdate(false);
				if(mCallBackSkillOpen!=null) mCallBackSkillOpen(skillOpening);
			}
		}
	}
}
