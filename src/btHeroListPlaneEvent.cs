/*
 * On click, passes nClickId to HeroListLogic.CallFunc when one is assigned.
 */
using UnityEngine;

public class btHeroListPlaneEvent : MonoBehaviour 
{
	public int nClickId;
	public lgHeroListPlanMag	HeroListLogic;
	void OnClick()
	{
		if(HeroListLogic)
		{
			HeroListLogic.CallFunc(nClickId);
		}
	}
}
