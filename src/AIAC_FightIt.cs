/*
 * Forces an AI role to fight one preset AttackTarget and removes itself from My_AiMag once that
 * fight can no longer go on. Enter needs AttackTarget set beforehand, because it orders the attack
 * at once and starts in the fighting state. Execute falls back to My_AiMag.LockAttackTarget when
 * the role-logic target stops being hostile. ThinkOnce quits through QuitAIComponent when the
 * target is missing, dead or beyond the alert view, and b_Quit stops ThinkOnce from acting again
 * after that.
 */
using UnityEngine;

public class AIAC_FightIt : AIActionRoot {
    /// <summary>
    /// Never assigned here, so the move helper receives the enum's default value.
    /// </summary>
    private AIMoveMode_ My_MoveMode;

    public lgRoleAIMag My_AiMag;

    public AIActionBelong_ My_ActionBelong;

    private bool IsInFright = false;

    public lgRoleAIMag AttackTarget;

    private AIRoleActionMode_ My_ActionMode = AIRoleActionMode_.AC_FuckIt;

    public AIChooseRoleMode_ My_ChooseRoleMode = AIChooseRoleMode_.CaptainAttack;

    private AIAC_Move My_MoveControl;

    private bool b_Quit;


    private float m_AlertView;

    public override void Enter() {

        if (My_MoveControl == null)
            My_MoveControl = new AIAC_Move();
        My_MoveControl.My_AiMag    = My_AiMag;
        My_MoveControl.My_MoveMode = My_MoveMode;
        My_MoveControl.Enter();

        My_AiMag.AttackTarget           = AttackTarget;
        My_AiMag.MyLogic.setActionAttack(AttackTarget.MyLogic.footMan);
        IsInFright=true;
        My_MoveControl.IsControlMove=false;
        b_Quit = false;

        m_AlertView = My_AiMag.MyLogic.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView);
    }

    public override void Execute(float passTime) {
        if (My_AiMag.MyLogic.MyAction != enuBaseRoleAction.braSkill && My_AiMag.MyLogic.attackTarget != null && My_AiMag.MyLogic.checkTargetRelative(My_AiMag.MyLogic.attackTarget) != xdRolePropSpc.enuXdCampState.against) {
            // A living LockAttackTarget takes over as the target. Otherwise the action clears the
            // lock and quits.
            if (My_AiMag.LockAttackTarget != null && !lgAIFunS.inst.CheckRoleNowDie(My_AiMag.LockAttackTarget.MyLogic)) {
                IsInFright             = true;
                AttackTarget           = My_AiMag.LockAttackTarget;
                My_AiMag.AttackTarget   = AttackTarget;
                My_AiMag.MyLogic.setActionAttack(AttackTarget.MyLogic.footMan);
            } else {
                b_Quit              = true;
                IsInFright          = false;
                My_AiMag.LockAttackTarget = null;
                My_AiMag.QuitAIComponent(My_ActionBelong);
            }
        }
    }

    public override void ThinkOnce() {
        if (b_Quit) return;
        // Also quits when not fighting, for example after a FightNull message.
        if (!IsInFright || IsInFright&& (AttackTarget == null || lgAIFunS.inst.CheckRoleNowDie(AttackTarget.MyLogic) || lgAIFunS.inst.CalculateDistance(My_AiMag, AttackTarget) > m_AlertView)) {
            b_Quit = true;
            My_AiMag.LockAttackTarget = null;
            My_AiMag.QuitAIComponent(My_ActionBelong);
        }
    }

    public override void Exit() {
        Destroy(this,0);
    }

    public override void DoMessage(AiActionMsg_ thismsg) {
        switch (thismsg.MsgType) {
        case "UpdataAttackTarget":
            AttackTarget=My_AiMag.AttackTarget;
            break;
        case "FightNull":
            lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 1);
            AttackTarget           = null;
            My_AiMag.AttackTarget   = AttackTarget;
            My_AiMag.SetStopFight();
            IsInFright             = false;
            break;
        }
    }
}
