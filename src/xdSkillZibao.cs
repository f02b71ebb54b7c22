/*
 * Self-destructs: on shoot the caster applies the first spell's effects to the target, then drops
 * its own health to zero and announces its death. initSkill routes direct-type first-spell effects
 * to effectZibao, whose damage depends on the caster's health and lastPreHurt. It also registers
 * onRoleDead on the caster's death list, and onDestorySelf removes it. On death, onRoleDead
 * applies the second spell's effects at the caster unless the caster carries a buff with template
 * ID 62. On the other flag value it destroys every such buff.
 */
using UnityEngine;
using System.Collections.Generic;

public class xdSkillZibao : xdSkillBase
{
    /// <summary>
    /// 是否是大爆
    /// </summary>
    public bool bigZibao;
    /// <summary>
    /// 自爆产生的爆发
    /// </summary>
    public GameObject baofa1Fx;
    /// <summary>
    /// 命中目标特效
    /// </summary>
    public GameObject mubiaobeijizhongFx;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillZibao cpSkh = (xdSkillZibao)cpSkb;
        bigZibao = cpSkh.bigZibao;
        baofa1Fx = cpSkh.baofa1Fx;
        mubiaobeijizhongFx = cpSkh.mubiaobeijizhongFx;
    }

    public override void initSkill()
    {
        for (int i = 0; i < spell1EffList.Count; ++i)
        {
            xdSkillEffect sEff = spell1EffList[i];
            if (sEff.effTplIf.sf_Type == skillEffect_functionType.sft_direct)
            {
                sEff.func = new xdSkillEffect.funcEffectByHurt(effectZibao);
            }
        }
        mRole.nXzFuncByDeadList.Add(onRoleDead);
    }

    public override void onDestorySelf()
    {
        if ((mRole != null) && (mRole.nXzFuncByDeadList != null))
        {
            mRole.nXzFuncByDeadList.Remove(onRoleDead);
        }
    }

    public override void skillShoot()
    {
        if (bigZibao == false)
        {
            // Example: skillEffectRange values 0.2 and 0.1 at quality 3 give 0.5.
            lastPreHurt = skillEffectRange[0] + skillEffectRange[1] * skTpl.quality;
        }
        else
        {
            lastPreHurt = skillEffectRange[0];
        }

        if (baofa1Fx)
        {
            mRole.setHitFxNoBind(mRole, baofa1Fx.name, 0);
        }

        // This must run before health is zeroed, because effectZibao reads the caster's current
        // health.
        goSkillEff(mSkillTargetLg, mubiaobeijizhongFx, null);
        // Health before the blast, shown as the loss number over the player's own role.
        double curs = mRole.propIO.getAgeHealthProp();
        mRole.propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth, 0);
        mRole.notifyDeath();

        if (this.mRole.isPlayerSelf)
        {
            xdBattleNumberMgr.inst.setNumberOnRoleHead(this.mRole, (int)curs, enuXdBattleNumberStyle.red, enuXdBattleNumberSignStyle.subg, false, this.mRole.footMan.transform.position, 0);
        }
    }

    public override void cancelSkill()
    {
    }

    public void onRoleDead(xdBaseRoleLogic whoDead, bool liveOrDead)
    {
        if (liveOrDead)//死亡
        {
            //是否有大爆永久效果，有的话不进行爆发点爆发
            bool cfd = false;
            for (int i = 0; i < mRole.mBufferList.Count; ++i)
            {
                xdBaseRoleBuffer bf = mRole.mBufferList[i];
                if (bf.buffTplBd.ID == 62)
                {
                    cfd = true;
                    break;
                }
            }

            if (cfd == false)
            {
                goSkillEff2(mRole, null, null);
            }
        }
        else
        {
            // The index is not advanced after onDestroy, so the loop expects that buff to leave
            // mBufferList before index i is read again.
            for (int i = 0; i < mRole.mBufferList.Count; )
            {
                xdBaseRoleBuffer bf = mRole.mBufferList[i];
                if (bf.buffTplBd.ID == 62)
                {
                    bf.onDestroy();
                }
                else
                {
                    ++i;
                }
            }
        }
    }

    public xdRolePropSpc.xdDamageInfo effectZibao(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di)
    {
        //强度公式
        if (bigZibao == false)
        {
            double fullV = mRole.propIO.getFinalHealthProp();
            double curV = mRole.propIO.getAgeHealthProp();
            // At least lastPreHurt of the damage is kept. Full 1000, current 300 and lastPreHurt
            // 0.5 give max(0.3, 0.5) = 0.5.
            float maxRate = Mathf.Max((float)(curV / fullV), lastPreHurt);
            di.damage *= maxRate;
        }
        else
        {
            double curV = mRole.propIO.getAgeHealthProp();
            // The incoming damage is ignored here. Current health 300 with lastPreHurt 2 gives
            // 600.
            di.damage = (float)(curV * lastPreHurt);

        }

        return di;
    }

    float lastPreHurt;

    public override bool skillShootUpdate()
    {
        return false;
    }

}
