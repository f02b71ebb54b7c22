/*
 * Keeps an AI role around My_DefendPos. It roams near that point and fights roles that enter its
 * alert range or hit it. If it is drawn away, it gives up once nothing is attackable and it has
 * gone unhurt for a while, then hands movement back to the move helper in enforced mode. Enter
 * sets the AIAC_Move helper to roam around My_DefendPos within RandDefendDis and registers
 * CB_ByHurt in the role logic's hurt list; Exit removes it. ThinkOnce starts the give-up
 * countdown, CB_ByHurt restarts it on each hit, and Execute runs it down. IsInFright and the
 * helper's IsInEnforce flag decide whether a new target may be taken.
 */
using UnityEngine;

public class AIAC_Defend : AIActionRoot {
    public lgRoleAIMag My_AiMag;

    public AIActionBelong_ My_ActionBelong;

    private bool IsInFright = false;

    public lgRoleAIMag AttackTarget;

    private AIRoleActionMode_ My_ActionMode = AIRoleActionMode_.AC_Defend;
    private AIMoveMode_ My_MoveMode = AIMoveMode_.MoveTo_AroundRandomPos;
    public AIChooseRoleMode_ My_ChooseRoleMode = AIChooseRoleMode_.InAlert;
    /// <summary>
    /// Centre of the defended area. It is both the roaming centre for the move helper and the point
    /// DisDefendPos is measured from.
    /// </summary>
    public Vector3 My_DefendPos;

    public float DisDefendPos;

    public float RandDefendDis;

    private AIAC_Move My_MoveControl;

    private lgTrunFrilBase My_TrunFril;

    private float m_AlertView;

    /// <summary>
    /// Countdown in seconds before giving up a fight. It starts at 5, but ThinkOnce and CB_ByHurt
    /// reset it to CheckGoBackTime.
    /// </summary>
    private float use_NoHurtTime = 5.0f;
    /// <summary>
    /// True while the countdown runs. While it is true, CB_ByHurt only resets the countdown and
    /// does not retarget.
    /// </summary>
    private bool b_CheckBeHurt;
    /// <summary>
    /// Keeps a repeated Enter from adding CB_ByHurt to the hurt list twice.
    /// </summary>
    private bool b_RegisterHurt;

    public override void Enter() {
        if (My_MoveControl == null)
            My_MoveControl = new AIAC_Move();
        My_MoveControl.My_AiMag         = My_AiMag;
        My_MoveControl.My_MoveMode      = My_MoveMode;
        My_MoveControl.SetAroundPos     = My_DefendPos;
        My_MoveControl.f_Parameter      = RandDefendDis;

        if (My_TrunFril == null) {
            My_TrunFril = new lgTrunFrilBase();
        }

        m_AlertView                     = My_AiMag.MyLogic.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView);

        My_TrunFril.My_AiMag            = My_AiMag;
        My_MoveControl.Enter();


        RegisterHurt();
    }

    public override void Execute(float passTime) {
        // Same hostility check as the attack action: outside a skill, a role-logic target that is
        // not hostile ends the fight.
        if (My_AiMag.MyLogic.MyAction != enuBaseRoleAction.braSkill && My_AiMag.MyLogic.attackTarget != null && My_AiMag.MyLogic.checkTargetRelative(My_AiMag.MyLogic.attackTarget) != xdRolePropSpc.enuXdCampState.against) {
            IsInFright           = false;
            AttackTarget        = null;
            My_AiMag.AttackTarget = AttackTarget;
            My_AiMag.MyLogic.chooseTarget(null);
            My_TrunFril.b_CheckTrunFril=false;
        }

        // No target is taken while the move helper is in enforced movement. A hit through
        // CB_ByHurt can still start a fight.
        if (!IsInFright && !My_MoveControl.IsInEnforce) {
            if (My_AiMag.MyLogic.attackTarget != null) {
                // The role logic's existing target is taken as it is, without a camp check, and
                // the sort is written directly through setBaseProp.
                My_AiMag.MyLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAlertAttackSort, 0);
                AttackTarget = My_AiMag.MyLogic.attackTarget.gameObject.GetComponent<lgRoleAIMag>();
                if (AttackTarget == null) {
                    AttackTarget = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(My_AiMag.MyLogic.attackTarget.footMan.name);
                }
                My_AiMag.AttackTarget = AttackTarget;
                IsInFright = true;

            } else {
                lgAIFunS.inst.ChooseRole(My_AiMag, My_ChooseRoleMode, ref targetlist);
                if (targetlist.Count > 0) {
                    if (My_ChooseRoleMode==AIChooseRoleMode_.InAlert) {
                        // An InAlertAdd search is tried first. If it finds no one, the plain alert
                        // search is repeated, so the role still engages whatever InAlert found.
                        if (My_AiMag.InBSId < 1 || My_AiMag.InBSId > 15) {
                            lgAIFunS.inst.ChooseRole(My_AiMag, AIChooseRoleMode_.InAlertAdd, lgAIFunS.inst.InAlertAddDis, ref targetlist);
                            if (targetlist.Count == 0)
                                lgAIFunS.inst.ChooseRole(My_AiMag, My_ChooseRoleMode, ref targetlist);
                        }
                    }
                    My_AiMag.MyLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAlertAttackSort, 0);
                    AttackTarget          = targetlist[0];
                    My_AiMag.AttackTarget  = AttackTarget;
                    My_AiMag.MyLogic.setActionAttack(targetlist[0].MyLogic.footMan);
                    IsInFright  = true;
                    My_MoveControl.IsControlMove=false;
                }
            }
        }

        // For example, with CheckGoBackTime 3 and updates every 0.5 seconds, six unhurt updates
        // reach zero. All targets, including the lock, are then cleared, and the move helper is
        // put into enforced, controlled movement.
        if (IsInFright && b_CheckBeHurt) {
            use_NoHurtTime-=passTime;
            if (use_NoHurtTime <= 0) {
                b_CheckBeHurt=false;
                lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 1);
                My_AiMag.SetStopFight();
                AttackTarget           = null;
                My_AiMag.AttackTarget   = null;
                My_AiMag.LockAttackTarget=null;
                My_MoveControl.ThinkOnce();
                My_MoveControl.IsInEnforce=true;
                My_MoveControl.IsControlMove=true;
                IsInFright             = false;
                My_TrunFril.b_CheckTrunFril=false;
            }
        }

        // Release on death or on distance beyond m_AlertView also stops the countdown.
        if (IsInFright)
            if (lgAIFunS.inst.CheckRoleNowDie(AttackTarget.MyLogic) || lgAIFunS.inst.CalculateDistance(My_AiMag, AttackTarget) > m_AlertView) {
                lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 1);
                AttackTarget           = null;
                My_AiMag.AttackTarget   = AttackTarget;
                My_AiMag.SetStopFight();
                IsInFright             = false;
                b_CheckBeHurt          = false;
                My_TrunFril.b_CheckTrunFril=false;
            }

        if (IsInFright && My_AiMag.MyLogic.attackTarget == null) {
            AttackTarget           = null;
            My_AiMag.AttackTarget   = null;
            IsInFright             = false;
            b_CheckBeHurt          = false;
        }

        // The move helper's Execute runs on every update, whether or not the role is fighting.
        My_MoveControl.Execute();
    }

    public override void ThinkOnce() {
        if (IsInFright) {
            // Only at DisDefendPos or more from the post does the role look again. If the target
            // is gone or out of attack view, it switches to the first role in alert range. With
            // none found, it starts the countdown once.
            if (Vector3.Distance(My_DefendPos,My_AiMag.MyLogic.footMan.transform.position)>=DisDefendPos) {
                if (AttackTarget == null || !lgAIFunS.inst.CheckRoleIsInRange(My_AiMag, AttackTarget, AIChooseRoleMode_.InAttackView)) {
                    lgAIFunS.inst.ChooseRole(My_AiMag, AIChooseRoleMode_.InAlert, ref targetlist);
                    if (targetlist.Count > 0) {
                        AttackTarget          = targetlist[0];
                        My_AiMag.AttackTarget  = AttackTarget;
                        My_AiMag.MyLogic.setActionAttack(targetlist[0].MyLogic.footMan);
                    } else {
                        if (!b_CheckBeHurt) {
                            b_CheckBeHurt = true;
                            use_NoHurtTime = lgAIFunS.inst.CheckGoBackTime;
                        }
                    }
                }
            }
            // Non-player roles arm the lgTrunFrilBase helper on the first fighting ThinkOnce and
            // let it swap targets from then on. Unlike the attack action, this does not depend on
            // an attack type.
            if (!My_AiMag.b_IsPlayer) {
                if (!My_TrunFril.b_CheckTrunFril) {
                    My_TrunFril.b_CheckTrunFril = true;
                } else {
                    lgRoleAIMag NewTarget = My_TrunFril.ThinkOnce();
                    if (NewTarget != null && NewTarget != AttackTarget) {
                        AttackTarget = NewTarget;
                        My_AiMag.AttackTarget = AttackTarget;
                        My_AiMag.MyLogic.setActionAttack(NewTarget.MyLogic.footMan);
                    }
                }
            }

        } else {
            My_MoveControl.ThinkOnce();
        }
    }

    public override void Exit() {
        UnRegisterHurt();
        Destroy(this,0);
    }

    /// <summary>
    /// Hurt callback with the hit role and the attacker. It acts only while this action is
    /// My_AiMag's working AI. With no countdown running, and either no fight or enforced movement,
    /// a non-null attacker becomes the target and enforced movement ends. While the countdown runs,
    /// a hit only restarts it.
    /// </summary>
    public void CB_ByHurt(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit) {
        if (My_AiMag.CheckIsWorkAI(this)) {
            if (!b_CheckBeHurt) {
                if (!IsInFright || My_MoveControl.IsInEnforce) {
                    if (whoHit != null) {
                        My_AiMag.MyLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAlertAttackSort, 0);
                        AttackTarget = whoHit.gameObject.GetComponent<lgRoleAIMag>();
                        if (AttackTarget == null) {
                            AttackTarget = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(whoHit.footMan.name);
                        }
                        My_AiMag.AttackTarget = AttackTarget;
                        My_AiMag.MyLogic.setActionAttack(whoHit.footMan);
                        IsInFright = true;
                        My_MoveControl.IsControlMove=false;
                        My_MoveControl.IsInEnforce=false;
                    }
                }
            } else {
                use_NoHurtTime = lgAIFunS.inst.CheckGoBackTime;
            }
        }
    }

    public void RegisterHurt() {
        if (!b_RegisterHurt) {
            My_AiMag.MyLogic.nXzFuncByHurtList.Add(CB_ByHurt);
            b_RegisterHurt = true;
        }
    }

    public void UnRegisterHurt() {
        // Removes the callback only if RegisterHurt added it.
        if (b_RegisterHurt) {
            My_AiMag.MyLogic.nXzFuncByHurtList.Remove(CB_ByHurt);
        }
    }

    public override void DoMessage(AiActionMsg_ thismsg) {
        switch (thismsg.MsgType) {
        case "UpdataAttackTarget":
            AttackTarget=My_AiMag.AttackTarget;
            break;
        // FightNull ends the fight without touching the countdown or the move helper's flags.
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
