/*
 * Requests a password reset for the entered email if it matches the email pattern; otherwise it
 * only logs.
 */
using UnityEngine;

public class btResetPW : MonoBehaviour 
{
	public GameObject obj_email ;

	void OnClick()
	{
		string email = obj_email.GetComponent<UILabel>().text;
		if (loginModule.regexEmail.IsMatch(email))
		{
		}
		else
		{
			Debug.Log( "btResetPW email is error");
			return ;
		}
		loginModule.ask_reset_password(email);


	}
}
