/*
 * Fires a timed series of shots at the current target, driven frame by frame through
 * skillShootUpdate. startSkill works out the number of shots from skillEffectRange and template
 * quality. Every fashejiangeTime, the skill plays a shooting action, faces the target and arms a
 * pending shot, which is released once the action passes the fashePot fraction of its length. A
 * released shot either launches a tracking projectile whose arrival calls onAmmoHit or, without
 * shootAmmo, applies effects at once and handles certain target buffers. If the target becomes
 * invalid, a new one is picked automatically; the series ends when none is found or the shot count
 * is reached.
 */
using System;
using UnityEngine;

public class xdSkillSeriesShoot : xdSkillBase
{
    /// <summary>
    /// Indexed by skTpl.quality when shootAnimCyc is set; a null slot falls back to shootAmmo.
    /// </summary>
    public GameObject[] shootAmmo1 = new GameObject[6]; // 青竹
    public GameObject shootAmmo = null;
	public GameObject xuliFx0 = null;
	public GameObject commonFx1 = null;
	public GameObject jianFx2 = null;
	public GameObject beiJiZhongFx3 = null;
    public GameObject baofaFx = null;
    public int xuliMountPos = 1; // 循力特效挂节
	public int commonMountPos = 1; // 普通射中目标挂节
    public int jianMountPos = 1; // 箭挂节
    public float jianFeiSuDu = 35.0f; // 箭的飞行速度
    public float fashejiangeTime = 0.1f; // 发射间隔
	
	public float fashePot = 0.5f; // 发射节点
	public float animPlaySpeed = 1.0f; // 动画播放速度
	public string skillp2 = string.Empty; // 发射你动作名
	public string skillp3 = string.Empty; // 结束动作名
    public bool shootAnimCyc = false; // 循环使用动作？

    private xdAmmo.notifyAmmoHitMeHandle funcNAHitMe = null;
    private int shootCount = 0; // 已经射出箭的数量
    private int maxShootCount = 0; // 射出箭的总数量
    /// <summary>
    /// Countdown to the next shot; it starts at 0, so the first update after startSkill shoots at
    /// once.
    /// </summary>
    private float age = 0.0f;
    /// <summary>
    /// Set when a shooting action starts; readyShootAge and readyShootTime then track how far
    /// through that action the pending shot is.
    /// </summary>
    private bool readyShoot = false; // 准备开始射击?
    private float readyShootAge = 0.0f;
    private float readyShootTime = 0.0f;

    override public void onCopyData(xdSkillBase cpSkb)
    {
        var skill = (xdSkillSeriesShoot)cpSkb;

        shootAmmo = skill.shootAmmo;
        xuliFx0 = skill.xuliFx0;
        commonFx1 = skill.commonFx1;
        jianFx2 = skill.jianFx2;
        beiJiZhongFx3 = skill.beiJiZhongFx3;
        baofaFx = skill.baofaFx;
        xuliMountPos = skill.xuliMountPos;
        commonMountPos = skill.commonMountPos;
        jianMountPos = skill.jianMountPos;
        jianFeiSuDu = skill.jianFeiSuDu;
        fashejiangeTime = skill.fashejiangeTime;
        skillp2 = skill.skillp2;
        skillp3 = skill.skillp3;
        shootAnimCyc = skill.shootAnimCyc;
        fashePot = skill.fashePot;
        animPlaySpeed = skill.animPlaySpeed;

        // Copies by index into this instance's own six-slot array, so the template's array must be
        // no longer than six.
        for (int i = 0; i < skill.shootAmmo1.Length; i++) {
            shootAmmo1[i] = skill.shootAmmo1[i];
        }

        setIsDeathTargetContinue(true);
    }

    override public void startSkill()
    {
        shootCount = 0;
        // The casts truncate each value before use: base 3, per-quality 1 and quality 2 give 3 + 2
        // * 1 = 5 shots.
        maxShootCount = (int)skillEffectRange[0] + skTpl.quality * (int)skillEffectRange[1];
        age = 0.0f;

        // 检查是否装上指环
        xdSkillBase skill = mRole.getModuleNameInAllSkill("xdSkillbdShangjiesheshou");
        // The extra shot is given only when the named skill's quality is above 2 and this
        // template's className is xdSkillSeriesShoot, so other skills built on this class do not
        // get it.
        if (null != skill && "xdSkillSeriesShoot" == skTpl.className && 2 < skill.skTpl.quality) {
            maxShootCount += 1;
        }

        if (xuliFx0) {
		    // 循力特效
            mRole.setHitFxNoBind(mRole, xuliFx0.name, xuliMountPos);
        }

        if (commonFx1) {
		    // 射击特效
            mRole.setHitFxNoBind(mRole, commonFx1.name, commonMountPos);
        }

        if (jianFx2) {
		    // 箭特效
            mRole.setShootFxNoBind(mRole, jianFx2.name, jianMountPos);
        }
    }

    override public void skillShoot()
    {
        // Only clears a pending shot; the firing is done in skillShootUpdate.
        readyShoot = false;
    }

    /// <summary>
    /// Applies effects to mSkillTargetLg, the current target, not to whoHitMe. If that target has
    /// died, been recycled or is a real building by the time the projectile lands, nothing happens.
    /// </summary>
    private void onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
    {
        if (!mSkillTargetLg || mSkillTargetLg.isRoleDead() || mSkillTargetLg.isRealBuild() || mSkillTargetLg.mRecycleFlag) {
            return;
        }
        // 检查是否装上指环
        xdSkillBase skill = mRole.getModuleNameInAllSkill("xdSkillbdJinzhanzhifu");
        // For xdSkillTouzhifeifu with the named skill present, the first spell1 effect is switched
        // to seasDamage with a parameter built from that skill's values. Ranges 5, 2, 1 at level 3
        // and quality 2 give 5 + 1 * 2 + 2 * 1 = 9.
        if (null != skill && "xdSkillTouzhifeifu" == skTpl.className) {
            xdSkillEffect skef = spell1EffList[0];
            skef.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDamage;
            skef.addSubOpParam1 = skill.skillEffectRange[0] + skill.skillEffectRange[2] * (skill.skTpl.lvl-1) + skill.skillEffectRange[1] * (skill.skTpl.quality-1); // 1409高5%+0%
        }
        goSkillEff(mSkillTargetLg, beiJiZhongFx3);
    }

    /// <summary>
    /// Returns true while the series continues and false once it ends. While a shot is pending,
    /// each frame only advances it and returns early; after that, the count is checked and the
    /// interval counted down.
    /// </summary>
    override public bool skillShootUpdate()
    {
        if (readyShoot) {
            readyShootAge += Time.deltaTime;
            // per is the fraction of the current action played: with an action of 0.8s and
            // fashePot 0.5, the shot is released once readyShootAge passes 0.4s.
            float per = readyShootAge / readyShootTime;
            if (fashePot < per) {
                // 发射
                if (mSkillTargetLg && !mSkillTargetLg.isRoleDead() && !mSkillTargetLg.mRecycleFlag && !mSkillTargetLg.isRealBuild()) {

                    if (shootAmmo != null) {
                        xdRolePropSpc.xdDamageInfo firstDmgInfo;
                        firstDmgInfo.damage = 0.0f;
                        firstDmgInfo.type2 = firstDmgInfo.type = xdRolePropSpc.xdDamageTyp.normal; // 普通伤血
                        firstDmgInfo.attackType = xdRolePropSpc.xdDamageAttackTyp.physical; // 物理攻击

                        funcNAHitMe = onAmmoHit;
                        GameObject shootAmm = shootAmmo;
                        // The quality-indexed ammo is used only in cycling mode, and only when
                        // that slot is set.
                        if (shootAnimCyc && shootAmmo1[skTpl.quality]) {
                            shootAmm = shootAmmo1[skTpl.quality];
                        }

                        xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, mSkillTargetLg, shootAmm.name,
                            null, jianFeiSuDu, firstDmgInfo, funcNAHitMe);
                    }
                    else {
                        // Without a projectile, the hit lands at once.
                        goSkillEff(mSkillTargetLg, beiJiZhongFx3);

                        // 生象炼狱
                        if (!mSkillTargetLg.isRoleDead() && !mSkillTargetLg.mRecycleFlag) {
                            xdBaseRoleBuffer srdBuf = null;
                            // i is not advanced after onDestroy, so the loop moves on only when
                            // the buffer at slot i changes.
                            for (int i = 0; i < mSkillTargetLg.mBufferList.Count; ) {
                                srdBuf = mSkillTargetLg.mBufferList[i];
                                if (214 == srdBuf.buffTplBd.ID
                                 || 215 == srdBuf.buffTplBd.ID
                                 || 216 == srdBuf.buffTplBd.ID
                                 || 217 == srdBuf.buffTplBd.ID
                                 || 218 == srdBuf.buffTplBd.ID) {
                                    srdBuf.onDestroy();
                                }
                                else {
                                    ++i;
                                }
                            }
                            srdBuf = null;
                            // Only the first buffer with ID 211 and a positive stack count is
                            // used; its count is passed to goSkillEff2.
                            for (int i = 0; i < mSkillTargetLg.mBufferList.Count; i++) {
                                srdBuf = mSkillTargetLg.mBufferList[i];
                                if (211 == srdBuf.buffTplBd.ID && 0 < srdBuf.buffStackCount) {
                                    goSkillEff2(mSkillTargetLg, srdBuf.buffStackCount, null, null);
                                    break;
                                }
                            }

                            // 检查是否装上指环
                            xdSkillBase skill = mRole.getModuleNameInAllSkill("xdSkillbdZhimingduyao");
                            if (null != skill && "xdSkillJianrenluanwu" == skTpl.className) {
                                // 1504
                                float zjGL = 20.0f + 5.0f * (skill.skTpl.quality - 1.0f);
                                if (zjGL >= UnityEngine.Random.Range(0.0f, 100.0f)) {
                                    // 1511
                                    float jzglnum = 25.0f + 6.0f * (skill.skTpl.lvl - 1.0f) + 120.0f * (skill.skTpl.quality - 1.0f);
                                    xdSkillEffect skef = spell2EffList[0];
                                    skef.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDotDamage;
                                    skef.addSubOpParam1 = jzglnum; // 1409高5%+0%
                                    goSkillEff2(mSkillTargetLg, 0, null, null); // 高潮
                                }
                            }
                        }
                    }
                }

                // 这种追踪类伤害在最后才进行发射判定
                readyShoot = false;
            }
            else {
                return true;
            }
        }
        // When all shots are counted, skillp3 plays as the closing action, except in cycling mode,
        // where skillp3 serves as an alternate shooting action instead.
        if (shootCount >= maxShootCount) {
            if (!shootAnimCyc && mRole.isFootManActExist(skillp3)) {
                mRole.setFootManAct(skillp3, true); // 挽弓
            }
            return false;
        }

        age -= Time.deltaTime;
        if (age <= 0.0f) {
            age = fashejiangeTime;
            // Loops until a valid target is shot at or no replacement is found.
            while (true) {
                if (mSkillTargetLg && !mSkillTargetLg.isRoleDead() && !mSkillTargetLg.mRecycleFlag && !mSkillTargetLg.isRealBuild()) {
                    shootCount++;
                    mRole.setFootManActStop();
                    // 保留动画事件：给射击特效消息 动作切换到恰当时刻时被清除了，无法在该时间点产生射击特效
                    if (!shootAnimCyc) {
                        // Non-cycling mode uses skillp2 when the role has that action, and attack
                        // otherwise.
                        mRole.setFootManAct(mRole.isFootManActExist(skillp2) ? skillp2 : "attack", true, false, animPlaySpeed);
                    }
                    else {
                        // Cycling mode alternates: odd counts use skillp2 and even counts skillp3,
                        // so shots 1, 2 and 3 play skillp2, skillp3 and skillp2.
                        string actName = shootCount % 2 > 0 ? skillp2 : skillp3;
                        mRole.setFootManAct(mRole.isFootManActExist(actName) ? actName : "attack", true, false, animPlaySpeed);
                    }
                    readyShootAge = 0.0f;
                    // The length of the action just started is the denominator for the release
                    // fraction in the pending-shot branch.
                    readyShootTime = mRole.getCurSpcActStateTime();
                    readyShoot = true;

                    if (shootCount >= maxShootCount) {
                        age = mRole.getCurSpcActStateTime();
                    }

                    Vector3 fc = mSkillTargetLg.footMan.transform.position - mRole.footMan.transform.position;
                    // Facing is kept level, toward the target's feet.
                    fc.y = 0.0f;
                    mRole.setRoleFace(fc);

                    if (baofaFx) {
                        // 爆发箭特效
                        mRole.setShootFxNoBind(mRole, baofaFx.name, 0);
                    }
                    break;
                }
                else {
                    GameObject obj = mRole.autoChooseTarget(mTargetAlliance, skillClickRange, true);
                    // The replacement is searched within skillClickRange for mTargetAlliance; its
                    // logic component is read from a child named lbi.
                    xdBaseRoleLogic rolelg = obj ? obj.transform.FindChild("lbi").GetComponent<xdBaseRoleLogic>() : null;
                    if (rolelg) {
                        mSkillTargetLg = rolelg;
                    }
                    else {
                        // 达到可射箭的总数
                        shootCount = maxShootCount;
                        if (!shootAnimCyc && mRole.isFootManActExist(skillp3)) {
                            mRole.setFootManAct(skillp3, true); // 挽弓
                        }
                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Empty; shootCount is reset by startSkill, and readyShoot by skillShoot or skillShootUpdate.
    /// </summary>
    override public void cancelSkill()
    {

    }
}
