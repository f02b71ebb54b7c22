/*
 * Runs a roar skill that applies goSkillEff to the caster. It then either hits every living
 * non-building role within skillEffectRange[0] of the caster, or only the current target when
 * isSingle is set. Each role that goSkillEff2 succeeds on is set to attack the caster. If that
 * role is the main player, the battle scene is told to play its change-choose with ChangeBySkill.
 * With a caster passive xdSkillbdZhangepaoxiao above quality 1, the area version first changes the
 * first secondary effect to add buff time.
 */
using UnityEngine;

public class xdSkillZhandounuhou : xdSkillBase
{
    public GameObject qishouFx;

    public GameObject qishou2Fx;

    public GameObject baofaFx;

    public GameObject baofa2Fx;

    public GameObject beijizhongFx0;

    public GameObject beijizhongFx1;

    public bool isSingle;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        var skn = (xdSkillZhandounuhou)cpSkb;

        qishouFx = skn.qishouFx;
        qishou2Fx = skn.qishou2Fx;
        baofaFx = skn.baofaFx;
        baofa2Fx = skn.baofa2Fx;

        beijizhongFx0 = skn.beijizhongFx0;
        beijizhongFx1 = skn.beijizhongFx1;

        isSingle = skn.isSingle;
    }

    public override void initSkill()
    {
    }

    public override void startSkill()
    {
        if (qishouFx)
        {
            mRole.setHitFx(mRole, qishouFx.name);
        }

        if (qishou2Fx)
        {
            mRole.setHitFx(mRole, qishou2Fx.name);
        }
    }
    public override void skillShoot()
    {

        if (baofaFx)
        {
            mRole.setHitFx(mRole, baofaFx.name);
        }

        if (baofa2Fx)
        {
            mRole.setHitFx(mRole, baofa2Fx.name, 1);
        }

        goSkillEff(mRole);
        // The area branch has no camp test of its own, so roles of any camp in range reach
        // goSkillEff2.
        if (!isSingle)
        {
            float fflk = 0f;

            xdSkillBase sbn = mRole.getModuleNameInAllSkill("xdSkillbdZhangepaoxiao");
            if (sbn != null && sbn.skTpl.quality > 1)
            {
                fflk = 1f;
            }


            bool succ = false;
            var RoleRange = skillEffectRange[0];
            Vector3 roleMapPos = mRole.footMan.transform.position;

            for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; ++i)
            {
                var zn = sceneZoneManager.inst.zoneRBObjList[i];
                var lg = zn.ftLg as xdBaseRoleLogic;

                if (!lg || lg.isRoleDead() || lg.mRecycleFlag || lg.isRealBuild() || zn == mRole.selfInZone)
                {
                    continue;
                }

                if (isInCycle(lg, roleMapPos, RoleRange))
                {
                    // The write goes into the shared spell2EffList[0] entry, the same values for
                    // every role in range, and nothing here sets it back.
                    if (fflk > 0f)
                    {
                        xdSkillEffect eff = spell2EffList[0];
                        eff.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
                        eff.addSubOpParam1 = fflk;
                    }

                    succ = goSkillEff2(lg, beijizhongFx0, beijizhongFx1);

                    if (succ)
                    {
                        lg.setActionAttack(mRole.footMan);

                        if (lg == xdBaseRoleLogic.playerMainPlayer) {
                            lgByUseBattleScene.inst.PlayChangeChoose(ChangeAllianceType_.ChangeBySkill);
                        }
                    }

                }
            }
        }
        else
        {
            // An invalid target ends the shot here, after the burst effects and the caster's own
            // effect have already run.
            if (!mSkillTargetLg || mSkillTargetLg.isRoleDead() || mSkillTargetLg.mRecycleFlag || mSkillTargetLg.isRealBuild())
            {
                return;
            }
            bool succ =   goSkillEff2(mSkillTargetLg, beijizhongFx0);
            if (succ)
            {
                // In the single branch beijizhongFx1 is played on the caster, not on the target.
                if (beijizhongFx1!=null)
                    mRole.setHitFx(mRole, beijizhongFx1.name);
                mSkillTargetLg.setActionAttack(mRole.footMan);

                if (mSkillTargetLg == xdBaseRoleLogic.playerMainPlayer)
                {
                    lgByUseBattleScene.inst.PlayChangeChoose(ChangeAllianceType_.ChangeBySkill);
                }
            }
        }
    }
}
