/*
 * Lets a UI element subscribe to update events. Ini stores a callback and adds this component to
 * the player or hero event list on dotaClient. CB_UpdateUI runs the callback, and Del clears it
 * and removes the component from the same list.
 */
using UnityEngine;

public class lgCheckUpdate : MonoBehaviour {

	public UI_CBUpdate CBFUN;
	public UICheckType_ CheckType;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Ini( UI_CBUpdate thisfun , UICheckType_ thisType )
	{
		CBFUN = thisfun;
		CheckType = thisType;
		switch( CheckType )
		{
		case UICheckType_.Type_Null:
			break;
		case UICheckType_.Player:
			dotaClient.Ins.theMe.list_event_me.Add( this );
			break;
		case UICheckType_.Hero:
			dotaClient.Ins.theMe.list_event_baby.Add( this );
			break;
		}
	}
	
	public void Del( )
	{
		CBFUN = null;
		// Removal picks the list from the stored CheckType, so it must still hold the value Ini
		// received.
		switch( CheckType )
		{
		case UICheckType_.Type_Null:
			break;
		case UICheckType_.Player:
			dotaClient.Ins.theMe.list_event_me.Remove( this );
			break;
		case UICheckType_.Hero:
			dotaClient.Ins.theMe.list_event_baby.Remove( this );
			break;
		}
	}
	
	public void DestroyCB( )
	{
		// Destroys only this component, not its GameObject; Del should run first so neither event
		// list still holds it.
		UnityEngine.GameObject.Destroy( this );
	}
	
	public void CB_UpdateUI( )
	{
		if( CBFUN != null )
		{
			CBFUN( );
		}
	}
}
