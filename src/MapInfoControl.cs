/*
 * Holds the main game logic's single component. It sets up two camps that are hostile to each
 * other, configures a player role, and starts a battle-scene mode chosen by the duty type.
 * openSceneLogic caches the scene zone manager and terrain and clears the static player logic. It
 * then registers GetBattleSceneResult as the result callback on this GameObject and starts the
 * matching lgByUseBattleScene logic. When that callback fires, it returns to the main scene.
 * xdCampList and mPlayerLogic are static, so they outlive the component that destroySelf removes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a role's logic with a Transform; List_tower holds these pairs.
/// </summary>
public class reInitStruct
{
    public xdBaseRoleLogic rl;
    public Transform tran;
}

public class xdMapInfoBulider : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance and never cleared here; setTempCamp appends to it, so a second call
    /// leaves four entries, and indexes 0 and 1 still point at the first pair.
    /// </summary>
    static public List<xdRolePropSpc.xdCampCls> xdCampList = new List<xdRolePropSpc.xdCampCls>(0);

    void setTempCamp()
    {
        xdRolePropSpc.xdCampCls cmpCls = new xdRolePropSpc.xdCampCls();
        cmpCls.campId = 0;
        xdCampList.Add(cmpCls);
        cmpCls = new xdRolePropSpc.xdCampCls();
        cmpCls.campId = 1;
        xdCampList.Add(cmpCls);

        // Each camp lists the other as against, which makes camps 0 and 1 enemies; refreshPlayer
        // reads xdCampList[0], so setTempCamp must run before it or the index throws.
        xdRolePropSpc.xdRoleCampTyp cmpTyp = new xdRolePropSpc.xdRoleCampTyp(1, xdRolePropSpc.enuXdCampState.against);
        xdCampList[0].relativeList.Add(cmpTyp);
        cmpTyp = new xdRolePropSpc.xdRoleCampTyp(0, xdRolePropSpc.enuXdCampState.against);
        xdCampList[1].relativeList.Add(cmpTyp);
    }

    /// <summary>
    /// Backing field for inst. destroySelf sets it to null, so the next inst access finds or adds
    /// the component again.
    /// </summary>
    static public xdMapInfoBulider Inst = null;
    /// <summary>
    /// Lazily finds or adds the component on "MainGameLogic". If that object is missing, it is
    /// created.
    /// </summary>
    static public xdMapInfoBulider inst
    {
        get
        {
            // Uses Unity's bool conversion, so a component that was destroyed also counts as
            // missing here.
            if (!Inst)
            {
                GameObject findObj = GameObject.Find("MainGameLogic");
                if (!findObj)
                {
                    findObj = new GameObject("MainGameLogic");
                }
                if (findObj)
                {
                    Inst = findObj.GetComponent<xdMapInfoBulider>();
                }
                if (!Inst)
                {
                    Inst = findObj.gameObject.AddComponent<xdMapInfoBulider>();
                }
            }
            return Inst;
        }
    }

    Terrain mTerrain;
    sceneZoneManager mSceneZoneMgr;

    void Start()
    {
		
    }
    public void destroySelf()
    {
        // Removes only this component; the MainGameLogic GameObject stays in the scene.
        GameObject.Destroy(this);
        Inst = null;
        mTerrain = null;
        mSceneZoneMgr = null;
        roleDir = null;
        // mPlayerLogic is static and survives this instance, so it is cycled here only while Unity
        // still reports it alive.
        if (mPlayerLogic)
        {
            mPlayerLogic.cycleSelfDirect();
        }
    }
    int mNumGuaiwuInst = 0;
    GameObject roleDir=null;
    public List<reInitStruct> List_tower = new List<reInitStruct>();
    Vector3 posPlayer = new Vector3(68.43207f, 10f, 68.43207f);
    Vector3 posCg = new Vector3(109.1269f, 10f, 101.9028f);
    Vector3 attackPosCg = new Vector3(63.24945f, 10f, 61.70833f);
    int nMaxXgNum = 34;
    void refreshPlayer(Vector3 pos)
    {
        // Throws a NullReferenceException if the object "NPC_H_001__7" or its child "lbi" is
        // missing.
        mPlayer = GameObject.Find("NPC_H_001__7");
        mPlayerLogic = mPlayer.transform.FindChild("lbi").GetComponent<xdBaseRoleLogic>();
		mPlayerLogic.propIO.setBaseProp (xdRolePropSpc.enuXdRoleProp.rpHealth, 5000);
		mPlayerLogic.propIO.setBaseProp (xdRolePropSpc.enuXdRoleProp.rpHealthRecv, 12.5);
		mPlayerLogic.propIO.setBaseProp (xdRolePropSpc.enuXdRoleProp.rpWalkSpeed, 5.5f);
		mPlayerLogic.propIO.setBaseProp (xdRolePropSpc.enuXdRoleProp.rpAttack, 3000f);
		mPlayerLogic.propIO.setBaseProp (xdRolePropSpc.enuXdRoleProp.rpDefense, 1);
		mPlayerLogic.propIO.setBaseProp (xdRolePropSpc.enuXdRoleProp.rpLevel, 1);
		mPlayerLogic.propIO.setBaseProp (xdRolePropSpc.enuXdRoleProp.rpAttackCDTime, 0.3f);
		mPlayerLogic.propIO.setBaseProp (xdRolePropSpc.enuXdRoleProp.rpAlertView, 10f);
		mPlayerLogic.propIO.setBaseProp (xdRolePropSpc.enuXdRoleProp.rpEyeView, 35f);
		mPlayerLogic.propIO.setBaseProp (xdRolePropSpc.enuXdRoleProp.rpAttackView, 1f);
		mPlayerLogic.propIO.setBaseProp (xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre, 0.3f);
		mPlayerLogic.propIO.setBaseProp (xdRolePropSpc.enuXdRoleProp.rpAttackDblPre, 0.5f);
		mPlayerLogic.propIO.setBaseProp (xdRolePropSpc.enuXdRoleProp.rpDamageSort, 2f);
		mPlayerLogic.propIO.setBaseProp (xdRolePropSpc.enuXdRoleProp.rpAlertAttackSort, 1);
		// Current health is set equal to the base health of 5000, so the role starts at full
		// health.
		mPlayerLogic.propIO.setAgeProp (xdRolePropSpc.enuXdRoleProp.rpHealth, 5000);
        mPlayerLogic.setJoinZone("", 1.0f);
        mPlayerLogic.setRoleToPlayer(true);
        mPlayerLogic.setLiveRole(true);
        mPlayerLogic.setRoleCamp(xdCampList[0]);
        mPlayerLogic.putRoleInMap(pos);
        mPlayerLogic.setActionOrgAttack();

        // Later writes overwrite earlier ones: index 8 ends at 4, index 16 at 14, index 24 at 12
        // and index 29 at 1.
        xdRolePropSpc.xdRoleProp addProp = new xdRolePropSpc.xdRoleProp();
        addProp.propList[1] = 10000;
        addProp.propList[2] = 3;
        addProp.propList[8] = 7;
        addProp.propList[11] = 1;
        addProp.propList[16] = 4;
        addProp.propList[22] = 1;
        addProp.propList[13] = 0.0007f;
        addProp.propList[25] = 14;
        addProp.propList[27] = 20;
        addProp.propList[24] = 2;
        addProp.propList[29] = 0;

        addProp.propList[8] = 4;
        addProp.propList[16] = 14;
        addProp.propList[24] = 1;

        addProp.propList[17] = 5;
        addProp.propList[18] = 0.2f;
        addProp.propList[21] = 1;
        addProp.propList[29] = 1;
        addProp.propList[24] = 12;
    }
    void startMan()
    {
    }
    public void reGameInit()
    {
    }
    bool sceneLgOpen = false;
    public static xdBaseRoleLogic mPlayerLogic;
    GameObject mPlayer;
    GameObject mBoss;
    /// <summary>
    /// When open is false, only the flag is recorded; no scene logic is stopped here.
    /// </summary>
    public void openSceneLogic(bool open, mapBaseInfo thismapInfo, DUType_ thisdutype)
    {
        sceneLgOpen = open;
        if (open)
        {
            mSceneZoneMgr = sceneZoneManager.inst;
            mTerrain = mSceneZoneMgr.terrain;
            // Cleared before the scene starts, so nothing reads a player left over from an earlier
            // scene.
            mPlayerLogic = null;

            // The callback is bound by method name, so renaming GetBattleSceneResult would
            // silently break the result path.
            lgByUseBattleScene.inst.IniCallBack(this.gameObject, "GetBattleSceneResult");

            // A duty type not matched below leaves the callback registered and the flag set, but
            // starts no scene logic.
            if (thisdutype == DUType_.Normal)
            {
                lgByUseBattleScene.inst.StartBattleSceneLogic(thismapInfo);
            }
            else if (thisdutype == DUType_.PK)
            {
                lgByUseBattleScene.inst.StartPKSceneLogic(thismapInfo);
            }
            else if (thisdutype == DUType_.Explore_Normal)
            {
                lgByUseBattleScene.inst.StartExploreNormalSceneLogic(thismapInfo);
            }
            else if (thisdutype == DUType_.Explore_PK)
            {
                lgByUseBattleScene.inst.StartExplorePKSceneLogic(thismapInfo);

            }
            else if (thisdutype == DUType_.Train)
            {
                lgByUseBattleScene.inst.StartTrainSceneLogic(thismapInfo);

            }
            else if (thisdutype == DUType_.Shilian)
            {
                lgByUseBattleScene.inst.StartShilianScene(thismapInfo);
            }
            else if (thisdutype == DUType_.FriendsLearn)
            {
                lgByUseBattleScene.inst.StartFriendsLearnScene(thismapInfo);
            }
            else if (thisdutype == DUType_.GuildDu)
            {
                lgByUseBattleScene.inst.StartGuildScene(thismapInfo);
            }
            else if (thisdutype == DUType_.Yuanzheng)
            {
                lgByUseBattleScene.inst.StartYuanzhengScene(thismapInfo);
            }
        }
        else
        {
        }
    }
    float getXgAge = 0;

    bool mCamDistFlag = false;
    float[] mCamDist = { 16f, 24.5f };
    xdMapZoneSpc.xdFx mTempFx;
    string[] gwName = {"Footman","Ghoul","Grunt","Peasant"};

    List<xdGrid> rList = new List<xdGrid>(0);

    void Update()
    {
    }

    /// <summary>
    /// Both branches go back to the main scene, so the result value does not change what happens.
    /// </summary>
    public void GetBattleSceneResult(int result)
    {
        if (result > 0)
        {
            xdBattleSceneLeader.inst.goBackMainScene();
        }
        else
        {
            xdBattleSceneLeader.inst.goBackMainScene();
        }

    }
}
