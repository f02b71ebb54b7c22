/*
 * Cycles among three sibling formation buttons, Formation1 to Formation3. One sits at Formation1's
 * original local position and the others are parked off screen. Clicking a button shows the next
 * one in the cycle (1 to 2 to 3 to 1) and passes the new lineup index to the battle scene. The
 * three objects are shared through static fields so switchZhenXing can switch from outside. Each
 * instance's Awake refreshes those fields and OnDestroy clears them.
 */
using UnityEngine;

public class xd_ui_zhengxingEvt : MonoBehaviour
{

	static public GameObject zhen0;
	static public GameObject zhen1;
	static public GameObject zhen2;
	int curZhenIdx = 0;
	Vector3 orgPos = Vector3.zero;
		
	void Awake()
	{
		zhen0 = transform.parent.FindChild( "Formation1" ).gameObject;
		zhen1 = transform.parent.FindChild( "Formation2" ).gameObject;
		zhen2 = transform.parent.FindChild( "Formation3" ).gameObject;
		// orgPos is Formation1's starting position, and the visible formation is always placed
		// there.
		orgPos= zhen0.transform.localPosition;
		if( this.name == "Formation1" )
		{
			zhen0.transform.localPosition = orgPos;
		}
		if( this.name == "Formation2" )
		{
			zhen1.transform.localPosition = new Vector3(-10000,-10000,-10000);
		}
		if( this.name == "Formation3" )
		{
			zhen2.transform.localPosition = new Vector3(-10000,-10000,-10000);
		}
	}

	void OnDestroy()
	{
		zhen0 = null;
		zhen1 = null;
		zhen2 = null;
	}

	void OnClick()
	{

		if( this.name == "Formation1" )
		{
			switchZhen( 1 );
		}
		if( this.name == "Formation2" )
		{
			switchZhen( 2 );
		}
		if( this.name == "Formation3" )
		{
			switchZhen( 0 );
		}
	}

	void switchZhen( int idx )
	{
		// An index above 2 wraps to 0. A negative value matches no case, so positions stay
		// unchanged while curZhenIdx and the lineup still update.
		if( idx > 2 ) idx = 0;
		switch( idx )
		{
		case 0:
			zhen0.transform.localPosition = orgPos;
			zhen1.transform.localPosition = new Vector3(-10000,-10000,-10000);
			zhen2.transform.localPosition = new Vector3(-10000,-10000,-10000);
			break;
		case 1:
			zhen0.transform.localPosition = new Vector3(-10000,-10000,-10000);
			zhen1.transform.localPosition = orgPos;
			zhen2.transform.localPosition = new Vector3(-10000,-10000,-10000);
			break;
		case 2:
			zhen0.transform.localPosition = new Vector3(-10000,-10000,-10000);
			zhen1.transform.localPosition = new Vector3(-10000,-10000,-10000);
			zhen2.transform.localPosition = orgPos;
			break;
		}

		curZhenIdx = idx;
		lgByUseBattleScene.inst.SetLineup( idx );
	}
	
	/// <summary>
	/// Routes through the component on Formation1, so that object must exist and carry this script.
	/// </summary>
	static public void switchZhenXing( int idx )
	{
		zhen0.GetComponent<xd_ui_zhengxingEvt>().switchZhen( idx );
	}


	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
