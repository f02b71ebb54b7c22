/*
 * Moves a spirit around its parent role through states held in curState: 1 flies out from the
 * parent's feet in a random direction, 3 circles near a point orbiting the parent, 2 dives onto a
 * target and returns to the orbit, and 4 flies back to the parent. setParentLg must run first; it
 * resets to state 0, where Update does nothing. Each method that changes state returns early
 * without a parent, so the states that read parentLg.footMan are only entered with one. The owner
 * reacts through three callbacks: flyReadyAttackEvt when the attack interval elapses during state
 * 3, flyAttackEvt on reaching the target, and flyBackEvt when back at the parent.
 */
using UnityEngine;

public class xdAmmoYoulin : MonoBehaviour
{
    public delegate void funcFlyEvent(xdAmmoYoulin my);

    public funcFlyEvent   flyAttackEvt = null; 
    public funcFlyEvent   flyBackEvt      = null;
    public funcFlyEvent   flyReadyAttackEvt= null;


    private int curState = 0;
    private int subState = 0; 
    private float flyOutJuliTol = 0;
    private float flyOutJuliCur = 0;
    private float gongjiJiangeAge = 0;
    private float xiaoquanxuanzhuanSpeed = 0;
    private float xiaoquanzhongxinJuli = 0;
    private float xiaoquanAngle = 0;
    private float panxuanAngle = 0;
    private float panxuanZhongxinJuli = 0;
    private float panxuanSpeedCur = 0;

    private bool arravexiaoquan = false;

    private xdBaseRoleLogic parentLg = null;
    public  xdBaseRoleLogic attackLg = null;

    public float attackView        = 10;
    public float flyLineSpeed      = 10;
    public float panxuanSpeedMin   = 10;
    public float panxuanSpeedMax   = 60;

    public float flyOutJuliMin     = 5;
    public float flyOutJuliMax     = 12;
    public float attackFlySpeed    = 20;  
    public float gongjiJiangeTime  = 5.0f;
    public float youlingGaoduOffset = 1.0f;

    private Vector3 xiangduiOrg=Vector3.zero;
    private Vector3 nextWeizhi=Vector3.zero;
    private Vector3 xiaoquanKaishiV=Vector3.zero;
    private Vector3 xiaoquanzhongxinP=Vector3.zero;

    private Vector3 nullAttackLgPos = Vector3.zero;
    /// <summary>
    /// Needs a non-null role, since it reads the role's footMan at once; it also clears the
    /// callbacks and target so a reused spirit keeps none from before.
    /// </summary>
    public void setParentLg(xdBaseRoleLogic plg)
    {
        parentLg = plg;
        this.transform.localPosition = Vector3.zero;
        this.transform.position      = parentLg.footMan.transform.position;
        this.transform.localScale    = new Vector3(0.4f, 0.4f, 0.4f);

        flyAttackEvt     = null;
        flyBackEvt          = null;
        flyReadyAttackEvt   = null;

        attackLg    = null;

        arravexiaoquan  = false;
        curState        = 0;
        subState        = 0;
    }

    public void flyOutStart()                      
    {
        if (parentLg == null)
        {
            return;
        }

        curState               = 1;
        // The flight distance is drawn between flyOutJuliMin and flyOutJuliMax and the heading is
        // a random angle about the vertical; panxuanAngle keeps that angle as the starting point
        // of the later orbit.
        flyOutJuliTol          = Random.Range(flyOutJuliMin, flyOutJuliMax);
        flyOutJuliCur          = 0;
        panxuanAngle           = Random.Range(0, 360.0f);
        xiangduiOrg            = Quaternion.AngleAxis(panxuanAngle, Vector3.up)*Vector3.forward;
        this.transform.position      = parentLg.footMan.transform.position;
        // Update overwrites this scale on its first state 1 frame with the 0.4 to 0.6 lerp.
        this.transform.localScale    = new Vector3(0.1f, 0.1f, 0.1f);
    }

    public void flyBack()
    {
        if (parentLg == null)
        {
            return;
        }
        // State 4 keeps raising flyBackEvt every frame while the spirit is within 0.5 of the
        // parent, until the owner changes the state.
        curState = 4;
    }

    public void flyAttackTarget(xdBaseRoleLogic _attackLg)
    {
        // The target is stored even when the call returns early, but the state only changes when
        // both parent and target exist.
        attackLg = _attackLg;
        if (parentLg == null || attackLg==null)
        {
            return;
        }
        curState = 2;
        subState = 0;
        // Kept as the fallback destination if the target dies or is recycled mid-flight.
        nullAttackLgPos = _attackLg.footMan.transform.position;
    }

    /// <summary>
    /// Enters the orbit state. The orbit radius is the current 3D distance to the parent's feet,
    /// and the orbit speed and direction are random. nextWeizhi is set to the current position, so
    /// state 3 starts its small loop at once.
    /// </summary>
    private void defaultWait()
    {
        if (parentLg == null)
        {
            return;
        }
        curState          = 3;
        panxuanZhongxinJuli = (this.transform.position-parentLg.footMan.transform.position).magnitude;
        panxuanSpeedCur   = Random.Range(panxuanSpeedMin, panxuanSpeedMax);
        orgPanxuan        = Random.Range(0, 1.0f)>0.5f?1.0f:-1.0f;

        nextWeizhi        = this.transform.position;
        arravexiaoquan    = false;
    }
	
	void Start () {

	}

    private float orgPanxuan = 1.0f;
	void Update () {
        if (curState == 3)
        {
           // The attack timer only advances in state 3 and is not reset on leaving it, so time
           // already waited carries over into the next orbit.
           gongjiJiangeAge += Time.deltaTime;
           if (gongjiJiangeAge>=gongjiJiangeTime)
           {
               gongjiJiangeAge = 0;
               if (flyReadyAttackEvt != null)
               {
                   flyReadyAttackEvt(this);
               }
           }
        }

        switch (curState)
        {
            case 1://战斗开始攻击、或者之前的攻击结束，之后，游魂飞到各自第二次警戒的位置。
                {
                    // With flyOutJuliTol 8 and flyLineSpeed 10 at dt 0.1, the spirit moves 1 unit
                    // per frame; at 4 units it is scaled 0.5 and raised by half of
                    // youlingGaoduOffset.
                    flyOutJuliCur += Time.deltaTime * flyLineSpeed;
                    if (flyOutJuliCur >= flyOutJuliTol)
                    {
                        flyOutJuliCur = flyOutJuliTol;
                        // Runs before this frame's move, so the orbit radius and waypoint come
                        // from the position reached last frame.
                        defaultWait();
                    }

                    float pScale = Mathf.Lerp(0.4f, 0.6f, flyOutJuliCur / flyOutJuliTol);
                    this.transform.localScale     = new Vector3(pScale,pScale,pScale);
                    Vector3 posOrgReady           = parentLg.footMan.transform.position;
                    posOrgReady.y                 = posOrgReady.y + Mathf.Lerp(0, youlingGaoduOffset, flyOutJuliCur / flyOutJuliTol);
                    this.transform.position       = posOrgReady + xiangduiOrg * flyOutJuliCur;
                    this.transform.forward        = xiangduiOrg;
                    break;
                }
            case 4://打完之后，回到自己的视野范围
                {
                    Vector3 pFly                = parentLg.footMan.transform.position - this.transform.position;
                    float   flyMag              = pFly.magnitude;
                    // Arrival within 0.5 raises the event but does not change the state.
                    if (flyMag<0.5f)
                    {
                        if (flyBackEvt != null)
                        {
                            flyBackEvt(this);
                        }
                    }
                    else
                    {
                        float faxiangMg   = Time.deltaTime * attackFlySpeed;
                        // The step is capped at the remaining distance so the spirit never passes
                        // its destination.
                        if (faxiangMg>flyMag)
                        {
                            faxiangMg=flyMag;
                        }
                        this.transform.position = this.transform.position + pFly.normalized * faxiangMg;

                        
                    }
                    this.transform.forward       = pFly.normalized;
                    break;
                }
            case 2://去攻击对方
                {
                    if (subState == 0)//第一步先飞出去
                    {
                        if (attackLg)
                        {
                            // A dead or recycled target is dropped, and the spirit keeps flying to
                            // the spot where it last stood.
                            if (attackLg.isRoleDead() || attackLg.mRecycleFlag)
                            {
                                nullAttackLgPos = attackLg.footMan.transform.position;
                                attackLg        = null;
                            }
                        }

                        Vector3 pFly   = (attackLg != null ? attackLg.footMan.transform.position : nullAttackLgPos) - this.transform.position;
                        float   flyMag = pFly.magnitude;
                        // Reaching the point raises flyAttackEvt only once, because subState moves
                        // to 1 right away.
                        if (flyMag < 0.5f)//飞到对方头顶，产生伤害
                        {
                            subState = 1;
                            if (flyAttackEvt != null)
                            {
                                flyAttackEvt(this);
                            }
                        }
                        else
                        {
                            float faxiangMg = Time.deltaTime * attackFlySpeed;
                            if (faxiangMg > flyMag)
                            {
                                faxiangMg = flyMag;
                            }
                            this.transform.position = this.transform.position + pFly.normalized * faxiangMg;
                        }
                        this.transform.forward = pFly.normalized;
                    }
                    else if (subState == 1)//飞回自己划圆形守护地带
                    {
                        // The return point lies on the orbit circle at the saved panxuanAngle and
                        // radius panxuanZhongxinJuli, youlingGaoduOffset above the parent's feet.
                        xiangduiOrg           = Quaternion.AngleAxis(panxuanAngle, Vector3.up) * Vector3.forward;
                        Vector3 posOrgReady   = parentLg.footMan.transform.position;
                        posOrgReady.y         = posOrgReady.y + youlingGaoduOffset;
                        Vector3 posNotify     = posOrgReady + xiangduiOrg * panxuanZhongxinJuli;
                        Vector3 pFly          = posNotify - this.transform.position;
                        float   flyMag        = pFly.magnitude;
                        if (flyMag < 0.5f)
                        { 
                            // subState -1 matches neither branch, so it is the switch to state 3
                            // made by defaultWait that moves the spirit on; defaultWait measures
                            // the radius again from here.
                            subState = -1;//等待，
                            defaultWait();
                        }
                        else
                        {
                            float faxiangMg = Time.deltaTime * attackFlySpeed;
                            if (faxiangMg > flyMag)
                            {
                                faxiangMg = flyMag;
                            }
                            this.transform.position = this.transform.position + pFly.normalized * faxiangMg;
                        }
                        this.transform.forward = pFly.normalized;
                    }
                    break;
                }
            case 3://在游魂自己绕这个视野范围飞来飞去
                {
                    Vector3 xiaoquanxianshiV = Vector3.zero;

                    Vector3 pMag    = nextWeizhi - this.transform.position;
                    float   pmagLen = pMag.magnitude;
                    // arravexiaoquan keeps the spirit looping once it has arrived, even after the
                    // loop carries it away from nextWeizhi.
                    if (pmagLen < 0.01f || arravexiaoquan)
                    {
                        if (!arravexiaoquan)
                        {
                            this.transform.position = nextWeizhi;
                            arravexiaoquan          = true;
                            xiaoquanKaishiV         = this.transform.forward;
                            xiaoquanAngle           = 0;
                            xiaoquanxuanzhuanSpeed  = Random.Range(60.5f, 150);
                            xiaoquanzhongxinJuli    = Random.Range(0.5f, 2.0f);
                            // The loop centre lies one radius behind the arrival point along the
                            // current facing, so at angle 0 the loop starts exactly at nextWeizhi;
                            // radius 2 with facing (0,0,1) at (5,0,5) gives centre (5,0,3).
                            xiaoquanzhongxinP       = nextWeizhi - xiaoquanKaishiV * xiaoquanzhongxinJuli;
                        }

                        xiaoquanAngle += Time.deltaTime * xiaoquanxuanzhuanSpeed;
                        if (xiaoquanAngle >= 360.0f)
                        {
                            xiaoquanAngle -= 360.0f;
                        }

                        xiaoquanxianshiV        = Quaternion.AngleAxis(xiaoquanAngle, Vector3.up) * xiaoquanKaishiV;
                        this.transform.position = xiaoquanzhongxinP+xiaoquanxianshiV * xiaoquanzhongxinJuli;


                        // The orbit anchor only moves while the spirit loops; orgPanxuan picks the
                        // turning direction, and the angle is kept within 0 to 360.
                        panxuanAngle           += Time.deltaTime * panxuanSpeedCur * orgPanxuan;
                        if (panxuanAngle >= 360.0f)
                        {
                            panxuanAngle -= 360.0f;
                        }
                        else if (panxuanAngle < 0.0f)
                        {
                            panxuanAngle += 360.0f;
                        }
                        xiangduiOrg             = Quaternion.AngleAxis(panxuanAngle, Vector3.up) * Vector3.forward;
                    }
                    else
                    {
                        // Travel to a new waypoint uses a fixed 5 units per second, not
                        // attackFlySpeed.
                        float faxiangMg = Time.deltaTime * 5.0f;
                        if (faxiangMg > pmagLen)
                        {
                            faxiangMg = pmagLen;
                        }
                        this.transform.position = this.transform.position + pMag.normalized * faxiangMg;
                    }
                    
                    Vector3 posOrg          = parentLg.footMan.transform.position;
                    posOrg.y                = posOrg.y + youlingGaoduOffset;
                    Vector3 posnext         = posOrg + xiangduiOrg * panxuanZhongxinJuli;

                    Vector3 posMag          = posnext - this.transform.position;
                    // Once the spirit lags more than 3.5 units behind the moving anchor, the
                    // anchor becomes the next waypoint and looping stops until the spirit arrives
                    // there.
                    if (posMag.magnitude > 3.5f)
                    {
                        nextWeizhi         = posnext;
                        arravexiaoquan     = false;
                    }

                    if (pmagLen < 0.01f || arravexiaoquan)
                    {
                        // While looping, the spirit faces along the tangent of its small circle;
                        // while travelling, it faces its direction of travel.
                        Vector3 vCross       = Vector3.Cross(xiaoquanxianshiV, Vector3.up);
                        this.transform.forward     = -vCross;
                    }
                    else
                    {
                        this.transform.forward     = pMag.normalized;
                    }

                    break;
                }
            default:
                {
         
                    break;
                }
        }
	}
}
