/*
 * Drives an AI role's attack behaviour: it finds an opposing role, locks it as the attack target,
 * and drops it again when it dies, leaves alert range or stops being hostile. Enter reads the
 * role's view ranges, sets up an AIAC_Move helper and an lgTrunFrilBase helper, and picks the
 * search and check modes from MyRoleAtkType and InBSId. Execute finds and releases targets on each
 * update. ThinkOnce steers movement when there is no fight, and during a fight lets the
 * lgTrunFrilBase helper swap targets. IsInFright decides which branch both methods take, and every
 * target change is copied into My_AiMag.AttackTarget.
 */
using UnityEngine;

public class AIAC_Attack : AIActionRoot {
    public lgRoleAIMag My_AiMag;

    public AIActionBelong_ My_ActionBelong;

    /// <summary>
    /// True while a target is locked. Execute and ThinkOnce branch on it, and every release path
    /// sets it back to false.
    /// </summary>
    private bool IsInFright = false;

    public lgRoleAIMag AttackTarget;

    private AIRoleActionMode_ My_ActionMode = AIRoleActionMode_.AC_Attack;
    /// <summary>
    /// Fallback move mode that ThinkOnce restores when nothing is in view.
    /// </summary>
    private AIMoveMode_ My_MoveMode = AIMoveMode_.NoMove;
    public AIChooseRoleMode_ My_ChooseRoleMode = AIChooseRoleMode_.InView;
    /// <summary>
    /// Mode for the alert-range search in Execute and for the validation in CheckTargetOk.
    /// My_ChooseRoleMode is used only to pick a move target in ThinkOnce.
    /// </summary>
    private AIChooseRoleMode_ Checkmode = AIChooseRoleMode_.InAlert;

    private AIAC_Move My_MoveControl;

    public float My_RandomRadius;

    private lgTrunFrilBase My_TrunFril;

    /// <summary>
    /// Alert range, read once in Enter. A locked target farther away than this is dropped.
    /// </summary>
    private float m_AlertView;

    private float m_AttackView;

    public AIRoleAtkType_ MyRoleAtkType;

    /// <summary>
    /// Set at the start of each non-fighting Execute. It is cleared only when the role logic's
    /// current target passes CheckTargetOk, so the alert search runs only when no valid target was
    /// found.
    /// </summary>
    private bool CheckhasTarget;

    public override void Enter() {
        // The helpers are created only on the first Enter. A repeated Enter reuses them and just
        // refreshes their settings.
        if (My_MoveControl == null)
            My_MoveControl = new AIAC_Move();

        if (My_TrunFril == null) {
            My_TrunFril = new lgTrunFrilBase();
        }

        // Both ranges are final property values taken at Enter, so later property changes do not
        // reach this action until Enter runs again.
        m_AlertView  = My_AiMag.MyLogic.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView);
        m_AttackView = My_AiMag.MyLogic.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackView);

        My_RandomRadius = lgAIFunS.inst.My_RandomRadius;

        My_MoveControl.My_AiMag    = My_AiMag;
        My_MoveControl.My_MoveMode = My_MoveMode;

        My_MoveControl.f_Parameter = My_RandomRadius;

        My_TrunFril.My_AiMag       = My_AiMag;

        // The attack type selects player-only or Ta-only modes. Any other type keeps InView and
        // InAlert.
        if (MyRoleAtkType   == AIRoleAtkType_.AC_NearPalyer) {
            My_ChooseRoleMode = AIChooseRoleMode_.NearInViewPlayer;
            Checkmode         = AIChooseRoleMode_.NearInAlertPlayer;
        } else if (MyRoleAtkType == AIRoleAtkType_.AC_NearTa) {
            My_ChooseRoleMode = AIChooseRoleMode_.NearInViewTa;
            Checkmode         = AIChooseRoleMode_.NearInAlertTa;
        }

        // An InBSId from 1 to 15 inclusive overrides the attack type. For example, InBSId 7 with
        // AC_NearPalyer still ends up with NearInView and NearInAlert.
        if (My_AiMag.InBSId >= 1 && My_AiMag.InBSId <= 15) {
            My_ChooseRoleMode = AIChooseRoleMode_.NearInView;
            Checkmode         = AIChooseRoleMode_.NearInAlert;
        }

        My_MoveControl.Enter();
    }

    public override void Execute(float passTime) {
        // When the role is not casting a skill and its role-logic target is no longer against it,
        // the fight is abandoned and the role-logic target is cleared. During a skill this check
        // is skipped.
        if (My_AiMag.MyLogic.MyAction != enuBaseRoleAction.braSkill && My_AiMag.MyLogic.attackTarget != null && My_AiMag.MyLogic.checkTargetRelative(My_AiMag.MyLogic.attackTarget) != xdRolePropSpc.enuXdCampState.against) {
            IsInFright           = false;
            AttackTarget         = null;
            My_AiMag.AttackTarget = AttackTarget;
            My_TrunFril.b_CheckTrunFril=false;
            My_AiMag.MyLogic.chooseTarget(null);
        }

        if (!IsInFright) {
            CheckhasTarget = true;
            // Prefer the target the role logic already holds. Its AI wrapper is looked up on its
            // GameObject first, and otherwise by footMan name in the scene's AI object registry.
            if (My_AiMag.MyLogic.attackTarget != null) {
                AttackTarget = My_AiMag.MyLogic.attackTarget.gameObject.GetComponent<lgRoleAIMag>();
                if (AttackTarget == null) {
                    AttackTarget = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(My_AiMag.MyLogic.attackTarget.footMan.name);
                }
                // A valid target starts the fight and skips the search below. An invalid one is
                // cleared from the role logic, so the search runs instead. The alert attack sort
                // is set to 0 when a fight starts and to 1 when one ends.
                if (CheckTargetOk(AttackTarget)) {
                    My_AiMag.AttackTarget = AttackTarget;
                    lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 0);
                    IsInFright           = true;
                    CheckhasTarget       = false;
                } else {
                    lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 1);
                    My_AiMag.MyLogic.chooseTarget(null);
                }
            }
            if (CheckhasTarget) {
                // With plain InAlert and an InBSId outside 1 to 15, a second InAlertAdd search
                // using InAlertAddDis must also find someone. If it finds no one, this update ends
                // without a fight.
                lgAIFunS.inst.ChooseRole(My_AiMag, Checkmode, ref targetlist);
                if (targetlist.Count > 0) {
                    if (Checkmode==AIChooseRoleMode_.InAlert) {
                        if (My_AiMag.InBSId < 1 || My_AiMag.InBSId > 15) {
                            lgAIFunS.inst.ChooseRole(My_AiMag, AIChooseRoleMode_.InAlertAdd, lgAIFunS.inst.InAlertAddDis, ref targetlist);
                            if (targetlist.Count == 0) {
                                return;
                            }
                        }
                    }
                    lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 0);
                    // The first list entry becomes the target, the role is ordered to attack its
                    // footMan, and the move helper stops controlling movement.
                    AttackTarget          = targetlist[0];
                    My_AiMag.AttackTarget  = AttackTarget;
                    My_AiMag.MyLogic.setActionAttack(targetlist[0].MyLogic.footMan);
                    IsInFright  = true;
                    My_MoveControl.IsControlMove=false;
                }
            }

        } else {
            // While fighting, follow any target switch made in the role logic so that both target
            // fields match it.
            if (My_AiMag.MyLogic.attackTarget!=null) {
		              lgRoleAIMag tempTarget = My_AiMag.MyLogic.attackTarget.gameObject.GetComponent<lgRoleAIMag>();
		              if (tempTarget == null) {
		                  tempTarget = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(My_AiMag.MyLogic.attackTarget.footMan.name);
		              }

		              if (AttackTarget != tempTarget) {
		                  AttackTarget          = tempTarget;
		                  My_AiMag.AttackTarget  = AttackTarget;
		              }
            }

            // AttackTarget.MyLogic is read without a null check, so this relies on AttackTarget
            // being set whenever IsInFright is true. Unlike ThinkOnce, this release also applies
            // CheckTargetOk.
            if (lgAIFunS.inst.CheckRoleNowDie(AttackTarget.MyLogic) || lgAIFunS.inst.CalculateDistance(My_AiMag, AttackTarget) > m_AlertView  || !CheckTargetOk (AttackTarget)) {
                lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 1);
                AttackTarget           = null;
                My_AiMag.AttackTarget   = AttackTarget;
                My_AiMag.SetStopFight();
                IsInFright             = false;
                My_TrunFril.b_CheckTrunFril=false;
            }
            // If the role logic dropped its target by itself, the fight ends here too, without
            // SetStopFight.
            if (IsInFright && My_AiMag.MyLogic.attackTarget == null) {
                AttackTarget           = null;
                My_AiMag.AttackTarget   = null;
                IsInFright             = false;
            }
        }
    }

    /// <summary>
    /// Every mode needs the target's camp to be against this role. NearInAlertPlayer also needs
    /// Ta_Type -1, and NearInAlertTa needs Ta_Type 0 or above. For example, a hostile target with
    /// Ta_Type 2 fails under NearInAlertPlayer. Any other Checkmode returns false.
    /// </summary>
    private bool CheckTargetOk(lgRoleAIMag target) {
        bool CheckOk = false;
        switch (Checkmode) {
        case AIChooseRoleMode_.InAlert:
            if (My_AiMag.MyLogic.checkTargetRelative(target.MyLogic) == xdRolePropSpc.enuXdCampState.against) {
                CheckOk = true;
            }
            break;
        case AIChooseRoleMode_.NearInAlertPlayer:
            if (My_AiMag.MyLogic.checkTargetRelative(target.MyLogic) == xdRolePropSpc.enuXdCampState.against && target.Ta_Type == -1) {
                CheckOk = true;
            }
            break;
        case AIChooseRoleMode_.NearInAlertTa:
            if (My_AiMag.MyLogic.checkTargetRelative(target.MyLogic) == xdRolePropSpc.enuXdCampState.against && target.Ta_Type >= 0) {
                CheckOk = true;
            }
            break;
        case AIChooseRoleMode_.NearInAlert:
            if (My_AiMag.MyLogic.checkTargetRelative(target.MyLogic) == xdRolePropSpc.enuXdCampState.against) {
                CheckOk = true;
            }
            break;
        }
        return CheckOk;

    }

    public override void ThinkOnce() {
        // Outside a fight, move toward the first role found with My_ChooseRoleMode. If none is
        // found, use the fallback mode with My_RandomRadius.
        if(!IsInFright) {
            lgAIFunS.inst.ChooseRole(My_AiMag, My_ChooseRoleMode, ref targetlist);
            if (targetlist != null && targetlist.Count > 0) {
                My_MoveControl.My_MoveMode = AIMoveMode_.MoveTo_Role;
                My_MoveControl.MoveTarget  = targetlist[0];
            } else {
                My_MoveControl.My_MoveMode = My_MoveMode;
                My_MoveControl.f_Parameter = My_RandomRadius;
            }
            My_MoveControl.ThinkOnce();
        }
        // Only when MyRoleAtkType has the enum's default value does ThinkOnce also release a dead
        // or out-of-range target.
        if (IsInFright && MyRoleAtkType == default(AIRoleAtkType_)) {
            if (lgAIFunS.inst.CheckRoleNowDie(AttackTarget.MyLogic) || lgAIFunS.inst.CalculateDistance(My_AiMag, AttackTarget) > m_AlertView) {
                lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 1);
                AttackTarget           = null;
                My_AiMag.AttackTarget   = AttackTarget;
                My_AiMag.SetStopFight();
                IsInFright             = false;
                My_TrunFril.b_CheckTrunFril=false;
            }
        }
        
        // For non-player roles of the default attack type, the first ThinkOnce in a fight only
        // arms the lgTrunFrilBase helper. From the next call on, any different role it returns
        // replaces the target and is attacked at once.
        if (My_AiMag.b_IsPlayer == false && MyRoleAtkType == default(AIRoleAtkType_) && IsInFright) {
            if (!My_TrunFril.b_CheckTrunFril) {
                My_TrunFril.b_CheckTrunFril = true;
            } else {
                lgRoleAIMag NewTarget = My_TrunFril.ThinkOnce();
                if (NewTarget != null && AttackTarget != NewTarget) {
                    AttackTarget = NewTarget;
                    My_AiMag.AttackTarget = AttackTarget;
                    My_AiMag.MyLogic.setActionAttack(NewTarget.MyLogic.footMan);
                }
            }
        }
    }

    public override void Exit() {
        // Schedules this component for destruction with no delay.
        Destroy(this,0);
    }

    /// <summary>
    /// UpdataAttackTarget copies the target from My_AiMag. FightNull performs the same release as
    /// the out-of-range case, guarded against My_TrunFril being null.
    /// </summary>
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
            if (My_TrunFril != null) {
                My_TrunFril.b_CheckTrunFril=false;
            }
            break;
        }
    }
}
