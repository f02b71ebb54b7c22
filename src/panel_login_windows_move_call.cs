using UnityEngine;

public class panel_login_windows_move_call : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void acc_move_call()
    {
        // The values are read, but nothing is done with them; GetString returns an empty string,
        // not null, when a key is missing.
        string _email = PlayerPrefs.GetString("email_1");
        string _password = PlayerPrefs.GetString("password_1");
        string _guestID = PlayerPrefs.GetString("guestNo");

        if (_email != null)
        {
        }
    }
}
