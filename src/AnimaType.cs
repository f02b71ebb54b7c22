/*
 * Three animation phases, stay, begin and over, with stay as default.
 */
using UnityEngine;

public enum AnimaType
{
	stay = 0,
	begin = 1,
	over = 2,
}
