/*
 * Summons a series of roles beside the caster, one per interval, after the skill fires. skillShoot
 * sets the count and interval and switches on skillShootExUpdate. That update runs each frame,
 * summons once the interval has elapsed and switches itself off when the count is reached. Each
 * summon copies the caster's base combat stats. Its health is raised by xdSkillbdZiranzhangwo, its
 * attack by level and xdSkillbdHuihuangguanghuan, and it starts at full base health.
 */
using UnityEngine;

public class xdSkillZhaohuanshuren : xdSkillBase
{
    public GameObject baofaFx;
    public GameObject beijizhongFx;

    /// <summary>
    /// Interval between summons, taken from skillEffectRange[2].
    /// </summary>
    private float chushengjiangeTime;
    /// <summary>
    /// Time since the last summon, reset to zero on each one.
    /// </summary>
    private float chushengjiangeAge;
    private int summCount;
    private int curSummCount;
    private int lastRoleQuality;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillZhaohuanshuren cpSkh = (xdSkillZhaohuanshuren)cpSkb;
        baofaFx = cpSkh.baofaFx;
        beijizhongFx = cpSkh.beijizhongFx;
    }



    public override void initSkill()
    {
        // Every first-spell effect is given mObtainSummLevel 1.
        lastRoleQuality = 1;

        for (int i = 0; i < spell1EffList.Count; ++i)
        {
            xdSkillEffect sEff = spell1EffList[i];
            sEff.mObtainSummLevel = lastRoleQuality;
        }
    }

    public override void startSkill()
    {
    }

    public override void skillShoot()
    {
        if (baofaFx != null)
        {
            mRole.setShootFx(mRole, baofaFx.name, 0);
        }

        curSummCount = 0;
        // Each range value is cast to int before the multiply. Values 1 and 1 at quality 2 give 1
        // + 1*2 = 3 summons.
        summCount = (int)skillEffectRange[0] + (int)skillEffectRange[1] * skTpl.quality;
        chushengjiangeTime = skillEffectRange[2];
        // Starting the age at the full interval makes the first summon happen on the first update
        // rather than one interval later.
        chushengjiangeAge = chushengjiangeTime;

        setIsSkillShootExUpdate(true);
    }

    public override void skillShootExUpdate()
    {
        // The age keeps growing after the count is reached and is only reset by the next
        // skillShoot.
        chushengjiangeAge += Time.deltaTime;
        if (curSummCount < summCount)
        {
            if (chushengjiangeAge >= chushengjiangeTime)
            {
                chushengjiangeAge = 0f;

                // A failed effect skips the summon but still uses up one of the count, at the end
                // of this block.
                bool ene = goSkillEff(mRole, null, null);

                if (ene)
                {
                    //添加召唤物属性-----
                    float stren_p = 0.5f + (skTpl.quality - 1) * 0.1f;
                    // Example: caster skill level 4 gives 2*3 = 6 extra attack.
                    float attack_p = 2f * (skTpl.lvl - 1);
                    xdBaseRoleLogic sRole = doPutSummRoleAround(mRole, Vector3.zero, beijizhongFx, 0, false, 0);

                    //自然掌握
                    float bonusLif = 0;
                    xdSkillBase sclass = mRole.getModuleNameInAllSkill("xdSkillbdZiranzhangwo");
                    if (sclass != null)
                    {
                        // Example: passive level 2 and quality 3 give 0.01 + 0.01 + 0.09 = 0.11,
                        // so the summon gets 111% of the caster's base health.
                        bonusLif += 0.01f + (sclass.skTpl.lvl - 1) * 0.01f + (sclass.skTpl.quality - 1) * 0.045f;
                    }

                    //辉煌光环
                    sclass = mRole.getModuleNameInAllSkill("xdSkillbdHuihuangguanghuan");
                    if (sclass != null)
                    {
                        // Only qualities 4 and 5 add attack; any other quality adds nothing.
                        if (sclass.skTpl.quality == 4)
                        {
                            attack_p += 700;
                        }
                        else if (sclass.skTpl.quality == 5)
                        {
                            attack_p += 1600;
                        }
                    }

                    double fullS = mRole.propIO.getBaseHealthProp();
                    sRole.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpHealth, fullS + fullS * bonusLif);
                    sRole.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack, mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack) + attack_p);

                    sRole.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefense, mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefense));
                    sRole.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre, mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre));
                    sRole.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefense, mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefense));
                    sRole.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre, mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre));

                    sRole.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre, mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre));
                    sRole.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblPre, mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblPre));
                    sRole.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDodgePre, mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpDodgePre));
                    sRole.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAlertView, mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAlertView));
                    sRole.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpEyeView, mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpEyeView));
                    sRole.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack, mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack));
                    // Attack cooldown is fixed at 1 rather than copied from the caster.
                    sRole.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime, 1);

                    // Current health is set to base health, and the health tip then shows current
                    // over final health.
                    sRole.propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth, sRole.propIO.getBaseHealthProp());
                    sRole.mHealthLg.setHealthTipValue((float)(sRole.propIO.getAgeHealthProp() / sRole.propIO.getFinalHealthProp()));
                }
                curSummCount += 1;
            }
        }
        else
        {
            setIsSkillShootExUpdate(false);
        }
    }
}
