/*
 * Pools projectiles for role attacks and drives their flight. Each giveMeAmmoHitEnemy call takes
 * an unused xdAmmo with the same ammoName out of ammoList, or creates one from a Resources prefab
 * under Ammo/. It puts that projectile in ammoListNew, sets its target or end point and calls
 * active. bindMount and isNormalMount, which active reads to pick the launch point, are reset
 * after every call. Update first moves ammoListNew into ammoList, then steps each used projectile,
 * and LateUpdate advances trails. xdAmmo.update moves the object toward its goal with optional
 * acceleration, arc and axis rotation, then reports through its callbacks and hides itself, unless
 * it must first fly back to the shooter.
 */
using UnityEngine;
using System.Collections.Generic;
public class xdAmmoMgr : MonoBehaviour
{
    static public xdAmmoMgr Inst;
    private List<xdAmmo> ammoList = new List<xdAmmo>(0);
    private List<xdAmmo> ammoListNew = new List<xdAmmo>(0);
    /// <summary>
    /// Mount index passed to the shooter's mount or shoot-point lookup in xdAmmo.active. A value
    /// set before a giveMe call applies to that call only, since both this and isNormalMount are
    /// reset to 0 and false afterwards.
    /// </summary>
    public int bindMount = 0;
    public bool isNormalMount;
    /// <summary>
    /// Parent object for all projectile GameObjects, shared with xdAmmoHookMgr and created on first
    /// demand by either manager.
    /// </summary>
    static public GameObject AmmoDir = null;
    public static xdAmmoMgr inst
    {
        get
        {
            if (!Inst)
            {
                GameObject main = GameObject.Find("mainMap");
                if (main)
                    Inst = main.GetComponent<xdAmmoMgr>();

                if (!Inst)
                    Inst = main.gameObject.AddComponent<xdAmmoMgr>();
            }
            return Inst;
        }
    }
    /// <summary>
    /// Destroys the objects in both lists and nulls Inst and AmmoDir, so the next inst access and
    /// the next giveMe call rebuild them.
    /// </summary>
    public void destorySelf()
    {
        for (int i = 0; i < ammoList.Count; i++)
        {
            UnityEngine.GameObject.Destroy(ammoList[i].geroy);
            ammoList[i].OnDestroy();
        }
        for (int i = 0; i < ammoListNew.Count; i++)
        {
            UnityEngine.GameObject.Destroy(ammoListNew[i].geroy);
            ammoListNew[i].OnDestroy();
        }
        
        ammoList.Clear();
        ammoListNew.Clear();
        Inst = null;
        AmmoDir = null;
    }
    /// <summary>
    /// Tracking overload: the projectile launches from the shooter's mount or shoot point, chosen
    /// in active, and follows targetLg every frame.
    /// </summary>
    public xdAmmo giveMeAmmoHitEnemy(xdBaseRoleLogic meLg,xdBaseRoleLogic targetLg,string ammoGeroy,string fxHitName,float ammoSpeed,
        xdRolePropSpc.xdDamageInfo di, xdAmmo.notifyAmmoHitMeHandle funcNAHitMe)
    {
        if (AmmoDir == null)
        {
            AmmoDir = new GameObject("AmmoDir");
        }
        if (ammoGeroy == string.Empty)
        {
            ammoGeroy = "emptyAmmo";
        }
        xdAmmo am = null;
        xdAmmo temp = null;
        // Only ammoList is searched. An entry handed out since the last Update sits in ammoListNew
        // and is not a candidate until Update merges it back.
        for (int i = 0; i < ammoList.Count; i++ )
        {
            temp = ammoList[i];
            if (temp.ammoName == ammoGeroy && !temp.used)
            {
                am = temp;
                ammoList.RemoveAt(i);
                ammoListNew.Add(am);
                break;
            }
        }
        if(am == null)
        {
            am = new xdAmmo();
            ammoListNew.Add(am);

            // For the empty name ammoName stays at its default emptyAmmo, which is the value the
            // reuse check compares against.
            if (ammoGeroy == "emptyAmmo")
            {
                am.geroy = new GameObject();
                am.geroy.name = "emptyAmmo";
            }
            else
            {
                GameObject prefab = (GameObject)Resources.Load("Ammo/" + ammoGeroy, typeof(GameObject));
                am.geroy = (GameObject)GameObject.Instantiate(prefab);
                am.ammoName = ammoGeroy;
            }
            am.geroy.transform.parent = AmmoDir.transform;

            am.fx = am.geroy.GetComponent<xdWeaponLogic>();
            if (am.fx)
            {
                am.fx.initWeapon(am.geroy.transform);
            }
        }

		// A dead or recycling target is not followed. The projectile flies to the target's foot
		// position at the height of the shooter's mount 1, and with targetLg null the over-hit
		// callback in update is skipped.
		if(targetLg && (targetLg.isRoleDead() || targetLg.mRecycleFlag))
		{
			am.targetLg = null;
			am.lastPos = targetLg.footMan.transform.position;
            am.lastPos.y = meLg.getFootManMount(1).transform.position.y;
		}
		else
			am.targetLg = targetLg;
		
        am.applyManLg = meLg;
        am.isNoTarget = false;
        am.active(fxHitName,ammoSpeed,di, funcNAHitMe);
        bindMount = 0;
        isNormalMount = false;
        return am;
    }
    // 此飞弹不找目标,飞一个地点
    public xdAmmo giveMeAmmoHitEnemy(xdBaseRoleLogic meLg, Vector3 startPos, Vector3 endPos, string ammoGeroy, string fxHitName, float ammoSpeed,
        xdRolePropSpc.xdDamageInfo di, xdAmmo.notifyAmmoHitMeHandle funcNAHitMe = null)
    {
        if (AmmoDir == null)
        {
            AmmoDir = new GameObject("AmmoDir");
        }
        if (ammoGeroy == string.Empty)
        {
            ammoGeroy = "emptyAmmo";
        }
        xdAmmo am = null;
        xdAmmo temp = null;
        for (int i = 0; i < ammoList.Count; i++)
        {
            temp = ammoList[i];
            if (temp.ammoName == ammoGeroy && !temp.used)
            {
                am = temp;
                ammoList.RemoveAt(i);
                ammoListNew.Add(am);
                break;
            }
        }
        if (am == null)
        {
            am = new xdAmmo();
            ammoListNew.Add(am);

            if (ammoGeroy == "emptyAmmo")
            {
                am.geroy = new GameObject();
                am.geroy.name = "emptyAmmo";
            }
            else
            {
                GameObject prefab = (GameObject)Resources.Load("Ammo/" + ammoGeroy, typeof(GameObject));
                am.geroy = (GameObject)GameObject.Instantiate(prefab);
                am.ammoName = ammoGeroy;
            }
            am.geroy.transform.parent = AmmoDir.transform;

            am.fx = am.geroy.GetComponent<xdWeaponLogic>();
            if (am.fx)
            {
                am.fx.initWeapon(am.geroy.transform);
            }
        }
        // With isNoTarget set, active places the object at startPos instead of at a mount, and
        // update reports arrival to funcNAHitMe even without a target.
        am.targetLg = null;
        am.isNoTarget = true;
        am.applyManLg = meLg;
        am.lastPos = endPos;
        am.startPos = startPos;
        am.active(fxHitName, ammoSpeed, di, funcNAHitMe);
        bindMount = 0;
        isNormalMount = false;
        return am;
    }
    /// <summary>
    /// Takes a role's foot object. A used projectile aimed at that role keeps flying to the role's
    /// last position, and one fired by it keeps its start point and loses its shooter. Only
    /// ammoList is scanned, so projectiles still in ammoListNew are not touched.
    /// </summary>
    public void notifyTargetAlreadyCycle(GameObject target)
    {
        for (int i = 0; i < ammoList.Count; i++)
        {
            xdAmmo am = ammoList[i];
            if (am.used)
            {
                if (am.targetLg && am.targetLg.footMan == target)
                {
                    am.targetHaveDead();
                }
                // 如果自己order了
                if (am.applyManLg && am.applyManLg.footMan == target)
                {
                    am.meHaveDead();
                }
            }
        }
    }
	// Use this for initialization
	void Start () {
	
	}
	
	void Update () 
    {
        // Merging before the loop means a projectile handed out before this Update runs is stepped
        // in it.
        if (ammoListNew.Count > 0)
        {
            for(int i=0;i<ammoListNew.Count;i++)
            {
                ammoList.Add(ammoListNew[i]);
            }
            ammoListNew.Clear();
        }
        xdAmmo am = null;
        for (int i = 0; i < ammoList.Count; i++)
        {
            am = ammoList[i];
            if (am.used)
            {
                am.update(Time.deltaTime);
            }
        }
	}

    private void LateUpdate()
    {
        xdAmmo am = null;
        for (int i = 0; i < ammoList.Count; i++)
        {
            am = ammoList[i];
            // Only used projectiles that have a trail get the late trail step.
            if (am.used && am.stripLg != null)
            {
                am.lateUpdate(Time.time, Time.deltaTime);
            }
        }
    }
}

/// <summary>
/// 近站时候特效飞出去的弹道
/// </summary>
public class xdAmmo
{
    public string ammoName = "emptyAmmo";
    public GameObject geroy;
    // 拖尾     
    public Transform stripTs;
    public WeaponTrail stripLg;
    /// <summary>
    /// Base trail height read from the WeaponTrail on first activation. Each activation scales it
    /// by the object's x scale, so a base of 0.2 at scale 2 gives a trail 0.4 high.
    /// </summary>
    private float stripWidth = 0.2f;
    public xdWeaponLogic fx;
    public string hitFx = string.Empty;
    public List<string> hitFxRepList = new List<string>(0);
    public xdAmmo.notifyAmmoHitMeHandle funcHandleOverHit;// 到达固定点调用的
    public xdAmmo.notifyAmmoHitMeHandle2 funcHandleCheckHit;// 经过区域调用的
    /// <summary>
    /// Radius for the role overlap test when the object has no collider.
    /// </summary>
    public float checkHitRange = 1f;
    public xdBaseRoleLogic targetLg;
    public delegate void notifyAmmoHitMeHandle(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx);
    public delegate bool notifyAmmoHitMeHandle2(xdAmmo hitAmmo, xdBaseRoleLogic hitWho,xdBaseRoleLogic whoHitMe);

    public float speed = 1f;
    /// <summary>
    /// Extra speed that grows by speed*dt each frame; it adds to the step only while
    /// arcFlyHeightSpeed is negative.
    /// </summary>
    public float accspeed = 0f;
    public Vector3 startPos = new Vector3(0, 0, 0);
    public Vector3 lastPos = new Vector3(0, 0, 0);
    /// <summary>
    /// Last position before axis rotation, with arc lift included. Update subtracts the lift and
    /// starts each step from here, so the axis rotation is never compounded.
    /// </summary>
    public Vector3 everyTimesPos = new Vector3(0,0,0);
    public xdBaseRoleLogic applyManLg;
    public bool used = false;

    public xdRolePropSpc.xdDamageInfo damageInfo;
    public xdRolePropSpc.xdRoleProp extraProp = null;
    /// <summary>
    /// While true, deactive does nothing, so a returning projectile stays shown at the target.
    /// Update copies this into curReturnAmmo on arrival and clears it.
    /// </summary>
    private bool isReturnAmmo = true;
    /// <summary>
    /// Set once a step passes the goal and kept until that arrival is finished.
    /// </summary>
    private bool normalArrive = false;
    /// <summary>
    /// Set after arrival. Update then stops unless curReturnAmmo sends the projectile back to the
    /// shooter.
    /// </summary>
    private bool overArrive = false;
    public bool isNoTarget = false;
    public int userData;
    public bool avgSpeed = false;
    public bool upArcArrow=false;
    public float arcFlyHeightSpeed=0;
    /// <summary>
    /// Time since launch for the arc curve, and the current lift above the straight flight line.
    /// </summary>
    private float arcHeightAge = 0;
    private float arcHeight = 0;
    private bool curReturnAmmo = false;
    /// <summary>
    /// When set, start and end keep the height the object had at setAvgApplyManHigh, and only x and
    /// z follow the roles.
    /// </summary>
    private bool useApplyManHigh = false;
    public bool isTimer = false;
    /// <summary>
    /// Countdown in seconds while isTimer is set. When it drops below 0, update ends the flight
    /// wherever the projectile is.
    /// </summary>
    public float overTimerAge;


    public bool axisDirOpen = false;
    /// <summary>
    /// With axisDirOpen, the shown position is rotated by axisDirAngle degrees about the line from
    /// axisDirStartPos to the goal.
    /// </summary>
    public float axisDirAngle = 0f;

    public bool fixDir = false;

    public Vector3 axisDirStartPos = Vector3.zero;

    /// <summary>
    /// Calls destroySelf on the weapon logic and drops references. The manager destroys geroy just
    /// before calling this.
    /// </summary>
    public void OnDestroy()
    {
        geroy = null;

        stripTs = null;
        stripLg = null;

        if (fx != null)
        {
            fx.destroySelf();
            fx = null;
        }

        targetLg = null;
        applyManLg = null;
    }

    public bool isExistReturnAmmo()
    {
        return isReturnAmmo;
    }
    
    /// <summary>
    /// With resTarget false, a live target is dropped and its current position kept as lastPos.
    /// Either way the next arrival turns the projectile back toward the shooter. This must follow
    /// active, which clears isReturnAmmo.
    /// </summary>
    public void activeReturnAmmo(bool resTarget)
    {
        if(!resTarget)
        if (targetLg)
        {
            targetHaveDead();
        }
        isReturnAmmo = true;
    }
    //设置是否用发射者的高度进行投影飞行
    public void setAvgApplyManHigh(bool open)
    {
        useApplyManHigh = open;
        // Must run after active has placed geroy. Both endpoints take its current height, so a
        // launch at y 1.5 keeps the whole flight at 1.5 while x and z follow the roles.
        if (useApplyManHigh)
        {
            lastPos.y = geroy.transform.position.y;
            startPos.y = geroy.transform.position.y;
        }
    }
    public void active(string fxHitName, float ammoSpeed, xdRolePropSpc.xdDamageInfo di, notifyAmmoHitMeHandle funcNAHitMe)
    {
        // Without an object or a shooter the call returns early and used stays false, so the
        // returned projectile never flies.
        if (geroy == null || applyManLg == null)
        {
            return;
        }

        if (fx)
        {
            fx.activeWeapon(true);
        }

        // Launch point is the shooter's mount or shoot point at bindMount, falling back to mount 1
        // when none is found. A point-to-point shot starts at startPos instead.
        GameObject weaponPoint=xdAmmoMgr.inst.isNormalMount?applyManLg.getFootManMount(xdAmmoMgr.inst.bindMount):applyManLg.getFootManShootPoint(xdAmmoMgr.inst.bindMount);
        Transform weaponPointTs = weaponPoint?weaponPoint.transform:null;
        if (!isNoTarget)
        {
            if (weaponPointTs != null)
            {
                geroy.transform.position = weaponPointTs.position;
            }
            else
            {
                geroy.transform.position = applyManLg.getFootManMount(1).transform.position;
            }
        }
        else
        {
            geroy.transform.position = startPos;
        }

        // Faces the first goal, or world forward when the distance is near zero. It then turns
        // 1.5707952, just under pi/2, about its own right axis, the same correction update applies
        // after every heading change.
        Vector3 disV = (targetLg!=null?getTargetPos():lastPos) - geroy.transform.position;
        geroy.transform.forward = disV.sqrMagnitude > 0.001f ? disV.normalized : Vector3.forward;
        geroy.transform.RotateAround(geroy.transform.right, 1.5707952f);
        // Per-flight settings are reset here because pooled projectiles keep the last flight's
        // values. arcFlyHeightSpeed, upArcArrow, useApplyManHigh, overTimerAge, userData and
        // extraProp are not reset and carry over unless set again.
        damageInfo = di;
        speed = ammoSpeed;
        hitFx = fxHitName;
        accspeed = 0;
        funcHandleOverHit = funcNAHitMe;
        funcHandleCheckHit = null;
        checkHitRange = 1f;
        arcHeight = 0;
        arcHeightAge = 0;
        fixDir = false;
        axisDirOpen = false;
        axisDirAngle = 0f;
        axisDirStartPos = Vector3.zero;
        isReturnAmmo = false;
        curReturnAmmo = false;
        avgSpeed = false;
        normalArrive = false;
        isTimer = false;
        overArrive = false;
        // startPos is rewritten with the actual launch point, which the arc uses as its reference
        // from here on.
        startPos = geroy.transform.position;
        used = true;
        geroy.SetActive(true);

        // The trail is looked up once per pooled object: first a child named strip, then any
        // WeaponTrail below it. Later activations only restart the cached trail.
        if (stripLg == null)
        {
            stripTs = geroy.transform.FindChild("strip");
            if (!stripTs)
            {
                stripLg = geroy.transform.GetComponentInChildren<WeaponTrail>();
                if (stripLg)
                    stripTs = stripLg.transform;
            }
            if (stripTs != null)
            {
                stripLg = stripTs.gameObject.GetComponent<WeaponTrail>();
                stripLg.SetTime(0.2f, 1f, 0f);
                stripLg.StartTrail(0.3f, 0.1f);
                stripWidth = stripLg.height;
            }
        }
        else
        {
            stripLg.SetTime(0.2f, 1f, 0f);
            stripLg.StartTrail(0.3f, 0.1f);
        }
        // The projectile copies the shooter's scale, and the trail height scales with it.
        geroy.transform.localScale = applyManLg.footMan.transform.localScale;
        if (stripLg)
        {
            stripLg.height = stripWidth * geroy.transform.localScale.x;
        }

        everyTimesPos = geroy.transform.position;
	}

    public void deactive()
    {
        // A projectile marked to return ignores deactivation until update or the timer clears that
        // mark.
        if (isReturnAmmo)
        {
            return;
        }
        if (geroy == null)
        {
            return;
        }

        if (fx)
        {
            fx.activeWeapon(false);
        }

        if (stripLg)
            stripLg.SetTime(0, 0, 0);
        used = false;

        geroy.SetActive(false);
    }

    /// <summary>
    /// Refreshes lastPos from the target's mount 1 on each call, so a moving target is chased. With
    /// no target, the stored lastPos stays the goal.
    /// </summary>
    private Vector3 getTargetPos()
    {
        if (targetLg == null)
        {
            return lastPos;
        }
        if (useApplyManHigh)
        {
            Vector3 temp = targetLg.getFootManMount(1).transform.position;
            lastPos.x = temp.x;
            lastPos.z = temp.z;
        }
        else
        {
            lastPos= targetLg.getFootManMount(1).transform.position;
        }
        return lastPos;
    }
    /// <summary>
    /// Shooter counterpart of getTargetPos, used as the goal on the return flight.
    /// </summary>
    private Vector3 getMePos()
    {
        if (applyManLg == null)
        {
            return startPos;
        }
        if (useApplyManHigh)
        {
            Vector3 temp = applyManLg.getFootManMount(1).transform.position;
            startPos.x = temp.x;
            startPos.z = temp.z;
        }
        else
        {
            startPos=applyManLg.getFootManMount(1).transform.position;
        }
        return startPos;
    }

    /// <summary>
    /// Freezes the goal at the target's last mount position, so the flight continues to where the
    /// target was.
    /// </summary>
    public void targetHaveDead()
    {        
        lastPos = getTargetPos();
        targetLg = null;
    }
    public void meHaveDead()
    {     
        startPos = getMePos();        
        applyManLg = null;
    }

    public void lateUpdate(float time, float dt)
    {
        if (stripLg != null)
        {
            stripLg.Itterate(time);
            stripLg.UpdateTrail(time, dt);
        }
    }
    // 遭遇检测点的时候会给 报坏
    // 或者是定时终结AMMO,优先级飞行到目地点
    private bool checkColliderNotify(bool isOver, bool isTimerOver)
    {
        // Area hits are tested only when funcHandleCheckHit is set; otherwise the arrival flag
        // passes straight through.
        if (funcHandleCheckHit != null)
        {
            bool hit = false;
            List<xdMapZoneSpc.zoneObjectTyp> objList = sceneZoneManager.inst.zoneRBObjList;
            // Without a collider, a role counts as hit within checkHitRange of the projectile.
            // With one, both colliders are cast to BoxCollider and their bounds are compared.
            if (!geroy.collider)
            {
                xdMapZoneSpc.zoneObjectTyp obj = null;
                for (int i = 0; i < objList.Count; i++)
                {
                    obj = objList[i];
                    xdBaseRoleLogic logic = (xdBaseRoleLogic)obj.ftLg;
					// Skips non-role zone objects, dead or recycling roles, and the shooter.
					if (obj.style != xdMapZoneSpc.enuZoneObjectStyle.roleObject || logic.isRoleDead() || logic.mRecycleFlag || logic == applyManLg)
                        continue;
                    if (xdSkillBase.isInCycle(logic, geroy.transform.position, checkHitRange))
                    {
                        // A false return from the callback ends the flight: the projectile is
                        // hidden and the scan stops. True lets it pass through and keep testing
                        // other roles.
                        if (!funcHandleCheckHit(this, logic, applyManLg))
                        {
                            hit = true;
                            deactive();
                            break;
                        }

						// If the callback left the role flagged for recycling, the index steps
						// back and the same slot is tested again. If that role is still there, the
						// recycle check above skips it.
						if(logic.mRecycleFlag)
						{
							i--;
							continue;
						}
                    }
                }
            }
            else
            {
                BoxCollider ammoCollider = (BoxCollider)geroy.collider;
                xdMapZoneSpc.zoneObjectTyp obj = null;
                for (int i = 0; i < objList.Count; i++)
                {
                    obj = objList[i];
                    xdBaseRoleLogic logic = (xdBaseRoleLogic)obj.ftLg;
					if (obj.style != xdMapZoneSpc.enuZoneObjectStyle.roleObject || logic.isRoleDead() || logic.mRecycleFlag || logic == applyManLg)
                        continue;
                    BoxCollider bc = (BoxCollider)obj.cld.collider;
                    if (bc.bounds.Intersects(ammoCollider.bounds))
                    {
                        if (!funcHandleCheckHit(this, logic, applyManLg))
                        {
                            hit = true;
                            deactive();
                            break;
                        }

						if(logic.mRecycleFlag)
						{
							i--;
							continue;
						}
                    }
                }
            }
            // A timeout with no hit reports once with a null role and hides the projectile.
            if (isTimerOver && !hit)
            {
                funcHandleCheckHit(this, null, applyManLg);
                deactive();
                return true;
            }
            // An arrival with no hit reports a null role only when no timer time is left. While a
            // timer still runs, the projectile waits at its end point.
            if (!isTimer || isTimer && overTimerAge < 0)
            {
                if (isOver && !hit)
                {
                    funcHandleCheckHit(this, null, applyManLg);
                    deactive();
                }
            }
            // True when the flight ended by arrival or by a blocking hit; update uses this to mark
            // it over.
            return isOver||hit;
        }
        else
        {
            return isOver;
        }
    }
    public void update(float dt)
    {
        if (geroy == null || !used)
        {
            return;
        }
		bool timerOverFlag=false;
        // On timeout it reports through funcHandleOverHit wherever it is and drops any pending
        // return so deactive takes effect. It then runs the area check as a timed-out flight.
        if (isTimer)
        {
            overTimerAge -= dt;
            if (overTimerAge < 0)
            {
				timerOverFlag=true;
                if (funcHandleOverHit != null)
                {
                    funcHandleOverHit(this, applyManLg, true);
                }
                isReturnAmmo = false;
                deactive();
				checkColliderNotify(true,timerOverFlag);
				return;
            }
        }

        // After arrival nothing moves unless a return flight is running. A timed projectile
        // waiting at its end point also stops here until its timer runs out.
        if (overArrive && !curReturnAmmo)
            return;
        Vector3 targetV = !curReturnAmmo?getTargetPos():getMePos();
        
        // Starts from the stored position with the arc lift removed, so the step is taken along
        // the straight line.
        Vector3 myOldPos = everyTimesPos;
        myOldPos.y -= arcHeight;

        Vector3 myDis = targetV - myOldPos;
        // Step length is speed*dt, plus accspeed only when arcFlyHeightSpeed is negative. With
        // speed 10 and dt 0.1 the steps are 1, 1.1, 1.2 as accspeed grows by 1 each frame, unless
        // avgSpeed holds it at 0.
        Vector3 myNewPos = myOldPos + myDis.normalized * ((speed + (arcFlyHeightSpeed>=0?0:accspeed)) * dt);
        Vector3 overDis = targetV - myNewPos;
        if (avgSpeed)
            accspeed = 0;
        else
            accspeed += speed * dt;


        bool isOver = false;
        // An overshoot makes the remaining vector point back, near 180 degrees. For example, 0.5
        // short of the goal with a step of 1 ends 0.5 past it, so this frame counts as arrival.
        float rotaAngle = Vector3.Angle(myDis,overDis);
        if (rotaAngle > 89.0f)
            normalArrive = true;

        
        // Lift follows h = v*t + g*t*t/2 with g = -2v/T, where T is the straight distance over
        // speed. For v 4 and T 2, g is -4 and h = 4t - 2t*t: a peak of 2 at t 1, back to 0 at t 2,
        // clamped at 0. T is recomputed each frame from startPos to the current goal, and the age
        // advances by Time.deltaTime, not dt.
        if (arcFlyHeightSpeed > 0)
        {
            Vector3 myAllDis = targetV-startPos;

            float stepT = myAllDis.magnitude / speed;
            arcHeightAge += Time.deltaTime;
            
            float gravity= 2*(0 - arcFlyHeightSpeed * stepT) / (stepT * stepT); //速度变化曲线1/2的抛物线，在末端时速度为0

            float newArcHeight = arcFlyHeightSpeed * arcHeightAge + 0.5f*gravity*arcHeightAge*arcHeightAge;
            float oldArcHeight = arcHeight;
            arcHeight = Mathf.Max(0,newArcHeight);
            myNewPos.y += arcHeight;
            myOldPos.y += oldArcHeight;
            // Once the line is passed, the projectile is held over the goal and only the lift
            // changes, so it drops straight down until the height reaches 0.
            if (normalArrive)
            {
                myNewPos = myOldPos = targetV;
                myOldPos.y += oldArcHeight;
                myNewPos.y += arcHeight;
            }
            overDis = myNewPos - myOldPos;
        }

        // Arrival finishes only when the lift is gone. With timer time left, the callback and
        // deactivation wait, but the position is still pinned to the goal.
        if (overDis.magnitude < 0.01f || normalArrive)//发射点和目标点重合、
        {
            if (arcHeight <= 0)
            {
                bool waitTimer = true;
                if (!isTimer || isTimer && overTimerAge < 0)
                {
                    waitTimer = false;
                }
                    

                if (!waitTimer)
                {
                    // A tracked shot reports only if its target is still set, so one whose target
                    // died or was recycled arrives silently. A point-to-point shot reports
                    // whenever funcHandleOverHit is set.
                    if (!isNoTarget)
                    {
                        if (targetLg != null && funcHandleOverHit != null)
                        {
                            funcHandleOverHit(this, applyManLg,true);
                        }
                    }
                    else
                    {
                        if (funcHandleOverHit != null)
                        {
                            funcHandleOverHit(this, applyManLg, true);
                        }
                    }
                }

                // everyTimesPos keeps the unrotated goal; the axis rotation below changes only the
                // shown transform.
                everyTimesPos = geroy.transform.position = targetV;

                if (!fixDir)
                {
                    geroy.transform.forward = overDis.sqrMagnitude > 0.001f ? overDis.normalized : Vector3.forward;
                    geroy.transform.RotateAround(geroy.transform.right, 1.5707952f);

                    if (axisDirOpen)
                    {
                        Vector3 axisDir = getTargetPos() - axisDirStartPos;
                        Quaternion q = Quaternion.AngleAxis(axisDirAngle, axisDir.normalized);
                        Vector3 dir = geroy.transform.position - axisDirStartPos;
                        dir = q * dir;
                        geroy.transform.position = dir + axisDirStartPos;
                    }
                }

                isOver = true;
                if (!waitTimer)
                {
                    deactive();
                }
            }
        }
        if (!isOver)
        {
            // Not arrived yet: moves to the new point and faces along this frame's step, keeping
            // the old heading when the step is under 0.01.
            everyTimesPos = geroy.transform.position = myNewPos;
            
            if (!fixDir)
            {
                if (overDis.magnitude >= 0.01f)
                {
                    geroy.transform.forward = overDis.normalized;
                    geroy.transform.RotateAround(geroy.transform.right, 1.5707952f);
                }

                // The rotation is applied fresh to each frame's position. With an angle of 90, the
                // object sits a quarter turn around the start-to-goal line from its straight-line
                // point.
                if (axisDirOpen)
                {
                    Vector3 axisDir = getTargetPos() - axisDirStartPos;
                    Quaternion q = Quaternion.AngleAxis(axisDirAngle, axisDir.normalized);
                    Vector3 dir = geroy.transform.position - axisDirStartPos;
                    dir = q * dir;
                    geroy.transform.position = dir + axisDirStartPos;
                }

            }
        }

        //碰撞到大幅，如果要回收也可以，但不是按照预设计算路线返回，不见得是目标位置
        isOver = checkColliderNotify(isOver, timerOverFlag);
        // On arrival, a returning projectile turns curReturnAmmo on and clears isReturnAmmo. The
        // next update then steers it to the shooter, and its second arrival deactivates it; a
        // non-returning one stays stopped.
        if (isOver)
        {
            overArrive = true;
            curReturnAmmo = isReturnAmmo;
            isReturnAmmo = false;
            normalArrive = false;
        }

	}
}
