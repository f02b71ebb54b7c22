/*
 * Alternates normal hits with a finishing sweep. Each normal hit in skillShoot deals direct damage
 * and counts up. When the count reaches its limit, it arms fSupAttack and swaps skillAnimName so
 * the next cast runs the sweep. The sweep hits every valid role in a forward sector and then
 * returns the animation to normal. startSkill picks the opening effect from the same flag, and
 * alwaysSupAttack makes every cast a sweep.
 */
using UnityEngine;

public class xdSkillKuangzhua : xdSkillBase 
{
	public GameObject normalAttackFx0 = null;
	public GameObject kuangzhuaFx0 = null;
	public GameObject beiJiZhongFx1 = null;
	public GameObject beiJiZhongFx2 = null;
	public string animKuangzhua = string.Empty;
	public string animNormal = string.Empty;

	/// <summary>
	/// When set, every shot takes the sweep branch and the hit limit is not recomputed.
	/// </summary>
	public bool alwaysSupAttack = false;
	/// <summary>
	/// Armed by a normal hit and cleared by the next sweep, so startSkill and skillShoot of that
	/// cast both see it set.
	/// </summary>
	private bool fSupAttack = false;
	private int bigAttackCountMax = 0;
	private int bigAttackCount = 0;
	
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillKuangzhua skTar = (xdSkillKuangzhua )cpSkb;
		this.normalAttackFx0 = skTar.normalAttackFx0;
		this.kuangzhuaFx0 = skTar.kuangzhuaFx0;
		this.beiJiZhongFx1 = skTar.beiJiZhongFx1;
		this.beiJiZhongFx2 = skTar.beiJiZhongFx2;
		this.animKuangzhua = skTar.animKuangzhua;
		this.animNormal = skTar.animNormal;
		this.alwaysSupAttack = skTar.alwaysSupAttack;

		// Copied instances start on the normal animation.
		this.skillAnimName = animNormal;
	}

	public override void initSkill()
	{
		//判断角色的技能是否有贯突斩，当有的时候处理事件
		if(mRole.getModuleNameInAllSkill("xdSkillJulihengsao") != null)
		{
			// Auto click is enabled only for roles that also own the xdSkillJulihengsao module.
			setAutoClickOpen(true);
		}
	}

	public override void startSkill()
	{
		//攻击表现
		if(this.fSupAttack)
		{
			if(this.kuangzhuaFx0)
			{
				mRole.setShootFx(mRole,this.kuangzhuaFx0.name,0);
			}
		}else
		{
			if(this.normalAttackFx0)
			{
				mRole.setShootFx(mRole,this.normalAttackFx0.name,0);
			}
		}
	}

	public override void skillShoot()
	{
		// mSkillTargetLg is dereferenced without a null check, so a target is required here.
		if(mSkillTargetLg.isRoleDead() || mSkillTargetLg.mRecycleFlag)
		{
		    return;
		}

		//计算终结一击次数
		if(!this.alwaysSupAttack)
		{
			// Normal hits before a sweep are range[2] minus range[3] for each quality level above
			// 1, e.g. 5 - (3 - 1) × 1 = 3. The result is floored at 1 below.
			this.bigAttackCountMax = (int)this.skillEffectRange[2];
			this.bigAttackCountMax -= (this.skTpl.quality - 1) * ((int)this.skillEffectRange[3]);
		}
		
		if(this.bigAttackCountMax < 1)
		{
			this.bigAttackCountMax = 1;
		}
		

		//处理用action控制技能，关于技能攻击图标逻辑的问题，终结一击一般都是有声音并且有表现的，运行都是相同的
		//所以我们可以在这个上添加表现
		if(this.fSupAttack || this.alwaysSupAttack)
		{
			this.fSupAttack = false;
			// Flattened to the ground plane so height differences do not skew the aim.
			Vector3 vAttack = mSkillTargetLg.footMan.transform.position - mRole.footMan.transform.position;
			vAttack.y = 0f;
			vAttack.Normalize();
			float attackDis = this.skillEffectRange[0];

			//判断角色是否学技能了 然后对攻击距离固定增加 判断是否角色为剑王并且修炼技能的品质大于4
			xdSkillBase mainSk = mRole.getModuleNameInAllSkill("xdSkillbdShanmaijuren");
			// The range bonus of 1 applies only when this instance uses the xdSkillJulihengsao
			// template and the role's xdSkillbdShanmaijuren is above quality 4.
			if(mainSk != null && this.skTpl.className == "xdSkillJulihengsao" && mainSk.skTpl.quality > 4)
			{
				attackDis += 1f;
			}
			
			//上斜90度 竖直方向斩击伤害有5度准度区间
			float attackDregeArc = this.skillEffectRange[1] * 0.5f;
		    this.lgList.Clear();
			
			float tag_arc;
			Vector3 tag_vec;
			
			for(int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count;i++)
			{
				xdMapZoneSpc.zoneObjectTyp obk = sceneZoneManager.inst.zoneRBObjList[i];
				xdBaseRoleLogic tarLg = (xdBaseRoleLogic)obk.ftLg;

				if(!tarLg || tarLg.isRoleDead() || tarLg.mRecycleFlag || tarLg.isRealBuild() || obk == mRole.selfInZone)
					continue;
				
				// Measured between role transforms and not flattened, unlike the attack direction,
				// so a height difference adds to the angle.
				tag_vec = tarLg.transform.position - mRole.transform.position;
				tag_arc = Vector3.Angle(vAttack,tag_vec.normalized);
				
				if(tag_arc < attackDregeArc 
					&& mRole.isViewWithTargetGrid(tarLg.selfInZone,mRole.selfInZone,attackDis)
					&& goSkillConfirmEffectRelative(tarLg))
				{
					//斩击范围内，而且在起始角度左右摆一下 ！
					this.lgList.Add(tarLg);
				}
				
			}
			
			// The neighbour count is set before any effect is applied.
			this.mSkillNeighbourCount = this.lgList.Count;
			
			for(int j = 0; j < this.lgList.Count; j++)
			{
				xdBaseRoleLogic kkk = this.lgList[j];
				if(kkk != null)
				{
					this.goSkillEff(kkk,this.beiJiZhongFx2,null);
					
					//判断是否有贯日斩星技能，贯突斩的特效是贯日斩星的特效
					if(mainSk != null && this.skTpl.className == "xdSkillJulihengsao" && mainSk.skTpl.quality > 4)
					{
						// The condition that grants the range bonus also adds the second effect on
						// each sweep target.
						goSkillEff2(kkk,null,null);
					}
				}
			}
			
			//技能是个循环操作 所以在这设置变量为假
			skillAnimName = animNormal;
		}else
		{
			//普通攻击
			
			//直接调用角色属性接口计算伤害
			xdRolePropSpc.xdDamageInfo vDamage = mRole.mRoleBehaviorLg.inner.getDamage(mSkillTargetLg,null);
			// Normal hits bypass the effect list and take their damage straight from the behaviour
			// logic.
			bool ishitMe = mSkillTargetLg.notifyHitMe(vDamage,mRole,false);

			if(ishitMe && this.beiJiZhongFx1)
			{
				mSkillTargetLg.setHitFx(mSkillTargetLg,this.beiJiZhongFx1.name,0);
			}
			
			this.bigAttackCount++;
			
			// With a limit of 3, hits one and two keep the normal animation, and hit three arms
			// the sweep for the next cast.
			if(this.bigAttackCount >= this.bigAttackCountMax)
			{
				this.bigAttackCount = 0;
				this.fSupAttack = true;
				this.skillAnimName = animKuangzhua;
			}else
			{
				skillAnimName = animNormal;
			}
		}

	}

	
	public override void cancelSkill()
	{

	}
} //xdSkillKuangzhua end 
