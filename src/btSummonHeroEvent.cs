/*
 * Relays a click with its stored id to SummonHero.CallFunc, passing null as the second argument.
 */
using UnityEngine;

public class btSummonHeroEvent : MonoBehaviour
{
    public SummonHero.SummonClickID nClickId;
    public SummonHero SummonHeroLogic;
    void OnClick()
    {
        if (SummonHeroLogic)
        {
            SummonHeroLogic.CallFunc(nClickId, null);
        }
    }
}
