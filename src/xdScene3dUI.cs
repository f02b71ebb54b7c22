/*
 * Owns the scene-space 3D markers: the eye particle, the walk-target particle, the green and red
 * selection rings, and the skill range and AOE discs. Each marker is a static, lazily instantiated
 * prefab created on first access, mostly parented under the terrain, and starts inactive. The show
 * methods toggle a marker and remember which role it belongs to. Update then keeps the markers
 * following those roles or the cursor, and hides the walk mark once its particles end. A component
 * added to "mainMap" on first access serves as the instance.
 */
using UnityEngine;

public class xdScene3dUI : MonoBehaviour
{	
	public static xdScene3dUI Inst;
	
	public static xdScene3dUI inst 
	{
		get
		{
			// Unity's null check also treats a destroyed component as missing, so the component is
			// re-added after a scene reload.
			if( !Inst )
			{
				GameObject obj = GameObject.Find("mainMap");
				Inst = obj.AddComponent<xdScene3dUI>();
			}
			return Inst;
		}
	}
	
	static ParticleSystem mEyeMarkPar;
	static ParticleSystem mWalkConfigMarkPar;
	static GameObject mWalkConfigMark;
	
	static GameObject mSelectShowGreen;
	static GameObject mSelectShowRed;
		
	static GameObject mRangeShowControl;
	static GameObject mAoeShowControl;
	
	public static readonly float SELECTCTRL_OFFSET_Y = 0.1f;
	
	public static ParticleSystem eyeMarkPar
	{
		get
		{
			if( !mEyeMarkPar )
			{
				GameObject eyeConfigMarkPerfab = (GameObject)Resources.Load( "Par/Eye_A", typeof(GameObject) );
				mEyeMarkPar = ((GameObject)Instantiate(eyeConfigMarkPerfab, Vector3.zero, Quaternion.identity)).GetComponent<ParticleSystem>();
				// Parented to nothing. setEyeMark later attaches it to a role mount or to the GUI
				// group.
				mEyeMarkPar.gameObject.layer = LayerMask.NameToLayer("scene3dUI");

				mEyeMarkPar.gameObject.transform.parent = null;
				mEyeMarkPar.gameObject.name = "eyeConfigMark";
				mEyeMarkPar.gameObject.SetActive(false);				
			}
			return mEyeMarkPar;
		}
	}
	
	public static GameObject walkConfigMark
	{
		get
		{
			if( !mWalkConfigMark )
			{
				sceneZoneManager terMgr = sceneZoneManager.inst;
				// Returns null while the scene has no terrain. mWalkConfigMarkPar is only assigned
				// here, so it stays unset until this succeeds.
				if( terMgr.terrain != null )
				{
					GameObject eyeConfigMarkPerfab = (GameObject)Resources.Load( "Par/Bat_Move_A", typeof(GameObject) );
					mWalkConfigMark = (GameObject)Instantiate( eyeConfigMarkPerfab  );
					mWalkConfigMark.layer = LayerMask.NameToLayer("scene3dUI");
					mWalkConfigMark.transform.parent = terMgr.terrain.transform;
					mWalkConfigMark.name = "walkConfigMark";
					mWalkConfigMarkPar = mWalkConfigMark.particleSystem;
					Transform[] trans = mWalkConfigMark.GetComponentsInChildren<Transform>();
					// Copies the layer down to every child so the whole effect renders with the
					// scene3dUI camera settings.
					for(int i=0; i<trans.Length; i++ )
					{
						trans[i].gameObject.layer = mWalkConfigMark.layer;
					}
					mWalkConfigMark.SetActive(false);
				}
			}
			return mWalkConfigMark;
		}
	}
		
	public static GameObject selectShowGreen
	{
		get
		{
			if( !mSelectShowGreen )
			{
				// Requires sceneZoneManager.inst.terrain to exist, because the ring is parented to
				// it without a check. The red ring, range and AOE getters below have the same
				// requirement.
				sceneZoneManager terMgr = sceneZoneManager.inst;
				GameObject perfabRes = (GameObject)Resources.Load( "Other/UI_Select_Green", typeof(GameObject) );
				mSelectShowGreen = (GameObject)Instantiate(perfabRes);
				mSelectShowGreen.layer = LayerMask.NameToLayer("TransparentFX");
				mSelectShowGreen.transform.parent = terMgr.terrain.transform;
				mSelectShowGreen.name = "selectShowGreen";
				mSelectShowGreen.SetActive(false);
				
			}
			
			return mSelectShowGreen;
		}
	}
	
	public static GameObject selectShowRed
	{
		get
		{
			if( !mSelectShowRed )
			{
				sceneZoneManager terMgr = sceneZoneManager.inst;
				GameObject perfabRes = (GameObject)Resources.Load( "Other/UI_Select_Red", typeof(GameObject) );
				mSelectShowRed = (GameObject)Instantiate(perfabRes);
				mSelectShowRed.layer = LayerMask.NameToLayer("TransparentFX");
				mSelectShowRed.transform.parent = terMgr.terrain.transform;
				mSelectShowRed.name = "selectShowRed";
				mSelectShowRed.SetActive(false);
				
			}
			
			return mSelectShowRed;
		}
	}

	public static GameObject rangeShowControl
	{
		get
		{
			if(!mRangeShowControl)
			{
				sceneZoneManager terMgr = sceneZoneManager.inst;
				GameObject perfabRes = (GameObject)Resources.Load( "Other/UI_Spell_Range01", typeof(GameObject) );
				mRangeShowControl = (GameObject)Instantiate(perfabRes);
				mRangeShowControl.layer = LayerMask.NameToLayer("scene3dUI");
				mRangeShowControl.transform.parent = terMgr.terrain.transform;
				mRangeShowControl.name = "rangeShowControl";
				mRangeShowControl.SetActive(false);
				
			}
			
			return mRangeShowControl;
		}
	}
	
	public static GameObject aoeShowControl
	{
		get
		{
			if(!mAoeShowControl)
			{
				sceneZoneManager terMgr = sceneZoneManager.inst;
				GameObject perfabRes = (GameObject)Resources.Load( "Other/UI_Spell_AOE01", typeof(GameObject) );
				mAoeShowControl = (GameObject)Instantiate(perfabRes);
				mAoeShowControl.layer = LayerMask.NameToLayer("scene3dUI");
				mAoeShowControl.transform.parent = terMgr.terrain.transform;
				mAoeShowControl.name = "aoeShowControl";
				mAoeShowControl.SetActive(false);
				
			}
			
			return mAoeShowControl;
		}
	}
	
	
		
	public void setWalkMark( Vector3 pos )
	{
		// Reads walkConfigMark first so the particle reference is set. Stop, Clear and Play
		// restart the effect from the start on every new click.
		walkConfigMark.transform.position = pos;
		walkConfigMark.SetActive(true);
		mWalkConfigMarkPar.Stop();
		mWalkConfigMarkPar.Clear();
		mWalkConfigMarkPar.Play();
	}
	
	public void setEyeMark( GameObject footMan )
	{
		if( footMan == null )
		{
			// A null footMan detaches the eye effect onto the GUI group and hides it.
			eyeMarkPar.transform.parent = xdBattleSceneLeader.Inst.guiGroup.transform;
			
			eyeMarkPar.gameObject.SetActive(false);
			eyeMarkPar.Stop();
			eyeMarkPar.Clear();
		}
		else
		{
			// Expects a child named "lbi" carrying the role logic. The effect is attached to mount
			// 0 with an identity local transform, so it follows that mount.
			xdBaseRoleLogic Lg = footMan.transform.FindChild("lbi").GetComponent<xdBaseRoleLogic>();
			GameObject mount = Lg.getFootManMount(0);
			eyeMarkPar.transform.parent = mount.transform;
			eyeMarkPar.transform.localPosition = Vector3.zero;
			eyeMarkPar.transform.localRotation = Quaternion.identity;
			eyeMarkPar.transform.localScale = Vector3.one;
			eyeMarkPar.gameObject.SetActive(true);
			eyeMarkPar.Stop();
			eyeMarkPar.Clear();
			eyeMarkPar.Play();
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void destroySelf()
	{
		// Only clears references and does not destroy the objects. After this, each getter
		// instantiates a fresh copy.
		Inst = null;
		
		mEyeMarkPar = null;
		mWalkConfigMarkPar = null;
		mWalkConfigMark =  null;
		
		mSelectShowGreen =  null;
		mSelectShowRed =  null;
		
		mRangeShowControl =  null;
		mAoeShowControl = null;
		
		applyAoeUiLg = null;
		applySelectUiRedLg = null;
		applySelectUiGreenLg = null;
	}
	
	/// <summary>
	/// Roles whose rings selectUiUpdate keeps moving. A null value stops the following.
	/// </summary>
	xdBaseRoleLogic applySelectUiGreenLg;
	xdBaseRoleLogic applySelectUiRedLg;
	/// <summary>
	/// Ignored unless the call is for the local player. size scales the ring on x and z only. A
	/// role in a special state is placed at spcParamV[0] instead of pos, then lifted 0.1 above the
	/// ground.
	/// </summary>
	public void showSelectGreenUI( xdBaseRoleLogic Lg, bool isPlayerSelf, bool show, float size, Vector3 pos )
	{
		if( !isPlayerSelf )
			return;
		
		selectShowGreen.SetActive( show );
		if( show )
		{
			selectShowGreen.transform.localScale = new Vector3(size,1f,size);
			Vector3 _pos;
			if( Lg.roleSpclState != enuRoleSpclMode.nl )
			{
				_pos = Lg.spcParamV[0];
			}
			else
			{
				_pos = pos;
			}
			_pos.y += SELECTCTRL_OFFSET_Y;
			selectShowGreen.transform.position = _pos;
			applySelectUiGreenLg = Lg;
		}
		else
		{
			applySelectUiGreenLg = null;
		}
	}
	
	public void showSelectRedUI( xdBaseRoleLogic Lg, bool isPlayerSelf, bool show, float size, Vector3 pos )
	{
		if( !isPlayerSelf )
			return;
		
		selectShowRed.SetActive( show );
		if( show )
		{
			selectShowRed.transform.localScale = new Vector3(size,1f,size);
			Vector3 _pos;
			if( Lg.roleSpclState != enuRoleSpclMode.nl )
			{
				_pos = Lg.spcParamV[0];
			}
			else
			{
				_pos = pos;
			}
			_pos.y += SELECTCTRL_OFFSET_Y;
			selectShowRed.transform.position = _pos;
			applySelectUiRedLg = Lg;
		}
		else
		{
			applySelectUiRedLg = null;
		}
	}
	
	/// <summary>
	/// Shares applyAoeUiLg with showSkillAoeUi, so hiding either indicator clears the role that
	/// both follow.
	/// </summary>
	public void showSkillRangeUi( xdBaseRoleLogic Lg, bool isPlayerSelf, bool show, float size, Vector3 pos )
	{
		if( !isPlayerSelf )
			return;
		
		rangeShowControl.SetActive( show );
		if( show )
		{
			rangeShowControl.transform.localScale = new Vector3(size,1f,size);
			rangeShowControl.transform.position = pos;
			applyAoeUiLg = Lg;
		}
		else
		{
			applyAoeUiLg = null;
		}
	}
	
	public void showSkillAoeUi( xdBaseRoleLogic Lg, bool isPlayerSelf, bool show, float size, Vector3 pos )
	{
		if( !isPlayerSelf )
			return;
		
		aoeShowControl.SetActive( show );
		if( show )
		{
			aoeShowControl.transform.localScale = new Vector3(size,1f,size);
			aoeShowControl.transform.position = pos;
			applyAoeUiLg = Lg;
		}
		else
		{
			applyAoeUiLg = null;
		}
	}
	
	xdBaseRoleLogic applyAoeUiLg;
	/// <summary>
	/// Runs each frame and moves each visible ring to its role's special-state point, or otherwise
	/// to its footMan.
	/// </summary>
	void selectUiUpdate()
	{
		if( applySelectUiGreenLg && selectShowGreen.activeSelf )
		{
			Vector3 _pos;
			if( applySelectUiGreenLg.roleSpclState != enuRoleSpclMode.nl )
			{
				_pos = applySelectUiGreenLg.spcParamV[0];
			}
			else
			{
				_pos = applySelectUiGreenLg.footMan.transform.position;
			}
			_pos.y += SELECTCTRL_OFFSET_Y;
			selectShowGreen.transform.position = _pos;
		}
		
		if( applySelectUiRedLg && selectShowRed.activeSelf )
		{
			Vector3 _pos;
			if( applySelectUiRedLg.roleSpclState != enuRoleSpclMode.nl )
			{
				_pos = applySelectUiRedLg.spcParamV[0];
			}
			else
			{
				_pos = applySelectUiRedLg.footMan.transform.position;
			}
			_pos.y += SELECTCTRL_OFFSET_Y;
			selectShowRed.transform.position = _pos;
		}
	}
	
	/// <summary>
	/// The AOE disc follows the ground point under the mouse from getCursorSelect. The range disc
	/// stays centred on the role's footMan.
	/// </summary>
	void showSkillUiUpdate()
	{
		if( !applyAoeUiLg )
			return;
				
		if( aoeShowControl.activeSelf )
		{
			Vector3 pos_;
			applyAoeUiLg.getCursorSelect(Input.mousePosition, out pos_, false );
			aoeShowControl.transform.position = pos_;
		}
		if( rangeShowControl.activeSelf )
		{
			rangeShowControl.transform.position = applyAoeUiLg.footMan.transform.position;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Hides the walk mark once its particle system has finished, so it is not left visible
		// between clicks.
		if( walkConfigMark && walkConfigMark.activeSelf && !mWalkConfigMarkPar.IsAlive())
		{
			walkConfigMark.SetActive(false);
		}
		
		selectUiUpdate();
		
		showSkillUiUpdate();
		
	}
}
