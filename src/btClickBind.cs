/*
 * Validates the guest-to-email binding form. When it passes, it sends the bind request with the
 * guest's account and shows the loading screen.
 */
using UnityEngine;

public class btClickBind : MonoBehaviour 
{
	public GameObject obj_email;
	public GameObject obj_guestID ;
	public GameObject obj_password ;
	public GameObject obj_rePassword ;

	void OnClick()
	{

		
		string email = obj_email.GetComponent<UILabel>().text;
		string password = obj_password.GetComponent<UILabel>().text;
		string repassword = obj_rePassword.GetComponent<UILabel>().text;
		string _xd_acc = dotaClient.Ins.AccInfo.strAccount;

		// Any empty field, including the stored guest account, stops the request with a notice.
		if (email == string.Empty || password == string.Empty || repassword == string.Empty||_xd_acc == string.Empty)
		{
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF18", 0);
			Debug.LogError("修改参数不能为空");
			return ;
		}
		
		// The checks run in order: non-empty fields, email format, then matching passwords; the
		// first failure returns.
		if (loginModule.regexEmail.IsMatch(email))
		{
		}
		else
		{
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF5", 0);
			Debug.LogError("绑定email格式错误");
			return ;
		}

		if (password != repassword)
		{
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF7",0);
			Debug.LogError("两次密码不一致");
			return ;
		}


		Debug.Log("绑定格式检查正确");
		

		// The entered email and password are kept on AccInfo before the request is sent.
		dotaClient.Ins.AccInfo.uiCopy_email = email;
		dotaClient.Ins.AccInfo.uiCopy_password = password;

		
		loginModule.ask_band_guest_email(email, password,_xd_acc);
        Loading.Ins.StartLoading();

		 
}

}
