/*
 * Hands out pooled hook projectiles and ticks them each frame. giveMeAmmoHook reuses an unused
 * xdAmmoHook whose ammoName matches. Otherwise it builds one from a Resources prefab under
 * Ammo/ammoHook/, or a bare object when no name is given, and parents it under the AmmoDir object
 * it shares with xdAmmoMgr. It then fills in the shot data and calls active. Update advances only
 * the entries marked used. destorySelf destroys every pooled object and clears the static
 * instance, so the next read of inst looks it up again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class xdAmmoHookMgr : MonoBehaviour
{
    static public xdAmmoHookMgr Inst;
    private List<xdAmmoHook> ammoList = new List<xdAmmoHook>(0);
    public static readonly String HOOKANIM_NAME = "hook";
    /// <summary>
    /// Lazily binds the singleton to the component on the object named mainMap, adding one there if
    /// it has none.
    /// </summary>
    public static xdAmmoHookMgr inst
    {
        get
        {
            if (!Inst)
            {
                GameObject main = GameObject.Find("mainMap");
                if (main)
                    Inst = main.GetComponent<xdAmmoHookMgr>();

                if (!Inst)
                    Inst = main.gameObject.AddComponent<xdAmmoHookMgr>();
            }
            return Inst;
        }
    }
    public void destorySelf()
    {
        for (int i = 0; i < ammoList.Count; i++)
        {
            UnityEngine.GameObject.Destroy(ammoList[i].geroy);
            ammoList[i].OnDestroy();
        }

        ammoList.Clear();
        
        Inst = null;
    }
    /// <summary>
    /// Pooled entries are never removed, so the list only grows. A reused entry keeps its object
    /// and gets a new shooter, positions, speed and damage info before active.
    /// </summary>
    public xdAmmoHook giveMeAmmoHook(xdBaseRoleLogic meLg,Vector3 start,Vector3 end ,string ammoGeroy, float ammoSpeed, xdRolePropSpc.xdDamageInfo di)
    {
        xdAmmoHook am = null;
        if (xdAmmoMgr.AmmoDir == null)
        {
            xdAmmoMgr.AmmoDir = new GameObject("AmmoDir");
        }
        // An empty name maps to a plain GameObject named emptyAmmo, so all nameless hooks share
        // one pool key.
        if (ammoGeroy == string.Empty)
        {
            ammoGeroy = "emptyAmmo";
        }
        xdAmmoHook temp = null;
        for (int i = 0; i < ammoList.Count; i++)
        {
            temp = ammoList[i];
            if (temp.ammoName == ammoGeroy && !temp.used)
            {
                am = temp;
                break;
            }
        }
        if (am == null)
        {
            am = new xdAmmoHook();
            ammoList.Add(am);

            if (ammoGeroy == "emptyAmmo")
            {
                am.geroy = new GameObject();
                am.geroy.name = "emptyAmmo";
                am.ammoName = ammoGeroy;
            }
            else
            {
                GameObject prefab = (GameObject)Resources.Load("Ammo/ammoHook/" + ammoGeroy, typeof(GameObject));
                am.geroy = (GameObject)GameObject.Instantiate(prefab);
                am.ammoName = ammoGeroy;
            }
            am.geroy.transform.parent = xdAmmoMgr.AmmoDir.transform;

            am.fx = am.geroy.GetComponent<xdWeaponLogic>();
            if (am.fx)
            {
                am.fx.initWeapon(am.geroy.transform);
            }
        }
        am.applyManLg = meLg;
        am.lastPos = end;
        am.startPos = start;
        am.speed = ammoSpeed;
        am.infoDi = di;

        am.active();
        return am;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        xdAmmoHook am = null;
        for (int i = 0; i < ammoList.Count; i++)
        {
            am = ammoList[i];
            if (am.used)
            {
                am.update(Time.deltaTime);
            }
        }
	}
}
