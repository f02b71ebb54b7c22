/*
 * panel_move_hidden deactivates obj when it is set; Start and Update are empty.
 */
using UnityEngine;

public class tweenFinishedEvent : MonoBehaviour {
    
	public GameObject obj;
	
    void Start()
    {
	
	}

    void Update()
    {
	
	}
	
	void panel_move_hidden()
	{
		if(obj!= null)
		{
			obj.SetActive(false);
		}
	}
}
