/*
 * Follows a role's captain and fights hostile roles that come into alert range or hit it. Enter
 * configures an AIAC_Move for team or player-team following, prepares an lgTrunFrilBase for
 * retargeting, and subscribes CB_ByHurt to the role's hurt callbacks; Exit unsubscribes it.
 * Execute acquires and drops targets each frame. ThinkOnce watches the captain, starts a give-up
 * countdown when the fight drifts CheckDis or more from the captain, and replans following.
 * IsInFright, b_CheckBeHurt and the mover's IsInEnforce flag are shared by Execute, ThinkOnce,
 * CB_ByHurt and DoMessage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIAC_Protect : AIActionRoot {
    public lgRoleAIMag My_AiMag;
    public AIActionBelong_ My_ActionBelong;
    const AIRoleActionMode_ My_ActionMode = AIRoleActionMode_.AC_Protect;
    const AIMoveMode_ My_MoveMode = AIMoveMode_.MoveTo_Team;
    public AIChooseRoleMode_ My_ChooseRoleMode = AIChooseRoleMode_.AttackCaptain;
    bool IsInFright = false;
    AIAC_Move My_MoveControl = null;
    public float CheckDis;
    public float FollowStartDis;
    /// <summary>
    /// Seconds left before a fight far from the captain is given up; with CheckGoBackTime 3 and 0.5
    /// s per Execute, six calls without a hit bring it to zero.
    /// </summary>
    float use_NoHurtTime = 5;
    lgRoleAIMag AttackTarget;
    bool b_Quit = false;
	static Dictionary<string, int> dk=null;
    lgTrunFrilBase My_TrunFril;
    float m_AlertView;
    /// <summary>
    /// True while that countdown runs; ThinkOnce sets it once the fighting role is CheckDis or more
    /// from its captain.
    /// </summary>
    bool b_CheckBeHurt=false;
    public override void Enter() {
        if (My_MoveControl == null) {
            My_MoveControl = new AIAC_Move();
        }
        CheckDis = lgAIFunS.inst.CheckDis;
        FollowStartDis = lgAIFunS.inst.FollowStartDis;
        My_MoveControl.My_AiMag = My_AiMag;
        // Hero-list roles follow a player-team slot chosen by their list index, which is passed in
        // f_Parameter; other roles use plain team movement.
        if (My_AiMag.IdInHeroList == -1) {
            My_MoveControl.My_MoveMode = My_MoveMode;
        } else {
            My_MoveControl.My_MoveMode = AIMoveMode_.MoveTo_PlayerTeam;
            My_MoveControl.f_Parameter = My_AiMag.IdInHeroList;
        }
        My_MoveControl.Enter();
        b_Quit = false;
        if (My_TrunFril == null) {
            My_TrunFril = new lgTrunFrilBase();
        }
        My_TrunFril.My_AiMag = My_AiMag;
        m_AlertView = My_AiMag.MyLogic.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView);
        RegisterHurt();
    }
    public override void Execute(float passTime) {
        if (b_Quit) {
            return;
        }
        if ((My_AiMag.MyLogic.MyAction != enuBaseRoleAction.braSkill) && (My_AiMag.MyLogic.attackTarget != null) && (My_AiMag.MyLogic.checkTargetRelative(My_AiMag.MyLogic.attackTarget) != xdRolePropSpc.enuXdCampState.against)) {
            IsInFright = false;
            AttackTarget = null;
            My_AiMag.AttackTarget = AttackTarget;
            My_TrunFril.b_CheckTrunFril = false;
            My_AiMag.MyLogic.chooseTarget(null);
        }
        // While the mover enforces a return, no target is picked here; only CB_ByHurt can start a
        // fight in that state.
        if (IsInFright == false && My_MoveControl.IsInEnforce == false) {
            // The role's own target is adopted without a hostility test or sort change, unlike the
            // search branch below.
            if (My_AiMag.MyLogic.attackTarget != null) {
                AttackTarget = My_AiMag.MyLogic.attackTarget.GetComponent<lgRoleAIMag>();
                if (AttackTarget == null) {
                    AttackTarget = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(My_AiMag.MyLogic.attackTarget.footMan.name);
                }
                My_AiMag.AttackTarget = AttackTarget;
                IsInFright = true;
            } else {
                lgAIFunS.inst.ChooseRole(My_AiMag, AIChooseRoleMode_.InAlert, ref targetlist);
                if (targetlist.Count > 0) {
                    lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 0);
                    AttackTarget = targetlist[0];
                    My_AiMag.AttackTarget = AttackTarget;
                    My_AiMag.MyLogic.setActionAttack(targetlist[0].MyLogic.footMan);
                    IsInFright = true;
                    My_MoveControl.IsControlMove = false;
                }
            }
        }
        if (IsInFright && b_CheckBeHurt == true) {
            use_NoHurtTime -= passTime;
            if (use_NoHurtTime <= 0) {
                b_CheckBeHurt = false;
                lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 1);
                My_AiMag.SetStopFight();
                AttackTarget = null;
                My_AiMag.AttackTarget = null;
                My_AiMag.LockAttackTarget = null;
                My_MoveControl.ThinkOnce();
                // Forces the return: IsInEnforce blocks target pickup above until a hit arrives in
                // CB_ByHurt, and IsControlMove hands movement back to the mover.
                My_MoveControl.IsInEnforce = true;
                My_MoveControl.IsControlMove = true;
                IsInFright = false;
                My_TrunFril.b_CheckTrunFril = false;
            }
        }
        if (IsInFright) {
            // Drops the target once it dies or leaves the alert range read in Enter, then replans
            // the route.
            if (lgAIFunS.inst.CheckRoleNowDie(AttackTarget.MyLogic)|| lgAIFunS.inst.CalculateDistance(My_AiMag, AttackTarget) > m_AlertView) {
                lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 1);
                AttackTarget = null;
                My_AiMag.AttackTarget = AttackTarget;
                My_AiMag.SetStopFight();
                IsInFright = false;
                b_CheckBeHurt = false;
                My_TrunFril.b_CheckTrunFril = false;
                My_MoveControl.ThinkOnce();
            }
        }
        // Covers the logic clearing its target by other means; the flags are reset without a
        // SetStopFight call.
        if (IsInFright && My_AiMag.MyLogic.attackTarget == null) {
            AttackTarget = null;
            My_AiMag.AttackTarget = null;
            IsInFright = false;
            b_CheckBeHurt = false;
        }
        My_MoveControl.Execute();
    }
    public override void ThinkOnce() {
        if (b_Quit) {
            return;
        }
        // A missing or dead captain ends the action; b_Quit then makes Execute and ThinkOnce
        // return at once.
        if (My_AiMag.MyCaptainLogic == null || lgAIFunS.inst.CheckRoleDie(My_AiMag.MyCaptainLogic.MyLogic)) {
            b_Quit = true;
            My_AiMag.QuitAIComponent(My_ActionBelong);
        } else {
            if (IsInFright) {
                // The b_CheckBeHurt test starts the countdown only once, so later thinks at that
                // range do not refill it.
                if (lgAIFunS.inst.CalculateDistance(My_AiMag, My_AiMag.MyCaptainLogic) >= CheckDis && b_CheckBeHurt == false) {
                    b_CheckBeHurt = true;
                    use_NoHurtTime = lgAIFunS.inst.CheckGoBackTime;
                }
                if (My_AiMag.b_IsPlayer == false) {
                    // For non-player roles the first think in a fight only arms the TrunFril
                    // check; retargeting begins on the next think, and only while the current
                    // target is not attacking the captain.
                    if (My_TrunFril.b_CheckTrunFril == false) {
                        My_TrunFril.b_CheckTrunFril = true;
                    } else if (My_AiMag.AttackTarget.AttackTarget != My_AiMag.MyCaptainLogic) {
                        // A role found by My_ChooseRoleMode (AttackCaptain by default) wins;
                        // otherwise lgTrunFrilBase proposes one, which is applied only when it
                        // differs from the current target.
                        lgAIFunS.inst.ChooseRole(My_AiMag, My_ChooseRoleMode, ref targetlist);
                        if (targetlist.Count > 0) {
                            AttackTarget = targetlist[0];
                            My_AiMag.AttackTarget = AttackTarget;
                            My_AiMag.MyLogic.setActionAttack(AttackTarget.MyLogic.footMan);
                        } else {
                            var newAttackTarget = My_TrunFril.ThinkOnce();
                            if (newAttackTarget != null) {
                                if (AttackTarget != newAttackTarget) {
                                    AttackTarget = newAttackTarget;
                                    My_AiMag.AttackTarget = AttackTarget;
                                    My_AiMag.MyLogic.setActionAttack(newAttackTarget.MyLogic.footMan);
                                }
                            }
                        }
                    }
                }
            } else {
                // Hero-list members outside alliance camp state replan when they are 0.1 or more
                // from their follow position; other roles replan once the captain is
                // FollowStartDis or farther away.
                if (My_AiMag.IdInHeroList != -1) {
                    if (My_AiMag.thisRoleCampState != xdRolePropSpc.enuXdCampState.alliance) {
                        Vector3 movePos = My_AiMag.MyCaptainLogic.GetPlayerFollowPos(My_AiMag, ref My_AiMag.InZhenXinId, My_AiMag.IdInHeroList);
                        if (Vector3.Distance(My_AiMag.MyLogic.footMan.transform.position, movePos) >= 0.1f) {
                            My_MoveControl.ThinkOnce();
                        }
                    }
                } else {
                    if (lgAIFunS.inst.CalculateDistance(My_AiMag, My_AiMag.MyCaptainLogic) >= FollowStartDis) {
                        My_MoveControl.ThinkOnce();
                    }
                }
            }
        }
    }
    public override void Exit() {
        UnRegisterHurt();
        UnityEngine.Object.Destroy(this, 0);
    }
    public void CB_ByHurt(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit) {
        // Hits count only while this component is the manager's working action.
        if (My_AiMag.CheckIsWorkAI(this) == true) {
            if (b_CheckBeHurt == false) {
                // When out of combat, or while being forced back, the attacker becomes the target
                // and the forced return is cancelled.
                if (IsInFright == false || My_MoveControl.IsInEnforce == true) {
                    if (whoHit != null) {
                        // Writes the sort property straight as a base prop, setting it to the same
                        // 0 used on engagement elsewhere.
                        My_AiMag.MyLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAlertAttackSort, 0);
                        AttackTarget = whoHit.GetComponent<lgRoleAIMag>();
                        if (AttackTarget == null) {
                            AttackTarget = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(whoHit.footMan.name);
                        }
                        My_AiMag.AttackTarget = AttackTarget;
                        My_AiMag.MyLogic.setActionAttack(whoHit.footMan);
                        IsInFright = true;
                        My_MoveControl.IsControlMove = false;
                        My_MoveControl.IsInEnforce = false;
                    }
                }
            } else {
                // A hit during the countdown restarts it, so a role that keeps being hit keeps
                // fighting away from its captain.
                use_NoHurtTime = lgAIFunS.inst.CheckGoBackTime;
            }
        }
    }

    bool b_RegisterHurt=false;

    public void RegisterHurt() {
        // The flag keeps repeated Enter calls from adding CB_ByHurt to nXzFuncByHurtList more than
        // once.
        if (b_RegisterHurt == false) {
            My_AiMag.MyLogic.nXzFuncByHurtList.Add(CB_ByHurt);
            b_RegisterHurt = true;
        }
    }
    public void UnRegisterHurt() {
        if (b_RegisterHurt == true) {
            My_AiMag.MyLogic.nXzFuncByHurtList.Remove(CB_ByHurt);
        }
    }

    public override void DoMessage(AiActionMsg_ thismsg) {
        switch (thismsg.MsgType) {
            // Copies the manager's current target into the local field.
            case "UpdataAttackTarget":
                AttackTarget = My_AiMag.AttackTarget;
                break;
            case "FightNull":
                lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 1);
                AttackTarget = null;
                My_AiMag.AttackTarget = AttackTarget;
                My_AiMag.SetStopFight();
                IsInFright = false;
                if (My_TrunFril != null) {
                    My_TrunFril.b_CheckTrunFril = false;
                }
                break;
            // someP, inherited from AIActionRoot, is passed to the follow-position calculation;
            // the move is issued directly and marked as following.
            case "PlayerMove":
                if (IsInFright == false) {
                    Vector3 movePos = My_AiMag.MyCaptainLogic.GetPlayerMoveFollowPos(My_AiMag, ref My_AiMag.InZhenXinId, My_AiMag.IdInHeroList, someP);
                    if (Vector3.Distance(My_AiMag.MyLogic.footMan.transform.position, movePos) >= 0.1f) {
                        My_AiMag.MyLogic.setActionMove(movePos);
                        My_MoveControl.IsControlMove = true;
                        My_AiMag.b_IsFollow = true;
                    }
                }
                break;
        }
    }
}
