/*
 * Server notice state. On enter it reads the notice URL saved in PlayerPrefs. If none is stored,
 * GetString returns empty and the static default is used. It stores the URL on the client and
 * opens the notice UI.
 */
using UnityEngine;

public class servserNotceState : stateBase {
	
	public servserNotceState(string name)
	{
		stateName = name;
	}
	
	private static string default_svrNotice_url = "http://192.168.20.114/dotatest/login/index.php/notice/";
	
	public override void onEnter ()
	{
		base.onEnter();
		
		string url = PlayerPrefs.GetString("svrNotice_url");
		if(url == string.Empty)
		{
			url = default_svrNotice_url;
		}
		
		dotaClient.Ins.SvrNoticeUrl = url;
		
		UIMgr.Ins.onSvrNotice ();
	}
	
	public override void onUpdate()
	{
		base.onUpdate ();
	}
	
	public override void onLeave()
	{
		base.onLeave ();
	}
}
