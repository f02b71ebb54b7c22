/*
 * A repeated-strike skill driven by skillShootUpdate. skillShoot sets jiantaMaxCount, puts the
 * caster in myHandle special mode, and clears the counters. Whenever attacksAge counts down to
 * zero, a new strike starts: the animation is played, attacksAge is reset to attacksCDTime, and
 * haveHit is armed. In single mode, strikes alternate between two animations and two claw effects.
 * A strike lands once its elapsed fraction passes skillTimePot. In single mode it hits
 * mSkillTargetLg; otherwise it hits every qualifying role within skillEffectRange[2] and shakes
 * the camera. cancelSkill undoes the special mode during the shoot phase.
 */
using UnityEngine;
public class xdSkillJianta : xdSkillBase
{
    public GameObject			qishouFx;
    public GameObject			baofadianFx;
    public GameObject			caitaFx;
    public GameObject			direnbeijizhongFx;
	public GameObject			zhuahengFx1;
	public GameObject			zhuahengFx2;
    public string				jiantaAnimName="common";
    public string				jiantaAnimName2="common";
	public Vector3				offsetPos1 = Vector3.zero;
	public Vector3				offsetPos2 = Vector3.zero;
    public float				attackAnimSpeed=2.0f;
    /// <summary>
    /// Private, so only its default or the copy in onCopyData sets it.
    /// </summary>
    private float				attacksCDTime=0.5f;
    public bool					single;
	
    private float				attacksAge;
	private int					jiantaCount;
	private int					jiantaMaxCount;
    private bool				haveHit;
    private bool				bitRight;
	
	public xdSkillJianta()
	{
	}
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillJianta	tplSkill = (xdSkillJianta)cpSkb;
		qishouFx = tplSkill.qishouFx;
		baofadianFx = tplSkill.baofadianFx;
		caitaFx = tplSkill.caitaFx;
		direnbeijizhongFx = tplSkill.direnbeijizhongFx;
		jiantaAnimName = tplSkill.jiantaAnimName;
		jiantaAnimName2 = tplSkill.jiantaAnimName2;
		zhuahengFx1 = tplSkill.zhuahengFx1;
		zhuahengFx2 = tplSkill.zhuahengFx2;
		single = tplSkill.single;
		attackAnimSpeed = tplSkill.attackAnimSpeed;
		attacksCDTime = tplSkill.attacksCDTime;
		setIsShootFaceTarget(false);
	}
	
	public override void startSkill()
	{
		if(qishouFx) mRole.setHitFx(mRole, qishouFx.name, 1);
	}
    /// <summary>
    /// 执行技能
    /// </summary>
	public override void skillShoot()
	{
		if(baofadianFx) mRole.setHitFx(mRole, baofadianFx.name);
		
        // Both ranges are truncated to integers before use. For example, 3 and 1 at quality 3 give
        // 3 + 1 * 2 = 5 strikes.
        jiantaMaxCount = (int)skillEffectRange[0] + (int)skillEffectRange[1] * (skTpl.quality - 1);
        if (jiantaMaxCount < 1) jiantaMaxCount = 1;
        //公共技能3单位，贱踏超人，连续攻击次数+1
        xdSkillBase skb = mRole.getModuleNameInAllSkill("xdSkillbdShanmaijuren");
        if(null != skb && skTpl.className == "xdSkillJianta" && skb.skTpl.quality>3)
		{
            jiantaMaxCount += 1;
		}
		mRole.roleSpclState = enuRoleSpclMode.myHandle;
		mRole.mPlayerCurRot = footManLogic.FOOTMAN_BASEROT_MAX - 0.5f;
        haveHit = false;
        jiantaCount = 0;
        bitRight = false;
	}
	public override void cancelSkill()
	{
        if (state != xdSkillNpc.skillState.skillShoot) return;
        mRole.autoChgSpeedAnmi = true;
		mRole.roleSpclState = enuRoleSpclMode.nl;
	}
	public override bool skillShootUpdate()
	{
		if(jiantaCount > jiantaMaxCount)
		{

		}
		else
		{
			// The countdown is clamped at zero so the start check below can compare it against a
			// small threshold.
			attacksAge -= Time.deltaTime;
			if(attacksAge < 0) attacksAge = 0;
			if(haveHit)
			{
				// This gives the fraction of the current strike already elapsed. For example, with
				// attacksCDTime 0.5 and attacksAge 0.2, the fraction is 0.6, so the strike lands
				// if skillTimePot is 0.5.
				float	skillTimePotTmp = 1-attacksAge/attacksCDTime;
				if(skillTimePotTmp > skillTimePot)
				{
					if(caitaFx) mRole.setHitFx(mRole, caitaFx.name);
                    if (!single)
                    {
                        float effectRange = skillEffectRange[2];
                        lgList.Clear();
                        for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
                        {
                            xdMapZoneSpc.zoneObjectTyp roleItem = sceneZoneManager.inst.zoneRBObjList[i];
                            xdBaseRoleLogic _role = (xdBaseRoleLogic)roleItem.ftLg;
                            if ((null == _role) || _role.isRoleDead() || _role.mRecycleFlag || _role.isRealBuild()) continue;//死亡或不存在的角色
                            if (roleItem == mRole.selfInZone) continue;
                            if (isInCycle(_role, mRole.footMan.transform.position, effectRange) && goSkillConfirmEffectRelative(_role))
                            {
                                lgList.Add(_role);
                            }
                        }
                        mSkillNeighbourCount = lgList.Count;
                        for (int i = 0; i < lgList.Count; i++)
                        {
                            xdBaseRoleLogic _mbrl = lgList[i];
                            if (_mbrl != null)
                            {
                                goSkillEff(_mbrl, this.direnbeijizhongFx);
                            }
                        }
                        sceneZoneManager.inst.shakeMainCamera();
                    }
                    else
                    {
                        goSkillEff(mSkillTargetLg, direnbeijizhongFx);
                    }
					// Disarming here makes each started strike land at most once.
					haveHit=false;
				}
			}
		}
        
        if (attacksAge < 0.00001f)
        {
			if(jiantaCount < jiantaMaxCount)
			{
                mRole.setFootManActStop();
                if (!single)
                {
                    AnimationState preanim = mRole.setFootManAct(jiantaAnimName, true, false, attackAnimSpeed);
                }
                else
                {
					// bitRight starts false, so the first single strike uses offsetPos2,
					// zhuahengFx2 and jiantaAnimName2. Later strikes alternate.
					if(bitRight)
					{
						Vector3 zhuahengPos = mRole.footMan.transform.position + offsetPos1;
						if(zhuahengFx1!=null)
						{
							Vector3			scale = Vector3.one;
							scale.Set(1.2f, 1.2f, 1.2f);
							xdMapZoneSpc.xdFx	fx = xdMapZoneSpc.xdFx.applyFx(this.zhuahengFx1.name, null, null, zhuahengPos, scale, mRole.footMan.transform.rotation, true, 1);
						}
					}
					else
					{
						Vector3 zhuahengPos = mRole.footMan.transform.position + offsetPos2;
						if(zhuahengFx2!=null)
						{
							Vector3			scale = Vector3.one;
							scale.Set(1.2f, 1.2f, 1.2f);
							xdMapZoneSpc.xdFx	fx = xdMapZoneSpc.xdFx.applyFx(this.zhuahengFx2.name, null, null, zhuahengPos, scale, mRole.footMan.transform.rotation, true, 1);
						}
					}
                    AnimationState preanim = mRole.setFootManAct(bitRight ? jiantaAnimName : jiantaAnimName2, true, false, attackAnimSpeed);
                    bitRight = !bitRight;
                }
                // The cooldown, landing flag and counter are set together, so each started strike
                // has exactly one landing window.
                attacksAge = attacksCDTime;
                haveHit = true;
				jiantaCount++;
			}
			else
			{
				// Once every strike has started and the last cooldown has run out, returning false
				// ends the shoot phase.
				return false;
			}
        }
        return true;
	}
}
