/*
 * Forwards an NGUI click, with its id, to MapList.CallFunc when a target is set.
 */
using UnityEngine;

public class btExplorerListEvent : MonoBehaviour 
{
    public int nClickId;

    public MapList   MapListLogic;
	
	void OnClick()
    {
        if (MapListLogic)
        MapListLogic.CallFunc(nClickId);       
	}
}
