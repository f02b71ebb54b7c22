/*
 * Holds a fight mode and fight distance, which default to 1 and 2.
 */
using UnityEngine;



using xdRolePropSpc;


public class xdTransFightMode
{
	public float fightMode = 1f; //默认值
	public float fightDist = 2f; //默认值
}
