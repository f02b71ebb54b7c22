/*
 * Runs an area skill centred on the current skill target, or on the caster when that target is
 * absent, dead, recycled or a real building. startSkill plays the wind-up effects on the caster.
 * skillShoot plays the burst effects, then scans sceneZoneManager's RB list for living roles
 * within skillEffectRange[0] of the centre's foot position. Roles allied to the caster get
 * goSkillEff and the others get goSkillEff2, each with one extra effect index when the caster's
 * xdSkillbdAnyingxingtai skill has high enough quality. onCopyData copies the effect prefabs from
 * another instance of this class.
 */
using UnityEngine;

public class xdSkillAnyingBianzhi : xdSkillBase
{
    public GameObject qishou1Fx;

    public GameObject qishou2Fx;

    public GameObject qishou3Fx;

    public GameObject baofa1Fx;

    public GameObject baofa2Fx;

    public GameObject beijizhongEnmyFx;

    public GameObject beijizhongFx;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        var skn = (xdSkillAnyingBianzhi)cpSkb;

        qishou1Fx = skn.qishou1Fx;

        qishou2Fx = skn.qishou2Fx;

        qishou3Fx = skn.qishou3Fx;

        baofa1Fx = skn.baofa1Fx;

        baofa2Fx = skn.baofa2Fx;

        beijizhongEnmyFx = skn.beijizhongEnmyFx;

        beijizhongFx = skn.beijizhongFx;
    }

    /// <summary>
    /// Only the prefab names are passed on, and a null prefab is skipped; qishou2Fx is played with
    /// the extra argument 1 while qishou1Fx uses the default.
    /// </summary>
    public override void startSkill()
    {
        if (qishou1Fx)
        {
            mRole.setHitFx(mRole, qishou1Fx.name);
        }

        if (qishou2Fx)
        {
            mRole.setHitFx(mRole, qishou2Fx.name,1);
        }

        if (qishou3Fx)
        {
            mRole.setShootFx(mRole, qishou3Fx.name);
        }

    }
    public override void skillShoot()
    {
        xdBaseRoleLogic tgLg = null;

        // A target that fails any check falls back to the caster, so the area is always centred on
        // a role that can be positioned.
        if (mSkillTargetLg && !mSkillTargetLg.isRoleDead() && !mSkillTargetLg.isRealBuild() && !mSkillTargetLg.mRecycleFlag)
        {
            tgLg = mSkillTargetLg;
        }
        else
        {
            tgLg = mRole;
        }

        if (!tgLg)
        {
            tgLg = mRole;
        }

        // The burst effects are given mSkillTargetLg as it stands, while the area check below uses
        // the resolved centre tgLg.
        if (baofa1Fx != null)
        {
            mRole.setHitFxNoBind(mSkillTargetLg, baofa1Fx.name);
        }
        if (baofa2Fx != null)
        {
            mRole.setShootFx(mSkillTargetLg, baofa2Fx.name);
        }

        // The passive is looked up by module name. Null means the caster lacks it, and then only
        // effect index 0 is applied.
        xdSkillBase sbn = mRole.getModuleNameInAllSkill("xdSkillbdAnyingxingtai");

        float iff = skillEffectRange[0];

        for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
        {
            var zn = sceneZoneManager.inst.zoneRBObjList[i];
            var lg = zn.ftLg as xdBaseRoleLogic;

            // The caster's own zone entry is skipped, so the caster never receives its own area
            // effect. The centre role is included when it is not the caster.
            if (!lg || lg.isRoleDead() || lg.mRecycleFlag || lg.isRealBuild() || zn == mRole.selfInZone)
            {
                continue;
            }

            if (isInCycle(lg, tgLg.footMan.transform.position, iff))
            {
                if (mRole.checkTargetRelative(lg) == xdRolePropSpc.enuXdCampState.alliance)
                {
                    goSkillEff(lg, 0, beijizhongFx);
                    // Allies need quality above 4 for the second effect (index 1). Enemies below
                    // need only above 3.
                    if (sbn != null && sbn.skTpl.quality > 4)
                    {
                        goSkillEff(lg, 1, beijizhongFx);
                    }
                }
                else
                {
                    goSkillEff2(lg, 0, beijizhongEnmyFx);
                    if (sbn != null && sbn.skTpl.quality > 3)
                    {
                        goSkillEff2(lg, 1, beijizhongEnmyFx);
                    }
                }

            }
        }
    }
}
