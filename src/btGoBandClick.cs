/*
 * On click, fills the guest ID label with a fixed prefix followed by the stored account.
 */
using UnityEngine;

public class btGoBandClick : MonoBehaviour 
{
	public GameObject obj_guest_id ;

	void OnClick()
	{
		UILabel guest_id_label = obj_guest_id.GetComponent<UILabel>();
		guest_id_label.text = "游客" +dotaClient.Ins.AccInfo.strAccount;
	}
}
