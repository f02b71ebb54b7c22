using UnityEngine;

public class UIRelifeObj : MonoBehaviour
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnClick()
	{
		// Clearing both login fields on click leaves the login form empty for the next entry.
		UICollector.Ins.login_email.text = string.Empty;
		UICollector.Ins.login_password.text = string.Empty;
	}
	public void re_active_ui()
	{
        // Turns the collider back on so the object can receive NGUI clicks again.
        gameObject.collider.enabled = true;
	}
}
