/*
 * Runs a transform skill that turns automatic fireball skills on and off as the caster gains or
 * loses a buffer with control mode st_bianlong. onCopyData hooks a death callback and a
 * buffer-change callback onto the caster. skillShoot creates the auto skill once, resets the foot
 * man to its root action, and applies goSkillEff to the caster. Each buffer change rescans all the
 * caster's buffers, and isGetFire makes sure the open or close path and its effects run only on a
 * change of state. Death of the caster closes the auto skill.
 */
using UnityEngine;

public class xdSkillZhenlongshu : xdSkillBase
{
    public GameObject qishou0Fx;

    public GameObject baofadian0Fx;
    public GameObject baofadian1Fx;


    public GameObject yankaishiFx;
    public GameObject yanjieshuFx;

    public string zidongfasheSkillName = string.Empty;

    xdSkillBase zidongSkill;

    /// <summary>
    /// Copied into jianFeiSuDu of the xdSkillHuoqiu components.
    /// </summary>
    public float tuhuoqiusudu = 15f;

    public bool useIdAutoSkill = false;
    bool isGetFire;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        var skn = (xdSkillZhenlongshu)cpSkb;

        qishou0Fx = skn.qishou0Fx;

        baofadian0Fx = skn.baofadian0Fx;
        baofadian1Fx = skn.baofadian1Fx;

        yankaishiFx = skn.yankaishiFx;
        yanjieshuFx = skn.yanjieshuFx;

        zidongfasheSkillName = skn.zidongfasheSkillName;
        tuhuoqiusudu = skn.tuhuoqiusudu;

        useIdAutoSkill = skn.useIdAutoSkill;

        setIsShootFaceTarget(false);

        // The callbacks are added on every copy, and nothing here removes them.
        mRole.nXzFuncByDeadList.Add(roleByDead);
        mRole.nXzFuncByBufferChangeList.Add(onRoleBufferChange);
    }

    public override void startSkill()
    {
        if (qishou0Fx)
        {
            mRole.setHitFx(mRole, qishou0Fx.name, 1);
        }
    }
    public override void skillShoot()
    {
        createAutoSkill();

        mRole.setFootManActStop();
        mRole.setFootManAct(footManLogic.enuFootManAct.root);
        goSkillEff(mRole);
    }


    void funcByModuleTrans(bool orgRole)
    {
    }
    void roleByDead(xdBaseRoleLogic whoDead, bool liveOrDead)
    {
        if (whoDead == mRole)
        {
            openAutoLongtuhuoSkill(false);
        }
    }

    /// <summary>
    /// The added or removed buffer is not checked itself; the full current buffer list decides the
    /// state.
    /// </summary>
    void onRoleBufferChange(xdBaseRoleBuffer thisBuff, bool isAdd)
    {
        bool bxz = false;

        for (int i = 0; i < mRole.mBufferList.Count; i++)
        {
            xdBaseRoleBuffer thisB = mRole.mBufferList[i];

            if (thisB.ctrlEffectMode == contorlType.st_bianlong)
            {
                bxz = true;
                break;
            }
        }

        if (bxz)
        {
            if (!isGetFire)
            {
                openAutoLongtuhuoSkill(true);

                if (baofadian0Fx)
                {
                    mRole.setShootFx(mRole, baofadian0Fx.name, 0);
                }

                if (baofadian1Fx)
                {
                    mRole.setHitFx(mRole, baofadian1Fx.name, 0);
                }

                if (yankaishiFx)
                {
                    mRole.setHitFx(mRole, yankaishiFx.name, 1);
                }
            }
        }
        else
        {
            // On leaving the form the caster's attack is cancelled. A role still in the skill
            // action is set to stop.
            if (isGetFire)
            {
                openAutoLongtuhuoSkill(false);
                mRole.cancleAttack();
                if (yanjieshuFx)
                {
                    mRole.setHitFx(mRole, yanjieshuFx.name, 1);
                }

                if (mRole.MyAction == enuBaseRoleAction.braSkill)
                {
                    mRole.MyAction = enuBaseRoleAction.braStop;
                }
            }
        }
    }

    void openAutoLongtuhuoSkill(bool open)
    {
        isGetFire = open;
        // Without a created auto skill, every xdSkillHuoqiu on the caster in saAuto mode is
        // toggled instead, and its speed is set.
        if (zidongSkill != null)
        {
            zidongSkill.mNoForbidenAutoClick = true;
            zidongSkill.setAutoClickOpen(open);
        }
        else
        {
            xdSkillHuoqiu[] skACmp3 = mRole.gameObject.GetComponents<xdSkillHuoqiu>();

            for (int i = 0; i < skACmp3.Length; ++i)
            {
                if (skACmp3[i].autoClickMode == xdSkillNpc.skillAutoMode.saAuto)
                {
                    skACmp3[i].mNoForbidenAutoClick = true;
                    skACmp3[i].setAutoClickOpen(open);
                    skACmp3[i].jianFeiSuDu = tuhuoqiusudu;
                }
            }
        }
    }

    void createAutoSkill()
    {
        // Creation runs only once and needs a non-empty name, even on the id path, which takes the
        // id from skillEffectRange[0] with the skill's quality and level.
        if (zidongfasheSkillName !=string.Empty && zidongSkill == null)
        {
            if (useIdAutoSkill)
            {
                zidongSkill = gCreateDynamicWenZhangSkill2(mRole, (int)skillEffectRange[0], skTpl.quality, skTpl.lvl);
            }
            else
            {
                zidongSkill = createDynamicSkill(zidongfasheSkillName);
            }

            if (zidongSkill != null)
            {

                xdSkillHuoqiu[] skACmp3 = mRole.gameObject.GetComponents<xdSkillHuoqiu>();

                // After creation every xdSkillHuoqiu gets the flag and speed, whatever its auto
                // mode. Opening it is left to openAutoLongtuhuoSkill.
                for (int i = 0; i < skACmp3.Length; ++i)
                {
                    skACmp3[i].mNoForbidenAutoClick = true;
                    skACmp3[i].jianFeiSuDu = tuhuoqiusudu;
                }
            }
            else if (skillEffectRange.Count > 0)
            {
                Debug.Log("skill id__dkjdhhf__" + skillEffectRange[0]);
            }
            else
            {
                Debug.Log("skill null");
            }
        }
    }

    public override void cancelSkill()
    {
    }
}
