/*
 * Runs a multi-hit slash combo inside skillShootUpdate. skillShoot resets the counters, locks the
 * caster under manual handling and sets the number of quick slashes. Each update then waits for
 * the current action to end plus a tiny gap and fires the next sector slash, with the attack clip
 * sped up. After the last slash it plays the finishing animation. Once that animation passes the
 * skill's time point, roles in a ring around the caster are hit and knocked back, the camera
 * shakes, and the update returns false to finish. cancelSkill gives control back only when called
 * during the shoot state.
 */
using UnityEngine;

public class xdSkillSeriesBlade : xdSkillBase 
{
	//下回合伤人攻击范围
	public GameObject direnbeijizhongFx = null;
	//同上
	public GameObject commonFx = null;
	public GameObject baofa0Fx = null;
	public GameObject baofa1Fx = null;
	//最后一击的震动 和 等气势范围
	public GameObject zuihouQishi0Fx = null;
	//最后一击的范围内被击中的特效
	public GameObject zuihouQishi1Fx = null;
	//气势落地1
	public GameObject zuihouQiLuodi0Fx = null;
	//气势落地2
	public GameObject zuihouQiLuodi1Fx = null;
	//震开的人血飞溅效果
	public GameObject zuihouDirenbeijizhongFx = null;

	public string zuihouGongjiDonghua = string.Empty;
	
	//技能播放动画速度
	private float attackAnimSpeed = 6f;
	private float curAttackAnimSpeed = 1f;
	//技能密集攻击的最快次数
	//无缝连接原理是 动画放完以前进行执行下一技能  atc - 时间差(内置动画是1.15f)
	private float attacksAge = 0;
	/// <summary>
	/// Gap before the next step. attacksAge is set to it after each step and only counts down while
	/// the action time is near zero.
	/// </summary>
	private float attacksCDTime = 0.003f;
	private float attackAnimTime = 0;
	private float attackAnimTimePotTime = 0;
	/// <summary>
	/// Total time shared evenly by the quick slashes.
	/// </summary>
	private float attackAnimTotalTime = 1.15f;
	private string curUseAnimName = string.Empty;
	//标记：最后一击攻击中
	private bool lastAttack = false;
	//次数计数
	private int attackCount = 0;
	//次数计数上限 内置次数
	private int attackMaxCount = 1;
	/// <summary>
	/// Playback speed that fits one slash into its share of attackAnimTotalTime.
	/// </summary>
	private float attackAnimTotalTimeSpeed;
	
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillSeriesBlade skTar = (xdSkillSeriesBlade )cpSkb;
		this.commonFx = skTar.commonFx;
		this.baofa0Fx = skTar.baofa0Fx;
		this.baofa1Fx = skTar.baofa1Fx;
		this.direnbeijizhongFx = skTar.direnbeijizhongFx;
		this.zuihouQishi0Fx = skTar.zuihouQishi0Fx;
		this.zuihouQishi1Fx = skTar.zuihouQishi1Fx;
		this.zuihouQiLuodi0Fx = skTar.zuihouQiLuodi0Fx;
		this.zuihouQiLuodi1Fx = skTar.zuihouQiLuodi1Fx;
		this.zuihouDirenbeijizhongFx = skTar.zuihouDirenbeijizhongFx;
		this.zuihouGongjiDonghua = skTar.zuihouGongjiDonghua;
	}
	
	public override void startSkill()
	{
		if(this.commonFx)
		{
			mRole.setHitFx(mRole,this.commonFx.name,0);
		}
	}

	//xdSkillSeriesBlade  
	public override void skillShoot()
	{
        // Counters are reset here so each cast starts a fresh combo.
        this.attackCount = 0;
        // Uses range[0] slashes, plus one when this instance uses the xdSkillSeriesBlade template
        // and the role's xdSkillbdShangjiezhanshi is above quality 3.
        this.attackMaxCount = (int)skillEffectRange[0];

        xdSkillBase mainSk = mRole.getModuleNameInAllSkill("xdSkillbdShangjiezhanshi");
        if (mainSk != null && skTpl.className == "xdSkillSeriesBlade" && mainSk.skTpl.quality > 3)
        {
            this.attackMaxCount += 1;
        }
        this.curAttackAnimSpeed = 1;
        this.attackAnimTime = 0;
        this.attacksAge = 0;
        this.lastAttack = false;
        this.curUseAnimName = "attack";
		
		// The caster stays under manual handling with control locked until cancelSkill restores
		// it.
		mRole.roleSpclState = enuRoleSpclMode.myHandle;
		this.mRole.mPlayerCurRot = footManLogic.FOOTMAN_BASEROT_MAX - 0.5f;
		mRole.setCtrlRoleSkillNoControl(true);
	}

	public override void cancelSkill()
	{
		// Control is restored only when the skill is cancelled mid-shoot; other states return
		// untouched.
		if(this.state != xdSkillNpc.skillState.skillShoot)
			return;
		
		//恢复角色状态
		mRole.autoChgSpeedAnmi = true;
		mRole.roleSpclState = enuRoleSpclMode.nl;
		mRole.setCtrlRoleSkillNoControl(false);
	}

	public override bool skillShootUpdate()
	{
		// Cleared every frame while the combo runs; cancelSkill turns it back on.
		this.mRole.autoChgSpeedAnmi = false;
		this.attackAnimTime = this.mRole.getCurSpcActStateTime();
		
		//判断最后一击结束技能
		if(this.attackCount > this.attackMaxCount)
		{
			// After the final blow has started, the knockback fires once the action time is below
			// length × (1 − skillTimePot), e.g. 2 × (1 − 0.3) = 1.4 s.
			this.attackAnimTimePotTime = this.mRole.AnimSkillObject.length
				- (this.skillTimePot * this.mRole.AnimSkillObject.length);
			if(this.attackAnimTime < this.attackAnimTimePotTime)
				this.attacksAge = 0;
		}else
		if(this.attackAnimTime < 1e-05f)
		{
			// attacksAge counts down only once the current action's time is near zero, so each
			// slash waits for the previous one to finish.
			this.attacksAge -= Time.deltaTime;
		}
		
		if(this.attacksAge < 1e-05f)
		{
			// attackCount below the limit means another quick slash. At the limit comes the final
			// blow, and above it the knockback.
			if(this.attackCount < this.attackMaxCount)
			{
				//攻击表现
				if(this.baofa1Fx)
				{
					mRole.setHitFx(mRole,this.baofa1Fx.name,0);
				}
				//1.
				Vector3 vAttack;
				// Aims at the target while it is valid, otherwise straight ahead.
				if(this.mSkillTargetLg && 
					!this.mSkillTargetLg.mRecycleFlag && 
					!this.mSkillTargetLg.isRoleDead())
				{
					vAttack = this.mSkillTargetLg.footMan.transform.position - mRole.footMan.transform.position;
				}else
				{
					vAttack = mRole.footMan.transform.forward;
				}
				vAttack.y = 0f;
				vAttack.Normalize();
				
				//上斜90度 竖直方向斩击伤害有5度准度区间
				float attackDregeArc = this.skillEffectRange[1] * 0.5f;
				//技能距离
				float attackDis = this.skillEffectRange[2];
				
				//获取可能作用的对象范围 - zone
				this.lgList.Clear();
				for(int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count;i++)
				{
					xdMapZoneSpc.zoneObjectTyp obk = sceneZoneManager.inst.zoneRBObjList[i];
					xdBaseRoleLogic tarLg = (xdBaseRoleLogic)obk.ftLg;

					// Skips the caster as well as dead, recycled and building roles.
					if(!tarLg || tarLg.isRoleDead() || tarLg.mRecycleFlag || tarLg.isRealBuild() || obk == mRole.selfInZone)
					  continue;

					if(goSkillEffFan0(tarLg,mRole,tarLg.footMan.transform.position,vAttack,attackDis,attackDregeArc)
						&& goSkillConfirmEffectRelative(tarLg))
					{
						lgList.Add(tarLg);
					}
				}
				
				this.mSkillNeighbourCount = this.lgList.Count;
				
				//2
				for(int j = 0; j < this.lgList.Count; j++)
				{
					xdBaseRoleLogic kkk = this.lgList[j];
					if(kkk != null)
					{
						this.goSkillEff(kkk,direnbeijizhongFx,null);
					}
				}
				
				//处理攻击动画
				//此处的攻击动作在内置动画上修改3次效果，攻击动画的播放速度
				mRole.setFootManActStop();
				AnimationState attAnim = mRole.setFootManAct("attack",true,false,attackAnimSpeed);
				this.attackAnimTime = attAnim.length;
				// Speed is the clip length over each slash's share of 1.15 s. A 0.8 s clip with 4
				// slashes gives 0.8 / 0.2875 ≈ 2.78. A limit of 0 never reaches this branch, so
				// there is no division by zero.
				this.attackAnimTotalTimeSpeed = attAnim.length / (attackAnimTotalTime / this.attackMaxCount);
				attAnim.speed = this.attackAnimTotalTimeSpeed;
				this.curAttackAnimSpeed = attAnim.speed;
				this.attacksAge = this.attacksCDTime;
				this.curUseAnimName = "attack";
				
				//3
				this.attackCount++;
			}else
			{
				if(!this.lastAttack)
				{
					//最后一击
					if(this.zuihouQishi0Fx)
					{//气派地震效果
						mRole.setHitFx(mRole,this.zuihouQishi0Fx.name,1);
					}
					
					if(this.zuihouQishi1Fx)
					{
						//气派扩散效果
						mRole.setShootFx(mRole,this.zuihouQishi1Fx.name,0);
					}

					mRole.setFootManActStop();
					AnimationState attAnim = mRole.setFootManAct(this.zuihouGongjiDonghua,true,false,1.3f);
					// This clip is registered as the role's skill animation because the time-point
					// check at the top reads its length on later frames.
					this.mHaveAnim = true;
					this.mRole.AnimSkillObject = attAnim;
					this.mRole.AnimSkill = this;
					this.attackAnimTime = attAnim.length;
					this.curAttackAnimSpeed = attAnim.speed;
					this.attacksAge = this.attacksCDTime;
					this.curUseAnimName = this.zuihouGongjiDonghua;
					
					this.lastAttack = true;
					// Lifts the count above the limit, so later updates take the time-point
					// branch.
					this.attackCount++;
				}else
				{
					//最后振开动作
					//伤害距离和伤害计算在skillEffectRange位置3
					//处理震开移动
					this.mRole.selfInZone.openViewWithTargetOffset = true;
					// The two-unit forward offset is switched on around the range test and
					// switched off again after the hits.
					this.mRole.selfInZone.viewWithTargetOffset = mRole.footMan.transform.forward * 2;
					
					//处理攻击判断
					bool bIsHitMe = false;
					
					// range[3] is the knockback radius around the caster, with no angle limit.
					float rg_Apply = skillEffectRange[3];
	                this.lgList.Clear();
					for(int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count;i++)
					{
						xdMapZoneSpc.zoneObjectTyp obk = sceneZoneManager.inst.zoneRBObjList[i];
						xdBaseRoleLogic tarLg = (xdBaseRoleLogic)obk.ftLg;

						if(!tarLg || tarLg.isRoleDead() || tarLg.mRecycleFlag || tarLg.isRealBuild() || obk == mRole.selfInZone)
					    	continue;
						
						if(mRole.isViewWithTargetGrid(tarLg.selfInZone,mRole.selfInZone,rg_Apply)
						   && goSkillConfirmEffectRelative2(tarLg))
						{
							//斩击范围内，而且在起始角度左右摆一下 ！
							lgList.Add(tarLg);
						}
					}
					
					this.mSkillNeighbourCount = this.lgList.Count;
					for(int j = 0; j < this.lgList.Count; j++)
					{
						xdBaseRoleLogic kkk = this.lgList[j];
						if(kkk != null)
						{
							bIsHitMe = this.goSkillEff2(kkk,null,null);
							
							if(bIsHitMe)
							{
								if(this.zuihouDirenbeijizhongFx)
								{
									//伤害到的人被震开效果
									mRole.setHitFx(kkk,this.zuihouDirenbeijizhongFx.name,1);
								}
								
								//击中对象产生缓移位置
								Vector3 vBeHitP = kkk.transform.position - this.mRole.footMan.transform.position;
								vBeHitP.y = 0f;
								// Each hit role is sent three units away from the caster along the
								// flattened direction, measured from its foot position, with a
								// zero-damage info.
								vBeHitP = vBeHitP.normalized * 3;
								vBeHitP += kkk.footMan.transform.position;
								kkk.setRoleFlyForward(null,this.mRole.selfInZone,vBeHitP,true,new xdRolePropSpc.xdDamageInfo(0f,xdRolePropSpc.xdDamageTyp.normal,xdRolePropSpc.xdDamageAttackTyp.physical));
							}
						}
					}
					
					this.mRole.selfInZone.openViewWithTargetOffset = false;
					
					if(this.zuihouQiLuodi0Fx)
					{
						//气派扩散效果
						mRole.setShootFxNoBind(mRole,this.zuihouQiLuodi0Fx.name,0);
					}
					
					if(this.zuihouQiLuodi1Fx)
					{
						//气派扩散效果
						mRole.setHitFxNoBind(mRole,this.zuihouQiLuodi1Fx.name,0);
					}
					
					//抖动镜头
					sceneZoneManager.inst.shakeMainCamera();
					
					// Returning false ends the combo; every other path returns true to keep it
					// updating.
					return false;
				}
			}
		}
		return true;
	}

} //xdSkillSeriesBlade end 
