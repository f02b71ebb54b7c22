/*
 * Strikes the selected enemy with the first effect set and a camera shake. It then applies the
 * second set to other enemies inside a rectangle stretching from the caster toward the target and
 * pushes each of them away. The rectangle's length and half-width and the push distance come from
 * skillEffectRange[0], [1] and [2] on each cast, and jisuan turns them into four ground-plane
 * corners for the rectangle test.
 */
using UnityEngine;
using System;

public class xdSkillYuanshipaoxiao : xdSkillBase
{
	public GameObject qishouFx;
	public GameObject baofadianFx;
	public GameObject baofadian2Fx;
	public GameObject beijizhongFx;
	public GameObject beijizhong2Fx;
	
	float HitLen = 1.0f;
	float HitBanJin = 1.0f;
	float HitBackLen = 3.0f;
	
	public override void onCopyData(xdSkillBase cpSkb){
		xdSkillYuanshipaoxiao sk = (xdSkillYuanshipaoxiao)cpSkb;
		qishouFx = sk.qishouFx;
		baofadianFx = sk.baofadianFx;
		baofadian2Fx = sk.baofadian2Fx;
		beijizhongFx = sk.beijizhongFx;
		beijizhong2Fx = sk.beijizhong2Fx;
		setIsShootFaceTarget(true);
	}
	
	public override void startSkill(){
		if(qishouFx){
			mRole.setHitFx(mRole,qishouFx.name,0);
		}
	}
	
	public override void skillShoot(){
		// Without a living target nothing plays, not even the release effects.
		if(this.mSkillTargetLg == null || this.mSkillTargetLg.isRoleDead() || this.mSkillTargetLg.mRecycleFlag){
			return;
		}
		HitLen = skillEffectRange[0];
		HitBanJin = skillEffectRange[1];
		HitBackLen = skillEffectRange[2];
		// The half-width is kept at 1.0 or more.
		if(HitBanJin < 1.0f){
			HitBanJin = 1.0f;
		}
		if(baofadianFx){
			mRole.setHitFxNoBind(mRole,baofadianFx.name,0);
		}
		if(baofadian2Fx){
			mRole.setHitFxNoBind(mRole,baofadian2Fx.name,0);
		}
		goSkillEff(this.mSkillTargetLg,beijizhongFx,null);
		
		sceneZoneManager.inst.shakeMainCamera();
		
		Vector3 bpos = mRole.footMan.transform.position;
		Vector3 bForward = mSkillTargetLg.footMan.transform.position - bpos;
		bForward.y = 0.0f;bForward.Normalize();
		
		Vector2[] corsz = jisuan(bpos,bForward,HitLen,HitBanJin);
		
		
		lgList.Clear();
		for(int i=0;i<sceneZoneManager.inst.zoneRBObjList.Count;++i){
			xdMapZoneSpc.zoneObjectTyp zp = sceneZoneManager.inst.zoneRBObjList[i];
			xdBaseRoleLogic hitPlayer = (xdBaseRoleLogic)zp.ftLg;
			if(hitPlayer == null || hitPlayer.isRoleDead() || hitPlayer.isRealBuild() || hitPlayer.mRecycleFlag || hitPlayer == this.mSkillTargetLg){
				continue;
			}
			// Only units in the against state relative to the caster are gathered.
			if(mRole.checkTargetRelative(hitPlayer) != xdRolePropSpc.enuXdCampState.against){
				continue;
			}
			if(!hitPlayer.isViewWithTargetGridRect(corsz[0],corsz[1],corsz[2],corsz[3])){
				continue;
			}
			if(!goSkillConfirmEffectRelative2(hitPlayer)){
				continue;
			}
			lgList.Add(hitPlayer);
		}
		mSkillNeighbourCount = lgList.Count;
		for(int i=0;i<lgList.Count;++i){
			xdBaseRoleLogic hitPlayer = lgList[i];
			if(hitPlayer != null){
				goSkillEff2(hitPlayer,beijizhong2Fx,null);
				
				Vector3 bposB = hitPlayer.footMan.transform.position - bpos;
				
				bposB.y = 0.0f;bposB.Normalize();
				
				// Push direction is the unit vector toward the unit plus the forward vector:
				// units straight ahead are pushed straight on, units off to the side forward and
				// outward.
				Vector3 vDir = bposB + bForward;
				
				// Each unit is pushed HitBackLen along vDir.
				roleByPushBackVec(null,hitPlayer,vDir,HitBackLen);
				
			}
		}
	}
	
	/// <summary>
	/// Builds the corners in the x/z plane: the side offset is the forward vector turned a quarter
	/// turn and scaled by kuandu, and the length is changdu. Example: mypos at the origin, vec
	/// (0,0,1), changdu 5 and kuandu 2 give dir (2,0) and corners (2,0), (-2,0), (-2,5), (2,5), a 4
	/// by 5 rectangle listed in order around its edge.
	/// </summary>
	public Vector2[] jisuan(Vector3 mypos,Vector3 vec,float changdu,float kuandu){
		Vector2 myPos2d = new Vector2(mypos.x, mypos.z);
		Vector2 dir = new Vector2(vec.z, -vec.x);
		dir = dir * kuandu;
		Vector2 jiaodu2 = -dir;
		Vector2 forward = new Vector2(vec.x * changdu, vec.z * changdu);
		Vector2 forwardAndSort = jiaodu2 + forward;
		Vector2 forwardAndLong = dir + forward;
		
		Vector2[] cors = new Vector2[4];
		cors[0] = dir + myPos2d;
		cors[1] = jiaodu2 + myPos2d;
		cors[2] = forwardAndSort + myPos2d;
		cors[3] = forwardAndLong + myPos2d;
		return cors;
	}
	
	public override void cancelSkill(){
	}
}
