/*
 * Deactivates obj1 when its onClick method is invoked.
 */
using UnityEngine;

public class btModifyEvent : MonoBehaviour {

	public GameObject obj1;

	void onClick()
	{
		obj1.SetActive(false);
	}
}
