/*
 * Shows a line effect stretched between two points for a fixed lifetime; each point can be tied to
 * mount 1 of a role. apply places the object and sets up its WeaponTrail. Each frame the manager
 * calls update, which drops roles that are dead or recycled so their ends stay at the last
 * positions read. It then calls lateUpdate, which advances the texture age, refreshes the ends and
 * redraws the trail, and closes the effect once lifeAge reaches lifeTime. close only hides it and
 * clears used, so the manager can hand it out again.
 */
using UnityEngine;

/// <summary>
/// 一个线性特效，可以从一个物体飞到另外一个物体身上的
/// </summary>
public class xdFxLineStrip
{
    public GameObject geroy       = null;
    public bool         used      = false;
    public string       flsName   = "emptyFls";

    public WeaponTrail stripLg    = null;
    
    public Vector3      startPos  = Vector3.one;
    public Vector3      endPos    = Vector3.one;
    public xdBaseRoleLogic  startManLg= null;
    public xdBaseRoleLogic  endManLg  = null;

    public float        uvAge       = 0;
    public float        uvAgeSpeed  = 0;
    public float         lifeTime = 0;
    public float         lifeAge  = 0;

    public void OnDestroy()
    {
        
    }

    public void apply()
    {
        // A lifetime under 0.0001 or a missing object leaves the effect unused, so it is never
        // updated and stays free for reuse.
        if (lifeTime < 0.0001f || geroy == null)
        {
            return;
        }
        lifeAge    = 0;
        uvAge      = 0;
        uvAgeSpeed = 1.0f;

        if (startManLg != null)
        {
            startPos = startManLg.getFootManMount(1).transform.position;
        }

        if (endManLg != null)
        {
            endPos = endManLg.getFootManMount(1).transform.position;
        }

        geroy.SetActive(true);
        geroy.transform.position      = startPos;
        geroy.transform.localRotation = Quaternion.identity;
        if (startManLg != null)
        {
            geroy.transform.localRotation = startManLg.footMan.transform.rotation;
        }

        // Found once and cached: a child named strip is preferred, else the first WeaponTrail
        // anywhere below; a strip child without a WeaponTrail leaves stripLg null.
        if (stripLg == null)//刀光拖尾
        {
            Transform pTrans = geroy.transform.FindChild("strip");
            if (!pTrans)
            {
                stripLg = geroy.transform.GetComponentInChildren<WeaponTrail>();
                if (stripLg)
                {
                    pTrans = stripLg.transform;
                }
            }
            if (pTrans != null)
            {
                stripLg = pTrans.gameObject.GetComponent<WeaponTrail>();
            }
        }

        if (stripLg)
        {
            stripLg.createSort    = 1;
            stripLg.lineRotAngle  = 0;
            stripLg.lineMinDist   = 0.2f;
            stripLg.lineStart     = startPos;
            stripLg.lineEnd       = endPos;
        }

        used = true;
    }

    public void update(float time)
    {
        if (startManLg != null)
        {
            if (startManLg.isRoleDead() || startManLg.mRecycleFlag)
            {
                startManLg = null;
            }
        }
        if (endManLg != null)
        {
            if (endManLg.isRoleDead() || endManLg.mRecycleFlag)
            {
                endManLg = null;
            }
        }
    }

    public void lateUpdate(float time, float dt)
    {
        // With uvAgeSpeed 1 the texture age equals seconds since apply.
        uvAge += dt * uvAgeSpeed;

        lifeAge += dt;
        if (lifeAge >= lifeTime)
        {
            close();
            return;
        }

        if (stripLg != null)
        {
            if (startManLg != null)
            {
                startPos = startManLg.getFootManMount(1).transform.position;
            }

            if (endManLg != null)
            {
                endPos = endManLg.getFootManMount(1).transform.position;
            }
            stripLg.lineStart = startPos;
            stripLg.lineEnd = endPos;
            stripLg.setLineTrail(uvAge, geroy);
            stripLg.UpdateTrail(time, dt);
        }
    }

    public void close()
    {
        used = false;
        geroy.SetActive(false);
    }
}
