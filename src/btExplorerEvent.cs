/*
 * Forwards an NGUI click, with its id, to MapExplorer.CallFunc when a target is set.
 */
using UnityEngine;

public class btExplorerEvent : MonoBehaviour 
{
    public int nClickId;

    public MapExplorer MapExplorerLogic;
	
	void OnClick()
    {
        if (MapExplorerLogic)
        MapExplorerLogic.CallFunc(nClickId);
	}
}
