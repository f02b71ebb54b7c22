/*
 * Controls one character in a battle scene. It holds the character's model and, when one is
 * active, a swapped-in transformation model, and most getters return the transformation model's
 * data whenever mTransFootMan is set. The character is registered with sceneZoneManager and the
 * xdAIGridPathFind grid, its animations are played, and each frame it walks, turns or is thrown.
 * Awake must run first, then setJoinZone: Awake links mSelfInZone back to this component, and
 * setJoinZone registers the zone entry, finds the child parts, reads mount points and effect
 * names, and collects renderers. Update then advances animation timers and scale before running
 * either the special launch or push motion or the normal turn, overlap, wait and path-following
 * steps. The recycle and destroy methods release grid blocks, effects and references in a fixed
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lives on a child of the character root. Awake takes transform.parent as the root (mFootMan) and
/// this object's collider as the base collider, so the component needs a parent object.
/// </summary>
public class footManLogic : MonoBehaviour
{

    #region 枚举与常量

    #region 角色FootMan动画

    /// <summary>
    /// Values held in mFootManActState. setFootManAct(enum) maps run, attack, death, exRoot and
    /// root to clips, and empty only clears the clip name. spcAct is set only by the string
    /// overload. Once the state is death, both setFootManAct overloads return null without playing
    /// anything.
    /// </summary>
    public enum enuFootManAct
    {
        root = 0,
        run,
        attack,
        exRoot,
        death,
        empty,
        spcAct,
    };

    /// <summary>
    /// Full scale of mPlayerCurRot. A turn runs from 0 up to this value, and Slerp uses
    /// mPlayerCurRot/40 as its fraction, so the turn time does not depend on the turn angle. At 120
    /// per second a turn takes 40/120 ≈ 0.33 s.
    /// </summary>
    public static readonly float FOOTMAN_BASEROT_MAX = 40; //footman前面角度所限。
    /// <summary>
    /// Multiplied by the run clip's speed in getRoleRotSpeed, and the result is never allowed below
    /// 80.
    /// </summary>
    public static readonly float FOOTMAN_BASEROT_SPEED = 120;  //每秒120度；


    /// <summary>
    /// setFirstWalk scales this by turn angle / 180. A 180° turn holds the character in place for
    /// 0.175 s before it moves, and a 90° turn for 0.0875 s.
    /// </summary>
    public static readonly float FOOTMAN_FIRSTWALK_TIME = 0.175f; //转向180度时的第一次转弯时间；
    public static readonly float FOOTMAN_RESEARCH_TIME = 0.01f;  //10毫秒再次寻找间隔时间；
    public static readonly float FOOTMAN_MOVE_COLLIDER_ANGLE = 27.2f;//移动中和阻挡物之间的角度；

    /// <summary>
    /// Used twice in the corpse-sink logic: as the delay in seconds before sinking starts (the
    /// mPlayerMoveDist.y countdown) and as the sink speed in units per second.
    /// </summary>
    public static readonly float FOOTMAN_DEAD_ANIMWAIT_TIMT = 1;  //1秒后果开始下移。

    #endregion

    #region mount挂接FX

    /// <summary>
    /// initFxAndWeapon makes each mount list exactly this long, filled by children named
    /// mount0..mount7. Shoot-point lists get FOOTMAN_SHOOTPOINT_COUNT slots, filled by shootpoint0
    /// and shootpoint1.
    /// </summary>
    public static readonly int FOOTMAN_MOUNT_COUNT = 8;
    public static readonly int FOOTMAN_SHOOTPOINT_COUNT = 2;

    #endregion

    #region footman基础规模

    public static readonly float FOOTMANBASESCALE_NORMAL = 1.0f;
    public static readonly float FOOTMANBASESCALE_HERO = 1.0f;
    public static readonly float FOOTMANBASESCALE_ELITE = 1.3f;
    public static readonly float FOOTMANBASESCALE_BOSS = 1.5f;
    public static readonly float FOOTMANBASESCALE_BOSS2 = 3.5f;
    public static readonly float FOOTMANBASESCALE_TRAN = 1.0f;
    #endregion

    #region 关于outline描边

    /// <summary>
    /// Written to the material's "_Outline" property when setRoleMaterial or setRoleMaterial2 turns
    /// the outline on.
    /// </summary>
    public static readonly float FOOTMAN_OL_WIDTH = 0.006f;
    public static readonly Color FOOTMAN_OL_EMPTY = new Color(0.8f, 0.0f, 0.0f);
    public static readonly Color FOOTMAN_OL_ALLEM = new Color(0.0f, 0.8f, 0.0f);
    public static readonly Color FOOTMAN_OL_TALK = new Color(0.8f, 0.8f, 0.0f);

    /// <summary>
    /// Static, so one cached shader reference is shared by every character. setRoleMaterial and
    /// setRoleMaterial2 load these with Shader.Find on first use. The width setters compare against
    /// them, so before that load they match no renderer.
    /// </summary>
    public static Shader diffuseShader = null;
    public static Shader outLineShader = null;
    public static Shader outLineShaderNoLight = null;

    #endregion
    #endregion

    #region 变量

    #region 角色Footman

    protected Vector3 mCamToRoleVec;
    protected bool mIsPlayerSelf = false; //是否是自己的玩家
    /// <summary>
    /// Non-null while a transformation model is parented under mFootMan. The texture, colour,
    /// renderer, collider, effect-name and mount getters all switch on this field.
    /// </summary>
    protected GameObject mTransFootMan = null;
    protected GameObject mFootMan = null;
    protected Collider mMyCollider = null;
    protected Collider mTransMyCollider = null;
    public bool isPlayerSelf
    {
        get { return mIsPlayerSelf; }
        set { mIsPlayerSelf = value; }
    }
    public GameObject transFootMan
    {
        get { return mTransFootMan; }
    }
    public GameObject footMan
    {
        get { return mFootMan; }
    }
    public Collider myCollider
    {
        // Returns the transformation model's "lbi" box collider while a transformation is active,
        // otherwise the base collider cached in Awake.
        get { return mTransFootMan == null ? mMyCollider : mTransMyCollider; }
    }
    /// <summary>
    /// Base scale set by setJoinZone or setRoleScale. The applied localScale is always footManScale
    /// * userFootManScale.
    /// </summary>
    protected float footManScale = 1.0f;
    public float transFootManScale = 1.0f;
    [HideInInspector]
    public float userFootManScale = 1.0f;
    protected bool mExplorerMode = false; //测试模型的状态是普通状态。来查看详细步骤和效果。

    public bool explorerMode
    {
        get { return mExplorerMode; }
        set { mExplorerMode = value; }
    }
    protected enuFootManAct mFootManActState = enuFootManAct.root;

    public enuFootManAct footManActState
    {
        get { return mFootManActState; }
        set { mFootManActState = value; }
    }
    protected Vector3 mCurDistPos;

    public Vector3 curDistPos
    {
        get { return mCurDistPos; }
    }
    /// <summary>
    /// Filled in setJoinZone with every renderer under the root except the shadow's and those
    /// carrying a ParticleSystem. The material methods reach it through FootManRendererList.
    /// </summary>
    [HideInInspector]
    public List<Renderer> footManRendererList = new List<Renderer>(0);
    [HideInInspector]
    public List<Renderer> transFootManRendererList = new List<Renderer>(0);

    public float FootManScale
    {
        get { return footManScale; }
    }

    protected Texture2D footManTex = null, transFootManTex = null;
    protected Color footManColor, transFootManColor;
    [HideInInspector]
    public Renderer footManRenderer = null, transFootManRenderer = null;

    public Texture2D FootManTex
    {
        get { return mTransFootMan == null ? footManTex : transFootManTex; }
    }
    public Color FootManColor
    {
        get { return mTransFootMan == null ? footManColor : transFootManColor; }
    }
    public Renderer FootManRenderer
    {
        get { return mTransFootMan == null ? footManRenderer : transFootManRenderer; }
    }
    public List<Renderer> FootManRendererList
    {
        get { return mTransFootMan == null ? footManRendererList : transFootManRendererList; }
    }

    /// <summary>
    /// resetFootManAct rebinds animSkillObject and animSkill.mTimePotTime to the new model's clip
    /// when a transformation swap happens during the clip of the same name.
    /// </summary>
    protected xdSkillBase animSkill = null;

    public xdSkillBase AnimSkill
    {
        get { return animSkill; }
        set { animSkill = value; }
    }
    protected AnimationState animSkillObject;

    public AnimationState AnimSkillObject
    {
        get { return animSkillObject; }
        set { animSkillObject = value; }
    }

    [HideInInspector]
    public List<processAeMaterialColor> pamcList = new List<processAeMaterialColor>(0);
    [HideInInspector]
    public List<processAeMaterialTex> pamtList = new List<processAeMaterialTex>(0);

    public bool forbidCursorSelect = false; //禁止被鼠标选择。
    public bool isBuildRole = false; //角色是不会行动的建筑
    [HideInInspector]
    public xdRolePropSpc.xdCampCls mRoleCamp = xdRolePropSpc.xdCampCls.normal; //角色阵营状态；

    [HideInInspector]
    public bool autoChgSpeedAnmi = true;
    [HideInInspector]
    public bool mRecycleFlag = true;
    [HideInInspector]
    public int mInstId = -1; //角色载入是的id.

    [HideInInspector]
    public bool haveCtrlFootManScale = false; //不被自动修改规模，而是由其它逻辑控制规模。

    [HideInInspector]
    public bool closeCheckOverLapSelf = false; // 如果关闭相互之间身体重叠切换机制，需要打开此开关；

    [HideInInspector]
    public bool noShowAllAnimPlay = false; //完全关掉动画播放。
    [HideInInspector]
    public bool forbidByTestRay = false; //关闭射线测试。
    [HideInInspector]
    public bool mStopRot = false; //停止转向。
    /// <summary>
    /// Every playback call checks both noShowAllAnimPlay and this count being below 1. Any count of
    /// 1 or more suppresses clip playback while state and clip-name bookkeeping still run. Only the
    /// death case resets both.
    /// </summary>
    [HideInInspector]
    public int noShowAllAnimPlayCount = 0; //超过1的值都关掉动画播放；
    #endregion

    #region 攻击动画与特效音效
    /// <summary>
    /// After initFxAndWeapon this holds exactly FOOTMAN_MOUNT_COUNT slots indexed by mount number,
    /// with null where the model has no child of that name. Effect moves between base and
    /// transformation lists rely on this shared indexing.
    /// </summary>
    protected List<GameObject> mountList = new List<GameObject>(0); //Footman身上的挂接点
    protected List<GameObject> shootPointList = new List<GameObject>(0);  //Footman身上的射击点
    [HideInInspector]
    public int mAttackActID = 1;

    protected xdWeaponLogic weapon = null;
    /// <summary>
    /// Defaults that initFxAndWeapon overwrites when it finds a child whose name contains "AMMO",
    /// "hit_", "suck_" and so on. The trans* counterparts are filled the same way for the
    /// transformation model.
    /// </summary>
    protected string ammoName = "AMMO_common";
    protected string hitTargetFxName = "hit_common";
    protected string suckToSelfFxName = "suck_common";
    protected string smokeToSelfFxName = "smoke_common";

    protected string shootSelfFxName = string.Empty;
    protected string attack1SelfFxName = string.Empty;
    protected string attack2SelfFxName = string.Empty;
    protected string attack3SelfFxName = string.Empty;
    protected string deadToSelfFxName = string.Empty;
    [HideInInspector]
    public string attackActName = "attack";
    
    [HideInInspector]
    public string useWeaponName = string.Empty;
    [HideInInspector]
    public string moduleName = string.Empty;

    protected Transform mShadowObject = null;
    protected GameObject mBone = null;
    protected GameObject mRoleModule = null;

    /// <summary>
    /// Each effect-name getter here returns the trans* variant while a transformation model is
    /// active, so callers get the names read from whichever model is shown.
    /// </summary>
    public string HitTargetFxName
    {
        get { return mTransFootMan != null ? transHitTargetFxName : hitTargetFxName; }
    }

    public string SuckToSelfFxName
    {
        get { return mTransFootMan != null ? transSuckToSelfFxName : suckToSelfFxName; }
    }
    public string DeadToSelfFxName
    {
        get { return mTransFootMan != null ? transDeadToSelfFxName : deadToSelfFxName; }
    }
    public string SmokeToSelfFxName
    {
        get { return mTransFootMan != null ? transSmokeToSelfFxName : smokeToSelfFxName; }
    }
    public string ShootSelfFxName
    {
        get { return mTransFootMan != null ? transShootSelfFxName : shootSelfFxName; }
    }

    public string Attack1SelfFxName
    {
        get { return mTransFootMan != null ? transAttack1SelfFxName : attack1SelfFxName; }
    }
    public string Attack2SelfFxName
    {
        get { return mTransFootMan != null ? transAttack2SelfFxName : attack2SelfFxName; }
    }

    public string Attack3SelfFxName
    {
        get { return mTransFootMan != null ? transAttack3SelfFxName : attack3SelfFxName; }
    }
    public string AmmoName
    {
        get { return mTransFootMan != null ? transAmmoName : ammoName; }
    }

    #endregion

    #region 地图审判，处理。

    protected Terrain mTerrain;

    public Terrain terrain
    {
        get { return mTerrain; }
    }
    protected TerrainData mTerrainData;
    protected sceneZoneManager mZoneMgr = null;

    public sceneZoneManager zoneMgr
    {
        get { return mZoneMgr; }
    }

    /// <summary>
    /// This character's entry in the zone manager and the pathfinding grid. Awake links obj and
    /// ftLg back to this component. DestroySelf sets it to null, so nearly every method
    /// dereferences null after DestroySelf.
    /// </summary>
    protected xdMapZoneSpc.zoneObjectTyp mSelfInZone = new xdMapZoneSpc.zoneObjectTyp();

    public xdMapZoneSpc.zoneObjectTyp selfInZone
    {
        get { return mSelfInZone; }
    }
    #endregion

    #region 角色自身特殊的模块，展示模型变化，饰品
    protected List<GameObject> transMountList = new List<GameObject>(0); //Footman身上的挂接点,模组变化用
    protected List<GameObject> transShootPointList = new List<GameObject>(0);  //Footman身上的射击点，模组变化用
    [HideInInspector]
    public List<string> moduleTransNameList = new List<string>(0);

    /// <summary>
    /// Scratch vectors whose meaning depends on roleSpclState. For flyUp: [0] is the landing point
    /// and [1] the current airborne position. For pushOut: [4] is the start, [1] the full requested
    /// push, [2] the end clipped at walls, [3] the clipped travel and [0] the current position. In
    /// both modes [3] is also reused for the shadow.
    /// </summary>
    [HideInInspector]
    public Vector3[] spcParamV = new Vector3[6];
    /// <summary>
    /// Scratch scalars. For flyUp: [0] is vertical speed and [1] vertical acceleration. For
    /// pushOut: [0] is horizontal speed, [1] its deceleration, [2] the distance covered, [3] and
    /// [4] vertical speed and acceleration (zero when grounded), and [5] the current height.
    /// </summary>
    [HideInInspector]
    public float[] spcParam = new float[7];
    protected GameObject spcObject = null;
    protected xdRolePropSpc.xdDamageInfo spcDmgInfo = new xdRolePropSpc.xdDamageInfo(0, xdRolePropSpc.xdDamageTyp.normal, xdRolePropSpc.xdDamageAttackTyp.physical);
    protected xdMapZoneSpc.zoneObjectTyp spcZo = null;
    protected notifyRoleSpcl spcOverFunc = null;
    protected notifyRoleSpcl spcOverFunc2 = null;
    protected enuFootManAct spcAct = enuFootManAct.empty;

    protected string transAmmoName = "AMMO_common";
    protected string transHitTargetFxName = "hit_common";
    protected string transSuckToSelfFxName = "suck_common";
    protected string transSmokeToSelfFxName = "smoke_common";

    protected string transShootSelfFxName = string.Empty;
    protected string transAttack1SelfFxName = string.Empty;
    protected string transAttack2SelfFxName = string.Empty;
    protected string transAttack3SelfFxName = string.Empty;
    protected string transDeadToSelfFxName = string.Empty;
    #endregion

    #region 飞行核心相关

    /// <summary>
    /// Signature of the one-shot callback stored in spcOverFunc. spclOverEvent invokes it with this
    /// character's zone entry, the zone entry passed at launch and the stored damage info.
    /// </summary>
    public delegate void notifyRoleSpcl(xdMapZoneSpc.zoneObjectTyp hitTarget, xdMapZoneSpc.zoneObjectTyp whoHitMe, xdRolePropSpc.xdDamageInfo _di);
    [HideInInspector]
    public enuRoleSpclMode roleSpclState = enuRoleSpclMode.nl;
    #endregion

    #region 路径寻找相关参数
    /// <summary>
    /// While true, Update skips advancing position, so a character starting from standstill turns
    /// for a moment before it moves.
    /// </summary>
    protected bool mFirstWalk = false;  //第一次转圈，转向朝目标点的时间；
    [HideInInspector]
    public searchApply mSearchApply = new searchApply(); //搜索的申请
    protected bool mHaveSearchFind = false;  //已经寻找到；
    /// <summary>
    /// A pause, not a stop: movement is skipped and mWaitBlockGoneAge grows until the wait computed
    /// in Update has passed, then walking resumes.
    /// </summary>
    protected bool mWaitBlockGone = false;//是否需要等待阻挡物消失；
    /// <summary>
    /// Consecutive wait expiries. The first only increments this, and a second expiry with no path
    /// result pending calls setRoleWalk again.
    /// </summary>
    protected int mWaitBlockGoneTryTimes = 0;
    protected float mWaitBlockGoneAge = 0;

    protected float mFirstWalkAge = 0; //启动行军计时时间；
    protected float mFirstWalkTime = 0; //第一次转过去走的角度时间比例；
    /// <summary>
    /// World units per second. setRoleWalkSpeed never lets it drop below 1.
    /// </summary>
    protected float mWalkSpeed = 1.0f;  //移动速度
    /// <summary>
    /// Holds the mapped value from setRoleAttackSpeed, used as the attack clip's normalizedSpeed.
    /// mInputAttackSpeed keeps the raw input so setFootManModuleTrans can reapply it to a new
    /// model.
    /// </summary>
    protected float mAttackSpeed = 0;   //攻击速度转动化 机制
    protected float mInputAttackSpeed = 0; //输入攻击速度；
    protected Vector3 mTryDistPos;

    protected Vector3 mNormalPlayerToDist;
    /// <summary>
    /// Its components are used as separate values: x &gt; 0 means "walking", y is the countdown in
    /// seconds before a corpse begins to sink, and z is not used here.
    /// </summary>
    protected Vector3 mPlayerMoveDist;
    protected Vector3 mPlayerTerrainFacRot;
    protected float mPlayerTerrainFacRotAngle;
    protected float mPlayerTerrainFacRotAnglePrev;
    protected Quaternion mPlayerTerrainRot;
    protected Quaternion mPlayerDistRot;
    protected Quaternion mPlayerSrcRot;
    protected float mPlayerRotSpeed;
    /// <summary>
    /// Turn progress from 0 to FOOTMAN_BASEROT_MAX. Setting it to the maximum marks the turn as
    /// finished, so Update stops slerping.
    /// </summary>
    public float mPlayerCurRot;
    #endregion

    #endregion

    #region 生命过程函数
    public virtual void Awake()
    {
        // Uses the old Component.collider shortcut, so the collider must sit on this same object.
        // setJoinZone later casts it to BoxCollider.
        mMyCollider = transform.collider;
        mFootMan = transform.parent.gameObject;
        // Links the zone entry to the root object and back to this component before setJoinZone,
        // so code that looks up ftLg from a zone entry finds this instance.
        mSelfInZone.obj = mFootMan;
        mSelfInZone.ftLg = this;
        spcParamV = new Vector3[6];
        spcParam = new float[7];

    }
    public virtual void DestroySelf()
    {
        // In explorer mode the entry was never added to the zone, so no recycle-list removal is
        // needed.
        if (!explorerMode)
        {
            sceneZoneManager.inst.removeZoneOjbectFromRcList(mSelfInZone);
        }

        // Effects and the weapon are released and pooled effects cleared while the mount lists
        // still hold their objects; after the lists are cleared below, these calls would find
        // nothing.
        deactiveFxAndWeapon(false);
        clearFootmanMountFx();

        // Destroying the root also destroys this component's own object, because it is a child.
        // Unity performs this at the end of the frame, so the clean-up below still runs.
        Destroy(footMan);
        mTerrain = null;
        mTerrainData = null;
        mZoneMgr = null;
        mSelfInZone.onDestroy();
        mSearchApply.OnDestroy();

        mSelfInZone = null;
        mSearchApply = null;

        spcObject = null;
        spcZo = null;

        mShadowObject = null;
        mBone = null;
        mRoleModule = null;

        transMountList.Clear();
        transShootPointList.Clear();
        moduleTransNameList.Clear();

        mountList.Clear();
        shootPointList.Clear();
        weapon = null;


        animSkill = null;
        animSkillObject = null;

        footManRenderer = transFootManRenderer = null;
        footManRendererList.Clear();
        transFootManRendererList.Clear();
        pamcList.Clear();
        pamtList.Clear();
        footManTex = transFootManTex = null;
        mTransFootMan = mFootMan = null;

        mMyCollider = mTransMyCollider = null;
    }

    public virtual void Start()
    {
    }

    #endregion

    #region 模块表现，载入，交换，柔化，显示遮挡等关闭等操作
    public virtual void setJoinZone(string weaponName, float scale)
    {
        // Explorer mode skips zone, terrain and grid registration. mZoneMgr and mTerrain then stay
        // null, and any later method that uses them (setRolePos, Update movement, the
        // screen-to-world helpers) would dereference null.
        if (!explorerMode)
        {
            mZoneMgr = sceneZoneManager.inst;
            mTerrain = mZoneMgr.terrain;
            mTerrainData = mTerrain.terrainData;
            float hTest = mTerrainData.GetInterpolatedHeight(0, 0);

            mSelfInZone.obj = mFootMan;
            mSelfInZone.style = xdMapZoneSpc.enuZoneObjectStyle.roleObject;
            mSelfInZone.radRange = mMyCollider.bounds.extents.x;
            mCurDistPos = mFootMan.transform.position;
            mPlayerTerrainRot = mFootMan.transform.rotation;
            mNormalPlayerToDist = Vector3.forward;

            // Starts rotation progress at the maximum so Update's turn step does nothing until
            // setRoleFace or setRoleWalk starts a real turn.
            mPlayerCurRot = FOOTMAN_BASEROT_MAX;

            mSelfInZone.obj = mFootMan;
            mSelfInZone.ftLg = this;

            // Throws InvalidCastException unless this object's collider is a BoxCollider. radRange
            // becomes its half-width along world x.
            BoxCollider box = (BoxCollider)mMyCollider;
            mSelfInZone.radRange = box.bounds.extents.x;

            mSelfInZone.style = xdMapZoneSpc.enuZoneObjectStyle.roleObject;
            mSelfInZone.isLive = true;
            mZoneMgr.addZoneObject(mSelfInZone, true);
            mFootMan.transform.position = setFootManPos(mFootMan.transform.position); //一定要添加映像区块之后挪动；，否则情况出错；
        }

        // The root must have children "Shadow", "role" and "Bip01". A missing "role" or "Bip01"
        // makes .gameObject throw, and a missing "Shadow" breaks the renderer filter below.
        mShadowObject = footMan.transform.FindChild("Shadow");
        mRoleModule = footMan.transform.FindChild("role").gameObject;
        mBone = footMan.transform.FindChild("Bip01").gameObject;

        // "reLoad" marks a re-initialisation: the weapon and mount scan are skipped, and scale is
        // taken as the absolute base scale instead of a multiplier on the current localScale.
        if (weaponName != "reLoad")
        {
            useWeaponName = weaponName;
            initFxAndWeapon(weaponName, false);
        }

        // Collects every renderer except the shadow's and particle renderers. These are the
        // renderers whose shaders the outline methods swap.
        Renderer[] rr = footMan.GetComponentsInChildren<Renderer>();
        Renderer roleRenderer = mShadowObject.GetComponent<Renderer>();
        footManRendererList.Clear();
        for (int i = 0; i < rr.Length; i++)
        {
            if (rr[i] != roleRenderer && rr[i].GetComponent<ParticleSystem>() == null)
            {
                footManRendererList.Add(rr[i]);
            }
        }

        footManRenderer = footMan.transform.Find("role").renderer;
        // Worked example: localScale.x 1.2 with scale 1.5 gives 1.8 normally, but 1.5 when
        // weaponName is "reLoad".
        footManScale = weaponName == "reLoad" ? scale : footMan.transform.localScale.x * scale;
        footManTex = (Texture2D)footManRenderer.material.GetTexture("_MainTex");
        footManColor = footManRenderer.material.GetColor("_Color");
        // The applied scale includes the user factor. With base 1.8 and userFootManScale 1 the
        // root gets 1.8 on all axes.
        float baseScale = FootManScale * userFootManScale;
        footMan.transform.localScale = new Vector3(baseScale, baseScale, baseScale);
    }
    public void setRoleScale(float scale)
    {
        // The root's scale becomes scale times userFootManScale; for example, 2 with a user factor
        // of 1.5 gives 3 on every axis.
        footManScale = scale;
        float baseScale = FootManScale * userFootManScale;
        footMan.transform.localScale = new Vector3(baseScale, baseScale, baseScale);
    }
    public void setLiveRole(bool isLiveLive)
    {
        // Releases the grid block held under the current mode before the flag changes. A live unit
        // holds a single cell, a non-live one a static building footprint, so releasing after the
        // flip would release the wrong kind.
        if (selfInZone.mIsLiveLive)
        {
            xdAIGridPathFind.inst.setLiveGridBlock(mSelfInZone, -1, -1, false);
        }
        else
        {
            xdAIGridPathFind.inst.setBuildStaticGridBlock(mSelfInZone, false);
        }
        selfInZone.mIsLiveLive = isLiveLive;
        if (selfInZone.mIsLiveLive)
        {

            // The tilt axis and angle computed from the ground around the target point are stored.
            // The live branch copies the angle into mPlayerTerrainFacRotAnglePrev.
            setFootManRotAppleStaticModule(mCurDistPos, 0, out mPlayerTerrainFacRot, out mPlayerTerrainFacRotAngle);
            setFootManAct(enuFootManAct.root);
            mPlayerTerrainFacRotAnglePrev = mPlayerTerrainFacRotAngle;
            // A live unit re-blocks the single grid cell under its current position.
            Vector2 selfGridPos = xdAIGridPathFind.inst.transWorldPosToGridPos(mFootMan.transform.position);

            xdAIGridPathFind.inst.setLiveGridBlock(mSelfInZone, (int)selfGridPos.x, (int)selfGridPos.y, true);
        }
        else
        {
            setFootManRotAppleStaticModule(mCurDistPos, 0, out mPlayerTerrainFacRot, out mPlayerTerrainFacRotAngle);
            setFootManAct(enuFootManAct.root);
            // A non-live entry keeps its body when recycled and re-registers as a static building
            // block.
            setBodyReserve(true);
            xdAIGridPathFind.inst.setBuildStaticGridBlock(mSelfInZone, true);
        }
    }
    public void setRoleCamera(Camera cam)
    {
        // The Camera argument is only tested for null; a non-null value makes cameraControl follow
        // this character's root.
        if (cam)
        {
            cameraControl.inst.setFootman(footMan);
        }
        else if (cameraControl.inst.footman == this)
        {
            cameraControl.inst.setFootman(null);
        }
    }

    public virtual void setRoleToPlayer(bool isPlayer)
    {
        mIsPlayerSelf = isPlayer;
        if (isPlayer)
        {
            // Looks up the scene object named "Main Camera" on every call, and passes null for
            // non-player roles so the camera is released.
            setRoleCamera(GameObject.Find("Main Camera").GetComponent<Camera>());
        }
        else
        {
            setRoleCamera(null);
        }
    }

    public virtual void setRoleCamp(xdRolePropSpc.xdCampCls camp)
    {
        mRoleCamp = camp;
    }

    public virtual void setRoleForbidSelect(bool forbid)
    {
        forbidCursorSelect = forbid;
    }
    public virtual void setBuildRole(bool _isBuildRole)
    {
        isBuildRole = _isBuildRole;
    }

    public bool isRealBuild()
    {
        // True only for static (non-live) entries that are not flagged isBuildRole.
        return (!selfInZone.mIsLiveLive && !isBuildRole);
    }

    public bool isViewWithTargetGrid(xdMapZoneSpc.zoneObjectTyp tgZo, xdMapZoneSpc.zoneObjectTyp mySelf, float attackView)
    {
        // Looking at oneself always counts as visible.
        if (tgZo == mySelf)  //如果是自己什么都不做……
        {
            return true;
        }

        if (mySelf == null || !mySelf.isLive)
        {
            return false;
        }

        if (tgZo.style != xdMapZoneSpc.enuZoneObjectStyle.roleObject)
        {
            return false;
        }

        // First a cheap distance test in the XZ plane, then a grid line-of-sight query. The
        // target's radius is its box width times its root scale, never less than 1.
        float tgRadScale = tgZo.boxCld.size.x * tgZo.ftLg.footMan.transform.localScale.x;

        tgRadScale = tgRadScale < 1 ? 1 : tgRadScale;

        float attackViewUseRad = tgRadScale + attackView;

        // Worked example: target box width 0.8 at scale 1 gives radius 0.8, raised to 1. With
        // attackView 5 the limit is 6, compared squared as 36. A target 7 units away (49) returns
        // false without a grid query.
        attackViewUseRad *= attackViewUseRad;
        Vector3 mySelfPos = mySelf.ftLg.transform.position;

        // An optional offset moves the viewer's origin before the distance is measured; the grid
        // query is still passed the unmodified zone entries.
        if (mySelf.openViewWithTargetOffset) {
            mySelfPos += mySelf.viewWithTargetOffset;
        }

        Vector3 vecRadius = tgZo.ftLg.transform.position - mySelfPos;
        vecRadius.y = 0;

        float tgBetweenDist = vecRadius.sqrMagnitude;

        if (tgBetweenDist > attackViewUseRad)
        {
            return false;
        }

        // Live targets use the single-cell query and static ones the building-footprint query,
        // matching how each kind is blocked on the grid.
        if (tgZo.mIsLiveLive)
        {
            return xdAIGridPathFind.inst.isViewWithLiveTargetGrid(tgZo, mySelf, attackView);
        }
        else
        {
            return xdAIGridPathFind.inst.isViewWithBuildTargetGrid(tgZo, mySelf, attackView);
        }
    }

    public bool isViewWithTargetGridRect(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3)
    {
        // Tests this character's own circle, not another's: XZ position with radius box width
        // times scale (minimum 1) against the quad p0..p3 via mathFunc.rectInsCycle.
        if (!selfInZone.isLive)
        {
            return false;
        }

        if (selfInZone.style != xdMapZoneSpc.enuZoneObjectStyle.roleObject)
        {
            return false;
        }
        Vector2 tgt = new Vector2();

        tgt.x = footMan.transform.position.x;
        tgt.y = footMan.transform.position.z;

        float tgRadius = selfInZone.boxCld.size.x * selfInZone.ftLg.footMan.transform.localScale.x;

        tgRadius = tgRadius < 1 ? 1 : tgRadius;

        if (!mathFunc.rectInsCycle(p0, p1, p2, p3, tgt, tgRadius))
        {
            return false;
        }

        return true;
    }

    private bool screenToWorldOnMap(Vector3 pt, out Vector3 _inPos, out GameObject roleObj, bool checkRole)
    {
        roleObj = null;

        // pt is a world point. The ray starts 1 unit above it and casts straight down onto the
        // terrain collider, up to 1000 units.
        _inPos = pt;
        _inPos.y += 1;
        Ray mousePlayRay = new Ray(_inPos, Vector3.down);
        RaycastHit xyz;

        bool rc = mTerrain.collider.Raycast(mousePlayRay, out xyz, 1000f);
        if (rc == true)
        {
            // frameX holds the playable min and max x and frameY the min and max z. A terrain hit
            // outside that rectangle counts as a miss.
            if (xyz.point.x < mZoneMgr.frameX.x || xyz.point.x > mZoneMgr.frameX.y || xyz.point.z < mZoneMgr.frameY.x || xyz.point.z > mZoneMgr.frameY.y)
            {
                rc = false;
            }
        }
        if (!rc)
        {
            // On a miss _inPos is zeroed and false is returned, whatever checkRole says.
            _inPos = Vector3.zero;
            return false;
        }

        // Role picking: every live role in the zones under pt, other than this one, is tested with
        // the same downward ray. _inPos snaps to the role hit highest, and searchMaxHigh starting
        // at 0 means hits at or below y = 0 never move it.
        if (checkRole)
        {
            List<xdMapZoneSpc.zoneTyp> bzoneList = mZoneMgr.testRayZone(pt, pt);
            float searchMaxHigh = 0;
            xdMapZoneSpc.zoneTyp bz = null;
            //遍历区块.
            for (int i = 0; i < bzoneList.Count; i++)
            {
                bz = bzoneList[i];
                xdMapZoneSpc.zoneObjectTyp boz = null;

                //遍历区块中对象
                for (int j = 0; j < bz.objList.Count; j++)
                {
                    boz = bz.objList[j];
                    if (!boz.ftLg)
                    {
                        continue;
                    }

                    if (boz.style == xdMapZoneSpc.enuZoneObjectStyle.roleObject && boz != selfInZone && boz.isLive)
                    {
                        // forbidByTestRay is tested after the raycast, so a role hit is ignored
                        // whenever this character has ray tests turned off.
                        bool hitRole = boz.cld.Raycast(mousePlayRay, out xyz, 1000f);
                        if (hitRole && !forbidByTestRay)
                        {
                            roleObj = boz.obj;
                            if (xyz.point.y > searchMaxHigh)
                            {
                                searchMaxHigh = xyz.point.y;
                                roleObj = boz.obj;
                                _inPos = roleObj.transform.position;
                                _inPos.y = getFootManBestHigh2(roleObj.transform.position);
                            }
                        }
                    }
                }
            }
        }

        return rc;
    }
    /* 以屏幕透视关系为依据*/
    //--------------屏幕点 => 世界空间
    private bool screenToWorldOnMap2(Vector3 screenPt, Camera cam, out Vector3 _inPos, out GameObject roleObj, bool checkRole)
    {
        // Builds the ray from a screen pixel through the camera instead of straight down. The
        // terrain hit is range-checked the same way as in screenToWorldOnMap.
        roleObj = null;

        Ray mousePlayRay = cam.ScreenPointToRay(screenPt);
        xdMapZoneSpc.zoneObjectTyp bzo = new xdMapZoneSpc.zoneObjectTyp();

        RaycastHit xyz;

        bool rc = mTerrain.collider.Raycast(mousePlayRay, out xyz, 1000f);

        Vector3 xyzPtTmp = xyz.point;
        if (rc == true)
        {
            if (xyzPtTmp.x < mZoneMgr.frameX.x || xyzPtTmp.x > mZoneMgr.frameX.y || xyzPtTmp.z < mZoneMgr.frameY.x || xyzPtTmp.z > mZoneMgr.frameY.y)
            {
                rc = false;
            }
        }

        if (!rc)
        {
            _inPos = Vector3.zero;
            return false;
        }

        if (checkRole)
        {
            // Only zones crossed by the segment from the camera to the terrain hit are searched,
            // so a role standing beyond the terrain hit point is not considered.
            List<xdMapZoneSpc.zoneTyp> bzoneList = mZoneMgr.testRayZone(cam.transform.position, xyzPtTmp);
            float rayTstLen = (cam.transform.position - xyzPtTmp).magnitude;
            float rayMinDist = 9999999;
            xdMapZoneSpc.zoneTyp bz = null;
            //遍历区块.
            for (int i = 0; i < bzoneList.Count; i++)
            {
                bz = bzoneList[i];
                xdMapZoneSpc.zoneObjectTyp boz = null;
                //遍历区块中对象
                for (int j = 0; j < bz.objList.Count; j++)
                {
                    boz = bz.objList[j];

                    if (!boz.ftLg)
                    {
                        continue;
                    }
                    if (boz.style == xdMapZoneSpc.enuZoneObjectStyle.roleObject && boz != selfInZone && boz.isLive)
                    {
                        bool hitRole = boz.cld.Raycast(mousePlayRay, out xyz, 1000f);
                        if (hitRole && !forbidByTestRay)
                        {
                            float tstLen = (cam.transform.position - xyz.point).magnitude;
                            // Keeps the role hit closest to the camera, and _inPos moves to that
                            // role's root at ground height instead of the raw hit point.
                            if (tstLen < rayMinDist)
                            {
                                rayMinDist = tstLen;
                                roleObj = boz.obj;
                                xyzPtTmp = roleObj.transform.position;
                                xyzPtTmp.y = getFootManBestHigh2(roleObj.transform.position);
                            }
                        }
                    }
                }
            }
        }

        _inPos = xyzPtTmp;

        return rc;
    }

    private bool screenToWorldOnMap3(Vector3 screenPt, Camera cam, out Vector3 _inPos, out GameObject roleObj, bool checkRole)
    {
        // Same as screenToWorldOnMap2, except that roles flagged forbidCursorSelect are skipped.
        // getCursorSelect uses this variant.
        roleObj = null;

        Ray mousePlayRay = cam.ScreenPointToRay(screenPt);
        xdMapZoneSpc.zoneObjectTyp bzo = new xdMapZoneSpc.zoneObjectTyp();

        RaycastHit xyz;

        bool rc = mTerrain.collider.Raycast(mousePlayRay, out xyz, 1000f);

        Vector3 xyzPtTmp = xyz.point;
        if (rc == true)
        {
            if (xyzPtTmp.x < mZoneMgr.frameX.x || xyzPtTmp.x > mZoneMgr.frameX.y || xyzPtTmp.z < mZoneMgr.frameY.x || xyzPtTmp.z > mZoneMgr.frameY.y)
            {
                rc = false;
            }
        }

        if (!rc)
        {
            _inPos = Vector3.zero;
            return false;
        }

        if (checkRole)
        {
            List<xdMapZoneSpc.zoneTyp> bzoneList = mZoneMgr.testRayZone(cam.transform.position, xyzPtTmp);
            float rayTstLen = (cam.transform.position - xyzPtTmp).magnitude;
            float rayMinDist = 9999999;
            xdMapZoneSpc.zoneTyp bz = null;
            //遍历区块.
            for (int i = 0; i < bzoneList.Count; i++)
            {
                bz = bzoneList[i];
                xdMapZoneSpc.zoneObjectTyp boz = null;
                //遍历区块中对象
                for (int j = 0; j < bz.objList.Count; j++)
                {
                    boz = bz.objList[j];

                    if (!boz.ftLg)
                    {
                        continue;
                    }

                    // The forbidCursorSelect test is on the candidate role, while forbidByTestRay
                    // below is on this character.
                    if (!boz.ftLg.forbidCursorSelect && boz.style == xdMapZoneSpc.enuZoneObjectStyle.roleObject && boz != selfInZone && boz.isLive)
                    {
                        bool hitRole = boz.cld.Raycast(mousePlayRay, out xyz, 1000f);
                        if (hitRole && !forbidByTestRay)
                        {
                            float tstLen = (cam.transform.position - xyz.point).magnitude;
                            if (tstLen < rayMinDist)
                            {
                                rayMinDist = tstLen;
                                roleObj = boz.obj;
                                xyzPtTmp = roleObj.transform.position;
                                xyzPtTmp.y = getFootManBestHigh2(roleObj.transform.position);
                            }
                        }
                    }
                }
            }
        }

        _inPos = xyzPtTmp;

        return rc;
    }
    //--------------------------------
    public virtual void setFootManModuleActive(bool open)
    {
        // Toggles every direct child of the root, including a transformation model if one is
        // parented there.
        int cnt = footMan.transform.childCount;
        GameObject child;
        for (int i = 0; i < cnt; i++)
        {
            child = footMan.transform.GetChild(i).gameObject;
            child.SetActive(open);
        }

        // A hidden module is treated as recycled; showing it clears the flag.
        mRecycleFlag = !open;

        if (!open)
        {
            // Re-enables the zone entry's "lbi" object after the loop may have hidden it, then
            // releases this character's grid block.
            selfInZone.lbi.SetActive(true);
            if (selfInZone.mIsLiveLive)
            {
                xdAIGridPathFind.inst.setLiveGridBlock(mSelfInZone, -1, -1, false);
            }
            else
            {
                xdAIGridPathFind.inst.setBuildStaticGridBlock(mSelfInZone, false);
            }
        }
    }
    private Vector3 setFootManPos(Vector3 prevPos)
    {
        // Keeps x and z and replaces only the height.
        float high = getFootManBestHigh2(prevPos);

        return new Vector3(prevPos.x, high, prevPos.z);
    }

    public void setRolePos(Vector3 prevPos)
    {
        // Order matters: release the grid block at the old position, move, refresh zone
        // membership, then block the cell or footprint at the new position.
        if (selfInZone.mIsLiveLive)
        {
            xdAIGridPathFind.inst.setLiveGridBlock(mSelfInZone, -1, -1, false);
        }
        else
        {
            xdAIGridPathFind.inst.setBuildStaticGridBlock(mSelfInZone, false);
        }
        mFootMan.transform.position = setFootManPos(prevPos);
        // false is passed here, unlike the true used at first registration in setJoinZone.
        mZoneMgr.addZoneObject(mSelfInZone, false);
        if (selfInZone.mIsLiveLive)
        {
            Vector2 selfGridPos = xdAIGridPathFind.inst.transWorldPosToGridPos(mFootMan.transform.position);

            xdAIGridPathFind.inst.setLiveGridBlock(mSelfInZone, (int)selfGridPos.x, (int)selfGridPos.y, true);
        }
        else
        {
            xdAIGridPathFind.inst.setBuildStaticGridBlock(mSelfInZone, true);
        }
    }
    /// <summary> 设置是否保留尸体 </summary>
    public void setBodyReserve(bool rs)
    {
        // Read by setRoleRecycle: when true, recycling keeps the model visible, frozen on the last
        // frame of "death", instead of hiding the children.
        mBodyReserve = rs;
    }
    [HideInInspector]
    public bool mBodyReserve = false;
    public virtual void setRoleRecycle(bool recycle)
    {
        // Every call resets special motion, any pending corpse-sink callback and the
        // playback-suppression flags, whichever direction it goes.
        mRecycleFlag = recycle;
        roleSpclState = enuRoleSpclMode.nl;
        mDeadCycAnimOver = null;
        noShowAllAnimPlay = false;
        noShowAllAnimPlayCount = 0;
        if (mRecycleFlag)
        {
            sceneZoneManager.inst.addZoneObjectToRecycleList(mSelfInZone);
            // Without a kept body, effects and weapon go quiet and every child except "lbi" is
            // hidden.
            if (!mBodyReserve)
            {

                deactiveFxAndWeapon(false);
                GameObject child = null;
                for (int i = 0, iCnt = mFootMan.transform.GetChildCount(); i < iCnt; i++)
                {
                    child = mFootMan.transform.GetChild(i).gameObject;
                    if (child.name == "lbi")
                    {
                        child.SetActive(true);
                    }
                    else
                    {
                        child.SetActive(false);
                    }
                }
            }
            else //表示body要保留；
            {
                AnimationState animDeath = footMan.animation["death"];
                footMan.animation.Play("death");
                // Jumps to 0.00001 s before the clip's end so the death pose shows at once instead
                // of replaying the fall.
                animDeath.time = animDeath.length - 0.00001f;
            }
        }
        else
        {
            GameObject child = null;
            // Bringing a character back: all children return, the entry leaves the recycle list,
            // and state is forced to root.
            for (int i = 0, iCnt = mFootMan.transform.GetChildCount(); i < iCnt; i++)
            {
                child = mFootMan.transform.GetChild(i).gameObject;
                child.SetActive(true);
            }

            sceneZoneManager.inst.removeZoneOjbectFromRcList(mSelfInZone);
            // The state is set to root before the call below. If it were still death,
            // setFootManAct would return early and the idle clip would never play.
            mFootManActState = enuFootManAct.root;

            setFootManAct(enuFootManAct.root);
            if (mShadowObject)
            {
                mShadowObject.gameObject.SetActive(true);
            }
            activeFxAndWeapon(false);
        }
    }

    /// <summary>
    /// Non-null while a corpse sink is running. updateFootManActOver invokes it once when the body
    /// is below ground, and setRoleRecycle clears it.
    /// </summary>
    protected funcDeadCycAnimOver mDeadCycAnimOver = null;
    public delegate void funcDeadCycAnimOver();

    public virtual void setRolePrevRecycle()
    {
        // Drops any transformation first. setFootManModuleTransOrg empties the transformation
        // stack and restores the base model so the next use starts clean.
        if (mTransFootMan != null)
        {
            setFootManModuleTransOrg();
        }

        if (mShadowObject)
        {
            mShadowObject.gameObject.SetActive(false);
        }
        userFootManScale = 1.0f;
        // Marks the entry dead in the zone, which makes Update skip the walking logic.
        mSelfInZone.isLive = false;
        closeCheckOverLapSelf = false;
        // Stops walking without playing idle and cancels any queued path search, then releases the
        // grid block.
        setStopWalk(false, true);
        clearWaitBlockGone();
        if (selfInZone.mIsLiveLive)
        {
            xdAIGridPathFind.inst.setLiveGridBlock(mSelfInZone, -1, -1, false);
        }
        else
        {
            xdAIGridPathFind.inst.setBuildStaticGridBlock(mSelfInZone, false);
        }
    }

    public virtual void putRoleInMap(Vector3 putPos)
    {
        setRolePos(putPos);
    }

    public GameObject getCursorSelect(Vector3 screen, out Vector3 hitPos, bool checkRole)
    {
        Vector3 worldPos = new Vector3(0, 0, 0);
        GameObject roleObj = null;
        // The bool result is discarded: when the ray misses the terrain or the frame, hitPos is
        // zero and null is returned. Otherwise the nearest selectable live role, or null, is
        // returned.
        screenToWorldOnMap3(screen, cameraControl.inst.backCamCam, out worldPos, out roleObj, checkRole);
        hitPos = worldPos;
        return roleObj;
    }

    public void setRoleMaterialOutLineWidth(float width)
    {
        Renderer roleRenderer = null;
        for (int i = 0; i < FootManRendererList.Count; i++)
        {
            roleRenderer = FootManRendererList[i];
            // Only renderers currently using the lit outline shader are changed. Renderers using
            // the no-light outline are handled by setRoleMaterialOutLineWidth2.
            if (roleRenderer.material.shader == outLineShader)
            {
                roleRenderer.material.SetFloat("_Outline", width);
            }
        }
    }
    public void setRoleMaterialOutLineWidth2(float width)
    {
        Renderer roleRenderer = null;
        for (int i = 0; i < FootManRendererList.Count; i++)
        {
            roleRenderer = FootManRendererList[i];
            if (roleRenderer.material.shader == outLineShaderNoLight)
            {
                roleRenderer.material.SetFloat("_Outline", width);
            }
        }
    }

    /// <summary> 设置角色材质 </summary>
    /// <param name="isOutline"> true为开启outline;false反之 </param>
    /// <param name="outLineColor"> outLine颜色 </param>
    public void setRoleMaterial(bool isOutline, Color outLineColor)
    {
        // Renderer.material gives each renderer its own material instance, so shader swaps here
        // affect only this character. Turning the outline off swaps back to the diffuse shader but
        // leaves the outline values on the material.
        if (!diffuseShader)
        {
            diffuseShader = Shader.Find("Toon/Lighted");
        }

        if (!outLineShader)
        {
            outLineShader = Shader.Find("Outlined/Silhouetted Diffuse");
        }
        Renderer roleRenderer = null;
        for (int i = 0; i < FootManRendererList.Count; i++)
        {
            roleRenderer = FootManRendererList[i];
            if (isOutline)
            {
                roleRenderer.material.shader = outLineShader;
                roleRenderer.material.SetFloat("_Outline", FOOTMAN_OL_WIDTH);
                roleRenderer.material.SetColor("_OutlineColor", outLineColor);
            }
            else
            {
                roleRenderer.material.shader = diffuseShader;
            }
        }
        //add outline width change with camera view events
        if (isOutline)
        {
            // Called only when turning the outline on, after the fixed FOOTMAN_OL_WIDTH has been
            // written.
            cameraControl.inst.adjustSrOutLineWidthWithCamera();
        }
    }
    public void setRoleMaterial2(bool isOutline, Color outLineColor)
    {
        // Same as setRoleMaterial but with the outline shader without lighting.
        // setRoleMaterialOutLineWidth2 adjusts the width for this variant.
        if (!diffuseShader)
        {
            diffuseShader = Shader.Find("Toon/Lighted");
        }

        if (!outLineShaderNoLight)
        {
            outLineShaderNoLight = Shader.Find("Outlined/Silhouetted DiffuseNoLight");
        }
        Renderer roleRenderer = null;
        for (int i = 0; i < FootManRendererList.Count; i++)
        {
            roleRenderer = FootManRendererList[i];
            if (isOutline)
            {
                roleRenderer.material.shader = outLineShaderNoLight;
                roleRenderer.material.SetFloat("_Outline", FOOTMAN_OL_WIDTH);
                roleRenderer.material.SetColor("_OutlineColor", outLineColor);
            }
            else
            {
                roleRenderer.material.shader = diffuseShader;
            }
        }
        if (isOutline)
        {
            cameraControl.inst.adjustSrOutLineWidthWithCamera();
        }
    }

	/// <summary>
	/// Scans the transforms under the root, takes effect names and mount and shoot-point objects
	/// from child names, and for the base model creates the weapon. GetComponentsInChildren skips
	/// inactive objects by default, so when a transformation model is active, with the base
	/// children hidden, only the new model's parts and "lbi" are found.
	/// </summary>
	public void initFxAndWeapon(string weaponName, bool useInTrans)
    {
        GameObject mountObj = null;
        GameObject shootpointObj = null;
        List<GameObject> matMountList = useInTrans ? transMountList : mountList;
        List<GameObject> matShootPointList = useInTrans ? transShootPointList : shootPointList;

        // The transformation lists are rebuilt on every swap. The base lists are scanned only
        // once: the early return below makes later base calls do nothing, including creating the
        // weapon.
        if (useInTrans)
        {
            matMountList.Clear();
            matShootPointList.Clear();
        }

        if (matMountList.Count > 0)
        {
            return;
        }
        // Null slots are added first so matches can be stored by index, keeping slot i for "mount
        // i".
        for (int i = 0; i < FOOTMAN_MOUNT_COUNT; i++)
        {
            matMountList.Add(null);
        }

        for (int i = 0; i < FOOTMAN_SHOOTPOINT_COUNT; i++)
        {
            matShootPointList.Add(null);
        }

        bool isInc;
        string mountName;
        Transform[] fathers = footMan.transform.GetComponentsInChildren<Transform>();
        int mountObjCount = 0, shootpointCount = 0;
        // The first matching substring wins, in the order AMMO, hit_, suck_, she_, dead_, att1_,
        // att2_, att3_. For example "hit_fire" only becomes the hit effect name. Only names
        // matching none of these can become mount or shoot points, and those must match exactly.
        for (int i = 0; i < fathers.Length; i++) {
            shootpointObj = fathers[i].gameObject;
            if (shootpointObj.name.Contains("AMMO")) {
                if (!useInTrans) {
                    ammoName = shootpointObj.name;
                } else {
                    transAmmoName = shootpointObj.name;
                }
                // The AMMO child only supplies a name. It is hidden now and destroyed at the end
                // of the frame.
                shootpointObj.SetActive(false);
                Destroy(shootpointObj);
            } else if (shootpointObj.name.Contains("hit_")) {
                if (!useInTrans) {
                    hitTargetFxName = shootpointObj.name;
                } else {
                    transHitTargetFxName = shootpointObj.name;
                }
            } else if (shootpointObj.name.Contains("suck_")) {
                if (!useInTrans) {
                    suckToSelfFxName = shootpointObj.name;
                } else {
                    transSuckToSelfFxName = shootpointObj.name;
                }
            } else if (shootpointObj.name.Contains("she_")) {
                if (!useInTrans) {
                    shootSelfFxName = shootpointObj.name;
                } else {
                    transShootSelfFxName = shootpointObj.name;
                }
            } else if (shootpointObj.name.Contains("dead_")) {
                if (!useInTrans) {
                    deadToSelfFxName = shootpointObj.name;
                } else {
                    transDeadToSelfFxName = shootpointObj.name;
                }
            } else if (shootpointObj.name.Contains("att1_")) {
                if (!useInTrans) {
                    attack1SelfFxName = shootpointObj.name;
                } else {
                    transAttack1SelfFxName = shootpointObj.name;
                }
            } else if (shootpointObj.name.Contains("att2_")) {
                if (!useInTrans) {
                    attack2SelfFxName = shootpointObj.name;
                } else {
                    transAttack2SelfFxName = shootpointObj.name;
                }
            } else if (shootpointObj.name.Contains("att3_")) {
                if (!useInTrans) {
                    attack3SelfFxName = shootpointObj.name;
                } else {
                    transAttack3SelfFxName = shootpointObj.name;
                }
            } else {
                isInc = false;
                // A second child with the same mount name is still treated as matched (isInc) but
                // does not replace the first one stored.
                if (mountObjCount < FOOTMAN_MOUNT_COUNT) {
                    for (int j = 0; j < FOOTMAN_MOUNT_COUNT; j++) {
                        mountName = "mount" + j;
                        if (shootpointObj.name == mountName) {
                            if (matMountList[j] == null) {
                                matMountList[j] = shootpointObj;
                                mountObjCount += 1;
                            }
                            isInc = true;
                            break;
                        }
                    }
                }
                // Names that are not mounts are then checked against shootpoint0..shootpoint1 with
                // the same first-one-wins rule.
                if (!isInc && shootpointCount < FOOTMAN_SHOOTPOINT_COUNT) {
                    for (int j = 0; j < FOOTMAN_SHOOTPOINT_COUNT; j++) {
                        mountName = "shootpoint" + j;
                        if (shootpointObj.name == mountName) {
                            if (matShootPointList[j] == null) {
                                matShootPointList[j] = shootpointObj;
                                shootpointCount += 1;
                            }
                            break;
                        }
                    }
                }
            }
        }

        // A weapon is created only when a name is given and slot mount3 exists. The transformation
        // path passes string.Empty, so transformation models never get a weapon.
        if (weaponName != string.Empty && matMountList[3] != null)
        {
            GameObject weaponRes = (GameObject)Resources.Load("Weapon/" + weaponName);
            GameObject weaponObj = (GameObject)Instantiate(weaponRes);
            weapon = weaponObj.GetComponent<xdWeaponLogic>();

            bool isMount = false;
            // A weapon name containing "mount" plus a slot index is handed to that slot through
            // initWeapon. For example, a name containing "mount5" uses slot 5, tested from index 0
            // upward.
            if(weaponName.Contains("mount"))
            {
                for(int i = 0,iCnt = matMountList.Count;i < iCnt;i++)
                {
                    if (weaponName.Contains("mount" + i))
                    {
                        isMount = true;
                        mountObj = matMountList[i];
                        weapon.initWeapon(mountObj.transform);
                        break;
                    }
                }
            }
            // Otherwise the weapon object is simply parented under mount3.
            if (!isMount)
            {
                weaponObj.transform.parent = matMountList[3].transform;
            }
        }
    }

    public void activeFxAndWeapon(bool useInTrans)
    {
        List<GameObject> matMountList = useInTrans ? transMountList : mountList;
        List<GameObject> matShootPointList = useInTrans ? transShootPointList : shootPointList;

        GameObject curObj = null;
        // Re-applies mount effects on every non-null mount and shoot point of the chosen set. Only
        // the base set switches the weapon on.
        for (int i = 0; i < matMountList.Count; i++)
        {
            curObj = matMountList[i];
            if (curObj)
            {
                xdMapZoneSpc.xdFx.applyActiveMountXDPAFx(curObj);
            }
        }

        for (int i = 0; i < matShootPointList.Count; i++)
        {
            curObj = matShootPointList[i];
            if (curObj)
            {
                xdMapZoneSpc.xdFx.applyActiveMountXDPAFx(curObj);
            }
        }

        if (weapon && !useInTrans)
            weapon.activeWeapon(true);
    }

    private void deactiveFxAndWeapon(bool useInTrans)
    {

        List<GameObject> matMountList = useInTrans ? transMountList : mountList;
        List<GameObject> matShootPointList = useInTrans ? transShootPointList : shootPointList;

        GameObject curObj = null;
        // Releases looping effects on the chosen set. As with activation, the weapon follows only
        // the base set.
        for (int i = 0; i < matMountList.Count; i++)
        {
            curObj = matMountList[i];
            if (curObj)
            {
                xdMapZoneSpc.xdFx.releaseMountLoopFx(curObj);
            }
        }

        for (int i = 0; i < matShootPointList.Count; i++)
        {
            curObj = matShootPointList[i];
            if (curObj)
            {
                xdMapZoneSpc.xdFx.releaseMountLoopFx(curObj);
            }
        }

        if (weapon && !useInTrans)
            weapon.activeWeapon(false);
    }

    public void deleteFxOnFootman()
    {
        // Works only on the base lists and releases every effect on them, not just looping ones,
        // plus the weapon's own effects.
        List<GameObject> matMountList = mountList;
        List<GameObject> matShootPointList = shootPointList;

        GameObject curObj = null;
        for (int i = 0; i < matMountList.Count; i++)
        {
            curObj = matMountList[i];
            if (curObj)
            {
                xdMapZoneSpc.xdFx.releaseMountAllFx(curObj);
            }
        }

        for (int i = 0; i < matShootPointList.Count; i++)
        {
            curObj = matShootPointList[i];
            if (curObj)
            {
                xdMapZoneSpc.xdFx.releaseMountAllFx(curObj);
            }
        }

        if (weapon)
        {
            weapon.deleteWeaponFx();
        }
    }

    private void initTransFxAndWeapon()
    {
        initFxAndWeapon(string.Empty, true);
    }
    private void activeTransFxAndWeapon()
    {
        activeFxAndWeapon(true);
    }
    private void deactiveTransFxAndWeapon()
    {
        deactiveFxAndWeapon(true);
    }
    public virtual void setFootManModuleTransOrg()
    {
        moduleTransNameList.Clear();
        // With the stack cleared, the call below skips the stack handling and simply removes the
        // transformation model if one is shown.
        setFootManModuleTrans(false, string.Empty);
    }

    public virtual void setFootManModuleTrans(bool trans, string repName)
    {
        // The names are kept as a stack of "<name>_ab" entries. trans = true pushes and shows a
        // model. trans = false with the top name pops it and shows the new top, or the base model
        // if nothing is left. trans = false with a lower name removes just that entry and returns
        // early while others remain. An empty name always pops the top.
        if (repName == string.Empty)
        {
            trans = false;
        }
        else
        {
            repName = repName + "_ab";
        }

        // tryTimes marks the pass that re-shows the new top after a pop, so that name is not
        // pushed a second time.
        bool tryTimes = false;
        bool tryAgain = true;
        GameObject prev = null;
        while (tryAgain)
        {
            tryAgain = false;
            prev = null;
            if (trans)
            {
                // Reads the outline state and colour from the currently shown renderer before the
                // swap, so the new model can get the same outline.
                bool prevIsLoopMesh = FootManRenderer.material.shader == outLineShader || FootManRenderer.material.shader == outLineShaderNoLight;

                Color olColor = prevIsLoopMesh ? FootManRenderer.material.GetColor("_OutlineColor") : Color.black;

                if (!tryTimes)
                {
                    moduleTransNameList.Add(repName);
                }

                if (mTransFootMan != null)
                {
                    deactiveTransFxAndWeapon();
                    prev = mTransFootMan;
                    mTransFootMan.SetActive(false);
                    // The old transformation model is hidden, its bundle released and its pooled
                    // mount effects moved back to the base mounts. The "_delete" suffix is added
                    // only after removeBundle, which still received the original name.
                    xdBattleSceneLeader.instResBundleMgr.removeBundle(mTransFootMan.name, mTransFootMan);
                    clearTransFootmanMountFx();
                    mTransFootMan.name = mTransFootMan.name + "_delete";
                    mTransFootMan = null;
                }
                else
                {
                    prev = mFootMan;
                }

                deactiveFxAndWeapon(false);

                GameObject child = null;
                // Hides every base child except "lbi", so the base collider holder stays active
                // while the base model is hidden.
                for (int i = 0, iCnt = mFootMan.transform.childCount; i < iCnt; i++)
                {
                    child = mFootMan.transform.GetChild(i).gameObject;
                    if (child.name != "lbi")
                    {
                        child.SetActive(false);
                    }
                }
                // Setting transform.parent keeps the world transform and would change the local
                // scale, so the prefab's own localScale is saved before and restored after.
                mTransFootMan = xdBattleSceneLeader.instResBundleMgr.createObjectFromAssetBundle("/ResourcesBundles/Role/transRole/", repName, true);
                Vector3 prevScale = mTransFootMan.transform.localScale;
                mTransFootMan.transform.parent = mFootMan.transform;
                mTransFootMan.transform.localPosition = Vector3.zero;
                mTransFootMan.transform.localRotation = Quaternion.identity;
                mTransFootMan.transform.localScale = prevScale;
                mTransFootMan.name = repName;
                // Runs after reparenting so the mount scan under the root finds the new model's
                // parts; the hidden base children are skipped.
                initTransFxAndWeapon();
                activeTransFxAndWeapon();

                // The transformation bundle must contain "Shadow", "role" and an "lbi" child
                // carrying a BoxCollider.
                Transform shadow = mTransFootMan.transform.FindChild("Shadow");
                Renderer[] rr = mTransFootMan.GetComponentsInChildren<Renderer>();
                Renderer roleRenderer = shadow.GetComponent<Renderer>();
                transFootManRendererList.Clear();

                for (int i = 0; i < rr.Length; i++)
                {
                    if (rr[i] != roleRenderer && rr[i].GetComponent<ParticleSystem>() == null)
                    {
                        transFootManRendererList.Add(rr[i]);
                    }
                }


                transFootManRenderer = mTransFootMan.transform.Find("role").renderer;
                transFootManScale = mTransFootMan.transform.localScale.x * FOOTMANBASESCALE_TRAN;
                transFootManTex = (Texture2D)transFootManRenderer.material.GetTexture("_MainTex");
                transFootManColor = transFootManRenderer.material.GetColor("_Color");
                mTransMyCollider = mTransFootMan.transform.Find("lbi").GetComponent<BoxCollider>();
                setRoleMaterial(prevIsLoopMesh, olColor);
                // Moves pooled effects from each base mount to the transformation mount with the
                // same index, wherever both slots exist.
                clearMountFxToTransFootmanFx();
            }
            else
            {
                if (moduleTransNameList.Count > 0)
                {
                    string popBackName = moduleTransNameList[moduleTransNameList.Count - 1];
                    // Worked example: with stack [a_ab, b_ab], removing "b" pops it and loops to
                    // re-show a_ab. Removing "a" instead drops it from the middle and returns with
                    // b still shown.
                    if (repName == string.Empty || repName == popBackName)
                    {
                        moduleTransNameList.RemoveAt(moduleTransNameList.Count - 1);
                        if (moduleTransNameList.Count > 0)
                        {
                            trans = true;
                            tryTimes = true;
                            repName = moduleTransNameList[moduleTransNameList.Count - 1];
                            tryAgain = true;
                            continue;
                        }
                    }
                    else if (repName != popBackName)
                    {
                        moduleTransNameList.Remove(repName);
                        if (moduleTransNameList.Count > 0)
                        {
                            return;
                        }
                    }
                }


                // Restoring the base model mirrors the swap: the old transformation model is
                // removed, the base children are shown, and the base effects, weapon and outline
                // are restored.
                if (mTransFootMan != null)
                {
                    bool prevIsLoopMesh = FootManRenderer.material.shader == outLineShader || FootManRenderer.material.shader == outLineShaderNoLight;
                    Color olColor = prevIsLoopMesh ? FootManRenderer.material.GetColor("_OutlineColor") : Color.black;
                    deactiveTransFxAndWeapon();
                    prev = mTransFootMan;
                    mTransFootMan.SetActive(false);
                    xdBattleSceneLeader.instResBundleMgr.removeBundle(mTransFootMan.name, mTransFootMan);
                    clearTransFootmanMountFx();
                    mTransFootMan.name = mTransFootMan.name + "_delete";
                    mTransFootMan = null;

                    GameObject child = null;
                    for (int i = 0, iCnt = mFootMan.transform.childCount; i < iCnt; i++)
                    {
                        child = mFootMan.transform.GetChild(i).gameObject;
                        if (child.name != "lbi")
                        {
                            child.SetActive(true);
                        }
                    }

                    activeFxAndWeapon(false);
                    setRoleMaterial(prevIsLoopMesh, olColor);
                }
            }
        }
        // Speeds are reapplied so the clips of the model now shown get the current attack and walk
        // speeds.
        setRoleAttackSpeed(mInputAttackSpeed);
        setRoleWalkSpeed(mWalkSpeed);
        if (mFootManSpcActStateName != string.Empty)
        {
            //特殊动画，就接着播放模型之前的动画；
            if (mFootManActState == enuFootManAct.spcAct)
            {
                // A custom clip continues on the new model at the same fraction already played,
                // taken from the previous model.
                resetFootManAct(prev);

            }
            else //否则，模型处在特殊动画前的状态；
            {
                // The state is cleared first because a death state would make setFootManAct return
                // early; this lets death, run or idle replay on the new model.
                enuFootManAct setToAct = mFootManActState;
                mFootManActState = enuFootManAct.empty;
                setFootManAct(setToAct);
            }
        }
        else
        {
            // With no clip recorded, animation stops and the state becomes empty.
            setFootManActStop();
        }
    }

    public bool isFootManModuleTrans()
    {
        return mTransFootMan != null;
    }
    public GameObject getCurrentAnimFootMan()
    {
        GameObject curObj = mTransFootMan != null ? mTransFootMan : mFootMan;
        return curObj;
    }
    public void clearFootmanMountFx()
    {
        for (int i = 0; i < mountList.Count; i++)
        {
            xdFxManager.inst.clearPoolList(mountList[i], false);
        }
        for (int i = 0; i < shootPointList.Count; i++)
        {
            xdFxManager.inst.clearPoolList(shootPointList[i], false);
        }
    }
    /// <summary>
    /// Both list kinds have fixed slot counts after initFxAndWeapon, so index i refers to the same
    /// mount or shoot point on both models.
    /// </summary>
    private void clearMountFxToTransFootmanFx()
    {
        for (int i = 0; i < mountList.Count; i++)
        {
            if (mountList[i] && transMountList[i])
            {
                xdFxManager.inst.movePoolList(mountList[i], transMountList[i]);
            }
        }

        for (int i = 0; i < shootPointList.Count; i++)
        {
            if (shootPointList[i] && transShootPointList[i])
            {
                xdFxManager.inst.movePoolList(shootPointList[i], transShootPointList[i]);
            }
        }
    }

    private void clearTransFootmanMountFx()
    {
        for (int i = 0; i < transMountList.Count; i++)
        {
            if (transMountList[i] && mountList[i])
            {
                xdFxManager.inst.movePoolList(transMountList[i], mountList[i]);
            }
        }

        for (int i = 0; i < transShootPointList.Count; i++)
        {
            if (transShootPointList[i] && shootPointList[i])
            {
                xdFxManager.inst.movePoolList(transShootPointList[i], shootPointList[i]);
            }
        }
    }

    public void clearFormatTransFootmanMountFx(string nameFormat)
    {
        for (int i = 0; i < transMountList.Count; i++)
        {
            if (transMountList[i])
            {
                // Moves pooled effects from every transformation mount to the base mount at the
                // same index, passing nameFormat through to xdFxManager; the base slot is not
                // checked for null here.
                xdFxManager.inst.movePoolList(transMountList[i], nameFormat, mountList[i]);
            }
        }

        for (int i = 0; i < transShootPointList.Count; i++)
        {
            if (transShootPointList[i])
            {
                xdFxManager.inst.movePoolList(transShootPointList[i], nameFormat, shootPointList[i]);
            }
        }
    }
    public GameObject getFootManMount(int idx)
    {
        // Any index at or beyond the list size returns null, which includes every index before
        // initFxAndWeapon has filled the lists.
        List<GameObject> matMountList = mTransFootMan != null ? transMountList : mountList;
        if (idx < matMountList.Count)
        {
            return matMountList[idx];
        }
        return null;
    }
    public GameObject getFootManShootPoint(int idx)
    {
        List<GameObject> matShootpointList = mTransFootMan != null ? transShootPointList : shootPointList;
        if (idx < matShootpointList.Count)
        {
            return matShootpointList[idx];
        }
        return null;
    }
    #endregion

    #region 动画播放处理
    /// <summary>
    /// Bookkeeping for the clip now playing: its name, its remaining time (counted down by speed *
    /// deltaTime in updateFootManActOver), its speed, and the countdown in seconds before idle
    /// switches to the "root2" variant.
    /// </summary>
    string mFootManSpcActStateName;
    float mFootManSpcActStateTime;
    float mFootManSpcActStateSpeed;
    float mFootManSpcActRoot2Age;

    public AnimationState setFootManAct(enuFootManAct actState)
    {
        // A dead character ignores every state change. Code that revives it must set
        // mFootManActState to something else first, as setRoleRecycle does.
        if (mFootManActState == enuFootManAct.death)
        {
            return null;
        }

        AnimationState anim = null;
        // Clips always play on whichever model is shown.
        GameObject curObj = mTransFootMan != null ? mTransFootMan : mFootMan;

        // Models without a "root2" clip fall back to normal idle.
        if (actState == enuFootManAct.exRoot && !isFootManActExist("root2"))
        {
            actState = enuFootManAct.root;
        }

        switch (actState)
        {
            case enuFootManAct.run:
                {
                    // The run clip's speed is refreshed from walk speed and scale before playing.
                    setRoleWalkAnimSpeed();
                    if (!noShowAllAnimPlay && noShowAllAnimPlayCount < 1)
                    {
                        curObj.animation.CrossFade("run");
                    }
                    mFootManSpcActStateName = "run";
                }
                break;
            case enuFootManAct.attack:
                {
                    if (!noShowAllAnimPlay && noShowAllAnimPlayCount < 1)
                    {
                        curObj.animation.Stop();
                    }
                    //attack 默认随机2个值，不是唯一确定的动画名字；
                    attackActName = "attack" + Random.Range(1, 3);
                    // Random.Range with ints excludes its maximum, so this picks "attack1" or
                    // "attack2", falling back to "attack" if the picked clip is missing. This is
                    // the only case that returns an AnimationState.
                    AnimationState ani = curObj.animation[attackActName];

                    if (ani == null)
                    {
                        attackActName = "attack";
                        ani = curObj.animation[attackActName];
                    }

                    anim = ani;

                    ani.normalizedSpeed = mAttackSpeed;
                    if (!noShowAllAnimPlay && noShowAllAnimPlayCount < 1)
                    {
                        // Fast attacks restart at once instead of blending. Worked example: a raw
                        // attack speed of 0.05 maps to 4.815, which is above 2, so Play is used.
                        if (mAttackSpeed > 2)
                        {
                            curObj.animation.Play(attackActName);
                        }
                        else
                        {
                            curObj.animation.CrossFade(attackActName);
                        }
                    }
                    mFootManSpcActStateName = attackActName;

                }
                break;
            case enuFootManAct.death:
                {
                    // Death always crossfades, even while playback is suppressed, and it resets
                    // suppression. Its length is recorded so isFootManActOver can report when it
                    // ends.
                    curObj.animation.CrossFade("death");
                    AnimationState ani = curObj.animation["death"];
                    mFootManSpcActStateName = "death";
                    mFootManSpcActStateSpeed = ani.speed;
                    mFootManSpcActStateTime = ani.length;
                    noShowAllAnimPlay = false;
                    noShowAllAnimPlayCount = 0;
                }
                break;
            case enuFootManAct.empty:
                {
                    mFootManSpcActStateName = string.Empty;
                }
                break;
            // Records the variant's length so updateFootManActOver returns to root after one play.
            case enuFootManAct.exRoot:
                {
                    mFootManSpcActStateName = "root2";
                    curObj.animation.CrossFade("root2");
                    AnimationState ani = curObj.animation["root2"];
                    mFootManSpcActStateSpeed = ani.speed;
                    mFootManSpcActStateTime = ani.length;
                }
                break;
            default:
                {

                    if (!noShowAllAnimPlay && noShowAllAnimPlayCount < 1)
                    {
                        curObj.animation.CrossFade("root");
                    }
                    // Covers root and any other value. Idle waits a random 2 to 7 s before
                    // updateFootManActOver plays the "root2" variant.
                    mFootManSpcActRoot2Age = Random.Range(2f, 7f);
                    mFootManSpcActStateName = "root";
                }
                break;

        }

        // The state is stored even when playback was suppressed, so later logic still sees the
        // requested state.
        mFootManActState = actState;
        return anim;
    }

    bool mFootManSpcActStateFsPl = false;
    bool mFootManSpcActStateAse = false;
    public AnimationState setFootManAct(string animName, bool forcePlay, bool attackSpeedEffect = false, float speed = 1f)
    {
        if (mFootManActState == enuFootManAct.death)
        {
            return null;
        }

        GameObject curObj = mTransFootMan != null ? mTransFootMan : mFootMan;


        // Returns null when the shown model has no clip of that name, leaving the state unchanged.
        AnimationState ani = curObj.animation[animName];

        if (!ani){
            return null;
        }

        // With attackSpeedEffect the mapped attack speed is used as normalizedSpeed; otherwise
        // speed is applied directly as clip speed.
        if (attackSpeedEffect)
        {
            ani.normalizedSpeed = mAttackSpeed;
        }
        else
        {
            ani.speed = speed;
        }

        if (!noShowAllAnimPlay && noShowAllAnimPlayCount < 1)
        {
            if (forcePlay)
            {
                curObj.animation.Play(animName);
            }
            else
            {
                curObj.animation.CrossFade(animName);
            }
        }
        // These values let resetFootManAct continue this clip on another model and let
        // isFootManActOver track when it ends.
        mFootManSpcActStateSpeed = ani.speed;
        mFootManSpcActStateTime = ani.length;
        mFootManSpcActStateFsPl = forcePlay;
        mFootManSpcActStateAse = attackSpeedEffect;
        mFootManSpcActStateName = animName;
        mFootManActState = enuFootManAct.spcAct;
        return curObj.animation[animName];
    }

    public AnimationState resetFootManAct(GameObject prevActObject)
    {
        // Does nothing when the character is dead or there is no previous model.
        if (mFootManActState == enuFootManAct.death || prevActObject == null)
        {
            return null;
        }

        GameObject curActObject = mTransFootMan != null ? mTransFootMan : mFootMan;
        GameObject prevAnimObj = prevActObject;

        //接着播放
        if (isFootManActExist(mFootManSpcActStateName))
        {
            AnimationState curAnimState = curActObject.animation[mFootManSpcActStateName];
            AnimationState prevAnimState = prevAnimObj.animation[mFootManSpcActStateName];
            // An active skill bound to a clip of the same name is rebound to the new model's clip,
            // and its time marker is set to the new length.
            if (animSkillObject && animSkillObject.name == curAnimState.name) {
                animSkillObject = curAnimState;
                animSkill.mTimePotTime = curAnimState.length;
            }
            // Keeps the fraction remaining. Worked example: previous clip 2 s long with 0.5 s left
            // (0.25 remaining); a new clip of 1.2 s starts at 1.2 * 0.75 = 0.9 s, and the
            // remaining time becomes 0.3 s.
            curAnimState.time = curAnimState.length * (1 - mFootManSpcActStateTime / prevAnimState.length);
            mFootManSpcActStateTime = curAnimState.length - curAnimState.time;
            // The old model's animation is stopped explicitly, because it is only being hidden.
            prevAnimObj.animation.Stop();
            if (!noShowAllAnimPlay && noShowAllAnimPlayCount < 1)
            {
                curActObject.animation.Play(mFootManSpcActStateName);
            }

            return curAnimState;
        }

        return null;
    }

    public void setFootManActStop()
    {
        // Stops clips on whichever model is shown and clears both the state and the recorded clip
        // name.
        GameObject curObj = mTransFootMan != null ? mTransFootMan : mFootMan;
        if (!noShowAllAnimPlay && noShowAllAnimPlayCount < 1)
        {
            curObj.animation.Stop();
        }
        mFootManActState = enuFootManAct.empty;
        mFootManSpcActStateName = string.Empty;
    }

    public string getCurFootManSpcActStateName()
    {
        return mFootManSpcActStateName;
    }

    public enuFootManAct getFootManAct()
    {
        return mFootManActState;
    }

    public bool isFootManActExist(string animName)
    {
        GameObject curObj = mTransFootMan != null ? mTransFootMan : mFootMan;
        // Returns false when the shown model has no Animation component or no clip of that name.
        if (curObj.animation && curObj.animation.GetClip(animName) != null)
            return true;
        return false;
    }

    public bool isFootManActOver()
    {
        // run, attack and root do not reset the remaining time, so after those it still reflects
        // the last death, root2 or string-played clip.
        return mFootManSpcActStateTime < 0.000001f;
    }

    public float getCurSpcActStateTime()
    {
        return mFootManSpcActStateTime;
    }

    public string getCurSpcActStateName()
    {
        return mFootManSpcActStateName;
    }

    public void updateFootManActOver()
    {
        // Remaining time counts down in clip time: at speed 2 a 1 s clip runs out after 0.5 s of
        // real time.
        if (mFootManSpcActStateTime > 0)
        {
            mFootManSpcActStateTime -= mFootManSpcActStateSpeed * Time.deltaTime;
        }


        // The idle countdown triggers the "root2" variant once, and setFootManAct(exRoot) records
        // that clip's length.
        if (mFootManActState == enuFootManAct.root)
        {
            mFootManSpcActRoot2Age -= Time.deltaTime;
            if (mFootManSpcActRoot2Age < 0)
            {
                setFootManAct(enuFootManAct.exRoot);
            }
        }
        // When the variant has played through, idle restarts with a new random countdown.
        if (mFootManActState == enuFootManAct.exRoot && mFootManSpcActStateTime <= 0)
        {
            setFootManAct(enuFootManAct.root);
        }



        if (mDeadCycAnimOver != null)
        {
            // Corpse sink. mPlayerMoveDist.y first counts down the wait, then the body drops at
            // FOOTMAN_DEAD_ANIMWAIT_TIMT units per second.
            mPlayerMoveDist.y -= Time.deltaTime;
            if (mPlayerMoveDist.y < 0)
            {
                Vector3 tmpPos = footMan.transform.position;
                tmpPos.y -= Time.deltaTime * FOOTMAN_DEAD_ANIMWAIT_TIMT;
                footMan.transform.position = tmpPos;
                // The callback fires once when the root is below ground height minus the zone
                // collider's height. Worked example: ground 10 and box height 2 give a threshold
                // of 8, reached about 2 s after sinking starts from y = 10.
                float curFootmanHigh = getFootManBestHigh2(tmpPos) - ((BoxCollider)selfInZone.cld).bounds.size.y;
                if (tmpPos.y < curFootmanHigh)
                {
                    mDeadCycAnimOver();
                    mDeadCycAnimOver = null;
                }
            }
        }
    }

    public void updateFootManModuleScale()
    {
        // A user factor other than 1 sets the root to base * user and shrinks "lbi" by base /
        // applied, which is 1 / user. Worked example: base 1.2 with user 1.5 gives 1.8, and lbi
        // becomes 1.2/1.8 ≈ 0.667.
        if (userFootManScale != 1.0f)
        {
            float baseScale = FootManScale * userFootManScale;
            // haveCtrlFootManScale hands scale control to other logic, so this method leaves both
            // the root and "lbi" alone.
            if (haveCtrlFootManScale)
            {
            }
            else
            {
                footMan.transform.localScale = new Vector3(baseScale, baseScale, baseScale);
                float lbiScale = FootManScale / footMan.transform.localScale.x;
                selfInZone.lbi.transform.localScale = new Vector3(lbiScale, lbiScale, lbiScale);
            }
        }
        else
        {
            if (haveCtrlFootManScale) { }
            else
            {
                // With a user factor of 1 the root is reset only when it differs from the base
                // scale, and "lbi" returns to unit scale.
                float userRealFootManScale1 = footMan.transform.localScale.x;
                float userRealFootManScale2 = FootManScale * userFootManScale;
                if (userRealFootManScale1 != userRealFootManScale2)
                {
                    footMan.transform.localScale = new Vector3(userRealFootManScale2, userRealFootManScale2, userRealFootManScale2);
                    selfInZone.lbi.transform.localScale = Vector3.one;
                }
            }
        }

    }

    public void setRoleRecycleAnim(funcDeadCycAnimOver fc)
    {
        // Ignored while a sink is already running, so the first callback is kept.
        if (mDeadCycAnimOver != null)
        {
            return;
        }
        mDeadCycAnimOver = fc;
        // Starts the 1 s wait measured in mPlayerMoveDist.y and freezes the base model on its last
        // death frame.
        mPlayerMoveDist.y = FOOTMAN_DEAD_ANIMWAIT_TIMT;
        AnimationState animDeath = footMan.animation["death"];
        footMan.animation.Play("death");
        animDeath.time = animDeath.length - 0.00001f;
    }
    #endregion

    #region 计算角色状态
    public AnimationState getFootManAnimation(string animName)
    {
        GameObject curObj = mTransFootMan != null ? mTransFootMan : mFootMan;
        return curObj.animation[animName];
    }
    /// <summary> 设置攻击速度（例：1.0为一倍速，1.1为1.1倍速） </summary>
    /// <param name="attackSpeed"> 攻击speed值 </param>
    public void setRoleAttackSpeed(float attackSpeed)
    {
        // The raw input is kept for later reapplication. Inputs below 0.0007 are clamped to it
        // first, which maps to about 5.98.
        mAttackSpeed = attackSpeed;
        mInputAttackSpeed = attackSpeed;
        if (mAttackSpeed < 0.0007f)
        {
            mAttackSpeed = 0.0007f;
        }
        //具体数值转化；
        if (mAttackSpeed > 1.499f)
        {
            // The mapping falls as the input rises. Worked examples: 0.05 → 4.815, 0.3 → 2.91, 0.8
            // → 1.79, 1.2 → 1.286, 1.5 → 1.172, and 16 or more → 0.9.
            mAttackSpeed = Mathf.Lerp(1.2f, 0.9f, mAttackSpeed / 16);
        }
        else if (mAttackSpeed < 0.1f)
        {
            mAttackSpeed = Mathf.Lerp(6f, 3.63f, mAttackSpeed / 0.1f);
        }
        else if (mAttackSpeed < 0.5f)
        {
            mAttackSpeed = Mathf.Lerp(3.63f, 2.43f, mAttackSpeed / 0.5f);
        }
        else if (mAttackSpeed < 1f)
        {
            mAttackSpeed = Mathf.Lerp(2.43f, 1.63f, mAttackSpeed);
        }
        else if (mAttackSpeed < 1.5f)
        {
            mAttackSpeed = Mathf.Lerp(1.63f, 1.2f, mAttackSpeed / 1.5f);
        }

        GameObject curObj = mTransFootMan != null ? mTransFootMan : mFootMan;
        // The applied speed is held between 0.9 and 6. It goes on "attack", which must exist, and
        // on any of attack1..attack3 that exist, so a blend between attack clips runs at matching
        // speed.
        float useSpeed = Mathf.Max(Mathf.Min(mAttackSpeed, 6), 0.9f);
        curObj.animation["attack"].normalizedSpeed = useSpeed;
        //防止动画attack融合 attack连接曲线不平缓；
        AnimationState _animState;
        for (int i = 1; i < 4; i++)
        {
            _animState = curObj.animation["attack" + i];
            if (_animState != null)
            {
                _animState.normalizedSpeed = useSpeed;
            }
        }
    }
    /// <summary> 设置角色朝向，逐步转过去 </summary>
    public virtual void setRoleFace(Vector3 normalFace)
    {
        // Only the horizontal direction counts. Non-live entries and zero-length directions leave
        // the current turn unchanged.
        normalFace.y = 0;
        if (!selfInZone.mIsLiveLive)
        {
            return;
        }
        if (normalFace.normalized.magnitude < 0.001f)
        {
            return;
        }

        // A new turn always starts from the current rotation with progress reset to 0.
        mPlayerDistRot = Quaternion.LookRotation(normalFace.normalized);
        mPlayerSrcRot = mPlayerTerrainRot;
        mPlayerCurRot = 0;
        GameObject curObj = mTransFootMan != null ? mTransFootMan : mFootMan; ;
        // Facing turns run at twice the walking turn rate. Worked example: run speed 1 gives 240
        // per second, so the turn takes 40/240 ≈ 0.17 s.
        mPlayerRotSpeed = getRoleRotSpeed() * 2;
    }

    /// <summary> 角色攻击目标时角色的朝向；和setRoleFace区别在于转向为立即转向； </summary>
    public void setRoleFaceNow(Vector3 normalFace)
    {
        setRoleFace(normalFace);
        // Sets progress to 0.5 short of the end and performs one turn step at once. Any speed *
        // deltaTime of 0.5 or more finishes it: 240 * 0.016 = 3.84 completes the turn this frame,
        // unless mStopRot is set.
        mPlayerCurRot = FOOTMAN_BASEROT_MAX - 0.5f;

        if (mPlayerCurRot < FOOTMAN_BASEROT_MAX && !mStopRot)
        {
            mPlayerCurRot = Mathf.Min(mPlayerCurRot + mPlayerRotSpeed * Time.deltaTime, FOOTMAN_BASEROT_MAX);

            float tryTime = mPlayerCurRot / FOOTMAN_BASEROT_MAX;

            mPlayerTerrainRot = Quaternion.Slerp(mPlayerSrcRot, mPlayerDistRot, tryTime);
            mFootMan.transform.rotation = mPlayerTerrainRot;
        }
    }

    /// <summary> 申请寻路到目标点 </summary>
    /// <param name="e"> 目标位置 </param>
    /// <param name="justNow"> 是否立即申请 </param>

    public void doSearchPath(Vector3 e, bool justNow)
    {
        // The goal is stored both as grid cell and as world point, and the request starts from
        // this character's zone entry.
        Vector2 vecEx = xdAIGridPathFind.inst.transWorldPosToGridPos(e);
        mSearchApply.ex = (int)vecEx.x;
        mSearchApply.ey = (int)vecEx.y;
        mSearchApply.ep = e;
        mSearchApply.startZo = mSelfInZone;
        // The request is queued, or run immediately when justNow is true. Update picks up the
        // result once inSearchList clears, if mHaveSearchFind is set.
        xdAIGridPathFind.inst.applySearchRoad(mSearchApply, justNow);
    }

    public bool isRoleWalk()
    {
        // Walking means any of: a queued path search, the walking flag set, or path progress still
        // short of a non-zero path length.
        if (mSearchApply.inSearchList || mPlayerMoveDist.x > 0 ||
            (mSearchApply.curLenEx < mSearchApply.tolLen && mSearchApply.tolLen > 0))
        {
            return true;
        }
        return false;
    }
    /// <summary> 设置行军速度 </summary>
    /// <param name="walkSpeed"> 速度值 </param>
    public void setRoleWalkSpeed(float walkSpeed)
    {
        mWalkSpeed = walkSpeed;
        // Speeds below 1 become 1. The run clip's speed is refreshed only while running; otherwise
        // setFootManAct(run) refreshes it later.
        if (mWalkSpeed < 1)
        {
            mWalkSpeed = 1.0f;
        }

        if (mFootManActState == enuFootManAct.run)
        {
            setRoleWalkAnimSpeed();
        }
    }
    /// <summary> 停止行军 </summary>
    /// <param name="playRoot"> 是否播放待机动画 </param>
    public void setStopWalk(bool playRoot, bool stopResearch = true)
    {
        // Clears the walking flag and any pending path result, and withdraws the search request
        // from the grid system.
        mPlayerMoveDist.x = 0;
        mHaveSearchFind = false;
        xdAIGridPathFind.inst.dipplySearchRoad(mSearchApply);

        if (playRoot)
        {
            setFootManAct(enuFootManAct.root);
        }
    }

    /// <summary> 让角色开始行走，一旦执行，如果有阻挡，角色也会绕开阻挡行走</summary>
    /// <param name="screen"> 行走目的地 </param>
    /// <param name="screenOrPt"> 点投射方式</param>
    public virtual void setRoleWalk(Vector3 screen, bool screenOrPt)
    {
        // Non-live entries never walk.
        if (!selfInZone.mIsLiveLive)
        {
            return;
        }
        GameObject roleObj = null;
        // screenOrPt = true treats the input as a screen pixel through the back camera; false
        // treats it as a world point to project down. Role picking is off in both cases.
        bool on =
            screenOrPt ? screenToWorldOnMap2(screen, cameraControl.inst.backCamCam, out mTryDistPos, out roleObj, false) : screenToWorldOnMap(screen, out mTryDistPos, out roleObj, false);

        if (on)
        {
            mCurDistPos = mTryDistPos;
            mFirstWalk = false;
            bool findNoBlockGrid = false;
            mSearchApply.analyseThroughGrid(mSelfInZone, mFootMan.transform.position, mCurDistPos, out findNoBlockGrid, false);
            // When the straight line reports no blocking grid, the character walks straight.
            // Otherwise a path search is queued.
            if (!findNoBlockGrid)
            {
                // Read before setStopWalk clears the walking flag, so the short turning pause only
                // happens when starting from standstill.
                bool isFirstWalk = mPlayerMoveDist.x < 1;
                setStopWalk(false, false);
                Vector2 feDerize = xdAIGridPathFind.inst.transWorldPosToGridPos(mTryDistPos);
                mNormalPlayerToDist = mCurDistPos - mFootMan.transform.position;
                mNormalPlayerToDist.y = 0;
                // A goal in practically the same place stops movement without turning or running.
                if (mNormalPlayerToDist.normalized.magnitude < 0.01f)
                {
                    mPlayerMoveDist.x = 0;
                    mFirstWalkTime = 0;
                }
                else
                {
                    if (isFirstWalk)
                    {
                        setFirstWalk(mNormalPlayerToDist.normalized);
                    }
                    mPlayerMoveDist.x = 1;
                    mNormalPlayerToDist.Normalize();
                    mPlayerDistRot = Quaternion.LookRotation(mNormalPlayerToDist);
                    mPlayerSrcRot = mPlayerTerrainRot;
                    mPlayerCurRot = 0;
                    GameObject curObj = mTransFootMan != null ? mTransFootMan : mFootMan;
                    // Walking turns use the base rate, half of the setRoleFace rate.
                    mPlayerRotSpeed = getRoleRotSpeed();

                    if (mFootManActState != enuFootManAct.run && !mWaitBlockGone)
                    {
                        setFootManAct(enuFootManAct.run);
                    }
                }
            }
            else
            {
                // The path result is applied in Update once the search leaves the queue.
                doSearchPath(mCurDistPos, false);
                mHaveSearchFind = true;
            }
        }
    }

    private void setFirstWalk(Vector3 org)
    {
        mFirstWalk = true;
        mFirstWalkAge = Time.deltaTime;
        // Worked example: a 60° turn gives 60/180 * 0.175 ≈ 0.058 s of standing still. The age
        // starts at one frame, so very small turns end the pause at once.
        mFirstWalkTime = Vector3.Angle(mFootMan.transform.forward, org) / 180.0f * FOOTMAN_FIRSTWALK_TIME;
        if (mFirstWalkAge > mFirstWalkTime)
        {
            mFirstWalk = false;
        }

    }

    //此处wait只是停顿，并不是停步；
    private void setWaitBlockGone(bool fg)
    {
        // The wait age restarts only on the change from not waiting to waiting, so repeated
        // requests do not extend a wait in progress.
        if (mWaitBlockGone != fg)
        {
            mWaitBlockGone = fg;
            if (mWaitBlockGone)
            {
                mWaitBlockGoneAge = 0;
            }
        }
    }

    public bool isWaitBlockGone()
    {
        return mWaitBlockGone;
    }

    public void clearWaitBlockGone()
    {
        // Also resets the retry count, so the next wait starts a fresh cycle.
        setWaitBlockGone(false);
        mWaitBlockGoneAge = 0;
        mWaitBlockGoneTryTimes = 0;
    }

    public void checkSeparateSelfOverLap()
    {
        // Resolves overlap by moving this character. isRangeGridLiveOutOfSelf reports the live
        // unit sharing its grid, and the move only happens while that other unit is not in special
        // motion.
        if (closeCheckOverLapSelf)
        {
            return;
        }
        xdMapZoneSpc.zoneObjectTyp teZo = null;
        if (xdAIGridPathFind.inst.isRangeGridLiveOutOfSelf(null, selfInZone, out teZo))
        {
            if (teZo.ftLg.roleSpclState == enuRoleSpclMode.nl)
            {
                xdGrid destGrid = xdAIGridPathFind.inst.searchNearbyNoBlockGrid(teZo, selfInZone);
                if (destGrid != null)
                {
                    Vector3 destPos = destGrid.wldCenterPos;
                    destPos.y = getFootManBestHigh2(destPos);
                    // Drops this character onto the centre of a nearby free cell at ground height,
                    // blocks that cell and refreshes zone membership.
                    mFootMan.transform.position = destPos;
                    xdAIGridPathFind.inst.setLiveGridBlock(selfInZone, destGrid.x, destGrid.y, true);
                    mZoneMgr.addZoneObject(mSelfInZone, false);
                    if (mPlayerMoveDist.x > 0)
                    {
                        clearWaitBlockGone();
                        mPlayerMoveDist.x = 0;
                        // Clearing the walking flag first makes setRoleWalk treat this as a fresh
                        // start toward the stored world target, including the turning pause.
                        setRoleWalk(mTryDistPos, false);
                    }
                    else
                    {
                        setFootManAct(enuFootManAct.root);
                    }
                }
            }
        }
    }

    public void checkSeparateOverLapSelf()
    {
        // Mirror of checkSeparateSelfOverLap: the other unit is moved, and the check is on this
        // character's own special state.
        if (closeCheckOverLapSelf)
        {
            return;
        }
        xdMapZoneSpc.zoneObjectTyp teZo = null;
        if (xdAIGridPathFind.inst.isRangeGridLiveOutOfSelf(null, selfInZone, out teZo))
        {
            if (selfInZone.ftLg.roleSpclState == enuRoleSpclMode.nl)
            {
                xdGrid destGrid = xdAIGridPathFind.inst.searchNearbyNoBlockGrid(teZo, selfInZone);

                if (destGrid != null)
                {
                    footManLogic teFt = teZo.ftLg;
                    Vector3 destPos = destGrid.wldCenterPos;
                    destPos.y = getFootManBestHigh2(destPos);
                    teFt.footMan.transform.position = destPos;
                    xdAIGridPathFind.inst.setLiveGridBlock(teFt.selfInZone, destGrid.x, destGrid.y, true);
                    mZoneMgr.addZoneObject(teFt.selfInZone, false);
                    if (teFt.mPlayerMoveDist.x > 0)
                    {
                        teFt.clearWaitBlockGone();
                        teFt.mPlayerMoveDist.x = 0;
                        // Restarts the other unit's walk toward its own stored target, or sets it
                        // to idle.
                        teFt.setRoleWalk(teFt.mTryDistPos, false);
                    }
                    else
                    {
                        teFt.setFootManAct(enuFootManAct.root);
                    }
                }
            }
        }
    }

    /// <summary> 获取角色旋转速度；由run动画的播放速度决定 </summary>
    /// <returns> 旋转速度 </returns>
    private float getRoleRotSpeed()
    {
        // Worked example: run speed 0.57 gives 68.4, which is raised to 80; run speed 1.5 gives
        // 180.
        GameObject curObj = mTransFootMan != null ? mTransFootMan : mFootMan;
        float spd = FOOTMAN_BASEROT_SPEED * curObj.animation["run"].speed;
        if (spd < 80)
        {
            spd = 80;
        }
        return spd;
    }
    /// <summary> 修改行走速度的操作，修改动作播放速度，一旦速度越快 动作播放越快，速度越慢 动作播放越慢 </summary>
    private void setRoleWalkAnimSpeed()
    {
        GameObject obj = getCurrentAnimFootMan();
        if (obj)
        {
            // Bigger characters get slower run clips for the same walk speed. Uses lossyScale, so
            // parent scale counts too.
            float useSpeedAdj = mWalkSpeed / 4.0f;
            if (obj.transform.lossyScale.x >= 1) //scale
            {
                // Worked example: walk speed 4 at scale 1 gives 1 + 1.5 - 1.26 = 1.24; at scale
                // 0.5 it gives 1 + 5.8 - 2.75 = 4.05.
                useSpeedAdj += 1.5f - 1.26f * obj.transform.lossyScale.x;
            }
            else
            {
                useSpeedAdj += 5.8f - 5.5f * obj.transform.lossyScale.x;
            }
            // Limited to 0.57..10, and assigned only when it changes.
            if (useSpeedAdj > 10)
            {
                useSpeedAdj = 10;
            }
            if (useSpeedAdj < 0.57f)
            {
                useSpeedAdj = 0.57f;
            }
            if (obj.animation["run"].speed != useSpeedAdj)
            {
                obj.animation["run"].speed = useSpeedAdj;
            }
        }
    }
    #endregion

    #region 一些update函数
    public virtual void Update()
    {
        // Timers and scale update for every character, live or not, before any early return.
        updateFootManActOver();
        updateFootManModuleScale();

        // Non-live entries only run special motion, so a static building can still be launched or
        // pushed.
        if (!selfInZone.mIsLiveLive)
        {
            if (roleSpclState != enuRoleSpclMode.nl)
            {
                roleFlyUpProcess();
                roleFlyForwardProcess();
            }
            return;
        }

        // During special motion only the turn and the run clip speed are updated; the overlap,
        // wait and path logic is skipped.
        if (roleSpclState != enuRoleSpclMode.nl)
        {
            roleFlyUpProcess();
            roleFlyForwardProcess();

            if (mPlayerCurRot < FOOTMAN_BASEROT_MAX && !mStopRot)
            {
                mPlayerCurRot = Mathf.Min(mPlayerCurRot + mPlayerRotSpeed * Time.deltaTime, FOOTMAN_BASEROT_MAX);

                float tryTime = mPlayerCurRot / FOOTMAN_BASEROT_MAX;

                mPlayerTerrainRot = Quaternion.Slerp(mPlayerSrcRot, mPlayerDistRot, tryTime);
                mFootMan.transform.rotation = mPlayerTerrainRot;
            }

            if (autoChgSpeedAnmi)
            {
                setRoleWalkAnimSpeed();
            }

            return;
        }

        // Dead entries in the zone stop here.
        if (!selfInZone.isLive)
        {
            return;
        }

        // Worked example: at 120 per second with a 0.016 s frame, progress rises by 1.92, so one
        // frame covers 1.92/40 ≈ 4.8% of the slerp.
        if (mPlayerCurRot < FOOTMAN_BASEROT_MAX && !mStopRot)
        {
            mPlayerCurRot = Mathf.Min(mPlayerCurRot + mPlayerRotSpeed * Time.deltaTime, FOOTMAN_BASEROT_MAX);

            float tryTime = mPlayerCurRot / FOOTMAN_BASEROT_MAX;

            mPlayerTerrainRot = Quaternion.Slerp(mPlayerSrcRot, mPlayerDistRot, tryTime);
            mFootMan.transform.rotation = mPlayerTerrainRot;
        }


        if (autoChgSpeedAnmi)
        {
            setRoleWalkAnimSpeed();
        }

        // This character moves off any live unit it overlaps before moving on this frame.
        checkSeparateSelfOverLap();
        if (mFirstWalk)
        {
            mFirstWalkAge += Time.deltaTime;
            if (mFirstWalkAge > mFirstWalkTime)
            {
                mFirstWalk = false;
            }
        }

        if (mWaitBlockGone)
        {
            mWaitBlockGoneAge += Time.deltaTime;
            float needWaitBlockGoneAge = 0;
            // The wait is 0 when the blocker is not a live, active, unrecycled role, or when this
            // character is dead.
            if (mSearchApply.collidZoObject != null)
            {
                xdMapZoneSpc.zoneObjectTyp teZoTye = mSearchApply.collidZoObject;
                footManLogic teZoTyeFt = teZoTye.ftLg;
                if (teZoTye.style != xdMapZoneSpc.enuZoneObjectStyle.roleObject || !teZoTye.mIsLiveLive ||
                    teZoTyeFt.mRecycleFlag || !teZoTye.isLive || mFootManActState == enuFootManAct.death)
                {
                    needWaitBlockGoneAge = 0.0f;
                }
                else
                {
                    // Same facing (0°) waits 0.3 to 0.43 s in full, and opposite facing (180°)
                    // waits 0. At 90° the factor is 0.5, so the wait is 0.15 to 0.215 s.
                    float angle = Vector3.Angle(teZoTyeFt.footMan.transform.forward, footMan.transform.forward);
                    angle = 1 - angle / 180.0f;
                    needWaitBlockGoneAge = UnityEngine.Random.Range(0.3f, 0.43f) * angle;
                }
            }
            if (mWaitBlockGoneAge > needWaitBlockGoneAge)
            {
                setWaitBlockGone(false);
                if (mFootManActState != enuFootManAct.run && mPlayerMoveDist.x > 0)
                {
                    setFootManAct(enuFootManAct.run);
                }
                // The first expiry only counts. A second consecutive expiry with no path result
                // pending re-runs setRoleWalk toward the stored target.
                if (mWaitBlockGoneTryTimes < 1)
                {
                    mWaitBlockGoneTryTimes++;
                }
                else if (!mHaveSearchFind)
                {
                    mWaitBlockGoneTryTimes = 0;
                    setRoleWalk(mTryDistPos, false);
                }


            }
        }

        // A finished search is taken up once. A non-zero path starts walking and turning toward
        // the final goal, while an empty path stops and faces the goal.
        if (mHaveSearchFind && !mSearchApply.inSearchList)
        {
            mNormalPlayerToDist = mCurDistPos - mFootMan.transform.position;
            mNormalPlayerToDist.y = 0;

            if (mSearchApply.tolLen > 0)
            {
                if (mPlayerMoveDist.x < 1)
                {
                    setFirstWalk(mNormalPlayerToDist.normalized);
                }

                mPlayerMoveDist.x = 1;
                mPlayerDistRot = Quaternion.LookRotation(mNormalPlayerToDist.normalized);
                mPlayerSrcRot = mPlayerTerrainRot;
                mPlayerCurRot = 0;
                mPlayerRotSpeed = getRoleRotSpeed();
                if (mFootManActState != enuFootManAct.run && !mWaitBlockGone)
                {
                    setFootManAct(enuFootManAct.run);
                }
            }
            else
            {
                setStopWalk(true, false);
                setRoleFace(mNormalPlayerToDist);
            }
            mHaveSearchFind = false;
        }
        // Moves only while walking, after the turning pause and outside a blocked wait.
        if (mPlayerMoveDist.x > 0 && !mFirstWalk && !mWaitBlockGone)
        {
            Vector3 curPos = mFootMan.transform.position;
            Vector3 destPos;

            if (mSearchApply.tolLen > 0)
            {
                // Advances along the path by speed * deltaTime. -1 means no step, 0 means blocked
                // (idle and wait), and any other value means moving.
                int goRe = mSearchApply.goAheadOnPath(mSelfInZone, mWalkSpeed * Time.deltaTime, out destPos, curPos);
                // Arriving at the path's end clears the walking flag. The character still moves to
                // this frame's point and faces its step.
                if ((mSearchApply.tolLen == mSearchApply.curLenEx))
                {
                    mPlayerMoveDist.x = 0; //更新行走距离
                    setWaitBlockGone(false);
                }
                if (goRe != -1)
                {
                    destPos.y = getFootManBestHigh2(destPos);
                    mFootMan.transform.position = destPos;
                    // Blocks the grid cell of the current path point, which may not be the cell
                    // under the new position.
                    rePathTyp tmpPath = mSearchApply.rePathList[mSearchApply.curPtEx];
                    xdAIGridPathFind.inst.setLiveGridBlock(mSelfInZone, tmpPath.g.x, tmpPath.g.y, true);
                    Vector3 normalCurFace = destPos - curPos;
                    setRoleFace(normalCurFace);
                    if (mPlayerMoveDist.x > 0)
                    {
                        if (goRe == 0)
                        {
                            setFootManAct(enuFootManAct.root);
                            setWaitBlockGone(true);
                        }
                        else
                        {
                            if (mWaitBlockGone)
                            {
                                setFootManAct(enuFootManAct.run);
                                setWaitBlockGone(false);
                            }
                            mWaitBlockGoneTryTimes = 0;
                        }
                    }
                }
                else
                {
                    destPos = curPos;
                }
            }
            else
            {

                // Straight walk. The proposed step is clipped by analyseThroughGrid, and
                // subLevelStop reports a block.
                destPos = curPos + mNormalPlayerToDist * mWalkSpeed * Time.deltaTime;
                bool subLevelStop = false;
                Vector3 tryPos = mSearchApply.analyseThroughGrid(selfInZone, curPos, destPos, out subLevelStop, false);
                Vector3 planPlayerToDist = mCurDistPos - curPos;
                planPlayerToDist.y = 0;
                destPos = mCurDistPos - tryPos;
                destPos.y = 0;
                // Overshoot test. Worked example: the goal lies 0.1 ahead and the step is 0.2; the
                // vector from the clipped position to the goal now points back (180°), so the
                // character snaps to the goal and stops.
                float normalAnglePlayerToDist = Vector3.Angle(planPlayerToDist.normalized, destPos.normalized);
                if (normalAnglePlayerToDist >= 90)
                {
                    tryPos = mCurDistPos;
                    mPlayerMoveDist.x = 0;
                    setWaitBlockGone(false);
                }
                tryPos.y = getFootManBestHigh2(tryPos);
                mFootMan.transform.position = tryPos;

                Vector2 gridPos = xdAIGridPathFind.inst.transWorldPosToGridPos(tryPos);
                int aoffx = (int)gridPos.x;
                int aoffy = (int)gridPos.y;
                xdAIGridPathFind.inst.setLiveGridBlock(mSelfInZone, aoffx, aoffy, true);

                if (mPlayerMoveDist.x > 0)
                {
                    // When blocked, the character idles and waits, facing the remaining direction
                    // to the goal.
                    if (subLevelStop)
                    {
                        setFootManAct(enuFootManAct.root);
                        setWaitBlockGone(true);

                        mNormalPlayerToDist = destPos;
                        mNormalPlayerToDist.Normalize();
                        setRoleFace(mNormalPlayerToDist);
                    }
                    else
                    {
                        if (mWaitBlockGone)
                        {
                            setFootManAct(enuFootManAct.run);
                            setWaitBlockGone(false);
                        }
                        mWaitBlockGoneTryTimes = 0;
                    }
                }
            }

            // Zone membership is refreshed only when not waiting. On arrival the character faces
            // the goal and goes idle.
            if (!mWaitBlockGone)
            {
                mZoneMgr.addZoneObject(mSelfInZone, false);

                if (mPlayerMoveDist.x <= 0)
                {
                    Vector3 curFootManToCurHit = mCurDistPos - footMan.transform.position;
                    setRoleFace(curFootManToCurHit);
                    setFootManAct(enuFootManAct.root);
                }
            }
        }
    }
    /// <summary> 角色飞行结束回调确认，飞行结束之前，即使角色死亡，角色死亡逻辑不会执行；
    ///           飞行结束只代表角色动作被游戏逻辑接手；
    /// </summary>
    public virtual void setRoleSpclOver(xdMapZoneSpc.zoneObjectTyp hitTarget, xdMapZoneSpc.zoneObjectTyp whoHitMe, xdRolePropSpc.xdDamageInfo _di)
    {
    }

    public void spclOverEvent()
    {
        // Ignored when no special motion is running or when it is handled elsewhere (myHandle).
        if (roleSpclState == enuRoleSpclMode.nl || roleSpclState == enuRoleSpclMode.myHandle)
        {
            return;
        }

        roleSpclState = enuRoleSpclMode.nl;
        // spcParamV[0] is the landing point: the launch point for flyUp and the last pushed
        // position for pushOut. The shadow is placed 0.02 above the ground.
        spcParamV[0].y = getFootManBestHigh2(spcParamV[0]);
        footMan.transform.position = spcParamV[0];
        spcParamV[0].y += 0.02f;
        if (spcObject)
        {
            spcObject.transform.position = spcParamV[0];
        }
        // Only a live, unrecycled character re-blocks its grid cell and refreshes its zone entry.
        if (!mRecycleFlag && mSelfInZone.isLive)
        {
            Vector2 selfGridPos = xdAIGridPathFind.inst.transWorldPosToGridPos(footMan.transform.position);

            xdAIGridPathFind.inst.setLiveGridBlock(selfInZone, (int)selfGridPos.x, (int)selfGridPos.y, true);
            mZoneMgr.addZoneObject(selfInZone, false);
        }

        // Running resumes running, death is left alone, and every other state returns to idle.
        switch (mFootManActState)
        {
            case enuFootManAct.run:
                setFootManAct(enuFootManAct.run);
                break;
            case enuFootManAct.death:
                break;
            default:
                setFootManAct(enuFootManAct.root);
                break;
        }
        // The stored callback fires once and is cleared before the virtual hook setRoleSpclOver
        // runs.
        if (spcOverFunc != null)
        {
            spcOverFunc.Invoke(selfInZone, spcZo, spcDmgInfo);
            spcOverFunc = null;
        }


        setRoleSpclOver(selfInZone, spcZo, spcDmgInfo);
    }

    public virtual void setRoleFlyUp(notifyRoleSpcl func, xdMapZoneSpc.zoneObjectTyp setZo, xdRolePropSpc.xdDamageInfo _di, int flySort)
    {
        // Any motion already running is ended first, so its callback fires before the new one is
        // stored.
        if (roleSpclState != enuRoleSpclMode.nl)
        {
            spclOverEvent();
        }
        roleSpclState = enuRoleSpclMode.flyUp;

        spcOverFunc = func;

        GameObject curObj = mTransFootMan != null ? mTransFootMan : mFootMan;

        // The shadow is taken from whichever model is shown, and stays on the ground while the
        // body rises.
        Transform shadowObj = curObj.transform.FindChild("Shadow");

        if (shadowObj)
        {
            spcObject = shadowObj.gameObject;
        }
        else spcObject = null;

        spcParamV[0] = footMan.transform.position;
        spcParamV[1] = spcParamV[0];
        //upspeed
        spcParam[0] = flySort == 0 ? 32 : 20;
        // Worked example: flySort 0 starts upward at 32 with -144 per second², peaking after 0.22
        // s at about 3.56 units. Other values start at 20 with -34, peaking after 0.59 s at about
        // 5.88 units.
        spcParam[1] = flySort == 0 ? -144 : -34;

        footMan.animation.Stop();

        spcAct = mFootManActState;

        spcZo = setZo;
        spcDmgInfo = _di;
    }

    private void roleFlyUpProcess()
    {
        if (roleSpclState == enuRoleSpclMode.flyUp)
        {
            // Speed is updated before position each frame, and the shadow is held 0.02 above the
            // launch height.
            spcParam[0] += spcParam[1] * Time.deltaTime;

            spcParamV[1].y += spcParam[0] * Time.deltaTime;

            if (selfInZone.mIsLiveLive)
            {
                footMan.transform.position = spcParamV[1];

                if (spcObject)
                {
                    spcParamV[3] = spcObject.transform.position;
                    spcParamV[3].y = spcParamV[0].y + 0.02f;
                    spcObject.transform.position = spcParamV[3];
                }
            }
            else
            {
                // A character that stops being live mid-air is put back at the launch point and
                // the motion ends.
                footMan.transform.position = spcParamV[0];
                spclOverEvent();
                return;
            }
            Vector3 flyDirect = spcParamV[1] - spcParamV[0];
            float angle = Vector3.Angle(flyDirect.normalized, Vector3.up);
            // An angle above 90° to up means the body has fallen below its launch height, which
            // ends the flight.
            if (angle > 90)
            {
                spclOverEvent();
            }
        }
    }

    /// <summary> 按照寻路空间把角色往前推，遇到阻挡时停在阻挡处。</summary>
    /// <param name="destPos"> 飞行目的地 </param>
    /// <returns> 是否碰到阻挡 </returns>
    public virtual bool setRoleFlyForward(notifyRoleSpcl func, xdMapZoneSpc.zoneObjectTyp setZo, Vector3 destPos, bool isFly, xdRolePropSpc.xdDamageInfo _di)
    {
        // Returns true when the push was stopped by a wall. Walking is stopped, and "hit" is
        // force-played at speed 1.
        bool retWall = false;
        if (roleSpclState != enuRoleSpclMode.nl)
        {
            spclOverEvent();
        }
        roleSpclState = enuRoleSpclMode.pushOut;

        spcOverFunc = func;

        GameObject curObj = mTransFootMan != null ? mTransFootMan : mFootMan;

        Transform shadowObj = curObj.transform.FindChild("Shadow");

        if (shadowObj)
        {
            spcObject = shadowObj.gameObject;
        }
        else spcObject = null;

        spcParamV[4] = footMan.transform.position;
        spcParamV[0] = spcParamV[4];

        spcParamV[1] = destPos - spcParamV[4];
        spcParamV[1].y = 0;

        bool subLevelReachWallStop = false;
        // With true as the last argument, analyseThroughGrid clips the push at the first wall.
        // Without a wall the requested destination is used.
        spcParamV[2] = mSearchApply.analyseThroughGrid(selfInZone, spcParamV[4], destPos, out subLevelReachWallStop, true);

        retWall = subLevelReachWallStop;
        if (!subLevelReachWallStop)
        {
            spcParamV[2] = destPos;
        }

        spcParamV[2].y = 0;

        spcParamV[3] = spcParamV[2] - spcParamV[4];
        spcParamV[3].y = 0;

        if (isFly)
        {
            // Flying push: horizontal speed stays at 2.1 * d, and a vertical arc starts upward at
            // 8.5 * d with -40 * d per second². Worked example: the arc lands after 0.425 s, and
            // the trip takes d / (2.1 * d) ≈ 0.48 s for any distance d.
            spcParam[0] = spcParamV[1].magnitude * 2.1f;
            spcParam[1] = spcParamV[1].magnitude * -9f;
            spcParam[2] = 0;
            spcParam[3] = spcParamV[1].magnitude * 8.5f;
            spcParam[4] = spcParamV[1].magnitude * -40f;
        }
        else
        {
            // Ground push: horizontal speed starts at 8.5 * d and falls by 10 * d per second but
            // never below 4; height stays at the start.
            spcParam[0] = spcParamV[1].magnitude * 8.5f;
            spcParam[1] = spcParamV[1].magnitude * -10f;
            spcParam[2] = 0;
            spcParam[3] = 0;
            spcParam[4] = 0;
        }
        spcParam[5] = spcParamV[4].y;

        footMan.animation.Stop();

        spcAct = mFootManActState;

        spcZo = setZo;
        spcDmgInfo = _di;

        setStopWalk(true, false);
        setFootManAct("hit", true, false, 1);

        return retWall;
    }

    private void roleFlyForwardProcess()
    {
        if (roleSpclState == enuRoleSpclMode.pushOut)
        {
            if (selfInZone.mIsLiveLive)
            {
                // Deceleration applies only to the ground push, which is detected by zero vertical
                // acceleration.
                if (spcParam[4] == 0)
                {
                    spcParam[0] += spcParam[1] * Time.deltaTime;
                    if (spcParam[0] < 4)
                    {
                        spcParam[0] = 4;
                    }
                }
                spcParam[2] += spcParam[0] * Time.deltaTime;
                // Progress along the clipped path is capped at 1, so the body never passes a wall.
                float rateMal = Mathf.Min(spcParamV[3].magnitude > 0.0001f ? spcParam[2] / spcParamV[3].magnitude : 1, 1);
                Vector3 destPos = Vector3.Lerp(spcParamV[4], spcParamV[2], rateMal);
                if (spcParam[4] != 0)
                {
                    spcParam[3] += spcParam[4] * Time.deltaTime;
                    spcParam[5] += spcParam[3] * Time.deltaTime;
                    // The arc never goes below the start height, so after landing the body slides
                    // on until the distance check ends the motion.
                    if (spcParam[5] < spcParamV[4].y)
                    {
                        spcParam[5] = spcParamV[4].y;
                    }
                    destPos.y = spcParam[5];
                }
                else
                {
                    destPos.y = spcParamV[4].y;
                }
                footMan.transform.position = destPos;

                if (spcObject)
                {
                    destPos.y = spcParamV[4].y + 0.02f;
                    spcObject.transform.position = destPos;
                }
            }
            else
            {
                footMan.transform.position = spcParamV[4];
                spclOverEvent();
                return;
            }

            // The current position becomes the landing point for spclOverEvent.
            spcParamV[0] = footMan.transform.position;

            if (!mRecycleFlag && mSelfInZone.isLive)
            {
                Vector2 selfGridPos = xdAIGridPathFind.inst.transWorldPosToGridPos(footMan.transform.position);

                xdAIGridPathFind.inst.setLiveGridBlock(selfInZone, (int)selfGridPos.x, (int)selfGridPos.y, true);
                mZoneMgr.addZoneObject(selfInZone, false);
            }

            // A flying push ends after covering the full requested distance, even when clipped; a
            // ground push ends after the clipped distance.
            if (spcParam[4] != 0)
            {
                if (spcParam[2] >= spcParamV[1].magnitude)
                {
                    spclOverEvent();
                }
            }
            else
            {
                if (spcParam[2] >= spcParamV[3].magnitude)
                {
                    spclOverEvent();
                }
            }
        }
    }
    #endregion

    #region 角色高度与地形检测

    private bool setFootManPosFromModule(GameObject _obj, Vector3 _pos, out Vector3 _pt)
    {
        // Casts straight down from 1 unit above pos. _obj must have a MeshCollider.
        _pos.y += 1;
        Ray mousePlayRay = new Ray(_pos, Vector3.down);
        RaycastHit xyz;
        MeshCollider mc = _obj.GetComponent<MeshCollider>();
        bool rc = mc.Raycast(mousePlayRay, out xyz, 1000f);

        _pt = xyz.point;
        return rc;
    }
    public static float getFootManBestHigh2(Vector3 pos)
    {
        float bestTerrainHigh = 10f;
        return bestTerrainHigh;
    }
    private float getFootManBestHigh(Vector3 pos)
    {
        // GetInterpolatedHeight takes normalised coordinates, so dividing by terrain size gives
        // the right sample only for a terrain placed at the origin.
        float hTT2 = mTerrainData.GetInterpolatedHeight(pos.x / mTerrainData.size.x, pos.z / mTerrainData.size.z);
        Vector3 piPv = Vector3.up;
        xdMapZoneSpc.zoneObjectTyp bzo = new xdMapZoneSpc.zoneObjectTyp();

        List<xdMapZoneSpc.zoneTyp> bzoneList = mZoneMgr.testRayZone(pos, pos);

        //遍历区块.
        xdMapZoneSpc.zoneTyp bz = null;
        for (int i = 0; i < bzoneList.Count; i++)
        {
            bz = bzoneList[i];
            xdMapZoneSpc.zoneObjectTyp boz = null;
            //遍历区块中对象
            for (int j = 0; j < bz.objList.Count; j++)
            {
                boz = bz.objList[j];
                // Each static terrain object's "Roof" child raises the height when the downward
                // ray hits it higher up. Worked example: terrain 3 with a roof hit at 5.5 gives
                // 5.5.
                if (boz.style == xdMapZoneSpc.enuZoneObjectStyle.staticTerObject)
                {
                    GameObject loopForBottomObj = boz.obj.transform.Find("Roof").gameObject;
                    bool state = setFootManPosFromModule(loopForBottomObj, pos, out piPv);
                    if (state && hTT2 < piPv.y)
                    {
                        hTT2 = piPv.y;
                    }
                }
            }
        }
        return hTT2;
    }

    private void setFootManRotAppleStaticModule(Vector3 prevPos, float testBastAngle, out Vector3 rotAxis, out float angle)
    {
        // Samples ground height at three points 0.5 from prevPos, spaced 120° apart starting at
        // testBastAngle.
        Vector3 v1 = Quaternion.AngleAxis(testBastAngle, Vector3.up) * Vector3.right;
        v1.Normalize();
        v1 = v1 * 0.5f + prevPos;
        float hei = getFootManBestHigh2(v1);
        v1.y = hei;
        Vector3 v2 = Quaternion.AngleAxis(testBastAngle + 120, Vector3.up) * Vector3.right;
        v2.Normalize();
        v2 = v2 * 0.5f + prevPos;
        float hei2 = getFootManBestHigh2(v2);
        v2.y = hei2;
        Vector3 v3 = Quaternion.AngleAxis(testBastAngle + 240, Vector3.up) * Vector3.right;
        v3.Normalize();
        v3 = v3 * 0.5f + prevPos;
        float hei3 = getFootManBestHigh2(v3);
        v3.y = hei3;
        Vector3 n1 = v2 - v1;
        Vector3 n2 = v3 - v1;
        n1.Normalize();
        n2.Normalize();
        // The cross product of the two edges gives the ground-plane normal.
        Vector3 testV1 = Vector3.Cross(n1, n2);
        testV1.Normalize();
        rotAxis = Vector3.Cross(testV1, Vector3.up);
        rotAxis.Normalize();
        // The tilt axis is perpendicular to both the normal and up. The angle is the negated angle
        // between them, so flat ground gives 0.
        angle = -Vector3.Angle(testV1, Vector3.up);
    }
    #endregion
}
