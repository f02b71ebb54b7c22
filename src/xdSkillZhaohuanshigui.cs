/*
 * Summons a series of roles near the caster over several frames and holds each one inactive during
 * a revival animation. skillShoot works out how many to summon, resets the counters and turns on
 * skillShootExUpdate. Each frame, that update first releases the pending summons whose timers have
 * run out. It then spawns a new summon every zhaohuanjiangeTime seconds until the count is
 * reached, and turns itself off once nothing is pending. Each summon takes scaled copies of the
 * caster's base stats and gets a damage callback that rewrites its health.
 */
using System.Collections.Generic;
using UnityEngine;

public class xdSkillZhaohuanshigui : xdSkillBase
{
    public GameObject baofadian0Fx;
    public GameObject shiguichuxianFx;

    /// <summary>
    /// Seconds a new summon stays hidden and inactive before it is released.
    /// </summary>
    public float yudingfuhuoTime = 1.5f;

    public string fuhuodonghuaName = "common";

    /// <summary>
    /// zhaohuanCount is the target number for this cast, and curZhaohuanCount counts the spawn
    /// attempts made so far.
    /// </summary>
    int zhaohuanCount;
    int curZhaohuanCount;

    float zhaohuanjiangeAge;
    float zhaohuanjiangeTime = 0.4f;

    /// <summary>
    /// A summon waiting for its animation to finish, with the AI to re-enable and the time left.
    /// </summary>
    class fuhuoLg
    {
        public xdBaseRoleLogic summLg;
        public lgRoleAIMag summAI;
        public float ageAnim;
    }



    List<fuhuoLg> fuhuoLgList = new List<fuhuoLg>(0);

    List<xdGrid> gList = new List<xdGrid>(0);

    public override void onCopyData(xdSkillBase cpSkb)
    {
        var skn = (xdSkillZhaohuanshigui)cpSkb;

        baofadian0Fx = skn.baofadian0Fx;
        shiguichuxianFx = skn.shiguichuxianFx;

        fuhuodonghuaName = skn.fuhuodonghuaName;
        yudingfuhuoTime = skn.yudingfuhuoTime;
 
        // Keeps the caster from turning to face the target when the skill shoots.
        setIsShootFaceTarget(false);
    }


    /// <summary>
    /// Stops the per-frame update and drops any pending entries without running their release
    /// steps.
    /// </summary>
    public override void onDestorySelf()
    {
        setIsSkillShootExUpdate(false);
        fuhuoLgList.Clear();
    }

    public override void skillShoot()
    {
        if (baofadian0Fx != null)
        {
            mRole.setHitFxNoBind(mRole, baofadian0Fx.name);
        }
        zhaohuanjiangeAge = 0f;

        // For example, range[0]=2, range[1]=1 and quality 2 give 4. A passive above quality 4 adds
        // one more, so the spawns come at about 0.4, 0.8, 1.2, 1.6 and 2.0 seconds.
        zhaohuanCount = (int)(skillEffectRange[0] + skillEffectRange[1] * skTpl.quality);

        xdSkillBase sbn = mRole.getModuleNameInAllSkill("xdSkillbdWangshiaishang");
        if (sbn != null && sbn.skTpl.quality > 4)
        {
            zhaohuanCount++;
        }

        curZhaohuanCount = 0;

        fuhuoLgList.Clear();
        setIsSkillShootExUpdate(true);
    }

    /// <summary>
    /// Registered after each summon's damage. It writes getFinalHealthProp() into the rpHealth age
    /// property and returns the damage info unchanged.
    /// </summary>
    public xdRolePropSpc.xdDamageInfo recalSummonRoleDamage(  xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit,  xdRolePropSpc.xdDamageInfo di)
    {
        hitWho.propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth, hitWho.propIO.getFinalHealthProp());

        return di;
    }

    public override void skillShootExUpdate()
    {
        fuhuoLg fg = null;

        // The index only advances for entries still waiting. RemoveAt shifts the next entry into
        // slot i, so none are skipped.
        for (int i = 0; i < fuhuoLgList.Count; )
        {
            fg = fuhuoLgList[i];
            fg.ageAnim -= Time.deltaTime;

            if (fg.ageAnim > 0f)
            {
                ++i;
            }
            else
            {
                xdBaseRoleLogic lg = fg.summLg;

                // The release steps here reverse the hiding steps done at spawn.
                sceneZoneManager.inst.checkCycInRBList(lg.selfInZone);

                lg.setCtrlRoleNoBySelected(false);
                lg.noShowAllAnimPlay = false;

                lg.setHealthHidden(false);

                fg.summAI.enabled = true;

                fuhuoLgList.RemoveAt(i);
            }
            
        }

        // The update stays on after the last spawn until every pending summon has been released.
        if (curZhaohuanCount >= zhaohuanCount)
        {
            if (fuhuoLgList.Count < 1)
            {
                setIsSkillShootExUpdate(false);
            }

            return;
        }
        zhaohuanjiangeAge += Time.deltaTime;

        // The timer is reset to 0 instead of reduced by the interval, so any extra frame time is
        // dropped and spacing is at least 0.4 s.
        if (zhaohuanjiangeAge >= zhaohuanjiangeTime)
        {
            // The caster's own effect gates the spawn. A failed attempt still counts toward
            // zhaohuanCount.
            bool succ = goSkillEff(mRole);
            if (succ)
            {
                gList.Clear();

                xdAIGridPathFind.inst.getNoStaticGrid(mRole.footMan.transform.position,4f, gList);
                xdGrid xg;

                // With no free grid within 4 units of the caster's feet, grid (0, 0) is used
                // instead.
                if (gList.Count < 1)
                {
                    xg = xdAIGridPathFind.inst.getXDGrid(0, 0);
                }
                else
                {
                    xg = gList[0];
                }

                xdBaseRoleLogic lg = doPutSummRoleAround(xg,shiguichuxianFx);

                if (lg != null)
                {
                    goSkillEff2(lg);

                    lg.nXzFuncByAfterDamageList.Add(recalSummonRoleDamage);

                    // Attack is 15% of the caster's base value. Defenses, crit, dodge and magic
                    // attack are 50%, the two view ranges are copied in full, and the attack CD is
                    // set to 1.
                    lg.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack,
                        mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack) * 0.15f
                    );
                    lg.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefense,
                        mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefense) * 0.5f
                    );
                    lg.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre,
                        mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre) * 0.5f
                    );


                    lg.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefense,
                        mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefense) * 0.5f
                    );


                    lg.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre,
                        mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre) * 0.5f
                    );


                    lg.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre,
                        mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre) * 0.5f
                    );

                    lg.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblPre,
                        mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblPre) * 0.5f
                    );

                    lg.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDodgePre,
                        mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpDodgePre) * 0.5f
                    );

                    lg.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAlertView,
                        mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAlertView)
                    );

                    lg.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpEyeView,
                        mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpEyeView)
                    );

                    lg.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack,
                        mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack) * 0.5f
                    );

                    lg.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime,1);

                    sceneZoneManager.inst.checkRBInRBBack(lg.selfInZone);

                    lg.setCtrlRoleNoBySelected(true);

                    lg.setFootManAct(fuhuodonghuaName, true, false, 1f);

                    lg.noShowAllAnimPlay = true;

                    lg.setHealthHidden(true);

                    // The AI comes from the role's own component or, failing that, from the NPC AI
                    // manager by foot man name. It is switched off until the summon is released.
                    lgRoleAIMag aiMag = lg.GetComponent<lgRoleAIMag>();
                    if (aiMag == null)
                    {
                        aiMag = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(lg.footMan.name);
                    }

                    aiMag.enabled = false;

                    fuhuoLg newFg = new fuhuoLg();
                    newFg.summLg = lg;
                    newFg.summAI = aiMag;
                    newFg.ageAnim = yudingfuhuoTime;
                    fuhuoLgList.Add(newFg);
                }

            }

            ++curZhaohuanCount;
            zhaohuanjiangeAge = 0;
        }
    }


}
