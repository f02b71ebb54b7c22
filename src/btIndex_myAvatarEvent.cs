/*
 * On click, opens the assigned function through the index panel when canuse is set; otherwise it
 * shows tipstr as a notice. thisClickId is not read here.
 */
using UnityEngine;

public class btIndex_myAvatarEvent : MonoBehaviour 
{
	public int thisClickId;
	public ButtonFuncList_ thisFunIs;
	public UIIndexPanelLogic thisLogic;
	public bool canuse = true;
	public string tipstr = string.Empty;
	 public void OnClick()
	{
		if(canuse)
		{
			if(thisLogic)
			{
				thisLogic.OpenFunc(thisFunIs);
			}
		}
		else
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(tipstr,0);
		}
	}
}
