/*
 * Builds the overhead health bar for the role this component sits on. It creates the bar from a
 * Resources prefab, parents it under the scene's "GUI" object, and tints its mesh with one of
 * three shared textures chosen by camp. The health value is shown by sampling a point in the
 * prefab's "uiHpTurnRed" animation. An optional name label is parented under the bar, registered
 * with a UIPanel on the battle scene's gui group, and refreshed from this component's Update.
 * Changing the bar style destroys and rebuilds the bar, carrying over the label, the camp tint and
 * the active state.
 */
using UnityEngine;

//属性：精英、boss
//状态：阵营（敌方、己方）
//颜色：绿、黄、红

public class xdBaseRoleLogicHealthTip : MonoBehaviour
{
    /// <summary>
    /// The three textures are static and shared by every instance. They are loaded when red is
    /// null, in Awake or in setHealthTipSort.
    /// </summary>
    public static Texture gTexHealthRed = null;
    public static Texture gTexHealthGreen;
    public static Texture gTexHealthYellow;
    public UIPanel mParentNameText;
    public UILabel mNameText;
    public string nameText = string.Empty;

    GameObject mHealthTip;                // 头顶如意圈
    GameObject mHealthMeshObj;               // 血量mesh
    CameraFacingBillboard mHealthLogic;

    xdRolePropSpc.enuXdCampState mHealthTipSort = xdRolePropSpc.enuXdCampState.against;
    /// <summary>
    /// Last camp applied, kept so setHealthTipBigSort can re-tint a rebuilt bar.
    /// </summary>
    xdRolePropSpc.enuXdCampState mSort = xdRolePropSpc.enuXdCampState.against;
    
    void Awake()
    {
        // Red being null is taken to mean none of the three textures are loaded.
        if (gTexHealthRed == null)
        {
            gTexHealthRed = Resources.Load("tex/xuetiao/UI_HP_S_Red") as Texture2D;
            gTexHealthGreen = Resources.Load("tex/xuetiao/UI_HP_S_Green") as Texture2D;
            gTexHealthYellow = Resources.Load("tex/xuetiao/UI_HP_S_Yellow") as Texture2D;
        }
        // Starts with the "UI_HP_U" style. creathSelfHealthTip does nothing while a bar exists, so
        // later style changes must go through setHealthTipBigSort.
        creathSelfHealthTip("UI_HP_U");
    }
    void Start()
    {
       
    }
    public void DestroySelf()
    {
        // Clearing the shared statics makes the next setHealthTipSort call, from any instance,
        // reload them.
        if (gTexHealthRed)
        {
            gTexHealthRed = gTexHealthGreen = gTexHealthYellow = null;
        }
        if (mParentNameText)
        {
            mParentNameText = null;
        }
        // The bar is parented under "GUI" rather than the role, so it has to be destroyed
        // explicitly.
        Object.Destroy(mHealthTip);
    }
    
    public void cycleSelfDirect()
    {
        // Only hides the bar and keeps it for reuse.
        mHealthTip.SetActive(false);
    }
    public void UpdateSelf()
    {
        mHealthLogic.UpdateSelf();       
    }
    void Update()
    {

        // The label sits outside the normal panel flow (avoidLayerPanel), so it is refreshed
        // manually every frame.
        if (mNameText)
        {
            mNameText.ParentHasChanged();
            mNameText.OnUpdate();
        }
	}

    public void setHealthActive(bool active)
    {
        mHealthLogic.setHealthActive( active );

        if (active) { setScale(); }
    }
    public void setHealthTipValue(float tV)
    {
        // tV is the fraction of health left. With a 2 s clip and tV 0.25, the clip is sampled at
        // 1.5 s; tV 1 samples the start. Enabling, sampling, then disabling fixes that pose
        // without letting the clip play on.
        mHealthTip.animation["uiHpTurnRed"].enabled = true;
        float tMaxTiem = mHealthTip.animation["uiHpTurnRed"].length;
        float tCurTime = tMaxTiem*(1-tV);
        mHealthTip.animation["uiHpTurnRed"].time = tCurTime;
        mHealthTip.animation.Sample();
        mHealthTip.animation["uiHpTurnRed"].enabled = false;
    }
    public void setHealthTipSort(xdRolePropSpc.enuXdCampState sort)
    {
        Texture pMat = null;
        if (gTexHealthRed == null)
        {
            gTexHealthRed = Resources.Load("tex/xuetiao/UI_HP_S_Red") as Texture2D;
            gTexHealthGreen = Resources.Load("tex/xuetiao/UI_HP_S_Green") as Texture2D;
            gTexHealthYellow = Resources.Load("tex/xuetiao/UI_HP_S_Yellow") as Texture2D;
        }

        // Alliance gets green, against gets red, and any other camp gets yellow.
        switch (sort)
        {
            case xdRolePropSpc.enuXdCampState.alliance:
                pMat = gTexHealthGreen;
                break;
            case xdRolePropSpc.enuXdCampState.against:
                pMat = gTexHealthRed;
                break;
            default:
                pMat = gTexHealthYellow;
                break;
        }
        // Accessing renderer.material gives this bar its own material instance, so the tint does
        // not spread to other bars from the same prefab.
        mHealthMeshObj.renderer.material.SetTexture("_MainTex", pMat);
        mSort = sort;
    }

    public void setHealthTipBigSort(int sort)
    {        
        // Style 1 means no change and keeps the current bar.
        if (sort == 1) { return; }

        // If no bar existed yet, the rebuilt bar starts inactive.
        bool bActive = false;
        Vector3 tNameScale = Vector3.one;
        Vector3 tNamePos = Vector3.zero;
        if (mHealthTip)
        {
            bActive = mHealthTip.activeInHierarchy;
            if (mNameText)
            {
                tNameScale = mNameText.transform.localScale;
                tNamePos = mNameText.transform.localPosition;
                // The label is detached first so destroying the bar does not destroy the label
                // with it.
                mNameText.transform.parent = null;
            }
            Object.Destroy(mHealthTip);
            // Destroy is deferred to the end of the frame, so the reference is nulled here to get
            // past creathSelfHealthTip's existing-bar guard.
            mHealthTip = null;
        }
        switch (sort)
        {
            case 0:
                creathSelfHealthTip("UI_HP_L");
                break;
            case 2:
                creathSelfHealthTip("UI_HP_JY");
                break;
            case 3:
                creathSelfHealthTip("UI_HP_BOSS");
                break;
            case 4:
                creathSelfHealthTip("UI_HP_BLD_A");
                break;
        }
        if (mNameText && mHealthTip)
        {
            // Reattached with its saved local scale and position, so the label keeps its placement
            // on the new style.
            mNameText.gameObject.layer = mHealthTip.layer;
            mNameText.transform.parent = mHealthTip.transform;
            mNameText.transform.localScale = tNameScale;
            mNameText.transform.localPosition = tNamePos;
            mNameText.transform.localRotation = Quaternion.identity;
        }
        // The tint goes to the new mesh object, then the previous visibility is restored.
        setHealthTipSort(mSort);
        setHealthActive(bActive);
    }

    public void showNameText(bool open)
    {
        // nameText is kept apart from the label so hiding and reshowing can restore it.
        if (open) { mNameText.text = nameText; }
        else { mNameText.text = string.Empty; }
    }

   
    public void creathNameText(string text)
    {
        nameText = text;
        // An existing label is reused, and only its shown text is refreshed.
        if (mNameText)
        {
            showNameText(xdBaseRoleLogic.showName);
            return;
        }
        GameObject addPrefab = Resources.Load("UI/battleLabel", typeof(GameObject)) as GameObject;
        GameObject tExample = Object.Instantiate(addPrefab) as GameObject;
        mNameText = tExample.GetComponent<UILabel>(); 
        mNameText.avoidLayerPanel = true;
        showNameText(xdBaseRoleLogic.showName);
        // Relies on mHealthTip, which Awake creates.
        mNameText.gameObject.layer = mHealthTip.layer;
        mNameText.transform.parent = mHealthTip.transform;
        mNameText.transform.localScale = addPrefab.transform.localScale;
        mNameText.transform.localPosition = addPrefab.transform.localPosition;
        mNameText.transform.localRotation = Quaternion.identity;
        // One UIPanel on the gui group is shared by all name labels and is added on first use.
        mParentNameText = xdBattleSceneLeader.inst.guiGroup.GetComponent<UIPanel>();
        if (mParentNameText == null)
        {
            mParentNameText = xdBattleSceneLeader.inst.guiGroup.AddComponent<UIPanel>();
        }
        mNameText.panel = mParentNameText;
        mParentNameText.AddWidget(mNameText);
    }
    public void activeNameText()
    {
        if (mParentNameText && mNameText)
        {
            // Registers the label with the shared panel again.
            mParentNameText.AddWidget(mNameText);
        }
    }
    void creathSelfHealthTip(string hpStyleName)
    {
        if (mHealthTip) { return; }
       
        GameObject addPrefab = (GameObject)Resources.Load("Other/" + hpStyleName, typeof(GameObject));
        mHealthTip = (GameObject)Object.Instantiate(addPrefab);
        // Weight 1 makes sampling in setHealthTipValue fully apply the clip pose.
        mHealthTip.animation["uiHpTurnRed"].weight = 1;

        mHealthTip.transform.rotation = Quaternion.identity;
        mHealthTip.layer = LayerMask.NameToLayer("healthUI");

        // GetComponentsInChildren includes the root, so the whole hierarchy ends up on the
        // "healthUI" layer.
        Transform[] tChilds = mHealthTip.transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < tChilds.Length; ++i)
        {
            tChilds[i].gameObject.layer = mHealthTip.layer;
        }

        // The billboard is linked back to the role and to this component.
        mHealthLogic = mHealthTip.GetComponent<CameraFacingBillboard>();
        mHealthLogic.role = GetComponent<xdBaseRoleLogic>();
        mHealthLogic.brotherObj = this;
        GameObject tGuiParent = GameObject.Find("GUI");
        if (tGuiParent)
        {
            Transform tRoleGroup = tGuiParent.transform;
            // The GUI root is reset to the origin and identity rotation before the bar is parented
            // under it.
            tRoleGroup.position = Vector3.zero;
            tRoleGroup.rotation = Quaternion.identity;
            mHealthTip.transform.parent = tRoleGroup;
            // The tinted mesh is the first child of the bar's "HP" child.
            mHealthMeshObj = mHealthTip.transform.FindChild("HP").gameObject.transform.GetChild(0).gameObject;
            // A role flagged as recycled gets a hidden bar.
            mHealthLogic.setHealthActive(!mHealthLogic.role.mRecycleFlag);
        }
    }

    public void setScale()
    {
    }
}
