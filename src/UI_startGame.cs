/*
 * Receives clicks, but its OnClick body is empty, so clicking does nothing.
 */
using UnityEngine;

public class UI_startGame : MonoBehaviour {

	void OnClick()
	{
	}
}
