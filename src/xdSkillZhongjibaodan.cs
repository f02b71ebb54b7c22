/*
 * A thrown bomb with splash. skillShoot launches shootAmmo from a point ahead of and above the
 * caster toward a landing point skillEffectRange[0] away, and stores the throw direction in
 * baozhaVtoR. The ammo's hit check calls onAmmoHit, which ignores allied, neutral and building
 * hits, orients the landing effect along baozhaVtoR, applies goSkillEff to the role hit, and
 * applies goSkillEff2 to other roles caught by goSkillEffFan.
 */
using UnityEngine;

public class xdSkillZhongjibaodan : xdSkillBase
{    
    public GameObject shootAmmo;     //发射子弹
    public GameObject qishouFx;
    public GameObject baofadianFx;        //枪口爆发点
    public GameObject luodiFx;
    public GameObject beijizhongFx;         //命中目标点
    public float ballBaseHeight;//球基点高
    public float ballBaseDirect;//球基点与角色朝向之偏离距离
    public float jianFeiSuDu = 10;//肩飞速度
    /// <summary>
    /// Throw direction written by skillShoot and read by onAmmoHit for the landing effect's facing
    /// and the fan test.
    /// </summary>
    public Vector3 baozhaVtoR= Vector3.zero;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        var kb = ((xdSkillZhongjibaodan)cpSkb);
        shootAmmo = kb.shootAmmo;
        qishouFx = kb.qishouFx;
        baofadianFx = kb.baofadianFx;
        luodiFx = kb.luodiFx;
        beijizhongFx = kb.beijizhongFx;

        ballBaseHeight = kb.ballBaseHeight;
        ballBaseDirect = kb.ballBaseDirect;
        jianFeiSuDu = kb.jianFeiSuDu;
    }
    public override void initSkill()
    {
    }
    public override void onDestorySelf()
    {
    }
    bool onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHitMe)
    {
        if (hitWho)
        {
            // Returning true here applies nothing for allied, neutral or real-building hits. A
            // null hitWho still reaches the blast.
            if (hitWho.checkTargetRelative(mRole) == xdRolePropSpc.enuXdCampState.alliance || hitWho.checkTargetRelative(mRole) == xdRolePropSpc.enuXdCampState.neutral || hitWho.isRealBuild())
            {
                return true;//中立与同盟不计算
            }
        }
        if ((bool)luodiFx)
        {
            xdMapZoneSpc.xdFx fx = xdMapZoneSpc.xdFx.applyFx(luodiFx.name, null, null, hitAmmo.geroy.transform.position, hitAmmo.geroy.transform.localScale, Quaternion.identity, true, 1);
            fx.fx.transform.forward = baozhaVtoR;
        }
        if (hitWho != null)
        {
            goSkillEff(hitWho, beijizhongFx);
        }
        //范围伤害
        var skleftr = skillEffectRange[3];
        lgList.Clear();
        for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
        {
            var rbzone = sceneZoneManager.inst.zoneRBObjList[i];
            var hwRole = (xdBaseRoleLogic)rbzone.ftLg;
            if (!hwRole || hwRole.isRoleDead() || hwRole.mRecycleFlag || hwRole.isRealBuild() || rbzone == mRole.selfInZone || hitWho==hwRole)
            {
                continue;
            }
            if (goSkillEffFan(hwRole, baozhaVtoR, skleftr, skillEffectRange[2] * 0.5f, beijizhongFx) && goSkillConfirmEffectRelative2(hwRole))
            {
                lgList.Add(hwRole);
            }
        }
        // The neighbour count is stored before goSkillEff2 runs for each role.
        mSkillNeighbourCount = lgList.Count;
        for (int i = 0; i < lgList.Count; i++)
        {
            var hwRole = lgList[i];
            if (hwRole != null)
            {
                goSkillEff2(hwRole, beijizhongFx);
            }
        }
        return false;
    }
    
    public override void startSkill()
    {
        if ((bool)qishouFx) //起手特效
        {
            mRole.setHitFx(mRole, qishouFx.name, 1);
        }
    }
    public override void skillShoot()
    {
        if ((bool)baofadianFx)
        {
            mRole.setShootFx(mRole, baofadianFx.name, 0);
        }
        //手雷飞行
        xdRolePropSpc.xdDamageInfo dinfo;
        dinfo.damage = 0; dinfo.type2 = dinfo.type = xdRolePropSpc.xdDamageTyp.normalAmmo; dinfo.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;
        Vector3 endPos;
        Vector3 tmpToR;
        if (mSkillTargetLg)
        {
            // Toward a target, the landing point is flattened. An offset of (3, 1, 4) becomes
            // (0.6, 0, 0.8), and with skillEffectRange[0] at 10 it lands 6 and 8 units off on x
            // and z. baozhaVtoR keeps the vertical part.
            tmpToR = mSkillTargetLg.footMan.transform.position - mRole.footMan.transform.position;
            endPos = tmpToR;
            endPos.y = 0;
            endPos = mRole.footMan.transform.position + endPos.normalized * skillEffectRange[0];
        }
        else
        {
            // Without a target, the caster's forward is used unflattened, so the landing point is
            // skillEffectRange[0] along it.
            tmpToR = mRole.footMan.transform.forward;
            endPos = mRole.footMan.transform.position + tmpToR * skillEffectRange[0];
        }
        baozhaVtoR = tmpToR.normalized;
        var bzDirectBase = mRole.footMan.transform.position + ballBaseDirect * tmpToR.normalized;
        // The launch height scales with the caster's x scale. For example, a ballBaseHeight of 1.5
        // on a caster scaled 2 lifts the launch point by 3.
        bzDirectBase.y += ballBaseHeight * mRole.footMan.transform.localScale.x;
        var ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, bzDirectBase, endPos,
            shootAmmo.name, null, jianFeiSuDu, dinfo, null);
        // The hit handler is attached after creation, and skillEffectRange[1] sets its hit range.
        ammo.funcHandleCheckHit = onAmmoHit;
        ammo.checkHitRange = skillEffectRange[1];
        ammo.avgSpeed = true;
        var fxpp = ammo.geroy.transform.localPosition;
        fxpp.y = bzDirectBase.y;
        ammo.geroy.transform.localPosition = fxpp;
        ammo.setAvgApplyManHigh(true);
    }
}
