/*
 * Moves a role toward one fixed point, fighting hostile roles it meets on the way. Enter passes
 * movetopos to an AIAC_Move in position-list mode and plans the route once. Each Execute then
 * either looks for a hostile target or checks the current one, and then advances the mover.
 * IsInFright selects between those two branches. Once the role is out of combat and within banjing
 * of the point, the action asks its AI manager to quit it.
 */
using System;
using UnityEngine;

public class AIAC_MoveNow : AIActionRoot {
    public lgRoleAIMag My_AiMag;
    public AIActionBelong_ My_ActionBelong;

    const AIRoleActionMode_ My_ActionMode = AIRoleActionMode_.AC_MoveNow;
    const AIMoveMode_ My_MoveMode = AIMoveMode_.MoveTo_PosByList;
    /// <summary>
    /// Created on the first Enter and reused afterwards; Execute and ThinkOnce both use it, so
    /// Enter must run before them.
    /// </summary>
    AIAC_Move My_MoveControl = null;

    const AIChooseRoleMode_ Checkmode = AIChooseRoleMode_.InAlert;
    public lgRoleAIMag AttackTarget;
    private bool b_Quit;

    /// <summary>
    /// Arrival radius: with banjing 1 and movetopos (10,0,0), a role at (10.6,0,0.5) is about 0.78
    /// away, so once out of combat it quits the action.
    /// </summary>
    public float banjing=1;

    public Vector3 movetopos = Vector3.zero;
    bool IsInFright = false;
    bool CheckhasTarget = false;
    /// <summary>
    /// Alert range, read once in Enter from the final rpAlertView property; a fought target farther
    /// away than this is dropped.
    /// </summary>
    float m_AlertView;

    public override void Enter() {
        if (My_MoveControl == null) {
            My_MoveControl = new AIAC_Move();
        }
        My_MoveControl.My_AiMag = My_AiMag;
        My_MoveControl.My_MoveMode = My_MoveMode;
        My_MoveControl.MovePosList.Add(movetopos);
        My_MoveControl.Enter();
        My_MoveControl.ThinkOnce();
        b_Quit = false;
        m_AlertView = My_AiMag.MyLogic.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView);
    }
    public override void Execute(float passTime) {
        // Taken before the mover runs, so the arrival test at the end uses the position from the
        // start of this frame.
        Vector3 thisPos = My_AiMag.MyLogic.transform.position;
        // Outside a skill cast, a target whose camp relation is not against is dropped and the
        // logic's target is cleared, so the code below starts with no target.
        if ((My_AiMag.MyLogic.MyAction != enuBaseRoleAction.braSkill) && (My_AiMag.MyLogic.attackTarget != null) && (My_AiMag.MyLogic.checkTargetRelative(My_AiMag.MyLogic.attackTarget) != xdRolePropSpc.enuXdCampState.against)) {
            IsInFright = false;
            AttackTarget = null;
            My_AiMag.AttackTarget = AttackTarget;
            My_AiMag.MyLogic.chooseTarget(null);
        }
        if (IsInFright == false) {
            CheckhasTarget = true;
            if (My_AiMag.MyLogic.attackTarget != null) {
                AttackTarget = My_AiMag.MyLogic.attackTarget.GetComponent<lgRoleAIMag>();
                if (AttackTarget == null) {
                    AttackTarget = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(My_AiMag.MyLogic.attackTarget.footMan.name);
                }
                // Sort value 0 is set on every engagement in this file and 1 on every release; the
                // current position is appended to the mover's list.
                if (CheckTargetOk(AttackTarget)) {
                    My_AiMag.AttackTarget = AttackTarget;
                    lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 0);
                    IsInFright = true;
                    CheckhasTarget = false;
                    My_MoveControl.MovePosList.Add(thisPos);
                } else {
                    lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 1);
                    My_AiMag.MyLogic.chooseTarget(null);
                }
            }
            if (CheckhasTarget) {
                lgAIFunS.inst.ChooseRole(My_AiMag, Checkmode, ref targetlist);
                if (targetlist.Count > 0) {
                    lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 0);
                    AttackTarget = targetlist[0];
                    My_AiMag.AttackTarget = AttackTarget;
                    My_AiMag.MyLogic.setActionAttack(targetlist[0].MyLogic.footMan);
                    IsInFright = true;
                    // Only this path turns IsControlMove off; adopting the role's own target above
                    // leaves the flag as it was.
                    My_MoveControl.IsControlMove = false;
                    My_MoveControl.MovePosList.Add(thisPos);
                }
            }
        } else {
            if (My_AiMag.MyLogic.attackTarget != null) {
                lgRoleAIMag thisAiMag = My_AiMag.MyLogic.attackTarget.GetComponent<lgRoleAIMag>();
                if (thisAiMag == null) {
                    thisAiMag = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(My_AiMag.MyLogic.attackTarget.footMan.name);
                }
                if (AttackTarget != thisAiMag) {
                    AttackTarget = thisAiMag;
                    My_AiMag.AttackTarget = AttackTarget;
                }
            }
            // Drops the target once it dies, leaves the alert range read in Enter, or stops being
            // hostile; SetStopFight ends the attack.
            if (lgAIFunS.inst.CheckRoleNowDie(AttackTarget.MyLogic) || lgAIFunS.inst.CalculateDistance(My_AiMag,AttackTarget) > m_AlertView || !CheckTargetOk(AttackTarget)) {
                lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 1);
                AttackTarget = null;
                My_AiMag.AttackTarget = AttackTarget;
                My_AiMag.SetStopFight();
                IsInFright = false;
            }
            if (IsInFright && My_AiMag.MyLogic.attackTarget == null) {
                AttackTarget = null;
                My_AiMag.AttackTarget = null;
                IsInFright = false;
            }
        }
        My_MoveControl.Execute();
        if (!IsInFright && (Vector3.Distance(thisPos, movetopos) <= banjing)) {
            b_Quit = true;
            My_AiMag.QuitAIComponent(My_ActionBelong);
        }
    }

    /// <summary>
    /// Checkmode is the constant InAlert, so this returns whether the target's camp relation is
    /// against; the other cases also test Ta_Type for -1 or for at least 0.
    /// </summary>
    bool CheckTargetOk(lgRoleAIMag target) {
        bool rn = false;
        switch (Checkmode) {
            case AIChooseRoleMode_.InAlert:
                if (My_AiMag.MyLogic.checkTargetRelative(target.MyLogic) == xdRolePropSpc.enuXdCampState.against) {
                    rn = true;
                }
                break;
            case AIChooseRoleMode_.NearInAlertPlayer:
                if (My_AiMag.MyLogic.checkTargetRelative(target.MyLogic) == xdRolePropSpc.enuXdCampState.against && target.Ta_Type == -1) {
                    rn = true;
                }
                break;
            case AIChooseRoleMode_.NearInAlertTa:
                if (My_AiMag.MyLogic.checkTargetRelative(target.MyLogic) == xdRolePropSpc.enuXdCampState.against && target.Ta_Type >= 0) {
                    rn = true;
                }
                break;
        }
        return rn;
    }
    public override void ThinkOnce() {
        if (b_Quit) {
            return;
        }
        if (IsInFright == false) {
            My_MoveControl.ThinkOnce();
        }
    }
    public override void Exit() {
        UnityEngine.Object.Destroy(this, 0);
    }
}
