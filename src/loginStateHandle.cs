/*
 * Static enter, update and leave callbacks for a load state and a login state, each taking a
 * stateBase; every body is empty, so hooking them into a state has no effect.
 */
using UnityEngine;

public class loginStateHandle{

	public loginStateHandle(){}
	
	public static void load_state_enter(stateBase s)
	{
	}
	
	public static void load_state_update(stateBase s)
	{
	
	}
	
	public static void load_state_leave(stateBase s)
	{
	}
	
	
	public static void login_state_enter(stateBase s)
	{
	}
	
	public static void login_state_update(stateBase s)
	{
	
	}
	
	public static void login_state_leave(stateBase s)
	{
	}
}
