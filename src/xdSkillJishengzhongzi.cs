/*
 * Fires a timed chain from one chosen role. skillShoot sets the pulse count and the chain target,
 * then switches on the per-frame skillShootExUpdate. Once per second that update picks a random
 * ally of the caster near the target, launches an ammo from the target to it, and plays the hit
 * effect on the target. onAmmoHit then applies the second skill effect to the ally the ammo
 * reached. The chain ends when the pulse count is reached or when the target dies or is recycled.
 */
using UnityEngine;
using System.Collections.Generic;

public class xdSkillJishengzhongzi : xdSkillBase 
{
	public GameObject shootAmmo = null;
	public GameObject baofaFx0 = null;
	public GameObject beijizhongFx0 = null;
	public GameObject beiHuifuFx0 = null;
	public float jianFeiSuDu = 10f;
	
	/// <summary>
	/// Role the pulses radiate from, taken from mSkillTargetLg at shoot time, so a later target
	/// change does not move the chain.
	/// </summary>
	private xdBaseRoleLogic jishengTarget = null;
	//怪物的计时
	private float jishengAge = 0f;
	/// <summary>
	/// Total pulses for this cast; skillShoot gives the formula.
	/// </summary>
	private int jishengCount = 1;
	private int curJishengCount = 0;
	/// <summary>
	/// Scratch list of candidate allies, cleared and refilled on each pulse.
	/// </summary>
	private List<xdBaseRoleLogic> logicList = new List<xdBaseRoleLogic>(0);
	
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillJishengzhongzi skTar = (xdSkillJishengzhongzi )cpSkb;
		this.shootAmmo = skTar.shootAmmo;
		this.baofaFx0 = skTar.baofaFx0;
		this.beijizhongFx0 = skTar.beijizhongFx0;
		this.beiHuifuFx0 = skTar.beiHuifuFx0;
		this.jianFeiSuDu = skTar.jianFeiSuDu;
	}

	public override void skillShoot()
	{
		//攻击表现
		if(this.baofaFx0)
		{
			mRole.setShootFx(mRole,this.baofaFx0.name,0);
		}
		
		// Pulse count is range[1] plus range[2] per quality point, e.g. 2 + 1 × 3 = 5 pulses at
		// quality 3. range[2] is truncated to int before the multiply.
		this.jishengCount = (int)this.skillEffectRange[1];
		this.jishengCount += (int)this.skillEffectRange[2] * this.skTpl.quality;
		// Starting at 1 makes the first pulse fire on the first update instead of one second
		// later.
		this.jishengAge = 1f;
		this.curJishengCount = 0;
		this.jishengTarget = this.mSkillTargetLg;
		
		if(this.jishengTarget)
		{
			this.setIsSkillShootExUpdate(true);

			// Unless the target is an ally, caster and target are made to select each other.
			if(this.jishengTarget.checkTargetRelative(this.mRole) != xdRolePropSpc.enuXdCampState.alliance)
			{
				this.jishengTarget.chooseTarget(this.mRole.footMan);
				mRole.chooseTarget(this.jishengTarget.footMan);
			}
		}
	}
	
	//不受技能状态影响的技能执行处理
	public override void skillShootExUpdate()
	{
		// Stops once the configured number of pulses has fired.
		if(this.curJishengCount >= this.jishengCount)
		{
			this.setIsSkillShootExUpdate(false);
			return;
		}
		
		this.jishengAge += Time.deltaTime;
		
		// Age is reset to zero rather than reduced by one second, so a frame's overshoot is
		// dropped and pulses run at just over one per second.
		if(this.jishengAge >= 1f)
		{
			this.jishengAge = 0f;
			// Counted before the target check, so a pulse that ends the chain still counts.
			this.curJishengCount++;
			
			//目标面板的时候也要结束释放
			if(!this.jishengTarget || this.jishengTarget.isRoleDead() || this.jishengTarget.mRecycleFlag)
			{
				setIsSkillShootExUpdate(false);
				return;
			}
			
			List<xdMapZoneSpc.zoneObjectTyp> aList = sceneZoneManager.inst.zoneRBObjList;
			this.logicList.Clear();
			
			xdMapZoneSpc.zoneObjectTyp obk;
			float rgTar = this.skillEffectRange[0];
			
			//计算可能作用的对象范围
			for(int i = 0;i < aList.Count;i++)
			{
				obk = aList[i];
				xdBaseRoleLogic tarLg = (xdBaseRoleLogic)obk.ftLg;
				
				if(!tarLg || tarLg.isRoleDead() || tarLg.mRecycleFlag || tarLg.isRealBuild())
				{
					continue;
				}
				
				// Distance is measured from the chain target, not from the caster, so the target
				// itself qualifies if it is an ally.
				if(xdSkillBase.isInCycle(tarLg,this.jishengTarget.footMan.transform.position,rgTar))
				{
						//技能效果可以去掉这部分：敌方判定，并决定是否接续
						if(mRole.checkTargetRelative(tarLg) == xdRolePropSpc.enuXdCampState.alliance)
						{
							this.logicList.Add(tarLg);
						}
				}
			}
			
			if(this.logicList.Count > 0)
			{
				//随机选择主目标
				int pkIdx = UnityEngine.Random.Range(0,this.logicList.Count);
				xdAmmoMgr.inst.bindMount = 1;
				xdAmmoMgr.inst.isNormalMount = true;
				
				xdAmmo am;
				am = xdAmmoMgr.inst.giveMeAmmoHitEnemy(this.jishengTarget,this.logicList[pkIdx],this.shootAmmo.name,null,this.jianFeiSuDu,xdRolePropSpc.xdDamageInfo.def,onAmmoHit);
			}
			
			//攻击表现
			goSkillEff(this.jishengTarget,this.beijizhongFx0,null);
			
			// Checked again because the effect just applied may have killed or recycled the
			// target.
			if(!this.jishengTarget || this.jishengTarget.isRoleDead() || this.jishengTarget.mRecycleFlag)
			{
				setIsSkillShootExUpdate(false);
				return;
			}
		}
	}
	
	private void onAmmoHit(xdAmmo hitAmmo,xdBaseRoleLogic whoHitMe,bool isPlayFx)
	{
		if(hitAmmo.targetLg)
		{
			goSkillEff2(hitAmmo.targetLg,this.beiHuifuFx0,null);
		}
	}

} //xdSkillJishengzhongzi end  
