/*
 * Receives clicks, but its OnClick handler has an empty body.
 */
using UnityEngine;

public class cliearPlayersetting : MonoBehaviour {

    void OnClick()
	{
	    
	}
}
