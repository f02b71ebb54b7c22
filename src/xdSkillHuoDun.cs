/*
 * Fire-shield skill that applies its effect to the caster itself. skillShoot plays two fx and runs
 * goSkillEff on the caster. When the template is xdSkillBingDun and the caster owns
 * xdSkillbdHanbingzhiwang above quality 3, it also boosts the rpShanbi entry of the caster's buff
 * with template ID 112. Start and cancel do nothing, and the caster is set not to turn and face a
 * target.
 */
using UnityEngine;

// 火盾: good
public class xdSkillHuoDun : xdSkillBase
{
    public GameObject baofadian1Fx;
    public GameObject baofadian2Fx;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillHuoDun cpsk = (xdSkillHuoDun)cpSkb;
        this.baofadian1Fx = cpsk.baofadian1Fx;
        this.baofadian2Fx = cpsk.baofadian2Fx;

        setIsShootFaceTarget(false);
    }

    // 发动技能:
    public override void startSkill()
    {
    }

    // 技能出现效果.
    public override void skillShoot()
    {
        // A caster that is a real building gets nothing, not even the fx.
        if (mRole.isRealBuild())
        {
            return;
        }

        if (baofadian1Fx)
        {
            mRole.setHitFx(mRole, baofadian1Fx.name, 0);
        }

        if (baofadian2Fx)
        {
            mRole.setShootFx(mRole, baofadian2Fx.name, 0);
        }

        // 放技光效
        goSkillEff(mRole);


        // 冰火领悟
        xdSkillBase sktmp = mRole.getModuleNameInAllSkill("xdSkillbdHanbingzhiwang");
        if (sktmp != null && this.skTpl.className == "xdSkillBingDun" && sktmp.skTpl.quality > 3)
        {
            xdBaseRoleBuffer bf = null;
            for (int ik = 0; ik < mRole.mBufferList.Count; ++ik)
            {
                bf = mRole.mBufferList[ik];
                if (bf != null)
                {
                    if (bf.buffTplBd.ID == 112)
                    {
                        xdRolePropSpc.xdRoleProp rp = null;
                        for (int kk = 0; kk < bf.propChgList.Count; ++kk)
                        {
                            rp = bf.propChgList[kk];
                            int pmd = (int)xdRolePropSpc.enuXdRoleProp.rpShanbi;

                            if (rp.propList[pmd] > 0)
                            {
                                // Raises each positive rpShanbi value by 30%, e.g. 20 becomes 26.
                                // Because it multiplies the current value, a later cast on the
                                // same buff object raises it again, to 33.8.
                                rp.propList[pmd] = rp.propList[pmd] + (rp.propList[pmd] * 0.3f);
                            }
                        }
                    }
                }
            }
        }
    }

    // 取消技能.
    public override void cancelSkill()
    {
    }
}
