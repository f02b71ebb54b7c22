/*
 * Relays an NGUI click to HeroCardInfo.CallFunc with this button's id.
 */
using UnityEngine;

public class btHeroCardEvent : MonoBehaviour {
	public int nClickId;
	public HeroCardInfo HeroCardInfoLogic;
	void OnClick()
	{
		if(HeroCardInfoLogic)
		{
			HeroCardInfoLogic.CallFunc(nClickId);
		}
	}
}
