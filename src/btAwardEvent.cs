/*
 * Forwards a button click to UIAwardMag.CallFunc with this row's click id.
 */
using UnityEngine;

public class btAwardEvent : MonoBehaviour {

    public UIAwardMag AwardLogic;
    public int nClickId;

    void OnClick()
    {
        if (AwardLogic)
        {
            AwardLogic.CallFunc(nClickId);
        }
    }
}
