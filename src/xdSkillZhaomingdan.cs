/*
 * Fires an arcing projectile that explodes where it lands. startSkill plays the wind-up effect.
 * skillShoot requests an ammo from xdAmmoMgr aimed at the target's feet, with speed jianFeiSuDu
 * and arc height jianFeiHuDu, and passes onAmmoHit as the callback. When the ammo lands, onAmmoHit
 * plays the landing effect and applies goSkillEff to each live, non-building object within
 * skillEffectRange[0] of the landing point that passes goSkillConfirmEffectRelative. It then
 * places the template's first area buffer at that point.
 */
using UnityEngine;
using SCG = System.Collections.Generic;

public class xdSkillZhaomingdan : xdSkillBase
{
	//--------------------------------------------------------------------------
	// 对象占用资源定义
	//--------------------------------------------------------------------------
	// 释放技能须要用到的特效定义
	public GameObject shootAmmo = null;         // 发射的子弹
	public GameObject qishouFx = null;          // 起手式特效
	public GameObject baofadianFx = null;           // 爆发点特效
	public GameObject luodiFx = null;           // 落地特效
	public GameObject beijizhongFx = null;          // 被击中特效
	public float jianFeiSuDu = 10f;                   // 飞行速度
	public float jianFeiHuDu = 10;                  // 飞行抛物线高度

	/// <summary>
	/// 接口函数：进行数据拷贝
	/// </summary>
	/// <param name="cpSkb">拷贝对象句柄</param>
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillZhaomingdan o = (xdSkillZhaomingdan)cpSkb;
		this.shootAmmo = o.shootAmmo;
		this.qishouFx = o.qishouFx;
		this.baofadianFx = o.baofadianFx;
		this.luodiFx = o.luodiFx;
		this.beijizhongFx = o.beijizhongFx;
		this.jianFeiSuDu = o.jianFeiSuDu;
		this.jianFeiHuDu = o.jianFeiHuDu;
		// The copy gets forbidSelectSelf set whatever the source's value is.
		this.forbidSelectSelf = true;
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
	}

	/// <summary>
	/// 开始吟唱时，播放开始特效，蓄力特效
	/// </summary>
	public override void startSkill()
	{
		if (null != this.qishouFx) {
			this.mRole.setHitFx(this.mRole, this.qishouFx.name, 1);
		}
	}

	/// <summary>
	/// 弩箭击中敌方，则检查附近敌人
	/// </summary>
	/// <param name="hitAmmo">弩箭句柄</param>
	/// <param name="whoHitMe">击中人</param>
	/// <param name="isPlayFx">播放特效</param>
	private void onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
	{
		// 播放弩箭附近特效
		if (null != this.luodiFx) {
			// The ammo's lastPos is the centre for the landing effect, the radius test and the
			// area buffer.
			xdMapZoneSpc.xdFx.applyFx(this.luodiFx.name, null, null, hitAmmo.lastPos, Vector3.one, Quaternion.identity, true, 1);
		}

		// 获取爆发点附近某一范围内部逻辑对象
		this.lgList.Clear();
		xdMapZoneSpc.zoneObjectTyp zot;
		for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++) {
			zot = sceneZoneManager.inst.zoneRBObjList[i];
			xdBaseRoleLogic faTarget = (xdBaseRoleLogic)zot.ftLg;
			if (null == faTarget || faTarget.isRoleDead() || faTarget.mRecycleFlag || faTarget.isRealBuild() || zot == this.mRole.selfInZone) {
				continue;
			}
			if (xdSkillBase.isInCycle(faTarget, hitAmmo.lastPos, this.skillEffectRange[0])
				&& this.goSkillConfirmEffectRelative(faTarget)) {
				this.lgList.Add(faTarget);
			}
		}
		// Set before the damage loop to the number of objects hit. Unlike the cone skill, the
		// caster is not counted.
		this.mSkillNeighbourCount = this.lgList.Count;
		for (int i = 0; i < this.lgList.Count; i++) {
			xdBaseRoleLogic faTarget = this.lgList[i];
			if (null != faTarget) {
				this.goSkillEff(faTarget, this.beijizhongFx);
			}
		}

		//--------------------------------------------------------
		// 设置爆发区域
		//--------------------------------------------------------
		if (this.skTpl.list_area_buff.Count > 0)
			terrainBufferMgr.inst.applyBuffer(this.skTpl.list_area_buff[0], this.skTpl.quality, this.skTpl.lvl, this.mRole, hitAmmo.lastPos, Quaternion.identity);
	}

	/// <summary>
	/// 接口函数：技能释放接口
	/// </summary>
	public override void skillShoot()
	{
		// 播放爆发点特效
		if ((null != this.baofadianFx)) {
			this.mRole.setShootFx(this.mRole, this.baofadianFx.name, 0);
		}
		//----------------------------------
		// 发射弩箭
		//----------------------------------
		xdRolePropSpc.xdDamageInfo di;
		// The damage info passed to the ammo carries zero damage with physical types. The real
		// effects are applied through goSkillEff in onAmmoHit.
		di.damage = 0;
		di.type = di.type2 = xdRolePropSpc.xdDamageTyp.physical;
		di.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;
		// mSkillTargetLg and shootAmmo are both dereferenced here, so both must be set.
		xdAmmo ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(this.mRole, this.mRole.footMan.transform.position,
						this.mSkillTargetLg.footMan.transform.position,
						this.shootAmmo.name, null,
						this.jianFeiSuDu,
						di, this.onAmmoHit);
		ammo.arcFlyHeightSpeed = this.jianFeiHuDu;
	}
}
