/*
 * Casts a chained skill that hops between the caster's allies and strikes enemies around each hop.
 * skillShoot first picks a start role: the target when it is valid and allied, otherwise the
 * caster. It applies goSkillEff to that role and goSkillEff2 to nearby enemies. It then makes up
 * to icn hops. Each hop picks a random unvisited ally near the previous node, applies goSkillEff
 * to it, draws a line strip back to the previous node, and strikes enemies around it. Two field
 * lists carry state through one cast: tichuLgList holds visited nodes and beishanghaiList holds
 * roles already struck. Because of that, no node is chained twice and no enemy is hit twice in a
 * cast.
 */
using System.Collections.Generic;
using UnityEngine;

public class xdSkillAnyingbo : xdSkillBase
{
    public GameObject qishou1Fx;

    public GameObject qishou2Fx;

    public GameObject qishou3Fx;

    public GameObject baofa1Fx;

    public GameObject baofa2Fx;

    public GameObject beijizhongEnmyFx;

    public GameObject beijizhongFx;

    /// <summary>
    /// Copied into the uvAgeSpeed of each line strip made in skillShoot.
    /// </summary>
    public float stripUVAgeSpeed = 3f;
    public override void onCopyData(xdSkillBase cpSkb)
    {
        var skn = (xdSkillAnyingbo)cpSkb;

        qishou1Fx = skn.qishou1Fx;

        qishou2Fx = skn.qishou2Fx;

        qishou3Fx = skn.qishou3Fx;

        baofa1Fx = skn.baofa1Fx;

        baofa2Fx = skn.baofa2Fx;

        beijizhongEnmyFx = skn.beijizhongEnmyFx;

        beijizhongFx = skn.beijizhongFx;

        stripUVAgeSpeed = skn.stripUVAgeSpeed;
    }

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

    /// <summary>
    /// These lists are cleared at the start of each cast. validLgList holds the hop candidates and
    /// tichuLgList holds the nodes already chained.
    /// </summary>
    List<xdBaseRoleLogic> validLgList = new List<xdBaseRoleLogic>(0);
    List<xdBaseRoleLogic> tichuLgList = new List<xdBaseRoleLogic>(0);

    /// <summary>
    /// Holds the roles goSkillEff2 succeeded on during this cast, so later hops skip them.
    /// </summary>
    List<xdBaseRoleLogic> beishanghaiList = new List<xdBaseRoleLogic>(0);

    public override void skillShoot()
    {
        if (baofa1Fx != null)
        {
            mRole.setHitFxNoBind(mRole, baofa1Fx.name);
        }
        if (baofa2Fx != null)
        {
            mRole.setShootFx(mRole, baofa2Fx.name);
        }

        // Hop count is base plus per-quality growth, truncated to int. For example, range[0]=2,
        // range[1]=1 and quality 3 give 5 hops, and a passive above quality 2 makes it 6.
        int icn = (int)skillEffectRange[0] + (int)skillEffectRange[1] * skTpl.quality; 

        // range[2] is the radius for choosing the next ally. range[3] below is the grid view
        // radius for striking enemies.
        float iff = skillEffectRange[2];

        xdSkillBase sbn = mRole.getModuleNameInAllSkill("xdSkillbdAnyingxingtai");
        if (sbn != null && sbn.skTpl.quality > 2)
        {
            ++icn;
        }

        xdBaseRoleLogic tgLg = null;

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

        // Even a valid target is dropped in favour of the caster when it is not an ally, because
        // the chain only travels through allies.
        xdRolePropSpc.enuXdCampState campTyp = mRole.checkTargetRelative(mSkillTargetLg);
        if (campTyp != xdRolePropSpc.enuXdCampState.alliance)
        {
            tgLg = mRole;
        }

        beishanghaiList.Clear();

        goSkillEff(tgLg, beijizhongFx);

        List<xdMapZoneSpc.zoneObjectTyp> liat = sceneZoneManager.inst.zoneRBObjList;
        xdMapZoneSpc.zoneObjectTyp zn;
        float iffj = skillEffectRange[3];

        // lgList is shared by both enemy scans and is cleared before each one. Enemy status is
        // judged relative to the current node, not the caster.
        lgList.Clear();
        for (int i = 0; i < liat.Count; i++)
        {
            zn = liat[i];
            var lg = zn.ftLg as xdBaseRoleLogic;

            if (!lg || lg.isRoleDead() || lg.mRecycleFlag || lg.isRealBuild() || zn == tgLg.selfInZone)
            {
                continue;
            }

            if (tgLg.isViewWithTargetGrid(lg.selfInZone, tgLg.selfInZone, iffj))
            {
                campTyp = tgLg.checkTargetRelative(lg);

                if (goSkillConfirmEffectRelative2(lg) && campTyp != xdRolePropSpc.enuXdCampState.alliance)
                {
                    lgList.Add(lg);
                }
                
            }
        }

        // Overwritten by each later scan, so after the cast it holds the count from the last node.
        mSkillNeighbourCount = lgList.Count;


        for (int i = 0; i < lgList.Count; ++i)
        {
            var lg = lgList[i];
            if (lg != null)
            {
                bool succ = goSkillEff2(lg);
                if (succ)
                {
                    beishanghaiList.Add(lg);
                    if (beijizhongEnmyFx)
                    {
                        mRole.setHitFx(lg, beijizhongEnmyFx.name);
                    }
                }
            }

        }

        validLgList.Clear();
        tichuLgList.Clear();

        // The start node counts as visited, so the first hop cannot return to it.
        tichuLgList.Add(tgLg);
        xdBaseRoleLogic prevLg = tgLg;

        for (int j = 0; j < icn; ++j)
        {
            for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
            {
                zn = sceneZoneManager.inst.zoneRBObjList[i];
                var lg = zn.ftLg as xdBaseRoleLogic;

                // prevLg is excluded by zone, and other visited nodes are filtered through
                // tichuLgList below.
                if (!lg || lg.isRoleDead() || lg.mRecycleFlag || lg.isRealBuild() || zn == prevLg.selfInZone)
                {
                    continue;
                }

                campTyp = mRole.checkTargetRelative(lg);

                if (campTyp == xdRolePropSpc.enuXdCampState.alliance)
                {
                    if (isInCycle(lg, prevLg.footMan.transform.position, iff))
                    {
                        bool isInTich = false;
                        for (int k = 0; k < tichuLgList.Count; ++k)
                        {
                            if (tichuLgList[k]==lg)
                            {
                                isInTich = true;
                                break;
                            }
                        }
                        if (!isInTich)
                        {
                            validLgList.Add(lg);
                        }

                    }
                }
            }

            // If no candidate is found, prevLg and tichuLgList stay the same. The remaining
            // iterations then scan from the same role again.
            if (validLgList.Count > 0)
            {
                xdBaseRoleLogic TarLG = validLgList[Random.Range(0, validLgList.Count)];
                if (TarLG != null)
                {
                    goSkillEff(TarLG, beijizhongFx);

                    // The strip runs from the new node back to prevLg, with a duration argument of
                    // 1.5.
                    xdFxLineStrip applyFxLine = xdFxLineStripMgr.inst.applyFxLineStrip("AMMO_Boss31_S2_A", TarLG, prevLg, Vector3.zero, Vector3.zero,1.5f);
                    applyFxLine.uvAgeSpeed = stripUVAgeSpeed;


                    List<xdMapZoneSpc.zoneObjectTyp> liat2 = sceneZoneManager.inst.zoneRBObjList;
                    xdMapZoneSpc.zoneObjectTyp zn2;
                    float iffj2 = skillEffectRange[3];

                    lgList.Clear();
                    for (int i = 0; i < liat2.Count; i++)
                    {
                        zn2 = liat2[i];
                        var lg = zn2.ftLg as xdBaseRoleLogic;

                        if (!lg || lg.isRoleDead() || lg.mRecycleFlag || lg.isRealBuild() || zn2 == TarLG.selfInZone)
                        {
                            continue;
                        }

                        if (TarLG.isViewWithTargetGrid(lg.selfInZone, TarLG.selfInZone, iffj2))
                        {
                            campTyp = TarLG.checkTargetRelative(lg);

                            if (goSkillConfirmEffectRelative2(lg) && campTyp != xdRolePropSpc.enuXdCampState.alliance)
                            {
                                lgList.Add(lg);
                            }
                        }
                    }

                    mSkillNeighbourCount = lgList.Count;

                    for (int i = 0; i < lgList.Count; ++i)
                    {
                        var lg = lgList[i];

                        if (lg != null)
                        {
                            bool isInBeiList = false;
                            for (int lplk = 0; lplk < beishanghaiList.Count; ++lplk)
                            {
                                if (lg == beishanghaiList[lplk])
                                {
                                    isInBeiList = true;
                                    break;
                                }
                            }
                            // Enemies struck at an earlier node are skipped, so overlapping radii
                            // do not repeat the damage.
                            if (isInBeiList)
                                continue;


                            bool succ = goSkillEff2(lg);
                            if (succ)
                            {
                                beishanghaiList.Add(lg);
                                if (beijizhongEnmyFx)
                                {
                                    mRole.setHitFx(lg, beijizhongEnmyFx.name);
                                }
                            }
                        }
                    }

                    // Marking the node visited and moving prevLg makes the next hop search around
                    // this ally.
                    tichuLgList.Add(TarLG);
                    prevLg = TarLG;

                }

                validLgList.Clear();
            }
        }

    }
}
