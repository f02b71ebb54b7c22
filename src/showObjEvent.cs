/*
 * On click, activates Obj if one is assigned and logs its name.
 */
using UnityEngine;

public class showObjEvent : MonoBehaviour {
    
	public GameObject Obj;
	
	void OnClick()
	{
		if(Obj != null)
		{
			Obj.SetActive(true);
			Debug.Log(Obj.name);
		}
	}
}
