/*
 * Switches the client's front-end screens. Each onX method hides the panels through onSetupUI and
 * then shows one panel, so only that screen stays visible. The login path fills fields from
 * dotaClient account data and sets the bind and account buttons and the server label text on
 * UICollector. The component registers itself as the static Ins in Awake only when none is set,
 * and clears it when destroyed.
 */
using UnityEngine;

public class UIMgr : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to wake; any later instance leaves it unchanged.
	/// </summary>
	private static UIMgr _ins = null;
	public static UIMgr Ins
	{
		get{
			return _ins;
		}
	}

	public void OnDestroy(){
		// Clears the static reference so Ins returns null once this component is gone, letting a
		// later instance register in Awake.
		_ins = null;
	}

	public void ChangeToFightState()
	{
		// Destroys only this component, not its GameObject or the panels; OnDestroy then clears
		// Ins.
		Destroy(this,0f);
	}
	// Use this for initialization
	void Awake () {
		if(_ins == null)
			_ins = this;
		else
		{
			System.Exception ex = new System.Exception("ui is init......");
		} 
	}

	void Start () {
	
	}

	void Update () {
	
	}

    public int cur_mainScene_index;
    public GameObject UI_Panle_Loading;
    public GameObject UI_Panle_Login;
    public GameObject UI_Panle_SelAvatar;
    public GameObject UI_Panle_Index;
    public GameObject UI_Panle_SvrNotice;
    public GameObject UI_Panle_Platform_Login;
    public UIIndexPanelLogic _PanleIndex;
    //====================排行榜=========
    public GameObject rankList;
    private void openRankList()
    {
        rankList.SetActive(true);
        rankList.GetComponent<RankList>().Initialize();
    }
   //====================排行榜=========

	public void onInitSys() {
		if(UI_Panle_Loading == null || UI_Panle_Login == null || UI_Panle_SelAvatar == null || UI_Panle_Index)
		{
			System.Exception ex= new System.Exception("ui system error");
		}
		onSetupUI();
        show_login_face();
	}

	/// <summary>
	/// Hides every screen panel except UI_Panle_Loading, which none of these methods switch.
	/// </summary>
	public void  onSetupUI() {
		UI_Panle_Login.SetActive(false);
		UI_Panle_SelAvatar.SetActive(false);
		UI_Panle_Index.SetActive(false);
		UI_Panle_SvrNotice.SetActive(false);
		UI_Panle_Platform_Login.SetActive(false);
	}

	/// <summary>
	/// With true this matches the overload without arguments; with false the login panel keeps its
	/// current state while the rest are hidden.
	/// </summary>
	public void  onSetupUI(bool setLoginactive) {
		if ( setLoginactive ) {
			UI_Panle_Login.SetActive(false);
		}
		UI_Panle_SelAvatar.SetActive(false);
		UI_Panle_Index.SetActive(false);
		UI_Panle_SvrNotice.SetActive(false);
		UI_Panle_Platform_Login.SetActive(false);
	}

    public void show_login_face() 
    {
        UI_Panle_Login.SetActive(false);
        UI_Panle_Platform_Login.SetActive(false);

        UI_Panle_Login.SetActive(true);
    }

	public void onLoading() {

	}

	public void  loginBindLogic() {	
		// Email accounts hide the bind button and show the account button. Unknown accounts hide
		// the bind button and leave the account button as it was. Any other type shows the bind
		// button and hides the account button.
		if ((dotaClient.Ins.AccInfo.userAccType == userInfo.accType.ct_email) || (dotaClient.Ins.AccInfo.userAccType == userInfo.accType.ct_unknow))
		{
			UICollector.Ins.BT_BindAcc.SetActive(false);
			if(dotaClient.Ins.AccInfo.userAccType == userInfo.accType.ct_email)
                UICollector.Ins.BT_Account.SetActive(true);
		}
		else
		{
			UICollector.Ins.BT_BindAcc.SetActive(true);
			UICollector.Ins.BT_Account.SetActive (false);
		}
	}

	public void  onLogin() {
		// If the login panel is already open it stays untouched while the others close; otherwise
		// every panel closes and login is reopened below.
		if (UI_Panle_Login.activeSelf ) {
			onSetupUI (false);
		} else {
			onSetupUI();
		}
		UI_Panle_Login.SetActive(true);


		// Runs after the panel is active, so the text and buttons reflect the current account each
		// time login is shown.
		initUIText ();
		loginBindLogic ();
	}

    //读取平台登陆信息+选择服务器
    public void onPlatformLogin()
    {
        Debug.Log("fs@onPlatformLogin_0");
        onSetupUI();
        Debug.Log("fs@onPlatformLogin_1");
        UI_Panle_Platform_Login.SetActive(true);
        Debug.Log("fs@onPlatformLogin_2");
        yj_sdk.Instance.Login();        //调用平台登陆
        Debug.Log("fs@onPlatformLogin_3");
    }

    //选择服务器按钮的显示内容
    public void refresh_server_name()
    {
     // Develop builds write to lab_server_name. Otherwise ut_bx users use lab_server_name and
     // every other user type uses platform_lab_server_name. With no current server the label shows
     // the select-server prompt.
     if (platformSys.Ins.is_develop)
        {
            if (UICollector.Ins.lab_server_name != null)
            {
                serverInfo si = serverListMgr.Ins.getCurServer();
                if (si == null)
                    UICollector.Ins.lab_server_name.text = "选择服务器";
                else
                    UICollector.Ins.lab_server_name.text = si.name;
            }
        }
        else
        {
            if (UICollector.Ins == null)
                return;
            if (platformSys.Ins.cur_users != users_type.ut_bx)
            {
                if (UICollector.Ins.platform_lab_server_name != null)
                {
                    serverInfo si = serverListMgr.Ins.getCurServer();
                    if (si == null)
                    {
                        UICollector.Ins.platform_lab_server_name.text = "选择服务器";
                    }
                    else
                    {
                        UICollector.Ins.platform_lab_server_name.text = si.name;
                    }
                }
            }
            else
            {
                if (UICollector.Ins.lab_server_name != null)
                {
                    serverInfo si = serverListMgr.Ins.getCurServer();
                    if (si == null)
                        UICollector.Ins.lab_server_name.text = "选择服务器";
                    else
                        UICollector.Ins.lab_server_name.text = si.name;
                }

            }
        }
    }

	public void initUIText(){
        refresh_server_name();

		// Unknown accounts leave the login fields as they are.
		if (dotaClient.Ins.AccInfo.userAccType == userInfo.accType.ct_unknow)
		{
		}
		else if (dotaClient.Ins.AccInfo.userAccType == userInfo.accType.ct_email)
		{
			UICollector.Ins.login_email.text = dotaClient.Ins.AccInfo.email;
			UICollector.Ins.login_password.text = dotaClient.Ins.AccInfo.password;
            UICollector.Ins.login_password.password = true;

            UICollector.Ins.login_main_email.text = dotaClient.Ins.AccInfo.email;

            UICollector.Ins.modify_email.text = dotaClient.Ins.AccInfo.email;
        }
        else
        {

			// Known accounts that are not email show the guest prefix followed by strAccount.
			UICollector.Ins.login_main_email.text = "游客" + dotaClient.Ins.AccInfo.strAccount;
		} 
	}

	public void onSelAvatar() {
		onSetupUI();
		UI_Panle_SelAvatar.SetActive(true);
	}





	public void onIndex() {
		onSetupUI();
		UI_Panle_Index.SetActive(true);
		_PanleIndex.IniOpenFun (cur_mainScene_index);
	}

    public void EnterTraining()
    {
        // The lgTrainingMag beside the battle leader runs training first; without one the state goes
        // straight to "mainScene".
        lgTrainingMag training = xdBattleSceneLeader.inst.GetComponent<lgTrainingMag>();
        if (training != null)
        {
            training.IniTraining();
        }
        else
        {
            dotaClient.Ins.mainState.changeState("mainScene");
        }
    }

	public void onSvrNotice() {

		onSetupUI();
		UI_Panle_SvrNotice.SetActive (true);
	}


	
}
