/*
 * Implements a single-target burst that consumes stacks of buffer ID 211 on the target. initSkill
 * installs effectShanghai as the hurt callback of every direct-type spell1 effect. That callback
 * adds damage per stack, destroys the 211 buffer and strips buffers with IDs 214 to 218.
 * skillShoot plays its effects, scales spell2 effect 1 by the stack count, applies goSkillEff to
 * mSkillTargetLg, and may roll a module-driven extra goSkillEff2.
 */
using UnityEngine;

public class xdSkillXinhongfengbao : xdSkillBase
{
	//--------------------------------------------------------------------------
	// 对象占用资源定义
	//--------------------------------------------------------------------------
	// 释放技能须要用到的特效定义
	public GameObject xuliFx0 = null;
	public GameObject baofaFx0 = null;
	public GameObject baofaFx1 = null;
	public GameObject beijizhongFx = null;
	public GameObject beijizhongFx2 = null;

	//--------------------------------------------------------------------------
	// 接口函数区
	//--------------------------------------------------------------------------
	/// <summary>
	/// 接口函数：进行数据拷贝
	/// </summary>
	/// <param name="cpSkb">拷贝对象句柄</param>
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillXinhongfengbao o = (xdSkillXinhongfengbao)cpSkb;
		this.xuliFx0 = o.xuliFx0;
		this.baofaFx0 = o.baofaFx0;
		this.baofaFx1 = o.baofaFx1;
		this.beijizhongFx = o.beijizhongFx;
		this.beijizhongFx2 = o.beijizhongFx2;
	}

	/// <summary>
	/// 接口函数：技能初始化接口
	/// </summary>
	public override void initSkill()
	{
		xdSkillEffect skillEffect;
		for (int i = 0; i < this.spell1EffList.Count; i++) {
			skillEffect = this.spell1EffList[i];
			if (skillEffect.effTplIf.sf_Type == skillEffect_functionType.sft_direct) {
				// Only sft_direct effects are hooked, so other effect types never consume the
				// stacks.
				skillEffect.func = new xdSkillEffect.funcEffectByHurt(this.effectShanghai);
			}
		}
	}
	public xdRolePropSpc.xdDamageInfo effectShanghai(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di)
	{
		// 血池加成结果
		xdBaseRoleBuffer buffer = null;
		int count = hitWho.mBufferList.Count;
		for (int i = 0; i < count; i++) {
			buffer = hitWho.mBufferList[i];
			if (buffer.buffTplBd.ID == 211) {
				if (buffer.buffStackCount > 0) {
					// Example: ranges 10, 2 and 5 at lvl 3 and quality 2 give 26 per stack, so 4
					// stacks add 104. The 211 buffer is destroyed even with no stacks, and only
					// the first match is handled.
					di.damage += (this.skillEffectRange[0] + this.skillEffectRange[1] * this.skTpl.lvl + this.skillEffectRange[2] * this.skTpl.quality) * buffer.buffStackCount;
				}
				buffer.onDestroy();
				break;
			}
		}

		// 清除控制类DEBUFF
		buffer = null;
		// i advances only when nothing is destroyed, which relies on onDestroy taking the buffer
		// out of the list.
		for (int i = 0; i < hitWho.mBufferList.Count; ) {
			buffer = hitWho.mBufferList[i];
			if (buffer.buffTplBd.ID == 214 || buffer.buffTplBd.ID == 215 || buffer.buffTplBd.ID == 216 || buffer.buffTplBd.ID == 217 || buffer.buffTplBd.ID == 218) {
				buffer.onDestroy();
			} else {
				++i;
			}
		}

		return di;
	}

	/// <summary>
	/// 开始吟唱时，播放开始特效，蓄力特效
	/// </summary>
	public override void startSkill()
	{
		if ((null != this.xuliFx0)) {
			this.mRole.setHitFxNoBind(this.mRole, this.xuliFx0.name, 0);
		}
	}

	/// <summary>
	/// 接口函数：技能释放接口
	/// </summary>
	public override void skillShoot()
	{
		if (null != this.baofaFx0) {
			this.mRole.setHitFxNoBind(this.mRole, this.baofaFx0.name, 0);
		}
		if (null != this.baofaFx1) {
			this.mRole.setHitFxNoBind(this.mRole, this.baofaFx1.name, 0);
		}

		//--------------------------------------------------
		// 爆发级数计算
		//--------------------------------------------------
		xdBaseRoleBuffer buffer = null;
		// mSkillTargetLg must be set. The stacks are read here before goSkillEff lets
		// effectShanghai destroy the buffer. Example: ranges 3, 1 and 2 at lvl 1 and quality 1
		// give 3 per stack, with each extra level adding 1 and each extra quality adding 2.
		for (int i = 0; i < this.mSkillTargetLg.mBufferList.Count; i++) {
			buffer = this.mSkillTargetLg.mBufferList[i];
			if (buffer.buffTplBd.ID == 211) {
				xdSkillEffect sek = this.spell2EffList[1];
				sek.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDotDamage;
				sek.addSubOpParam1 = (this.skillEffectRange[3] + this.skillEffectRange[4] * (this.skTpl.lvl - 1) + this.skillEffectRange[5] * (this.skTpl.quality - 1)) * buffer.buffStackCount;
				break;
			}
		}

		// 播放直接伤害特效
		if (this.goSkillEff(this.mSkillTargetLg, null, null)) {
			if (null != this.beijizhongFx)
				this.mRole.setHitFxNoBind(this.mSkillTargetLg, this.beijizhongFx.name, 0);
			if (null != this.beijizhongFx2)
				this.mRole.setHitFxNoBind(this.mSkillTargetLg, this.beijizhongFx2.name, 0);
		}

		// 模块伤害表现
		if (this.spell2EffList.Count > 0) {
			xdSkillBase moudleSk = this.mRole.getModuleNameInAllSkill("xdSkillbdZhimingduyao");
			if (null != moudleSk && this.skTpl.className == "xdSkillXinhongfengbao") {
				// Applies only when spell2EffList is non-empty and the template class name
				// matches. The chance is 20% plus 5 per quality above 1, so quality 3 gives 30.
				// The DoT parameter is 25 plus 6 per level and 120 per quality above 1.
				float mrat = 20 + 5 * (moudleSk.skTpl.quality - 1);
				if (mrat >= UnityEngine.Random.Range(0, 100.0f)) {
					float partDamageChg = 25 + 6 * (moudleSk.skTpl.lvl - 1) + 120 * (moudleSk.skTpl.quality - 1);
					xdSkillEffect sek = this.spell2EffList[0];
					sek.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDotDamage;
					sek.addSubOpParam1 = partDamageChg;
					this.goSkillEff2(this.mSkillTargetLg, 0, null, null);
				}
			}
		}
	}
}
