/*
 * Fires an arcing shell. skillShoot aims at the current target when it is alive and not recycled,
 * or otherwise at the role's own feet, and sets the projectile's arc height speed. On landing,
 * onAmmoHit draws the landing effect and applies goSkillEff to every role within
 * skillEffectRange[2] of the landing point that goSkillConfirmEffectRelative accepts. A target
 * outside the distance band from [0] to [1] cancels the shot.
 */
using UnityEngine;

/// <summary>
/// 红炮发射技能：抛射炮弹，落地后对范围内的目标生效
/// </summary>
public class xdSkillHongpao : xdSkillBase
{

    public GameObject shootAmmo;
    public GameObject qishouFx;
    public GameObject baofadianFx;
    public GameObject luodiFx;
    public GameObject beijizhongFx;
    public float jianFeiSuDu = 10;
    public float jianFeiHuDu = 10;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillHongpao ld = (xdSkillHongpao)cpSkb;
        this.shootAmmo = ld.shootAmmo;
        this.qishouFx = ld.qishouFx;
        this.baofadianFx = ld.baofadianFx;
        this.luodiFx = ld.luodiFx;
        this.beijizhongFx = ld.beijizhongFx;
        this.jianFeiSuDu = ld.jianFeiSuDu;
        this.jianFeiHuDu = ld.jianFeiHuDu;
    }
    public override void startSkill()
    {
        if (this.qishouFx)
        {
            mRole.setHitFx(mRole, this.qishouFx.name);
        }
    }

    public override void skillShoot()
    {
        // With a target, the distance between the two footMan positions must lie within [0] to [1]
        // inclusive; a band of 3 to 12 rejects 2.5 and 12.5. Without a target this check is
        // skipped.
        if (this.mSkillTargetLg != null)
        {
            float distance = Vector3.Distance(mRole.footMan.transform.position, this.mSkillTargetLg.footMan.transform.position);
            if (distance < this.skillEffectRange[0] || distance > this.skillEffectRange[1])
            {
                return;
            }
        }
        xdRolePropSpc.xdDamageInfo damageData = new xdRolePropSpc.xdDamageInfo();
        damageData.damage = 0;
        damageData.type2 = damageData.type = xdRolePropSpc.xdDamageTyp.normal;
        damageData.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;

        xdAmmo ammo = null;
        // A live target is tracked as a role; otherwise the shell flies from the shoot point down
        // to the role's own position.
        if (this.mSkillTargetLg && !this.mSkillTargetLg.isRoleDead() && !this.mSkillTargetLg.mRecycleFlag)
        {
            ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(
                mRole, this.mSkillTargetLg,
                this.shootAmmo.name, null, this.jianFeiSuDu,
                damageData,
                onAmmoHit
                );
        }
        else
        {
            ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(
                mRole, mRole.getFootManShootPoint(0).transform.position,
                mRole.footMan.transform.position,
                this.shootAmmo.name, null, this.jianFeiSuDu,
                damageData,
                onAmmoHit
                );
        }
        // jianFeiHuDu becomes the arc height speed of whichever projectile was made.
        ammo.arcFlyHeightSpeed = this.jianFeiHuDu;
    }

    private void onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
    {
        if(this.luodiFx){
            xdMapZoneSpc.xdFx.applyFx(this.luodiFx.name, null, null, hitAmmo.lastPos, Vector3.one, Quaternion.identity, true);
        }

        // Unlike the mine skill, this loop does not filter out real builds.
        this.lgList.Clear();
        for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
        {
            xdMapZoneSpc.zoneObjectTyp zoXod = sceneZoneManager.inst.zoneRBObjList[i];
            xdBaseRoleLogic targetRole = (xdBaseRoleLogic)zoXod.ftLg;
            if (!targetRole
                || targetRole.isRoleDead()
                || targetRole.mRecycleFlag
                || zoXod == mRole.selfInZone)
            {
                continue;
            }
            // The circle is centered on the projectile's last position, with skillEffectRange[2]
            // as its radius.
            if (xdSkillBase.isInCycle(targetRole, hitAmmo.lastPos, this.skillEffectRange[2])
                && this.goSkillConfirmEffectRelative(targetRole))
            {
                this.lgList.Add(targetRole);
            }
        }
        // Stores the number of caught roles before the effects are applied.
        this.mSkillNeighbourCount = this.lgList.Count;
        for (int i = 0; i < this.lgList.Count; i++)
        {
            xdBaseRoleLogic goTarget = this.lgList[i];
            if (goTarget != null)
            {
                this.goSkillEff(goTarget, this.beijizhongFx, null);
            }
        }
    }
}
