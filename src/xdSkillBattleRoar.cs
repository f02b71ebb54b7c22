/*
 * A roar skill. startSkill plays start-up effects on the caster. skillShoot plays two burst
 * effects, applies the skill effect to the caster itself, and then applies a second effect to
 * every valid nearby role that passes the view and relation checks. skillShootUpdate returns false
 * straight away.
 */
using UnityEngine;

public class xdSkillBattleRoar : xdSkillBase
{    
    public GameObject commonFx;      
    public GameObject xuliFx;      
    public GameObject baofa0Fx;        //爆发点0 起点
    public GameObject baofa1Fx;        //爆发点1 中心
    public GameObject direnbeijizhongFx; //地人命中目标点

    public override void onCopyData(xdSkillBase cpSkb)
    {
        // The cast assumes cpSkb is an xdSkillBattleRoar, and all five effect prefabs are copied
        // by reference.
        var kb = ((xdSkillBattleRoar)cpSkb);
        commonFx = kb.commonFx;
        xuliFx = kb.xuliFx;
        baofa0Fx = kb.baofa0Fx;
        baofa1Fx = kb.baofa1Fx;
        direnbeijizhongFx = kb.direnbeijizhongFx;
    }

    public override void startSkill()
    {
        if ((bool)commonFx) //起手特效
        {
            mRole.setHitFx(mRole, commonFx.name, 1);
        }
        if ((bool)xuliFx)
        {
            mRole.setHitFx(mRole, xuliFx.name, 0);
        }
    }
    public override void skillShoot()
    {
        if ((bool)baofa0Fx)
        {
            mRole.setHitFx(mRole, baofa0Fx.name, 0);
        }
        if ((bool)baofa1Fx)
        {
            mRole.setHitFx(mRole, baofa1Fx.name, 1);
        }
        // The caster's own effect is skipped when it is recycled, dead or a real building, but the
        // area pass below still runs.
        if (!mRole.mRecycleFlag && !mRole.isRoleDead() && !mRole.isRealBuild())
        {
            goSkillEff(mRole);
        }
        // skillEffectRange[0] is the radius given to isViewWithTargetGrid. A role joins lgList
        // only if it is in that view range and goSkillConfirmEffectRelative2 accepts it.
        float skleftr = skillEffectRange[0];
        lgList.Clear();
        for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
        {
            var rbzone = sceneZoneManager.inst.zoneRBObjList[i];
            var hwRole = (xdBaseRoleLogic)rbzone.ftLg;
            if (!hwRole || hwRole.isRoleDead() || hwRole.mRecycleFlag || hwRole.isRealBuild() || rbzone == mRole.selfInZone)
            {
                continue;
            }
            if (mRole.isViewWithTargetGrid(hwRole.selfInZone, mRole.selfInZone, skleftr) && goSkillConfirmEffectRelative2(hwRole))
            {
                lgList.Add(hwRole);
            }
        }
        // The count is stored before any goSkillEff2 call, so it already holds the full total, for
        // example 3 when three roles qualified.
        mSkillNeighbourCount = lgList.Count;
        for (int i = 0; i < lgList.Count; i++)
        {
            var hwRole = lgList[i];
            if (hwRole != null)
            {
                goSkillEff2(hwRole, direnbeijizhongFx);
            }
        }
    }
    public override void cancelSkill()
    {
    }
    public override bool skillShootUpdate()
    {
        return false;
    }
}
