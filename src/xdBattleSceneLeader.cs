/*
 * Coordinates battle-scene loading and builds battle role objects for a Unity game, living on a
 * persistent "MainGameLogic" object reached through the inst getter. A load starts with
 * loadBattleScene, goBackGameScene or goBackMainScene, which switch to "loadingScene" and set
 * loadState. Update then waits for CB_LoadingFinish, starts an async load coroutine that holds
 * scene activation until the progress bar is full, and calls initLoadedMap to instantiate the
 * camera, GUI and role folders. During a battle, createRole and copyCreateRole either reuse a
 * pooled object from sceneZoneManager.recycleObjList or instantiate one from an asset bundle, copy
 * stats into its propIO, and then notify the callbacks in funcByRoleCreateList.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class xdBattleSceneLeader : MonoBehaviour
{
	/// <summary>
	/// Cached instance. OnDestroy and initMainScene reset it to null, so the next inst access
	/// searches or rebuilds it.
	/// </summary>
	public static xdBattleSceneLeader Inst;
	
	/// <summary>
	/// Lazily finds the component on the object named "MainGameLogic". If that object is missing it
	/// is created, and if the component is missing it is added, so callers never get null from this
	/// getter.
	/// </summary>
	public static xdBattleSceneLeader inst
	{
		get
		{
			if(!Inst)
			{
				GameObject lgHou = GameObject.Find("MainGameLogic");
			    if(lgHou)
				{
					Inst = lgHou.GetComponent<xdBattleSceneLeader>();
				}
				if(!Inst)
				{
					//如果没有找到,就创建一个
					if(lgHou == null)
					{
						lgHou = new GameObject("MainGameLogic");
					}
					Inst = lgHou.gameObject.AddComponent<xdBattleSceneLeader>();
				}
			}
			return Inst;
		}
	}
	/// <summary>
	/// Shared asset-bundle manager, set once in Awake to the same object as resourceBundleMgr.inst.
	/// Every role instantiation in this class goes through it.
	/// </summary>
	public static resourceBundleMgr instResBundleMgr;

	//装入界面的图片,用一个字段控制,	用正则表达式去识别,这些名字的第一个
	public List<string> loadPicName = new List<string>();

	/// <summary>
	/// Signature of the hooks invoked at the end of the full createRole overload, each receiving
	/// the role just built.
	/// </summary>
	public delegate void funcByRoleCreate(xdBaseRoleLogic createWho);
	/// <summary>
	/// Hooks run in list order after each createRole call. loadBattleScene clears the list, so
	/// registrations last for one battle load only.
	/// </summary>
	public List<funcByRoleCreate> funcByRoleCreateList = new List<funcByRoleCreate>();

	/// <summary>
	/// Loaded once on the first loadBattleScene and then kept for the life of the process, because
	/// it is static and only loaded while null.
	/// </summary>
	public static Texture2D uiSkillIconCutTex=null;
	
	/// <summary>
	/// Held true only while cycleSelfDirect runs during role setup, so other code that reads it can
	/// tell initialisation from a real death cycle.
	/// </summary>
	public bool initDead;
	   
	Terrain mainMap;
	//计算开始设置
	int loadState;
	/// <summary>
	/// Number of retries initLoadedMap has spent waiting for the minimap texture. It is reset per
	/// loadBattleScene, and after 10 retries the client re-logs in.
	/// </summary>
	int excWaitReloadCount;
	/// <summary>
	/// Seconds left before the next retry in loadState 41. Update counts it down with
	/// Time.deltaTime.
	/// </summary>
	float excWaitReloadAge;

	/// <summary>
	/// Update starts the queued scene load only after this exceeds 1. Loads reset it to 0 and
	/// CB_LoadingFinish sets it to 2.
	/// </summary>
	float loadPrevWaitAge;
    private float screenRadio = 1.0f;
    /// <summary>
    /// Scene name of the battle map being loaded. It is used both for the async level load and to
    /// pick the loading and minimap pictures by substring.
    /// </summary>
    private string mMapName = string.Empty;
	
	public GameObject cameraGroup;
	public GameObject guiGroup;
	public GameObject roleInfoGuiGroup;
	
	/// <summary>
	/// Parent for every role object created here. initLoadedMap instantiates it, and createRole
	/// looks it up by name if it is missing.
	/// </summary>
	public GameObject roleDir;
    /// <summary>
    /// Pending async level load. Update polls it in loadState 40, and the load coroutines use it to
    /// hold activation.
    /// </summary>
    public AsyncOperation async;
	
	public worldPlayer thisHelper;
    /// <summary>
    /// Tri-state: 1 means the helper is a friend, -1 means not a friend, and 0 means no helper is
    /// set, as reset by SetHelpRoleNull and goBackMainScene.
    /// </summary>
    public int IsFriend = 0;
	
	public pkPlayer thisPKRole;
	
	public DUType_ NowDuType = DUType_.Normal;	//副本类型
	
	public int shiliantype = -1;	//试炼的类型
	public int TihuanId = -1; //替换ID
	public int ZY_Type = -1; //援助战斗
    public int islastMap = 0;//是否最后一关
    public int PkYzId = -1;  //Pk要援助的

    public int Boss_Id = -1;  //Boss的SID
    public int Boss_Lav = -1; //Boss的等级
    public double Boss_NowHp = -1; //Boss的当前血量

    public string TrainStr = string.Empty;  //试炼的信息
	
	/// <summary>
	/// Map being loaded or played. initLoadedMap reads its describe and sub_level_id, and
	/// goBackMainScene clears it.
	/// </summary>
	private mapBaseInfo NowBattleMap;
	
	// 加载情况,图片,进度等等

	loadingProcessBar processLg;

    /// <summary>
    /// False while the loading screen still needs its pictures, bar and tip set. Update keeps
    /// calling startLoadingScene until that call finds the loading camera and sets this back to
    /// true.
    /// </summary>
    private bool LoadingSceneSet = true;
	
	/// <summary>
	/// Minimap texture applied to XD_MiniMap in initLoadedMap. A null value there triggers the
	/// delayed reload path.
	/// </summary>
	private Texture bkTexMini;
	/// <summary>
	/// Resources path last tried for bkTexMini, so initLoadedMap can retry the same path.
	/// </summary>
	public string finalBkTexMini = string.Empty;
	
	void debug_CreatBattleSceneLogic()
	{
	}
	
	/// <summary>
	/// Hands the current map and dungeon type to xdMapInfoBulider. initLoadedMap calls it only
	/// after the camera, GUI and role folders exist.
	/// </summary>
	void CreatBattleSceneLogic()
	{
		xdMapInfoBulider.inst.openSceneLogic(true,NowBattleMap,NowDuType);
	}
	
	/// <summary>
	/// Builds a copy of orgRole on skillManLg's camp at orgRole's position. It uses the last
	/// transformed model if orgRole has one, and turns orgRole's current final stats into the
	/// copy's base stats. It returns null when no model name is known.
	/// </summary>
	public xdBaseRoleLogic copyCreateRole(xdBaseRoleLogic orgRole,xdBaseRoleLogic skillManLg)
	{
		xdRolePropIOPut orgProp = orgRole.propIO;
		bool isTrans = false;
		string orgModuleName = string.Empty;
		// A non-empty moduleTransNameList means the role is transformed. Its last entry is the
		// current form, and such models load from the transRole bundle folder.
		if(orgRole.moduleTransNameList.Count > 0)
		{
			orgModuleName = orgRole.moduleTransNameList[orgRole.moduleTransNameList.Count -1];
			isTrans = true;
		}
		else
		{
			orgModuleName = orgRole.moduleName;
			isTrans = false;
		}
		// Without a model name there is nothing to search for or load, so no copy is made.
		if(orgModuleName == string.Empty)
		{
			return null;
		}

		//==================================

		xdBaseRoleLogic returnRoleLogic = null;
		GameObject thisOne = null;

		sceneZoneManager mgr = sceneZoneManager.inst;

		xdMapZoneSpc.zoneObjectTyp temp;
		// Reuses the first pooled object whose name contains the model name and that is not
		// reserved. Matching is by substring, so "orc" also matches an object named "orc_king__3".
		for(int i = 0;i < mgr.recycleObjList.Count;i++ )
		{
			temp = mgr.recycleObjList[i];
			if(temp.obj.name.Contains(orgModuleName))
			{
				if(temp.ftLg.mBodyReserve == true)
				{
					continue;
				}
				thisOne = temp.obj;
				returnRoleLogic = thisOne.transform.FindChild("lbi").GetComponent<xdBaseRoleLogic>();

				thisOne.transform.parent = roleDir.transform;
				// Pooled names take the form model + "__" + counter, for example "goblin__17". The
				// shared createInstCount goes up after each use, so the names stay distinct.
				thisOne.name = returnRoleLogic.moduleName + "__" + sceneZoneManager.inst.createInstCount;
				sceneZoneManager.inst.createInstCount++;
				break;
			}
		}
		//====
		if(returnRoleLogic == null)
		{
			// Nothing suitable was in the pool, so a new instance is loaded from the asset bundle.
			// The role logic lives on its "lbi" child, which becomes thisOne.
			thisOne = instResBundleMgr.createObjectFromAssetBundle(isTrans?"/ResourcesBundles/Role/transRole/":"/ResourcesBundles/Role/",orgModuleName,true);

			thisOne.name = orgModuleName + "__" + sceneZoneManager.inst.createInstCount;

			thisOne.transform.parent = roleDir.transform;
			thisOne = thisOne.transform.FindChild("lbi").gameObject;

			// Transformed model prefabs get their xdBaseRoleLogic added here, and a few behaviour
			// settings are copied from the original, since they are not taken from the prefab.
			if(isTrans)
			{
				thisOne.AddComponent<xdBaseRoleLogic>();
				returnRoleLogic = thisOne.GetComponent<xdBaseRoleLogic>();
				returnRoleLogic.ammoSpeed = orgRole.ammoSpeed;
				returnRoleLogic.ammoArcHeightSpeed = orgRole.ammoArcHeightSpeed;
				returnRoleLogic.forbidCursorSelect = orgRole.forbidCursorSelect;
				returnRoleLogic.isBuildRole = orgRole.isBuildRole;
				returnRoleLogic.mAttackTimePot = orgRole.mAttackTimePot;
				returnRoleLogic.onDeadCloseFx = orgRole.onDeadCloseFx;
			}
			else
			{
				returnRoleLogic = thisOne.GetComponent<xdBaseRoleLogic>();
			}
			// mInstId takes the counter value before it is incremented. Reused pool objects keep
			// their earlier moduleName and mInstId.
			returnRoleLogic.moduleName = orgModuleName;
			returnRoleLogic.mInstId = sceneZoneManager.inst.createInstCount;
			sceneZoneManager.inst.createInstCount++;
		}

		//===============

		if(returnRoleLogic == null)
		{
			return null;
		}

		// Level and quality come from base values. The stats below use getFinalProp, so modifiers
		// active on the original become permanent base values on the copy.
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpLevel,orgProp.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpLevel));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpQuality,orgProp.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpQuality));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpHealth,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpHealth));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpHealthRecv,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpHealthRecv));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMana,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpMana));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpManaRecv,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpManaRecv));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttack));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefense,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpDefense));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefense,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefense));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblPre,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblPre));
		
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDodgePre,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpDodgePre));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpHealthStealPre,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpHealthStealPre));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpSkillCDReducePre,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpSkillCDReducePre));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpWalkSpeed,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpWalkSpeed));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDamageSort,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpDamageSort));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpShootAttack,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpShootAttack));
		// The copy starts with no shield. Tenacity is likewise reset to 0 further down.
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpShield,0);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackView,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackView));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAlertView,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpEyeView,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpEyeView));
		//返驱任务设置
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpHealthRecvPre,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpHealthRecvPre));
         //増加力敏抗属性
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.epe_strength,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.epe_strength));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.epe_agile,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.epe_agile));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.epe_wit,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.epe_wit));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.eps_Stamina,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.eps_Stamina));
		//增加魔法攻击力(极限值)
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpNoAttack,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpNoAttack));
		//返驱任务设置
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDamageReduce,orgProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpDamageReduce));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpTenacity,0);

		// Skills are not copied, so the copy has none.
		returnRoleLogic.removeAllSkill();

		//===
		returnRoleLogic.footMan.transform.localPosition = Vector3.zero;

		// The weapon comes from the original. The join-zone scale always uses FootManScale, while
		// setRoleScale below picks transFootManScale for transformed models.
		returnRoleLogic.setJoinZone(orgRole.useWeaponName,orgRole.FootManScale);

		returnRoleLogic.setRoleScale(isTrans?orgRole.transFootManScale:orgRole.FootManScale);

		returnRoleLogic.setRoleToPlayer(false);
		returnRoleLogic.setLiveRole(true);
		returnRoleLogic.setRoleCamp(skillManLg.mRoleCamp);

		returnRoleLogic.setHealthStyle(0);
		// initDead brackets cycleSelfDirect so that code running inside that call sees the
		// initialising state.
		initDead = true;
		returnRoleLogic.cycleSelfDirect();
		initDead = false;

		returnRoleLogic.setHealthHeadName(string.Empty);
		returnRoleLogic.activeSelfDirect();


		// Placement uses the original's footMan world position, after the local position was
		// zeroed above.
		returnRoleLogic.putRoleInMap(orgRole.footMan.transform.position);

		returnRoleLogic.setFootManModuleActive(true);

		// Current health is set after the base stats, so the copy starts at the original's current
		// health rather than full health.
		returnRoleLogic.propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth,orgProp.getAgeHealthProp());

		returnRoleLogic.propIO.propName = orgProp.propName;
		returnRoleLogic.propIO.career = orgProp.career;
		returnRoleLogic.propIO.race = orgProp.race;

		//==============================================
	
		return returnRoleLogic;
	}

	/// <summary>
	/// Scales a stat for Explore_PK battles: partner and enemy sources are multiplied by
	/// curWinTimes times enemyModify, for example 100 × 3 × 1.2 = 360, while other sources pass
	/// through unchanged. PK returns the value unchanged, and every other type returns 0, as does
	/// Explore_PK with zero wins.
	/// </summary>
	private float _help_calc_sm_prop(
		int role_source,
		float source_value,
		DUType_ type)
	{
		if (type == DUType_.Explore_PK) {
			if (role_source == (int)prop_source.prop_source_partner || role_source == (int)prop_source.prop_source_enemy) {
				source_value *= SoBattleSys.Ins.curWinTimes * SoBattleSys.Ins.enemyModify;
				return source_value;
			} else {
				return source_value;
			}
		}
		else if (type == DUType_.PK) {
			return source_value;
		}
		return 0;
	}

    // 通用singleDuplication场景构造Role的接口
	public xdBaseRoleLogic createRole(int mainHeroRole,int roleId , int roleLevel , float roleQuality ,xdRolePropSpc.xdCampCls roleCamp,
                                      int moduleSizeSort, bool isCreateNew ,ref normalRoleBase nrb)
	{
		// Same as the full overload with no explicit skill id list.
		return createRole(mainHeroRole, roleId, roleLevel, 
						roleQuality, roleCamp, moduleSizeSort, 
						isCreateNew, ref nrb, null);
	}
    /// <summary>
    /// Builds a battle role from config or player data chosen by mainHeroRole, applies the elite or
    /// boss stat tier, reuses or loads its model, writes propIO stats, loads skills, sets weapon,
    /// scale, camp and head name, then runs the creation hooks. It returns null, skipping the
    /// hooks, when no data is found.
    /// </summary>
    public xdBaseRoleLogic createRole(int mainHeroRole,int roleId , int roleLevel , float roleQuality ,xdRolePropSpc.xdCampCls roleCamp,
                                      int moduleSizeSort, bool isCreateNew ,ref normalRoleBase nrb, List<int> skillid)
    {
		if (lgByUseBattleScene.inst.NowDUType == DUType_.Yuanzheng)
		{
		}
        xdBaseRoleLogic returnRoleLogic = null;

        sceneZoneManager mgr = sceneZoneManager.inst;

		normalRoleBase parsetData = null;

		dotaClient ntClient = dotaClient.Ins;
		// Values 0, 6 and 7 build data from roleId, 1, 2 and 5 use the caller's nrb, 3 uses the
		// helper and 4 the PK opponent. Any other value leaves parsetData null.
		switch(mainHeroRole)
		{
		case 0:		// 非玩家角色
			// Only the monster path applies skill ids and scales power by roleQuality, always at
			// skill level 1. The pet path, case 7, builds the role without those steps.
			parsetData = helpFunction.createRole_and_createSkills( roleId , 1 , roleLevel);
			int skillLv = 1;
			helpFunction.cfgMonsterSkill(parsetData, moduleSizeSort, skillLv, skillid);		// 服务器统计后再给
			helpFunction.calcMonsterPower(parsetData,roleQuality);
            break;
		case 1:		// 本地玩家
			parsetData = nrb;
			break;
		case 2:		// 待战玩家
			parsetData = nrb;
			break;
		case 3:		// 辅助玩家
			parsetData = thisHelper.player;
			break;
		case 4:		// PK玩家
			parsetData = thisPKRole.player;
			break;
		case 5:		// 缘分玩家
			parsetData = nrb;
			break;
		case 6 :
			{
				parsetData = helpFunction.create_monster_by_roleid(roleId,1,roleLevel);
				break;
			}
		case 7:	// 宠物
			parsetData = helpFunction.createRole_and_createSkills( roleId , 1 , roleLevel);
			break;
		}
		// For every value except 2 and 5 the caller's nrb is replaced with the data used here,
		// including null when mainHeroRole matched no case.
		if(mainHeroRole != 5 && mainHeroRole != 2)	// 缘分的,待战的要从缘分那边给门派数据
		{
			nrb = parsetData;
		}
            
        if(parsetData == null)
        {
            return returnRoleLogic;
        }

        roleBaseData orgRole = parsetData.prop;
		
		// Sorts 2, 3 and 4 recalculate stats for the elite, boss and elite-boss tiers. Sorts 0 and
		// 1 keep the data as built.
		switch(moduleSizeSort)
		{
		case 2://精英怪
			helpFunction.calc_role_prop(parsetData , monster_mission_type.mmt_elite);
			break;
		case 3://boss
			helpFunction.calc_role_prop(parsetData , monster_mission_type.mmt_supper);
			break;
		case 4://精英激化
			helpFunction.calc_role_prop(parsetData , monster_mission_type.mmt_supper2);
			break;
		}

		GameObject thisOne = null;
		// roleDir is null before initLoadedMap has run or after teardown, so it is recovered by
		// scene name.
		if(!roleDir)
		{
			roleDir = GameObject.Find("roleDir");
		}
        // A pooled object is taken only if its name contains the fbx name, it is not reserved, it
        // is flagged recyclable, it is not newly created and its role is dead.
        if (!isCreateNew)
        {
            xdMapZoneSpc.zoneObjectTyp temp;
            for (int i = 0; i < mgr.recycleObjList.Count; i++)
            {
                temp = mgr.recycleObjList[i];
                xdBaseRoleLogic tempOne = temp.ftLg as xdBaseRoleLogic;
                if (temp.obj.name.Contains(orgRole.fbxName))
                {
                    if (temp.ftLg.mBodyReserve == true)
                    {
                        continue;
                    }
                    if (tempOne.mRecycleFlag == false)
                    {
                        continue;
                    }
                    if (tempOne.newCreateFlag)
                    {
                        continue;
                    }
                    if (tempOne.isRoleDead() == false)
                    {
                        continue;
                    }
                    thisOne = temp.obj;
                    returnRoleLogic = thisOne.transform.FindChild("lbi").GetComponent<xdBaseRoleLogic>();
                    thisOne.transform.parent = roleDir.transform;

					// The pooled object may carry a different scale, so a bundle instance of the
					// same model is loaded to copy its prefab scale.
					GameObject scaleObject = instResBundleMgr.createObjectFromAssetBundle("/ResourcesBundles/Role/", orgRole.fbxName, false);
					thisOne.transform.localScale = scaleObject.transform.localScale;

					thisOne.name = orgRole.fbxName + "__" + sceneZoneManager.inst.createInstCount;
					sceneZoneManager.inst.createInstCount ++;
                    break;
                }
            }
        }
		//====

		if(returnRoleLogic == null)
		{
			// Fallback when reuse was skipped or nothing matched. The logic component is again
			// found on the "lbi" child.
			thisOne = instResBundleMgr.createObjectFromAssetBundle("/ResourcesBundles/Role/",orgRole.fbxName,true);

			thisOne.name = orgRole.fbxName + "__" + sceneZoneManager.inst.createInstCount;

			thisOne.transform.parent = roleDir.transform;
			thisOne = thisOne.transform.FindChild("lbi").gameObject;

			returnRoleLogic = thisOne.GetComponent<xdBaseRoleLogic>();

			returnRoleLogic.moduleName = orgRole.fbxName;
			returnRoleLogic.mInstId = sceneZoneManager.inst.createInstCount;
			sceneZoneManager.inst.createInstCount ++;
		}
		//===============

		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpLevel,parsetData.lvl);
		// Raw config values are converted as they are written, for example lifeRec / 100 and
		// critProb / 2500, so a critProb of 500 gives 0.2.
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpQuality,orgRole.quality);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpHealth,orgRole.life);
		// Setting both the base and the current health makes a new role start at full health.
		returnRoleLogic.propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth,orgRole.life);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpHealthRecv,orgRole.lifeRec / 100);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMana,orgRole.magic);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpManaRecv,orgRole.magicRec);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack,orgRole.normalAttack);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefense,orgRole.phyDefense);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre,orgRole.phyDefense_strike);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefense,orgRole.magicDefense);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre,orgRole.magicDefense_strike);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre,orgRole.critProb / 2500);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblPre,orgRole.critValue / 100);
		
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDodgePre,orgRole.dodgeProb /2500);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpHealthStealPre,orgRole.lifeGet / 100);
		// Attack interval is 100 divided by attackSpeed, so an attackSpeed of 125 gives 0.8.
		// Because 100f is a float, a zero speed gives infinity rather than an exception.
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime,100f / orgRole.attackSpeed);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpSkillCDReducePre,orgRole.CDReduce / 2500);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpWalkSpeed,orgRole.moveSpeed / 100);
		// Both enum values are shifted down by one, so enum value 1 is stored as 0.
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDamageSort,(float)((int)orgRole.attack_type - 1));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpShootAttack,(float)((int)orgRole.rat - 1));
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpShield,orgRole.shield);
        returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpShield, orgRole.MagicShield);

		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackView,orgRole.attackRange / 100);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAlertView,orgRole.guardRange / 100);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpEyeView,orgRole.seeRange / 100);
		//返驱任务设置
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpHealthRecvPre,orgRole.lifeRecPer / 100);
         //増加力敏抗属性
        returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.epe_strength, orgRole.fStrength);
        returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.epe_agile, orgRole.fAgile);
        returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.epe_wit, orgRole.fWit);
        returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.eps_Stamina, orgRole.fStamina);
		//增加魔法攻击力(极限值)
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack,orgRole.skillAttack);
		//返驱任务设置
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpDamageReduce, 0);
		returnRoleLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpTenacity,orgRole.teancity);
		

		// Current health is written again after all base stats are set.
		returnRoleLogic.propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth,orgRole.life);
		returnRoleLogic.propIO.propName = parsetData.nickName;
		returnRoleLogic.propIO.career = parsetData.prop.hero_career;
		returnRoleLogic.propIO.race = parsetData.prop.race;

		// Any skills left on a reused object are dropped before the list is rebuilt from
		// parsetData.
		returnRoleLogic.removeAllSkill();

        // The loop adds one mSkillTolList entry per list_skill entry, with null for missing,
        // closed or unfound skills, so slot indices keep matching the data list.
        if (thisOne)
        {
            for (int i = 0; i < parsetData.list_skill.Count; i++)
            {
                skillData temp = parsetData.list_skill[i];
                if (temp != null)
                {
                    if (temp.isOpen == false)
                    {
                        returnRoleLogic.mSkillTolList.Add(null);
                    }
                    else
                    {
                        // Search the skill folders in this order and use the first prefab found.
                        // If none has the class name, the slot is left empty like a closed skill.
                        GameObject skillPlayer = (GameObject)Resources.Load("skillSetting/" + temp.className);
						if(skillPlayer == null)
						{
							skillPlayer = (GameObject)Resources.Load("skillSetting/agileSkill/" + temp.className);
							if(skillPlayer == null)
							{
								skillPlayer = (GameObject)Resources.Load("skillSetting/strengthSkill/" + temp.className);
								if(skillPlayer == null)
								{
									skillPlayer = (GameObject)Resources.Load("skillSetting/witSkill/" + temp.className);
									if(skillPlayer == null)
									{
										skillPlayer = (GameObject)Resources.Load("skillSetting/zCommonSkill/" + temp.className);
										if( skillPlayer == null)
										{
											skillPlayer = (GameObject)Resources.Load("skillSetting/bossSkill/" + temp.className);
										}
									}
								}
							}
						}
                        if (skillPlayer == null)
                        {
                            returnRoleLogic.mSkillTolList.Add(null);
                            continue;
                        }
                        // The skill is created by the class name of the prefab's xdSkillBase
                        // component, then the prefab's settings are copied in, and finally it is
                        // initialised from the skill data.
                        xdSkillBase skill = returnRoleLogic.loadSkill(skillPlayer.GetComponent<xdSkillBase>().GetType().Name, temp.autoSpell, temp.spType);
                        if (skillPlayer)
                        {
                            xdSkillBase clsFarUpdataData = skillPlayer.GetComponent<xdSkillBase>();
                            if (clsFarUpdataData)
                            {
                                skill.copyData(clsFarUpdataData);
                            }
                        }
                        skill.initSkillInner(temp);
                    }

                }
                else
                {
                    returnRoleLogic.mSkillTolList.Add(null);
                }
            }
        }

		if(returnRoleLogic)
		{
			// Only the local player, helper and PK roles show their equipped weapon model. Others
			// get an empty weapon name.
			string useWeaponFbx = string.Empty;
			if(mainHeroRole == 1 || mainHeroRole == 3 || mainHeroRole == 4)	// 本地玩家，助阵和PK玩家要换武器
			{
				equipBase theE= parsetData.list_equip[(int)equipDefine.equip_pos.ep_weapons];
				if(theE != null)
				{
					useWeaponFbx = theE.data.fbxName;
				}
			}

			// Maps moduleSizeSort to the foot scale. Values other than 0 to 4 keep the normal
			// scale.
			float footScale = footManLogic.FOOTMANBASESCALE_NORMAL;
			switch(moduleSizeSort)
			{
			case 0:
				footScale = footManLogic.FOOTMANBASESCALE_NORMAL;
				break;
			case 1:
				footScale = footManLogic.FOOTMANBASESCALE_NORMAL;
				break;
			case 2:
				footScale = footManLogic.FOOTMANBASESCALE_ELITE;
				break;
			case 3:
				footScale = footManLogic.FOOTMANBASESCALE_BOSS;
				break;
			case 4:
				footScale = footManLogic.FOOTMANBASESCALE_BOSS2;
				break;
			}
			// The local player always gets health style 0, whatever sort was passed.
			if(mainHeroRole == 1)
				moduleSizeSort = 0;

			returnRoleLogic.footMan.transform.localPosition = Vector3.zero;
			returnRoleLogic.setJoinZone(useWeaponFbx,footScale);
			// Only the local player becomes the player role, and rechoosePlayerMainPlayer then
			// runs for it alone.
			returnRoleLogic.setRoleToPlayer(mainHeroRole == 1);
			if(mainHeroRole == 1)
				returnRoleLogic.rechoosePlayerMainPlayer();
			returnRoleLogic.setLiveRole( mainHeroRole == 7 ? false : true ); 	// 如果是宠物，关闭主角系统
            returnRoleLogic.GetComponent<roleBehaviorEvent>().Start();  //清理 “非主角 -》 主角” 的行为状态

			returnRoleLogic.setRoleCamp(roleCamp);

			returnRoleLogic.setHealthStyle(moduleSizeSort);
			// initDead brackets cycleSelfDirect here too, as in copyCreateRole.
			initDead = true;
			returnRoleLogic.cycleSelfDirect();
			initDead = false;

			// Head names are shown only for player-data roles 1 to 5 with a nickname. A positive
			// quality indexes the colour prefix list at quality − 1, so quality 3 uses entry 2.
			if(mainHeroRole > 0 && mainHeroRole < 6 && parsetData.nickName != string.Empty)
			{
				if(orgRole.quality >0)
				{
					string unitName = string.Empty + UIStringMag.inst.UI_QualityFrontColor[orgRole.quality - 1] + parsetData.nickName;
					returnRoleLogic.setHealthHeadName(unitName);
				} 
				else
				{
					returnRoleLogic.setHealthHeadName(parsetData.nickName);
				}
			}
		}

		// Every registered hook is called with the new role, and null entries are skipped.
		funcByRoleCreate excFunc;
		for(int i = 0;i < funcByRoleCreateList.Count;i++)
		{
			excFunc = funcByRoleCreateList[i];
			if(excFunc != null)
				excFunc(returnRoleLogic);
		}
        return returnRoleLogic;
    }

	//步骤1:在场景最先执行的函数
	void Awake()
	{
		// Makes sure this class and resourceBundleMgr.inst share one manager, creating it only
		// when neither has one yet.
		if(instResBundleMgr == null)
		{
			if(resourceBundleMgr.inst == null)
			{
				instResBundleMgr = new resourceBundleMgr();
				resourceBundleMgr.inst = instResBundleMgr;
			}
			else
			{
				instResBundleMgr = resourceBundleMgr.inst;
			}
		}
	}

	//步骤2:Awake语句执行后执行的函数
	void Start () 
	{
		// Keeps the leader alive across the LoadLevel calls that switch to the loading, battle and
		// main scenes.
		DontDestroyOnLoad(this);
	}
	
	public void OnDestroy()
	{
		// Clears the cache so the inst getter rebuilds the leader after it is destroyed.
		Inst = null;
	}

	/// <summary>
	/// Destroys every active scene GameObject, including this leader's own, then destroys all
	/// loaded GameObjects and their assets except UI_ names and a fixed set of names, and finally
	/// unloads unused assets and forces a GC.
	/// </summary>
	public void clearPrebObject()
	{
		UnityEngine.Object[] clsZoneGoLst = UnityEngine.Object.FindObjectsOfType( typeof(GameObject) );
		for( int i = 0 ; i < clsZoneGoLst.Length ; ++ i )
		{
			if( clsZoneGoLst[i] != null )
			{
				GameObject.DestroyImmediate(clsZoneGoLst[i]);
			}
		}
		clsZoneGoLst = null;
		
		UnityEngine.Object[] clsLst = Resources.FindObjectsOfTypeAll( typeof(GameObject) );
		for( int i = 0 ; i < clsLst.Length ; ++ i )
		{
			if(	clsLst[i] != null && 
			   !clsLst[i].name.Contains("UI_") &&
			   clsLst[i].name !="fzcy" &&
			   clsLst[i].name !="fzcy" &&
			   clsLst[i].name !="SceneLight" &&
			   clsLst[i].name !="SceneCamera" &&
			   clsLst[i].name !="Shpere" &&
			   clsLst[i].name !="Cone" &&
			   clsLst[i].name !="Cylinder" &&
			   clsLst[i].name !="Cube" &&
			   clsLst[i].name !="shpere" &&
			   clsLst[i].name !="cone" &&
			   clsLst[i].name !="cylinder" &&
			   clsLst[i].name !="cube" &&
			   clsLst[i].name !="HandlesGO" &&
			   clsLst[i].name !="torus" &&
			   clsLst[i].name !="PreviewMaterials" &&
			   clsLst[i] != null)
			{
				// The true argument also allows destroying asset GameObjects, not only scene
				// instances.
				GameObject.DestroyImmediate(clsLst[i],true);
			}
			
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// Drives loading through loadState: 1 (battle), 2 (main) and 3 (battle reload) wait for
	/// CB_LoadingFinish and then start a coroutine. State 40 waits for the async battle load, 41
	/// waits to retry the minimap, 30 returns to idle, and 0 does nothing.
	/// </summary>
	void Update()
	{
        if (loadState < 1)
        {
            return ;
        }

        // Runs only while a load is in progress, since idle states return early above.
        if (!LoadingSceneSet)
        {
            startLoadingScene();
        } 
        //time start caculate 
        if (loadPrevWaitAge > 1f)
        {
            if (loadState == 1)
            {
                loadState = 40;
                 
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                StartCoroutine(startBattleScene());
            }
            else if (loadState == 2)
            {
                loadState = 30;
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                StartCoroutine(startMainScene());
            }

            else if (loadState == 3)
            {
                // A reload of the battle scene follows the same path as a first battle load.
                loadState = 40;
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                StartCoroutine(startBattleScene());
            }
        }
		
		// After the async load finishes, initLoadedMap builds the scene. If async is missing the
		// state simply drops to idle without building.
		if(loadState == 40)
		{
			if(async != null && async.isDone)
			{
				
				if(async.isDone)
				{
					loadState = 0;
					initLoadedMap();
				}
				async = null;
			}
			if(async == null && loadState == 40)
			{
				loadState = 0;
			}
		}
		else if(loadState == 41)
		{
			// Once the one-second delay set by initLoadedMap has passed, it retries initLoadedMap.
			excWaitReloadAge -= Time.deltaTime;
			if(excWaitReloadAge <=0)
			{
				initLoadedMap();
			}
		}
		else if(loadState == 30)
		{
			// The main-scene coroutine finishes by itself, so Update only goes back to idle.
			loadState = 0;
		}
	}
	
	/// <summary>
	/// Tears down the leader when returning to the main scene. A later inst access creates a fresh
	/// one.
	/// </summary>
	void initMainScene()
	{
		GameObject.Destroy(transform.gameObject);

		xdBattleSceneLeader.Inst = null;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// Runs after the battle scene is loaded. If the minimap texture is still missing it schedules
	/// up to 10 one-second retries through loadState 41, and after that it re-logs in. It then
	/// instantiates the battle prefabs, sets up the camera, minimap and sub-levels, and starts the
	/// map logic.
	/// </summary>
	void initLoadedMap()
	{

		//当为空时重新读取，当用场景里的图片可能为空，因为场景可能没有接收到通知
		if(bkTexMini == null)
		{
			// Retries the path chosen by loadBattleScene or startLoadingScene.
			bkTexMini = (Texture)Resources.Load(finalBkTexMini);
			Debug.Log("null texMinmap at " + finalBkTexMini);
			//如果还为空度异常
			if(bkTexMini == null)
			{
				// Returning here leaves the scene unbuilt until Update calls back.
				if(excWaitReloadCount < 10)
				{
					excWaitReloadCount ++;
					loadState = 41;
					excWaitReloadAge = 1f;
					return;
				}
				else
				{
					// After 10 failed retries the client re-logs in and building continues with no
					// minimap texture.
					dotaClient.Ins.re_login_game(true);
					loadState = 0;
				}
			}
			else
			{
				// 获得图片,准备
				loadState = 0;
			}
		}
		// 创建场景
		cameraGroup = (GameObject)Instantiate(Resources.Load("UI/camera"));
		// Each prefab instance is renamed so that later lookups by name, such as the roleDir
		// search in createRole, find it.
		cameraGroup.name = "camera";

		guiGroup = (GameObject)Instantiate(Resources.Load("UI/GUI"));
		guiGroup.name = "GUI";

		roleDir = (GameObject)Instantiate(Resources.Load("UI/roleDir"));
		roleDir.name = "roleDir";

		roleInfoGuiGroup = (GameObject)Instantiate(Resources.Load("UI/BattleGui"));
		roleInfoGuiGroup.name = "roleInfoGui";
		cameraGroup.SetActive(true);

		// Maps whose description contains "boss_arena" turn off the camera preview before myStart
		// runs.
		if(NowBattleMap.describe.Contains("boss_arena"))
		{
			cameraControl.inst.ignorePreview = true;
		}

		// myStart is called after ignorePreview is set.
		cameraControl.inst.myStart();

		guiGroup.SetActive(true);

		roleDir.SetActive(true);
		roleInfoGuiGroup.SetActive(true);

		// The minimap quad inside the GUI prefab shows bkTexMini as its main texture.
		GameObject miniMapTF = guiGroup.transform.FindChild("miniMapDir/XD_MiniMap").gameObject;
		miniMapTF.renderer.material.SetTexture("_MainTex",bkTexMini);

		// The static sub-level list is rebuilt for this map before the scene logic opens.
		sceneZoneManager.readXDEx_zk.Clear();
		if(NowBattleMap.sub_level_id.Count >0)
		{
			for(int i = 0;i < NowBattleMap.sub_level_id.Count;i++)
			{
				sceneZoneManager.readXDEx_zk.Add(NowBattleMap.sub_level_id[i]);
			}
		}
        
		// 触发场景加载
		sceneZoneManager sceneMgr = sceneZoneManager.inst;

        CreatBattleSceneLogic();

		UI_tempRoleInfoShow infoShowLg = UI_tempRoleInfoShow.inst;
		
		xdBattleUIMgr battleMgrHouXi = xdBattleUIMgr.inst;
	}

	/// <summary>
	/// Maps true to 1 and false to -1. Only SetHelpRoleNull and goBackMainScene set it back to 0.
	/// </summary>
	public void SetIsFriend(bool isFriend)
	{
		IsFriend = -1;
		if(isFriend == true)
			IsFriend = 1;
	}

	public void SetHelpRole(worldPlayer helprole)
	{
		thisHelper = helprole;
	}

	/// <summary>
	/// Clears the helper and the friend flag together.
	/// </summary>
	public void SetHelpRoleNull()
	{
		thisHelper = null;
		IsFriend = 0;
	}

	public void SetPKRole(pkPlayer PKRole)
	{
		thisPKRole = PKRole;
	}

	/// <summary>
	/// Casts the raw id straight to DUType_ with no range check.
	/// </summary>
	public void SetDuType(int dutypeid)
	{
		NowDuType = (DUType_)dutypeid;
	}

	public void SetTihuanId(int id)
	{
		TihuanId = id;
	}

	public void Setshiliantype(int id)
	{
		shiliantype = id;
	}

	public void SetZYType(int id)
	{
		ZY_Type = id;
	}

	public void SetBossId(int id)
	{
		Boss_Id = id;
	}

	public void SetBossLav(int lav)
	{
		Boss_Lav = lav;
	}

	public void SetBossNowHp(double NowHp)
	{
		Boss_NowHp = NowHp;
	}

	public void SetTrainstr(string trainstr)
	{
		TrainStr = trainstr;
	}

    public void SetIsLastMap(int va)
    {
        islastMap = va;
    }

    public void SetPkYzId(int id)
    {
        PkYzId = id;
    }

	/// <summary>
	/// Starts a battle load: it stores the map, resets retries and hooks, switches to loadingScene,
	/// ends any running training on this object, and sets loadState 1. Update then waits for
	/// CB_LoadingFinish before loading the map scene.
	/// </summary>
	public void loadBattleScene(mapBaseInfo thismap)
	{
		// The skill icon cut texture is loaded only on the first battle load.
		if(uiSkillIconCutTex == null)
		{
			// loading
			uiSkillIconCutTex = (Texture2D)Resources.Load("tex/UI_Cut/UI_Cut_IconCircle");
		}

		// Per-battle state is reset here. Hooks registered earlier are dropped.
		NowBattleMap = thismap;
		excWaitReloadCount = 0;
		sceneZoneManager.readXDEx_zk.Clear();
		funcByRoleCreateList.Clear();
        mMapName = thismap.sceneName;
		// First guess for the minimap path. startLoadingScene replaces it with a tex/sceneLoad
		// path once the loading camera exists.
		finalBkTexMini = mMapName + "_mini";
		bkTexMini = (Texture)Resources.Load(finalBkTexMini);

		// LoadLevel takes effect at the end of the frame, so the loading screen objects may not
		// exist yet when startLoadingScene is called below.
		Application.LoadLevel("loadingScene");//首先加载一个过渡的中间场景

        // With this false, Update keeps calling startLoadingScene until the loading camera is
        // found.
        LoadingSceneSet = false;

		// Effects from the previous scene are cleared before the new load starts.
		xdFxManager.inst.destroySelf();

        // A training session running on this object is ended before the battle load.
        lgTrainingMag temp = gameObject.GetComponent<lgTrainingMag>();
        if (temp)
        {
            temp.EndTrain();
        }

        // loadState is set afterwards, and Update proceeds only once CB_LoadingFinish raises
        // loadPrevWaitAge.
        startLoadingScene();
        loadState = 1;//赋值为1开始进入异步读取场景对象
        loadPrevWaitAge = 0f;
	}

	// 加载场景后的处理
	void startLoadingScene()
	{
		// Returns without changing LoadingSceneSet if the loading scene is not active yet, so
		// Update tries again next frame.
		GameObject loadingCame = GameObject.Find("LoadingCamera");
		// After the loading camera is found, the rest of this method sets the loading picture,
		// minimap texture, progress bar and tip.
		if(!loadingCame)
		{
			return;
		}

		Texture mTex = null; 
		// Uses the first loadPicName entry found as a substring of the map name, so list order
		// decides which picture wins.
		for( int i = 0; i < loadPicName.Count; i++ )
		{
			if( mMapName.Contains( loadPicName[i] ) )
			{
				mTex = (Texture)Resources.Load( "tex/sceneLoad/"+loadPicName[i] );
				break;
			}
		}

		//当没有*_mini时读取Map_00_mini
		string miniMapPic = mMapName + "_mini";
		// Falls back to Map_00_mini when the map has no minimap texture, and re-logs in if that
		// texture is missing too.
		finalBkTexMini = "tex/sceneLoad/" + miniMapPic;
		bkTexMini = (Texture)Resources.Load(finalBkTexMini);
		if( bkTexMini == null )
		{
			finalBkTexMini = "tex/sceneLoad/Map_00_mini";
			bkTexMini = (Texture)Resources.Load(finalBkTexMini);
			if( bkTexMini == null )
			{
				dotaClient.Ins.re_login_game(true);
			}
		}

		GameObject plane = loadingCame.transform.FindChild("Camera/Anchor/BGPanel/LoadingPlane").gameObject;
		// A non-empty battleBG overrides the picture chosen from loadPicName. Without it the plane
		// is hidden.
		if(dotaClient.Ins.battleBG != string.Empty)
		{
			//get texture replace current
			 mTex = (Texture)Resources.Load( "tex/sceneLoad/"+dotaClient.Ins.battleBG );
			 plane.renderer.material.SetTexture( "_MainTex", mTex );
		}else{
			plane.SetActive(false);
		}

		// Applies the chosen picture to the loading plane material.
		plane.renderer.material.SetTexture( "_MainTex", mTex );
		
		// The bar's lastPrc is what the load coroutines wait on before activating the scene.
		processLg = loadingCame.transform.FindChild("Camera/Anchor/TiaoPanel/TiaoScroll_Bar").GetComponent<loadingProcessBar>();
		//处理Tips
		GameObject tipsTempLabel = GameObject.Find("TishiLabel");
		UILabel tipsLabel = tipsTempLabel.GetComponent<UILabel>();
		// Random.Range with integers excludes the upper bound, so the tip key is chosen from "1"
		// to "11".
		string tips = TipsMsg.GetTipsString("Tips",string.Empty+UnityEngine.Random.Range(1,12));
		tipsLabel.text = tips;
		
		//加载界面加载完成
		LoadingSceneSet = true;
		// Logs that the loading screen setup has finished.
		Debug.Log("startLoadingScene over! ---");
	}

	// 开始场景测试 : 可以被各种模块注册的钩子
    IEnumerator startBattleScene()
    {
        // Loads the battle map asynchronously but holds activation until the load reaches 0.9 and
        // the loading bar reports full.
        Debug.Log("startBattleScene()---");
        async = Application.LoadLevelAsync(mMapName);
        // With activation off, Unity stops progress at 0.9 and isDone stays false, which is why
        // the loop checks progress and not isDone alone.
        async.allowSceneActivation = false;
        // Keeps waiting while the load is below 0.9 or the loading bar's lastPrc is below 1.
        while (!async.isDone && (async.progress < 0.9f || processLg.lastPrc < 1.0f))
        {
             yield return null;
        }
        // Once activation is allowed the scene switches, and Update sees isDone in loadState 40.
        async.allowSceneActivation = true;

        yield return async;
    }
	
	// 开始加载主场景
    IEnumerator startMainScene()
    {
        // Same activation hold as startBattleScene, but for the main scene.
        async = Application.LoadLevelAsync("mainScene");
        async.allowSceneActivation = false;
         
        // Waits for both the load to reach 0.9 and the loading bar to fill.
        while (!async.isDone && (async.progress < 0.9f || processLg.lastPrc < 1.0f))
        {
            yield return null;
        }
        async.allowSceneActivation = true;

        // The leader destroys itself as soon as activation is allowed, since it is not used in the
        // main scene.
        initMainScene();

        yield return async;
    }
	
	/* ==============
	 * 回到主场景启动
	 * ===============
	 */
	public void goBackMainScene()
	{
		// The battle folders exist only if initLoadedMap ran, so module teardown is skipped when
		// cameraGroup is already null.
		bool debugNotExist = false;
		// Destroys the four battle folders only when they exist.
		if(cameraGroup != null)
		{
			//从对应的panel开始:分为已有,已无
			Destroy(cameraGroup);
			Destroy(guiGroup);
			Destroy(roleDir);
			Destroy(roleInfoGuiGroup);
		}
		else
		{
			debugNotExist = true;
		}
		cameraGroup = null;
		guiGroup = null;
		roleDir = null;
		roleInfoGuiGroup = null;
		
		// Module teardown runs only when the battle folders existed.
		if(!debugNotExist)
		{
			destroyModule();
		}
		
		// Switches to the loading scene, and Update later loads the main scene through loadState
		// 2.
		Application.LoadLevel("loadingScene");//首先加载一个过渡的中间场景
		LoadingSceneSet = false;

		dotaClient.Ins.clientReturnFromGame();

		// loadState 2 leads Update to startMainScene after CB_LoadingFinish. The helper, friend
		// flag and map are cleared for the next battle.
		loadState = 2;
		loadPrevWaitAge = 0;
        IsFriend = 0;
		thisHelper = null;
		NowBattleMap = null;
	}

	/// <summary>
	/// Reloads a battle map from inside a battle: it tears down the current battle, keeps hooks and
	/// retry counts, and queues the map scene through loadState 3.
	/// </summary>
	public void goBackGameScene(mapBaseInfo thismap)
	{

		//从对应的panel开始:分为已有,已无
		Destroy(cameraGroup);
		Destroy(guiGroup);
		Destroy(roleDir);
		Destroy(roleInfoGuiGroup);
		
		cameraGroup = null;
		guiGroup = null;
		roleDir = null;
		roleInfoGuiGroup = null;
		
		// Teardown runs unconditionally here, unlike goBackMainScene.
		destroyModule();

		NowBattleMap = thismap;
		mMapName = thismap.sceneName;

		Application.LoadLevel("loadingScene");//首先加载一个过渡的中间场景

		LoadingSceneSet = false;
		startLoadingScene();
		// Update handles state 3 the same as 1 once CB_LoadingFinish arrives.
		loadState = 3;
		loadPrevWaitAge = 0f;
	}

	/// <summary>
	/// Unpauses the game, has each battle manager destroy itself, clears static player and shader
	/// references, and then destroys every active GameObject except MainGameLogic, which is
	/// stripped down to this leader and its Transform.
	/// </summary>
	private void destroyModule()
	{
        MonoBehaviour[] clsLst = (MonoBehaviour[])MonoBehaviour.FindObjectsOfType(typeof(MonoBehaviour));
        // The game is unpaused before the managers are destroyed.
        pauseGameMgr.pauseGame(false);
		lgByUseBattleScene.inst.ClearBattleSceneLogic();

		xdMapInfoBulider.inst.destroySelf();
		UI_tempRoleInfoShow.inst.destroySelf();
		xdBattleUIMgr.inst.destroySelf();
		xdBaseRoleBufferMgr.inst.destroySelf();
		xdBattleUIMgr.inst.destroySelf();
		xdAmmoMgr.inst.destorySelf();
		xdFxLineStripMgr.inst.destorySelf();
		xdAmmoHookMgr.inst.destorySelf();

		sceneZoneManager.inst.destroySelf();
		cameraControl.inst.destroySelf();
		xdMiniMapObject.MiniMapObjectList.Clear();
		xdBattleNumberMgr.inst.destroySelf();
		xdScene3dUI.inst.destroySelf();
        xdSkillBuilder.inst.destroySelf();
		
		//==
		xdBaseRoleLogic.mainPlayer = null;
		// Static references to roles would otherwise outlive the destroyed scene objects.
		xdBaseRoleLogic.playerMainPlayer = null;

		//主角相关的,如果单器和RootGobject的引用关系解掉了,会报空
		footManLogic.diffuseShader=null;
		footManLogic.outLineShader=null;
		footManLogic.outLineShaderNoLight=null;
		bkTexMini = null;
		//=================
		
		UnityEngine.Object[] clsZoneGoLst = UnityEngine.Object.FindObjectsOfType( typeof(GameObject) );
		// Destroy is deferred to the end of the frame, so the objects are still alive while this
		// loop runs.
		for( int i = 0 ; i < clsZoneGoLst.Length ; ++ i )
		{
			if( clsZoneGoLst[i] != null )
			{
				// The leader's own object survives, but its other components, such as a training
				// component, are removed.
				if(clsZoneGoLst[i].name == "MainGameLogic")
				{
					GameObject clsG = (GameObject)clsZoneGoLst[i];
					Component[] theComps = clsG.GetComponents<Component>();
					for(int j = 0;j < theComps.Length;j++)
					{
						// Keeps only this leader and the Transform, which cannot be removed from a
						// GameObject.
						if(theComps[j].GetType() != typeof(xdBattleSceneLeader) && theComps[j].GetType() != typeof(Transform))
						{
							Destroy(theComps[j]);
						}
					}
				}
				else
				{
					// Destroys every other active GameObject.
					UnityEngine.Object.Destroy(clsZoneGoLst[i]);
				}
			}
		}
	}
		
	/// <summary>
	/// Signals that the loading scene is ready. The value 2 passes the greater-than-1 check in
	/// Update, which then starts the queued load.
	/// </summary>
	public void CB_LoadingFinish()
	{
		loadPrevWaitAge = 2;
	}
}
