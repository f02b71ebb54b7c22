/*
 * On entry this state asks configVerifyMgr to fetch the network config, and on leaving it has
 * dotaClient load all configs. verify_cfg_form_net makes sure the MainGameLogic object carries an
 * lgVerifyDB and starts it with the manager's DB_URL and firstBoardState; it does nothing when
 * that object is absent.
 */
using UnityEngine;

public class verifyConfigState : stateBase {
	
	public verifyConfigState(string name)
	{
		stateName = name;
	}
	
	public override void onEnter ()
	{
		get_cfg_svrlist_form_net();
		base.onEnter();
	}
	
	public override void onUpdate()
	{
		base.onUpdate ();
	}
	
	public void get_cfg_svrlist_form_net()
	{
		configVerifyMgr.Ins.ask_net_config();
	}
	
	
	public void verify_cfg_form_net()
	{
		string DB_URL = configVerifyMgr.Ins.DB_URL;
		string changestate = "firstBoardState";
		GameObject loginObj = GameObject.Find("MainGameLogic");
        if (loginObj != null)
        {
            lgVerifyDB myconfig = loginObj.GetComponent<lgVerifyDB>();
            if (myconfig == null)
            {
                myconfig = loginObj.AddComponent<lgVerifyDB>();
            }

            myconfig.StartVerifyDB(DB_URL, changestate);
        }
		
		
	}
	
	public override void onLeave()
	{
		dotaClient.Ins.client_load_all_cfg();

        base.onLeave();
	}
}
