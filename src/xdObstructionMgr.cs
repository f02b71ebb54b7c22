/*
 * Singleton that registers obstruction objects in order and hides them by exact name or by
 * one-based index. The inst getter lazily finds or adds the component on the MainGameLogic object.
 * destroySelf empties each obstruction's effect list and the registry, then drops the static
 * reference. The next access to inst looks the component up again.
 */
using UnityEngine;
using System.Collections.Generic;


public class xdObstructionMgr : MonoBehaviour
{
	public List<xdObstruction> obstructionList = new List<xdObstruction>(0);

	public static xdObstructionMgr Inst = null;
	public static xdObstructionMgr inst
	{
		get
		{
			// Finds or adds the component on "MainGameLogic", creating that object if it is
			// missing.
			if( !Inst )
			{
				GameObject obj = GameObject.Find("MainGameLogic");
				if( !obj )
				{
					obj = new GameObject("MainGameLogic");
				}
				
				if( obj )
				{
					Inst = obj.GetComponent<xdObstructionMgr>();
				}
				if( !Inst )
				{
					Inst = obj.gameObject.AddComponent<xdObstructionMgr>();
				}
			}
			return Inst;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void destroySelf()
	{
		for( int i = 0; i < obstructionList.Count; ++ i )
		{
			xdObstruction obstruction = obstructionList[i];
		
			obstruction.fxList.Clear();
		}
		obstructionList.Clear();
		
		if( Inst )
		{
			Inst = null;
		}
	}
	
	public void addObstruction( xdMapZoneSpc.zoneObjectTyp zoneBlockObj )
	{
		GameObject blockGameObj = zoneBlockObj.obj;
		int count = obstructionList.Count;
		// Only an object whose name contains the next index suffix is accepted; e.g. with two
		// already registered, the name must contain _2. Objects arriving out of order are not
		// registered.
		string orgStr = "_"+obstructionList.Count; //_0   _1   _2 .......
		
		if( blockGameObj.name.Contains( orgStr ) )
		{
			xdObstruction obs = new xdObstruction();
			obs.init( zoneBlockObj );
			obstructionList.Add( obs );
		}
	}
	
	public void setObstructionHidden( string ostName )
	{
		// Stops at the first obstruction whose object name matches exactly.
		for( int i = 0; i < obstructionList.Count; ++ i )
		{
			xdObstruction obstruction = obstructionList[i];
			
			if( obstruction.zoneObj.obj.name == ostName )
			{
				obstruction.excuteHidden();
				break;
			}
		}
	}
	
	
	/// <summary>
	/// The index is one-based, so 1 hides the first entry; 0, negatives or values above the count
	/// do nothing.
	/// </summary>
	public void setObstructionHidden( int i )
	{
		i --;
		if( i < obstructionList.Count && i > -1 )
		{
			obstructionList[i].excuteHidden();
		}
	}


}
