/*
 * Runs a timed zone skill centred on its caster. skillShoot plays the caster effects and reads
 * radius, duration, cone angle and a per-target timer from skillEffectRange, with duration and
 * timer scaled by skTpl.quality. It then starts a looping effect and sets the extra-update flag.
 * Each frame skillShootExUpdate scans the scene's zone objects, adds hostile targets that pass
 * goSkillEffFan0 to ningShiTargetList and drops those that leave or die. It then counts each entry
 * down, applying goSkillEff every 0.4 s and goSkillEff2 once the entry's timer runs out.
 * overNingshi ends all of this when the caster dies or is recycled, or when the duration is used
 * up.
 */
using UnityEngine;
using System.Collections.Generic;
using SCG = System.Collections.Generic;

public class xdSkillShihuaningshi : xdSkillBase
{
	//--------------------------------------------------------------------------
	// 对象占用资源定义
	//--------------------------------------------------------------------------
	// 释放技能须要用到的特效定义
	public GameObject baofadian0Fx = null;
	public GameObject baofadian1Fx = null;
	public GameObject baofadian2Fx = null;
	public GameObject openFx = null;

	//--------------------------------------------------------------------------
	// 技能处理过程中用到的变量
	//--------------------------------------------------------------------------
	private SCG.List<ningShiCls> ningShiTargetList = new SCG.List<ningShiCls>(0);
	/// <summary>
	/// Looping effect started by skillShoot. overNingshi or onDestorySelf closes it, and skillShoot
	/// closes and replaces it if it is still set.
	/// </summary>
	private xdMapZoneSpc.xdFx openInstFx = null;
	/// <summary>
	/// Radius handed to goSkillEffFan0, taken from skillEffectRange[0].
	/// </summary>
	private float chixuR;
	/// <summary>
	/// Total lifetime of the zone in seconds. skillShootExUpdate ends the zone once dangqianTime
	/// reaches it.
	/// </summary>
	private float chixuTime;
	private float dangqianTime;
	/// <summary>
	/// Full cone angle. skillShootExUpdate halves it before passing it to goSkillEffFan0.
	/// </summary>
	private float shihuajiaodu;
	/// <summary>
	/// Starting countdown given to each newly added target's shihuaAge.
	/// </summary>
	private float shihuaTime;

	//--------------------------------------------------------------------------
	// 接口函数区
	//--------------------------------------------------------------------------
	/// <summary>
	/// 接口函数：进行数据拷贝
	/// </summary>
	/// <param name="cpSkb">拷贝对象句柄</param>
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillShihuaningshi o = (xdSkillShihuaningshi)cpSkb;
		this.baofadian0Fx = o.baofadian0Fx;
		this.baofadian1Fx = o.baofadian1Fx;
		this.baofadian2Fx = o.baofadian2Fx;
		this.openFx = o.openFx;
		// Only the effect prefabs are copied, because skillShoot recomputes the timing fields on
		// every cast; the copy is also marked not to shoot facing its target.
		this.setIsShootFaceTarget(false);
	}

	/// <summary>
	/// 接口函数：技能初始化接口
	/// </summary>
	public override void initSkill()
	{
	}

	/// <summary>
	/// 接口函数：技能销毁接口
	/// </summary>
	public override void onDestorySelf()
	{
		if (null != this.openInstFx) {
			this.openInstFx.closeFx();
			this.openInstFx = null;
		}
	}

	/// <summary>
	/// 接口函数：技能释放接口
	/// </summary>
	public override void skillShoot()
	{
		//---------------------------------------------------
		// 播放魔能柱爆发特效
		//---------------------------------------------------
		if (null != this.baofadian0Fx) {
			this.mRole.setHitFxNoBind(this.mRole, this.baofadian0Fx.name, 0);
		}

		//---------------------------------------------------
		// 播放魔能柱开启特效
		//---------------------------------------------------
		if (null != this.baofadian2Fx) {
			this.mRole.setHitFx(this.mRole, this.baofadian2Fx.name, 0);
		}

		//---------------------------------------------------
		// 播放魔能柱爆发特效
		//---------------------------------------------------
		if (null != this.baofadian1Fx) {
			this.mRole.setShootFx(this.mRole, this.baofadian1Fx.name, 0);
		}

		//---------------------------------------------------
		// 计算技能参数
		//---------------------------------------------------
		this.chixuR = this.skillEffectRange[0];
		// Duration grows with quality and the per-target timer shrinks. With ranges [1]=5, [2]=1,
		// [3]=3, [4]=0.5 and quality 2, chixuTime is 7 and shihuaTime is 2. If shihuaTime falls to
		// zero or below, a new entry is settled by goSkillEff2 in the same frame it is added, with
		// no 0.4 s ticks.
		this.chixuTime = this.skillEffectRange[1] + this.skillEffectRange[2] * this.skTpl.quality;
		this.dangqianTime = 0;
		this.shihuajiaodu = this.skillEffectRange[5];
		this.shihuaTime = this.skillEffectRange[3] - this.skillEffectRange[4] * this.skTpl.quality;

		//---------------------------------------------------
		// 开始进程标识
		//---------------------------------------------------
		this.setIsSkillShootExUpdate(true);

		//---------------------------------------------------
		// 播放释放技能特效
		//---------------------------------------------------
		if (null != this.openInstFx) {
			this.openInstFx.closeFx();
			this.openInstFx = null;
		}
		// Unlike the other prefabs, openFx is used without a check, so it must be assigned. The
		// looping instance stays until overNingshi or onDestorySelf closes it.
		this.openInstFx = this.mRole.setHitFx(this.mRole, this.openFx.name, 0);
		this.openInstFx.setLoopPlay(-1);
	}

	/// <summary>
	/// 结束定身
	/// </summary>
	void overNingshi()
	{
		// Clears the flag set in skillShoot. Clearing the list drops all pending entries, and
		// those entries never reach their final goSkillEff2 settlement.
		this.setIsSkillShootExUpdate(false);
		this.ningShiTargetList.Clear();
		if (null != this.openInstFx) {
			this.openInstFx.closeFx();
			this.openInstFx = null;
		}
	}

	/// <summary>
	/// 接口函数：技能释放延时结算接口
	/// </summary>
	public override void skillShootExUpdate()
	{
		//---------------------------------------------------
		// 到达计算累积的时间，则清理数组，返回句柄为假标识继续
		//---------------------------------------------------
		this.dangqianTime += Time.deltaTime;

		// The sweep below does not run on the frame the zone ends, once overNingshi has cleared the
		// list.
		if (this.mRole.isRoleDead() || this.mRole.mRecycleFlag || this.dangqianTime >= this.chixuTime) {
			this.overNingshi();
			return;
		}

		//-----------------------------------------------------
		// 筛选有效攻击对象
		//-----------------------------------------------------
		SCG.List<xdMapZoneSpc.zoneObjectTyp> zol = sceneZoneManager.inst.zoneRBObjList;
		xdMapZoneSpc.zoneObjectTyp zot;
		float durRadian = this.shihuajiaodu * 0.5f;
		for (int i = 0; i < zol.Count; i++) {
			zot = zol[i];
			xdBaseRoleLogic faTarget = (xdBaseRoleLogic)zot.ftLg;
			xdRolePropSpc.enuXdCampState campState = this.mRole.checkTargetRelative(faTarget);
			// Skips null, dead, recycled and real-building objects, allies and the caster itself.
			// Only dead or recycled targets are purged from the list here, so an entry for a
			// target that is now skipped for another reason keeps ticking.
			if (null == faTarget || faTarget.isRoleDead() || faTarget.isRealBuild() || faTarget.mRecycleFlag
				|| campState == xdRolePropSpc.enuXdCampState.alliance || zot == this.mRole.selfInZone) {
				// ------- 此处实现退出定身 -------
				if (null != faTarget) {
					if (faTarget.isRoleDead() || faTarget.mRecycleFlag) {
						ningShiCls ningShield;
						// The index advances only when nothing is removed, so back-to-back matches
						// are all removed. Entries whose lg is null are dropped as well.
						for (int j = 0; j < this.ningShiTargetList.Count; ) {
							ningShield = this.ningShiTargetList[j];
							if (ningShield.lg == faTarget || ningShield.lg == null) {
								this.ningShiTargetList.RemoveAt(j);
							} else {
								j++;
							}
						}
					}
				}
				continue;
			}
			// ------- 此处实现施放定身 -------
			Vector3 faceDir = faTarget.footMan.transform.forward;
			faceDir.y = 0;
			faceDir.Normalize();
			if (goSkillEffFan0(this.mRole, faTarget, faTarget.footMan.transform.position, faceDir, this.chixuR, durRadian)) {
				bool insertSk = true;
				ningShiCls ningShield;
				// A target that is already listed keeps its running timers, so passing the test
				// again each frame does not reset shihuaAge.
				for (int j = 0; j < this.ningShiTargetList.Count; j++) {
					ningShield = this.ningShiTargetList[j];
					if (this.ningShiTargetList[j].lg == faTarget) {
						insertSk = false;
						break;
					}
				}
				if (insertSk) {
					// 眩晕免疫表现
					List<xdBaseRoleBuffer> mBufferList = faTarget.mBufferList;
					int c = mBufferList.Count;
					for (int j = 0; j < c; j++) {
						xdBaseRoleBuffer buffer = mBufferList[j];
						if (buffer.buffTplBd.ID == 73) {
							insertSk = false;
							break;
						}
					}
				}
				if (insertSk) {
					ningShield = new ningShiCls();
					ningShield.lg = faTarget;
					ningShield.shihuaAge = this.shihuaTime;
					// The first goSkillEff tick comes 0.4 s after insertion, then one every 0.4 s
					// while shihuaAge stays positive.
					ningShield.chihuanAge = 0.4f;
					this.ningShiTargetList.Add(ningShield);
				}
			} else {
				// ------- 此处实现退出定身 -------
				ningShiCls ningShield;
				// A target that fails the cone test loses its entry before its timer ends, so it
				// never receives the final goSkillEff2.
				for (int j = 0; j < this.ningShiTargetList.Count; ) {
					ningShield = this.ningShiTargetList[j];
					if (ningShield.lg == faTarget || ningShield.lg == null) {
						this.ningShiTargetList.RemoveAt(j);
					} else {
						j++;
					}
				}
			}
		}

		//-----------------------------------------------------
		// 筛选到期目标
		//-----------------------------------------------------
		ningShiCls nsc;
		xdSkillBase moudleSk;
		// Both timers of each entry lose deltaTime. With shihuaTime 2, an entry ticks at about
		// 0.4, 0.8, 1.2 and 1.6 s and is settled at 2 s, because the expiry check comes before the
		// tick check.
		for (int i = 0; i < this.ningShiTargetList.Count; ) {
			nsc = this.ningShiTargetList[i];
			nsc.shihuaAge -= Time.deltaTime;
			nsc.chihuanAge -= Time.deltaTime;
			if (nsc.shihuaAge > 0) {
				if (nsc.chihuanAge <= 0) {
					nsc.chihuanAge = 0.4f;
					this.goSkillEff(nsc.lg, null, null);
				}
				i++;
			} else {
				//---------------------------------------------------
				// 检测模块影响属性
				//---------------------------------------------------
				moudleSk = this.mRole.getModuleNameInAllSkill("xdSkillbdShefameiying");
				if (null != moudleSk) {
					if (moudleSk.skTpl.quality > 3) {
						xdSkillEffect sek = this.spell2EffList[1];
						sek.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDamage;
						sek.addSubOpParam1 = (sek.effTplIf.lvlEffectValue + this.mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack)) * 0.05f;
					}
					if (moudleSk.skTpl.quality > 4) {
						xdSkillEffect sek = this.spell2EffList[0];
						sek.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
						sek.addSubOpParam1 = 0.4f;
					}
				}
				//---------------------------------------------------
				// 执行最后结算
				//---------------------------------------------------
				this.goSkillEff2(nsc.lg, null, null);
				// i is not advanced after RemoveAt, because the next entry moves into slot i.
				this.ningShiTargetList.RemoveAt(i);
			}
		}
	}
	/// <summary>
	/// 定身管理
	/// </summary>
	private class ningShiCls
	{
		/// <summary>
		/// The held target. shihuaAge counts down to the final goSkillEff2, and chihuanAge counts
		/// down to the next 0.4 s goSkillEff tick.
		/// </summary>
		public xdBaseRoleLogic lg;
		public float shihuaAge;
		public float chihuanAge;
	}

}
