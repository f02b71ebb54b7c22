/*
 * Collects the login, account-change and sign-up widgets of the account screens into one object
 * that other code reaches through Ins. Start sets background 0. SetShowLogin_Window toggles both
 * login windows and skips any that is unassigned. Set_LV writes the same text to both level
 * labels.
 */
using UnityEngine;

// 登录/账号
public class UICollector : MonoBehaviour
{
	[SerializeField]
	public UILabel login_email;
	[SerializeField]
	public UILabel login_password;

	[SerializeField]
	public UIInput modify_email;
	[SerializeField]
	public UIInput modify_old_password;
	[SerializeField]
	public UIInput modify_new_password;
	[SerializeField]
	public UIInput modify_confirmNewPassword;

	[SerializeField]
	public UILabel login_main_email;
	[SerializeField]
	public UIInput signin_email;
	[SerializeField]
	public UIInput signin_password;
	[SerializeField]
	public UIInput signin_confirmPassword;

    [SerializeField]
    public GameObject BT_BindAcc;
    [SerializeField]
    public GameObject BT_Account;

    [SerializeField]
	public UILabel lab_server_name;
	[SerializeField]
	public UILabel platform_lab_server_name;

	[SerializeField]
	public GameObject obj_Panel_Login_Window;
	[SerializeField]
	public GameObject Playformobj_Panel_Login_Window;

    [SerializeField]
    public UILabel Obj_Login_LV;
    [SerializeField]
    public UILabel Playformobj_LV;

	static UICollector _ins = null;
	/// <summary>
	/// Ins is assigned in Awake, so it is available to other scripts' Start methods.
	/// </summary>
	public static UICollector Ins { get { return _ins; } }

	void Awake()
	{
		_ins = this;
	}

	// Use this for initialization
	void Start()
	{
        ChangeBackground.Ins.SetBackground(0);
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void SetShowLogin_Window( bool isshow )
	{
		if( null != obj_Panel_Login_Window )
			obj_Panel_Login_Window.SetActive( isshow );
		if( null != Playformobj_Panel_Login_Window )
			Playformobj_Panel_Login_Window.SetActive( isshow );
	}

    /// <summary>
    /// Unlike SetShowLogin_Window, this has no null checks, so both labels must be assigned.
    /// </summary>
    public void Set_LV(string _LV)
    {
        Obj_Login_LV.text = _LV;
        Playformobj_LV.text = _LV;
    }
 
}
