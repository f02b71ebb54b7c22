/*
 * A boss leap attack. skillShoot gathers every valid non-allied role into rangeObjList, with the
 * chosen target appended last. Each skillShootUpdate counts down tiaoyuejiangeTime, and when it
 * runs out the caster moves beside the head of the list, applies the skill effect and may kill
 * that role outright. Once the list is empty, endskill restores grid state and targeting,
 * chuanqiAnim runs for chuanqiTime seconds, and needCallBossKuangnu lets skillShootExUpdate start
 * the xdSkillBossKuangnu module. Direct-type effects are rerouted to effectLeizhong.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 杀戮
/// </summary>
public class xdSkillBossSusha : xdSkillBase
{    
    public GameObject meicibaofaqianFx;
    public GameObject meicibaofaFx;
    public GameObject meicibaofa2Fx;
    public GameObject beijizhongFx;         //命中目标点
    public GameObject trailFx;
    public GameObject zhisiFx;//作用角色被杀死
    public float tiaoyuejiangeTime=0.4f;
    /// <summary>
    /// Countdown to the next leap. skillShoot sets it to 0, so the first leap happens on the first
    /// update.
    /// </summary>
    float tiaoyuejiangeAge;
    bool tiaoyueEnd;
    public string tiaoyueAnim = string.Empty;
    public string chuanqiAnim=string.Empty;
    public float chuanqiTime = 3.3f;
    float chuanqiAge;
    public float trailTimeTweenTime = 1.2f;
    public float trailFadeInTime = 0.5f;
    /// <summary>
    /// Roles still to be leapt at, in order. The update always strikes index 0 next.
    /// </summary>
    List<xdBaseRoleLogic> rangeObjList = new List<xdBaseRoleLogic>(0);
    WeaponTrail trailLg;
    /// <summary>
    /// Set when the post-leap wait ends, and cleared by skillShootExUpdate before it starts
    /// xdSkillBossKuangnu, so the hand-over happens once.
    /// </summary>
    bool needCallBossKuangnu;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        var kb = ((xdSkillBossSusha)cpSkb);
        meicibaofaqianFx = kb.meicibaofaqianFx;
        meicibaofaFx = kb.meicibaofaFx;
        meicibaofa2Fx = kb.meicibaofa2Fx;
        beijizhongFx = kb.beijizhongFx;
        trailFx = kb.trailFx;
        zhisiFx = kb.zhisiFx;

        tiaoyuejiangeTime = kb.tiaoyuejiangeTime;
        chuanqiTime = kb.chuanqiTime;
        tiaoyueAnim = kb.tiaoyueAnim;
        chuanqiAnim = kb.chuanqiAnim;
        trailTimeTweenTime = kb.trailTimeTweenTime;
        trailFadeInTime = kb.trailFadeInTime;
    }
    public override void initSkill()
    {
        // Every effect of type sft_direct in spell1EffList gets effectLeizhong as its function.
        for (int i = 0; i < spell1EffList.Count; i++)
        {
            var se = spell1EffList[i];
            if (se.effTplIf.sf_Type == skillEffect_functionType.sft_direct)
            {
                se.func = effectLeizhong;//直接减去生命
            }
        }
        setIsDeathTargetContinue(true);
        setIsSkillShootExUpdate(true);
    }
    public xdRolePropSpc.xdDamageInfo effectLeizhong(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di)
    {
        double tmpdv = hitWho.propIO.getAgeHealthProp();
        // Damage is a share of the victim's current health that grows with skill level. With
        // range[0] 0.1, range[2] 0.05 and level 3, the factor is 0.2, so a role at 5000 health
        // takes 1000.
        tmpdv *= skillEffectRange[0] + skillEffectRange[2] * (skTpl.lvl - 1);
        di.damage = (float)tmpdv;
        return di;
    }
    public override void startSkill()
    {
        // A new trail is made only when no trail object exists yet.
        if (trailLg == null && trailFx != null)
        {
            // The trail is parented to mount 0, raised 0.8 and turned 90 degrees about the forward
            // axis, then given SetTime(0, 0, 0) until the first shot.
            trailLg = ((GameObject)GameObject.Instantiate(trailFx, Vector3.zero, Quaternion.identity)).GetComponent<WeaponTrail>();
            if (trailLg)
            {
                trailLg.transform.parent = mRole.getFootManMount(0).transform;
                trailLg.transform.localPosition = new Vector3(0,0.8f, 0);
                trailLg.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                trailLg.SetTime(0, 0, 0);
            }
        }
    }
    public override void skillShoot()
    {
        tiaoyuejiangeAge = 0;
        tiaoyueEnd = false;
        needCallBossKuangnu = false;
        xdAIGridPathFind.inst.setLiveGridBlock(mRole.selfInZone, -1, -1, false);
        if (trailLg != null)
        {
            trailLg.SetTime(0.5f, 0.5f, 0);
            trailLg.StartTrail( trailTimeTweenTime, trailFadeInTime);
            trailLg.Itterate(Time.time);
            trailLg.UpdateTrail(Time.time, Time.deltaTime);
        }
        xdBaseRoleLogic lgRef;
        xdBaseRoleLogic setTargetTarget = mSkillTargetLg;
        // setTargetTarget starts as the current target. When that target's career is not 5, the
        // first non-allied role of career 5 in the zone list replaces it; otherwise the current
        // target is kept.
        if (mSkillTargetLg && mSkillTargetLg.propIO.career != 5)
        {
            //玩家屠戮
            for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
            {
                var rbzone = sceneZoneManager.inst.zoneRBObjList[i];
                var hwRole = (xdBaseRoleLogic)rbzone.ftLg;
                if (!hwRole || hwRole.isRoleDead() || hwRole.mRecycleFlag || hwRole.isRealBuild() || rbzone == mRole.selfInZone)
                {
                    continue;
                }
                if (mRole.checkTargetRelative(hwRole) != xdRolePropSpc.enuXdCampState.alliance && hwRole.propIO.career == 5)
                {
                    setTargetTarget = lgRef = hwRole;
                    break;
                }
            }
        }
        rangeObjList.Clear();
        var zoneObjList = sceneZoneManager.inst.zoneRBObjList;
        xdMapZoneSpc.zoneObjectTyp tmpres;
        float sleftr = skillClickRange;
        for (int i = 0; i < zoneObjList.Count; i++)
        {
            tmpres = zoneObjList[i];
            lgRef = (xdBaseRoleLogic)tmpres.ftLg;
            // The chosen target is excluded here and appended after the loop, so it is the last
            // role struck. Roles are picked by relation only.
            if (!lgRef || lgRef.isRoleDead() || lgRef.mRecycleFlag || lgRef.isRealBuild() || tmpres == mRole.selfInZone || (setTargetTarget!=null && tmpres==setTargetTarget.selfInZone))
            {
                continue;
            }
            if (mRole.checkTargetRelative(lgRef) != xdRolePropSpc.enuXdCampState.alliance)
            {
                rangeObjList.Add(lgRef);
            }
        }
        // A chosen target becomes mSkillTargetLg even if it came from the career scan. With none,
        // the last gathered role becomes the target.
        if (setTargetTarget != null)
        {
            //施法目标有效，则优先
            mSkillTargetLg = setTargetTarget;
            rangeObjList.Add(setTargetTarget);
        }
        else if (mSkillTargetLg == null && rangeObjList.Count > 0)
        {
            mSkillTargetLg = rangeObjList[rangeObjList.Count - 1];
        }
    }
    public override void skillShootExUpdate()
    {
        // The flag is cleared before use, so the xdSkillBossKuangnu module is started at most once
        // per flag set, and only if the caster owns it.
        if (needCallBossKuangnu)
        {
            needCallBossKuangnu = false;
            //技能：狂怒
            var ksk = mRole.getModuleNameInAllSkill("xdSkillBossKuangnu");
            if (ksk)
            {
                ksk.startSkillInner();
                ksk.setSkillTargetPoint(null, Vector3.zero);
            }
        }
    }
    public override bool skillShootUpdate()
    {
        // After endskill, the update only waits out chuanqiTime and then returns false with the
        // hand-over flag set.
        if (tiaoyueEnd)
        {
            chuanqiAge += Time.deltaTime;
            if (chuanqiAge>= chuanqiTime)
            {
                needCallBossKuangnu = true;
                return false;
            }
        }
        if (!tiaoyueEnd)
        {
            if (trailLg != null)
            {
                trailLg.Itterate(Time.time);
                trailLg.UpdateTrail(Time.time, Time.deltaTime);
            }
            tiaoyuejiangeAge -= Time.deltaTime;
        }
        // With no roles left, the caster waits for the countdown, then ends the leaps and starts
        // chuanqiAnim. This branch always returns true.
        if (rangeObjList.Count <= 0 && !tiaoyueEnd)
        {
            if (tiaoyuejiangeAge <= 0)
            {
                endskill();
                mRole.setFootManAct(chuanqiAnim, false, false);
                chuanqiAge = 0;
            }
            return true;
        }
        if (tiaoyuejiangeAge <= 0 &&!tiaoyueEnd)
        {
            tiaoyuejiangeAge = tiaoyuejiangeTime;
            // Invalid roles are removed at index i without advancing. The first valid one
            // therefore sits at index 0, is handled, and the loop breaks, so each interval strikes
            // at most one role.
            for (int i = 0; i < rangeObjList.Count; )
            {
                var lgRef = rangeObjList[i];
                if (!lgRef || lgRef.isRoleDead() || lgRef.mRecycleFlag || lgRef.isRealBuild())
                {
                    rangeObjList.RemoveAt(i);
                    continue;
                }
                ++i;

                if ((bool)meicibaofaqianFx)
                {
                    mRole.setHitFxNoBind(mRole, meicibaofaqianFx.name, 0);
                }
                Vector3 tmp2v3;
                if (rangeObjList.Count > 1)
                {
                    //多个目标使用随机起点策略
                    var gridScale = lgRef.selfInZone.boxCld.bounds.size.x;
                    var dir = Quaternion.AngleAxis(UnityEngine.Random.Range(0f, 360f), Vector3.up) * Vector3.forward;
                    tmp2v3 = lgRef.footMan.transform.position;
                    tmp2v3 = tmp2v3 + dir * gridScale;
                }
                else
                {
                    // For the last role, the caster's current cell is passed to setLiveGridBlock
                    // and a free cell near the role is searched for. Without one, the role's own
                    // cell is used, at a height from getFootManBestHigh2.
                    var myGd = xdAIGridPathFind.inst.transWorldPosToGridPos(mRole.footMan.transform.position);
                    xdAIGridPathFind.inst.setLiveGridBlock(mRole.selfInZone, (int)myGd.x, (int)myGd.y,true);
                    var tmpxdg = xdAIGridPathFind.inst.searchNearbyNoBlockGrid(lgRef.selfInZone, mRole.selfInZone);
                    if (tmpxdg == null)
                    {
                        tmpxdg = xdAIGridPathFind.inst.getXDGrid(lgRef.selfInZone.inGridX, lgRef.selfInZone.inGridY);
                    }
                    tmp2v3 = tmpxdg.wldCenterPos;
                    tmp2v3.y = footManLogic.getFootManBestHigh2(tmp2v3);
                }

                mRole.footMan.transform.position = tmp2v3;
                //立即加入
                sceneZoneManager.inst.addZoneObject(mRole.selfInZone, false);
                Vector3 targetToRoleV = lgRef.footMan.transform.position - mRole.footMan.transform.position;
                mRole.setRoleFace(targetToRoleV);
                mRole.mPlayerCurRot = footManLogic.FOOTMAN_BASEROT_MAX-0.5f;
                mRole.setFootManAct(tiaoyueAnim, true, false);
                if ((bool)meicibaofaFx)
                {
                    mRole.setHitFxNoBind(mRole, meicibaofaFx.name, 0);
                }
                if ((bool)meicibaofa2Fx)
                {
                    mRole.setHitFxNoBind(mRole, meicibaofa2Fx.name, 0);
                }
                // The role's grid cell is read before the effect because it is needed afterwards
                // if the role dies.
                int tms_X = lgRef.selfInZone.inGridX, tms_Y = lgRef.selfInZone.inGridY;
                double healthBefore = lgRef.propIO.getAgeHealthProp();
                goSkillEff(lgRef, beijizhongFx);
                double healthAfter = lgRef.propIO.getAgeHealthProp();
                double tmpv = healthBefore - healthAfter;
                tmpv = tmpv < 0 ? -tmpv : tmpv;
                float healthRatio = (float)(healthAfter / lgRef.propIO.getFinalHealthProp());
                // A kill needs a real health change (more than about 1e-5) and a remaining ratio
                // below skillEffectRange[1]. With 0.3 and a final health of 10000, 2500 left gives
                // 0.25 and doDeath runs. If health did not change, it never triggers.
                if (tmpv > 9.999999747378752E-06)
                {
                    if (healthRatio < skillEffectRange[1])
                    {
                        if (zhisiFx != null)
                        {
                            mRole.setHitFxNoBind(mRole, zhisiFx.name, 1);
                        }
                        lgRef.doDeath();
                    }
                }

                //若已死亡 则我方回归原来位置
                if (lgRef.isRoleDead() || lgRef.mRecycleFlag)
                {
                    //死亡的目标为孤零目标
                    if (rangeObjList.Count < 2)
                    {
                        // Only when this was the last role (Count still includes it) does the
                        // caster move to that role's old cell and pass the cell to
                        // setLiveGridBlock.
                        xdGrid ddgf = xdAIGridPathFind.inst.getXDGrid(tms_X, tms_Y);
                        xdAIGridPathFind.inst.setLiveGridBlock(mRole.selfInZone, tms_X, tms_Y,true);
                        tmp2v3 = ddgf.wldCenterPos;
                        tmp2v3.y = footManLogic.getFootManBestHigh2(tmp2v3);//目标震动有可能导致地板斜面产生,或者td控制导致的
                        mRole.footMan.transform.position = tmp2v3;
                        //立即加入
                        sceneZoneManager.inst.addZoneObject(mRole.selfInZone, false);
                    }
                }
                rangeObjList.RemoveAt(0);
                break;
            }
            if (rangeObjList.Count < 1)
            {
                // After the final strike the wait is doubled, for example 0.8 s with the default
                // 0.4, before endskill runs.
                tiaoyuejiangeAge = tiaoyuejiangeTime *2;
            }
        }
        return true;
    }
    public override void cancelSkill()
    {
        if (state != xdSkillNpc.skillState.skillShoot)
        {
            return;
        }
        endskill();
    }

    void endskill()
    {
        // The tiaoyueEnd guard makes endskill run once per shot, even if both the update and
        // cancelSkill reach it.
        if (tiaoyueEnd)
        {
            return;
        }
        tiaoyueEnd = true;
        // The caster's final cell is passed to setLiveGridBlock, and rangeObjList is emptied so no
        // leap resumes. The caster then stops walking and retargets mSkillTargetLg.
        var myGd = xdAIGridPathFind.inst.transWorldPosToGridPos(mRole.footMan.transform.position);
        xdAIGridPathFind.inst.setLiveGridBlock(mRole.selfInZone, (int)myGd.x, (int)myGd.y,true);
        rangeObjList.Clear();
        mRole.checkSeparateOverLapSelf();
        mRole.setStopWalk(true, false);
        if (mSkillTargetLg != null)
        {
            mRole.chooseTarget(mSkillTargetLg.footMan);
        }
        if (trailLg != null)
        {
            trailLg.SetTime(0, 0, 0);
        }
    }
}
