/*
 * A timed transformation skill. skillShoot records the caster's footMan and lbi, puts the role
 * into myHandle mode and blocks skill interruption. skillShootUpdate then runs four states. First
 * it shrinks the footMan scale, then applies the effect and swaps in transFootMan at near-zero
 * scale. It then waits bianshendengdaiTime and plays transOverPlayAnimName. Finally it grows
 * transFootMan back to its own scale and releases the flags. Callbacks registered in onCopyData
 * react to the role's pre-death and to buff ID 70 being added or removed; both clear orgModule,
 * which is the field skillShootUpdate checks to keep running.
 */
using UnityEngine;
using xdRolePropSpc;

public class xdSkillEmoxintai : xdSkillBase
{
    //大招
    public GameObject qishou0Fx;
    public GameObject baofadian0Fx;
    public GameObject baofadian1Fx;
    public GameObject yanjieshuFx;
    /// <summary>
    /// inState values: 1 shrink, 2 wait, 3 grow, 4 done. commonAge is the timer for the current
    /// state and is reset on each transition.
    /// </summary>
    int inState;
    float commonAge;
    GameObject orgModule;
    GameObject transModule;
    GameObject orgModuleLbi;
    GameObject transModuleLbi;
    xdSkillBase zidongSkill;
    string zidongfasheSkillName = string.Empty;
    public string transOverPlayAnimName = string.Empty;
    public float bianshendengdaiTime = 1.5f;
    float tuhuoqiusudu = 15;
    float bianshenScaleTime = 0.15f;
    Vector3 orgScale = Vector3.zero;
    /// <summary>
    /// tarScale is tiny but not zero, because it is the divisor when computing the lbi
    /// counter-scale.
    /// </summary>
    Vector3 tarScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
    Vector3 transScale = Vector3.zero;
    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillEmoxintai p = (xdSkillEmoxintai)cpSkb;
        qishou0Fx = p.qishou0Fx;
        baofadian0Fx = p.baofadian0Fx;
        baofadian1Fx = p.baofadian1Fx;
        yanjieshuFx = p.yanjieshuFx;
        transOverPlayAnimName = p.transOverPlayAnimName;
        bianshendengdaiTime = p.bianshendengdaiTime;
        setIsShootFaceTarget(false);
        // Registers this skill's handlers on mRole's callback lists for death, pre-death and
        // buffer changes.
        mRole.nXzFuncByDeadList.Add(roleByDead);
        mRole.nXzFuncByPrevDeadList.Add(roleByPrevDead);
        mRole.nXzFuncByBufferChangeList.Add(onRoleBufferChange);
    }
    void roleByDead(xdBaseRoleLogic whoDead, bool liveOrDead)
    {
    }
    /// <summary>
    /// Returns nowBesureDead unchanged, so the death proceeds as decided by the caller. It first
    /// restores normal mode, scale 1 and interruptibility, and drops orgModule so the next
    /// skillShootUpdate returns false.
    /// </summary>
    bool roleByPrevDead(xdBaseRoleLogic whoDead, bool nowBesureDead)
    {
        forbidBreakSkill = false;
        mRole.roleSpclState = enuRoleSpclMode.nl;
        mRole.userFootManScale = 1;
        if (orgModule != null)
        {
            orgModule = null;
        }
        if (orgModuleLbi != null)
        {
            orgModuleLbi = null;
        }
        return nowBesureDead; //也可以在这里防止死亡,就复活了呵呵
    }
    public override void startSkill()
    {
        if (qishou0Fx)
        {
            mRole.setHitFx(mRole, qishou0Fx.name, 0);
        }
    }
    public override void skillShoot()
    {
        createAutoSkill();
        // orgModule must be non-null for the state machine in skillShootUpdate to run.
        orgModule = mRole.footMan;
        orgModuleLbi = mRole.selfInZone.lbi;
        // orgScale is fixed at one, so the shrink always lerps userFootManScale from 1 toward
        // 0.0001.
        orgScale = Vector3.one;
        orgModuleLbi.transform.localScale = Vector3.one;
        inState = 1;
        forbidBreakSkill = true;
        commonAge = 0;
        mRole.roleSpclState = enuRoleSpclMode.myHandle;
        if (baofadian0Fx != null)
        {
            xdMapZoneSpc.xdFx effFx = xdMapZoneSpc.xdFx.applyFx(baofadian0Fx.name, null, null, mRole.transform.position);
        }
    }
    public override bool skillShootUpdate()
    {
        // Returns true while the transformation is in progress, and false once in state 4 or after
        // orgModule has been cleared.
        if (orgModule != null)
        {
            float ageLv = 0;
            float tempScaleT = 0;
            switch (inState)
            {
                case 1:
                    commonAge += Time.deltaTime;
                    // Fraction of the shrink done, clamped to 1. Example: bianshenScaleTime 0.15
                    // and commonAge 0.06 give 0.4, so the scale is Lerp(1, 0.0001, 0.4), about
                    // 0.6.
                    ageLv = commonAge / bianshenScaleTime;
                    ageLv = ageLv > 1 ? 1 : ageLv;
                    if (commonAge >= bianshenScaleTime)
                    {
                        xdSkillBase skillChouhenzhixin = mRole.getModuleNameInAllSkill("xdSkillbdChouhenzhixin");
                        // With xdSkillbdChouhenzhixin above quality 4, spell1EffList[0] becomes
                        // seasAddBuffTime with parameter 2.0 before the effect is applied; the
                        // change persists.
                        if (skillChouhenzhixin != null && skillChouhenzhixin.skTpl.quality > 4)
                        {
                           
                            xdSkillEffect eff = spell1EffList[0];
                            eff.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
                            eff.addSubOpParam1 = 2.0f;
                        }
                        goSkillEff(mRole, null, null);//状态添加
                        if (mRole.transFootMan != null)
                        {
                            transModule = mRole.transFootMan;
                            // Requires a child named "lbi" on transFootMan. The model is set to
                            // tarScale and lbi gets transScale.x divided by 0.0001, so lbi keeps
                            // its size while its parent is tiny; transScale.x 1 gives lbi scale
                            // 10000.
                            transModuleLbi = mRole.transFootMan.transform.FindChild("lbi").gameObject;
                            transScale = transModule.transform.localScale;
                            transModule.transform.localScale = tarScale;
                            tempScaleT = transScale.x / transModule.transform.localScale.x;
                            transModuleLbi.transform.localScale = new Vector3(tempScaleT, tempScaleT, tempScaleT);
                        }
                        
                        // Once the swap is done, the footMan scale goes back to 1 and
                        // updateFootManModuleScale applies it.
                        mRole.userFootManScale = 1;
                        mRole.updateFootManModuleScale();
                        commonAge = 0;
                        inState = 2;
                    }
                    else
                    {
                        mRole.userFootManScale = Mathf.Lerp(orgScale.x, tarScale.x, ageLv);
                    }
                    break;
                case 2:
                    commonAge += Time.deltaTime;
                    // Holds for bianshendengdaiTime seconds (1.5 by default) before the closing
                    // animation.
                    if (commonAge >= bianshendengdaiTime)
                    {
                        mRole.setFootManAct(transOverPlayAnimName, true);
                        commonAge = 0;
                        inState = 3;
                    }
                    break;
                case 3:
                    commonAge += Time.deltaTime;
                    ageLv = commonAge / bianshenScaleTime;
                    ageLv = ageLv > 1 ? 1 : ageLv;
                    // Growing phase: transModule lerps from tarScale back to transScale with lbi
                    // counter-scaled each frame. At the end both scales are restored exactly and
                    // the role leaves myHandle mode.
                    if (commonAge >= bianshenScaleTime)
                    {
                        if (baofadian1Fx != null)
                        {
                            mRole.setHitFxNoBind(mRole, baofadian1Fx.name, 0);
                        }
                        // transModule is null when transFootMan was not found in state 1.
                        if (transModule != null)
                        {
                            transModule.transform.localScale = transScale;
                            transModuleLbi.transform.localScale = Vector3.one;
                        }
                        forbidBreakSkill = false;
                        mRole.roleSpclState = enuRoleSpclMode.nl;
                        inState = 4;
                    }
                    else
                    {
                        if (transModule != null)
                        {
                            transModule.transform.localScale = Vector3.Lerp(tarScale, transScale, ageLv);

                            tempScaleT = transScale.x / transModule.transform.localScale.x;
                            transModuleLbi.transform.localScale = new Vector3(tempScaleT, tempScaleT, tempScaleT);
                        }
                    }
                    break;
                case 4:
                    // Stays here and returns false on every later call.
                    return false;
            }
        }
        else
        {
            return false;
        }
        return true;
    }
    void createAutoSkill()
    {
        // Runs only when zidongfasheSkillName is non-empty and no dynamic skill exists yet. Each
        // xdSkillHuoqiu on the created skill gets speed tuhuoqiusudu and mNoForbidenAutoClick.
        if (zidongfasheSkillName != string.Empty && zidongSkill == null)
        {
            zidongSkill = createDynamicSkill(zidongfasheSkillName);
            xdSkillHuoqiu[] allbaijinquan = zidongSkill.gameObject.GetComponents<xdSkillHuoqiu>();
            for (int i = 0; i < allbaijinquan.Length; i++)
            {
                allbaijinquan[i].jianFeiSuDu = tuhuoqiusudu;
                allbaijinquan[i].mNoForbidenAutoClick = true;
            }
        }
    }
    /// <summary>
    /// Without a dynamic skill, it toggles only those xdSkillHuoqiu components on the role's own
    /// GameObject whose mode is saAuto.
    /// </summary>
    void openAutoLongtuhuoSkill(bool open)
    {
        if (zidongSkill != null)
        {
            zidongSkill.mNoForbidenAutoClick = true;
            zidongSkill.setAutoClickOpen(open);
        }
        else
        {
            xdSkillHuoqiu[] allbaijinquan = mRole.gameObject.GetComponents<xdSkillHuoqiu>();
            for (int i = 0; i < allbaijinquan.Length; i++)
            {
                if (allbaijinquan[i].autoClickMode == xdSkillNpc.skillAutoMode.saAuto)
                {
                    allbaijinquan[i].setAutoClickOpen(open);
                    allbaijinquan[i].jianFeiSuDu = tuhuoqiusudu;
                    allbaijinquan[i].mNoForbidenAutoClick = true;
                }
            }
        }
    }
    void onRoleBufferChange(xdBaseRoleBuffer thisBuff, bool isAdd)
    {
        // Only buff template ID 70 is handled. Adding it opens auto fire. Removing it closes auto
        // fire, cancels attacks and stops a skill action. It also plays yanjieshuFx scaled by the
        // footMan, resets scale and clears orgModule, which ends the update loop.
        if (thisBuff.buffTplBd.ID == 70)
        {
            if (isAdd)
            {
                openAutoLongtuhuoSkill(true);
            }
            else
            {
                openAutoLongtuhuoSkill(false);
                mRole.cancleAttack(true);
                if (mRole.MyAction == enuBaseRoleAction.braSkill)
                {
                    mRole.MyAction = enuBaseRoleAction.braStop;
                }
                if (yanjieshuFx != null)
                {
                    xdMapZoneSpc.xdFx effFx = xdMapZoneSpc.xdFx.applyFx(yanjieshuFx.name, null, null, mRole.transform.position, mRole.footMan.transform.localScale);
                }
                mRole.userFootManScale = 1;
                if (orgModule != null)
                {
                    orgModule = null;
                }

                forbidBreakSkill = false;
            }
        }
    }
    public override void cancelSkill()
    {
    }
}
