/*
 * Pairs one SMDate entry with an active flag and properties.
 */
using UnityEngine;

public class SMBase {
	public bool is_active;
	public SMDate refData;
	public roleProp SMprop = new roleProp();
}
