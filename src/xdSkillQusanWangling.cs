/*
 * Summons ghost projectiles (xdAmmoYoulin) and later recalls them. skillShoot sizes the summon
 * from skillEffectRange and a passive module, then turns on the extra update. That update runs a
 * small state machine in state_wl: 1 spawns one ghost per shifangjiangeTime up to youlinCount, 0
 * counts down youlinChixuTime, and 6 recalls the ghosts one by one before switching the update
 * off. Each ghost is given youlinReadyFlyAttack, youlinFlyAttack and youlinFlyBack as its
 * callbacks. initSkill adds onPrevDead to the caster's prev-dead list; that callback destroys
 * every ghost still listed.
 */
using System.Collections.Generic;
using UnityEngine;

// 驱散亡灵
public class xdSkillQusanWangling : xdSkillBase
{
    public GameObject qishou0Fx;
    public GameObject baofaFx0;
    public GameObject baofaFx1;
    public GameObject youlingjizhongFx;
    public GameObject youlingxiaoshiFx;
    public GameObject youlinghuishouFx;
    float shifangjiangeAge = 0f;
    int youlinCount = 0;

    /// <summary>
    /// 0 means the ghosts are out and their lifetime is counting down, 1 means spawning, 6 means
    /// recalling.
    /// </summary>
    int state_wl = 0;
    /// <summary>
    /// Holds ghosts that were spawned and not yet recalled; a ghost is removed as soon as its
    /// recall starts.
    /// </summary>
    List<xdAmmoYoulin> youlinList = new List<xdAmmoYoulin>(0);

    float youlinAttackViewRange = 5f;
    float youlinChixuTime = 1f;
    float shifangjiangeTime = 0.1f;
    float huiShoujiangeTime = 0.4f;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillQusanWangling cpsk = (xdSkillQusanWangling)cpSkb;

        this.qishou0Fx = cpsk.qishou0Fx;
        this.baofaFx0 = cpsk.baofaFx0;
        this.baofaFx1 = cpsk.baofaFx1;
        this.youlingjizhongFx = cpsk.youlingjizhongFx;
        this.youlingxiaoshiFx = cpsk.youlingxiaoshiFx;
        this.youlinghuishouFx = cpsk.youlinghuishouFx;
    }

    public override void initSkill()
    {
        youlinList.Clear();

        mRole.nXzFuncByPrevDeadList.Add(onPrevDead);
    }


    // 技能出现效果.
    public override void skillShoot()
    {
        if (baofaFx0)
        {
            mRole.setHitFx(mRole, baofaFx0.name, 0);
        }

        if (baofaFx1)
        {
            mRole.setHitFx( mRole, baofaFx1.name, 1);
        }

        int srsq = 0;
        float srfu = 0f;

        // 阴魂蛊惑
        xdSkillBase sktmp = mRole.getModuleNameInAllSkill("xdSkillbdJinyanwushu");
        if (sktmp != null && this.skTpl.className == "xdSkillQusanWangling")
        {
            if (sktmp.skTpl.quality > 3)
            {
                // Quality 4 adds 4 ghosts; quality 5 also adds 4 to the duration.
                srsq = 4;
            }
            if (sktmp.skTpl.quality > 4)
            {
                srfu = 4f;
            }
        }

        youlinAttackViewRange = skillEffectRange[1];
        // Example: skillEffectRange[0] = 3 at quality 4 gives 3 + 4 = 7 ghosts; the (int) cast
        // truncates, so 3.9 counts as 3.
        youlinCount = (int)skillEffectRange[0] + srsq;
        youlinChixuTime = skillEffectRange[2] + srfu;

        state_wl = 1;
        setIsSkillShootExUpdate(true);
    }

    public void youlinFlyBack(xdAmmoYoulin my)
    {
        goSkillEff2(mRole, youlinghuishouFx);

        my.gameObject.SetActive(false);
        // Deactivated first so it vanishes at once, because Destroy only takes effect at the end
        // of the frame.
        Object.Destroy(my.gameObject);
    }

    public void youlinFlyAttack(xdAmmoYoulin my)
    {
        if (my.attackLg != null && !my.attackLg.isRoleDead() && !my.attackLg.mRecycleFlag)
        {
            goSkillEff(my.attackLg, youlingjizhongFx);
        }
    }

    public void youlinReadyFlyAttack(xdAmmoYoulin my)
    {
        lgList.Clear();
        List<xdMapZoneSpc.zoneObjectTyp> roList = sceneZoneManager.inst.zoneRBObjList;

        for (int ic = 0; ic < roList.Count; ++ic)
        {
            xdMapZoneSpc.zoneObjectTyp zoneob = roList[ic];
            xdBaseRoleLogic otherro = (xdBaseRoleLogic)zoneob.ftLg;
            if (!otherro || otherro.isRoleDead() || otherro.mRecycleFlag || otherro.isRealBuild() || zoneob == mRole.selfInZone)
            {
                continue;
            }
            if (mRole.checkTargetRelative(otherro) == xdRolePropSpc.enuXdCampState.against)
            {
                if (isInCycle(otherro, my.gameObject.transform.position, my.attackView))
                {
                    lgList.Add(otherro);
                }
            }
        }

        if (lgList.Count > 0)
        {
            // Integer Random.Range excludes the upper bound, so any index from 0 to Count-1 can be
            // picked; with no enemy in range, the ghost gets no target.
            my.flyAttackTarget(lgList[Random.Range(0, lgList.Count)]);
            lgList.Clear();
        }
    }

    bool onPrevDead(xdBaseRoleLogic whoDead, bool nowBesureDead)
    {
        if (youlinList.Count > 0)
        {
            xdAmmoYoulin my = null;
            for (int i = 0; i < youlinList.Count; ++i)
            {
                my = youlinList[i];

                if (youlingxiaoshiFx != null)
                {
                    xdMapZoneSpc.xdFx.applyFx(youlingxiaoshiFx.name, null, null, my.gameObject.transform.position, new Vector3(1, 1, 1), Quaternion.identity, true, 1);
                }
                my.gameObject.SetActive(false);
                Object.Destroy(my.gameObject);
            }
            setIsSkillShootExUpdate(false);
            youlinList.Clear();
            state_wl = 0;
        }
        // Returns nowBesureDead unchanged, so the death decision itself is not altered.
        return nowBesureDead;
    }

    public override void skillShootExUpdate()
    {
        if (state_wl == 1)
        {
            shifangjiangeAge += Time.deltaTime;

            if (shifangjiangeAge >= shifangjiangeTime)
            {
                shifangjiangeAge = 0f;

                // With youlinCount 7 and a 0.1 interval, the last ghost appears after about 0.7
                // seconds, and the following tick moves to state 0.
                if (youlinList.Count < youlinCount)
                {
                    GameObject youlingFt = xdBattleSceneLeader.instResBundleMgr.createObjectFromAssetBundle("/ResourcesBundles/Role/transRole/", "Trans6_t0_ab", true);
                    youlingFt.name = "Trans6_t0_0";
                    youlingFt.transform.parent = xdBattleSceneLeader.inst.roleDir.transform;
                    xdAmmoYoulin my = youlingFt.GetComponent<xdAmmoYoulin>();

                    my.setParentLg(mRole);
                    my.flyOutStart();
                    my.attackView = youlinAttackViewRange;
                    my.flyAttackEvt = youlinFlyAttack;
                    my.flyBackEvt = youlinFlyBack;
                    my.flyReadyAttackEvt = youlinReadyFlyAttack;
                    my.gongjiJiangeTime = 1.5f;

                    youlinList.Add(my);
                }
                else if (youlinList.Count == youlinCount)
                {
                    state_wl = 0;
                }
            }
        }
        else if (state_wl == 6)
        {
            // shifangjiangeAge is not reset in this branch, so once huiShoujiangeTime has passed,
            // one ghost is recalled on every later update.
            shifangjiangeAge += Time.deltaTime;

            if (shifangjiangeAge >= huiShoujiangeTime)
            {
                if (youlinList.Count > 0)
                {
                    xdAmmoYoulin my = youlinList[0];
                    // Removed from the list as soon as it is told to fly back, so onPrevDead no
                    // longer covers it; its destruction is left to its flyBackEvt handler.
                    my.flyBack();

                    youlinList.RemoveAt(0);
                }
                else
                {
                    setIsSkillShootExUpdate(false);
                    youlinList.Clear();
                    state_wl = 0;
                }
            }
        }
        else
        {
            // Runs in state 0 once spawning has finished.
            youlinChixuTime -= Time.deltaTime;
            if (youlinChixuTime < 0)
            {
                state_wl = 6;
            }
        }
    }
}
