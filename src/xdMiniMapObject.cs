/*
 * Each role gets its own minimap mark, placed by mapping the role's world x/z position into the
 * rectangle covered by the shared minimap quad under GUI/miniMapDir. Mark textures are static,
 * loaded by the first Awake, and shared by every instance. MiniMapObjectList collects the minimap
 * background plus every mark created, so setMiniMapAlpha can fade them together. newMark builds
 * the mark and measures the map rectangle, showMark parks it off-screen at 10000, and UpdateSelf
 * moves it onto the map. DestroySelf resets all the shared statics so the next Awake loads them
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class xdMiniMapObject : MonoBehaviour
{
	public enum enuHighLight
	{
		hlWarning,
		hlRed,
		hlGreen,
	}
	
	public enum miniStyle
	{
		mnEnemy,   	//敌方小兵
		mnEnemyJingying,   	//敌方精英
		mnAlliance,	//我方小兵单位
		mnEnemyBoss,		//boss
		mnSelf,		//玩家
		mnBase,		//基地
		mnTower,	//防御塔
		/// <summary>
		/// Shares the value of mnEnemy, so setMarkStyle gives it the small red enemy texture.
		/// </summary>
		mnVillain = mnEnemy,
	}
	
	public static Texture2D markStyleBase = null;
	public static Texture2D markStyleTower = null;
	public static Texture2D markStyleSelf = null;
	public static Texture2D markStyleAlliance = null;   //友方颜色	
	public static Texture2D markStyleEnemyBing	= null;	//地方颜色 - 小颜色
	public static Texture2D markStyleEnemyJingying = null;  //地方颜色 - 精英 大颜色
	public static Texture2D markStyleEnemyBoss = null;
	
	/// <summary>
	/// setMarkStyle does nothing while this is unset.
	/// </summary>
	public static xdBaseRoleLogic markPlayer = null;
	
	private miniStyle mMarkStyle;
	private Vector2 mMapRangeX;
	private Vector2 mMapRangeY;
	private float mMapSizeX;
	private float mMapSizeY;
	
	private GameObject mMiniMap;
	private GameObject mMyMark;
	private MeshRenderer mMyMarkRender;

	private GameObject guiParent;
	private GameObject guiParentSub;
	
	private xdBaseRoleLogic mLg;
	private sceneZoneManager terMgr;
	
	public static List<GameObject> MiniMapObjectList = new List<GameObject>(0);
	
	public bool showMini = true;
	
	public static bool initAlpha = false;
	/// <summary>
	/// Alpha last passed to setMiniMapAlpha. newMark copies it, so marks created later match the
	/// current fade.
	/// </summary>
	static float currAlpha=1f;
	/// <summary>
	/// When the list is empty, the minimap background is found and added first, so a fade before
	/// any mark exists still reaches the map. The alpha of each object's _Color is then replaced
	/// and its RGB kept.
	/// </summary>
	public static void setMiniMapAlpha( float alpha )
	{
		currAlpha = alpha;
		if( MiniMapObjectList.Count<1 )
		{
			GameObject obj = GameObject.Find("GUI");
			GameObject objBk = obj.transform.Find("miniMapDir/XD_MiniMap").gameObject;
			MiniMapObjectList.Add (objBk);
		}
		Color color;
		for( int i=0; i<MiniMapObjectList.Count; i++ )
		{
			GameObject obj = MiniMapObjectList[i];
			
			color = obj.renderer.material.GetColor("_Color");
			color.a = alpha;
			obj.renderer.material.SetColor("_Color", color);
		}
	}
	
	public static void setMiniMapHighWarning( xdBaseRoleLogic role, enuHighLight sort )
	{
		role.mMiniMap.setMiniMapHighWarningInner( sort );
	}
	
	public static void setMiniMapHighWarningPos( xdBaseRoleLogic role, enuHighLight sort, Vector3 pos )
	{
		role.mMiniMap.setMiniMapHighWarningInner( sort, pos );
	}
	
	public void setMiniMapHighWarningInner( enuHighLight sort )
	{
		// 10000 is where showMark parks the mark. UpdateSelf is tried first so the effect appears
		// at the role's map position, but UpdateSelf returns early when the mark is inactive or
		// hidden.
		if( mMyMark.transform.position.x == 10000f )
		{
			UpdateSelf();
		}
		
		Vector3 pos = mMyMark.transform.position;
		
		// Fixed depth so the effect draws in front of the map and the marks, which sit near -0.5.
		pos.z = -0.7f;
		
		Vector3 scale = new Vector3(0.1f,0.1f,0.1f);
		
		switch( sort )
		{
		case enuHighLight.hlWarning:
			{
				xdMapZoneSpc.xdFx fx = xdMapZoneSpc.xdFx.applyFx( "MINIMap_Gantanhao_A", null, null, pos, scale, Quaternion.identity,true,1);
				// Registered in the battle UI effect list. The positioned overload below does not
				// register its effects.
				xdBattleUIMgr.inst.fxOnGuiList.Add( fx );
			}
			break;
		case enuHighLight.hlRed:
			{
				xdMapZoneSpc.xdFx fx = xdMapZoneSpc.xdFx.applyFx( "MINIMap_Gantanhao_B", null, null, pos, scale, Quaternion.identity,true,1);
				xdBattleUIMgr.inst.fxOnGuiList.Add( fx );
			}
			break;
		case enuHighLight.hlGreen:
			{
				xdMapZoneSpc.xdFx fx = xdMapZoneSpc.xdFx.applyFx( "MINIMap_Gantanhao_C", null, null, pos, scale, Quaternion.identity,true,1);
				xdBattleUIMgr.inst.fxOnGuiList.Add( fx );
			}
			break;
		}
	}
	
	/// <summary>
	/// Converts a world position to minimap coordinates with the same formula as UpdateSelf. For
	/// example, with noFrameX.y = 100 and _pos.x = 25, x becomes the left edge plus a quarter of
	/// the map width. Only the fixed -0.7 depth is used in the end.
	/// </summary>
	public void setMiniMapHighWarningInner( enuHighLight sort, Vector3 _pos )
	{
		Vector3 pos = _pos;
		pos.x = mMapRangeX.x + mMapSizeX * (_pos.x / terMgr.noFrameX.y);
		pos.y = mMapRangeY.x + mMapSizeY * (_pos.z / terMgr.noFrameY.y);
		pos.z = mMiniMap.transform.position.z - 0.01f *((int)mMarkStyle+1);
		
		pos.z = -0.7f;
		
		Vector3 scale = new Vector3(0.1f,0.1f,0.1f);
		
		switch( sort )
		{
		case enuHighLight.hlWarning:
			xdMapZoneSpc.xdFx fx = xdMapZoneSpc.xdFx.applyFx( "MINIMap_Gantanhao_A", null, null, pos, scale, Quaternion.identity ,true,1);
			break;
		case enuHighLight.hlRed:
			xdMapZoneSpc.xdFx.applyFx( "MINIMap_Gantanhao_B", null, null, pos, scale, Quaternion.identity,true,1 );
			break;
		case enuHighLight.hlGreen:
			 xdMapZoneSpc.xdFx.applyFx( "MINIMap_Gantanhao_C", null, null, pos, scale, Quaternion.identity ,true,1);
			break;
		}
	}
	
	/// <summary>
	/// Finds the GUI minimap on first use. When showMini is false, the whole minimap background is
	/// hidden and no mark is made.
	/// </summary>
	public void showMark( bool show )
	{
		if( !guiParent )
		{
			guiParent = GameObject.Find("GUI");
			guiParentSub = guiParent.transform.FindChild("miniMapDir").gameObject;
			mMiniMap = guiParent.transform.Find("miniMapDir/XD_MiniMap").gameObject;
			if( MiniMapObjectList.Count<1 )
			{
				MiniMapObjectList.Add( mMiniMap );
			}
		}

		if( !showMini )
		{
			mMiniMap.SetActive( false );
			return;
		}
		
		if( !mMyMark )
		{
			newMark();
		}

		// Deeper styles sit nearer the camera. For example, mnSelf (4) gives -0.17 and mnEnemy (0)
		// gives -0.13.
		float z = -0.13f - 0.01f*(int)mMarkStyle;
		mMyMark.transform.position = new Vector3( 10000f, 10000f, z ) ;
		
		mMyMark.SetActive( show );
	}
	
	/// <summary>
	/// Creates a hidden mark on demand, then swaps in the static texture for the style. It needs
	/// Awake to have loaded the textures first.
	/// </summary>
	public void setMarkStyle( miniStyle markStyle )
	{
		if( !markPlayer )
			return;
		
		if( !mMyMark )
		{
			if( !guiParent )
			{
				guiParent = GameObject.Find("GUI");
				guiParentSub = guiParent.transform.FindChild("miniMapDir").gameObject;
				mMiniMap = guiParent.transform.Find("miniMapDir/XD_MiniMap").gameObject;
				if( MiniMapObjectList.Count<1 )
				{
					MiniMapObjectList.Add( mMiniMap );
				}
			}
			newMark();
			mMyMark.SetActive( false);
		}

		mMarkStyle = markStyle;
		switch( markStyle )
		{
		case miniStyle.mnSelf:
			mMyMarkRender.material.SetTexture("_MainTex", markStyleSelf );
			break;
		case miniStyle.mnAlliance:
			mMyMarkRender.material.SetTexture("_MainTex", markStyleAlliance );
			break;
		case miniStyle.mnEnemy:
			mMyMarkRender.material.SetTexture("_MainTex", markStyleEnemyBing );
			break;
		case miniStyle.mnTower:
			mMyMarkRender.material.SetTexture("_MainTex", markStyleTower );
			break;
		case miniStyle.mnBase:
			mMyMarkRender.material.SetTexture("_MainTex", markStyleBase );
			break;
		case miniStyle.mnEnemyJingying:
			mMyMarkRender.material.SetTexture("_MainTex", markStyleEnemyJingying );
			break;
		case miniStyle.mnEnemyBoss:
			mMyMarkRender.material.SetTexture("_MainTex", markStyleEnemyBoss);
			break;
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		// Only the first instance loads the textures. markStyleBase stands in as the "already
		// loaded" flag.
		if( markStyleBase == null )
		{
			markStyleBase = (Texture2D)Resources.Load("tex/UI_MiniMap_Base01");
			markStyleTower = (Texture2D)Resources.Load("tex/UI_MiniMap_Tower01");
			markStyleSelf = (Texture2D)Resources.Load("tex/UI_MiniMap_Point_Me");
			markStyleAlliance = (Texture2D)Resources.Load("tex/UI_MiniMap_Point_GreenBig");
			markStyleEnemyBing = (Texture2D)Resources.Load("tex/UI_MiniMap_Point_RedSmall");
			markStyleEnemyJingying = (Texture2D)Resources.Load("tex/UI_MiniMap_Point_RedBig");
			markStyleEnemyBoss = (Texture2D)Resources.Load("tex/UI_MiniMap_Point_Boss");
		}
		// The first instance starts the whole minimap fully transparent.
		if( !initAlpha )
		{
			initAlpha = true;
			setMiniMapAlpha( 0f );	
		}
	}
	
	/// <summary>
	/// Clears the shared list and every static texture, so this call affects all marks and not only
	/// this one. The next Awake reloads the textures and fades the map to 0 again.
	/// </summary>
	public void DestroySelf()
	{
		if( MiniMapObjectList.Count >0 )
		{
			MiniMapObjectList.Clear();
		}
		Destroy( mMyMark );

		if ( markStyleBase != null) {
			markStyleBase = null;
			markStyleTower= null;
			markStyleSelf = null;
			markStyleAlliance = null;
			markStyleEnemyBing = null;
			markStyleEnemyJingying = null;
			markStyleEnemyBoss = null;
		}
		
		markPlayer = null;
		initAlpha = false;
	}
	
	/// <summary>
	/// Expects guiParent, guiParentSub and mMiniMap to be found already, which both callers do
	/// first.
	/// </summary>
	void newMark()
	{
		//先调整坐标
		Vector3 p = mMiniMap.transform.position;
		p.z = -0.5f;
		mMiniMap.transform.position = p;

		terMgr = sceneZoneManager.inst;

		float minimapObjOffset = 0.49f;
		// The map rectangle spans 0.49 of the quad's scale on each side of its centre. For
		// example, centre x 3 and scale 2 give a range of 2.02..3.98 and a size of 1.96.
		mMapRangeX.x = mMiniMap.transform.position.x - mMiniMap.transform.localScale.x*minimapObjOffset;
		mMapRangeX.y = mMiniMap.transform.position.x + mMiniMap.transform.localScale.x*minimapObjOffset;
		mMapRangeY.x = mMiniMap.transform.position.y - mMiniMap.transform.localScale.y*minimapObjOffset;
		mMapRangeY.y = mMiniMap.transform.position.y + mMiniMap.transform.localScale.y*minimapObjOffset;
		mMapSizeX = Mathf.Abs( mMapRangeX.y - mMapRangeX.x );
		mMapSizeY = Mathf.Abs( mMapRangeY.y - mMapRangeY.x );

		// Role whose footMan position and recycle flag UpdateSelf reads.
		mLg = GetComponent<xdBaseRoleLogic>();

	
		GameObject prefabRes = (GameObject)Resources.Load( "Other/UI_MiniMap_Point_RedSmall", typeof(GameObject) );
		mMyMark = (GameObject)Instantiate(prefabRes);
		mMyMarkRender = mMyMark.GetComponent<MeshRenderer>();
		
		mMyMark.transform.rotation = Quaternion.identity;
		mMyMark.transform.position = new Vector3( mMapRangeX.x, mMapRangeY.x, mMiniMap.transform.position.z-0.01f );
		Vector3 scale = mMyMark.transform.localScale * 0.35f;
		mMyMark.transform.localScale = scale;
		mMyMark.transform.parent = guiParentSub.transform;
		mMyMark.layer = LayerMask.NameToLayer("healthUI");
		
		Color color;
		color = mMyMark.renderer.material.GetColor("_Color");
		color.a = currAlpha;
		mMyMark.renderer.material.SetColor("_Color", color);
		mMyMark.SetActive( false );
		
		// Added so later alpha changes reach this mark too.
		MiniMapObjectList.Add( mMyMark );
	}
	
	/// <summary>
	/// Skips hidden, missing or recycled marks.
	/// </summary>
	public void UpdateSelf()
	{
		if( !showMini )
			return;		
		if( !mMyMark )
			return;
		if( !mMyMark.activeInHierarchy )
			return;
		if(mLg.mRecycleFlag)
		{
			return;
		}
		Vector3 pos = mMyMark.transform.position;
		// Linear mapping of world x over noFrameX.y onto the map width. World z maps the same way
		// onto map height.
		pos.x = mMapRangeX.x + mMapSizeX * (mLg.footMan.transform.position.x / terMgr.noFrameX.y);
		pos.y = mMapRangeY.x + mMapSizeY * (mLg.footMan.transform.position.z / terMgr.noFrameY.y);
		// One 0.01 step in front of the map per style value, so higher styles draw over lower
		// ones. For example, mnEnemy (0) gives -0.51 when the map is at -0.5.
		pos.z = mMiniMap.transform.position.z - 0.01f *((int)mMarkStyle+1);
		mMyMark.transform.position = pos;
	}
}
