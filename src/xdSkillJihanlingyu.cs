/*
 * Ice-field skill built on a terrain buffer. skillShoot places the template's first area buff at
 * the caster's feet, keeps it under user control, lengthens it by passive quality and routes its
 * direct effects through effectTerrainBaofen. skillShootUpdate polls the buffer; once it reports
 * unused, the method releases it and restores the caster's root animation. cancelSkill closes the
 * buffer early, but only while the skill is in the skillShoot state.
 */
using UnityEngine;

// 极寒领域: 地形buff
public class xdSkillJihanlingyu : xdSkillBase
{
    public string shifaAnim;
    public GameObject baofa1Fx;
    xdTerrainBuffer tb = null;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillJihanlingyu cpsk = (xdSkillJihanlingyu)cpSkb;
        this.shifaAnim = cpsk.shifaAnim;
        this.baofa1Fx = cpsk.baofa1Fx;

        setIsShootFaceTarget(false);
    }

    // 发动技能:
    public override void startSkill()
    {

    }

    // 技能出现效果.
    public override void skillShoot()
    {
        if (baofa1Fx)
        {
            mRole.setShootFx(mRole, baofa1Fx.name, 0);
        }

        tb = terrainBufferMgr.inst.applyBuffer(this.skTpl.list_area_buff[0], this.skTpl.quality, this.skTpl.lvl, mRole, mRole.footMan.transform.position, Quaternion.identity);
        // userCtrl stays true until skillShootUpdate or cancelSkill sets it false; both of them
        // also drop tb.
        tb.userCtrl = true;

        // 冰火领悟
        xdSkillBase sktmp = mRole.getModuleNameInAllSkill("xdSkillbdHuihuangguanghuan");
        if (sktmp != null)
        {
            if (sktmp.skTpl.quality > 3)
            {
                // Quality 4 adds 1 to lifeAddTime; quality 5 or more passes both checks and adds
                // 2.
                tb.lifeAddTime += 1f;
            }
            if (sktmp.skTpl.quality > 4)
            {
                tb.lifeAddTime += 1f;
            }
        }

        // 挂个普通攻击判定. 判定是否有普攻减免效果.
        xdSkillEffect kf = null;
        for (int i = 0; i < tb.effList.Count; ++i)
        {
            kf = tb.effList[i];
            if (kf.effTplIf.sf_Type == skillEffect_functionType.sft_direct)
            {
                kf.func = effectTerrainBaofen;
            }
        }

        mRole.setFootManActStop();
        if (mRole.isFootManActExist(shifaAnim))
        {
            mRole.setFootManAct(shifaAnim, true, false, 1f);
        }
        // Cleared again only by resetPrevAnim.
        mRole.noShowAllAnimPlay = true;
    }

    void resetPrevAnim()
    {
        mRole.noShowAllAnimPlay = false;
        mRole.setFootManAct(footManLogic.enuFootManAct.root);
    }

    // xd令sub更新
    public override bool skillShootUpdate()
    {
        if (tb != null && !tb.used)
        {
            tb.userCtrl = false;
            tb = null;
            resetPrevAnim();

            // Returns false right after releasing the buffer, and true while it is still in use or
            // when no buffer is held.
            return false;
        }
        return true;
    }

    // 取消技能: 就是把特定buffer可以解除.
    public override void cancelSkill()
    {
        if (state != xdSkillNpc.skillState.skillShoot)
        {
            return;
        }

        if (tb != null)
        {
            tb.userCtrl = false;
            tb.closeBuff();
            tb = null;
            resetPrevAnim();
        }
    }

    // 地形buff爆发.
    public xdRolePropSpc.xdDamageInfo effectTerrainBaofen(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di)
    {
        xdBaseRoleBuffer bftmp = null;
        for (int ik = 0; ik < hitWho.mBufferList.Count; ++ik)
        {
            bftmp = hitWho.mBufferList[ik];
            // Only the first buff with one of these template IDs and at least two control params
            // counts. Example: params 0.1 and 0.05 with qua 2 turn damage 100 into 100 + 100 * 0.2
            // = 120.
            if (bftmp.buffTplBd.ID == 22 || bftmp.buffTplBd.ID == 2 || bftmp.buffTplBd.ID == 137 || bftmp.buffTplBd.ID == 58)
            {
                // Reads param[0] and param[1], so the list must hold at least two entries.
                if (bftmp.buffTplBd.list_control_param.Count > 1)
                {
                    di.damage += di.damage * (bftmp.buffTplBd.list_control_param[0] + (bftmp.buffTplBd.list_control_param[1] * bftmp.buffTplBd.qua));
                    break;
                }
            }
        }
        return di;
    }
}
