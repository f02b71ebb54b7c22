/*
 * Gives a role a passive reaction to being hurt: once the cooldown has run out, a percentage roll
 * may spray a fan of projectiles from its shoot point. Separately, every interval it applies
 * goSkillEff2 to itself or to its current target. startSkill must run first: it reads the tuning
 * values from skillEffectRange and registers myRoleByHurt on the role, and cancelSkill removes
 * that handler. skillShootUpdate ticks both timers. Each fan gets a slot in two parallel lists,
 * onAmmoHit counts hits per slot through the projectile's userData, and the lists are emptied once
 * every fan is done.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// npc技能：受击时按几率扇形喷吐弹药，并按间隔对自身或目标施加效果
/// </summary>
public class xdSkillDaidian : xdSkillBase {

    public GameObject shootAmmo;
    public GameObject qishouFx;
    public GameObject baofaFx;
    public GameObject beiJiZhongFx;
    public float jianFeiSuDu = 35;
    public float jianColliderSize = 1;

    /// <summary>
    /// Distance from the footMan position to each projectile's end point, from skillEffectRange[5]
    /// and at least 1.
    /// </summary>
    float faSheBanJin;
    /// <summary>
    /// Full width of the fan in degrees, from skillEffectRange[4] and at least 1.
    /// </summary>
    float shanAngle;
    int faSheJianCount = 3;
    xdAmmo.notifyAmmoHitMeHandle2 funcNAHitMe;
    bool b_HasOpen;
    /// <summary>
    /// Seconds between fans, from skillEffectRange[0]; use_TriggerCD counts it down.
    /// </summary>
    float TriggerCD;
    float use_TriggerCD;

    public bool UseToTarget;    // 默认是自己
    /// <summary>
    /// Parallel to hitedCountList: index i in both lists belongs to the same fan, and that index is
    /// stored in the userData of each of the fan's projectiles.
    /// </summary>
    List<xdBaseRoleLogic[]> hitedList = new List<xdBaseRoleLogic[]>(0);
    /// <summary>
    /// Hit count per fan; -1 marks a finished fan that no longer counts.
    /// </summary>
    List<int> hitedCountList = new List<int>(0);

    // 默认间隔时间
    public float jiangeTime = 1;
    // 自己作为释放者使用的间隔时间
    public bool b_IniOpen = true;   //使用自己作为间隔时释放者的时候，也默认马上进行 第一次时间间隔为0的逻辑
    /// <summary>
    /// Time gathered toward jiangeTime; the periodic effect fires on the first update after it
    /// reaches jiangeTime.
    /// </summary>
    float usejiangeTime;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        // Copies only the effect objects and the speed. Clearing b_HasOpen makes the next
        // startSkill read the settings and register the hurt handler again.
        xdSkillDaidian ld = (xdSkillDaidian)cpSkb;
        this.shootAmmo = ld.shootAmmo;
        this.qishouFx = ld.qishouFx;
        this.baofaFx = ld.baofaFx;
        this.beiJiZhongFx = ld.beiJiZhongFx;
        this.jianFeiSuDu = ld.jianFeiSuDu;

        this.b_HasOpen = false;
    }
    public override void startSkill()
    {
        if (this.qishouFx)
        {
            mRole.setHitFx(mRole, this.qishouFx.name);
        }
        // The b_HasOpen guard keeps repeated startSkill calls from adding myRoleByHurt to the
        // role's list more than once.
        if (!b_HasOpen)
        {
            b_HasOpen = true;
            // Example: [2]=2, [3]=1 and quality 3 give 2 + 3 = 5 projectiles per fan.
            faSheJianCount = (int)this.skillEffectRange[2] + (int)this.skillEffectRange[3] * this.skTpl.quality;
            this.TriggerCD = this.skillEffectRange[0];
            this.shanAngle = this.skillEffectRange[4];
            this.faSheBanJin = this.skillEffectRange[5];
            // A minimum of 3 keeps the divisor faSheJianCount - 1 in the fan spacing above zero.
            if (faSheJianCount < 3)
            {
                faSheJianCount = 3;
            }
            if (shanAngle < 1)
            {
                shanAngle = 1;
            }
            if (faSheBanJin < 1)
            {
                faSheBanJin = 1;
            }
            mRole.nXzFuncByHurtList.Add(new xdBaseRoleLogic.funcByHurt(myRoleByHurt));
            use_TriggerCD = 0;

            this.jiangeTime = this.skillEffectRange[6];
            usejiangeTime = 0;
            // Starting the timer full makes the first skillShootUpdate fire the periodic effect at
            // once instead of after one interval.
            if (b_IniOpen)
            {
                this.usejiangeTime = this.jiangeTime;
            }
            // Only an exact 1 in [7] aims the periodic effect at the skill target; any other value
            // keeps it on the role itself.
            this.UseToTarget = (this.skillEffectRange[7] == 1);
        }
    }
    public override void cancelSkill()
    {
        if (b_HasOpen)
        {
            b_HasOpen = false;
            // A new delegate for the same method on this instance compares equal, so Remove finds
            // the one added in startSkill.
            mRole.nXzFuncByHurtList.Remove(new xdBaseRoleLogic.funcByHurt(myRoleByHurt));
        }
    }

    private void myRoleByHurt(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit)
    {//被攻击时触发(默认)
        //检测被打
        if (hitWho && hitWho.isRealBuild())
        {
            return;
        }
        if (use_TriggerCD > 0)
        {
            return;
        }
        // Random.Range(0,100) with integers yields 0 to 99, and the fan fires when the roll is not
        // above [1]. So a value of 0 or less never fires, and 99 or more always does.
        if(this.skillEffectRange[1]<=0||
            UnityEngine.Random.Range(0,100)>this.skillEffectRange[1]){
            return;
        }
        if (this.baofaFx)
        {
            mRole.setHitFx(mRole, this.baofaFx.name, 0);
        }
        if (this.shootAmmo)
        {//喷吐
            int i;
            xdBaseRoleLogic[] ren = new xdBaseRoleLogic[faSheJianCount];
            this.hitedList.Add(ren);
            this.hitedCountList.Add(0);
            int curCounter = this.hitedList.Count - 1;
            // The facing is flattened to the horizontal plane and turned by plus and minus half
            // the fan angle around the up axis to get the two edge directions.
            Vector3 vSelfDir = this.mRole.transform.forward;
            vSelfDir.y = 0;

            float haftAngle = this.shanAngle * 0.5f;
            Vector3 v1 = Quaternion.AngleAxis(haftAngle, Vector3.up) * vSelfDir;
            Vector3 v2 = Quaternion.AngleAxis(-haftAngle, Vector3.up) * vSelfDir;
            v1.Normalize();
            v2.Normalize();
            // Example: a 60-degree fan with 3 projectiles steps 30 degrees, so the lerp factor
            // runs 0, 0.5, 1, giving one edge, straight ahead and the other edge.
            float stepAngle = this.shanAngle / (faSheJianCount - 1);
            float nowAngle = 0;

            GameObject shootPointGoj = mRole.getFootManShootPoint(0);
            if (!shootPointGoj)
            {
                shootPointGoj = this.mRole.footMan;
            }
            Vector3 point1 = shootPointGoj.transform.position;
            Vector3 endPos;

            for (i = 0; i < faSheJianCount; i++)
            {
                endPos = Vector3.Lerp(v1, v2, nowAngle/this.shanAngle);
                // The end point is raised to the shoot point's height, so the start and end of
                // each flight are at the same height.
                endPos = endPos.normalized * faSheBanJin + this.mRole.footMan.transform.position;
                endPos.y = point1.y;

                xdRolePropSpc.xdDamageInfo damageData = new xdRolePropSpc.xdDamageInfo();
                // The projectile carries zero damage; a hit's effect comes from onAmmoHit calling
                // goSkillEff.
                damageData.damage = 0;
                damageData.type2 = damageData.type = xdRolePropSpc.xdDamageTyp.normal;
                damageData.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;

                xdAmmo ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(
                    mRole, point1,
                    endPos,
                    this.shootAmmo.name, null, this.jianFeiSuDu,
                    damageData,
                    null
                    );
                ammo.funcHandleCheckHit = this.onAmmoHit;
                ammo.checkHitRange = this.jianColliderSize;
                ammo.userData = curCounter;

                nowAngle += stepAngle;
            }
        }
        // The cooldown starts only after the roll succeeds, whether or not shootAmmo is set.
        use_TriggerCD = TriggerCD;
    }
    
    public override void skillShoot()
    {
    }

    private bool onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHitMe)
    {
        // counting is false when the index is out of range, as after the lists are cleared, or
        // when the slot is already -1.
        bool counting = hitAmmo.userData >= 0 && hitAmmo.userData < this.hitedCountList.Count
            && this.hitedCountList[hitAmmo.userData] >= 0;
        // Real builds return true and are neither affected nor counted. Other roles count only
        // when goSkillEff reports true, and a call with no role counts as well.
        if (hitWho != null)
        {
            if (hitWho.isRealBuild())
            {
                return true;
            }
            bool flg = this.goSkillEff(hitWho, null, null);
            if (flg)
            {
                if (counting)
                {
                    this.hitedCountList[hitAmmo.userData]++;
                }
                if (this.beiJiZhongFx)
                {
                    hitWho.setHitFx(hitWho, this.beiJiZhongFx.name);
                }
            }
        }
        else if (counting)
        {
            this.hitedCountList[hitAmmo.userData]++;
        }
        if (!counting)
        {
            return false;
        }
        int curCount = this.hitedCountList[hitAmmo.userData];
        // Once the fan has counted as many hits as it fired projectiles, its slot is marked -1.
        if (curCount >= this.faSheJianCount)
        {//取走
            this.hitedCountList[hitAmmo.userData] = -1;
            //计算是否可以移除
            int totalCount = 0;
            // Each slot is at least -1, so the sum reaches -Count only when every slot is -1. For
            // example, slots [-1, 2] sum to 1 and are kept, while [-1, -1] sum to -2 and both
            // lists are cleared.
            for (int i = 0; i < this.hitedList.Count; i++){
                totalCount += this.hitedCountList[i];
            }
            if (totalCount <= -this.hitedList.Count)
            {
                this.hitedList.Clear();
                this.hitedCountList.Clear();
            }
        }
        return false;
    }

    public override bool skillShootUpdate()
    {
        // The trigger cooldown only runs down while the skill is open; the periodic timer below
        // runs regardless.
        if (this.b_HasOpen)
        {
            if (this.use_TriggerCD > 0)
            {
                this.use_TriggerCD -= Time.deltaTime;
            }
        }
        if (usejiangeTime < this.jiangeTime)
        {
            usejiangeTime += Time.deltaTime;
        }
        else
        {
            // The timer resets before the target check, so a missing target skips a whole
            // interval.
            usejiangeTime = 0;
            xdBaseRoleLogic curRo = this.mSkillTargetLg;
            if (!this.UseToTarget)
            {
                curRo = this.mRole;
            }
            if (curRo == null)
            {
                return false;
            }
            this.goSkillEff2(curRo, null, null);
        }
        return false;
    }
}
