/*
 * Destroys the WebViewObject if one is present, then returns to the login state.
 */
using UnityEngine;

public class btSvrNoticeEvent : MonoBehaviour 
{

	void OnClick()
	{
		GameObject obj = GameObject.Find("WebViewObject");
		if (obj != null)
		{
			Destroy(obj);
		}
		dotaClient.Ins.mainState.changeState("login");

 	}
}
