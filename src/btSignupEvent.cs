/*
 * Validates the sign-up fields: email format, non-empty passwords, then matching passwords. Each
 * failure plays a sound and shows a notice. On success it posts a form to the signup URL, passes
 * handle_user_signup as the response handler, and shows the loading screen.
 */
using UnityEngine;

public class btSignupEvent : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick()
	{
		Debug.Log("btSignupEvent");

		string _email = UICollector.Ins.signin_email.text;
		string _password = UICollector.Ins.signin_password.text ;
		string _confirmpassword = UICollector.Ins.signin_confirmPassword.text;

		if (loginModule.regexEmail.IsMatch(_email))
		{
		}
		else
		{
            SoundMag.Ins.Play("AUI10", false, PlayType.PT_Effect);
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF8", 0);
			Debug.Log("email is error" );
			return ;
		}

		if (_password == string.Empty || _confirmpassword == string.Empty)
		{
            SoundMag.Ins.Play("AUI10", false, PlayType.PT_Effect);
			NoticeMsg.Ins.CallNoticeMsg1Prefab("AF19", 0);
			Debug.Log("not null" );
			return ;
		}

		if (_password != _confirmpassword)
		{
            SoundMag.Ins.Play("AUI10", false, PlayType.PT_Effect);
			NoticeMsg.Ins.CallNoticeMsg1Prefab("AF10", 0);
			Debug.Log("two password is not ok");
			return ;
		}

		Debug.Log("check ok");

		// Keeps the entered email and password on AccInfo before the request is sent.
		dotaClient.Ins.AccInfo.uiCopy_email = _email;
		dotaClient.Ins.AccInfo.uiCopy_password = _password;

		// The two password entries are equal at this point, so both password-bearing form fields
		// carry the same value.
		WWWForm _form = new WWWForm();
		_form.AddField("email",_email);
		_form.AddField("account",_password);
		_form.AddField("password",_confirmpassword);
		string url = loginModule.Useurl + "signup/";
		WebRequestManager.GetInstance().SendRequest(url, _form, handleNetMsg_Login.handle_user_signup);

        Loading.Ins.StartLoading();
	}
}
