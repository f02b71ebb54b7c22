/*
 * Rotates the current preview model while dragging by sending the negated horizontal drag delta to
 * its lbi child.
 */
using UnityEngine;

public class selRoleEvent : MonoBehaviour
{


    void OnDrag(Vector2 delta)
    {

        if (selRolePack.Ins && selRolePack.Ins.obj_curObj != null)
        {
            selRolePack.Ins.obj_curObj.transform.Find("lbi").SendMessage("explorerModeRotRole", -delta.x);
        }
    }
}
