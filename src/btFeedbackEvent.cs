/*
 * Relays an NGUI click to UIFeedbackMag.CallFunc with this button's id.
 */
using UnityEngine;

public class btFeedbackEvent : MonoBehaviour {
	
	public int nClickId;
	public UIFeedbackMag FeedbackLogic;
	void OnClick()
	{
		if(FeedbackLogic)
		{
			FeedbackLogic.CallFunc(nClickId);
		}
	}
	
}
