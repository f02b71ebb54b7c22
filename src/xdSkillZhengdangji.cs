/*
 * Delivers a cone strike in front of the caster. startSkill plays up to four wind-up effects.
 * skillShoot aims at the target if it is live and not a building, and otherwise along the caster's
 * forward. It collects zone objects inside the cone of radius skillEffectRange[0] and angle
 * skillEffectRange[1] that pass goSkillConfirmEffectRelative, applies goSkillEff to each and
 * pushes back those it hits, then shakes the main camera.
 */
using UnityEngine;

public class xdSkillZhengdangji : xdSkillBase
{
	//--------------------------------------------------------------------------
	// 对象占用资源定义
	//--------------------------------------------------------------------------
	public GameObject qishouFx = null;          // 起手式特效
	public GameObject baofadianFx = null;           // 爆发点特效
	public GameObject beijizhongFx = null;          // 被击中特效


	public GameObject xuliFx0 = null;
	public GameObject commonFx1 = null;
	public GameObject jianFx2 = null;

	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillZhengdangji o = (xdSkillZhengdangji)cpSkb;
		this.qishouFx = o.qishouFx;
		this.baofadianFx = o.baofadianFx;
		this.beijizhongFx = o.beijizhongFx;
		this.xuliFx0 = o.xuliFx0;
		this.commonFx1 = o.commonFx1;
		this.jianFx2 = o.jianFx2;
	}

	/// <summary>
	/// 开始吟唱时，播放开始特效，蓄力特效
	/// </summary>
	public override void startSkill()
	{
		if ((null != this.xuliFx0)) {
			this.mRole.setHitFxNoBind(this.mRole, this.xuliFx0.name, 0);
		}
		if (null != this.commonFx1) {
			this.mRole.setShootFx(this.mRole, this.commonFx1.name, 0);
		}
		if (null != this.jianFx2) {
			this.mRole.setShootFx(this.mRole, this.jianFx2.name, 0);
		}
		if (null != this.qishouFx) {
			this.mRole.setHitFx(this.mRole, this.qishouFx.name, 1);
		}
	}

	/// <summary>
	/// 接口函数：技能释放接口
	/// </summary>
	public override void skillShoot()
	{
		//----------------------------------
		// 技能方向
		//----------------------------------
		// 播放爆发点特效
		if ((null != this.baofadianFx)) {
			this.mRole.setHitFxNoBind(this.mRole, this.baofadianFx.name, 0);
		}
		Vector3 faceDir;
		if (null != this.mSkillTargetLg && !this.mSkillTargetLg.isRoleDead() && !this.mSkillTargetLg.mRecycleFlag && !this.mSkillTargetLg.isRealBuild()) {
			faceDir = this.mSkillTargetLg.footMan.transform.position - this.mRole.footMan.transform.position;
		} else {
			// Falling back to the caster's forward gives the cone a direction when there is no
			// usable target.
			faceDir = this.mRole.footMan.transform.forward;
		}
		// Flattened and normalized so only the horizontal direction matters.
		faceDir.y = 0;
		faceDir.Normalize();
		//----------------------------------
		// 扇形伤害
		//----------------------------------
		Vector3 standDir = this.mRole.transform.forward;
		float durRadius = this.skillEffectRange[0];
		// Unlike the zone skill, this angle is passed without halving.
		float durRadian = this.skillEffectRange[1];
		this.lgList.Clear();
		xdMapZoneSpc.zoneObjectTyp zot;
		for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++) {
			zot = sceneZoneManager.inst.zoneRBObjList[i];
			xdBaseRoleLogic faTarget = (xdBaseRoleLogic)zot.ftLg;
			if (null == faTarget || faTarget.isRoleDead() || faTarget.mRecycleFlag || faTarget.isRealBuild() || zot == this.mRole.selfInZone) {
				continue;
			}
			if (this.goSkillEffFan0(faTarget, this.mRole, faTarget.footMan.transform.position, faceDir, durRadius, durRadian)
				&& this.goSkillConfirmEffectRelative(faTarget)) {
				this.lgList.Add(faTarget);
			}
		}
		// The count includes the caster, so it is one more than the number of objects hit.
		this.mSkillNeighbourCount = this.lgList.Count + 1;

		for (int i = 0; i < this.lgList.Count; i++) {
			xdBaseRoleLogic faTarget = this.lgList[i];
			if (null != faTarget) {
				// Looked up once per hit object. At quality above 3, with the matching class name,
				// spell1 effect 1 gets a 1.0 buff-time addition.
				xdSkillBase moudleSk = this.mRole.getModuleNameInAllSkill("xdSkillbdShangjiesheshou");
				if (null != moudleSk) {
					if (this.skTpl.className == "xdSkillZhengdangji" && moudleSk.skTpl.quality > 3) {
						xdSkillEffect sek = this.spell1EffList[1];
						sek.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
						sek.addSubOpParam1 = 1.0f;
					}
				}
				if (this.goSkillEff(faTarget, this.beijizhongFx)) {
					// The 3.0 push-back applies only to objects for which goSkillEff returned
					// true.
					this.roleByPushBackVec(null, faTarget, standDir, 3.0f);
				}
			}

		}
		sceneZoneManager.inst.shakeMainCamera();
	}
}
