/*
 * Spawns a timed ammo at the target's feet, raised by gaoduOffset. Its overTimerAge comes from
 * skillEffectRange[0] and is shortened by one when the caster owns xdSkillbdShangjiangfengfan
 * above quality 1. When the ammo hits, onAmmoHit plays pengfaFx at the ammo's last position and
 * applies the effect to every qualifying role within skillEffectRange[1] of that point. It lifts
 * each role for which goSkillEff returns true. When a lift ends, notifyRoleFlyUpOver applies
 * goSkillEff2 to that role.
 */
using UnityEngine;
using System.Collections.Generic;
public class xdSkillHongliu : xdSkillBase
{
    public GameObject shootAmmo;
    public GameObject baofaFx0;
    public GameObject beijizhongFx0;
	public GameObject pengfaFx;
	public float gaoduOffset = 0.2f;
	
	public xdSkillHongliu()
	{
	}
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillHongliu	tplSkill = (xdSkillHongliu)cpSkb;
		shootAmmo = tplSkill.shootAmmo;
		baofaFx0 = tplSkill.baofaFx0;
		beijizhongFx0 = tplSkill.beijizhongFx0;
		pengfaFx = tplSkill.pengfaFx;
		gaoduOffset = tplSkill.gaoduOffset;
	}
	
	public override void startSkill()
	{

	}
	public override void skillShoot()
	{
		if(baofaFx0) mRole.setShootFx(mRole, baofaFx0.name);
		// mSkillTargetLg must be set here, since its footMan position is read without a check.
		Vector3		shootPos = mSkillTargetLg.footMan.transform.position;
		shootPos.y += gaoduOffset;
		// Start and end are the same point, so the ammo stays where it was spawned.
		xdAmmo ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, shootPos, shootPos, shootAmmo.name, null, 0, xdRolePropSpc.xdDamageInfo.def, onAmmoHit);
		ammo.isTimer = true;
		ammo.overTimerAge = skillEffectRange[0];
		//公共技能2单位，等级增益
		xdSkillBase	sbd = mRole.getModuleNameInAllSkill("xdSkillbdShangjiangfengfan");
		if((null != sbd) && (sbd.skTpl.quality>1))
		{
			// For example, 3 becomes 2, while 0.5 would become -0.5 and is clamped to 0.
			ammo.overTimerAge--;
			if(ammo.overTimerAge<0) ammo.overTimerAge=0;
		}
	}
    private void onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
	{
        if (pengfaFx != null)
        {
            Vector3 effpos = hitAmmo.lastPos;
            xdMapZoneSpc.xdFx.applyFx(this.pengfaFx.name, null, null, effpos, Vector3.one, Quaternion.identity, true, 1);
        }
		float		effectRange = skillEffectRange[1];
		
		List<xdMapZoneSpc.zoneObjectTyp> roleList = sceneZoneManager.inst.zoneRBObjList;
		lgList.Clear();
		for(int i=0;i<roleList.Count;i++)
		{
			xdMapZoneSpc.zoneObjectTyp roleItem = roleList[i];
			xdBaseRoleLogic _role = (xdBaseRoleLogic)roleItem.ftLg;
			if((null==_role) || _role.isRoleDead() || _role.mRecycleFlag || _role.isRealBuild()) continue;//死亡或不存在的角色
			if(roleItem == mRole.selfInZone) continue;
            // The area is centred on where the ammo ended, not on the caster.
            if (isInCycle(_role, hitAmmo.lastPos, effectRange) && goSkillConfirmEffectRelative(_role))
            {
                lgList.Add(_role);
            }
		}
		mSkillNeighbourCount = lgList.Count;
		for(int i=0;i<lgList.Count;i++)
		{
			xdBaseRoleLogic _mbrl = lgList[i];
			if(_mbrl!=null)
			{
				if (goSkillEff(_mbrl, beijizhongFx0))
                {
                    // Only roles for which goSkillEff reported true are lifted and later receive
                    // the second effect.
                    _mbrl.setRoleFlyUp(notifyRoleFlyUpOver);
                }
			}
		}

	}
    public void notifyRoleFlyUpOver(xdMapZoneSpc.zoneObjectTyp hitTarget, xdMapZoneSpc.zoneObjectTyp whoHitMe, xdRolePropSpc.xdDamageInfo _di)
    {
        xdBaseRoleLogic hitLg = hitTarget.ftLg as xdBaseRoleLogic;
        goSkillEff2(hitLg);
    }
}
