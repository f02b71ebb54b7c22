/*
 * Shows one role's 3D model at a time, loading it from an asset bundle, and rotates it on drag.
 * Ins is set in Awake, so it is null until this component wakes. Outside test mode the model's
 * child "lbi" is driven by SendMessage; in test mode the object is parented and rotated here
 * directly. Hiding through setVisible(false) destroys the model unless dontDelete is set.
 */
using UnityEngine;

public class showRoleMgr : MonoBehaviour
{
	private static showRoleMgr _ins = null;
	public static showRoleMgr Ins {
		get {
			return _ins;
		}
	}
	
	[HideInInspector]
	public GameObject 		curObj;
	public GameObject		objParent;
	public bool				bIsTestMode	= false;
	public bool				dontDelete 	= false;
	private float			explModeRotAngle = 0f;
	private string 			moduleName = string.Empty;
	private bool			isInit = false;
	private normalRoleBase	nowshowrole = null;
	void Awake()
	{
		_ins	= this;
	}
	
	void Start () {
		
	}
	
	void Update () {
		if ( !isInit  )
		{
			isInit	= true;
		}
	}
	
	void OnDrag(Vector2 delta)
	{
		if ( curObj )
		{
			if ( !bIsTestMode )
			{
				curObj.transform.Find("lbi").SendMessage( "explorerModeRotRole", -delta.x );
			}
			else
			{
				// Keeps the angle within 0–360 with one wrap per call: 350 dragged by -20 gives
				// 370, then 10; 5 dragged by 10 gives -5, then 355.
				explModeRotAngle += -delta.x;
				if(explModeRotAngle>360)
				{
					explModeRotAngle-=360;
				}
				if(explModeRotAngle<0)
				{
					explModeRotAngle=(360+explModeRotAngle);
				}
				Quaternion rotY = Quaternion.AngleAxis(explModeRotAngle, Vector3.up);
				// A zero-degree X rotation, so only the Y angle shapes the result.
				Quaternion rotX = Quaternion.AngleAxis(  0f , Vector3.right);
				curObj.transform.localRotation = rotX * rotY;
			}
		}
	}

	public bool load3DModel( normalRoleBase role , bool force )
	{
		setVisible(true);
		if( null == role )
		{
			Debug.LogError("创建角色模型不能为null");
			return false;
		}

		// Reuse applies only when not forced, the same role and quality are shown and the model
		// still exists. After a hide has destroyed it, curObj is null and the model is rebuilt.
		if ( !force && null != nowshowrole && nowshowrole == role && nowshowrole.prop.quality == role.prop.quality && curObj != null ) {
			curObj.SetActive(true);
			curObj.transform.Find("lbi").SendMessage("explorerModeSetActive");
			return true;
		}

		if ( !bIsTestMode ) {
			if( null != curObj ){
				// Activated first because Unity does not deliver SendMessage to inactive objects,
				// so DestroySelf would otherwise be lost.
				curObj.SetActive(true);
				curObj.transform.Find("lbi").SendMessage("DestroySelf");
				DestroyModel();
				curObj = null;
				nowshowrole = null;
			}
		}else{

		}

		string mname = role.prop.fbxName;

		GameObject obj = resourceBundleMgr.myInst.createObjectFromAssetBundle("/ResourcesBundles/Role/",mname,false);

		// In normal mode the previous model is already gone at this point, so a failed load leaves
		// nothing shown.
		if(null == obj)
		{
		    return false;
		}
		
		// The flag is raised around instantiation and setup and cleared at the end, with no return
		// in between.
		xdRolePropSpc.xdRoleExplorer.g_Explorer = true;
		curObj = Instantiate(obj) as GameObject;
        resourceBundleMgr.myInst.addAssetBundle(mname);
		moduleName = mname;
		

		// Slot 1 of list_equip supplies the weapon; an empty slot leaves weaponName empty.
		equipBase equip 		= role.list_equip[1];
		xdRolePropSpc.exmodeInputTyp data;
        data.weaponName = string.Empty;
		data.objParent			= objParent;
		data.yangShi			= 0;
		data.zeroPos			= false;
		
		if(null != equip){
			data.weaponName 	= equip.data.fbxName;
		}

		if ( !bIsTestMode ) {
			GameObject logicbase 	= curObj.transform.Find("lbi").gameObject;
			if(null != logicbase.GetComponent("xdBaseRoleLogic"))
			{
				logicbase.SendMessage("initForExplorer", data);
			}
			else
			{
				resourceBundleMgr.myInst.removeBundle(mname,curObj);
				curObj  = null;
			}
		} else {
			curObj.transform.parent			= objParent.transform;
			curObj.transform.localPosition	= Vector3.zero;
			curObj.transform.localScale		= Vector3.one;
			curObj.transform.Rotate(new Vector3(0,-180,0));//透明贴图需要反转
		}

		xdRolePropSpc.xdRoleExplorer.g_Explorer = false;
		
		nowshowrole = role;
		return true;
	}
	
	public void setVisible( bool visible ){
		
		if ( visible ) {
			if( null != curObj ){
                curObj.SetActive(true);
			}
		}else{
			if ( !dontDelete && null != curObj ) {
				curObj.SetActive(true);
				curObj.transform.Find("lbi").SendMessage("DestroySelf");
				DestroyModel();
				curObj = null;
			}
			
			// dontDelete protects only a single hide, since every hide resets it.
			dontDelete = false;
		}

		this.gameObject.SetActive(visible);
		if ( visible && curObj != null ) {
			curObj.transform.Find("lbi").SendMessage("explorerModeSetActive");
		}
	}
	
	public void DestroyModel()
	{
		if( null != curObj )
		{
			// curObj itself is not cleared here; callers set it to null afterwards.
			curObj.transform.parent		= null;
			curObj.transform.localPosition =  Vector3.zero;

			resourceBundleMgr.myInst.removeBundle( moduleName, curObj );
		}
	}
}
