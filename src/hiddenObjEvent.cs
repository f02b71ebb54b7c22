/*
 * On click, deactivates Obj if one is assigned.
 */
using UnityEngine;

public class hiddenObjEvent : MonoBehaviour {
    
	public GameObject Obj;
	
	void OnClick()
	{
		if(Obj != null)
			Obj.SetActive(false);
	}
}
