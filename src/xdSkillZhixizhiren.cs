/*
 * A single-target shot. On shoot it checks the target, plays an unbound muzzle effect and fires
 * shootAmmo at the target. The skill effect is applied later by onAmmoHit when the ammo lands.
 */
using UnityEngine;

public class xdSkillZhixizhiren : xdSkillBase
{    
    public GameObject qishouFx;      //起手待机状态
    public GameObject baofadianFx;        //枪口爆发点
    public GameObject beijizhongFx;         //命中目标点
    public GameObject shootAmmo;     //发射子弹
    public float ZiDanSuDu = 10;
    bool effectOk;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        var kb = ((xdSkillZhixizhiren)cpSkb);
        qishouFx = kb.qishouFx;
        baofadianFx = kb.baofadianFx;
        beijizhongFx = kb.beijizhongFx;
        shootAmmo = kb.shootAmmo;

        ZiDanSuDu = kb.ZiDanSuDu;

        setIsShootFaceTarget(true);
    }
    
    public override void startSkill()
    {
        if ((bool)qishouFx) //释放者起手特效
        {
            mRole.setHitFx(mRole, qishouFx.name, 0);
        }
    }
    public override void skillShoot()
    {
        // The shot is dropped unless the target exists, is alive, is neither a real building nor
        // recycled, and its relation is exactly against. Neutral and allied targets are skipped.
        if (mSkillTargetLg == null || mSkillTargetLg.isRoleDead() || mSkillTargetLg.isRealBuild() || mSkillTargetLg.mRecycleFlag ||
            mRole.checkTargetRelative(mSkillTargetLg) != xdRolePropSpc.enuXdCampState.against)
        {
            return;
        }
        if ((bool)baofadianFx)
        {
            mRole.setHitFxNoBind(mRole, baofadianFx.name, 0);
        }
        if (shootAmmo != null)
        {
            xdRolePropSpc.xdDamageInfo dinfo;
            // The ammo carries zero damage of type normalAmmo with physical attack type. The
            // skill's effect comes from onAmmoHit.
            dinfo.damage = 0; dinfo.type2 = dinfo.type = xdRolePropSpc.xdDamageTyp.normalAmmo; dinfo.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;
            //子弹，飞行期间保持目标是target类，
            var ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, mSkillTargetLg,
                shootAmmo.name, null, ZiDanSuDu, dinfo, onAmmoHit);
        }
        effectOk = false;
    }
    void onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
    {
        // The target may have died or been recycled while the ammo was in flight, in which case
        // nothing is applied.
        if (!hitAmmo.targetLg || hitAmmo.targetLg.isRoleDead() || hitAmmo.targetLg.mRecycleFlag)
        {
            return;
        }
        goSkillEff(hitAmmo.targetLg,beijizhongFx);
    }
    public override void cancelSkill()
    {
    }
}
