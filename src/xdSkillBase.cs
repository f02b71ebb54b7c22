/*
 * A MonoBehaviour base for one skill on a role. initSkillInner fills it from a skillData template
 * and builds its effect objects. It then sorts them into a begin list (spell1EffList) and an end
 * list (spell2EffList). Update drives a per-skill state machine: skillNull → skillStart or
 * skillSelect → skillFollowSelect → skillClick → skillShoot, and cancelSkillInner returns it to
 * skillNull. Subclasses fill the virtual hooks and call the goSkillEff* helpers to apply effects
 * to targets. Skills on the same role share the role's AnimSkill/AnimSkillObject slot and cancel
 * each other's selection. Awake must run before initSkillInner, because initSkillInner reaches
 * into mRole.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
namespace xdSkill;

/// <summary>
/// Most per-cast state lives here (state, prevState, target, point, cooldown age); the role-level
/// fields it writes (MyAction, blockAttack, mFAtAttack, AnimSkill) are shared with every other
/// skill in mRole.mSkillList.
/// </summary>
public class xdSkillBase : MonoBehaviour
{
    /// 技能模版
    [HideInInspector]
    public skillData skTpl;

    /// 技能名称
    public string skillName;
    /// 技能动画名称
    public string skillAnimName;
    /// <summary>
    /// Fallback clip name: checkRoleAnimAction uses it when skillAnimName has no clip on the
    /// footman; if neither clip exists the skill shoots at once without animation.
    /// </summary>
    public string skillAnimNameBack;
    /// 技能动画伤害延迟 (0<=x<=1)
    public float skillTimePot;

    /// 施法距离
    [HideInInspector]
    public float skillClickRange;
    /// <summary>
    /// The cooldown is stored as an ObscuredFloat pair: the value itself and a shadow holding value
    /// + skillClickRange + 14.3, so the getter can check the two against each other.
    /// </summary>
    private ObscuredFloat skillCoolDownTimeInner = 0;
    private ObscuredFloat skillCoolDownTimeInnerBack = 14.3f;
    /// 施法间隔额外时间减免
    [HideInInspector]
    public float skillCoolDownTime
    {
        get
        {
            // The shadow minus the value should equal skillClickRange + 14.3; after subtracting
            // that, sub is near zero when the pair is consistent. Example: set to 5 with range 3 →
            // shadow 22.3; 22.3 - 5 - 17.3 = 0, so 5 is returned.
            float sub = (float)skillCoolDownTimeInnerBack - (float)skillCoolDownTimeInner;
            sub -= skillClickRange + 14.3f;
            // A drift beyond ±0.3 calls judgeSys.Ins.ask_report_waigua and answers from the shadow
            // instead of the primary value.
            if (sub > 0.3f || sub < -0.3f)
            {
                judgeSys.Ins.ask_report_waigua();
                return (float)skillCoolDownTimeInnerBack - skillClickRange - 14.3f;
            }
            return (float)skillCoolDownTimeInner;
        }
        set
        {
            // The shadow is rebuilt from the current skillClickRange, so the range must already
            // hold its final value when this setter runs.
            skillCoolDownTimeInner = value;
            skillCoolDownTimeInnerBack = skillCoolDownTimeInner + skillClickRange + 14.3f;
        }
    }
    // Local
    [HideInInspector]
    public xdSkillNpc.skillState state;
    /// <summary>
    /// Saved when a skill is parked in skillWait, so Update knows whether to resume as a start, a
    /// target selection, or to cancel.
    /// </summary>
    private xdSkillNpc.skillState prevState;
    /// 施法方式
    public xdSkillNpc.skillClickMode clickMode;
    /// 施法方式
    public xdSkillNpc.skillAutoMode autoClickMode;
    // Local
    [HideInInspector]
    public xdBaseRoleLogic mRole;
    /// <summary>
    /// The chosen target GameObject; skillTarget exposes it read-only and setSkillTargetPoint is
    /// the only place it is written besides destroySelfInner.
    /// </summary>
    private GameObject mSkillTarget;
    [HideInInspector]
    public xdBaseRoleLogic mSkillTargetLg;
    /// <summary>
    /// The ground point given to setSkillTargetPoint; scPoint/scTargetPoint compare its distance to
    /// skillClickRange and the role walks toward it when no target is tracked.
    /// </summary>
    private Vector3 mSkillPoint = new Vector3(0.0f, 0.0f, 0.0f);
    [HideInInspector]
    public List<float> skillEffectRange = new List<float> (0);
    [HideInInspector]
    public int mTargetAlliance;

    /// <summary>
    /// Remaining cooldown in seconds, with the same value/shadow pairing as skillCoolDownTime but
    /// an offset of skillClickRange + 15.3; positive means the skill cannot start.
    /// </summary>
    private float mCoolDownAgeInner;
    private float mCoolDownAgeInnerBack = 15.3f;
    [HideInInspector]
    public float mCoolDownAge
    {
        get
        {
            // Same consistency test as skillCoolDownTime: the shadow minus the value minus (range
            // + 15.3) must stay within ±0.3, or a report is sent and the shadow-derived value is
            // returned.
            float sub = mCoolDownAgeInnerBack - mCoolDownAgeInner;
            sub -= skillClickRange + 15.3f;
            if (sub > 0.3f || sub < -0.3f)
            {
                judgeSys.Ins.ask_report_waigua();
                return mCoolDownAgeInnerBack - skillClickRange - 15.3f;
            }
            return mCoolDownAgeInner;
        }
        set
        {
            // Every write, including the per-frame decrement in Update, rewrites the shadow with
            // the current skillClickRange.
            mCoolDownAgeInner = value;
            mCoolDownAgeInnerBack = mCoolDownAgeInner + skillClickRange + 15.3f;
        }
    }
    /// <summary>
    /// Auto-cast switch; setAutoClickOpen is the path that also fires mCallBackAutoSkillOpen and
    /// cancels the role's ordinary attack.
    /// </summary>
    public bool mAutoClickOpen;
    [HideInInspector]
    public int mSkillNeighbourCount = 1;

    [HideInInspector]
    public float mTimePotTime;
    [HideInInspector]
    public bool mHaveAnim;
    /// <summary>
    /// When true, realBuild targets are not rejected during target validation or auto target
    /// choice.
    /// </summary>
    public bool ignoreRealBuildCheck = false;
    /// <summary>
    /// When true, a caster for which isRealBuild() holds may still pass setSkillTargetPoint;
    /// copyData does not copy this flag.
    /// </summary>
    public bool ignoreRealBuildSpellCheck = false;
    public bool isTransSkill = false;
    [HideInInspector]
    public bool mAutoClickOpenInnerCtrl = true;
    /// <summary>
    /// When true (the default), the caster is turned toward mSkillTarget in the default click mode
    /// before animating.
    /// </summary>
    private bool mIsShootFaceTarget = true;
    /// <summary>
    /// When true, doSkillShoot keeps updating even after the target dies or is flagged for
    /// recycling.
    /// </summary>
    private bool mIsDeathTargetContinue = false;
    /// <summary>
    /// When true, Update calls skillShootExUpdate every frame regardless of state or click mode.
    /// </summary>
    private bool mIsSkillShootExUpdate = false;

    public bool openSkillTargetCareerChoose;    // 宠物有职业限制
    public bool openSkillTargetCareerNoChoose;  // 宠物无职业限制
    public int openSkillTargetCareer;

    /// <summary>
    /// The role action to go back to once the skill ends; saved by interruptCurrentAction(true) and
    /// read by both cancel paths and the animation-end branch of Update.
    /// </summary>
    [HideInInspector]
    public enuBaseRoleAction mPrevRoleOtherState;
    /// <summary>
    /// Invoked by skillShootInner right after the skillShoot hook.
    /// </summary>
    [HideInInspector]
    public funcSkillShoot mCallBackSkillShoot;
    /// <summary>
    /// Invoked by both cancel paths, only if the skill was in skillShoot, skillClick or
    /// skillFollowSelect.
    /// </summary>
    [HideInInspector]
    public funcSkillShoot mCallBackSkillCancel;
    public delegate void funcSkillCancel();
    public delegate void funcSkillShoot();

    /// <summary>
    /// Called by setAutoClickOpen with the new auto flag.
    /// </summary>
    [HideInInspector]
    public funcAutoSkillOpen mCallBackAutoSkillOpen;
    [HideInInspector]
    public funcAutoSkillOpen mCallBackSkillOpen;
    public delegate void funcAutoSkillOpen(bool open);


    [HideInInspector]
    public bool mNoForbidenAutoClick;
    [HideInInspector]
    public bool skillOpening;
    [HideInInspector]
    public bool forbidSelectSelf;
    [HideInInspector]
    public bool mIsCommonSkill;
    /// <summary>
    /// 伤害效果列表
    /// </summary>
    [HideInInspector]
    public List<xdSkillEffect> effList = new List<xdSkillEffect>(0);
    /// <summary>
    /// 常规效果列表(spell 1)
    /// </summary>
    [HideInInspector]
    public List<xdSkillEffect> spell1EffList = new List<xdSkillEffect>(0);
    /// <summary>
    /// (记录)常规效果列表(spell 2)
    /// </summary>
    [HideInInspector]
    public List<xdSkillEffect> spell2EffList = new List<xdSkillEffect> (0);

    [HideInInspector]
    public List<xdBaseRoleLogic> lgList = new List<xdBaseRoleLogic>(0);
    /// <summary>
    /// 可施法标志 (有开关# 有冷却时间 有先决条件一类的都应该设置为此标记)
    /// </summary>
    [HideInInspector]
    public bool forbidBreakSkill = false;
    /// <summary>
    /// Either forbid flag makes startSkillInner and startAutoSkillInner return 0 before any state
    /// change.
    /// </summary>
    [HideInInspector]
    public bool forbidStartSkill = false;
    [HideInInspector]
    public bool forbidStartSkill2 = false;
    /// <summary>
    /// For scAura skills, startSkillInner only proceeds while this is true; openAura sets it.
    /// </summary>
    [HideInInspector]
    public bool mAuraOpen;

    #region 外围设计接口

    #region 整体
    /// <summary>
    /// Must run after Awake, because setAutoClickOpen calls into mRole. The steps are ordered:
    /// range, then cooldown (whose setter reads the range), then initial cooldown age, modes,
    /// ranges, effects, auto flag, and finally the initSkill hook, so subclasses see fully built
    /// lists.
    /// </summary>
    public void initSkillInner(skillData _skTpl)
    {
        skTpl = _skTpl;
        skillClickRange = skTpl.spellLenght;
        skillCoolDownTime = skTpl.coldTime;
        // Initial cooldown age: if the cooldown is at least twice beforeCDTIme the age starts at
        // beforeCDTIme, otherwise at half the cooldown. Example: coldTime 10, beforeCDTIme 3 → 10
        // ≥ 6 → 3; coldTime 4 → 4 < 6 → 2.
        mCoolDownAge = skillCoolDownTime >= dailyLog.Ins.beforeCDTIme * 2 ? dailyLog.Ins.beforeCDTIme : skillCoolDownTime * 0.5f;
        autoClickMode = skTpl.autoSpell ? xdSkillNpc.skillAutoMode.saAuto : xdSkillNpc.skillAutoMode.saOrg;
        mTargetAlliance = (int)skTpl.sttType - 1;
        // Maps the template spell type to a click mode; any unlisted type falls back to
        // scTargetDirect like st_dir.
        switch (skTpl.spType)
        {
            case spellType.st_dir:
                clickMode = xdSkillNpc.skillClickMode.scTargetDirect;
                break;
            case spellType.st_target:
                clickMode = xdSkillNpc.skillClickMode.scTarget;
                break;
            case spellType.st_passive:
                clickMode = xdSkillNpc.skillClickMode.scAura;
                break;
            case spellType.st_static:
                clickMode = xdSkillNpc.skillClickMode.scStatic;
                break;
            default:
                clickMode = xdSkillNpc.skillClickMode.scTargetDirect;
                break;
        }
        for (int i = 0; i < skTpl.list_rangeParam.Count; i++)
        {
            float f = skTpl.list_rangeParam[i];
            skillEffectRange.Add(f);
        }
        // ************* 构造所有效果 *************
        for (int i = 0; i < skTpl.list_effect_total.Count; i++)
        {
            skillEffectData td = skTpl.list_effect_total[i];
            // Each template effect gets its own xdSkillEffect, started with this skill as owner;
            // effList owns every effect object.
            xdSkillEffect eff = new xdSkillEffect();
            eff.start(td, this);
            effList.Add(eff);
        }
        // Begin effects are found by reference equality with effTplIf; only the first match is
        // taken, and a template with no match in effList is skipped silently.
        for (int i = 0; i < skTpl.list_effect_begin.Count; i++)
        {
            skillEffectData td = skTpl.list_effect_begin[i];
            for (int j = 0; j < effList.Count; j++)
            {
                xdSkillEffect eff = effList[j];
                // The same effect object can end up in effList and in one or both spell lists,
                // with parentListIdx holding whichever list assigned it last.
                if (td == eff.effTplIf)
                {
                    spell1EffList.Add(eff);
                    eff.parentListIdx = 0;
                    break;
                }
            }
        }
        // End effects are matched the same way and marked with parentListIdx 1.
        for (int i = 0; i < skTpl.list_effect_end.Count; i++)
        {
            skillEffectData td = skTpl.list_effect_end[i];
            for (int j = 0; j < effList.Count; j++)
            {
                xdSkillEffect eff = effList[j];
                if (td == eff.effTplIf)
                {
                    spell2EffList.Add(eff);
                    eff.parentListIdx = 1;
                    break;
                }
            }
        }
        // Re-applies the current auto flag so the callback fires and the role drops any ongoing
        // ordinary attack before the subclass hook runs.
        setAutoClickOpen(mAutoClickOpen);
        initSkill();
    }
    /// <summary>
    /// Drops references, calls OnDestroy on each non-null entry of all three lists, clears them,
    /// and then removes the component. An effect held in both effList and a spell list gets
    /// OnDestroy once per list.
    /// </summary>
    public void destroySelfInner()
    {
        skTpl = null;
        mRole = null;
        mSkillTargetLg = null;
        mSkillTarget = null;
        for (int i = 0; i < effList.Count; i++)
        {
            if (effList[i] != null)
            {
                effList[i].OnDestroy();
            }
        }
        for (int i = 0; i < spell1EffList.Count; i++)
        {
            if (spell1EffList[i] != null)
            {
                spell1EffList[i].OnDestroy();
            }
        }
        for (int i = 0; i < spell2EffList.Count; i++)
        {
            if (spell2EffList[i] != null)
            {
                spell2EffList[i].OnDestroy();
            }
        }
        effList.Clear();
        spell1EffList.Clear();
        spell2EffList.Clear();
        // destorySelf runs the onDestorySelf hook before the component is destroyed.
        destorySelf();
    }
    public virtual void initSkill()
    {
    }
    /// <summary>
    /// Copies only the prefab-authored fields listed here (not skillName, clickMode or
    /// ignoreRealBuildSpellCheck) and then lets the subclass copy its own fields through
    /// onCopyData.
    /// </summary>
    public void copyData(xdSkillBase cpSkb)
    {
        skillAnimName = cpSkb.skillAnimName;
        skillAnimNameBack = cpSkb.skillAnimNameBack;
        skillTimePot = cpSkb.skillTimePot;
        ignoreRealBuildCheck = cpSkb.ignoreRealBuildCheck;
        isTransSkill = cpSkb.isTransSkill;
        openSkillTargetCareerChoose = cpSkb.openSkillTargetCareerChoose;
        openSkillTargetCareerNoChoose = cpSkb.openSkillTargetCareerNoChoose;
        openSkillTargetCareer = cpSkb.openSkillTargetCareer;
        onCopyData(cpSkb);
    }
    //用于技能合成
    public virtual void onCopyData(xdSkillBase cpSkb)
    {
    }
    public void destorySelf()
    {
        onDestorySelf();
        // GameObject.Destroy removes only this component; the role GameObject stays.
        GameObject.Destroy(this);
    }
    public virtual void onDestorySelf()
    {
    }


    /// <summary>
    /// mRole must already be set, since cancleAttack is called unconditionally; autoClickSkill is
    /// the subclass hook that reacts to the new flag.
    /// </summary>
    public void setAutoClickOpen(bool open)
    {
        mAutoClickOpen = open;
        if (mCallBackAutoSkillOpen != null)
        {
            mCallBackAutoSkillOpen(mAutoClickOpen);
        }
        // 取消普通攻击的持续关联
        mRole.cancleAttack(true);
        autoClickSkill();
    }
    /// <summary>
    /// Empty in the base; called last by setAutoClickOpen.
    /// </summary>
    public virtual void autoClickSkill()
    {
    }

    public void setIsShootFaceTarget(bool open)
    {
        mIsShootFaceTarget = open;
    }

    public void setIsDeathTargetContinue(bool open)
    {
        mIsDeathTargetContinue = open;
    }

    public void setIsSkillShootExUpdate(bool open)
    {
        mIsSkillShootExUpdate = open;
    }
    #endregion

    #region 冷却
    /// <summary>
    /// 是否已经开始释放技能
    /// </summary>
    public bool isStart()
    {
        // True while the cooldown age is still positive, i.e. the skill has been cast and not yet
        // recovered.
        if (mCoolDownAge > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 直接结束技能cd
    /// </summary>
    public void coolDownOver(float time)
    {
        // Overwrites the remaining cooldown directly; passing 0 makes the skill ready on the next
        // start attempt.
        mCoolDownAge = time;
    }
    #endregion

    #region 施法
    /// <summary>
    /// 玩家技能引导方式推进器
    /// 1 成功
    /// 2 成功且已选择目标
    /// 
    /// 0 失败		
    /// </summary>
    public int startSkillInner()
    {
        // Manual start. The return codes are 0 refused, 1 started with no target needed, 2 waiting
        // for the player to pick a point or target (skillSelect).
        if (forbidStartSkill || forbidStartSkill2)
            return 0;
        // Requires a finished cooldown, an idle state, and, for aura skills, the aura to be open.
        if (mCoolDownAge <= 0 && state == xdSkillNpc.skillState.skillNull && (clickMode != xdSkillNpc.skillClickMode.scAura || mAuraOpen))
        {
            // 如果其他的处于选择状态，直接取消
            for (int i = 0; i < mRole.mSkillList.Count; i++)
            {
                xdSkillBase skb = mRole.mSkillList[i];
                if (skb.state == xdSkillNpc.skillState.skillSelect || skb.state == xdSkillNpc.skillState.skillFollowSelect)
                {
                    skb.cancelSkillInner();
                }
            }
            state = xdSkillNpc.skillState.skillStart;
            int ret = 1;
            // scTargetDirect and scPoint/scTargetPoint need a later setSkillTargetPoint call, so
            // they park in skillSelect; target, aura and static modes go straight to animation.
            if (clickMode != xdSkillNpc.skillClickMode.scTarget && clickMode != xdSkillNpc.skillClickMode.scAura && clickMode != xdSkillNpc.skillClickMode.scStatic)
            {
                state = xdSkillNpc.skillState.skillSelect;
                ret = 2;
            }
            else
            {
                checkRoleAnimAction();
            }
            return ret;
        }
        return 0;
    }

    /// <summary>
    /// PC自动技能推进器
    /// 1 成功
    /// 2 成功且已选择目标
    /// 
    /// 0 失败		
    /// </summary>
    public int startAutoSkillInner(xdMapZoneSpc.zoneObjectTyp target)
    {
        // Auto-cast start. It uses the same gates as startSkillInner plus saAuto mode, and does
        // not cancel sibling skills in selection.
        if (forbidStartSkill || forbidStartSkill2)
            return 0;
        if (mCoolDownAge <= 0 && state == xdSkillNpc.skillState.skillNull && autoClickMode == xdSkillNpc.skillAutoMode.saAuto)
        {
            state = xdSkillNpc.skillState.skillStart;
            int ret = 1;
            if (clickMode != xdSkillNpc.skillClickMode.scTarget && clickMode != xdSkillNpc.skillClickMode.scAura && clickMode != xdSkillNpc.skillClickMode.scStatic)
            {
                // Target modes that need a point get one immediately: the zone object's GameObject
                // and logic, with the caster's own footman position as the point. A result below 1
                // undoes the start.
                ret = setSkillTargetPoint(target.obj, mRole.footMan.transform.position, target.ftLg as xdBaseRoleLogic);
                if (ret < 1)
                {
                    cancelSkillInner();
                }
                return ret;
            }
            else
            {
                checkRoleAnimAction();
            }
            return ret;
        }
        return 0;
    }

    /// <summary>
    /// Runs the start hook directly, skipping cooldown and state checks; openAura uses it.
    /// </summary>
    public void startAuraSkill()
    {
        onStartSkillInner();
    }


    /// <summary>
    /// Fires the startSkill hook and then the template's start music; reached from animation start,
    /// the no-animation path, and aura opening.
    /// </summary>
    public void onStartSkillInner()
    {
        startSkill();
        lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayThisMusic, skTpl.music_start);
    }
    public virtual void startSkill()
    {
    }
    public void cancelAuraSkill()
    {
        cancelSkill();
    }

    /// <summary>
    /// 开关aura(常驻的被动技)
    /// </summary>
    /// <param name="open">开关</param>
    public void openAura(bool open)
    {
        // Closing calls only the cancelSkill hook and leaves state untouched. Opening first clears
        // the buffers listed in the template and then starts the aura.
        mAuraOpen = open;
        if (!mAuraOpen)
        {
            cancelAuraSkill();
        }
        else
        {
            clearTheSpecifiedBuff();
            startAuraSkill();
        }
    }

    #endregion


    /// <summary>
    /// Moves a started skill into animation or straight into its shot. If the role is busy clicking
    /// another skill, this one parks in skillWait and Update retries later. Otherwise it claims the
    /// role's AnimSkill slot and plays skillAnimName, or skillAnimNameBack if the first is missing.
    /// With neither clip it shoots at once.
    /// </summary>
    private void checkRoleAnimAction()
    {
        // 有别的阻塞行为，等待行为恢复
        if(mRole.isSkillInClickState())
        {
            // prevState remembers skillStart or skillSelect so Update can resume the right step
            // once isSkillInClickState clears.
            prevState = state;
            state = xdSkillNpc.skillState.skillWait;
            return;
        }

        // 释放技能清除正在缠绕的技能目标
        if (mRole.AnimSkillObject)
        {
            // Drops any other skill's hold on the role's animation slot before this skill takes
            // it.
            mRole.AnimSkillObject = null;
            mRole.AnimSkill = null;
        }

        mHaveAnim = mRole.isFootManActExist(skillAnimName);

        if (mHaveAnim)
        {
            // The order matters: the state becomes skillClick, the role's action is switched to
            // braSkill without saving the previous one, the old clip is stopped, and the new one
            // is played. mTimePotTime is read only after setFootManAct so it reflects the new
            // clip.
            state = xdSkillNpc.skillState.skillClick;
            interruptCurrentAction(false);
            // 清掉动作
            mRole.setFootManActStop();
            mRole.setFootManAct(skillAnimName,
                true, autoClickMode == xdSkillNpc.skillAutoMode.saAuto);
            mRole.AnimSkillObject = mRole.getFootManAnimation(skillAnimName);
            mRole.AnimSkill = this;
            mTimePotTime = mRole.getCurSpcActStateTime();
            onStartSkillInner();
        }
        else
        {
            //使用普通模式
            mHaveAnim = mRole.isFootManActExist(skillAnimNameBack);
            if (mHaveAnim)
            {
                state = xdSkillNpc.skillState.skillClick;
                interruptCurrentAction(false);
                // 清掉动作
                mRole.setFootManActStop();
                mRole.setFootManAct(skillAnimNameBack,
                    true, autoClickMode == xdSkillNpc.skillAutoMode.saAuto);
                mRole.AnimSkillObject = mRole.getFootManAnimation(skillAnimNameBack);
                mRole.AnimSkill = this;
                mTimePotTime = mRole.getCurSpcActStateTime();
                onStartSkillInner();
            }
            else
            {
                // With no clip the shot happens now; only the direct and point modes interrupt the
                // role's current action first, target/aura/static modes do not.
                if (clickMode != xdSkillNpc.skillClickMode.scTarget && clickMode != xdSkillNpc.skillClickMode.scAura && clickMode != xdSkillNpc.skillClickMode.scStatic)
                {
                    interruptCurrentAction(false);
                }
                mTimePotTime = 0;
                onStartSkillInner();
                skillShootInner();
            }
        }
        // For modes that select a direction or point, ordinary attacks stay blocked while the
        // skill is still active; cancelSkillInner and doSkillShoot lift the block.
        if (clickMode != xdSkillNpc.skillClickMode.scTarget && clickMode != xdSkillNpc.skillClickMode.scAura && clickMode != xdSkillNpc.skillClickMode.scStatic)
        {
            if (state != xdSkillNpc.skillState.skillNull)
            {
                mRole.blockAttack = true;
            }
        }
        // Auto-cast skills raise mFAtAttack on the role; the cancel paths lower it again.
        if (autoClickMode == xdSkillNpc.skillAutoMode.saAuto)
        {
            mRole.mFAtAttack = true;
        }
    }

    /// <summary>
    /// Stops the role's tracking, walking, wait-block and ordinary attack, then marks it as casting
    /// (braSkill). With savePrevState, the role's previous action is kept for restoring later. If
    /// the role is already casting, the earlier skill's saved action is inherited, so chained casts
    /// still go back to the original action.
    /// </summary>
    private void interruptCurrentAction(bool savePrevState)
    {
        mRole.tryNearestTarget(null);

        mRole.setStopWalk(true);
        // 清除阻塞,如果为阻塞状态的话
        mRole.clearWaitBlockGone();
        // 取消普通攻击的持续关联
        mRole.cancleAttack(false);

        if (savePrevState)
        {
            if (mRole.MyAction != enuBaseRoleAction.braSkill)
            {
                mPrevRoleOtherState = mRole.MyAction;
            }
            else if (mRole.prevActionSkill)
            {
                mPrevRoleOtherState = mRole.prevActionSkill.mPrevRoleOtherState;
            }
        }
        mRole.MyAction = enuBaseRoleAction.braSkill;
    }
    #region 子类实现上下文

    /// <summary>
    /// Cooldown after the role's reduction property is applied. Example: skillCoolDownTime 10 and
    /// rpSkillCDReducePre 0.2 → 10 × 0.8 = 8; a reduction of 1 gives 0.
    /// </summary>
    public float getNextCDTime()
    {
        return skillCoolDownTime * (1 - mRole.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpSkillCDReducePre));
    }
    /// <summary>
    /// True once the cooldown age has reached 0 or below, the opposite of isStart.
    /// </summary>
    public bool isCoolDown()
    {
        return !(mCoolDownAge > 0);
    }
    public bool isAnimObjectAt()
    {
        return mRole.AnimSkillObject != null;
    }
    /// <summary>
    /// 清除技能指定productorID的buff
    /// </summary>
    private void clearTheSpecifiedBuff()
    {
        // For every productor ID in list_buff_clear, each buffer on the role whose buff_zk matches
        // is destroyed. After a match i is not advanced and count is re-read, since onDestroy is
        // expected to remove the buffer and shift the next one into slot i.
        for (int j = 0; j < skTpl.list_buff_clear.Count; j++)
        {
            int productorID = skTpl.list_buff_clear[j];
            int count = mRole.mBufferList.Count;
            int i = 0;
            while (i < count)
            {
                xdBaseRoleBuffer buff = mRole.mBufferList[i];
                if (buff.buffTplBd.buff_zk == productorID)
                {
                    buff.onDestroy();
                    count = mRole.mBufferList.Count;
                }
                else
                {
                    i++;
                }
            }
        }
    }
    /// 可选择

    public GameObject skillTarget
    {
        get { return mSkillTarget; }
    }
    public Vector3 skillPoint
    {
        get { return mSkillPoint; }
    }
    /// <summary>
    /// 设置技能施放目标点
    /// </summary>
    /// <param name="skillTarget"></param>
    /// <param name="point"></param>
    /// 1 执行成功
    /// 2 成功且已选择目标
    /// 
    /// 0 执行失败
    public int setSkillTargetPoint(GameObject skillTarget, Vector3 point, xdBaseRoleLogic skillTargetLg = null)
    {
        // The target and point are stored first, so a skill parked in skillWait can retry with
        // them. Returns 0 on rejection, 1 when the skill proceeds toward a point or fires in
        // place, and 2 when it follows a target logic.
        mSkillTarget = skillTarget;
        mSkillPoint = point;

        // A caster for which isRealBuild() holds cannot aim skills unless
        // ignoreRealBuildSpellCheck is set.
        if (mRole.isRealBuild() && !ignoreRealBuildSpellCheck)
        {
            mSkillTarget = null;
            mSkillTargetLg = null;
            return 0;
        }        

        // Another skill of the role is mid-click; this one waits, with prevState recording where
        // it was (normally skillSelect).
        if (mRole.isSkillInClickState())
        {
            prevState = state;
            state = xdSkillNpc.skillState.skillWait;
            return 0;
        }
        // A supplied target logic that is already dead or flagged for recycling rejects the whole
        // call.
        if (skillTarget)
        {
            mSkillTargetLg = skillTargetLg;
            if (mSkillTargetLg)
            {
                if(mSkillTargetLg.isRoleDead() || mSkillTargetLg.mRecycleFlag)
                {
                    mSkillTarget = null;
                    mSkillTargetLg = null;
                    return 0;
                }
            }            
        }
        else
        {
            // Only the parameter is cleared here; mSkillTargetLg keeps whatever it held until a
            // branch below overwrites it.
            skillTargetLg = null;
        }

        int ret = 0;
        switch (clickMode)
        {
            // scTarget keeps trying until it has a valid target or runs out. An invalid target is
            // cleared and the loop repeats. If nothing fits, autoChooseTarget proposes one within
            // skillClickRange. When it returns null, ret stays 0 and the loop ends.
            case xdSkillNpc.skillClickMode.scTarget:
                bool retryTarget = true;
                while (retryTarget)
                {
                    retryTarget = false;
                    if (skillTarget != null)
                    {
                        // The target's logic is looked up on its child named "lbi" rather than on
                        // the GameObject itself.
                        mSkillTargetLg = skillTarget.transform.FindChild("lbi").GetComponent<xdBaseRoleLogic>();
                        // 有组合伤害孩子死亡,不找自己组合的孩子
                        if (!mSkillTargetLg || mSkillTargetLg.isRoleDead() || (mSkillTargetLg.isRealBuild() && !ignoreRealBuildCheck))
                        {
                            skillTarget = null;
                            mSkillTarget = null;
                            mSkillTargetLg = null;
                            ret = 0;
                            retryTarget = true;
                            continue;
                        }
                        // 检查目标阵营是否与技能目标选择匹配
                        xdRolePropSpc.enuXdCampState rel = mRole.checkTargetRelative(mSkillTargetLg);
                        // Worked cases: mTargetAlliance 0 needs rel == against; 1 needs rel ==
                        // alliance; 2 accepts anything. A mismatch leaves ret at 0 and falls
                        // through to automatic choice.
                        if (mTargetAlliance < 1 && rel == xdRolePropSpc.enuXdCampState.against ||
                            (mTargetAlliance > 0 && rel == xdRolePropSpc.enuXdCampState.alliance) || mTargetAlliance > 1)
                        {
                            state = xdSkillNpc.skillState.skillFollowSelect;
                            ret = 2;
                        }
                    }
                    else if (!forbidSelectSelf && mTargetAlliance > 0)
                    {
                        mSkillTarget = mRole.footMan;
                        mSkillTargetLg = mRole;

                        state = xdSkillNpc.skillState.skillFollowSelect;
                        ret = 2;
                    }
                    if (ret < 1)
                    {
                        // PC自动寻找目标技能（此前就关掉攻击了）
                        skillTarget = mRole.autoChooseTarget(mTargetAlliance, skillClickRange, !ignoreRealBuildCheck);
                        // The selection cue is played only when the caster is the main player,
                        // each time an automatic choice is attempted.
                        if (mRole == xdBaseRoleLogic.playerMainPlayer)
                        {
                            lgByUseBattleScene.inst.PlayChangeChoose(ChangeAllianceType_.PlayerUseSkill);
                        }
                        if (skillTarget != null)
                        {
                            mSkillTarget = skillTarget;
                            retryTarget = true;
                        }
                    }
                }
                break;
            // Point skills always proceed; Update waits until the caster is within skillClickRange
            // of the point.
            case xdSkillNpc.skillClickMode.scPoint:
                state = xdSkillNpc.skillState.skillFollowSelect;
                ret = 1;
                break;
            // A target here is optional: a dead or realBuild target returns 0, a valid one gives
            // 2, and no target gives 1 (point only).
            case xdSkillNpc.skillClickMode.scTargetPoint:
                if (skillTarget)
                {
                    mSkillTargetLg = skillTarget.transform.FindChild("lbi").GetComponent<xdBaseRoleLogic>();
                    if (mSkillTargetLg)
                    {
                        if (mSkillTargetLg.isRoleDead() || (mSkillTargetLg.isRealBuild() && !ignoreRealBuildCheck))
                        {
                            skillTarget = null;
                            mSkillTarget = null;
                            mSkillTargetLg = null;
                            ret = 0;
                            break;
                        }
                    }
                }
                state = xdSkillNpc.skillState.skillFollowSelect;
                ret = (skillTarget ? 2 : 1);
                break;
            // Direct mode starts at once. An invalid target is cleared. A valid target is faced
            // when mIsShootFaceTarget is set. Then animation begins, and 1 is returned without
            // saving the role's previous action.
            default:
                if (skillTarget)
                {
                    bool targetInvalid = false;
                    mSkillTargetLg = skillTarget.transform.FindChild("lbi").GetComponent<xdBaseRoleLogic>();
                    if (mSkillTargetLg)
                    {
                        if (mSkillTargetLg.isRoleDead() || (mSkillTargetLg.isRealBuild() && !ignoreRealBuildCheck))
                        {
                            skillTarget = null;
                            mSkillTarget = null;
                            mSkillTargetLg = null;
                            targetInvalid = true;
                        }
                    }
                    if (!targetInvalid && mIsShootFaceTarget)
                    {
                        // Reads mSkillTarget, set at the top of the method, because the local
                        // parameter may have been replaced inside this branch.
                        Vector3 facePoint = mSkillTarget.transform.position - mRole.footMan.transform.position;
                        mRole.setRoleFace(facePoint);
                    }
                }
                else
                {
                    mSkillTarget = null;
                    mSkillTargetLg = null;
                }
                ret = 1;
                checkRoleAnimAction();
                return ret;
        }
        // Accepted selections interrupt the role while saving its previous action; 2 makes the
        // role track the target logic, 1 makes it walk to mSkillPoint.
        if (ret > 0)
        {
            interruptCurrentAction(true);
            if (ret == 2)
            {
                mRole.tryNearestTarget(mSkillTargetLg);
            }
            else
            {
                // These assignments clear the local parameter and mSkillTargetLg, so point skills
                // do not keep a target logic.
                skillTarget = null;
                mSkillTargetLg = null;
                mRole.setRoleWalk(mSkillPoint);
            }
        }
        return ret;
    }

    #endregion

    #region unity体系
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void Awake()
    {
        // mRole is resolved from the same GameObject; everything else in this class assumes it is
        // set.
        mRole = GetComponent<xdBaseRoleLogic>();
    }
    // Update is called once per frame
    public virtual void Update()
    {
        // 是否持续刷技能
        if (mIsSkillShootExUpdate)
        {
            // Continuous extra updates run before the mode branch, every frame, in any state.
            mSkillNeighbourCount = 1;
            skillShootExUpdate();
        }
        // Aura and static skills only tick skillShootUpdate; they skip the cooldown countdown and
        // the state machine entirely.
        if (clickMode == xdSkillNpc.skillClickMode.scAura || clickMode == xdSkillNpc.skillClickMode.scStatic)
        {//自动技能流程
            mSkillNeighbourCount = 1;
            skillShootUpdate();
            return;
        }
        else
        {
            // Cooldown counts down by frame time and is clamped at 0 so isCoolDown and the start
            // checks see an exact ready value.
            mCoolDownAge -= Time.deltaTime;
            if (mCoolDownAge < 0)
            {
                mCoolDownAge = 0;
            }
            //动画播放过后的技能清零操作
            if (mRole && mRole.AnimSkillObject != null && mRole.AnimSkill == this
                && state == xdSkillNpc.skillState.skillNull && mRole.isFootManActOver())
            {
                // Once this skill's clip finishes after the skill has already returned to
                // skillNull, the animation slot is released and the role is put back to its
                // previous behaviour.
                mRole.AnimSkillObject = null;
                mRole.AnimSkill = null;
                mHaveAnim = false;
                if (mRole.MyAction == enuBaseRoleAction.braSkill)
                {
                    // An auto-cast scTarget skill leaves the role in its casting action here;
                    // every other mode/auto combination restores it.
                    if (clickMode != xdSkillNpc.skillClickMode.scTarget || autoClickMode != xdSkillNpc.skillAutoMode.saAuto)
                    {
                        if (mRole.MyAction == enuBaseRoleAction.braSkill)
                        {
                            if (mPrevRoleOtherState == enuBaseRoleAction.braAttack && mRole.attackObject)
                            {
                                mRole.setActionAttack(mRole.attackObject);
                            }
                            else
                            {
                                // alertAtType from rpAlertAttackSort picks the idle behaviour: 0
                                // hunt, 1 setActionOrgAttack, anything else stop. An interrupted
                                // ordinary attack with a live attackObject takes precedence.
                                float alertAtType = mRole.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertAttackSort);
                                if (alertAtType == 0)
                                {
                                    mRole.setActionHunter();
                                }
                                else if (alertAtType == 1)
                                {
                                    mRole.setActionOrgAttack();
                                }
                                else
                                {
                                    mRole.setActionStop();
                                }
                            }
                            mRole.setFootManAct(footManLogic.enuFootManAct.root);
                        }
                    }
                }
            }
        }
        switch (state)
        {
            // Resumes a parked skill once the role stops clicking: from skillNull it cancels, from
            // skillStart it retries the animation, and from skillSelect it replays
            // setSkillTargetPoint with the stored target and point, cancelling on failure.
            case xdSkillNpc.skillState.skillWait:
                if (!mRole.isSkillInClickState())
                {
                    if(prevState == xdSkillNpc.skillState.skillNull)
                    {
                        cancelSkillInner();
                    }
                    if(prevState == xdSkillNpc.skillState.skillStart)
                    {
                        state = prevState;
                        checkRoleAnimAction();
                    }
                    if(prevState == xdSkillNpc.skillState.skillSelect)
                    {                        
                        if(setSkillTargetPoint(mSkillTarget, mSkillPoint, mSkillTargetLg) < 1)
                        {
                            cancelSkillInner();
                        } 
                    }                    
                }
                break;
            case xdSkillNpc.skillState.skillStart:
                break;
            case xdSkillNpc.skillState.skillSelect:
                break;
            case xdSkillNpc.skillState.skillFollowSelect:
                // A selection is dropped if another skill of the role starts clicking or shooting
                // meanwhile.
                if (mRole.isSkillInClickState() || mRole.isSkillInShootState())
                {
                    cancelSkillInner();
                    break;
                }
                switch (clickMode)
                {
                    case xdSkillNpc.skillClickMode.scTarget:
                        // The tracked target dying or being recycled cancels the skill; otherwise
                        // trackTime is refreshed each frame and the cast begins once the target's
                        // zone is within skillClickRange on the grid.
                        if (mSkillTargetLg.isRoleDead() || mSkillTargetLg.mRecycleFlag)
                        {
                            cancelSkillInner();
                            break;
                        }                                                
                        mRole.trackTime = xdBaseRoleLogic.XDBRL_TRACKTIME;
                        if (mRole.isViewWithTargetGrid(mSkillTargetLg.selfInZone, mRole.selfInZone, skillClickRange))
                        {
                            Vector3 facePoint = mSkillTarget.transform.position - mRole.footMan.transform.position;
                            mRole.setRoleFace(facePoint);
                            checkRoleAnimAction();
                        }
                        break;
                    case xdSkillNpc.skillClickMode.scPoint:
                        // Straight-line distance to the point decides when to cast. Example:
                        // caster 4 units away with range 5 → 4 < 5, so the caster turns and starts
                        // animating.
                        Vector3 xxd = (mSkillPoint - mRole.footMan.transform.position);
                        if (xxd.magnitude < skillClickRange)
                        {
                            mRole.setRoleFace(xxd);
                            checkRoleAnimAction();
                        }
                        break;
                    case xdSkillNpc.skillClickMode.scTargetPoint:
                        // Target-and-point skills use the target's grid range while a target logic
                        // exists, and the point distance otherwise.
                        if (mSkillTargetLg)
                        {
                            if (mSkillTargetLg.isRoleDead() || mSkillTargetLg.mRecycleFlag)
                            {
                                cancelSkillInner();
                                break;
                            }                            
                            mRole.trackTime = xdBaseRoleLogic.XDBRL_TRACKTIME;
                            if (mRole.isViewWithTargetGrid(mSkillTargetLg.selfInZone, mRole.selfInZone, skillClickRange))
                            {
                                Vector3 attackAt = mSkillTarget.transform.position - mRole.footMan.transform.position;
                                mRole.setRoleFace(attackAt);
                                checkRoleAnimAction();
                            }
                        }
                        else
                        {
                            Vector3 yyy = mSkillPoint - mRole.footMan.transform.position;
                            if (yyy.magnitude < skillClickRange)
                            {
                                mRole.setRoleFace(yyy);
                                checkRoleAnimAction();
                            }
                        }
                        break;
                    // Other modes face the target if configured and start animating on the first
                    // frame in this state.
                    default:
                        if (mIsShootFaceTarget)
                        {
                            Vector3 facePoint = mSkillTarget.transform.position - mRole.footMan.transform.position;
                            mRole.setRoleFace(facePoint);
                        }
                        checkRoleAnimAction();
                        break;
                }
                break;
            case xdSkillNpc.skillState.skillClick:
                // Only scTargetDirect tolerates a dead or recycled target during the wind-up;
                // other modes cancel.
                if (clickMode != xdSkillNpc.skillClickMode.scTargetDirect && mSkillTargetLg != null && (mSkillTargetLg.isRoleDead() || mSkillTargetLg.mRecycleFlag))
                {
                    cancelSkillInner();
                    break;
                }
                // 开始时间点,并且够了，释放
                if (mHaveAnim)
                {
                    // Progress through the clip is 1 - current/recorded time. Example:
                    // mTimePotTime 2 and current 1.2 → 0.4; with skillTimePot 0.3 the shot fires
                    // now. A tiny skillTimePot or recorded time forces progress to 1.
                    float TimePot = 1 - ((skillTimePot < 0.001f || mTimePotTime < 0.0001f) ? 0 : mRole.getCurSpcActStateTime() / mTimePotTime);
                    if (TimePot >= skillTimePot)
                    {
                        skillShootInner();
                    }
                }
                break;
            // While shooting, doSkillShoot runs every frame until skillShootUpdate reports
            // completion.
            case xdSkillNpc.skillState.skillShoot: //此处持续刷持续性的伤害
                doSkillShoot();
                break;
        }
    }
    /// <summary>
    /// One shooting tick. A dead target ends it unless mIsDeathTargetContinue is set or the mode is
    /// scTargetDirect. Then skillShootUpdate runs, and when it returns false the skill finishes
    /// through cancelSkillInner.
    /// </summary>
    private void doSkillShoot()
    {
        // 是否死亡目标继续
        if (!mIsDeathTargetContinue && clickMode != xdSkillNpc.skillClickMode.scTargetDirect && mSkillTargetLg != null && (mSkillTargetLg.isRoleDead() || mSkillTargetLg.mRecycleFlag))
        {
            cancelSkillInner();
            return;
        }
        mSkillNeighbourCount = 1;
        if (!skillShootUpdate())
        {
            mRole.blockAttack = false;// 恢复普通攻击
            // After a skill ends, the role's attack cooldown age is set to its full attack
            // cooldown for auto skills or 30% of it for manual ones. Example: attack cooldown 2 →
            // manual 0.6.
            float cdTime = mRole.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime) * (autoClickMode == xdSkillNpc.skillAutoMode.saAuto ? 1.0f : 0.3f);
            mRole.propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime, cdTime);
            cancelSkillInner();
        }
    }
    public void cancelSkillInner()
    {
        // forbidBreakSkill makes the skill uncancellable; an idle skill has nothing to cancel.
        if (forbidBreakSkill)
            return;
        if (state == xdSkillNpc.skillState.skillNull)
            return;

        if(state == xdSkillNpc.skillState.skillShoot)
        {
            // Leaving the shot clears the role's mount effects whose names are matched by the
            // "SCS_" prefix.
            mRole.clearFormatTransFootmanMountFx("SCS_");
        }
        if (state == xdSkillNpc.skillState.skillShoot || state == xdSkillNpc.skillState.skillClick || state == xdSkillNpc.skillState.skillFollowSelect)
        {
            if(mCallBackSkillCancel != null)
            {
                mCallBackSkillCancel();
            }
        }
        // The role's animation slot is released only when this skill never had a clip and no other
        // skill holds it, or when this skill's own clip has finished; an unfinished clip is left
        // running.
        if ((!mHaveAnim && mRole.AnimSkill == null) ||
            (mHaveAnim && mRole.AnimSkillObject != null && mRole.AnimSkill == this && mRole.isFootManActOver()))
        {
            mRole.AnimSkillObject = null;
            mRole.AnimSkill = null;
            mHaveAnim = false;
            if (state == xdSkillNpc.skillState.skillShoot && mRole.MyAction == enuBaseRoleAction.braSkill)
            {
                if(clickMode != xdSkillNpc.skillClickMode.scTarget || autoClickMode != xdSkillNpc.skillAutoMode.saAuto)
                {
                    // The state is set to skillNull temporarily while the role's action is
                    // restored, then put back so the cancelSkill hook below still sees the state
                    // being cancelled.
                    xdSkillNpc.skillState retSkillStateState = state;
                    xdSkillNpc.skillState retSkillPrevStateState = prevState;
                    state = xdSkillNpc.skillState.skillNull;
                    prevState = xdSkillNpc.skillState.skillNull;
                    bool isAttack = false;
                    if (mPrevRoleOtherState == enuBaseRoleAction.braAttack && mRole.attackObject)
                    {
                        mRole.setActionAttack(mRole.attackObject);
                        isAttack = true;
                    }
                    else
                    {
                        float alertAtType = mRole.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertAttackSort);
                        if (alertAtType == 0)
                        {
                            mRole.setActionHunter();
                        }
                        else if (alertAtType == 1)
                        {
                            mRole.setActionOrgAttack();
                        }
                        else
                        {
                            mRole.setActionStop();
                        }
                    }
                    // The footman is reset to its root pose unless forced action movement is on,
                    // except when going back to an attack.
                    if (!mRole.openFroceActionMove || isAttack)
                    {
                        mRole.setFootManAct(footManLogic.enuFootManAct.root);
                    }
                    state = retSkillStateState;
                    prevState = retSkillPrevStateState;
                }                
            }
        }
        // Ordinary attacks are always unblocked on cancel, whatever branch ran above.
        mRole.blockAttack = false;
        if (autoClickMode == xdSkillNpc.skillAutoMode.saAuto)
        {
            mRole.mFAtAttack = false;
        }

        // The subclass hook runs before the state is cleared, so it can read what was being
        // cancelled.
        cancelSkill();
        state = xdSkillNpc.skillState.skillNull;
        prevState = xdSkillNpc.skillState.skillNull;
    }
    /// <summary>
    /// 在某些情况下，比如结束战斗，技能取消的时候使用，直接是结束技能
    /// </summary>
    public void cancelHandleSkillInner()
    {
        // A harder cancel: the animation slot is always released and the footman always goes back
        // to root, even if the clip is still playing.
        if (forbidBreakSkill)
            return;
        if (state == xdSkillNpc.skillState.skillNull)
            return;

        if (state == xdSkillNpc.skillState.skillShoot)
        {
            mRole.clearFormatTransFootmanMountFx("SCS_");
        }
        if (state == xdSkillNpc.skillState.skillShoot || state == xdSkillNpc.skillState.skillClick || state == xdSkillNpc.skillState.skillFollowSelect)
        {
            if (mCallBackSkillCancel != null)
            {
                mCallBackSkillCancel();
            }
        }

        mRole.AnimSkillObject = null;
        mRole.AnimSkill = null;
        mHaveAnim = false;
        xdSkillNpc.skillState retSkillStateState = state;
        xdSkillNpc.skillState retSkillPrevStateState = prevState;
        state = xdSkillNpc.skillState.skillNull;
        prevState = xdSkillNpc.skillState.skillNull;
        // The role's action is restored only if it was attacking, hunting, org-attacking or moving
        // before the cast; other previous actions leave it as it is.
        if (mPrevRoleOtherState == enuBaseRoleAction.braAttack && mRole.attackObject)
        {
            mRole.setActionAttack(mRole.attackObject);
        }
        else if (mPrevRoleOtherState == enuBaseRoleAction.braHunter || mPrevRoleOtherState == enuBaseRoleAction.braOrgAttack || mPrevRoleOtherState == enuBaseRoleAction.braMove)
        {
            float alertAtType = mRole.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertAttackSort);
            if (alertAtType == 0)
            {
                mRole.setActionHunter();
            }
            else if (alertAtType == 1)
            {
                mRole.setActionOrgAttack();
            }
            else
            {
                mRole.setActionStop();
            }
        }
        mRole.setFootManAct(footManLogic.enuFootManAct.root);
        state = retSkillStateState;
        prevState = retSkillPrevStateState;
        
        mRole.blockAttack = false;
        if (autoClickMode == xdSkillNpc.skillAutoMode.saAuto)
        {
            mRole.mFAtAttack = false;
        }

        cancelSkill();
        state = xdSkillNpc.skillState.skillNull;
        prevState = xdSkillNpc.skillState.skillNull;
    }
    /// <summary>
    /// Subclass hook for cancellation; both cancel paths and openAura(false) reach it.
    /// </summary>
    public virtual void cancelSkill()
    {
	}

    /// <summary>
    /// Fires the skill. Buffers named by the template are cleared, the state becomes skillShoot,
    /// and the cooldown starts from getNextCDTime. Then the subclass and callback run, and the
    /// first shooting tick happens in the same frame. With the base skillShootUpdate returning
    /// false, that first tick already ends the skill.
    /// </summary>
    public void skillShootInner()
    {
        //通过技能施放指定清除buff
        clearTheSpecifiedBuff();
        
        state = xdSkillNpc.skillState.skillShoot;
        mCoolDownAge = getNextCDTime();

        skillShoot();
        if (mCallBackSkillShoot != null)
        {
            mCallBackSkillShoot();
        }
        doSkillShoot();
        lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayThisMusic, skTpl.music_explode);
    }
    // 重载覆盖中间过程
    public virtual void skillShoot()
    {
    }
    // 重载覆盖中间过程
    public virtual bool skillShootUpdate()
    {
        // false means "finished"; a subclass that keeps effects going must return true while
        // active.
        return false;
    }
    // 重载覆盖中间过程
    public virtual void skillShootExUpdate()
    {
    }

    /// <summary>
    /// Places every summoned role created by the chosen effect list (0 → begin list, &gt;0 → end
    /// list). Each goes either onto a free grid next to aroundLg or onto the grid under pos, at
    /// that grid's centre with ground height, plus an optional hit effect. It returns the last
    /// summoned role, or null if none.
    /// </summary>
    public xdBaseRoleLogic doPutSummRoleAround(xdBaseRoleLogic aroundLg, Vector3 pos, GameObject fxObj, int fxIdx, bool isFxWorld,int idxSpellList)
    {
        List<xdSkillEffect> useSpellList = idxSpellList > 0 ? spell2EffList : spell1EffList;
        xdSkillEffect eff;
        xdBaseRoleLogic retLg = null;
        for (int i = 0; i < useSpellList.Count; i++)
        {
            eff = useSpellList[i];
            // 召唤怪物的处理
            if (eff.mObtainSummRole)
            {
                xdBaseRoleLogic summLg = eff.mObtainSummRole;
                retLg = summLg;
                // The grid (0,0) default is replaced in both branches below.
                xdGrid gg = xdAIGridPathFind.inst.getXDGrid(0, 0);
                if (aroundLg!=null)
                    gg = xdAIGridPathFind.inst.searchNearbyNoBlockGrid(aroundLg.selfInZone, summLg.selfInZone);
                else
                {
                    Vector2 vp = xdAIGridPathFind.inst.transWorldPosToGridPos(pos);
                    gg = xdAIGridPathFind.inst.getXDGrid((int)vp.x,(int)vp.y);
                }
                Vector3 useClickPoint = gg.wldCenterPos; useClickPoint.y = footManLogic.getFootManBestHigh2(useClickPoint);
                summLg.putRoleInMap(useClickPoint);
                if (fxObj)
                {
                    if (isFxWorld)
                    {
                        // isFxWorld picks setHitFxNoBind over setHitFx; both are given the effect
                        // object's name and fxIdx.
                        summLg.setHitFxNoBind(summLg, fxObj.name, fxIdx);
                    }
                    else
                    {
                        summLg.setHitFx(summLg, fxObj.name, fxIdx);
                    }
                }
            }

        }
        return retLg;
    }
    /// <summary>
    /// Same placement as above, but every summoned role goes onto the one grid cg, so several
    /// summons share its centre.
    /// </summary>
    public xdBaseRoleLogic doPutSummRoleAround(xdGrid cg, GameObject fxObj, int fxIdx = 0, bool isFxWorld = false, int idxSpellList = 0)
    {
        List<xdSkillEffect> useSpellList = idxSpellList > 0 ? spell2EffList : spell1EffList;
        xdSkillEffect eff;
        xdBaseRoleLogic retLg = null;
        for (int i = 0; i < useSpellList.Count; i++)
        {
            eff = useSpellList[i];
            // 召唤怪物的处理
            if (eff.mObtainSummRole)
            {
                xdBaseRoleLogic summLg = eff.mObtainSummRole;
                retLg = summLg;
                xdGrid gg = cg;
                Vector3 useClickPoint = gg.wldCenterPos; useClickPoint.y = footManLogic.getFootManBestHigh2(useClickPoint);
                summLg.putRoleInMap(useClickPoint);
                if (fxObj)
                {
                    if (isFxWorld)
                    {
                        summLg.setHitFxNoBind(summLg, fxObj.name, fxIdx);
                    }
                    else
                    {
                        summLg.setHitFx(summLg, fxObj.name, fxIdx);
                    }
                }
            }
        }
        return retLg;
    }
    /// <summary>
    /// ORs the relation check of every begin effect without short-circuit, so each effect is asked
    /// even after one succeeds; a null target gives false.
    /// </summary>
    public bool goSkillConfirmEffectRelative(xdBaseRoleLogic effLg)
    {
        // 各种检查通不过
        if (!effLg)
            return false;
        bool refr = false;
        xdSkillEffect eff;
        for (int i = 0; i < spell1EffList.Count; i++)
        {
            eff = spell1EffList[i];
            refr |= eff.confirmEffectRelative(effLg);
        }
        return refr;
    }
    /// <summary>
    /// Same relation check over the end-effect list.
    /// </summary>
    public bool goSkillConfirmEffectRelative2(xdBaseRoleLogic effLg)
    {
        // 各种检查通不过
        if (!effLg)
            return false;
        bool refr = false;
        xdSkillEffect eff;
        for (int i = 0; i < spell2EffList.Count; i++)
        {
            eff = spell2EffList[i];
            refr |= eff.confirmEffectRelative(effLg);
        }
        return refr;
    }
    /// <summary>
    /// Applies each begin effect to effLg, stopping once the target is dead or recycled. effectSumm
    /// then runs for every begin effect regardless. Hit effects play only if any call reported
    /// success.
    /// </summary>
    public bool goSkillEff(xdBaseRoleLogic effLg, GameObject fxObj = null, GameObject fxObj2 = null)
    {
        // 各种检查通不过
        if (!effLg)
            return false;

        bool refr = false;
        xdSkillEffect eff;
        for (int i = 0; i < spell1EffList.Count; i++)
        {
            eff = spell1EffList[i];
            eff.inWhichBuffList = 0;
            // 死亡检查
            if (effLg.isRoleDead() || effLg.mRecycleFlag)
            {
                break;
            }
            refr |= eff.effect(effLg, mSkillNeighbourCount);
        }
        for (int i = 0; i < spell1EffList.Count; i++)
        {
            eff = spell1EffList[i];
            refr |= eff.effectSumm();
        }

        if (refr == true)
        {
            // 设置受击特效
            if (fxObj)
            {
                effLg.setHitFx(effLg, fxObj.name, 1);
            }
            // 设置受击特效
            if (fxObj2)
            {
                effLg.setHitFx(effLg, fxObj2.name, 1);
            }
        }
        return refr;
    }
    /// <summary>
    /// The first begin effect gates the rest: the others are applied only if it succeeded. The list
    /// must hold at least one effect, since index 0 is read unconditionally. This version never
    /// calls effectSumm.
    /// </summary>
    public bool goSkillEffBringBreak(xdBaseRoleLogic effLg, GameObject fxObj, GameObject fxObj2)
    {
        // 各种检查通不过
        if (!effLg)
            return false;

        bool refr = false;
        xdSkillEffect eff;
        for (int i = 0; i < 1; i++)
        {
            eff = spell1EffList[i];
            eff.inWhichBuffList = 0;
            // 死亡检查
            if (effLg.isRoleDead() || effLg.mRecycleFlag)
            {
                break;
            }
            refr |= eff.effect(effLg, mSkillNeighbourCount);
        }
        if (refr)
        {
            for (int i = 1; i < spell1EffList.Count; i++)
            {
                eff = spell1EffList[i];
                eff.inWhichBuffList = 0;
                // 死亡检查
                if (effLg.isRoleDead() || effLg.mRecycleFlag)
                {
                    break;
                }
                refr |= eff.effect(effLg, mSkillNeighbourCount);
            }
        }

        if (refr == true)
        {
            // 设置受击特效
            if (fxObj)
            {
                effLg.setHitFx(effLg, fxObj.name, 1);
            }
            // 设置受击特效
            if (fxObj2)
            {
                effLg.setHitFx(effLg, fxObj2.name, 1);
            }
        }
        return refr;
    }
    /// <summary>
    /// Applies the single begin effect at effIdx; effIdx must be a valid index into spell1EffList,
    /// and a dead or recycled target gets nothing.
    /// </summary>
    public bool goSkillEff(xdBaseRoleLogic effLg, int effIdx, GameObject fxObj, GameObject fxObj2 = null)
    {
        // 各种检查通不过
        if (!effLg)
            return false;

        bool refr = false;
        xdSkillEffect eff = spell1EffList[effIdx];
        // 死亡检查
        if (!effLg.isRoleDead() && !effLg.mRecycleFlag)
        {
            eff.inWhichBuffList = 0;
            refr |= eff.effect(effLg, mSkillNeighbourCount);

            refr |= eff.effectSumm();
        }

        if (refr == true)
        {
            // 设置受击特效
            if (fxObj)
            {
                effLg.setHitFx(effLg, fxObj.name, 1);
            }
            // 设置受击特效
            if (fxObj2)
            {
                effLg.setHitFx(effLg, fxObj2.name, 1);
            }
        }
        return refr;
    }
    /// <summary>
    /// whichBufferList is stamped on each effect; the death check applies only when it is below 1,
    /// so buffer lists 1 and up still reach dead or recycled targets.
    /// </summary>
    public bool goSkillEff(xdBaseRoleLogic effLg, GameObject fxObj, GameObject fxObj2,int whichBufferList)
    {
        // 各种检查通不过
        if (!effLg)
            return false;

        bool refr = false;
        xdSkillEffect eff;
        for (int i = 0; i < spell1EffList.Count; i++)
        {
            eff = spell1EffList[i];
            eff.inWhichBuffList = whichBufferList;
            // 死亡检查
            if (whichBufferList < 1)
            {
                if (effLg.isRoleDead() || effLg.mRecycleFlag)
                {
                    break;
                }
            }
            refr |= eff.effect(effLg, mSkillNeighbourCount);
        }
        for (int i = 0; i < spell1EffList.Count; i++)
        {
            eff = spell1EffList[i];
            refr |= eff.effectSumm();
        }

        if (refr == true)
        {
            // 设置受击特效
            if (fxObj)
            {    
                effLg.setHitFx(effLg, fxObj.name, 1);
            }
            // 设置受击特效
            if (fxObj2)
            {
                effLg.setHitFx(effLg, fxObj2.name, 1);
            }
        }
        return refr;
    }
    /// <summary>
    /// End-list counterpart of goSkillEff: effect until death, effectSumm on all, hit effects on
    /// success.
    /// </summary>
    public bool goSkillEff2(xdBaseRoleLogic effLg, GameObject fxObj = null, GameObject fxObj2 = null)
    {
        // 各种检查通不过
        if (!effLg)
            return false;

        bool refr = false;
        xdSkillEffect eff;
        for (int i = 0; i < spell2EffList.Count; i++)
        {
            eff = spell2EffList[i];
            eff.inWhichBuffList = 0;
            // 死亡检查
            if (effLg.isRoleDead() || effLg.mRecycleFlag)
            {
                break;
            }
            refr |= eff.effect(effLg, mSkillNeighbourCount);
        }
        for (int i = 0; i < spell2EffList.Count; i++)
        {
            eff = spell2EffList[i];
            refr |= eff.effectSumm();
        }

        if (refr == true)
        {
            // 设置受击特效
            if (fxObj)
            {
                effLg.setHitFx(effLg, fxObj.name, 1);
            }
            // 设置受击特效
            if (fxObj2)
            {
                effLg.setHitFx(effLg, fxObj2.name, 1);
            }
        }
        return refr;
    }
    /// <summary>
    /// End-list counterpart of the whichBufferList version, with the same death-check rule.
    /// </summary>
    public bool goSkillEff2(xdBaseRoleLogic effLg, GameObject fxObj, GameObject fxObj2, int whichBufferList)
    {
        // 各种检查通不过
        if (!effLg)
            return false;

        bool refr = false;
        xdSkillEffect eff;
        for (int i = 0; i < spell2EffList.Count; i++)
        {
            eff = spell2EffList[i];
            eff.inWhichBuffList = whichBufferList;
            // 死亡检查
            if (whichBufferList < 1)
            {
                if (effLg.isRoleDead() || effLg.mRecycleFlag)
                {
                    break;
                }
            }
            refr |= eff.effect(effLg, mSkillNeighbourCount);
        }
        for (int i = 0; i < spell2EffList.Count; i++)
        {
            eff = spell2EffList[i];
            refr |= eff.effectSumm();
        }

        if (refr == true)
        {
            // 设置受击特效
            if (fxObj)
            {
                effLg.setHitFx(effLg, fxObj.name, 1);
            }
            // 设置受击特效
            if (fxObj2)
            {
                effLg.setHitFx(effLg, fxObj2.name, 1);
            }
        }
        return refr;
    }
    /// <summary>
    /// End-list counterpart of the indexed version; effIdx must be a valid index into
    /// spell2EffList.
    /// </summary>
    public bool goSkillEff2(xdBaseRoleLogic effLg, int effIdx, GameObject fxObj, GameObject fxObj2 = null)
    {
        // 各种检查通不过
        if (!effLg)
            return false;

        bool refr = false;
        xdSkillEffect eff = spell2EffList[effIdx];
        // 死亡检查
        if (!effLg.isRoleDead() && !effLg.mRecycleFlag)
        {
            eff.inWhichBuffList = 0;
            refr |= eff.effect(effLg, mSkillNeighbourCount);

            refr |= eff.effectSumm();
        }

        if (refr == true)
        {
            // 设置受击特效
            if (fxObj)
            {
                effLg.setHitFx(effLg, fxObj.name, 1);
            }
            // 设置受击特效
            if (fxObj2)
            {
                effLg.setHitFx(effLg, fxObj2.name, 1);
            }
        }
        return refr;
    }
    /// <summary>
    /// count acts as an exclusive end index, not a length: beginIdx 1 and count 3 apply end effects
    /// 1 and 2 only.
    /// </summary>
    public bool goSkillEff2Count(xdBaseRoleLogic effLg, GameObject fxObj, GameObject fxObj2,int beginIdx,int count)
    {
        // 各种检查通不过
        if (!effLg)
            return false;

        bool refr = false;
        xdSkillEffect eff;
        for (int i = beginIdx;i < spell2EffList.Count && i < count; i++)
        {
            eff = spell2EffList[i];
            eff.inWhichBuffList = 0;
            // 死亡检查
            if (effLg.isRoleDead() || effLg.mRecycleFlag)
            {
                break;
            }
            refr |= eff.effect(effLg, mSkillNeighbourCount);
        }
        for (int i = beginIdx; i < spell2EffList.Count && i < count; i++)
        {
            eff = spell2EffList[i];
            refr |= eff.effectSumm();
        }

        if (refr == true)
        {
            // 设置受击特效
            if (fxObj)
            {
                effLg.setHitFx(effLg, fxObj.name, 1);
            }
            // 设置受击特效
            if (fxObj2)
            {
                effLg.setHitFx(effLg, fxObj2.name, 1);
            }
        }
        return refr;
    }
    /// <summary>
    /// Cone test: the angle in degrees between vtoR and the caster-to-target direction must be
    /// under rangeAngle, and the target must be within range on the grid. Only then are the begin
    /// effects applied. effectSumm is not called, and the hit effects are set through the caster.
    /// </summary>
    public bool goSkillEffFan(xdBaseRoleLogic effLg, Vector3 vtoR, float range, float rangeAngle, GameObject fxObj, GameObject fxObj2 = null)
    {
        bool refr = false;
        Vector3 dir = effLg.transform.position - mRole.transform.position;

        float dirAngle = Vector3.Angle(vtoR, dir.normalized);
        // 判定在扇形区域内
        if (dirAngle < rangeAngle && mRole.isViewWithTargetGrid(effLg.selfInZone, mRole.selfInZone, range))
        {
            xdSkillEffect eff;
            for (int i = 0; i < spell1EffList.Count; i++)
            {
                eff = spell1EffList[i];
                eff.inWhichBuffList = 0;
                // 死亡检查
                if (effLg.isRoleDead() || effLg.mRecycleFlag)
                {
                    break;
                }
                refr |= eff.effect(effLg, mSkillNeighbourCount);
            }
            if (refr == true)
            {
                // 设置受击特效
                if (fxObj)
                {
                    mRole.setHitFx(effLg, fxObj.name, 1);
                }
                // 设置受击特效
                if (fxObj2)
                {
                    mRole.setHitFx(effLg, fxObj2.name, 1);
                }
            }
        }
        return refr;
    }
    /// <summary>
    /// End-list version of the cone test and application.
    /// </summary>
    public bool goSkillEffFan2(xdBaseRoleLogic effLg, Vector3 vtoR, float range, float rangeAngle, GameObject fxObj, GameObject fxObj2)
    {
        bool refr = false;
        Vector3 dir = effLg.transform.position - mRole.transform.position;

        float dirAngle = Vector3.Angle(vtoR, dir.normalized);
        // 判定在扇形区域内
        if (dirAngle < rangeAngle && mRole.isViewWithTargetGrid(effLg.selfInZone, mRole.selfInZone, range))
        {
            xdSkillEffect eff;
            for (int i = 0; i < spell2EffList.Count; i++)
            {
                eff = spell2EffList[i];
                eff.inWhichBuffList = 0;
                // 死亡检查
                if (effLg.isRoleDead() || effLg.mRecycleFlag)
                {
                    break;
                }
                refr |= eff.effect(effLg, mSkillNeighbourCount);
            }
            if (refr == true)
            {
                // 设置受击特效
                if (fxObj)
                {
                    mRole.setHitFx(effLg, fxObj.name, 1);
                }
                // 设置受击特效
                if (fxObj2)
                {
                    mRole.setHitFx(effLg, fxObj2.name, 1);
                }
            }
        }
        return refr;
    }
    /// <summary>
    /// Returns the first buffer obtained by any begin effect, or null when none has one.
    /// </summary>
    public xdBaseRoleBuffer getSkill1EffectCreateBuffer()
    {
        xdSkillEffect eff;

        for (int i = 0; i < spell1EffList.Count; i++)
        {
            eff = spell1EffList[i];
            xdBaseRoleBuffer buff = eff.getObtainBuffer();
            if (buff != null)
                return buff;
        }
        return null;
    }
    /// <summary>
    /// Same search over the end-effect list.
    /// </summary>
    public xdBaseRoleBuffer getSkill2EffectCreateBuffer()
    {
        xdSkillEffect eff;

        for (int i = 0; i < spell2EffList.Count; i++)
        {
            eff = spell2EffList[i];
            xdBaseRoleBuffer buff = eff.getObtainBuffer();
            if (buff != null)
                return buff;
        }
        return null;
    }
	/// <summary>
	/// Cone test only, with no effects applied. The origin is mainLg if present, else pos. A
	/// missing, dead or recycled mainLg falls back to the circle test around pos; otherwise
	/// mainLg's grid range decides.
	/// </summary>
	public bool goSkillEffFan0(xdBaseRoleLogic effLg, xdBaseRoleLogic mainLg, Vector3 pos, Vector3 vtoR, float range, float rangeAngle)
    {
        Vector3 dir = effLg.transform.position - (mainLg ? mainLg.transform.position : pos);

        float dirAngle = Vector3.Angle(vtoR, dir.normalized);
        // 判定在扇形区域内
        if (dirAngle < rangeAngle)
        {
            if (!mainLg || mainLg.isRoleDead() || mainLg.mRecycleFlag)
            {
                if (isInCycle(effLg, pos, range))
                {
                    return true;
                }
            }
            else if (mainLg.isViewWithTargetGrid(effLg.selfInZone, mainLg.selfInZone, range))
            {
                return true;
            }
        }
        return false;
    }
	/// <summary>
	/// Pushes lg away from pos by houtuiDist on the horizontal plane. Example: pos at origin, lg at
	/// (3,5,4) → flattened (3,0,4) → unit (0.6,0,0.8) × 2 → offset (1.2,0,1.6) added to the
	/// footman. If lg stands on pos, the normalized vector is zero and there is no offset.
	/// </summary>
	public bool roleByPushBack(footManLogic.notifyRoleSpcl func, xdBaseRoleLogic lg, Vector3 pos, float houtuiDist)
    {
        if (lg.isRoleDead() || lg.mRecycleFlag)
            return false;        
        Vector3 newTrans = lg.transform.position - pos;
        newTrans.y = 0;
        newTrans = newTrans.normalized * houtuiDist;
        newTrans = lg.footMan.transform.position + newTrans;
        //根据高度判定是否可以通过
        return lg.setRoleFlyForward(func, null, newTrans, false, xdRolePropSpc.xdDamageInfo.def);
    }

    /// <summary>
    /// Same push, along a given direction v instead of away from a point; the y part of v is
    /// dropped before normalizing.
    /// </summary>
    public bool roleByPushBackVec(footManLogic.notifyRoleSpcl func, xdBaseRoleLogic lg, Vector3 v, float houtuiDist)
    {
        if (lg.isRoleDead() || lg.mRecycleFlag)
            return false;
        Vector3 newTrans = v;
        newTrans.y = 0;
        newTrans = newTrans.normalized * houtuiDist;
        newTrans = lg.footMan.transform.position + newTrans;
        //根据高度判定是否可以通过
        return lg.setRoleFlyForward(func, null, newTrans, false, xdRolePropSpc.xdDamageInfo.def);
    }
	/// <summary>
	/// Creates another skill on the same role at this skill's quality and level. The template is
	/// looked up by class name and regenerated. Its prefab is searched in the root folder, then
	/// agileSkill, strengthSkill, witSkill, zCommonSkill and bossSkill. The prefab component's type
	/// name picks the class mRole.loadSkill adds. Prefab settings are copied before initSkillInner.
	/// </summary>
	public xdSkillBase createDynamicSkill(string skillClassName)
	{
		// This local shadows the skTpl field; this.skTpl below refers to the current skill's own
		// template.
		skillData skTpl = skillsDB.Ins.getSkill(skillClassName);
		if (skTpl != null)
		{
			skTpl = helpFunction.createSkill(skTpl.ID, this.skTpl.quality, this.skTpl.lvl);
			if (skTpl != null)
			{
				// 1.技能的添加处理过程            
                string pName = "skillSetting/" + skTpl.className;
				GameObject skObj = (GameObject)Resources.Load(pName);
				if (!skObj)
				{
					skObj = (GameObject)Resources.Load("skillSetting/agileSkill/" + skTpl.className);
					if (!skObj)
					{
						skObj = (GameObject)Resources.Load("skillSetting/strengthSkill/" + skTpl.className);
						if (!skObj)
						{
							skObj = (GameObject)Resources.Load("skillSetting/witSkill/" + skTpl.className);
							if (!skObj)
							{
								skObj = (GameObject)Resources.Load("skillSetting/zCommonSkill/" + skTpl.className);
								if (!skObj)
								{
									skObj = (GameObject)Resources.Load("skillSetting/bossSkill/" + skTpl.className);
								}
							}
						}
					}
				}

				// If no folder holds the prefab, no skill is made.
				if (!skObj)
					return null;
				xdSkillBase skb = mRole.loadSkill(skObj.GetComponent<xdSkillBase>().GetType().Name, skTpl.autoSpell, skTpl.spType);
				if (skObj)
				{
					xdSkillBase sobj = skObj.GetComponent<xdSkillBase>();
					if (sobj) skb.copyData(sobj);
				}
				skb.initSkillInner(skTpl);
				return skb;
			}
		}
		return null;
	}
	/// <summary>
	/// Static form of createDynamicSkill for any role, with quality and level given by the caller
	/// instead of taken from an existing skill.
	/// </summary>
	public static xdSkillBase gCreateDynamicSkill(xdBaseRoleLogic lg, string skillClassName, int qulity, int level)
    {
        skillData skTpl = skillsDB.Ins.getSkill(skillClassName);
        if (skTpl != null)
        {
            skTpl = helpFunction.createSkill(skTpl.ID, qulity, level);
            if (skTpl != null)
            {
                // 1.技能的添加处理过程            
                string pName = "skillSetting/" + skTpl.className;
                GameObject skObj = (GameObject)Resources.Load(pName);
                if (!skObj)
                {
                    skObj = (GameObject)Resources.Load("skillSetting/agileSkill/" + skTpl.className);
                    if (!skObj)
                    {
                        skObj = (GameObject)Resources.Load("skillSetting/strengthSkill/" + skTpl.className);
                        if (!skObj)
                        {
                            skObj = (GameObject)Resources.Load("skillSetting/witSkill/" + skTpl.className);
                            if (!skObj)
                            {
                                skObj = (GameObject)Resources.Load("skillSetting/zCommonSkill/" + skTpl.className);
                                if (!skObj)
                                {
                                    skObj = (GameObject)Resources.Load("skillSetting/bossSkill/" + skTpl.className);
                                }
                            }
                        }
                    }
                }

                if (!skObj)
                    return null;
                xdSkillBase skb = lg.loadSkill(skObj.GetComponent<xdSkillBase>().GetType().Name, skTpl.autoSpell, skTpl.spType);
                if (skObj)
                {
                    xdSkillBase sobj = skObj.GetComponent<xdSkillBase>();
                    if (sobj) skb.copyData(sobj);
                }
                skb.initSkillInner(skTpl);
                return skb;
            }
        }
        return null;
    }

    /// <summary>
    /// Looks the template up by numeric ID and adds the skill through loadWenzhangSkill, which
    /// receives only the class name, not autoSpell or spType.
    /// </summary>
    public static xdSkillBase gCreateDynamicWenZhangSkill(xdBaseRoleLogic lg, int skillID, int qulity, int level)
    {
        skillData skTpl = skillsDB.Ins.getSkill(skillID);
        if (skTpl != null)
        {
            skTpl = helpFunction.createSkill(skTpl.ID, qulity, level);
            if (skTpl != null)
            {
                // 1.技能的添加处理过程            
                string pName = "skillSetting/" + skTpl.className;
                GameObject skObj = (GameObject)Resources.Load(pName);
                if (!skObj)
                {
                    skObj = (GameObject)Resources.Load("skillSetting/agileSkill/" + skTpl.className);
                    if (!skObj)
                    {
                        skObj = (GameObject)Resources.Load("skillSetting/strengthSkill/" + skTpl.className);
                        if (!skObj)
                        {
                            skObj = (GameObject)Resources.Load("skillSetting/witSkill/" + skTpl.className);
                            if (!skObj)
                            {
                                skObj = (GameObject)Resources.Load("skillSetting/zCommonSkill/" + skTpl.className);
                                if (!skObj)
                                {
                                    skObj = (GameObject)Resources.Load("skillSetting/bossSkill/" + skTpl.className);
                                }
                            }
                        }
                    }
                }

                if (!skObj)
                    return null;
                xdSkillBase skb = lg.loadWenzhangSkill(skObj.GetComponent<xdSkillBase>().GetType().Name);
                if (skObj)
                {
                    xdSkillBase sobj = skObj.GetComponent<xdSkillBase>();
                    if (sobj) skb.copyData(sobj);
                }
                skb.initSkillInner(skTpl);
                return skb;
            }
        }
        return null;
    }
    /// <summary>
    /// Same as gCreateDynamicSkill but keyed by ID and logging each lookup result through
    /// Debug.Log; it still adds the skill with loadSkill.
    /// </summary>
    public static xdSkillBase gCreateDynamicWenZhangSkill2(xdBaseRoleLogic lg, int skillID, int qulity, int level)
    {
        skillData skTpl = skillsDB.Ins.getSkill(skillID);
        if (skTpl != null)
        {
            skTpl = helpFunction.createSkill(skTpl.ID, qulity, level);
            if (skTpl == null)
                Debug.Log("gCreateDynamicWenZhangSkill2_helpFunction_createSkill_null" + skillID);
            else
                Debug.Log("skillSetting_" + skTpl.className);
            if (skTpl != null)
            {
                // 1.技能的添加处理过程            
                string pName = "skillSetting/" + skTpl.className;
                GameObject skObj = (GameObject)Resources.Load(pName);
                if (!skObj)
                {
                    skObj = (GameObject)Resources.Load("skillSetting/agileSkill/" + skTpl.className);
                    if (!skObj)
                    {
                        skObj = (GameObject)Resources.Load("skillSetting/strengthSkill/" + skTpl.className);
                        if (!skObj)
                        {
                            skObj = (GameObject)Resources.Load("skillSetting/witSkill/" + skTpl.className);
                            if (!skObj)
                            {
                                skObj = (GameObject)Resources.Load("skillSetting/zCommonSkill/" + skTpl.className);
                                if (!skObj)
                                {
                                    skObj = (GameObject)Resources.Load("skillSetting/bossSkill/" + skTpl.className);
                                }
                            }
                        }
                    }
                }

                xdSkillBase skb = null;
                xdSkillBase sobj = null;
                if (!skObj)
                    return null;
                skb = lg.loadSkill(skObj.GetComponent<xdSkillBase>().GetType().Name, skTpl.autoSpell, skTpl.spType);
                if (skObj)
                {
                    sobj = skObj.GetComponent<xdSkillBase>();
                    if (sobj) skb.copyData(sobj);
                }
                else
                    Debug.Log("artObj__null");
                skb.initSkillInner(skTpl);
                return skb;
            }
        }
        else
            Debug.Log("gCreateDynamicWenZhangSkill2_getSkill_null"+ skillID);
        return null;
    }
    /// <summary>
    /// 比较圆距离
    /// </summary>
    public static bool isInCycle(xdBaseRoleLogic roleLg, Vector3 pos, float range)
    {
        // Horizontal circle test. The role's radius is its zone box collider's x size times the
        // footman's x scale, raised to at least 1. Squared distances are compared to avoid a
        // square root. Example: range 3, size 0.8, scale 1 → radius 1 → limit 16; offset (3,·,3)
        // gives 18 → false.
        Vector3 dirV = pos - roleLg.footMan.transform.position;
        dirV.y = 0;

        float myRadius = roleLg.selfInZone.boxCld.size.x * roleLg.selfInZone.ftLg.footMan.transform.localScale.x;
        myRadius = myRadius < 1 ? 1 : myRadius;
        float allRadius = range + myRadius; allRadius *= allRadius;
        if (dirV.sqrMagnitude > allRadius)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 比较圆距离
    /// </summary>
    public static bool isInCycle(GameObject roleObj, Vector3 pos, float range)
    {
        // Same test with a zero radius, so only range counts; distance exactly equal to range
        // still counts as inside.
        Vector3 dirV = pos - roleObj.transform.position;
        dirV.y = 0;

        float myRadius = 0;
        float allRadius = range + myRadius; allRadius *= allRadius;
        if (dirV.sqrMagnitude > allRadius)
        {
            return false;
        }
        return true;
    }
    #endregion
    #endregion
}
