/*
 * Base type for label sets that the language manager refreshes; InitLanguage does nothing unless
 * overridden.
 */
using UnityEngine;

public class Multiplex_Control : MonoBehaviour {
	
	public virtual void InitLanguage()
	{
	}

   
}
