/*
 * Process-wide static switches: a PC test flag and a network flag.
 */
using UnityEngine;

public class clientConfig{
	public static bool is_test_pc;
	public static bool isNet = true;


}
