/*
 * Holds the login identity for one session and keeps it in PlayerPrefs between sessions. setup
 * reads the stored values and picks the account type; the initNetAcc overloads take token and
 * account id from login or guest replies; backupAccount and backupBand write the values back and
 * call PlayerPrefs.Save.
 */
using UnityEngine;

public class userInfo {

	public string strAccount;
	public string token;

    public string player_id;

	public enum accType
	{
		ct_first,
		ct_guest,
        ct_email,
		ct_unknow,
	};
	public accType userAccType;

	public string email;
	public string password;
	public string guestID;

	/// <summary>
	/// Values typed in the UI; copyAcc moves them into email and password.
	/// </summary>
	public string uiCopy_email;
	public string uiCopy_password;

    public userInfo()
	{
		
	}

	public void setup()
	{
		string tmp_mailaddrbk = PlayerPrefs.GetString("email_1");
		string tmp_passwordbk = PlayerPrefs.GetString("password_1");
		string tmp_strAccount = PlayerPrefs.GetString("strAccount");
		password = tmp_passwordbk;
		strAccount = tmp_strAccount;
		token = PlayerPrefs.GetString("token");

		// Nothing stored means first launch; a stored email means email login even when an account
		// id also exists; an account id alone means guest. PlayerPrefs.GetString returns an empty
		// string for a missing key, which these checks rely on.
		if ((tmp_strAccount == string.Empty) && (tmp_mailaddrbk == string.Empty))
		{
			userAccType = accType.ct_first;
		}
		else if (tmp_mailaddrbk != string.Empty)
		{
			userAccType = accType.ct_email;
			email = tmp_mailaddrbk;
		}
		else
		{
			userAccType = accType.ct_guest;
		}
	}

	//=========register/email login========
	public void copyAcc()
	{
		email = uiCopy_email;
		password = uiCopy_password;
	}

	public void backupAccount()
	{
		//save to playerprefs for next session
		PlayerPrefs.SetString("email_1", email);
		PlayerPrefs.SetString("password_1", password);
		PlayerPrefs.SetString("guestNo", guestID);
		PlayerPrefs.SetString("token", token);
		PlayerPrefs.SetString("strAccount", strAccount);
        PlayerPrefs.Save();
	    if (dotaClient.Ins.isTestMod)
	    {
	        Debug.LogError("======PlayerPrefs.Save()=====email:  " + email);
	    }
    }

	/// <summary>
	/// The login reply only updates memory; nothing is written until backupAccount runs.
	/// </summary>
	public void initNetAcc(json_login msg)
	{
		//init token/strAccount
		token = msg.d.token;
		strAccount = msg.d.id;
    }

	//=========guest login/setting========
	public void initNetAcc(json_guest msg)
	{
		//init token/strAccount
		token = msg.d.token;
		strAccount = msg.d.id;
		// The guest reply also carries a key kept as password, and the guest values are saved at
		// once.
		password = msg.d.key;
        //记录游客账号
        PlayerPrefs.SetString("token", token);
        PlayerPrefs.SetString("strAccount", strAccount);        
        PlayerPrefs.SetString("password_1", password);
	    PlayerPrefs.Save();
        Debug.Log("======PlayerPrefs.Save()=====strAccount:  " + strAccount);
	}

    #region   绑定邮箱绑定至新账号
    /// <summary>
    /// Switches to the email type and takes email and password from the UI fields through copyAcc
    /// before saving, so those fields must be filled first.
    /// </summary>
    public void backupBand(string id,string t)
    {
        userAccType = userInfo.accType.ct_email;
        strAccount = id;
        token = t;
        copyAcc();
        //记录绑定邮箱
        PlayerPrefs.SetString("email_1", email);
        PlayerPrefs.SetString("password_1", password);
        PlayerPrefs.SetString("token", token);
        PlayerPrefs.SetString("strAccount", strAccount);
        PlayerPrefs.Save();
        Debug.LogError("======PlayerPrefs.Save()=====strAccount:  " + strAccount);
    }
    #endregion
}
