/*
 * Deals one sector strike. skillShoot aims at the current target if it is a live non-building
 * role, otherwise straight ahead. It then applies the hit effect to every role within grid
 * distance range[0] whose angle from that direction is under half of range[1]. onCopyData turns on
 * facing the target before the shot.
 */
using UnityEngine;

public class xdSkillShidu : xdSkillBase
{
	public GameObject qishouFx;
	public GameObject baofadianFx;
	public GameObject beiJiZhongFx;
	
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillShidu skTar = (xdSkillShidu )cpSkb;
		this.qishouFx = skTar.qishouFx;
		this.baofadianFx = skTar.baofadianFx;
		this.beiJiZhongFx = skTar.beiJiZhongFx;
		setIsShootFaceTarget(true);//setIsShootFaceTarget是否释放前转身自动面向目标       
	}
	
	public override void startSkill()
	{
	}
	
	public override void skillShoot()
	{
		if(this.baofadianFx)
		{
			mRole.setHitFx(mRole,this.baofadianFx.name,0);
		}
		
		// range[1] is the full sector width, so 60 allows 30 degrees on each side.
		float attackDregeArc = this.skillEffectRange[1] * 0.5f;
		float attackDis = this.skillEffectRange[0];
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
		// Only y is cleared; Vector3.Angle gives the same result without normalizing.
		vAttack.y = 0f;
		
		this.lgList.Clear();
		for(int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count;i++)
		{
			xdMapZoneSpc.zoneObjectTyp obk = sceneZoneManager.inst.zoneRBObjList[i];
			xdBaseRoleLogic tarLg = (xdBaseRoleLogic)obk.ftLg;

			if(!tarLg || tarLg.isRoleDead() || tarLg.isRealBuild() || tarLg.mRecycleFlag)
			   continue;
			
			Vector3 tag_vec = tarLg.transform.position - mRole.transform.position;
			float tag_arc = Vector3.Angle(vAttack,tag_vec.normalized);
			if(tag_arc < attackDregeArc 
					   && mRole.isViewWithTargetGrid(tarLg.selfInZone,mRole.selfInZone,attackDis)
					   && goSkillConfirmEffectRelative(tarLg))
			{
				//斩击范围内，而且在起始角度左右摆一下 ！
				lgList.Add(tarLg);
			}
		}
		
		// The neighbour count is set before any effect is applied.
		this.mSkillNeighbourCount = this.lgList.Count;
		for(int i = 0; i < lgList.Count; i ++)
		{
			xdBaseRoleLogic roleLogicTmp = lgList[i];
			if(roleLogicTmp != null)
			{
				goSkillEff(roleLogicTmp,this.beiJiZhongFx,null);
			}
		}
	}
	
	public override void cancelSkill()
	{

	}
} //xdSkillShidu end 
