/*
 * Two click relays that pass their stored nClickId to HeroInfo, one for general actions and one
 * for skills, but only when HeroInfoLogic is assigned.
 */
using UnityEngine;

public class btHeroInfo : MonoBehaviour 
{
    public int nClickId;
    public HeroInfo HeroInfoLogic;
    void OnClick()
    {
        if (HeroInfoLogic)
        {
            HeroInfoLogic.CallFunc(nClickId);
        }
    }
}

public class btHeroSkillEvent : MonoBehaviour
{
    public int nClickId;
    public HeroInfo HeroInfoLogic;
    void OnClick()
    {
        if (HeroInfoLogic)
        {
            HeroInfoLogic.CallSkillFunc(nClickId);
        }
    }
}
