/*
 * Serves as a scene-wide helper for NGUI atlases and hero models. It loads and caches atlases from
 * the Resources folder AtlasRoom, and cuts single sprites out into standalone one-sprite atlases.
 * It also builds gray, colored and black atlas copies, which it keeps under a shared GrayAtlasDir
 * object. Other code reaches the instance through the static inst property, which is set in Awake
 * or looked up on the MainGameLogic object. One-sprite atlases are cloned under this object and
 * tracked, so DelAtlasList can clear their cache and destroy them together. It also formats large
 * numbers with a ten-thousand unit, splits comma-paired icon names and instantiates role models
 * from asset bundles for display.
 */
using UnityEngine;
using System.Collections.Generic;

public class lgAtlasMag : MonoBehaviour {
	
	static private lgAtlasMag Inst = null;
	void Awake(){
		Inst = this;
	}

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Returns the stored instance, falling back to the component on the MainGameLogic object when
	/// Awake has not run or the stored object was destroyed; it logs and returns null if neither
	/// exists.
	/// </summary>
	static public lgAtlasMag inst {
		get {
			if (!Inst) {
				GameObject temp=GameObject.Find("MainGameLogic");
				if(temp){
					Inst = temp.GetComponent<lgAtlasMag>();
				}				
				if (!Inst){
					Debug.Log("Error lgAtlasMag ");
				}
			}
			return Inst;
		}
	}
	
	public UIFont useFont;
	
	//目录
	string AtlasPath = "AtlasRoom/";
	/// <summary>
	/// Whole-atlas cache keyed by bare atlas name, filled only by GetThisAtlas(string).
	/// </summary>
	private Dictionary<string,UIAtlas> UIAtlasCopy = new Dictionary<string, UIAtlas>();

	public GameObject[] hasObj;
	
	#region 生成新atlas
	/// <summary>
	/// Cache of one-sprite atlases keyed by atlas name, underscore, sprite name; obj_UIAtlasList
	/// holds their GameObjects so DelAtlasList can destroy them.
	/// </summary>
	Dictionary<string,UIAtlas> UIAtlasList = new Dictionary<string, UIAtlas>();
	List<GameObject> obj_UIAtlasList = new List<GameObject>();
	public string UI_Plus_Atlas="UI_JM_Dungeon";
	public string UI_Plus_spriteName="UI_JM_Index_BT_Support";
	#endregion
	
	public string UI_DU_NoChoose_Atlas="UI_JM_Index_Share";
	public string UI_DU_NoChoose_spriteName="UI_JM_Index_BT_165X72";
	public string UI_DU_Choose_Atlas="UI_JM_Index_Share";
	public string UI_DU_Choose_spriteName="UI_JM_Index_BT_165X72_Active";
	
	//帮助图片用
	public string[] HelpTipAtlasName_=new string[]{
		"UI_Icon_Help_Index","UI_Icon_Help_Battle","UI_Icon_Help_Hero"
	};
	public string[] HelpTipspriteName_=new string[]{
		 "UI_Icon_Help_Index","UI_Icon_Help_Battle","UI_Icon_Help_Hero"
	};
	public string[] HelpTipTitle_=new string[]{
		"首页帮助","战斗帮助","英雄帮助","神器帮助","神殿帮助","战场1帮助","战场2帮助","副本帮助","好友帮助"
	};
	
	/// <summary>
	/// 获取这一个图集
	/// </summary>
	/// <param name="AtlasName">目录名字 Objent/UI_JM_Equip/ ..没有必要</param>
	public UIAtlas GetThisAtlas(string AtlasName)
	{
		UIAtlas atlas = null;
		
		// A load that finds nothing is still stored, so a missing atlas keeps returning null
		// without another Resources.Load.
		if(!UIAtlasCopy.ContainsKey(AtlasName))
		{
			atlas = Resources.Load(AtlasPath+AtlasName,typeof(UIAtlas)) as UIAtlas;
			UIAtlasCopy.Add(AtlasName,atlas);
		}
		else
		{
			atlas = UIAtlasCopy[AtlasName] ;
		}
		
		return atlas;
	}
	/// <summary>
	/// 获取这一个图片
	/// </summary>
	/// <param name="AtlasName">目录名字 Objent/UI_JM_Equip/ ..没有必要</param>
	/// <param name="spriteName">图片名称</param>
	public UIAtlas GetThisAtlas(string AtlasName , string spriteName)
	{
		UIAtlas atlas = null;

		// Only non-null results are added below, so a sprite that could not be cut out is tried
		// again on every call.
		if(UIAtlasList.TryGetValue(AtlasName+"_"+spriteName , out atlas)) 
		{
		}
		else
		{
			atlas=AddThisAtlas(AtlasName , spriteName);
			
			if(atlas != null)
			{
				UIAtlasList.Add(AtlasName+"_"+spriteName,atlas);
			}
		}
		
		return atlas;
	}
	/// <summary>
	/// 清除这些Alltas
	/// </summary>
	public void DelAtlasList()
	{
		int tempCount = 0;
		
		UIAtlasList.Clear();
		
		for(tempCount = 0;tempCount < obj_UIAtlasList.Count;tempCount ++)
		{
			// Detaching first removes the clone from this object's hierarchy at once, since
			// Destroy only takes effect at the end of the frame.
			obj_UIAtlasList[tempCount].transform.parent=null;
			GameObject.Destroy(obj_UIAtlasList[tempCount]);
		}
		
		obj_UIAtlasList.Clear();
	}
	/// <summary>
	/// 从原图集中截取一个图片生成新的图集
	/// </summary>
	/// <param name="AtlasName">Atlas name.</param>
	/// <param name="spriteName">Sprite name.</param>
	public UIAtlas AddThisAtlas(string AtlasName,string spriteName)
	{
		// Each call loads the source atlas and builds a fresh clone; callers that want reuse go
		// through GetThisAtlas(string, string).
		UIAtlas orAtlas = Resources.Load(AtlasPath+AtlasName,typeof(UIAtlas)) as UIAtlas;

		if(orAtlas!=null)
		{
			UIAtlas.Sprite sp1 = orAtlas.GetSprite(spriteName);
			if(sp1 == null)
			{
				return null;
			}
			// The material is cloned too, so the cut-out texture assigned below does not replace
			// the texture on the source atlas's material.
			UIAtlas tempAtlas = Instantiate(orAtlas) as UIAtlas;
			
			Material sprite = Instantiate(orAtlas.spriteMaterial) as Material;
			tempAtlas.spriteMaterial = sprite;

			// The sprite's fields are copied so the offsets applied below change only the new
			// atlas's entry.
			UIAtlas.Sprite otherSprite = new UIAtlas.Sprite();
			otherSprite.name=sp1.name;
			otherSprite.inner=sp1.inner;
			otherSprite.outer=sp1.outer;
			otherSprite.rotated=sp1.rotated;
			otherSprite.paddingLeft=sp1.paddingLeft;
			otherSprite.paddingRight=sp1.paddingRight;
			otherSprite.paddingTop=sp1.paddingTop;
			otherSprite.paddingBottom=sp1.paddingBottom;
			
			sp1=null;

			if(otherSprite != null)
			{				
				tempAtlas.spriteList.Clear();
				
				int tempWidth=(int)(otherSprite.outer.width);
				int tempHeight=(int)(otherSprite.outer.height);
				
				Texture2D temp2D = (Texture2D)tempAtlas.texture;
				
				int tempTX = temp2D.width;
				int tempYX = temp2D.height;
				
				int tempX = (int)(otherSprite.outer.xMin);
				int tempY = (int)(otherSprite.outer.yMin);
				
				// Sprite rects count y from the top of the texture while GetPixels counts rows
				// from the bottom, so the start row is texture height minus top minus sprite
				// height; a 512-high texture with a sprite at y 100 and 50 high reads from row
				// 362.
				int tempRestY=tempYX-tempY-tempHeight;
				int tempLocationX = tempX;
				// Parts past the left or bottom edge are cut off, and any size that ends up zero
				// or negative is raised to 1 pixel before the Texture2D is created.
				if(tempLocationX < 0)
				{
					tempWidth += tempLocationX;
					tempLocationX = 0;
				}
				if(tempRestY < 0)
				{
					tempHeight += tempRestY;
					tempRestY = 0;
				}
				if(tempWidth <= 0)
					tempWidth = 1;
				if(tempHeight <= 0)
					tempHeight =1;
				
				Texture2D tempTx2D = new Texture2D(tempWidth,tempHeight);	
				Color[] tempPixels2 = temp2D.GetPixels(tempLocationX,tempRestY,tempWidth,tempHeight);
				
				tempTx2D.SetPixels(tempPixels2);
				
				tempTx2D.anisoLevel=temp2D.anisoLevel;
				tempTx2D.filterMode=temp2D.filterMode;
				tempTx2D.wrapMode=temp2D.wrapMode;
				tempTx2D.mipMapBias = -1;
				
				tempAtlas.spriteMaterial.mainTexture = tempTx2D;
				tempAtlas.name=AtlasName;
				// Apply(true) uploads the pixels and rebuilds the mipmaps from them.
				tempTx2D.Apply(true);
				// Both rects are shifted by the sprite's original top-left corner so it starts at
				// 0,0 in the new texture; the clipping above does not change this offset.
				otherSprite.inner.xMin -= tempX;
				otherSprite.inner.xMax -= tempX;
				otherSprite.inner.yMin -= tempY;
				otherSprite.inner.yMax -= tempY;
							
				otherSprite.outer.xMin -= tempX;
				otherSprite.outer.xMax -= tempX;
				otherSprite.outer.yMin -= tempY;
				otherSprite.outer.yMax -= tempY;
				
				tempAtlas.spriteList.Add(otherSprite);
				tempAtlas.MarkAsDirty();
				orAtlas=null;
				tempAtlas.name = AtlasName + "_"+spriteName;

				// Parented here and recorded so DelAtlasList can find and destroy it.
				tempAtlas.gameObject.transform.parent=this.gameObject.transform;
				obj_UIAtlasList.Add(tempAtlas.gameObject);
				
				return tempAtlas;
			}
			orAtlas = null;
		}
		
		return null;
	}	
	
	/// <summary>
	/// 大数字转化为W方式显示
	/// 万以上转化为W并且保留1位小数
	/// </summary>
	/// <param name="fBigNumber">Big number.</param>
	public string transBigNubmerToWFormat(float fBigNumber)
	{

		// Only values above 10000 are scaled: 123456 gives 12.3456, printed as 12.3 followed by
		// the TenThousand string. The value 10000 itself prints as 10000, and 9999.7 is floored to
		// 9999.
		if(fBigNumber>10000)
		{
			fBigNumber=fBigNumber*0.0001f;
			return fBigNumber.ToString("0.0")+UIStringMag.inst.TenThousand;
		}
		else
		{
			return Mathf.FloorToInt(fBigNumber)+"";
		}
	}
	
	/// <summary>
	/// 大数字转化为W方式显示
	/// 万以上转化为W并且取整
	/// </summary>
	/// <param name="fBigNumber">Big number.</param>
	public string transBigNubmerToWFormat(int fBigNumber)
	{
		if(fBigNumber>10000)
		{
			// Integer division drops the remainder, so 15999 gives 1.
			fBigNumber=fBigNumber/10000;		
			return fBigNumber+UIStringMag.inst.TenThousand;
		}
		else
		{
			return ""+fBigNumber;
		}
	}
	
	public string transBigNubmerToWFormat(double fBigNumber)
	{
		if(fBigNumber>10000)
		{
			// No format string is used, so 123456 prints as 12.3456 with all its digits.
			fBigNumber=fBigNumber/10000.0d;		
			return fBigNumber+UIStringMag.inst.TenThousand;
		}
		else
		{
			return ""+fBigNumber;
		}
	}
	
	/// <summary>
	/// 根据原图集获得一个彩色显示的图集
	/// </summary>
	/// <returns>The colorful atlas.</returns>
	/// <param name="oldAtlas">Old atlas.</param>
	public static UIAtlas transNotGrayAtlas(UIAtlas oldAtlas)
	{
		if(oldAtlas==null)
		{
			return null;
		}
		// Uses the same gray shader as transGrayAtlas, found by name or loaded from Resources, and
		// returns null if neither works; the _IsColorful flag set below is what makes this copy
		// draw in color.
		Shader touming = Shader.Find("Unlit/TransparentGray");
		if (!touming)
		{
			touming = Resources.Load("shader/TransparentGray", typeof(Shader)) as Shader;
			if(!touming)
			return null;
		}
		// Copies are cached as children of one shared GrayAtlasDir object and told apart by the
		// suffixes _gray_not, _gray and _Black on the source atlas name; a child with the matching
		// name is returned instead of building another copy.
		GameObject grayAtlasDir = GameObject.Find("GrayAtlasDir");
		
		//找到图片所在位置
		if(grayAtlasDir!=null)
		{
			
			
			string AlltasName=oldAtlas.name+"_gray_not";
			
			// GetComponentsInChildren includes GrayAtlasDir itself and deeper descendants, but by
			// default skips inactive ones.
			Transform[] k22=grayAtlasDir.GetComponentsInChildren<Transform>();
			
			for(int t22=0;t22<k22.Length;t22++)
			{
				if(k22[t22].name==AlltasName)
				{
					return k22[t22].gameObject.GetComponent<UIAtlas>();
				}
			}
		}
		
		
		//没有找到 创建
		
		UIAtlas tempAtlas = (UIAtlas)UnityEngine.Object.Instantiate(oldAtlas);
		// The directory object is created only when the first copy is needed.
		if (!grayAtlasDir)
		{
			grayAtlasDir = new GameObject("GrayAtlasDir");
		}
		
		tempAtlas.transform.parent = grayAtlasDir.transform;
		
		// The material is cloned so the shader swap leaves the source atlas untouched.
		Material newMat = (Material)UnityEngine.Object.Instantiate(tempAtlas.spriteMaterial);
		newMat.shader = touming;
		newMat.SetFloat("_IsColorful", 1);
		newMat.SetTexture("_MainTex2",null );
		tempAtlas.spriteMaterial = newMat;
		
		tempAtlas.name=oldAtlas.name+"_gray_not";
		
		return tempAtlas;
	}
	
	//显示灰色的图片
	public static UIAtlas transGrayAtlas(UIAtlas oldAtlas)
	{
		
		
		if(oldAtlas==null)
		{
			return null;
		}
		// Same lookup-or-create flow as transNotGrayAtlas, but the cloned material only gets the
		// gray shader and keeps its other properties.
		Shader touming = Shader.Find("Unlit/TransparentGray");
		if (!touming)
		{
			touming = Resources.Load("shader/TransparentGray", typeof(Shader)) as Shader;
			if(!touming)
			return null;
		}
		GameObject grayAtlasDir = GameObject.Find("GrayAtlasDir");
		
		//找到图片所在位置
		if(grayAtlasDir!=null)
		{
			
			
			string AlltasName=oldAtlas.name+"_gray";
			
			Transform[] k22=grayAtlasDir.GetComponentsInChildren<Transform>();
			
			for(int t22=0;t22<k22.Length;t22++)
			{
				if(k22[t22].name==AlltasName)
				{
					return k22[t22].gameObject.GetComponent<UIAtlas>();
				}
			}
		}
		
		
		//没有找到 创建
		
		UIAtlas tempAtlas = (UIAtlas)UnityEngine.Object.Instantiate(oldAtlas);
		if (!grayAtlasDir)
		{
			grayAtlasDir = new GameObject("GrayAtlasDir");
		}
		
		tempAtlas.transform.parent = grayAtlasDir.transform;
		
		Material newMat = (Material)UnityEngine.Object.Instantiate(tempAtlas.spriteMaterial);
		newMat.shader = touming;
		
		tempAtlas.spriteMaterial = newMat;
		
		tempAtlas.name=oldAtlas.name+"_gray";
		
		return tempAtlas;
	}
	
	
	
	/// <summary>
	/// 将原有图片变成黑色图片
	/// </summary>
	/// <returns>The black atlas.</returns>
	/// <param name="oldAtlas">Old atlas.</param>
	public static UIAtlas transBlackAtlas(UIAtlas oldAtlas)
	{
		if(oldAtlas==null)
		{
			return null;
		}
		// Uses the black shader and the _Black suffix, and shares the GrayAtlasDir cache with the
		// gray copies.
		Shader touming = Shader.Find("Unlit/TransparentBlack");
		if (!touming)
		{
			touming = Resources.Load("shader/TransparentBlack", typeof(Shader)) as Shader;
			if(!touming)
			return null;
		}
		GameObject grayAtlasDir = GameObject.Find("GrayAtlasDir");
		
		//找到图片所在位置
		if(grayAtlasDir!=null)
		{
			
			
			string AlltasName=oldAtlas.name+"_Black";
			
			Transform[] k22=grayAtlasDir.GetComponentsInChildren<Transform>();
			
			for(int t22=0;t22<k22.Length;t22++)
			{
				if(k22[t22].name==AlltasName)
				{
					return k22[t22].gameObject.GetComponent<UIAtlas>();
				}
			}
		}
		
		
		//没有找到 创建
		
		UIAtlas tempAtlas = (UIAtlas)UnityEngine.Object.Instantiate(oldAtlas);
		if (!grayAtlasDir)
		{
			grayAtlasDir = new GameObject("GrayAtlasDir");
		}
		
		tempAtlas.transform.parent = grayAtlasDir.transform;
		
		Material newMat = (Material)UnityEngine.Object.Instantiate(tempAtlas.spriteMaterial);
		newMat.shader = touming;
		tempAtlas.spriteMaterial = newMat;
		
		tempAtlas.name=oldAtlas.name+"_Black";
		
		return tempAtlas;
	}
	
	
	//字符串切割
	public static string anlyIconName(string name, int atlasIcon)
	{
		// Expects exactly one comma: for A,B an atlasIcon below 1 picks A and any other value
		// picks B, while A alone or A,B,C logs and returns null.
		string[] tempNames =name.Split(new char[]{','} );
		if(tempNames.Length == 2)
		{
			if(atlasIcon < 1)
			{
				return tempNames[0];
			}
			return tempNames[1];
		}
		else
		{
			Debug.Log("道具图标把对啊,写毕了~.....");
			return null;
		}
	}
	
	// 返回默认icon名称
	public static string anlyDefaultIconName()
	{
		return "UI_Icon_None";
	}
	
	// 返回默认icon  Atlas
	public static string anlyDefaultIconAtlasName()
	{
		return "UI_Icon_InventoryEquip";
	}
	/// <summary>
	/// 生成英雄
	/// </summary>
	/// <param name="role">Role.</param>
	/// <param name="farentobj">Farentobj.</param>
	/// <param name="zeroPos">If set to <c>true</c> zero position.</param>
	public GameObject creatrole(normalRoleBase role , GameObject farentobj , bool zeroPos = false)
	{
		// Forwards with display style 1.
		return creatrole(role , farentobj , zeroPos , 1);
	}
	/// <summary>
	/// 生成英雄
	/// </summary>
	/// <param name="role">Role.</param>
	/// <param name="farentobj">Farentobj.</param>
	/// <param name="zeroPos">If set to <c>true</c> zero position.</param>
	public GameObject creatrole(normalRoleBase role , GameObject farentobj , bool zeroPos , int yangShi)
	{
		GameObject rtn=null;
		
		if(role == null)
		{ 
			Debug.LogError("创建角色模型不能为null");
			return null;
		}
		string fun=role.prop.fbxName;
		// Loads the model prefab named by the role's fbxName from the Role bundle folder; a null
		// result returns before the explorer flag is set.
		GameObject obj=resourceBundleMgr.myInst.createObjectFromAssetBundle("/ResourcesBundles/Role/",fun,false);
		
		if(obj == null){
			return null;
		}
		// The static explorer flag is set only around instantiation and setup, and it is cleared
		// before returning on both the success and the rejected path.
		xdRolePropSpc.xdRoleExplorer.g_Explorer=true;
		rtn=Instantiate(obj) as GameObject;
		
		resourceBundleMgr.myInst.addAssetBundle(fun);
		
		// Slot 1 of the equipment list is read as the weapon; an empty slot leaves weaponName
		// empty.
		equipBase weapon =role.list_equip[1];
		// The local is never constructed, so every field must be assigned before it is passed on.
		xdRolePropSpc.exmodeInputTyp tempRtn;
		tempRtn.weaponName = string.Empty;
		tempRtn.objParent=farentobj;
		tempRtn.yangShi=yangShi;
		tempRtn.zeroPos = zeroPos;
		if(weapon!=null)
		{
			tempRtn.weaponName = weapon.data.fbxName;
		}
		// Expects a direct child named lbi on the instance; both setup messages go to that child.
		GameObject tempLbi=rtn.transform.Find("lbi").gameObject;
		
		if(tempLbi.GetComponent("xdBaseRoleLogic"))
		{
			// Setup must run before activation, in this order.
			tempLbi.SendMessage("initForExplorer",tempRtn);
			tempLbi.SendMessage("explorerModeSetActive");
		}
		else
		{
			// Without the role logic component, the bundle name and instance are handed to
			// removeBundle and null is returned.
			resourceBundleMgr.myInst.removeBundle(fun,rtn);
			rtn=null;
		}
		
		xdRolePropSpc.xdRoleExplorer.g_Explorer=false;
		return rtn;
		
	}
	
	/// <summary>
	/// 生成英雄
	/// </summary>
	/// <param name="fbxName">Fbx name.</param>
	/// <param name="farentobj">Farentobj.</param>
	/// <param name="yangShi">Yang shi.</param>
	public GameObject creatrole(string fbxName , GameObject farentobj ,  int yangShi)
	{
		GameObject rtn=null;
		
		if(fbxName == string.Empty)
		{ 
			Debug.LogError("创建角色模型不能为null");
			return null;
		}
		// Same flow as the role overload, but with no weapon and zeroPos always true; only the
		// empty string is rejected up front.
		GameObject obj=resourceBundleMgr.myInst.createObjectFromAssetBundle("/ResourcesBundles/Role/",fbxName,false);
		
		if(obj == null){
			return null;
		}
		xdRolePropSpc.xdRoleExplorer.g_Explorer=true;
		rtn=Instantiate(obj) as GameObject;
		
		resourceBundleMgr.myInst.addAssetBundle(fbxName);
		
		xdRolePropSpc.exmodeInputTyp tempRtn;
		tempRtn.weaponName = string.Empty;
		tempRtn.objParent=farentobj;
		tempRtn.yangShi=yangShi;
		tempRtn.zeroPos = true;
		
		GameObject tempLbi=rtn.transform.Find("lbi").gameObject;
		
		if(tempLbi.GetComponent("xdBaseRoleLogic"))
		{
			tempLbi.SendMessage("initForExplorer",tempRtn);
			tempLbi.SendMessage("explorerModeSetActive");
		}
		else
		{
			resourceBundleMgr.myInst.removeBundle(fbxName,rtn);
			rtn=null;
		}
		
		xdRolePropSpc.xdRoleExplorer.g_Explorer=false;
		return rtn;
		
	}

}
