/*
 * Enters the selected server. No selection does nothing, and status "4" shows a maintenance
 * notice. Offline mode switches to mainScene; otherwise the enter request is sent.
 */
using UnityEngine;

public class btEnterGameEvent : MonoBehaviour {
	
	void OnClick()
	{
        serverInfo _inf = serverListMgr.Ins.getCurServer();

        if (_inf == null)
            return;

        if (_inf.status == "4")
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("服务器维护中", 0);
            return;
        }
		if(clientConfig.isNet == false)
		{
			dotaClient.Ins.mainState.changeState("mainScene");
			return ;
		}


		Debug.Log("正在登陆服务器: " + configVerifyMgr.LOGIN_IP);
		gameModule.ask_me_enter_gameServer();
	}
}
