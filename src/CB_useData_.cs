using UnityEngine;

/// <summary>
/// Callback target handed to the emblem screen: the object and method name to call back.
/// </summary>
public class CB_useData_
{
	public GameObject CB_obj;
	public string CB_fun;
}
