/*
 * Gives each job a list of careers it prefers to attack and, for support roles, a chance to flee.
 * TrunFrilThinkOnce keeps the AI's current target when its hero_career is in the given list.
 * Otherwise it asks BattleSceneNpcMag for an enemy in alert range whose career is in
 * GetAttackCareer(). Each subclass overrides the two getters so that its own hiding fields are
 * returned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AICareerBase {
    public job_ID MyCareer;
    /// <summary>
    /// Left unset by the shown constructors; AICareerHuwei and AICareerFuzhu declare no list of
    /// their own, so their GetAttackCareer returns this field.
    /// </summary>
    public job_ID[] PriorityAttackCareer;
    public lgRoleAIMag My_AiMag;
    public AICareerBase() {
    }
    public virtual job_ID GetMyCareer() {
        return MyCareer;
    }
    public virtual job_ID[] GetAttackCareer() {
        return PriorityAttackCareer;
    }
    /// <summary>
    /// Keeps the current target if its career is in Careerlist, otherwise searches alert range for
    /// the careers returned by GetAttackCareer().
    /// </summary>
    public virtual lgRoleAIMag TrunFrilThinkOnce(job_ID[] Careerlist) {
        lgRoleAIMag rn = null;
        if (My_AiMag != null) {
            if (My_AiMag.AttackTarget != null) {
                // hero_career is cast to job_ID; the keep check uses the caller's Careerlist, not
                // GetAttackCareer().
                if (CheckIsPriorityAttackCareer((job_ID)My_AiMag.AttackTarget.thisRoleData.prop.hero_career, Careerlist) == true) {
                    return My_AiMag.AttackTarget;
                } else {
                    // Subclasses declare their own MyCareer and PriorityAttackCareer fields, which
                    // hide the base ones, so the list is read through the virtual GetAttackCareer().
                    rn = BattleSceneNpcMag.inst.FindCareerEnemyInAlert(My_AiMag.MyLogic, GetAttackCareer());
                }
            } else {
                // Without a current target the search runs directly; with no My_AiMag the result
                // is null.
                rn = BattleSceneNpcMag.inst.FindCareerEnemyInAlert(My_AiMag.MyLogic, GetAttackCareer());
            }
        }

        return rn;
    }
    public virtual bool FleeThinkOnce() {
        bool rn = false;
        return rn;
    }

    /// <summary>
    /// A null list accepts every career. With the fighter list {shooter, cike}, a cike target
    /// matches at index 1 and a wizard returns false.
    /// </summary>
    public bool CheckIsPriorityAttackCareer(job_ID checker, job_ID[] Careerlist) {
        bool rn = false;
        if (Careerlist == null) {
            rn = true;
        } else {
            for (int i = 0; i < Careerlist.Length; i++) {
                if (Careerlist[i] == checker) {
                    rn = true;
                    break;
                }
            }
        }
        return rn;
    }
}

public class AICareerFighter : AICareerBase {
    public job_ID MyCareer = job_ID.JI_fighter;
    /// <summary>
    /// Hides the base field of the same name; only the override below makes callers of
    /// GetAttackCareer see it.
    /// </summary>
    public job_ID[] PriorityAttackCareer = new job_ID[2] { job_ID.JI_shooter, job_ID.JI_cike };
    public AICareerFighter() {
    }
    public override job_ID[] GetAttackCareer() {
        return PriorityAttackCareer;
    }

    public override job_ID GetMyCareer() {
        return MyCareer;
    }
}

public class AICareerShooter : AICareerBase {
    public job_ID MyCareer = job_ID.JI_shooter;
    public job_ID[] PriorityAttackCareer = new job_ID[2] { job_ID.JI_fighter, job_ID.JI_wizard };
    public AICareerShooter() {
    }
    public override job_ID[] GetAttackCareer() {
        return PriorityAttackCareer;
    }

    public override job_ID GetMyCareer() {
        return MyCareer;
    }
}

public class AICareerWizard : AICareerBase {
    public job_ID MyCareer = job_ID.JI_wizard;
    public job_ID[] PriorityAttackCareer = new job_ID[2] { job_ID.JI_fighter, job_ID.JI_huwei };
    public AICareerWizard() {
    }
    public override job_ID[] GetAttackCareer() {
        return PriorityAttackCareer;
    }

    public override job_ID GetMyCareer() {
        return MyCareer;
    }
}

public class AICareerCike:AICareerBase {
    public job_ID MyCareer = job_ID.JI_cike;
    public job_ID[] PriorityAttackCareer = new job_ID[3] { job_ID.JI_wizard, job_ID.JI_fuzhu, job_ID.JI_shooter };
    public int fleegailv = 10;

    public AICareerCike() {
    }
    public override job_ID[] GetAttackCareer() {
        return PriorityAttackCareer;
    }

    public override job_ID GetMyCareer() {
        return MyCareer;
    }
}

public class AICareerHuwei:AICareerBase {
    public job_ID MyCareer = job_ID.JI_huwei;
    public AICareerHuwei() {
    }
    public override job_ID[] GetAttackCareer() {
        return PriorityAttackCareer;
    }

    public override job_ID GetMyCareer() {
        return MyCareer;
    }
}

public class AICareerFuzhu:AICareerBase {
    public job_ID MyCareer = job_ID.JI_fuzhu;
    public int fleegailv = 20;
    List<lgRoleAIMag> tar = new List<lgRoleAIMag>();
    public AICareerFuzhu() {
    }
    public override job_ID[] GetAttackCareer() {
        return PriorityAttackCareer;
    }

    public override job_ID GetMyCareer() {
        return MyCareer;
    }

    public override bool FleeThinkOnce() {
        bool rn = false;
        // Random.Range with ints excludes 100, so it returns 0 to 99; with fleegailv 20 the test
        // passes for 21 of those values, about 21%.
        int generateNum = UnityEngine.Random.Range(0,100);
        if (generateNum <= fleegailv) {
            // The role flees only if at least one role is found in AttackMe mode; tar is reused
            // across calls as ChooseRole's output list.
            lgAIFunS.inst.ChooseRole(My_AiMag, AIChooseRoleMode_.AttackMe, ref tar);
            if (tar != null && tar.Count > 0) {
                rn = true;
            }
        }
        return rn;
    }
}
