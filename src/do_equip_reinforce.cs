/*
 * A component without methods; it only exposes a public theMeInfo field.
 */
using UnityEngine;

public class do_equip_reinforce : MonoBehaviour 
{
	public theMeInfo thisinfo;
}
