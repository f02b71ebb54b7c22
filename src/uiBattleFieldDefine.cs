/*
 * Empty component; Start and Update do nothing.
 */
using UnityEngine;

public class uiBattleFieldDefine : MonoBehaviour {
	
	
	void Start()
	{
	}
	
	void Update()
	{
	}
}
