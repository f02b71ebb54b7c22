/*
 * Base MonoBehaviour for AI actions: every hook is an empty virtual, and targetlist is the shared
 * buffer that subclasses pass by ref to ChooseRole.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIActionRoot : MonoBehaviour {
    public Vector3 someP;
    public List<lgRoleAIMag> targetlist = new List<lgRoleAIMag>();
    public AIActionRoot() {
    }
    public virtual void Enter() {
    }
    public virtual void Execute() {
    }
    public virtual void Execute(float passTime) {
    }
    public virtual void Exit() {
    }
    public virtual void ThinkOnce() {
    }
    public virtual void DoMessage(AiActionMsg_ thismsg) {
    }
}
