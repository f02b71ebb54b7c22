/*
 * Plays a start effect on the caster when the skill begins. On shoot it picks one effect target,
 * applies the first spell's effects to it and, on success, plays two hit effects on it in slots 0
 * and 1. That target is the skill target only when it is alive, not a real building, not recycled
 * and allied with the caster; in every other case it is the caster. When the caster also owns
 * xdSkillbdAnyingxingtai and this skill's template class name is xdSkillBozang, the first effect
 * of the second spell becomes a damage add-sub scaled by that passive and is applied to the same
 * target.
 */
using UnityEngine;

public class xdSkillShengguangshu : xdSkillBase
{
    /// <summary>
    /// 起手上的技能特效，每次技能之前出现一次
    /// </summary>
    public GameObject qishouFx;
    /// <summary>
    /// 暴发点的技能发射特效
    /// </summary>
    public GameObject baofaFx;
    /// <summary>
    /// 被击中的技能特效
    /// </summary>
    public GameObject beijizhongFx;
    /// <summary>
    /// 第二被击中的技能特效
    /// </summary>
    public GameObject beijizhong2Fx;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillShengguangshu cpSkh = (xdSkillShengguangshu)cpSkb;
        qishouFx = cpSkh.qishouFx;
        baofaFx = cpSkh.baofaFx;
        beijizhongFx = cpSkh.beijizhongFx;
        beijizhong2Fx = cpSkh.beijizhong2Fx;
    }

    public override void startSkill()
    {
        //检查是否有起手技能
        //发射起手技能特效
        if (qishouFx != null)
        {
            mRole.setShootFx(mRole, qishouFx.name, 0);
        }
    }

    public override void skillShoot()
    {
        //发射技能
        if (baofaFx != null)
        {
            mRole.setShootFx(mRole, baofaFx.name, 0);
        }

        xdBaseRoleLogic checkLgNoBuild = null;
        //被影响到的目标
        if (mSkillTargetLg != null && !mSkillTargetLg.isRoleDead() && !mSkillTargetLg.isRealBuild() && !mSkillTargetLg.mRecycleFlag)
        {
            checkLgNoBuild = mSkillTargetLg;
        }
        else
        {
            checkLgNoBuild = mRole;
        }

        if (checkLgNoBuild == null)
        {
            checkLgNoBuild = mRole;//保证技能对自己是有效的
        }
        // The relation is read from mSkillTargetLg itself, not from checkLgNoBuild. Any answer
        // other than alliance sends the effect to the caster, so a non-allied target never
        // receives it here.
        xdRolePropSpc.enuXdCampState re = mRole.checkTargetRelative(mSkillTargetLg);
        if (re != xdRolePropSpc.enuXdCampState.alliance)
        {
            checkLgNoBuild = mRole;//保证技能对自己是有效的
        }

        bool beene = goSkillEff(checkLgNoBuild, null, null);

        if (beene)
        {
            if (beijizhongFx != null)
            {
                mRole.setHitFx(checkLgNoBuild, beijizhongFx.name, 0);
            }
            if (beijizhong2Fx != null)
            {
                mRole.setHitFx(checkLgNoBuild, beijizhong2Fx.name, 1);
            }
        }

        xdSkillBase sclass = mRole.getModuleNameInAllSkill("xdSkillbdAnyingxingtai");
        if (sclass != null)
        {
            if (skTpl.className == "xdSkillBozang")
            {
                //被动下一个技能的效果
                xdSkillEffect seff = spell2EffList[0];
                seff.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDamage;
                // This needs at least one entry in spell2EffList. Example: passive level 3 and
                // quality 2 give 40 + 2*10 + 1*200 = 260.
                seff.addSubOpParam1 = 40 + (sclass.skTpl.lvl - 1) * 10 + ((sclass.skTpl.quality - 1) * 200);
                goSkillEff2(checkLgNoBuild, null, null);
            }
        }
    }

    public override void cancelSkill()
    {

    }
}
