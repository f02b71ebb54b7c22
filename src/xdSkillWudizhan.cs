/*
 * Drives a multi-hop skill in which the caster blinks next to a hostile target, strikes it and
 * repeats at fixed intervals. startSkill creates a WeaponTrail under the caster once. skillShoot
 * works out the hop count, destroys the caster's debuff buffers, changes its grid blocking and
 * control flag, and starts the trail. Every tiaoyuejiangeTime seconds, skillShootUpdate keeps or
 * picks a target, teleports the caster beside it, applies goSkillEff and counts down, returning
 * false once hops run out or no target is found. endskill undoes the grid, control and zone
 * changes; tiaoyueEnd makes it run once per cast, whether reached from the update or from
 * cancelSkill during the shoot state.
 */
using UnityEngine;
using System.Collections.Generic;
using SCG = System.Collections.Generic;

public class xdSkillWudizhan : xdSkillBase
{
	//--------------------------------------------------------------------------
	// 对象占用资源定义
	//--------------------------------------------------------------------------
	// 释放技能须要用到的特效定义
	public GameObject meicibaofaqianFx = null;          // 每次爆发前发生特效
	public GameObject meicibaofaFx = null;          // 每次爆发发生特效
	public GameObject meicibaofa2Fx = null;          // 每次爆发发生特效2
	public GameObject beijizhongFx = null;          // 被击中特效
	public GameObject trailFx = null;

	//--------------------------------------------------------------------------
	// 表现定义
	//--------------------------------------------------------------------------
	public float tiaoyuejiangeTime = 0.4f;        // 每次挑衅跳跃间隔时间
	public string tiaoyueAnim = string.Empty;       // 跳跃的动作
	public float trailTimeTweenTime = 1.2f;
	public float trailFadeInTime = 0.5f;


	//--------------------------------------------------------------------------
	// 技能处理过程中用到的变量
	//--------------------------------------------------------------------------
	private int tiaozhanCount;                  // 挑战次数
	/// <summary>
	/// Countdown to the next hop. skillShoot sets it to 0, so the first hop happens on the first
	/// update.
	/// </summary>
	private float tiaoyuejiangeAge;               // 跳跃的间隔
	/// <summary>
	/// Makes endskill run its restore steps once per cast; skillShoot resets it.
	/// </summary>
	private bool tiaoyueEnd = false;                // 跳跃已经处理
	/// <summary>
	/// Candidates gathered whenever a new target is needed. Its count is also consulted after a hop
	/// kills its target.
	/// </summary>
	private SCG.List<xdBaseRoleLogic> rangeObjList = new SCG.List<xdBaseRoleLogic>(0);
	/// <summary>
	/// Created once in startSkill and reused by later casts. skillShoot, skillShootUpdate and
	/// endskill dereference it directly, so it must exist by then.
	/// </summary>
	private WeaponTrail trailLg = null;

	//--------------------------------------------------------------------------
	// 接口函数区
	//--------------------------------------------------------------------------
	/// <summary>
	/// 接口函数：进行数据拷贝
	/// </summary>
	/// <param name="cpSkb">拷贝对象句柄</param>
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillWudizhan o = (xdSkillWudizhan)cpSkb;
		this.meicibaofaqianFx = o.meicibaofaqianFx;
		this.meicibaofaFx = o.meicibaofaFx;
		this.meicibaofa2Fx = o.meicibaofa2Fx;
		this.beijizhongFx = o.beijizhongFx;
		this.trailFx = o.trailFx;

		this.tiaoyuejiangeTime = o.tiaoyuejiangeTime;
		this.tiaoyueAnim = o.tiaoyueAnim;
		this.trailTimeTweenTime = o.trailTimeTweenTime;
		this.trailFadeInTime = o.trailFadeInTime;
	}

	/// <summary>
	/// 接口函数：技能初始化接口
	/// </summary>
	public override void initSkill()
	{
		this.setIsDeathTargetContinue(true);
	}

	/// <summary>
	/// 开始吟唱时，播放开始特效，蓄力特效
	/// </summary>
	public override void startSkill()
	{
		if (null == this.trailLg) {
			// Instantiated only when no trail exists yet. It is parented to mount 0 at 0.8 units
			// up and rolled 90 degrees about Z, and its timings are zeroed until skillShoot sets
			// them.
			this.trailLg = ((GameObject)GameObject.Instantiate(this.trailFx, Vector3.zero, Quaternion.identity)).GetComponent<WeaponTrail>();
			if ((null != this.trailLg)) {
				this.trailLg.transform.parent = this.mRole.getFootManMount(0).transform;
				this.trailLg.transform.localPosition = new Vector3(0, 0.8f, 0);
				this.trailLg.transform.localRotation = Quaternion.AngleAxis(90.0f, Vector3.forward);
				this.trailLg.SetTime(0, 0, 0);
			}
		}
	}

	/// <summary>
	/// 接口函数：技能释放接口
	/// </summary>
	public override void skillShoot()
	{
		// Example: ranges [0]=2 and [1]=1 at quality 3 give 5 hops. A module of quality 5 adds
		// three more, one each for being above 2, 3 and 4, giving 8. The float sum is truncated to
		// int.
		this.tiaozhanCount = (int)(this.skillEffectRange[0] + this.skillEffectRange[1] * skTpl.quality);
		xdSkillBase moudleSk = this.mRole.getModuleNameInAllSkill("xdSkillbdJinzhanjianji");
		if (null != moudleSk) {
			if (moudleSk.skTpl.quality > 2)
				++this.tiaozhanCount;
			if (moudleSk.skTpl.quality > 3)
				++this.tiaozhanCount;
			if (moudleSk.skTpl.quality > 4)
				++this.tiaozhanCount;
		}
		this.tiaoyuejiangeAge = 0;
		this.tiaoyueEnd = false;

		//------------------------------------------------------
		// 能不能驱散主人身上其他debuff buff
		//------------------------------------------------------
		xdBaseRoleBuffer rb;
		// i advances only past non-debuffs, which relies on onDestroy taking the buffer out of
		// mBufferList.
		for (int i = 0; i < this.mRole.mBufferList.Count; ) {
			rb = this.mRole.mBufferList[i];
			if (rb.buffTplBd.bType == buffType.bt_debuff) {
				rb.onDestroy();
			} else {
				i++;
			}
		}

		// 特殊处理：遍历场景一趟，检查自己是否同时在区域中
		sceneZoneManager.inst.checkRBInRBBack(this.mRole.selfInZone);
		// 设定特殊点不受控制
		this.mRole.setCtrlRoleNoBySelected(true);
		// 当前跳跃的格子因为是会过渡的格子，因此无法占据，因此在跳跃和结束跳跃都要判定
		xdAIGridPathFind.inst.setLiveGridBlock(this.mRole.selfInZone, -1, -1, false);
		// 采取动作
		trailLg.SetTime(0.5f, 0.5f, 0);
		trailLg.StartTrail(this.trailTimeTweenTime, this.trailFadeInTime);
		trailLg.Itterate(Time.time);
		trailLg.UpdateTrail(Time.time, Time.deltaTime);
	}

	/// <summary>
	/// 监测逻辑
	/// </summary>
	/// <returns>实际逻辑处理完成标识</returns>
	public override bool skillShootUpdate()
	{
		//--------------------------------------------------------
		// 主角刷新拖影
		//--------------------------------------------------------
		trailLg.Itterate(Time.time);
		trailLg.UpdateTrail(Time.time, Time.deltaTime);

		//--------------------------------------------------------
		// 跳跃计数
		//--------------------------------------------------------
		this.tiaoyuejiangeAge -= Time.deltaTime;
		// After the last hop the method keeps returning true until the interval expires, so the
		// final jump action plays out before endskill.
		if (this.tiaozhanCount <= 0) {
			if (this.tiaoyuejiangeAge <= 0) {
				this.endskill();
				return false;
			} else {
				return true;
			}
		}
		if (this.tiaoyuejiangeAge <= 0) {
			this.tiaoyuejiangeAge = this.tiaoyuejiangeTime;

			//-------------------------------------
			// 选择当前释放目标
			//-------------------------------------
			// 起始释放目标有效
			if (null == this.mSkillTargetLg || this.mSkillTargetLg.isRoleDead() || this.mSkillTargetLg.mRecycleFlag) {
				this.mSkillTargetLg = null;
			}
			// 在释放技能范围内挑选一个
			if (null == this.mSkillTargetLg) {
				this.rangeObjList.Clear();
				SCG.List<xdMapZoneSpc.zoneObjectTyp> zol = sceneZoneManager.inst.zoneRBObjList;
				xdMapZoneSpc.zoneObjectTyp zot;
				xdBaseRoleLogic faTarget;
				// skillClickRange is passed to isInCycle as the radius around the caster.
				float durRadians = this.skillClickRange;
				for (int i = 0; i < zol.Count; ++i) {
					zot = zol[i];
					faTarget = (xdBaseRoleLogic)zot.ftLg;
					// A candidate must see the caster as against; the relation is asked from the
					// target's side.
					if (null == faTarget || faTarget.isRoleDead() || faTarget.mRecycleFlag || faTarget.isRealBuild() || faTarget.checkTargetRelative(this.mRole) != xdRolePropSpc.enuXdCampState.against)
						continue;
					if (xdSkillBase.isInCycle(faTarget, this.mRole.transform.position, durRadians)) {
						this.rangeObjList.Add(faTarget);
					}
				}
				if (this.rangeObjList.Count > 0) {
					// The int overload of Random.Range excludes the upper bound, so idxHit is
					// always a valid index.
					int idxHit = UnityEngine.Random.Range(0, this.rangeObjList.Count);
					this.mSkillTargetLg = this.rangeObjList[idxHit];
				} else {
					this.mSkillTargetLg = null;
				}
			}
			// 没有对象，结束跳跃
			if (null == this.mSkillTargetLg) {
				this.tiaoyuejiangeAge = 0;
				this.tiaozhanCount = 0;
				this.endskill();
				return false;
			}
			// 播放每次爆发前的特效
			if ((null != this.meicibaofaqianFx)) {
				this.mRole.setHitFxNoBind(this.mRole, this.meicibaofaqianFx.name, 0);
			}
			//-------------------------------------
			// 起始瞬移
			//-------------------------------------
			Vector3 insBlinkPos;

			//-------------------------------------
			// 多次挑衅，则进行闪现
			//-------------------------------------
			if (this.tiaozhanCount > 1) {
				float zmax = this.mSkillTargetLg.selfInZone.boxCld.bounds.size.x;
				Vector3 standDir = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360.0f), Vector3.up) * Vector3.forward;
				insBlinkPos = this.mSkillTargetLg.footMan.transform.position;
				insBlinkPos += standDir * zmax;
			}
			//-------------------------------------
			// 最后一次挑衅，则进行瞬移
			//-------------------------------------
			else {
				// Last hop: the caster's current cell is blocked first so the nearby search skips
				// it. The caster then lands on a free cell next to the target, or on the target's
				// own cell if none is found, at the height from getFootManBestHigh2.
				Vector2 gridPos = xdAIGridPathFind.inst.transWorldPosToGridPos(this.mRole.footMan.transform.position);
				xdAIGridPathFind.inst.setLiveGridBlock(this.mRole.selfInZone, (int)gridPos.x, (int)gridPos.y, true);
				xdGrid getGrid = xdAIGridPathFind.inst.searchNearbyNoBlockGrid(this.mSkillTargetLg.selfInZone, this.mRole.selfInZone);
				if (null == getGrid)
					getGrid = xdAIGridPathFind.inst.getXDGrid(this.mSkillTargetLg.selfInZone.inGridX, this.mSkillTargetLg.selfInZone.inGridY);
				insBlinkPos = getGrid.wldCenterPos;
				insBlinkPos.y = footManLogic.getFootManBestHigh2(insBlinkPos);
			}
			this.mRole.footMan.transform.position = insBlinkPos;
			sceneZoneManager.inst.addZoneObject(this.mRole.selfInZone, false); // 强制重置自己位置

			// 面朝目标
			Vector3 faceDir = this.mSkillTargetLg.footMan.transform.position - this.mRole.footMan.transform.position;
			this.mRole.setRoleFace(faceDir);
			this.mRole.mPlayerCurRot = footManLogic.FOOTMAN_BASEROT_MAX - 0.5f;

			// 播放每次跳跃动作
			this.mRole.setFootManAct(this.tiaoyueAnim, true, false, 4);

			// 播放每次爆发的特效
			if ((null != this.meicibaofaFx)) {
				this.mRole.setHitFxNoBind(this.mRole, this.meicibaofaFx.name, 0);
			}
			if ((null != this.meicibaofa2Fx)) {
				this.mRole.setHitFxNoBind(this.mRole, this.meicibaofa2Fx.name, 0);
			}
			// The target's cell is recorded before goSkillEff, so the caster can be put there if
			// the hit kills the target.
			int orginGridX = this.mSkillTargetLg.selfInZone.inGridX;
			int orginGridY = this.mSkillTargetLg.selfInZone.inGridY;
			// 执行伤害(takeenter 更新位置)
			this.goSkillEff(this.mSkillTargetLg, beijizhongFx);
			//--------------------------------------------------
			// 如果刚释放到期击中目标死亡，则退出技能
			//--------------------------------------------------
			if (this.mSkillTargetLg.isRoleDead() || this.mSkillTargetLg.mRecycleFlag) {
				// If the target died and fewer than two candidates were gathered, the caster is
				// moved onto the dead target's cell, and that cell is blocked for it. rangeObjList
				// is refilled only when a new target is sought, so on a hop against the kept cast
				// target it may be empty.
				if (this.rangeObjList.Count < 2) {
					// 本次挑战为最后一次，则强制恢复期初位置
					xdGrid xg = xdAIGridPathFind.inst.getXDGrid(orginGridX, orginGridY);
					xdAIGridPathFind.inst.setLiveGridBlock(this.mRole.selfInZone, orginGridX, orginGridY, true);
					insBlinkPos = xg.wldCenterPos;
					insBlinkPos.y = footManLogic.getFootManBestHigh2(insBlinkPos);
					this.mRole.footMan.transform.position = insBlinkPos;
					sceneZoneManager.inst.addZoneObject(this.mRole.selfInZone, false); // 强制重置自己位置
				}
			}
			// 跳跃减少计数
			this.tiaozhanCount--;
			this.mSkillTargetLg = null;
		}
		return true;
	}

	/// <summary>
	/// 失败时，重新设定开路标识
	/// </summary>
	public override void cancelSkill()
	{
		// Before the shoot state there is nothing to undo, because only skillShoot changes the
		// grid, control and trail.
		if (this.state != xdSkillNpc.skillState.skillShoot) {
			return;
		}
		this.endskill();
	}

	/// <summary>
	/// 统一跳跃结束
	/// </summary>
	private void endskill()
	{
		if (this.tiaoyueEnd)
			return;
		this.tiaoyueEnd = true;

		// Blocks the cell under the caster's final position, pairing with the setLiveGridBlock
		// call in skillShoot.
		Vector2 gridPos = xdAIGridPathFind.inst.transWorldPosToGridPos(this.mRole.footMan.transform.position);
		xdAIGridPathFind.inst.setLiveGridBlock(this.mRole.selfInZone, (int)gridPos.x, (int)gridPos.y, true);
		this.mRole.setCtrlRoleNoBySelected(false);
		sceneZoneManager.inst.checkCycInRBList(this.mRole.selfInZone); // 脱离特殊区域
		this.rangeObjList.Clear();
		mRole.checkSeparateOverLapSelf();

		this.mRole.setStopWalk(true, false);
		// Zeroes the trail timings that skillShoot set.
		trailLg.SetTime(0, 0, 0);
	}
}
