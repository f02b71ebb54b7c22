/*
 * Ground-area buff that repeatedly applies a list of skill effects to roles inside its shape. init
 * builds the effects and art settings once from an area template. start places the area, binds the
 * builder's final properties and picks the shape test. update advances the timers and, on each
 * pulse, gathers every eligible role before applying effects to them, then closes the buff once
 * its lifetime ends. The used flag, updateFlag and the pulse timer gate every call.
 */
using UnityEngine;
using System.Collections.Generic;
using xdMapZoneSpc;
using xdRolePropSpc;
namespace xdSkill;

public class xdTerrainBuffer
{
	public delegate bool funcRtJudgment(xdBaseRoleLogic roleLg);
	
	public areaBuffBase tmpData;
	float lifeAge;
	float dotAge;
	
	Vector3	mPos = Vector3.zero;
	Quaternion mRot = Quaternion.identity;

	roleBehaviorEventInner mRbe = new roleBehaviorEventInner();
	public List<xdSkillEffect> effList = new List<xdSkillEffect>(0);
	
	terrainBufferArtSetting artSetting;
	xdMapZoneSpc.xdFx qishiFx; //气柱特效
	public bool used = false;
	public bool userCtrl = false;
	
	funcRtJudgment rtJudgeFunc;
	/// <summary>
	/// Roles hit in the current pulse. It is filled completely before any effect runs, so each
	/// effect can be given the target count.
	/// </summary>
	List<xdBaseRoleLogic> lgList = new List<xdBaseRoleLogic>(0);
	
	xdBaseRoleLogic mWhoBuildLg;
	public bool updateFlag = false;
	
	public bool ignoreRealBuildCheck = false;
	
	public int userDefineEffectCount = 0;
	
	public float lifeAddTime = 0f; //生存时间额外增加

	public void init(areaBuffBase _tmpData)
	{
		tmpData = _tmpData;
		
		mRbe.setPropIO(new xdRolePropIOPut());
		
		int cnt = tmpData.list_skill_effect.Count;
		for (int i = 0; i < cnt; ++i)
		{
			skillEffectData sed = tmpData.list_skill_effect[i];
			xdSkillEffect xskEff = new xdSkillEffect();
			
			xskEff.start(sed, mRbe);
			xskEff.parentListIdx = -1;
			xskEff.hurtSort = 1;
			effList.Add(xskEff);
		}
		
		// The asset is loaded from Resources under terrainBuffFxSetting by the template's
		// art_effect name; if it is missing, artSetting is null and every effect spawn is skipped.
		artSetting = (terrainBufferArtSetting)Resources.Load("terrainBuffFxSetting/"+tmpData.art_effect, typeof(terrainBufferArtSetting));
	}
	
	public void destroySelf()
	{
		closeBuff();

		// After this the instance needs init again before start, since the template and effects
		// are gone.
		artSetting = null;
		tmpData = null;

		effList.Clear();
	}

	public void start(xdBaseRoleLogic roleLg, Vector3 pos, Quaternion rot)
	{
		used = true;
		mPos = pos;
		mRot = rot;
		
		dotAge = 0f;
		lifeAddTime = 0f;
		lifeAge = 0;
		qishiFx = null;
		
		mWhoBuildLg = roleLg;
		
		// Only the local pos is snapped to ground height for the column effect; mPos keeps the
		// given y for the area tests.
		pos.y = footManLogic.getFootManBestHigh2(pos);
		
		xdRolePropSpc.xdRoleProp xrp = roleLg.propIO.getFinalProp();
		
		mRbe.setProp(xrp);
		
		int cnt = effList.Count;
		for(int i=0; i<cnt; ++i)
		{
			xdSkillEffect xse = effList[i];
			xse.mRbfRole = roleLg;
		}
		
		if(artSetting && artSetting.terrainFx) //气柱光环特效
			qishiFx = xdMapZoneSpc.xdFx.applyFx(artSetting.terrainFx.name, null, null, pos, Vector3.one, rot, true, -1);

		// Any area_type other than 2 uses the circle test.
		switch(tmpData.area_type)
		{
		case 1: //圆形只判断圆心
		default:
			rtJudgeFunc = isInCycle;
			break;
		case 2: //矩形
			rtJudgeFunc = isInRect;
			break;
		}
	}
	
	public void update(bool realUpdate)
	{
		if(!used)
			return;
		// Returns early while updateFlag is true; neither start nor anything else in this class
		// sets it back to false.
		if(updateFlag)
			return;
		updateFlag = true;
		
		// Timers advance even when realUpdate is false, so a pulse that comes due during skipped
		// frames fires on the next real update.
		lifeAge += Time.deltaTime;
		dotAge -= Time.deltaTime;
		
		if(!realUpdate)
			return;
		
		// dotAge starts at 0, so the first real update pulses at once. With dotTime 1 and
		// sustainTime 5, it pulses about every second until lifeAge reaches 5.
		if(dotAge <= 0) //可以放技能了
		{
			if(artSetting && artSetting.terrainCycleFx) //每段攻击特效
				xdMapZoneSpc.xdFx.applyFx(artSetting.terrainCycleFx.name, null, null, mPos, Vector3.one, mRot, true, 1);
			
			bool isHit;
			xdMapZoneSpc.zoneObjectTyp zRb;
			List<xdMapZoneSpc.zoneObjectTyp> lst = sceneZoneManager.inst.zoneRBObjList; //获得区域RB列表
			lgList.Clear();
			for(int i=0; i<lst.Count; ++i)
			{
				zRb = lst[i];
				xdBaseRoleLogic roleLg = (xdBaseRoleLogic)zRb.ftLg;
				
				if(!roleLg)
					continue;
				if(roleLg.isRoleDead())
					continue;
				if(roleLg.isRealBuild() && !ignoreRealBuildCheck)
					continue;
				if(roleLg.mRecycleFlag)
					continue;
				
				if(rtJudgeFunc(roleLg))
				{
					if(goSkillConfirmEffectRelative(roleLg))
						lgList.Add(roleLg);
				}
			}
			
			for(int z=0; z<lgList.Count; ++z)
			{
				xdBaseRoleLogic roleLg = lgList[z];
				
				if(roleLg != null)
				{					
					isHit = false;
					xdSkillEffect xskEff;
					
					int cnt = effList.Count;
					// A positive userDefineEffectCount applies only that many leading effects
					// instead of all of them.
					if(userDefineEffectCount > 0)
					{
						cnt = userDefineEffectCount;
					}
					
					for(int i=0; i<cnt; ++i)
					{
						xskEff = effList[i];
						
						isHit |= xskEff.effect(roleLg, lgList.Count);
					}
				
					if(isHit && artSetting && artSetting.hitRoleFx) //角色被命中特效
						roleLg.setHitFx(roleLg, artSetting.hitRoleFx.name, 1);
				}					
			}
			
			dotAge = tmpData.dotTime;
		}
		
		// The pulse check runs first, so a pulse that is due in the closing frame still fires.
		if(lifeAge >= tmpData.sustainTime+lifeAddTime) //生存时间结束
		{
			closeBuff();
		}
	}

	/// <summary>
	/// A role qualifies if at least one effect accepts it; update uses this to filter targets
	/// before any effect is applied.
	/// </summary>
	public bool goSkillConfirmEffectRelative(xdBaseRoleLogic effLg) //驻地的攻击条件判断
	{
		if(!effLg)
			return false;
		
		bool isHit = false;
		xdSkillEffect xskEff;
		
		int cnt = effList.Count;
		for(int i=0; i<cnt; ++i)
		{
			xskEff = effList[i];
			isHit |= xskEff.confirmEffectRelative(effLg);
		}
		
		return isHit;
	}
	
	public void closeBuff()
	{
		used = false;
		if(qishiFx != null)
		{
			qishiFx.closeFx();
			qishiFx = null;
		}
	}

	private bool isInCycle(xdBaseRoleLogic roleLg)
	{
		// list_param[0] is the radius, measured from mPos.
		float rl = tmpData.list_param[0];
		
		return xdSkillBase.isInCycle(roleLg, this.mPos, rl);
	}
	
	private bool isInRect(xdBaseRoleLogic roleLg)
	{
		return false;
	}
	
	/// <summary>
	/// Returns false only when all four corners lie within r of cycPos and the four points r along
	/// each edge direction from cycPos lie within the matching half-length of newCenter; otherwise
	/// it returns true.
	/// </summary>
	public bool isCycleAndRectHit(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3,
		Vector3 cycPos, float r)
	{
		Vector3 v1 = p0 - p1;
		Vector3 v2 = p0 - p2;
		
		Vector3 pt1 = v1.normalized * r;
		Vector3 pt2 = (cycPos - pt1);
		pt1 = pt1 + cycPos;
		
		Vector3 vt1 = (v2.normalized * r);
		Vector3 vt2 = cycPos - vt1;
		vt1 = vt1 + cycPos;
		
		Vector3 offPt0 = p0 - cycPos;
		Vector3 offPt1 = p1 - cycPos;
		Vector3 offPt2 = p2 - cycPos;
		Vector3 offPt3 = p3 - cycPos;
		
		float l1 = v1.magnitude * 0.5f;
		float l2 = v2.magnitude * 0.5f;
		
		Vector3 newCenter = p1 + (v1.normalized * l1) + (p1 + (v2.normalized * l2));
		pt1 = pt1 - newCenter;
		pt2 = pt2 - newCenter;
		vt1 = vt1 - newCenter;
		vt2 = vt2 - newCenter;
		
		if( r > offPt0.magnitude && r > offPt1.magnitude && r > offPt2.magnitude && r > offPt3.magnitude &&
			l1 > pt1.magnitude && l1 > pt2.magnitude && 
			l2 > vt1.magnitude && l2 > vt2.magnitude
		)
		{
			return false;
		}
		else
		{
			return true;
		}
		
	}
}
