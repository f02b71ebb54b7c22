/*
 * Manages a weapon model and the effects on its mount points. initWeapon takes the component's own
 * object as the weapon, parents it and collects the child objects whose names contain submount.
 * activeWeapon then either shows the weapon, resets its local transform, loops its animation and
 * applies the mount effects, or stops the animation and releases the looping mount effects.
 * destroySelf releases those effects and destroys the model, while deleteWeaponFx releases every
 * effect on the mounts without hiding anything.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 武器脚本，用来管理武器身上的挂接点信息
/// </summary>
public class xdWeaponLogic : MonoBehaviour {

    private GameObject                   weapon       = null;
    private List<GameObject>             mountList    = new List<GameObject>(0);

    public void destroySelf()
    {
        for (int i = 0; i < mountList.Count; i++)
        {
            if (mountList[i])
            {
                xdMapZoneSpc.xdFx.releaseMountLoopFx(mountList[i]);
            }
        }
        Object.Destroy(weapon);
        weapon = null;
        mountList.Clear();
    }
    
	void Awake () { 
        
	}

    public void initWeapon(Transform parent)
    {
        // Runs once: while weapon is set, later calls are ignored, even with another parent.
        if (!weapon)
        {
            weapon = gameObject.GetComponent<Transform>().gameObject;
            weapon.transform.parent   = parent;
            Transform pTrans = weapon.transform;
            GameObject pSubObj = null;
            // Only direct children are checked, so mounts nested deeper are not collected.
            for (int i = 0; i < pTrans.childCount; i++)
            {
                pSubObj = pTrans.GetChild(i).gameObject;
                if (pSubObj.name.Contains("submount"))
                {
                    mountList.Add(pSubObj);
                }
            }
        }
    }

    /// <summary>
    /// initWeapon must have run first, since weapon is read without a check.
    /// </summary>
    public void activeWeapon(bool active)
    {
        weapon.SetActive(active);
        
        if (active)
        {
            weapon.transform.localPosition = Vector3.zero;
            weapon.transform.localScale    = Vector3.one;
            weapon.transform.localRotation = Quaternion.identity;

            if (weapon.animation)
            {
                weapon.animation.wrapMode = WrapMode.Loop;
                weapon.animation.Play();
            }
            for (int i = 0; i < mountList.Count; i++)
            {
                if (mountList[i])
                {
                    xdMapZoneSpc.xdFx.applyActiveMountXDPAFx(mountList[i]);
                }
            }

        }
        else
        {
            if (weapon.animation)
            {
                weapon.animation.Stop();
            }
            for (int i = 0; i < mountList.Count;i++)
            {
                if (mountList[i])//存在挂接点的查看
                {
                    xdMapZoneSpc.xdFx.releaseMountLoopFx(mountList[i]);//释放零时特效。
                }
            }
        }
    }

    public void deleteWeaponFx()
    {
        for (int i = 0; i < mountList.Count; i++)//存在挂接点的查看
        {
            if (mountList[i])//存在挂接点的查看
            {
                xdMapZoneSpc.xdFx.releaseMountAllFx(mountList[i]);
            }
        }
    }

	void Start () {
        
	}

    void Update()
    {
        
    }
	
	
}
