/*
 * Wraps one map obstruction object. init mounts an effect for every child except the one named lbi
 * and keeps each effect that applyMountFx returns. excuteHidden closes those effects and removes
 * the object's static grid block from pathfinding. mOpen lets hiding run at most once; later calls
 * return at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class xdObstruction 
{

	public xdMapZoneSpc.zoneObjectTyp zoneObj;
	bool mOpen; //是否可以隐藏
	
	public List<xdMapZoneSpc.xdFx> fxList = new List<xdMapZoneSpc.xdFx>(0);

	public void init( xdMapZoneSpc.zoneObjectTyp zoneBlockObj )
	{
		mOpen = true;
		zoneObj = zoneBlockObj;

		int childCount = zoneObj.obj.transform.childCount;
		Transform child;
		xdMapZoneSpc.xdFx fx;
		for( int i = 0; i < childCount; ++ i )
		{
			child = zoneObj.obj.transform.GetChild( i );
			
			if( child.gameObject.name == "lbi" ) //跳过寻路阻挡块 	因为之前已经单独做了处理
			{
				continue;
			}
			
			fx = xdMapZoneSpc.xdFx.applyMountFx( child.gameObject.name, zoneObj.obj, true, -1 );
			if( fx != null )
			{
				fxList.Add( fx );
			}
		}

	}

	public void excuteHidden()
	{
		if( !mOpen )
		{
			return;
		}

		for( int i = 0; i < fxList.Count; ++ i )
		{
			xdMapZoneSpc.xdFx fx = fxList[i];

			fx.closeFx();
		}
		fxList.Clear();

		// Passing false releases the block this obstruction held in the pathfinding grid, so units
		// can path through the area afterwards.
		xdAIGridPathFind.inst.setBuildStaticGridBlock( zoneObj, false );
			
		mOpen = false;
	}
}
