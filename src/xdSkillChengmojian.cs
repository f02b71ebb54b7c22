/*
 * Fires one projectile through xdAmmoMgr. When it lands, applies the skill's effects to every
 * eligible role within skillEffectRange[0] of the impact point. skillShoot aims at mSkillTargetLg
 * when that role is alive, not recycling and not a real build; otherwise it passes positions
 * instead of a role. The onAmmoHit callback receives the landed ammo and runs the area search, so
 * all damage work happens at impact time rather than at shoot time.
 */
using UnityEngine;
using xdRolePropSpc;

public class xdSkillChengmojian : xdSkillBase
{
    public GameObject shootAmmo;
    public GameObject qishouFx;
    public GameObject baofadianFx;
    public GameObject luodiFx;
    public GameObject beijizhongFx;
    /// <summary>
    /// isShootPoint1 selects shoot point 1 instead of 0. jianFeiSuDu is passed as the ammo speed
    /// and jianFeiHuDu becomes the ammo's arcFlyHeightSpeed.
    /// </summary>
    public bool isShootPoint1 = false;
    public float jianFeiSuDu = 10;
    public float jianFeiHuDu = 10;
    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillChengmojian c = (xdSkillChengmojian)cpSkb;
        shootAmmo = c.shootAmmo;
        qishouFx = c.qishouFx;
        baofadianFx = c.baofadianFx;
        luodiFx = c.luodiFx;
        beijizhongFx = c.beijizhongFx;
        isShootPoint1 = c.isShootPoint1;
        jianFeiSuDu = c.jianFeiSuDu;
        jianFeiHuDu = c.jianFeiHuDu;
    }


    //------------------------------------------------
    public override void startSkill()
    {
        if (qishouFx)
        {
            mRole.setHitFx(mRole, qishouFx.name, 1);
        }
    }


    public override void skillShoot()
    {
        // The projectile carries zero damage of type hurtMayBlock, physical; the actual effects
        // come from goSkillEff inside onAmmoHit.
        xdDamageInfo damageInfo = new xdDamageInfo();
        damageInfo.damage = 0;
        xdDamageTyp tempType = xdDamageTyp.hurtMayBlock;
        damageInfo.type2 = tempType;
        damageInfo.type = tempType;
        damageInfo.attackType = xdDamageAttackTyp.physical;

        xdAmmo ammo = null;
        if (mSkillTargetLg && (!mSkillTargetLg.isRoleDead()) && (!mSkillTargetLg.mRecycleFlag) && (!mSkillTargetLg.isRealBuild()))
        {
            // bindMount on the shared manager is raised only around this single spawn call and put
            // back to 0 right after, so other spawns keep using mount 0.
            if (isShootPoint1)
                xdAmmoMgr.inst.bindMount = 1;
            ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, mSkillTargetLg, shootAmmo.name, null, jianFeiSuDu, damageInfo, onAmmoHit);
            if (isShootPoint1)
                xdAmmoMgr.inst.bindMount = 0;
        }
        else
        {
            if (isShootPoint1)
                xdAmmoMgr.inst.bindMount = 1;
            // Fallback path: passes the caster's chosen shoot point position and the caster's own
            // footMan position instead of a target role.
            ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(
                mRole, mRole.getFootManShootPoint(isShootPoint1 ? 1 : 0).transform.position,
                mRole.footMan.transform.position, shootAmmo.name, null, jianFeiSuDu, damageInfo, onAmmoHit);
            if (isShootPoint1)
                xdAmmoMgr.inst.bindMount = 0;
        }
        // Applied after either branch, so both targeted and positional shots get the same arc
        // setting.
        ammo.arcFlyHeightSpeed = jianFeiHuDu;
    }


    //-------------------------------------------------
    private void onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
    {
        // hitAmmo.lastPos is both where the landing fx appears and the centre of the enemy search
        // below.
        if (luodiFx)
        {
            xdMapZoneSpc.xdFx o = xdMapZoneSpc.xdFx.applyFx(luodiFx.name, null, null, hitAmmo.lastPos);
        }
        lgList.Clear();
        //查找爆炸范围内的敌人
        {
            int i;
            xdMapZoneSpc.zoneObjectTyp zoneTyp;
            for (i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
            {
                zoneTyp = sceneZoneManager.inst.zoneRBObjList[i];
                xdBaseRoleLogic lgTar = zoneTyp.ftLg as xdBaseRoleLogic;
                if (!lgTar) continue;
                if (lgTar.isRoleDead() || lgTar.mRecycleFlag || lgTar.isRealBuild()) continue;
                if (zoneTyp == mRole.selfInZone) continue;
                if (isInCycle(lgTar, hitAmmo.lastPos, skillEffectRange[0]) && goSkillConfirmEffectRelative(lgTar))
                {
                    lgList.Add(lgTar);
                }
            }
        }
        // If the caster also owns xdSkillbdShanmaijuren above quality 2 and this template's
        // className is "xdSkillShanbeng", spell1EffList[1] is switched to seasAddBuffTime with
        // parameter 1.0 before each hit. The change stays on that effect object for later casts.
        xdSkillBase thisSkill = mRole.getModuleNameInAllSkill("xdSkillbdShanmaijuren");
        // Count stored before effects run, matching the number of roles about to be hit.
        mSkillNeighbourCount = lgList.Count;
        for (int i = 0; i < lgList.Count; i++)
        {
            xdBaseRoleLogic lgTar = lgList[i];
            if (lgTar != null)
            {
                if (thisSkill != null && skTpl.className == "xdSkillShanbeng" && thisSkill.skTpl.quality > 2)
                {
                    xdSkillEffect eff = spell1EffList[1];
                    eff.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
                    eff.addSubOpParam1 = 1.0f;
                }
                goSkillEff(lgTar, beijizhongFx);
            }
        }
    }
}
