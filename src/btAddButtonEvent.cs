/*
 * Forwards an NGUI click to accInfoMgr.CallFunc, using the id assigned in accInfoMgr.Start.
 */
using UnityEngine;

public class btAddButtonEvent : MonoBehaviour 
{
	public int nClickId;
	public accInfoMgr accInfoMgrLogic;
	void OnClick()
	{
		if(accInfoMgrLogic)
		{
			accInfoMgrLogic.CallFunc(nClickId);
		}
	}
}
