/*
 * Cleaves the main target and up to range[2] other roles in a forward sector. skillShoot picks the
 * direction, walks the zone list counting sector candidates against the cap, and applies the hit
 * to the accepted ones. It always applies the hit to mSkillTargetLg last. startSkill plays the
 * wind-up effect.
 */
using UnityEngine;

public class xdSkillShunpizhan : xdSkillBase 
{
	public GameObject qishouFx;
	public GameObject baofadianFx;
	public GameObject beijizhongFx;
	
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillShunpizhan skTar = (xdSkillShunpizhan )cpSkb;
		this.qishouFx = skTar.qishouFx;
		this.baofadianFx = skTar.baofadianFx;
		this.beijizhongFx = skTar.beijizhongFx;
	}
	
	public override void startSkill()
	{
		if(this.qishouFx)
		{
			mRole.setHitFx(mRole,this.qishouFx.name,1);
		}
	}
	
	public override void skillShoot()
	{
		if(this.baofadianFx)
		{
			mRole.setHitFxNoBind(mRole,this.baofadianFx.name,0);
		}
		
		Vector3 vAttack;
		if(this.mSkillTargetLg && 
		   !this.mSkillTargetLg.isRoleDead() && 
		   !this.mSkillTargetLg.mRecycleFlag && 
		   !this.mSkillTargetLg.isRealBuild())
		{
			vAttack = this.mSkillTargetLg.footMan.transform.position - mRole.footMan.transform.position;
		}else
		{
			vAttack = mRole.footMan.transform.forward;
		}
		vAttack.y = 0f;
		vAttack.Normalize();
		
		//上斜90度 竖直方向斩击伤害有5度准度区间
		float attackDis = this.skillEffectRange[0];
		float attackDregeArc = this.skillEffectRange[1] * 0.5f;
		
		//处理调取效果数确定
		int pkCount = (int)this.skillEffectRange[2];
		lgList.Clear();
		for(int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count;i++)
		{
			if(pkCount < 1)
			   break;

			xdMapZoneSpc.zoneObjectTyp obk = sceneZoneManager.inst.zoneRBObjList[i];
			xdBaseRoleLogic tarLg = (xdBaseRoleLogic)obk.ftLg;

			// The main target is skipped here because it is hit separately at the end.
			if(!tarLg || 
			   tarLg.isRoleDead() || 
			   tarLg.mRecycleFlag || 
			   tarLg.isRealBuild() || 
			   obk == mRole.selfInZone ||
				tarLg == mSkillTargetLg)
			   continue;
			
			if(goSkillEffFan0(tarLg,mRole,tarLg.footMan.transform.position,vAttack,attackDis,attackDregeArc))
			{
               if(goSkillConfirmEffectRelative(tarLg))
				{
					lgList.Add(tarLg);
				}
				
				pkCount--;
			}
		}
		
		// The extra one counts the main target.
		this.mSkillNeighbourCount = this.lgList.Count + 1;

		for(int j = 0; j < this.lgList.Count; j++)
		{
			xdBaseRoleLogic ksLg = this.lgList[j];
			if(ksLg != null)
			{
				this.goSkillEff(ksLg,this.beijizhongFx,null);
			}
		}
		// The main target is hit outside the cap and without the sector or relation checks.
		this.goSkillEff(mSkillTargetLg,this.beijizhongFx,null);
	}
	
	public override void cancelSkill()
	{

	}
} //xdSkillShunpizhan end 
