/*
 * Level button click handler: it passes activeIdx to mainMag.setDengjiBtnActive and does nothing
 * while mainMag is unset.
 */
using UnityEngine;

public class uiBattleFieldDengjiEvt : MonoBehaviour {
	
	public int activeIdx = 0;
	public uiBattleFieldMag mainMag = null;
	
	void Awake()
	{
	}
	
	void OnClick()
	{
		if( mainMag != null )
		{
			mainMag.setDengjiBtnActive( activeIdx );
		}
	}

	void Start () 
	{
	}

	void Update () 
	{
	}
}
