/*
 * Keeps a pool of particle effects (xdFx) for the map. It adopts effects already placed under the
 * scene object "mainMap" and under the zone manager's choose_zk maps. It also loads new effects
 * from Resources on request. Each frame it recycles idle effects and plays or halts them by
 * distance to the camera. The lazy inst getter creates the manager on mainMap and chooses explorer
 * mode when no "roleInfoGui" object exists. It then runs initSelf and makes sure there is an "Fx"
 * child for new effects. In explorer mode initSelf and Update return at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using xdRolePropSpc;
using xdMapZoneSpc;

public class xdFxManager : MonoBehaviour
{
    /// <summary>
    /// True when no "roleInfoGui" object existed when the manager was created. It skips the scene
    /// scan, all per-frame processing and zone setup for new effects.
    /// </summary>
    public bool inExplorerMode = false;
    /// <summary>
    /// Set by inst to mainMap. applyFx looks up its "Fx" child as the parent for new effects.
    /// </summary>
    public GameObject mTerrainObject;
    private Terrain mTerrain;
    private sceneZoneManager mZoneMgr;
    /// <summary>
    /// Holds every adopted or created effect. Entries are reused rather than removed, and only
    /// destroySelf empties the list.
    /// </summary>
    public List<xdFx> fxPoolList = new List<xdFx>(0);
    private List<zoneObjectTyp> mZoList = new List<zoneObjectTyp>(0);

    //instance
    public static xdFxManager Inst = null;
    public static xdFxManager inst
    {
        get
        {
            // Unity's overloaded bool test also treats a destroyed component as absent, so a fresh
            // manager is built after destroySelf.
            if (!Inst)
            {
                //main game map use instance find must set up a game object named "mainMap"
                GameObject mapObj = GameObject.Find("mainMap");
                if (!mapObj)
                    mapObj = new GameObject("mainMap");

                bool _inEx;
                // The explorer-mode decision rests only on whether an object named "roleInfoGui"
                // exists at this moment.
                GameObject obj0 = GameObject.Find("roleInfoGui");
                if (obj0 == null)
                    _inEx = true;   //explorer mode
                else
                    _inEx = false;  //game mode

                //append instance
                Inst = mapObj.gameObject.AddComponent<xdFxManager>();
                Inst.mTerrainObject = mapObj;
                Inst.inExplorerMode |= _inEx;
                //init
                Inst.initSelf();

                // This child is created after initSelf runs, so a newly made Fx object is not
                // scanned. applyFx depends on it existing.
                Transform obj = mapObj.transform.FindChild("Fx");
                if (obj == null)
                {
                    GameObject newobj = new GameObject("Fx");
                    newobj.transform.parent = mapObj.transform;
                }
            }
            return Inst;
        }
    }

    //------------------------------------------------------------
    //get the same build fx in fx pool
    public xdFx getInPoolFx(GameObject _obj)
    {
        if (_obj == null)
            return null;

        xdFx fx;
        for (int t = 0; t < fxPoolList.Count; t++)
        {
            fx = fxPoolList[t];
            // Matches on exact GameObject name and returns the first match. Names from applyFx
            // carry the pool count as a suffix: "Buff_ice1" created while the pool holds 5 entries
            // is named "Buff_ice15".
            if (fx.pc.name == _obj.name)
            {
                return fx;
            }
        }

        return null;
    }

    //move the same build all fx in a bind with the mount 
    public void movePoolList(GameObject _mount, GameObject targetMount)
    {
        if (!_mount)
            return;
        Transform mountTrans = _mount.transform;

        xdFx fx;
        for (int t = 0; t < fxPoolList.Count; t++)
        {
            fx = fxPoolList[t];
            // Only effects whose direct parent is the mount are matched; deeper descendants are
            // not.
            if (fx.pc.transform.parent == mountTrans)
            {
                fx.moveInUserParent(targetMount);
            }
        }
    }

    //move the found fx in a bind with the mount 
    public void movePoolList(GameObject _mount,string formatName, GameObject targetMount)
    {
        if (!_mount)
            return;
        Transform mountTrans = _mount.transform;

        xdFx fx;
        for (int t = 0; t < fxPoolList.Count; t++)
        {
            fx = fxPoolList[t];
            if (fx.fx != null && fx.pc.transform.parent == mountTrans)
            {
                // Substring match on the particle system's object name: formatName "hit" matches
                // "hit_fire3" and "Xhit".
                if (fx.fx.name.Contains(formatName))
                    fx.moveInUserParent(targetMount);
            }
        }
    }
    //------------------------------------------------------------
    //clear the same built fx in a bind with the mount
    public void clearPoolList(GameObject _mount,bool moveToPart)
    {
        if (!_mount)
            return;
        Transform mountTrans = _mount.transform;

        xdFx fx;
        for (int t = 0; t < fxPoolList.Count; t++)
        {
            fx = fxPoolList[t];
            // Matches by direct parent. Each match is closed and, when moveToPart is set, also
            // passed through moveToParent.
            if (fx.pc != null && fx.pc.transform.parent == mountTrans)
            {
                fx.closeFx();
                //move to part
                if (moveToPart)
                    fx.moveToParent();
            }
        }
    }
    //clear the found fx in a bind with the mount  and move to part
    public void clearPoolList(GameObject _mount, string formatName, bool moveToPart)
    {
        if (!_mount)
            return;

        Transform mountTrans = _mount.transform;

        xdFx fx;
        for (int t = 0; t < fxPoolList.Count; t++)
        {
            fx = fxPoolList[t];

            if (fx.pc.transform.parent == mountTrans)
            {
                // Same filter as the named movePoolList: the formatName substring is matched
                // against the particle system's object name.
                if (fx.fx.name.Contains(formatName))
                {
                    fx.closeFx();
                    if (moveToPart)
                        fx.moveToParent();
                }
            }
        }
    }
    //------------------------------------------------------------
    void Awake()
    {
    }
    //------------------------------------------------------------
    //initiailize
    public void initSelf()
    {
        // Explorer mode returns before mZoneMgr and mTerrain are set. This leaves newFxSetting and
        // Update without the zone manager they use.
        if (inExplorerMode)
            return;

        //set up terrain
        mZoneMgr = sceneZoneManager.inst;
        mTerrain = mZoneMgr.terrain;

        // Adopts effects already in the scene. Any object whose name contains "XDPA" is treated as
        // an effect, and one is looked for at most two levels below each direct child of mainMap.
        GameObject map = GameObject.Find("mainMap");
        int count = map.transform.childCount;
        for (int t = 0; t < count; t++)
        {
            GameObject child = map.transform.GetChild(t).gameObject;
            //encounter server,because server so slow,it will generate clone fx
            if (child.name.Contains("XDEX_ZK"))
                continue;

            if (child.transform.parent != null && child.transform.parent.name.Contains("XDEX"))
                continue;

            //loop instance
            if (child.name.Contains("XDEMPTY"))
            {
                //find XD object
                int xdChildCount = child.transform.childCount;
                // An XDEMPTY group's XDPA children are pooled directly. Its other children are
                // searched one level further for XDPA grandchildren.
                for (int p = 0; p < xdChildCount; p++)
                {
                    GameObject xdChild = child.transform.GetChild(p).gameObject;
                    if (!xdChild.name.Contains("XDPA"))
                    {
                        GameObject xdChild1 = null;
                        int xdChildCount1 = xdChild.transform.childCount;
                        for (int i = 0; i < xdChildCount1; i++)
                        {
                            xdChild1 = xdChild.transform.GetChild(i).gameObject;
                            if (xdChild1.name.Contains("XDPA"))
                            {
                                //append to fx pool
                                xdFx fx = new xdFx();
                                newFxSetting(fx, xdChild1);
                            }
                        }
                    }
                    else
                    {
                        //append to fx pool
                        xdFx fx = new xdFx();
                        newFxSetting(fx, xdChild);
                    }
                }
            }

            //find fx not in xd object
            else if (!child.name.Contains("XDPA"))
            {
                // For a plain child, only its direct XDPA children are pooled. A child that is
                // itself XDPA is pooled by the else branch.
                GameObject child1 = null;
                int childCount = child.transform.childCount;
                for (int i = 0; i < childCount; i++)
                {
                    child1 = child.transform.GetChild(i).gameObject;
                    if (child1.name.Contains("XDPA"))
                    {
                        //append to fx pool
                        xdFx fx = new xdFx();
                        newFxSetting(fx, child1);
                    }
                }
            }
            else
            {
                //append to fx pool
                xdFx fx = new xdFx();
                newFxSetting(fx, child);
            }
        }

        //是否存在选择区域地图？
        for (int i = 0; i < sceneZoneManager.inst.choose_zk.Count; i++)
        {
            // Each non-null selection map in choose_zk is scanned in the same way, with XDEX
            // children in the role XDEMPTY groups play under mainMap.
            GameObject selMap = sceneZoneManager.inst.choose_zk[i];
            if (selMap != null)
            {
                //find "XDEX" tag ,it must populate from main map
                for (int m = 0; m < selMap.transform.childCount; m++)
                {
                    GameObject mChild = selMap.transform.GetChild(m).gameObject;
                    if (mChild.name.Contains("XDEX"))
                    {
                        //find XD object
                        int xdChildCount = mChild.transform.childCount;
                        for (int p = 0; p < xdChildCount; p++)
                        {
                            GameObject xdChild = mChild.transform.GetChild(p).gameObject;
                            if (!xdChild.name.Contains("XDPA"))
                            {
                                GameObject xdChild1 = null;
                                int xdChildCount1 = xdChild.transform.childCount;
                                for (int i1 = 0; i1 < xdChildCount1; i1++)
                                {
                                    xdChild1 = xdChild.transform.GetChild(i1).gameObject;
                                    if (xdChild1.name.Contains("XDPA"))
                                    {
                                        //append to fx pool
                                        xdFx fx = new xdFx();
                                        newFxSetting(fx, xdChild1);
                                    }
                                }
                            }
                            else
                            {
                                //append to fx pool
                                xdFx fx = new xdFx();
                                newFxSetting(fx, xdChild);
                            }
                        }
                    }
                    else if (!mChild.name.Contains("XDPA"))
                    {
                        GameObject child1 = null;
                        int childCount = mChild.transform.childCount;
                        for (int i1 = 0; i1 < childCount; i1++)
                        {
                            child1 = mChild.transform.GetChild(i1).gameObject;
                            if (child1.name.Contains("XDPA"))
                            {
                                //append to fx pool
                                xdFx fx = new xdFx();
                                newFxSetting(fx, child1);
                            }
                        }
                    }
                    else
                    {
                        //append to fx pool
                        xdFx fx = new xdFx();
                        newFxSetting(fx, mChild);
                    }
                }
            }
        }
    }
    //------------------------------------------------------------
    //destroy self
    public void destroySelf()
    {
        // Releases every pooled effect: clears its references, runs its zone object's onDestroy
        // and destroys its GameObject. It then empties the pool and drops the singleton, so the
        // next inst call builds a fresh manager.
        xdFx tx = null;
        for (int t = 0; t < fxPoolList.Count; t++)
        {
            tx = fxPoolList[t];

            // The loop runs to MAX_SCALEINFO_COUNT, so both slot arrays must hold at least that
            // many entries.
            for (int s = 0; s < xdFx.MAX_SCALEINFO_COUNT; s++)
            {
                tx.baseFxObject[s] = null;
                tx.baseFxAnimObject[s] = null;
            }

            if (tx.zot != null)
                tx.zot.onDestroy();

            tx.fxModule = null;
            tx.zot = null;
            tx.fx = null;
            tx.bindTarget = null;
            tx.parentTrans = null;
            tx.bindObject = null;
            tx.bindObject2 = null;
            tx.bindTarget = null;
            tx.bindTargetSubSelf = null;

            GameObject.Destroy(tx.pc);
            tx.pc = null;
        }

        fxPoolList.Clear();
        mZoList.Clear();

        // Destroys only this component, not mainMap, so the Fx child and any scene objects outside
        // the pool remain.
        GameObject.Destroy(Inst);
        Inst = null;
        mTerrain = null;
        mTerrainObject = null;
        mZoneMgr = null;
    }

    /// <summary>
    /// Adopts a scene-placed effect. It marks the effect used and registers its zot as a static-fx
    /// zone object. It binds the effect with its current local position, scale and rotation, then
    /// calls play(false). mZoneMgr must be set, and initSelf calls this only after the
    /// explorer-mode check.
    /// </summary>
    private void newFxSetting(xdFx newFx, GameObject obj)
    {
        newFx.pc = obj;
        newFx.fx = obj.GetComponent<ParticleSystem>();
        newFx.isPlay = newFx.isPlaying();
        newFx.isUsed = true;
        // Update releases an entry only when a decrement lands on exactly -1. A start of -3 moves
        // to -4 on the next idle frame rather than to -1.
        newFx.playTimes = -3;
        newFx.bindObject = null;
        newFx.bindObject2 = null;
        newFx.parentTrans = null;
        //append to fx pool
        fxPoolList.Add(newFx);

        //fx as zone object append
        newFx.zot.fxObj = newFx;
        newFx.zot.obj = obj;
        newFx.zot.style = enuZoneObjectStyle.staticFx;
        mZoneMgr.addZoneObject(newFx.zot, true);

        //bind object
        newFx.bindToObject(null, null, obj.transform.localPosition, obj.transform.localScale, obj.transform.localRotation);

        //play in init
        newFx.play(false);
    }

    //
    // use in the map or in setting editor
    // create a particle and append to the fx pool , you must to call stop the fx if you not need it
    //
    public xdFx applyFx(string fxName)
    {
        // An empty name returns null at once, with no load attempted.
        if (fxName == string.Empty)
            return null;

        xdFx tx = null;
        for (int t = 0; t < fxPoolList.Count; t++)
        {
            tx = fxPoolList[t];
            // Reuse pass: the first entry built from a prefab of the same name that is neither in
            // use nor closing is reset, rewound to time 0, restarted with play(false) and cleared
            // of old particles.
            if (tx.fxModule != null)
            {
                if (tx.fxModule.name == fxName)
                {
                    if (!tx.isUsed && !tx.readyClose)  //found
                    {
                        tx.isPlay = false;
                        tx.isUsed = true;
                        tx.playTimes = -1;
                        tx.bindObject = null;
                        tx.bindObject2 = null;

                        if (tx.fx)
                            tx.fx.time = 0.0f;

                        tx.play(false);
                        tx.fx.Clear();

                        return tx;
                    }
                }
            }
        }

        //not found same name module,will create it
        string path = string.Empty;
        // The first eight characters pick a subfolder under Par/ by prefix. For example,
        // "Buff_ice1" gives "Buff_ice" and loads Par/Buff/Buff_ice1. Names of seven characters or
        // fewer, or with no known prefix, use Other. Length > 7 guarantees Substring(0, 8) has
        // eight characters to take.
        if (fxName.Length > 7)
        {
            path = fxName.Substring(0, 8);
            if (path.Contains("hit_"))
            {
                path = "hit";
            }
            else if (path.Contains("Buff_"))
            {
                path = "Buff";
            }
            else if (path.Contains("TerBf_"))
            {
                path = "TerBf";
            }
            else if (path.Contains("XDPA_"))
            {
                path = "XDPA";
            }
            else if (path.Contains("Skill_"))
            {
                path = "Skill";
            }
            else if (path.Contains("XDZA_"))
            {
                path = "XDZA";
            }
            else
            {
                path = "Other";
            }
        }
        else
        {
            path = "Other";
        }
        GameObject pr = (GameObject)Resources.Load("Par/" + path + "/" + fxName, typeof(GameObject));
        // Falls back to Par/ plus the bare name. null is returned only when both loads fail.
        if (pr == null)
        {
            //Other...
            pr = (GameObject)Resources.Load("Par/" + fxName, typeof(GameObject));
            if (pr == null)
                return null;
        }

        xdFx newfx = new xdFx();
        newfx.pc = (GameObject)(GameObject.Instantiate(pr));
        // The pool-count suffix keeps names apart for instances of one prefab made at different
        // pool sizes. getInPoolFx matches on this name.
        newfx.pc.name = fxName + fxPoolList.Count.ToString();
        newfx.fxModule = pr;
        newfx.fx = newfx.pc.GetComponent<ParticleSystem>();
        newfx.isPlay = false;
        newfx.isUsed = true;
        newfx.bindObject = null;
        newfx.bindObject2 = null;

        //append to fx pool
        fxPoolList.Add(newfx);

        //may be xdeditor project
        if (!inExplorerMode)
        {
            //fx as zone object append
            newfx.zot.fxObj = newfx;
            newfx.zot.obj = newfx.pc;
            newfx.zot.style = enuZoneObjectStyle.staticFx;
        }
        else
        {
            //close children lbi
            GameObject lbi = newfx.pc.transform.FindChild("lbi").gameObject;
            UnityEngine.GameObject.Destroy(lbi);
            newfx.zot = null;
        }

        //find fx part 
        Transform transform = mTerrainObject.transform.FindChild("Fx");

        //attach to part
        newfx.pc.transform.parent = transform.transform;
        newfx.parentTrans = transform;

        //play in init
        newfx.play(false);

        return newfx;
    }
    //------------------------------------------------------------
    // Use this for initialization
    void Start()
    {
    }
    //------------------------------------------------------------
    void LateUpdate()
    {
    }
    //------------------------------------------------------------
    void Update()
    {
        // Update runs three passes over the pool. The first closes effects marked readyClose,
        // recycles idle ones and updates binds. The second plays or halts effects by camera
        // distance. The third stops anything unused or out of view. isView is cleared in the first
        // pass and set again only in the second.
        if (inExplorerMode)
            return;

        xdFx tx = null;

        //do process bind
        for (int t = 0; t < fxPoolList.Count; t++)
        {
            tx = fxPoolList[t];

            tx.isView = false;

            // An effect marked readyClose is closed only once canCloseFxInner allows it, and the
            // later passes skip it.
            if (tx.readyClose)
            {
                if (tx.canCloseFxInner())
                    tx.closeFxInner();
            }
            else if (tx.isUsed)
            {
                //not playing
                if (!tx.isPlaying() && !tx.isLoopPlay())
                {
                    // Example: an idle entry at 0 drops to -1 and is released. An entry at -3 goes
                    // to -4 and stays used, and it keeps counting down on idle frames until
                    // clamped at -100.
                    tx.playTimes--;
                    if (tx.playTimes == -1)
                    {
                        tx.isUsed = false;
                        tx.isPlay = false;
                        tx.bindObject = null;
                        tx.bindObject2 = null;

                        tx.closeFx();
                    }

                    //prevent overflow
                    if (tx.playTimes < -100)
                        tx.playTimes = -100;
                }

                //bind object 
                tx.processBindToObject();
            }
        }

        //process by camera range
        Transform mCamTF = mZoneMgr.mainCameraBack.transform;

        //do process logic near camera distance,prevend camera range and fx id not equ 0
        for (int t = 0; t < fxPoolList.Count; t++)
        {
            tx = fxPoolList[t];

            if (tx.readyClose)
                continue;

            if (tx.isUsed)
            {
                //don`ts viewed,close it
                Vector3 wpos = tx.fx.transform.position;
                // Both points are flattened before subtracting: y is set to 10 and the camera's
                // onTerrainPos is taken away. The squared length is compared with
                // curCamValidRange, so that range is in squared units. If the range is 400, a
                // flattened offset of (12, 0, 16) gives exactly 400 and is out of range, because
                // the test is strict. Effects on a non-default layer always count as in range.
                wpos.y = 10.0f;
                wpos -= cameraControl.inst.onTerrainPos;

                if (wpos.sqrMagnitude < cameraControl.inst.curCamValidRange || tx.fx.gameObject.layer != 0)
                {
                    tx.isPlay = true;
                    // isPlay was just set true, so any in-range effect that is not playing is
                    // restarted with play(true).
                    if (tx.isPlay && !tx.isPlaying())
                    {
                        tx.play(true);
                    }

                    if (tx.isUsed)
                    {
                        tx.isView = true;
                    }
                }
                else
                {
                    tx.isPlay = false;
                }

                //playing..
                if (!tx.isPlay && tx.isPlaying())
                {
                    // Out-of-range looping effects get play(false) here. The third pass then also
                    // applies play(false) to any used effect that is still playing out of view.
                    if (tx.isLoopPlay())
                        tx.play(false);
                }
            }
        }

        //close fx when not visible and not used
        for (int t = 0; t < fxPoolList.Count; t++)
        {
            tx = fxPoolList[t];

            if (tx.readyClose)
                continue;

            // Effects that are unused and still playing are closed. Used ones that were not seen
            // this frame get play(false) instead.
            if (!tx.isUsed || !tx.isView)
            {
                if (tx.isPlaying())
                {
                    if (!tx.isUsed)
                        tx.closeFx();
                    else
                        tx.play(false);
                }
            }
        }
    }
    //------------------------------------------------------------
}
