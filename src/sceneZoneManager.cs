/*
 * Splits a Unity terrain into a grid of square zones and tracks which zone each scene object and
 * the main camera sits in. The inst getter creates the component on the "mainMap" object and runs
 * initTerrainZone, which reads terrain children by name markers, registers blocking objects with
 * the path-finding grid, keeps the selected XDEX_ZK sub-blocks and destroys the rest, then builds
 * the zone grid and places every collected object in it. Role objects move between an active list,
 * a back list and a recycle list. Each Update grants a few queued position-check requests,
 * re-places the camera and ages recycled roles until they are released. destroySelf clears all of
 * this, shuts down the related singletons and resets Inst.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class sceneZoneManager : MonoBehaviour {

	// ================================================================
	// sceneZoneManager
	// ================================================================

	public static readonly float	SCENEZONE_RANGESIZE_MAX = 10.0f;				// 默认区块大小
	/// <summary>
	/// Border margin used when clamping positions; at 0 the clamped range is the whole terrain
	/// size.
	/// </summary>
	public static readonly float 	MAPFRAME			= 0f;					// 场景边框		
	/// <summary>
	/// How many entries of applyRBCheckList Update grants per frame.
	/// </summary>
	public static readonly int		APPLYRBCHECK_NUM	= 1;
	/// <summary>
	/// How many entries of applyRBUpdateCheckList Update grants per frame.
	/// </summary>
	public static readonly int		APPLYRBUPDATECHECK_NUM	= 5;

	/// <summary>
	/// Numbers n of the XDEX_ZK_n sub-blocks that initTerrainZone keeps. A number is used only if
	/// it is between 0 and the found sub-block count minus one, and a child with exactly that name
	/// exists.
	/// </summary>
	public static			List<int> readXDEx_zk = new List<int>(0) ; // 表示选择地块

	public static		sceneZoneManager Inst	= null;
	/// <summary>
	/// Lazily resolves the instance: it looks up "mainMap", takes its component, or adds one. It
	/// reads the path-finding singleton before initTerrainZone registers static blocks with it,
	/// then reads the effect singleton.
	/// </summary>
	public static sceneZoneManager inst 
	{
		get 
		{ 
			if(!Inst)
			{
				GameObject go = GameObject.Find("mainMap");
				if(go)
				{
					Inst = go.GetComponent<sceneZoneManager>();
				}
				if(!Inst)
				{
					Inst = go.gameObject.AddComponent<sceneZoneManager>();
					// 寻路和AI
					xdAIGridPathFind tem = xdAIGridPathFind.inst;
					Inst.initTerrainZone();
					xdFxManager tempFx = xdFxManager.inst;
				}
			}
			return Inst;
		}
	}

	// ================================================================
	// variable
	// ================================================================

	private List<xdMapZoneSpc.zoneTyp>  mZoneList			= new List<xdMapZoneSpc.zoneTyp>(0);
	/// <summary>
	/// Queue of pending position-check requests; Update grants them from the front.
	/// </summary>
	private List<xdMapZoneSpc.applyRBCheckTyp> mApplyRBCheckList 	= new List<xdMapZoneSpc.applyRBCheckTyp>(0);
	private List<xdMapZoneSpc.applyRBCheckUpdateTyp> mApplyRBUpdateCheckList 	= new List<xdMapZoneSpc.applyRBCheckUpdateTyp>(0);
	
	/// <summary>
	/// addToZoneObjList and removeToZoneObjList sort objects into these lists by style: SW for
	/// staticTerObject, RB for roleObject, SB for staticBlockObject.
	/// </summary>
	private List<xdMapZoneSpc.zoneObjectTyp> mZoneSWObjList	= new List<xdMapZoneSpc.zoneObjectTyp>(0);
	private List<xdMapZoneSpc.zoneObjectTyp> mZoneRBObjList	= new List<xdMapZoneSpc.zoneObjectTyp>(0);
	/// <summary>
	/// Roles moved out of the RB list by checkRBInRBBack and returned by checkCycInRBList;
	/// destroySelf also destroys roles held here.
	/// </summary>
	private List<xdMapZoneSpc.zoneObjectTyp> mZoneRBObjBackList	= new List<xdMapZoneSpc.zoneObjectTyp>(0);
	private List<xdMapZoneSpc.zoneObjectTyp> mZoneSBObjList	= new List<xdMapZoneSpc.zoneObjectTyp>(0);
	/// <summary>
	/// Roles waiting for release; checkedRecycleObject ages them each frame.
	/// </summary>
	private List<xdMapZoneSpc.zoneObjectTyp> mRecycleObjList= new List<xdMapZoneSpc.zoneObjectTyp>(0);
	/// <summary>
	/// Zone record of the main camera; Update re-places it every frame.
	/// </summary>
	public xdMapZoneSpc.zoneObjectTyp camZoneObject			= new xdMapZoneSpc.zoneObjectTyp();
	
	private		Terrain terrain_; //	地型数据
	private		TerrainData td; //	地型数据

	/// <summary>
	/// Zone counts along X and Z; zone (zx, zz) is stored at index zx * sizeZ + zz.
	/// </summary>
	private		int		sizeX;
	private		int		sizeZ;

	/// <summary>
	/// Sequential id given to each recyclable role found under roleDir; Awake resets it.
	/// </summary>
	public int 	createInstCount = 0;
	/// <summary>
	/// Counts roles released by checkedRecycleObject.
	/// </summary>
	public int	clearRecycleCount = 0;
	/// <summary>
	/// When true, checkedRecycleObject returns without aging or releasing anything.
	/// </summary>
	public bool pauseCheckRoleCycle = false;

	/// <summary>
	/// frameX/frameY are terrain-local bounds shrunk by MAPFRAME; noFrameX/noFrameY are world
	/// bounds offset by the terrain position.
	/// </summary>
	public Vector2	frameX = new Vector2(0,0);		// 有边框的地型
	public Vector2	frameY = new Vector2(0,0);		
	public Vector2	noFrameX = new Vector2(0,0);	// 无边框地型
	public Vector2	noFrameY = new Vector2(0,0);		
	
	public Camera	mainCamera = null;
	public Camera	mainCameraBack = null;

	public funcByDeleteZoneObject deleteZoneObjectFunc;

	/// <summary>
	/// Static-block cell totals per group. Entry 0 is a placeholder, and each XDEMPTY or nested
	/// XDEX container appends one entry whose index becomes zoneObjDirID.
	/// </summary>
	List<int> mZoneObjDirGridNumList = new List<int>(0);		// 地块（地形切换）的格子连续编号
	int			zoneObjDirID = 0;		// 当前用的目录

	/// <summary>
	/// Sub-blocks kept active by initTerrainZone.
	/// </summary>
	public List<GameObject> choose_zk = new List<GameObject>(0);		// 选择的地块

	// ================================================================
	// Interface
	// ================================================================
	
	public Terrain terrain 
	{
		get { return terrain_; }
		
	}
	public List<xdMapZoneSpc.applyRBCheckTyp> applyRBCheckList 
	{
		get { return mApplyRBCheckList; }
	}
	public List<xdMapZoneSpc.applyRBCheckUpdateTyp> applyRBUpdateCheckList 
	{
		get { return mApplyRBUpdateCheckList; }
	}
	public List<xdMapZoneSpc.zoneObjectTyp> zoneSWObjList
	{
		get { return mZoneSWObjList; }	

	}
	public List<xdMapZoneSpc.zoneObjectTyp> zoneRBObjList
	{
		get { return mZoneRBObjList; }	

	}
	public List<xdMapZoneSpc.zoneObjectTyp> zoneRBObjBackList
	{
		get { return mZoneRBObjBackList; }	
		
	}	
	public List<xdMapZoneSpc.zoneObjectTyp> zoneSBObjList
	{
		get { return mZoneSBObjList; }	
	}	
	public List<xdMapZoneSpc.zoneObjectTyp> recycleObjList
	{
		get { return mRecycleObjList; }	
	}
	public List<int> zoneObjDirGridNumList
	{
		get { return mZoneObjDirGridNumList; }
	}
	

	// <summary>
	// 初始化地形区块
	public void initTerrainZone()
	{
		// A non-null terrain_ makes the call a no-op, so getZone, testRayZone and addZoneObject
		// can call it lazily.
		if(terrain_ != null)
		{
			return; 
		}
		// The Terrain component must be on the same GameObject as this component.
		terrain_ = this.GetComponent<Terrain>();
		td = terrain_.terrainData; 

		frameX.x = MAPFRAME;
		// For example, a terrain 200 units wide with MAPFRAME 0 gives frameX = (0, 200).
		frameX.y = td.size.x - MAPFRAME;
		
		frameY.x = MAPFRAME;
		frameY.y = td.size.z - MAPFRAME;
		
		noFrameX.x = terrain_.transform.position.x;
		noFrameX.y = terrain_.transform.position.x + td.size.x;
		noFrameY.x = terrain_.transform.position.z;
		noFrameY.y = terrain_.transform.position.z + td.size.z;

		// 获取实例并且移除地块
		List<GameObject> zkgo = new List<GameObject>();
		// Collects XDZA items; they are passed to xdObstructionMgr at the end.
		List<xdMapZoneSpc.zoneObjectTyp> zkgoTypeList = new List<xdMapZoneSpc.zoneObjectTyp>(0) ;		 // 锁定表示显示对象

		List<xdMapZoneSpc.zoneObjectTyp> objList = new List<xdMapZoneSpc.zoneObjectTyp>(0);
		int cc = terrain_.transform.GetChildCount(); 

		// Reserves index 0 so that group ids start at 1.
		zoneObjDirGridNumList.Add(0);	// 第0项不用

		for(int oo = 0 ; oo < cc ; oo ++ )
		{
			GameObject go = terrain_.transform.GetChild(oo).gameObject; 
			// Children whose names contain XDEX_ZK and split into more than two parts on '_' are
			// collected and hidden until the selection step below. Those with fewer parts are
			// ignored.
			if(go.name.Contains("XDEX_ZK"))
			{
				string[] arry = go.name.Split(new char[] {'_'});
				if(arry.Length > 2)
				{
					zkgo.Add(go) ;
					go.SetActive(false); 				
				}
			}
			else if(go.transform.parent != null && go.transform.parent.name.Contains("XDEX"))
			{
				// Each child's parent here is the terrain itself, so this branch skips
				// non-sub-block children whenever the terrain's own name contains XDEX.
				continue ; 
			}
			else 
			{
				xdMapZoneSpc.enuZoneObjectStyle oType = xdMapZoneSpc.enuZoneObjectStyle.noObject;
				// XDZA names also count as blocking objects below.
				if(go.name.Contains("xdSW") || go.name.Contains("XDSW") )
				{
					oType = xdMapZoneSpc.enuZoneObjectStyle.staticTerObject;
				}
				else if( go.name.Contains("xdSB") || go.name.Contains("XDSB") || go.name.Contains("XDZA"))
				{
					oType = xdMapZoneSpc.enuZoneObjectStyle.staticBlockObject;
				}
				// 处理XDEMPTY
				else if(go.name.Contains("XDEMPTY"))
				{
					// An XDEMPTY container opens a new group. Its direct blocking children are
					// tagged with the group id and registered with the path grid. The container
					// itself is not tracked.
					zoneObjDirID ++ ; 
					zoneObjDirGridNumList.Add(0);

					oType = xdMapZoneSpc.enuZoneObjectStyle.noObject;
					Transform tf = go.transform;
					for(int i = 0 ; i < tf.childCount ; i ++)
					{
						GameObject objGo = tf.GetChild(i).gameObject; 
						if(objGo.name.Contains("xdSB") || objGo.name.Contains("XDSB") || objGo.name.Contains("XDZA"))
						{
							xdMapZoneSpc.zoneObjectTyp zItem = new xdMapZoneSpc.zoneObjectTyp();
							zItem.obj		= objGo ; 
							zItem.style 	= xdMapZoneSpc.enuZoneObjectStyle.staticBlockObject;
							zItem.inGridZoneGroup = zoneObjDirID ;		// 设置连续格子编号
							
							// The radius comes from the collider's box extents, so cld must be a
							// BoxCollider; the cast throws for any other type.
							zItem.radRange 	= ((BoxCollider)zItem.cld).extents.x;
							objList.Add(zItem); 
							xdAIGridPathFind.inst.setBuildStaticGridBlock(zItem,true);	
							// Adds the cells this block covers to the group total; blocks covering
							// 4 and 6 cells give 10.
							zoneObjDirGridNumList[zoneObjDirID] += zItem.buildBlockList.Count;

							if(objGo.name.Contains("XDZA"))
							{
								zkgoTypeList.Add(zItem); 
							}
						}
					}
				}

				
				if(oType != xdMapZoneSpc.enuZoneObjectStyle.noObject)
				{
					xdMapZoneSpc.zoneObjectTyp zItem = new xdMapZoneSpc.zoneObjectTyp();
					zItem.obj		= go ; 
					zItem.style 	= oType ;

					zItem.radRange 	= ((BoxCollider)zItem.cld).extents.x;
					objList.Add(zItem); 
					// Only blocking objects are registered with the path grid; SW objects are only
					// placed into zones.
					if(zItem.style == xdMapZoneSpc.enuZoneObjectStyle.staticBlockObject)
					{
						xdAIGridPathFind.inst.setBuildStaticGridBlock(zItem,true);				
					}

					if(go.name.Contains("XDZA"))
					{
						zkgoTypeList.Add(zItem); 
					}
				}
			}
		}

		// 地块锁定
		choose_zk.Clear();
		for(int ii = 0 ; ii < readXDEx_zk.Count ; ii ++ )
		{
			int num = readXDEx_zk[ii];
			string nameNum = "XDEX_ZK_" + num;
			// The range check uses the count of found sub-blocks, and the match is then searched
			// by exact name.
			if(num > -1 && num < zkgo.Count)
			{
				GameObject gg = null;
				for(int ss = 0 ; ss < zkgo.Count ; ss ++ )
				{
					if(zkgo[ss].name == nameNum)
					{
						gg = zkgo[ss];
						break ; 
					}
				}
				if(gg == null)
					continue ;
				// Activating the sub-block makes the cleanup loop below keep it.
				gg.SetActive(true);

				// 锁定对象才有效
				choose_zk.Add(gg); 

				int cc2 = gg.transform.GetChildCount(); 
				for(int kk = 0 ; kk < cc2 ; kk ++ )
				{
					GameObject go = gg.transform.GetChild(kk).gameObject;
					
					xdMapZoneSpc.enuZoneObjectStyle oType = xdMapZoneSpc.enuZoneObjectStyle.noObject;
					// Inside a kept sub-block, only blocking names and nested XDEX containers are
					// handled; SW names are ignored.
					if( go.name.Contains("xdSB") || go.name.Contains("XDSB") || go.name.Contains("XDZA"))
					{
						oType = xdMapZoneSpc.enuZoneObjectStyle.staticBlockObject;
					}
					// 处理XDEX
					else if(go.name.Contains("XDEX"))
					{
						zoneObjDirID ++ ; 
						zoneObjDirGridNumList.Add(0);

						oType = xdMapZoneSpc.enuZoneObjectStyle.noObject;
						Transform tf = go.transform;
						for(int i = 0 ; i < tf.childCount ; i ++)
						{
							GameObject objGo = tf.GetChild(i).gameObject; 
							if(objGo.name.Contains("xdSB") || objGo.name.Contains("XDSB") ||  objGo.name.Contains("XDZA"))
							{
								xdMapZoneSpc.zoneObjectTyp zItem = new xdMapZoneSpc.zoneObjectTyp();
								zItem.obj		= objGo ; 
								zItem.style 	= xdMapZoneSpc.enuZoneObjectStyle.staticBlockObject;
								zItem.inGridZoneGroup = zoneObjDirID ;		// 设置连续格子编号

								zItem.radRange 	= ((BoxCollider)zItem.cld).extents.x;
								objList.Add(zItem); 
								xdAIGridPathFind.inst.setBuildStaticGridBlock(zItem,true);	
								zoneObjDirGridNumList[zoneObjDirID] += zItem.buildBlockList.Count;

								if(objGo.name.Contains("XDZA"))
								{
									zkgoTypeList.Add(zItem); 
								}
							}

						}
					}

					if(oType != xdMapZoneSpc.enuZoneObjectStyle.noObject)
					{
						xdMapZoneSpc.zoneObjectTyp zItem = new xdMapZoneSpc.zoneObjectTyp();
						zItem.obj		= go ; 
						zItem.style 	= oType ;

						zItem.radRange 	= ((BoxCollider)zItem.cld).extents.x;
						objList.Add(zItem); 
						// Registration is unconditional here because only the blocking style
						// reaches this point.
						xdAIGridPathFind.inst.setBuildStaticGridBlock(zItem,true);

						if(go.name.Contains("XDZA"))
						{
							zkgoTypeList.Add(zItem); 
						}
					}
				}
			
			}
		}
		// Every sub-block still inactive is destroyed and its slot in the local list set to null.
		for(int ii = 0 ; ii < zkgo.Count ; ii ++ )
		{
			GameObject gg = zkgo[ii];
			if(!gg.activeInHierarchy)
			{
				GameObject.DestroyObject(gg);
				zkgo[ii] = null ;
			}
		}

		// A size of 95 gives CeilToInt(9.5) = 10 zones on that axis.
		sizeX = Mathf.CeilToInt(td.size.x / SCENEZONE_RANGESIZE_MAX );
		sizeZ = Mathf.CeilToInt(td.size.z / SCENEZONE_RANGESIZE_MAX );
		Vector3 terrainPos = terrain_.GetPosition();
		float startRangeX = terrainPos.x;
		float startRangeZ = terrainPos.z;
		int starID = 0;
		// X is the outer loop, so starID equals cX * sizeZ + cZ, the same index getZone computes.
		// Upper bounds are capped at td.size, so the last zone of a 95-wide terrain at the origin
		// spans 90 to 95.
		for(int cX = 0 ; cX < sizeX ; cX ++)
		{
			float startRangeT = startRangeX;
			startRangeX = Mathf.Min(startRangeX + SCENEZONE_RANGESIZE_MAX,td.size.x);
			for(int cZ = 0 ; cZ < sizeZ ; cZ ++)
			{
				float startRangeT2 = startRangeZ;
				startRangeZ = Mathf.Min(startRangeZ + SCENEZONE_RANGESIZE_MAX,td.size.z);

				xdMapZoneSpc.zoneTyp zItem = new xdMapZoneSpc.zoneTyp();
				zItem.zoneId		= starID ;
				zItem.rangeX.x 		= startRangeT ;
				zItem.rangeX.y		= startRangeX ;
				zItem.rangeZ.x		= startRangeT2;
				zItem.rangeZ.y		= startRangeZ ;

				mZoneList.Add(zItem);	
				starID ++ ;
			}
			// Z restarts at the terrain edge for each new column.
			startRangeZ = terrainPos.z;
		}

		// 区块物体
		xdMapZoneSpc.zoneObjectTyp objItem = null;
		for(int kk = 0 ; kk < objList.Count ; kk ++)
		{
			objItem = objList[kk];
			// Passing true forces placement even when the stored zone indices already match.
			addZoneObject(objItem,true);			
		}
		
		// 角色群组
		GameObject dirObj = GameObject.Find("roleDir");
		// Each child of roleDir must have a child named "lbi". A role flagged for recycling gets
		// the next createInstCount as its id and as a suffix on its footMan name.
		if(dirObj)
		{
			int dirT = dirObj.transform.childCount ;
			for(int cc3 = 0 ; cc3 < dirObj.transform.childCount ; cc3 ++ )
			{
				GameObject go = dirObj.transform.GetChild(cc3).gameObject;
				GameObject lbi = go.transform.FindChild("lbi").gameObject;
				xdBaseRoleLogic lg = lbi.GetComponent<xdBaseRoleLogic>();
				
				if(lbi && lg)
				{
					// 角色预备池
					lg.setRoleRecycle(lg.mRecycleFlag);
					if(lg.mRecycleFlag)
					{
						lg.mInstId = createInstCount ;
						lg.footMan.name += lg.mInstId;	// 直接改名字
						createInstCount ++;
					}
				}
			}
		}
		else
		{
			// Created empty when absent.
			dirObj = new GameObject("roleDir");
		}
		// 处理mainCamera
		mainCameraBack = GameObject.Find("MainCameraBack").GetComponent<Camera>();
		mainCamera  = Camera.mainCamera;
		if(camZoneObject == null)
			camZoneObject = new xdMapZoneSpc.zoneObjectTyp();
		camZoneObject.obj 		= mainCamera.transform.gameObject;
		camZoneObject.style 	= xdMapZoneSpc.enuZoneObjectStyle.sceneCam;
		addZoneObject(camZoneObject,true);

		// 障碍物
		xdMapZoneSpc.zoneObjectTyp srItem = null;
		for(int kk = 0 ; kk < zkgoTypeList.Count ; kk ++)
		{
			srItem = zkgoTypeList[kk];
			// Hands every XDZA item to the obstruction manager.
			xdObstructionMgr.inst.addObstruction(srItem);
		}
	}

	// <summary>
	//	销毁自己
	public void destroySelf()
	{
		// Gathers roles from the RB, back and recycle lists into tempList. It recycles and
		// destroys each role logic, then destroys its zone record.
		if(xdBaseRoleLogic.mainPlayer)
			xdBaseRoleLogic.mainPlayer.setRoleToPlayer(false);

		tempList.Clear();
		for(int ii = 0 ; ii < zoneRBObjList.Count ; ii ++)
		{
			tempList.Add(zoneRBObjList[ii]);			
		}
		for(int ii = 0 ; ii < mZoneRBObjBackList.Count ; ii ++)
		{
			tempList.Add(mZoneRBObjBackList[ii]);			
		}
		for(int ii = 0 ; ii < mRecycleObjList.Count ; ii ++)
		{
			tempList.Add(mRecycleObjList[ii]);			
		}

		xdBaseRoleLogic lg;
		// 角色放入各自的lbi中销毁清除
		for(int ii = 0 ; ii < tempList.Count ; ii ++)
		{
			lg = (xdBaseRoleLogic)tempList[ii].ftLg;
			if(lg)
			{
				lg.cycleSelfDirect();		// 及时循环
				lg.DestroySelf();
			}
			tempList[ii].onDestroy();
		}
		// 区块里的物体
		xdMapZoneSpc.zoneTyp zItem ;
		for(int ii = 0 ; ii < mZoneList.Count ; ii ++)
		{
			zItem = mZoneList[ii];
			zItem.onDestroy();
		}
		mZoneList.Clear();
		camZoneObject.onDestroy();
		camZoneObject = null;

		// 清理
		mainCamera = null;
		mainCameraBack = null;
		mApplyRBCheckList.Clear();
		mApplyRBUpdateCheckList.Clear();
		mZoneSWObjList.Clear();
		mZoneRBObjList.Clear();
		mZoneRBObjBackList.Clear();
		mZoneSBObjList.Clear();
		mRecycleObjList.Clear();
		tempList.Clear();
		// Inst is cleared, and terrain_ is nulled at the end, so the lazy checks in getZone,
		// testRayZone and addZoneObject will run initTerrainZone again.
		Inst = null;
		xdFxManager.inst.destroySelf();
		xdAIGridPathFind.inst.destroySelf();
		terrainBufferMgr.inst.destroySelf();
		xdObstructionMgr.inst.destroySelf();
		terrain_ = null;
		td = null;
	}
	
	// <summary>
	//	震动相机
	public void shakeMainCamera()
	{
		cameraControl.inst.Shake();
	}

	// <summary>
	//	有效角色总数
	public int getRBCount()
	{
		// Counts recycled and active roles; roles in the back list are not included.
		int cc = recycleObjList.Count + zoneRBObjList.Count;
		return cc ; 
	}

	// <summary>
	//	QT角色移动到BACK列表
	public void checkRBInRBBack(xdMapZoneSpc.zoneObjectTyp zo)
	{
		// Reference search: moves the first match from the RB list to the back list, and does
		// nothing if the object is absent.
		xdMapZoneSpc.zoneObjectTyp item = null;
		for(int bb = 0 ; bb < mZoneRBObjList.Count ; bb ++ )
		{
			item = mZoneRBObjList[bb];
			if(zo == item)
			{
				mZoneRBObjList.RemoveAt(bb);
				mZoneRBObjBackList.Add(zo);
				break ;
			}
		}
	}
	
	// <summary>
	//	QT角色移动到RB列表
	public void checkCycInRBList(xdMapZoneSpc.zoneObjectTyp zo)
	{
		// Reverse of checkRBInRBBack: moves the first match from the back list into the RB list.
		xdMapZoneSpc.zoneObjectTyp item = null;
		for(int bb = 0 ; bb < mZoneRBObjBackList.Count ; bb ++ )
		{
			item = mZoneRBObjBackList[bb];
			if(zo == item)
			{
				mZoneRBObjBackList.RemoveAt(bb);
				mZoneRBObjList.Add(zo);
				break ;
			}
		}
	}

	// <summary>
	//	添加一个到回收列表
	public void addZoneObjectToRecycleList(xdMapZoneSpc.zoneObjectTyp _obj)
	{
		// The object always leaves its zone first. If it is already in the recycle list the method
		// stops there. Otherwise it is added, removed from its style list, and its age is reset.
		removeZoneObject(_obj);

		foreach(xdMapZoneSpc.zoneObjectTyp zObj in recycleObjList)
		{
			if(zObj == _obj)
				return ;
		}
		recycleObjList.Add(_obj);
		removeToZoneObjList(_obj);
		_obj.deleteAge = 0;
	}

	// <summary>
	//	把某区块物体从回收列表中脱离
	public void removeZoneOjbectFromRcList(xdMapZoneSpc.zoneObjectTyp _obj)
	{
		// Resets age and group and returns the object to its style list. It is not put back into a
		// zone here.
		_obj.deleteAge = 0;
		_obj.inGridZoneGroup = 0 ;
		recycleObjList.Remove(_obj);
		addToZoneObjList(_obj);
	}

	// <summary>
	//	从回收列表中删除某物体
	public void deleteZoneObject(xdMapZoneSpc.zoneObjectTyp _obj)
	{
		// Returns right after Remove, so the foreach never continues over the changed list.
		// footMan is destroyed only when the object was found.
		foreach(xdMapZoneSpc.zoneObjectTyp zObj in recycleObjList)
		{
			if(zObj == _obj)
			{
				recycleObjList.Remove(_obj);
				GameObject.Destroy(_obj.ftLg.footMan);
				return ;
			}
		}
	}

	// <summary>
	//	检查回收列表并且清理
	public void checkedRecycleObject()
	{
		// Manual indexing: i advances only when nothing is removed. A role with its recycle flag
		// set and no body reserve ages by deltaTime. Past 10 seconds (about 600 frames at 60 fps)
		// it is reported to deleteZoneObjectFunc, removed, its skills released and its resource
		// bundle dropped.
		if(pauseCheckRoleCycle)
			return ; 
		xdMapZoneSpc.zoneObjectTyp zItem ;
		int i = 0 ;
		while(i < recycleObjList.Count)
		{
			zItem = recycleObjList[i] ;
			if((zItem.ftLg != null) && zItem.ftLg.mRecycleFlag && !zItem.ftLg.mBodyReserve)
			{
				zItem.deleteAge += Time.deltaTime;
				if(zItem.deleteAge > 10f)
				{
					if(deleteZoneObjectFunc != null)
					{
						deleteZoneObjectFunc(zItem);
					}
					recycleObjList.Remove(zItem);

					GameObject go = zItem.ftLg.footMan ; 	
					((xdBaseRoleLogic)(zItem.ftLg)).destroySkill();// 技能释放
					xdBattleSceneLeader.instResBundleMgr.removeBundle(
					                                                  ((xdBaseRoleLogic)(zItem.ftLg)).moduleName, go);
					clearRecycleCount ++;
				}
				else
				{
					i ++ ;
				}
			}
			else
			{
				i ++ ; 
			}
		}
	}
	
	// <summary>
	//	位置获取区块
	public xdMapZoneSpc.zoneTyp getZone(Vector3 pos)
	{
		if(terrain_ == null)
			initTerrainZone();
		
		// pos is used without the terrain offset and clamped to [MAPFRAME, size - MAPFRAME -
		// 0.00001]. On a 200-wide terrain, x = 200 becomes 199.99999, and its floor of 19.99999 is
		// column 19.
		int zx = Mathf.FloorToInt( Mathf.Min(Mathf.Max(pos.x,MAPFRAME),td.size.x - MAPFRAME - 0.00001f) / SCENEZONE_RANGESIZE_MAX);
		int zz = Mathf.FloorToInt( Mathf.Min(Mathf.Max(pos.z,MAPFRAME),td.size.z - MAPFRAME - 0.00001f) / SCENEZONE_RANGESIZE_MAX);
		
		int index = zx * sizeZ + zz;
		return mZoneList[index];
	}
	
	// <summary>
	//	位置获取区块
	List<xdMapZoneSpc.zoneTyp> mTestZoneList = new List<xdMapZoneSpc.zoneTyp>(0);
	/// <summary>
	/// Returns the zones covered by the axis-aligned rectangle between two points, ignoring height.
	/// The same list instance is cleared and refilled on each call.
	/// </summary>
	public List<xdMapZoneSpc.zoneTyp> testRayZone(Vector3 startPt, Vector3 endPt)
	{
		if(terrain_ == null)
			initTerrainZone();
		
		// 无高度
		startPt.y = 0;
		endPt.y = 0;
		Vector3 centerPos = startPt + (endPt - startPt) * 0.5f ;
		float rangeX = Mathf.Abs(startPt.x - endPt.x) * 0.5f;
		float rangeZ = Mathf.Abs(startPt.z - endPt.z) * 0.5f;

		// Start (5, 0, 35) and end (25, 0, 12) give X 5 to 25 and Z 12 to 35. That is columns 0 to
		// 2 and rows 1 to 3, so 9 zones.
		Vector2 validPosX = new Vector2(Mathf.Max(centerPos.x - rangeX,MAPFRAME),centerPos.x + rangeX);
		Vector2 validPosZ = new Vector2(Mathf.Max(centerPos.z - rangeZ,MAPFRAME),centerPos.z + rangeZ);

		int zxS = Mathf.FloorToInt(validPosX.x /  SCENEZONE_RANGESIZE_MAX);
		int zxE	= Mathf.FloorToInt(validPosX.y /  SCENEZONE_RANGESIZE_MAX);
		if(zxE >= sizeX)
			zxE = sizeX - 1 ;

		int zzS = Mathf.FloorToInt(validPosZ.x /  SCENEZONE_RANGESIZE_MAX);
		int zzE	= Mathf.FloorToInt(validPosZ.y /  SCENEZONE_RANGESIZE_MAX);
		if(zzE >= sizeZ)
			zzE = sizeZ - 1 ;

		mTestZoneList.Clear();
		// Makes the end indices exclusive for the loops below.
		zxE ++ ;
		zzE ++ ;

		for(int xx = zxS ; xx < zxE ; xx ++ )
		{
			for(int zz = zzS; zz < zzE ; zz ++)
			{
				int index = xx * sizeZ + zz;
				mTestZoneList.Add(mZoneList[index]);	
			}
		}
		return mTestZoneList;
	}

	// <summary>
	//	设置一个区块物体
	public void addZoneObject(xdMapZoneSpc.zoneObjectTyp _obj , bool mustUpdate = false)
	{
		if(_obj == null)
			return ;
		
		if(terrain_ == null)
			initTerrainZone();
		
		Vector3 pos = _obj.obj.transform.position;
		// Negative coordinates clamp to MAPFRAME and indices clamp to the last zone. On a 200 by
		// 200 terrain, (-3, 0, 250) gives zx 0, and zz 25 clamped to 19.
		Vector2 validPos = new Vector2(Mathf.Max(pos.x,MAPFRAME),Mathf.Max(pos.z,MAPFRAME));
		int zx = Mathf.FloorToInt( validPos.x /  SCENEZONE_RANGESIZE_MAX);
		int zz = Mathf.FloorToInt( validPos.y /  SCENEZONE_RANGESIZE_MAX);
		if(zx >= sizeX)
			zx = sizeX - 1 ;
		if(zz >= sizeZ)
			zz = sizeZ - 1 ;
		// Skips the work when the object is still in the same zone, unless mustUpdate is set.
		if(zx == _obj.xStartZone && zz == _obj.zStartZone && !mustUpdate)
			return ; 

		// 首先移除已经分配的区块
		removeZoneObject(_obj);
		
		int index = zx * sizeZ + zz;
		xdMapZoneSpc.zoneTyp zItem = mZoneList[index];
		
		// 增加替换
		zItem.objList.Add(_obj);
		// Back-reference that removeZoneObject uses to detach the object.
		_obj.parentList = zItem;
		
		_obj.xStartZone = zx ;
		_obj.zStartZone = zz ;
	}

	// <summary>
	//	移除区块中的物体
	public void removeZoneObject(xdMapZoneSpc.zoneObjectTyp _obj)
	{
		// Nothing to do for an object not placed in any zone.
		if(_obj.parentList == null)
			return ; 
		_obj.parentList.objList.Remove(_obj);
		_obj.parentList = null ; 
	}
	
	/// <summary>
	/// Scratch list filled and cleared by destroySelf.
	/// </summary>
	private 		List<xdMapZoneSpc.zoneObjectTyp> tempList = new List<xdMapZoneSpc.zoneObjectTyp>(0);

	private void addToZoneObjList(xdMapZoneSpc.zoneObjectTyp obj)
	{
		// Styles other than these three, such as sceneCam and noObject, are ignored.
		switch(obj.style)
		{
		case xdMapZoneSpc.enuZoneObjectStyle.staticTerObject:
			mZoneSWObjList.Add(obj);
			break;
		case xdMapZoneSpc.enuZoneObjectStyle.roleObject:
			mZoneRBObjList.Add(obj);
			break;
		case xdMapZoneSpc.enuZoneObjectStyle.staticBlockObject:
			mZoneSBObjList.Add(obj);
			break;
		}
	}

	private void removeToZoneObjList(xdMapZoneSpc.zoneObjectTyp obj)
	{
		switch(obj.style)
		{
		case xdMapZoneSpc.enuZoneObjectStyle.staticTerObject:
			mZoneSWObjList.Remove(obj);
			break;
		case xdMapZoneSpc.enuZoneObjectStyle.roleObject:
			mZoneRBObjList.Remove(obj);
			break;
		case xdMapZoneSpc.enuZoneObjectStyle.staticBlockObject:
			mZoneSBObjList.Remove(obj);
			break;
		}
	}
	
	
	// ================================================================
	// Unity Core
	// ================================================================
	
	void Awake()
	{
		// Runs when the component is added to an active object, before the inst getter calls
		// initTerrainZone.
		createInstCount = 0 ;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// 角色位置处理
		for(int ii = 0 ; ii < APPLYRBCHECK_NUM ; ii ++)
		{
			// Grants at most APPLYRBCHECK_NUM requests per frame. Each granted request is marked
			// accepted, cleared as pending, and removed from the queue.
			if(mApplyRBCheckList.Count > 0)
			{
				xdMapZoneSpc.applyRBCheckTyp item = mApplyRBCheckList[0];
				item.applyAccpet = true ;
				item.applyAlready = false ;
				mApplyRBCheckList.Remove(item);
			}
		}

		// The update-check queue is drained faster, up to APPLYRBUPDATECHECK_NUM per frame.
		for(int ii = 0 ; ii < APPLYRBUPDATECHECK_NUM ; ii ++)
		{
			if(mApplyRBUpdateCheckList.Count > 0)
			{
				xdMapZoneSpc.applyRBCheckUpdateTyp item = mApplyRBUpdateCheckList[0];
				item.applyAccpet = true ;
				item.applyAlready = false ;
				mApplyRBUpdateCheckList.Remove(item);
			}
		}
		// Without mustUpdate this returns early while the camera stays within the same zone.
		addZoneObject(camZoneObject,false);
		// 是否清理回收资源
		checkedRecycleObject();
	}

	/// <summary>
	/// Callback that checkedRecycleObject invokes just before releasing a recycled role.
	/// </summary>
	public delegate 	void  funcByDeleteZoneObject(xdMapZoneSpc.zoneObjectTyp zo);
}
