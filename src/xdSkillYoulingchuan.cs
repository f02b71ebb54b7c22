/*
 * Launches a ship-carrying projectile that starts behind the caster, skillEffectRange[0] back
 * along the line to the target, and flies level to the target's feet. During the flight each unit
 * it touches gets the second effect set once. When the flight ends, onAmmoHit plays an explosion,
 * closes the looping marker and trail effects, and applies the first effect set to qualifying
 * units within skillEffectRange[1] of the landing point. It then leaves the ship model behind to
 * play its "down" animation. Per-cast data (hit list, flight direction, effect instances) sits in
 * parallel lists addressed by the ammo's userData, and ship models are pooled in shipObjectList
 * and reused once detached and idle.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class xdSkillYoulingchuan : xdSkillBase
{
	public GameObject baofaFx0;
	public GameObject beijizhongFx0;
	public GameObject bindShipModule;
	public GameObject targetPosFx;
	public GameObject bindShipFx;
	public GameObject shipBoomFx;
	
	public float offsetHeight = 2.0f;
	
	List<List<xdBaseRoleLogic>> hitedListList = new List<List<xdBaseRoleLogic>>();
	/// <summary>
	/// Pool of ship instances: a ship parented to an ammo is in flight, and a parentless one whose
	/// animation has stopped is free.
	/// </summary>
	List<GameObject> shipObjectList = new List<GameObject>();
	GameObject shipObjectIns;
	List<Vector3> runDirList = new List<Vector3>();
	List<xdMapZoneSpc.xdFx> targetPosFxInstList = new List<xdMapZoneSpc.xdFx>();
	List<xdMapZoneSpc.xdFx> bingShipFxInstList = new List<xdMapZoneSpc.xdFx>();
	
	public override void onDestorySelf(){
		shipObjectIns = null;
	}
	
	public override void onCopyData(xdSkillBase cpSkb){
		xdSkillYoulingchuan sk = (xdSkillYoulingchuan)cpSkb;
		baofaFx0 = sk.baofaFx0;
		beijizhongFx0 = sk.beijizhongFx0;
		bindShipModule = sk.bindShipModule;
		targetPosFx = sk.targetPosFx;
		bindShipFx = sk.bindShipFx;
		shipBoomFx = sk.shipBoomFx;
		offsetHeight = sk.offsetHeight;
		// The ship prefab is loaded here, so onCopyData must run before skillShoot instantiates
		// it.
		shipObjectIns = Resources.Load("Model/" + bindShipModule.name) as GameObject;
	}
	
	public override void startSkill(){
	}
	
	public override void skillShoot(){
		
		if(baofaFx0){
			mRole.setShootFx(mRole,baofaFx0.name,0);
		}
		List<xdBaseRoleLogic> singleMissHitList = new List<xdBaseRoleLogic>();
		hitedListList.Add(singleMissHitList);
		int hitListIndex = hitedListList.Count - 1;
		Vector3 diff = mSkillTargetLg.footMan.transform.position - mRole.footMan.transform.position;
		diff.y = 0.0f;diff.Normalize();
		runDirList.Add(diff);
		// Example: caster at the origin, target at (10,0,0) and range[0] 4 give a start of
		// (-4,0,0) before its height is set.
		Vector3 vs = (-diff)*skillEffectRange[0] + mRole.footMan.transform.position;
		Vector3 ve = mSkillTargetLg.footMan.transform.position;
		// Both ends get the ground height under the start plus offsetHeight, so the flight stays
		// level.
		float flyHigh = footManLogic.getFootManBestHigh2(vs) + offsetHeight;
		vs.y = ve.y = flyHigh;
		// Speed comes from range[3], raised to at least 1.0; the hit-check radius is range[2].
		xdAmmo ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole,vs,ve,string.Empty,null,skillEffectRange[3]<1.0f?1.0f:skillEffectRange[3],xdRolePropSpc.xdDamageInfo.def,null);
		ammo.funcHandleCheckHit = onAmmoHit;
		ammo.checkHitRange = skillEffectRange[2];
		ammo.avgSpeed = true;
		ammo.setAvgApplyManHigh(true);
		ammo.userData = hitListIndex;
		
		
		if(targetPosFx){
			xdMapZoneSpc.xdFx fx = xdMapZoneSpc.xdFx.applyFx(targetPosFx.name,null,null,ve,Vector3.one,Quaternion.identity,true,1);
			// An instance is added only when the prefab is set; onAmmoHit closes these by userData
			// under the same condition, so the lists stay in step with hitedListList.
			targetPosFxInstList.Add(fx);
			fx.setLoopPlay(-1);
		}
		
		if(bindShipFx){
			xdMapZoneSpc.xdFx fx = xdMapZoneSpc.xdFx.applyFx(bindShipFx.name,null,null,Vector3.one,Vector3.one,Quaternion.identity,true,1);
			bingShipFxInstList.Add(fx);
			fx.setLoopPlay(-1);
			fx.pc.gameObject.transform.parent = ammo.geroy.transform;
			fx.pc.gameObject.transform.localScale = Vector3.one;
			fx.pc.gameObject.transform.localPosition = Vector3.zero;
			fx.pc.gameObject.transform.localRotation = Quaternion.AngleAxis(-90,Vector3.right);
		}
		GameObject ship = null;
		// Every free ship is deactivated and the first one found is reused; a new instance is
		// created only when none is free.
		for(int i=0;i<shipObjectList.Count;++i){
			GameObject ob = shipObjectList[i];
			if(ob.transform.parent == null && ob.animation.isPlaying == false){
				ob.SetActive(false);
				if(ship == null){
					ship = ob;
				}
			}
		}
		if(ship == null){
			ship = GameObject.Instantiate(shipObjectIns) as GameObject;
			shipObjectList.Add(ship);
		}
		ship.transform.parent = ammo.geroy.transform;
		// onAmmoHit finds the ship under the ammo by this name.
		ship.name = "ammo_ship";
		ship.transform.localPosition = Vector3.zero;
		ship.transform.localRotation = Quaternion.identity;
		ship.SetActive(true);
		// Sampling the "down" clip at time zero and then disabling it poses the ship at that
		// clip's first frame while it flies.
		AnimationState aniSta = ship.animation["down"];
		if(aniSta){
			aniSta.enabled = true;
			aniSta.weight = 1.0f;
			aniSta.time = 0f;
			ship.animation.Sample();
			aniSta.enabled = false;
		}
	}
	
	bool onAmmoHit(xdAmmo hitAmmo,xdBaseRoleLogic hitWho,xdBaseRoleLogic whoHitMe){
		List<xdBaseRoleLogic> hitedList = hitedListList[hitAmmo.userData];
		if(hitWho != null){
			for(int i=0;i<hitedList.Count;++i){
				if(hitedList[i] == hitWho){
					return true;
				}
			}
			goSkillEff2(hitWho,null,null);
			hitedList.Add(hitWho);
		}else{
			if(shipBoomFx){
				xdMapZoneSpc.xdFx.applyFx(shipBoomFx.name,null,null,hitAmmo.lastPos,Vector3.one,Quaternion.identity,true,1);
			}
			if(bindShipFx){
				bingShipFxInstList[hitAmmo.userData].closeFxInner();
			}
			if(targetPosFx){
				targetPosFxInstList[hitAmmo.userData].closeFxInner();
			}
			
			List<xdMapZoneSpc.zoneObjectTyp> playerList = sceneZoneManager.inst.zoneRBObjList;
			xdMapZoneSpc.zoneObjectTyp zp;
			xdBaseRoleLogic hitPlayer;
			float effEnd = skillEffectRange[1];
			
			lgList.Clear();
			for(int i=0;i<playerList.Count;++i){
				zp = playerList[i];
				hitPlayer = (xdBaseRoleLogic)zp.ftLg;
				if(hitPlayer == null || hitPlayer.isRoleDead() || hitPlayer.isRealBuild() || hitPlayer.mRecycleFlag){
					continue;
				}
				// Landing targets are tested in a circle of radius range[1] around the ammo's last
				// position.
				if(!xdSkillBase.isInCycle(hitPlayer,hitAmmo.lastPos,effEnd)){
					continue;
				}
				if(!goSkillConfirmEffectRelative(hitPlayer)){
					continue;
				}
				lgList.Add(hitPlayer);
			}
			mSkillNeighbourCount = lgList.Count;
			for(int i=0;i<lgList.Count;++i){
				hitPlayer = lgList[i];
				if(hitPlayer != null){
					xdSkillBase skBase = mRole.getModuleNameInAllSkill("xdSkillbdShangjiangfengfan");
					if(skBase != null){
						// With the xdSkillbdShangjiangfengfan passive above quality 2, the second
						// entry of spell1EffList is set to add buff time with parameter 0.5 before
						// goSkillEff runs.
						if(skBase.skTpl.quality > 2){
							xdSkillEffect se = spell1EffList[1];
							se.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
							se.addSubOpParam1 = 0.5f;
						}
						if(skBase.skTpl.quality > 3){
							xdSkillEffect se = spell1EffList[1];
							se.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
							se.addSubOpParam1 = 0.5f;
						}
					}
					
					goSkillEff(hitPlayer,beijizhongFx0,null);
				}
			}
			
			GameObject ship = hitAmmo.geroy.transform.FindChild("ammo_ship").gameObject;
			Vector3 sp = ship.transform.position;
			Quaternion sq = ship.transform.rotation;
			Vector3 sforawrd = ship.transform.forward;
			// After the ship is detached, its localPosition is a world position, so writing back
			// the saved position keeps the ship where it was.
			ship.transform.parent = null;
			ship.transform.localPosition = sp;
			ship.transform.localRotation = Quaternion.identity;
			// The ship faces the stored flight direction of this cast, then is tilted about its
			// right axis before the down animation plays.
			ship.transform.forward = runDirList[hitAmmo.userData];
			ship.transform.RotateAround(ship.transform.right,1.5707952f);
			// While this clip plays, the pool loop in skillShoot treats the ship as busy.
			ship.animation.Play("down");
			
			hitedList.Clear();
			int sumCount = 0;
			for(int i=0;i<shipObjectList.Count;++i){
				if(shipObjectList[i].transform.parent != null){
					++sumCount;
				}
			}
			// The per-cast lists are cleared together only when no ship is still in flight,
			// which keeps indexes in step.
			if(sumCount < 1){
				hitedListList.Clear();
				runDirList.Clear();
				bingShipFxInstList.Clear();
				targetPosFxInstList.Clear();
			}
		}
		return true;
	}
}
