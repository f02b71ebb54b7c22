/*
 * Turns horizontal drags into role rotation: each drag finds the first object named "lbi" under
 * curObj and sends it the negated x delta.
 */
using UnityEngine;


public class lgCheckRoleRote : MonoBehaviour {

    public GameObject curObj = null;

    void OnDrag(Vector2 delta)
    {
        if (curObj)
        {
            Transform[] ts = curObj.GetComponentsInChildren<Transform>();
            for (int i = 0; i < ts.Length; i++)
            {
                if (ts[i].gameObject.name == "lbi")
                {
                    ts[i].gameObject.SendMessage("explorerModeRotRole", -delta.x);
                    break;

                }
            }
        }
    }
}
