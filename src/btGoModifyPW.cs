/*
 * On click, copies the stored account email into the email label.
 */
using UnityEngine;

public class btGoModifyPW : MonoBehaviour 
{
	public GameObject obj_email ;

	void OnClick()
	{
		obj_email.GetComponent<UILabel>().text = dotaClient.Ins.AccInfo.email;
	}
}
