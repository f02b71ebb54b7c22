/*
 * Reads the login fields and rejects a badly formed email with a notice and a sound. Otherwise it
 * stores the email and password on AccInfo and calls ask_email_signin, which takes no arguments.
 */
using UnityEngine;

public class btLoginEvent : MonoBehaviour {

	void OnClick()
	{
		Debug.Log("btLoginEvent");

		string _email = UICollector.Ins.login_email.text;
		string _password = UICollector.Ins.login_password.text;

        if (loginModule.regexEmail.IsMatch(_email))
        {
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF16", 0);
            Debug.Log("login email error");
            SoundMag.Ins.Play("AUI19", false, PlayType.PT_Effect);
            return;
        }
        dotaClient.Ins.AccInfo.email = _email;
        dotaClient.Ins.AccInfo.password = _password;
        loginModule.ask_email_signin();
	}
   
}
