/*
 * Drives a hook projectile that flies along the ground plane from startPos toward lastPos, reports
 * the roles it touches, waits, and is then pulled back. active sets the direction, length and
 * model pose. update moves the head by speed times dt through pullState 0 (flying out), 1 (waiting
 * for pullBack) and 2 (retracting), and samples the hook animation at the travelled fraction of
 * runLen. At each step checkColliderNotify tests live roles against the head and hands hits to
 * funcHandleCheckHit, whose false return ends the current leg. Retraction ends in deactive, which
 * hides the model and rewinds its animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class xdAmmoHook
{
    public delegate bool notifyAmmoHitMeHandle(xdAmmoHook hitAmmo, xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHitMe);
    public delegate void notifyAmmoMovingHandle(xdAmmoHook hitAmmo, Vector3 nowPos);
    public bool used = false;
    public xdWeaponLogic fx = null;
    public GameObject geroy = null;
    public string ammoName = string.Empty;
    public int pullSort = 1;
    public bool existAnim = false;
    public AnimationState animCtrl = null;

    public int pullState = 0;
    public float speed = 1.0f;
    public float checkHitRange = 1.0f;
    public float curRunLen = 0.0f;
    public float runLen = 1.0f;
    public float runLenDao = 1.0f;
    public Vector3 startPos = new Vector3(0.0f, 0.0f, 0.0f);
    public Vector3 lastPos = new Vector3(0.0f, 0.0f, 0.0f);
    public Vector3 vecNormal = Vector3.zero;

    public xdRolePropSpc.xdDamageInfo    infoDi = default;
    public xdBaseRoleLogic applyManLg= null;
    public notifyAmmoHitMeHandle funcHandleCheckHit = null;
    public notifyAmmoMovingHandle funcHandleCheckMove = null;

    /// <summary>
    /// A plain class, so this runs only when called; it destroys the weapon effect and drops the
    /// references.
    /// </summary>
    public void OnDestroy()
    {
        if (fx)
        {
            fx.destroySelf();
        }
        fx = null;
        geroy = null;
        animCtrl = null;
        applyManLg = null;
    }

    public void active()
    {
        // Without a model or a caster the hook stays unused, so update ignores it.
        if (geroy == null || applyManLg==null){
            return;
        }
        
        geroy.SetActive(true);

        if (fx)
        {
            fx.activeWeapon(true);
        }
 
		// Rewinds the hook clip to its first frame and freezes it; update then drives the clip by
		// setting its time and sampling, never by playing it.
		if(geroy.animation && geroy.animation.GetClip(xdAmmoHookMgr.HOOKANIM_NAME)){
			animCtrl         = geroy.animation[xdAmmoHookMgr.HOOKANIM_NAME];
			animCtrl.weight  = 1.0f;
			animCtrl.enabled = true;
			animCtrl.time    = 0.0f;
			geroy.animation.Sample();
			animCtrl.enabled = false;
		}else{
			animCtrl  = null;
		}

        // Only the horizontal offset counts: startPos (0,0,0) and lastPos (3,5,4) give vecNormal
        // (3,0,4), runLen 5 and runLenDao 0.2, so after 1 unit of travel curTime is 0.2. A target
        // almost on top of the start gives length 0 and faces forward, so the first update ends
        // the flight.
        lastPos.y = startPos.y;
        vecNormal = lastPos-startPos;
        if (vecNormal.sqrMagnitude < 0.000001f){
            vecNormal = Vector3.forward;
            runLen    = 0;
            runLenDao = 0.0f;
        }else{
            vecNormal.y = 0;
            runLen      = vecNormal.magnitude;
            runLenDao   = 1.0f/runLen;
            vecNormal.Normalize();
        }

        geroy.transform.localPosition      = startPos;
        geroy.transform.localRotation      = Quaternion.identity;
        geroy.transform.localScale         = Vector3.one;
        geroy.transform.forward            = vecNormal;
        geroy.transform.RotateAround(geroy.transform.right, 1.5707952f);

        curRunLen = 0.0f;
        pullState = 0;
        used      = true;
    }

    public void deactive()
    {
        if (fx){
            fx.activeWeapon(false);
        }

        used = false;
        if (animCtrl)
        {
            animCtrl.enabled = true;
            animCtrl.time    = 0;
            if (geroy != null)
            {
                geroy.animation.Sample();
            }
            animCtrl.enabled = false;
        }

        if (geroy != null)
        {
            geroy.SetActive(false);
        }
    }

    /// <summary>
    /// Returns whether the current leg is over: isOver as passed, or true when the hit handler
    /// returned false for some role. Without a handler no roles are tested.
    /// </summary>
    public bool checkColliderNotify(Vector3 headPos, bool isOver)
    {
        if (funcHandleCheckHit!=null)
        {
            bool overByOther = false;
            List<xdMapZoneSpc.zoneObjectTyp> objList = sceneZoneManager.inst.zoneRBObjList;
            xdMapZoneSpc.zoneObjectTyp chkZoneObj = null;
            xdBaseRoleLogic               chkRole     = null;
            for (int i = 0; i < objList.Count; i++)
            {
                chkZoneObj = objList[i];
                chkRole    = (xdBaseRoleLogic)chkZoneObj.ftLg;
                // Skips zone objects that are not live roles, roles that are dead or recycled, and
                // the caster itself.
                if (!chkZoneObj.mIsLiveLive || chkZoneObj.style != xdMapZoneSpc.enuZoneObjectStyle.roleObject || 
                    chkRole.isRoleDead() || chkRole.mRecycleFlag || chkRole==applyManLg)
                {
                    continue;
                }

                if (xdSkillBase.isInCycle(chkRole, headPos, checkHitRange))
                {
                    // A false return stops the scan and ends the leg; roles after this one are not
                    // tested on this step.
                    if (!funcHandleCheckHit(this, chkRole, applyManLg))
                    {
                        overByOther = true;
                        break;
                    }
                    else if (chkRole.mRecycleFlag)
                    {
                        // The handler recycled this role, so the same index is examined again; if
                        // the role is still there, the recycle check now skips it.
                        i--;
                        continue;
                    }
                }
            }

            // When the leg ends and no handler call stopped it, the handler is called once more
            // with a null role to signal that nothing held the hook.
            if (isOver&&(!overByOther))
            {
                //查找完毕之后，通知施放者没有物体击中弹道推
                funcHandleCheckHit(this, null, applyManLg);
            }


            return isOver||overByOther;
        }
        return isOver;
    }


    /// <summary>
    /// Starts retraction from wherever the head is. It can be called from inside the hit handler,
    /// because update checks pullState again after the collision check.
    /// </summary>
    public void pullBack(int _pullSort)
    {
        pullSort  = _pullSort;
        pullState = 2;
    }

    public void update(float dt)
    {
        if (!used)
        {
            return;
        }
        bool  isOver = false;
        float curTime = 0.0f;
        switch (pullState)
        {
            case 0://照常飞行
                {
                    curRunLen += speed * dt;
                    if (curRunLen >= runLen)
                    {
                        curRunLen = runLen;
                        isOver    = true;
                    }

                    Vector3 headPos = startPos + curRunLen * vecNormal;
                    isOver = checkColliderNotify(headPos, isOver);
                    // If the hit handler already called pullBack during the check, pullState is 2
                    // and retraction takes priority over waiting.
                    if (isOver&&pullState==0) //在弹道推返回之前，进入到获得时间的时候，直接Over掉。
                    {
                        pullState = 1;
                    }

                    curTime = curRunLen * runLenDao;
                    if (curTime > 1.0f)
                    {
                        curTime = 1.0f;
                    }

                    // Progress from 0 to 1 maps onto the clip length, so the animation follows the
                    // head's travel rather than elapsed time.
                    if (animCtrl != null)
                    {
                        animCtrl.enabled = true;
                        animCtrl.time    = Mathf.Max(curTime * animCtrl.length - 0.00001f, 0);//处理 当 curTime>=1.0 的时候，animCtrl的渲染状态
                        geroy.animation.Sample();
                        animCtrl.enabled = false;
                    }
                    break;
                }
            case 1://等待外界给道，拽回
                {
                    break;
                }
            // Moves the head back toward startPos, so the animation runs backwards with it; the
            // move callback sees each new position before collisions are checked.
            case 2://拽到武器位置。
                {
                    curRunLen -= speed * dt;
                    if (curRunLen < 0)
                    {
                        curRunLen = 0;
                        isOver    = true;
                    }
                    Vector3 headPos = startPos + curRunLen * vecNormal;
                    if (funcHandleCheckMove!=null)
                    {
                        funcHandleCheckMove(this, headPos);
                    }
                    
                    isOver = checkColliderNotify(headPos, isOver);

                    curTime = curRunLen * runLenDao;
                    if (curTime > 1.0f)
                    {
                        curTime = 1.0f;
                    }
                    if (animCtrl != null)
                    {
                        animCtrl.enabled = true;
                        animCtrl.time    = Mathf.Max(curTime * animCtrl.length - 0.00001f, 0);// 处理 当 curTime>=1.0 的时候，animCtrl的渲染状态
                        geroy.animation.Sample();
                        animCtrl.enabled = false;
                    }
                    // Either reaching startPos or a false return from the hit handler hides the
                    // hook here.
                    if (isOver)
                    {
                        deactive();
                    }
                    break;
                }
        }
    }
}
