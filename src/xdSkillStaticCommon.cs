/*
 * Aura skill that attaches buffers to qualifying roles and strips them when its owner dies.
 * initSkill registers onNewRole for role creation and reads the aura filters from
 * skillEffectRange. onNewRole buffs the owner, buffs other new roles when the aura covers a group,
 * and sweeps all existing roles whenever the owner itself is created. Each buffer gets parentSkill
 * set to this skill so onRoleDead can find and destroy it.
 */
using System.Collections.Generic;
using UnityEngine;
using xdRolePropSpc;

// 光环技能模块，其实只实现buffer的挂载而已，这个类比较简单

public class xdSkillStaticCommon : xdSkillBase
{
	bool isQunti=false;
	int gongjiStyle=0;//0表示全部，1表示近战，2表示远程
	const int checkCount=3;
	int[] zhongzu=new int[checkCount];
	int[] zhiye=new int[checkCount];
	public xdSkillStaticCommon()
	{
	}

	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillStaticCommon skillStatic=(xdSkillStaticCommon)cpSkb;
	}

	public override void initSkill()
	{
		xdBattleSceneLeader.inst.funcByRoleCreateList.Add(onNewRole);

		// 设定光环的作用范围。
		// isQunti为true表示一次作用一片，false为单一作用
		isQunti=skillEffectRange[0]>0f ? true : false;

		// 再从skillEffectRange[1,3]中取得应用buff的目标的种族特征。
		int index=1+checkCount;
		// Slots 1..3 fill zhongzu[0..2] and slots 4..6 fill zhiye[0..2], so skillEffectRange needs
		// at least 8 entries.
		int clearK=1;
		for(int j=0;clearK<index;clearK++,j++)
		{
			zhongzu[j]=(int)skillEffectRange[clearK];
		}

		// 再从skillEffectRange[4,6]中取得应用buff的目标的职业特征。
		int index2=1+checkCount*2;
		index=clearK;
		for(int j=0;index<index2;index++,j++)
		{
			zhiye[j]=(int)skillEffectRange[index];
		}

		// 再从skillEffectRange[7]中取得应用buff的目标的攻击特征。
		gongjiStyle = (int)skillEffectRange[index2];
	}
	
	public override void onDestorySelf()
	{
		xdBattleSceneLeader.inst.funcByRoleCreateList.Remove(onNewRole);
	}
	
	/// <summary>
	/// A role must pass all three filters. In each three-slot filter a slot matches when it is 0,
	/// equals the role's value, or is 100 and the role's value equals the owner's. For attack style
	/// the check compares gongjiStyle with rpShootAttack plus 1, so rpShootAttack 0 gives 1.
	/// </summary>
	bool isNeedBuffer(xdBaseRoleLogic lg)
	{
		bool b_flag=false;

		// 检测种族应用
		for(int k=0;k<checkCount;k++)
		{
			if(zhongzu[k]==0 || (zhongzu[k]!=0 && lg.propIO.race==zhongzu[k]) || (zhongzu[k]==100 && lg.propIO.race == mRole.propIO.race))
			{
				b_flag=true;
				break;
			}
		}

		// 检测职业特征。
		if(b_flag)
		{
			b_flag=false;
			for(int k=0;k<checkCount;k++)
			{
				if(zhiye[k]==0 || (zhiye[k]!=0 && lg.propIO.career==zhiye[k]) || (zhiye[k]==100 && lg.propIO.career == mRole.propIO.career))
				{
					b_flag=true;
					break;
				}
			}
			if(b_flag)
			{
				// 最后检测攻击特征。
				int att = (int)lg.propIO.getBaseProp(enuXdRoleProp.rpShootAttack) + 1;
				if(gongjiStyle==0 || (gongjiStyle!=0 && gongjiStyle==att))	//0表示全部，1表示近战，2表示远程
				{
					b_flag=true;
				}
				else
				{
					b_flag=false;
				}
			}
		}
		return b_flag;
	}


	public void onNewRole(xdBaseRoleLogic newRole)
	{	
		// 如果有一个新创建的角色，就判断它是否需要挂载本技能创造出的光环。
		if(newRole==mRole)
		{
			// 如果是技能所归属的角色本身，就给自己挂载光环，只需要挂载一次
			if(isNeedBuffer(newRole) && goSkillEff(newRole,null,null,1))
			{
				xdBaseRoleBuffer bufferObj1 = getSkill1EffectCreateBuffer();
				if(bufferObj1 != null)
				{
					bufferObj1.parentSkill = this;
				}
	
				// 虚拟皇室特殊处理
				xdSkillBase VRYYSkillModule = mRole.getModuleNameInAllSkill("xdSkillbdShenlinzhixue");
				// For this pair of skills, the first property of the second effect's first buff
				// becomes (quality-1)*400 before effect 2 is applied; quality 3 gives 800.
				if(VRYYSkillModule != null && skTpl.className == "xdSkillbdShengmingyuhe")
				{
					xdSkillEffect vryyEffObj = spell2EffList[0];
					buffData bufferObjData = vryyEffObj.effTplIf.list_buff[0];
					bufferObjData.list_prop[0].calcValue = (VRYYSkillModule.skTpl.quality-1)*400f;

					// 重新获取buff的hp属性

					if(goSkillEff2(newRole,null,null,1))
					{
						bufferObj1 = getSkill2EffectCreateBuffer();
						if(bufferObj1 != null)
						{
							bufferObj1.parentSkill = this;
						}
					}
				}
			}

			// 添加死亡时删除自己施加的buff的函数
			bool b_flag=true;
			xdBaseRoleLogic.funcByDead tofind = null;
			for(int i=0;i<mRole.nXzFuncByDeadList.Count;i++)
			{
				tofind = mRole.nXzFuncByDeadList[i];
				if(tofind == onRoleDead)
				{
					b_flag=false;
					break;
				}
			}
			if(b_flag)
			{
				mRole.nXzFuncByDeadList.Add(onRoleDead);	
			}
		}

		if(isQunti && newRole!=mRole)
		{
			if(isNeedBuffer(newRole) && goSkillEff(newRole,null,null,1))
			{
				xdBaseRoleBuffer bufferObj = getSkill1EffectCreateBuffer();
				if(bufferObj != null)
				{
					bufferObj.parentSkill = this;
				}
			}
		}

		// 如果是群体的光环并且是自己发生了转图，那么要把场景里其余的已存在角色都判断一遍，以决定要不要施加buff
		if(isQunti && newRole==mRole)
		{
			List<xdMapZoneSpc.zoneObjectTyp> tol = sceneZoneManager.inst.zoneRBObjList;//不包含包含的递归物体的ZONEOBJECT
			xdMapZoneSpc.zoneObjectTyp itZo;
			for(int j=0;j<tol.Count;j++)
			{
				itZo = tol[j];
				xdBaseRoleLogic it = (xdBaseRoleLogic)itZo.ftLg;
				// Dead, recycled and real-building roles are skipped, as is the owner itself.
				if(!it || it.isRoleDead() || it.mRecycleFlag || it.isRealBuild() || itZo==mRole.selfInZone)
				{
					continue;
				}
				
				if(isNeedBuffer(it) && goSkillEff(it,null,null,1))
				{
					xdBaseRoleBuffer bufferObj = getSkill1EffectCreateBuffer();
					if(bufferObj != null)
					{
						bufferObj.parentSkill = this;
					}
				}
			}

			tol = sceneZoneManager.inst.zoneRBObjBackList;// 包含包含的递归物体的ZONEOBJECT
			for(int j=0;j<tol.Count;j++)
			{
				itZo = tol[j];
				xdBaseRoleLogic it = (xdBaseRoleLogic)itZo.ftLg;
				if(!it || it.isRoleDead() || it.mRecycleFlag || it.isRealBuild() || itZo==mRole.selfInZone)
				{
					continue;
				}
				
				if(isNeedBuffer(it) && goSkillEff(it,null,null,1))
				{
					xdBaseRoleBuffer bufferObj = getSkill1EffectCreateBuffer();
					if(bufferObj != null)
					{
						bufferObj.parentSkill = this;
					}
				}
			}
		}
	}

	// 如果自己死了就要删除自己施加过的所有的buff
	public void onRoleDead(xdBaseRoleLogic whoDead,bool liveOrDead)
	{
		if(whoDead==mRole && liveOrDead==false)
		{
			// 恢复所有角色的挂载
			List<xdMapZoneSpc.zoneObjectTyp> tol = sceneZoneManager.inst.zoneRBObjList;//不包含包含的递归物体的ZONEOBJECT
			xdMapZoneSpc.zoneObjectTyp itZo;
			for(int j=0;j<tol.Count;j++)
			{
				itZo = tol[j];
				xdBaseRoleLogic it = (xdBaseRoleLogic)itZo.ftLg;
				if(!it || it.isRoleDead() || it.mRecycleFlag || it.isRealBuild())
				{
					continue;
				}
				List<xdBaseRoleBuffer> allMyBuf = it.mStaticBufferList;
				// i is not advanced after onDestroy2, so that call must take the buffer out of
				// mStaticBufferList, or the loop meets the same buffer again.
				for(int i=0;i<allMyBuf.Count;)
				{
					xdBaseRoleBuffer thisBuf = allMyBuf[i];
					if(thisBuf.parentSkill != null && thisBuf.parentSkill == this)
					{
						thisBuf.onDestroy2();
						continue;
					}
					i++;
				}
			}
		}
	}

	public override bool skillShootUpdate()
	{				
		return false;
	}
}
