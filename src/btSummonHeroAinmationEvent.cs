/*
 * Relays a click with its stored nClickId to SummonHeroAnimation, if one is assigned.
 */
using UnityEngine;

public class btSummonHeroAinmationEvent : MonoBehaviour
{
    public int nClickId;
    public SummonHeroAnimation SummonHeroAnimationLogic;
    void OnClick()
    {
        if (SummonHeroAnimationLogic)
        {
            SummonHeroAnimationLogic.CallFunc(nClickId);
        }
    }
}
