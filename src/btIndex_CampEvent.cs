/*
 * Forwards clicks to CampLogic.CallFunc with its assigned id.
 */
using UnityEngine;

public class btIndex_CampEvent : MonoBehaviour
{
	public int nClickId;
	public UICampMag CampLogic;

	void OnClick()
	{
		if( CampLogic ) {
			CampLogic.CallFunc( nClickId );
		}
	}
}
