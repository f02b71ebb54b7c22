/*
 * Switches the caster between three rage stages by remaining health. Each update compares the
 * health ratio with three thresholds. When the stage changes, clearBuff removes the old stage's
 * looping effect and buffs, and then the new stage's effect group and looping effect are applied.
 * Buffs with template IDs 77 to 79 are tagged with this skill as parent, which is how clearBuff
 * finds them later. cancelSkill clears both buffs and effect, while onDestorySelf only closes the
 * effect.
 */
using UnityEngine;

public class xdSkillKuangzhanshixue : xdSkillBase 
{
	public GameObject baofa0Fx = null;
	public GameObject baofa1Fx = null;
	public GameObject baofa2Fx = null;
	
	private int curJieduan = 0;
	/// <summary>
	/// Looping effect of the active stage; closed and nulled whenever the stage is cleared.
	/// </summary>
	private xdMapZoneSpc.xdFx curJieduanFxInst = null;
	
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillKuangzhanshixue skTar = (xdSkillKuangzhanshixue )cpSkb;
		this.baofa0Fx = skTar.baofa0Fx;
		this.baofa1Fx = skTar.baofa1Fx;
		this.baofa2Fx = skTar.baofa2Fx;
	}
	
	public override void initSkill()
	{
	}
	
	public override void onDestorySelf()
	{
		if(curJieduanFxInst != null)
		{
			curJieduanFxInst.closeFx();
			curJieduanFxInst = null;
		}
	}
	
	public override bool skillShootUpdate()
	{
		int lastJieduan = 0;
		// Current health over base health, e.g. 300 of 1000 gives 0.3.
		float xue = (float)(mRole.propIO.getAgeHealthProp() / mRole.propIO.getBaseHealthProp());
		
		// Thresholds are checked from the lowest first and assume range[0] ≥ range[1] ≥ range[2].
		// With 0.6, 0.4 and 0.2, a ratio of 0.3 gives stage 2, and a ratio above 0.6 gives stage
		// 0.
		if(xue <= skillEffectRange[2])
		{
			lastJieduan = 3;
		}else
		if(xue <= skillEffectRange[1])
		{
			lastJieduan = 2;
		}else
		if(xue <= skillEffectRange[0])
		{
			lastJieduan = 1;
		}
		
		if(lastJieduan != curJieduan)
		{
			//技能级别变化了，处理buff
			clearBuff();

			curJieduan = lastJieduan;
			
			if(curJieduan > 0)
			{
				
				switch(curJieduan)
				{
				// Stage n applies effect group n - 1 to the caster itself and attaches that
				// stage's looping effect.
				case 1:
					//处理技能对应添加的buff
					goSkillEff(mRole,0,null);
					//处理技能的特效挂载
					if(this.baofa0Fx)
					{
						this.curJieduanFxInst = mRole.setHitFx(mRole,this.baofa0Fx.name,3);
						this.curJieduanFxInst.setLoopPlay();
					}
					break;
					
				case 2:
					//处理技能对应添加的buff
					goSkillEff(mRole,1,null);
					//处理技能的特效挂载
					if(this.baofa1Fx)
					{
						this.curJieduanFxInst = mRole.setHitFx(mRole,this.baofa1Fx.name,3);
						this.curJieduanFxInst.setLoopPlay();
					}
					break;
				case 3:
					//处理技能对应添加的buff
					goSkillEff(mRole,2,null);
					//处理技能的特效挂载
					if(this.baofa2Fx)
					{
						this.curJieduanFxInst = mRole.setHitFx(mRole,this.baofa2Fx.name,3);
						this.curJieduanFxInst.setLoopPlay();
					}
					break;
				default:
					break;
			}
			
			//处理buff标记   狂战者的buff是狂怒 迅击,基础(1)+精调(1|2|3)
			//buff Tpl ID = 77  78 79这里做判断
				xdBaseRoleBuffer buff;
				for(int i = 0;i < mRole.mBufferList.Count;i++)
				{
					buff = mRole.mBufferList[i];
					
					// Every 77–79 buff on the role is tagged, whatever added it, so the next stage
					// change removes all of them.
					if(buff.buffTplBd.ID == 77 || buff.buffTplBd.ID == 78 || buff.buffTplBd.ID == 79)
					{
						buff.parentSkill = this;
					}
				}
				
			}
		}

		// Returns false on every call, whatever the stage.
		return false;
	}
	
	
	private void clearBuff()
	{
		if(curJieduanFxInst != null)
		{
			curJieduanFxInst.closeFx();
			curJieduanFxInst = null;
		}
		
		xdBaseRoleBuffer buff;
		
		// i advances only past buffs that are kept, so the loop relies on onDestroy taking the
		// buff out of mBufferList.
		for(int i = 0;i < mRole.mBufferList.Count;)
		{
			buff = mRole.mBufferList[i];
			
			if(buff.parentSkill != null && buff.parentSkill == this)
			{
				buff.onDestroy();
			}else
			{
				++i;
			}
		}
		
		// Resetting to stage 0 means the next update after cancelSkill re-applies the stage
		// matching current health.
		curJieduan = 0;
	}
	
	public override void cancelSkill()
	{
		clearBuff();
	}
} //xdSkillKuangzhanshixue end  
