/*
 * On click, passes nClickId to HeroDecomposeMsgLogic.CallFunc when that reference is assigned.
 */
using UnityEngine;

public class btHeroDecomposeEvent : MonoBehaviour
{
    public int nClickId;
    public HeroDecomposeMsg HeroDecomposeMsgLogic;

    void OnClick()
    {
        if (HeroDecomposeMsgLogic)
        {
            HeroDecomposeMsgLogic.CallFunc(nClickId);
        }
    }
}
