/*
 * Main-scene state. On enter it opens the index UI, asks the server for init data from modules not
 * yet initialised, and starts looping background music. On the first update after each entry it
 * recalculates the player's fight value, because is_init is reset on every enter.
 */
using UnityEngine;

public class mainSceneState : stateBase
{
    public mainSceneState(string name)
	{
		stateName = name;
	}

    bool is_init = false;

	public override void onEnter()
	{
		base.onEnter();
		is_init = false;
		UIMgr.Ins.onIndex ();
		
		ask_player_ex_info();
		
		SoundMag.Ins.Play("BG2", true, PlayType.PT_BG);
	}

	public override void onUpdate()
	{
		if(!is_init)
		{
			is_init = true;
			dotaClient.Ins.theMe.calcFightValue();
		}
		base.onUpdate();
	}

	public override void onLeave()
	{
		base.onLeave();
	}
	
	/// <summary>
	/// Each request pack gets a fresh id from packMgr, a module name M, an action A and a reply
	/// handler, and is then queued. Shop, friend and package requests are sent only while their
	/// module reports not initialised.
	/// </summary>
	public void ask_player_ex_info()
	{
		if(!babyCallSys.Ins.is_init)
		{
			if (Application.platform == RuntimePlatform.Android)   
			{
				int server_id = 0;
				serverInfo sinfo = serverListMgr.Ins.getCurServer();
				if(sinfo != null)
					server_id = sinfo.id;
			}
			if (platformSys.Ins.get_channel_sur() == channel_sur.cs_ralvilor)   
			{
			}
			
			packItem pack = new packItem ();
			pack.id = packMgr.Ins.applyPackID ();
			pack.M = "shop";
			pack.A = "init";
			pack.setCallBack (new packItemCallback (babyCallSys.handle_babacall_init));
			packMgr.Ins.addPack (pack);
			
		}
		
		if(!friendMgr.Ins.is_init)
		{
			packItem pack = new packItem ();
			pack.id = packMgr.Ins.applyPackID ();
			pack.M = "friend";
			pack.A = "init";
			pack.setCallBack (new packItemCallback (friendMgr.handle_friendList));
			packMgr.Ins.addPack (pack);
		}
		
		if(!itemPackMgr.Ins.is_init)
		{
			packItem pack = new packItem ();
			pack.id = packMgr.Ins.applyPackID ();
			pack.M = "package";
			pack.A = "init";
			pack.setCallBack (new packItemCallback (itemPackMgr.handle_package_init));
			packMgr.Ins.addPack (pack);
		}
		
		// The first-enter mail request runs on both branches. Sync info is also requested only
		// when mail is already initialised.
		if(mailMgr.Ins.is_init)
		{
			netSyncMgr.Ins.ask_send_sync_info ();
			mailMgr.Ins.ask_first_enter();
		}
		else
		{
			
			mailMgr.Ins.ask_first_enter();
		}
		
	}
}
