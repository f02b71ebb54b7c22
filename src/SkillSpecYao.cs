/*
 * Two skill components. xdSkillFalizhuoshao makes its direct effects add damage scaled from the
 * hit role's magic attack. On shoot it plays its fx and collects every eligible role within
 * skillEffectRange[0] of the caster's footMan, then applies the skill's effects to each one.
 * xdSkillFashuhudun applies its effects to the caster on shoot, and then again every jiangeTime
 * seconds through skillShootUpdate. startSkill sets jiangeTime from skillEffectRange[0].
 */
using UnityEngine;
using xdRolePropSpc;

public class xdSkillFalizhuoshao : xdSkillBase
{
    public GameObject qishouFx;
    public GameObject baofadianFx0;
    public GameObject baofadianFx1;
    public GameObject beijizhongFx;
    /// <summary>
    /// Copies the fx prefab references from a template of the same class; the cast throws if cpSkb
    /// is another skill type. It also turns off facing the target when shooting.
    /// </summary>
    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillFalizhuoshao p = (xdSkillFalizhuoshao)cpSkb;
        qishouFx = p.qishouFx;
        baofadianFx0 = p.baofadianFx0;
        baofadianFx1 = p.baofadianFx1;
        beijizhongFx = p.beijizhongFx;
        setIsShootFaceTarget(false);
    }

    //-----------法力沸腾公式存--------
    public override void initSkill()
    {
        // Only sft_direct effects are rerouted to effectFalizhuoshao; other effect types keep
        // whatever func they already had.
        for (int i = 0; i < spell1EffList.Count; i++)
        {
            xdSkillEffect eff = spell1EffList[i];
            if (eff.effTplIf.sf_Type == skillEffect_functionType.sft_direct)
            {
                eff.func = effectFalizhuoshao;
            }
        }
    }
    /// <summary>
    /// Adds to di.damage rather than replacing it: hitWho's base magic attack, clamped to at least
    /// 0, times skillEffectRange[1] + quality × skillEffectRange[2]. Example: magic attack 100,
    /// ranges 1.2 and 0.1, quality 3 gives 100 × 1.5 = 150 added.
    /// </summary>
    public xdDamageInfo effectFalizhuoshao(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdDamageInfo di)
    {
        float powDmg = hitWho.propIO.getBaseProp(enuXdRoleProp.rpMagicAttack);
        if (powDmg < 0)
        {
            powDmg = 0;
        }
        di.damage += powDmg * (skillEffectRange[1] + (skTpl.quality * skillEffectRange[2]));
        return di;
    }
    //-----------end--------------

    public override void startSkill()
    {
        if (qishouFx)
        {
            mRole.setHitFx(mRole, qishouFx.name, 1);
        }

    }


    public override void skillShoot()
    {
        if (baofadianFx0)
        {
            mRole.setShootFx(mRole, baofadianFx0.name, 0);
        }
        if (baofadianFx1)
        {
            mRole.setHitFxNoBind(mRole, baofadianFx1.name, 0);
        }
        //CSSHOOT 开始下面的判断
        lgList.Clear();
        //查找爆炸范围内的敌人
        {
            // A zone entry is skipped if its ftLg is not a xdBaseRoleLogic, or the role is dead,
            // being recycled or a real build, or the entry is the caster's own zone slot.
            // Survivors must be inside the circle and pass goSkillConfirmEffectRelative.
            int i; xdMapZoneSpc.zoneObjectTyp zoneTyp;
            for (i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
            {
                zoneTyp = sceneZoneManager.inst.zoneRBObjList[i];
                xdBaseRoleLogic lgTar = zoneTyp.ftLg as xdBaseRoleLogic;
                if (!lgTar) continue;
                if (lgTar.isRoleDead() || lgTar.mRecycleFlag || lgTar.isRealBuild()) continue;
                if (zoneTyp == mRole.selfInZone) continue;
                if (isInCycle(lgTar, mRole.footMan.transform.position, skillEffectRange[0]) && goSkillConfirmEffectRelative(lgTar))
                {
                    lgList.Add(lgTar);
                }
            }
        }
        // The hit count is stored before any effect runs, so it already holds the full number of
        // roles this shot will affect.
        mSkillNeighbourCount = lgList.Count;
        for (int i = 0; i < lgList.Count; i++)
        {
            xdBaseRoleLogic lgTar = lgList[i];
            if (lgTar != null)
            {
                goSkillEff(lgTar, beijizhongFx);
            }
        }
    }
}

public class xdSkillFashuhudun : xdSkillBase
{
    public GameObject qishouFx;
    public GameObject baofadianFx;
    public GameObject beijizhongFx;
    /// <summary>
    /// usejiangeTime is the seconds accumulated since the last reapplication and is compared
    /// against jiangeTime.
    /// </summary>
    float usejiangeTime = 0;
    public float jiangeTime = 1; //两次状态加入的间隔
    public bool b_IniOpen = true; //初始化就产生
    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillFashuhudun p = (xdSkillFashuhudun)cpSkb;
        qishouFx = p.qishouFx;
        baofadianFx = p.baofadianFx;
        beijizhongFx = p.beijizhongFx;
        b_IniOpen = p.b_IniOpen;
    }


    public override void startSkill()
    {
        if (qishouFx)
        {
            mRole.setHitFx(mRole, qishouFx.name, 0);
        }

        // The serialized default of jiangeTime is replaced on every start. With b_IniOpen the
        // timer starts already full, so the first skillShootUpdate applies the effect at once.
        // Otherwise it fires after about jiangeTime seconds.
        jiangeTime = skillEffectRange[0];
        usejiangeTime = 0;
        if (b_IniOpen)
            usejiangeTime = jiangeTime;
    }
    public override void cancelSkill()
    {
    }
    public override void skillShoot()
    {
        if (baofadianFx)
        {
            mRole.setShootFx(mRole, baofadianFx.name, 0);
        }
        // A real-build caster gets only the shoot fx and no effect.
        if (mRole.isRealBuild()) return;
        bool flg = goSkillEff2(mRole, null, null);
        //        CSSHOOT 开始下面的判断
        if (flg && beijizhongFx)
        {
            mRole.setShootFx(mRole, beijizhongFx.name, 0);
        }
    }
    //重载update
    public override bool skillShootUpdate()
    {
        // Always returns false. On the frame the timer fires, deltaTime is not added; the timer
        // resets to 0 and the effect is reapplied to the caster.
        if (usejiangeTime < jiangeTime)
        {
            usejiangeTime += Time.deltaTime;
        }
        else
        {
            if (mRole.isRealBuild()) return false;
            usejiangeTime = 0;
            goSkillEff(mRole, null, null);
        }
        return false;
    }
}
