/*
 * Pools line effects by name and ticks the ones in use. applyFxLineStrip reuses the first idle
 * effect with the requested name, or creates one. A new effect is a bare object for the name
 * emptyFls and is otherwise instantiated from Resources under Ammo. Either way it is parented
 * under a shared flsDir object and started with the given roles, points and duration. Update runs
 * before LateUpdate, so a role that died this frame is dropped before the trail reads its
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 一个线性特效，可以从一个物体飞到另外一个物体身上的 添加到对象池管理类
/// </summary>
public class xdFxLineStripMgr : MonoBehaviour {

    public static xdFxLineStripMgr Inst = null;

    public static xdFxLineStripMgr inst
    {
        get
        {
            // Looks up the object named mainMap and reuses or adds the component there.
            if (Inst == null)
            {
                GameObject pInst = GameObject.Find("mainMap");
                if (pInst)
                {
                    Inst = pInst.GetComponent<xdFxLineStripMgr>();
                }
                if (!Inst)
                {
                    Inst = pInst.gameObject.AddComponent<xdFxLineStripMgr>();
                }
            }
            return Inst;
        }
    }

    public static GameObject                   FxLineStripDir = null;
    private List<xdFxLineStrip> flsList        = new List<xdFxLineStrip>(0);

    /// <summary>
    /// Clears the pool and both statics, so the next use looks the component up again and creates
    /// flsDir anew.
    /// </summary>
    public void destorySelf()
    {
        for (int i = 0; i < flsList.Count; i++)
        {
            flsList[i].OnDestroy();
        }

        flsList.Clear();
        Inst           = null;
        FxLineStripDir = null;
    }

    public xdFxLineStrip applyFxLineStrip(string flsGeroyName, 
                                          xdBaseRoleLogic  sLg, xdBaseRoleLogic  eLg, 
                                          Vector3 stP, Vector3 edP, 
                                          float sustainTime)//名称 开始相连的武将或者空 结束相连的武将或者空 开始点坐标，结束点坐标 持续时间
    {
        if (FxLineStripDir == null)
        {
            FxLineStripDir = new GameObject("flsDir");
        }

        // An empty name falls back to emptyFls, a bare GameObject with no trail; its flsName keeps
        // the field default emptyFls, so later requests match it.
        if (flsGeroyName == string.Empty)
        {
            flsGeroyName = "emptyFls";
        }
        xdFxLineStrip findOneFls = null;
        for (int i = 0; i < flsList.Count; i++)
        {
            xdFxLineStrip pFls = flsList[i];
            // Only idle effects of the same name are reused; an effect whose apply returned early
            // is still idle and can be handed out again.
            if (pFls.flsName == flsGeroyName && !pFls.used)
            {
                findOneFls = pFls;
                break;
            }
        }
        
        if (findOneFls == null)
        {
            findOneFls = new xdFxLineStrip();
            flsList.Add(findOneFls);
            if (flsGeroyName == "emptyFls")
            {
                findOneFls.geroy      = new GameObject();
                findOneFls.geroy.name = "emptyFls";
            }
            else
            {
                GameObject oGero  = (GameObject)Resources.Load("Ammo/" + flsGeroyName, typeof(GameObject));
                findOneFls.geroy = (GameObject)GameObject.Instantiate(oGero);
                findOneFls.flsName = flsGeroyName;
            }
        }
        // Reparented on every request, including reuse.
        findOneFls.geroy.transform.parent = FxLineStripDir.transform;

        findOneFls.startManLg = sLg;
        findOneFls.endManLg   = eLg;
        findOneFls.startPos   = stP;
        findOneFls.endPos     = edP;
        findOneFls.lifeTime   = sustainTime;
        findOneFls.apply();

        return findOneFls;
    }

	void Start () {

	}
	
	
	void Update () {
        for (int i = 0; i < flsList.Count; i++)
        {
            xdFxLineStrip pFls = flsList[i];
            if (pFls.used)
            {
                pFls.update(Time.deltaTime);
            }
        }
	}

    void LateUpdate()
    {
        for (int i = 0; i < flsList.Count; i++)
        {
            xdFxLineStrip pFls = flsList[i];
            // Every used effect is advanced, so one with no trail also closes when its lifetime ends.
            if (pFls.used)
            {
                pFls.lateUpdate(Time.time, Time.deltaTime);
            }
        }
    }
}
