/*
 * Validates the change-password form and sends the old and new passwords. It stores the new
 * password and the shown email on AccInfo and shows the loading screen.
 */
using UnityEngine;

public class btModifyPasswordEvent : MonoBehaviour 
{
	public GameObject obj_email ;
	public GameObject obj_oldPw;
	public GameObject obj_password ;
	public GameObject obj_rePassword ;

	void OnClick()
	{
		
		string email = obj_email.GetComponent<UILabel>().text;
		string oldpw = obj_oldPw.GetComponent<UILabel>().text ;
		string password = obj_password.GetComponent<UILabel>().text;
		string repassword = obj_rePassword.GetComponent<UILabel>().text;
		// The email field is not checked; only the old password and the two new entries must be
		// non-empty.
		if (oldpw == string.Empty ||password == string.Empty || repassword == string.Empty)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab("AF20", 0);
			Debug.LogError("格式填写错误");
            SoundMag.Ins.Play("AUI13", false, PlayType.PT_Effect);
			return ;
		}
		
		
		

		if(password != repassword)
		{
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF14", 0);
			Debug.Log("Two passwords don't match");
            SoundMag.Ins.Play("AUI13", false, PlayType.PT_Effect);
			return ;
		}

		// Both entries are equal at this point, so repassword holds the new password.
		dotaClient.Ins.AccInfo.uiCopy_password = repassword; 
		dotaClient.Ins.AccInfo.uiCopy_email = email;
		loginModule.ask_modify_password(oldpw, repassword);
        Loading.Ins.StartLoading();
        SoundMag.Ins.Play("AUI12", false, PlayType.PT_Effect);
        
	}
}
