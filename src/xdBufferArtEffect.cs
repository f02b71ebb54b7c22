/*
 * Applies one buff's visual effect to a role according to artType, reading its settings from
 * stringParam and floatparam, and removes it again in destroySelf. Texture and color overrides use
 * a per-role stack whose front entry is the one shown; role scaling keeps one chained event per
 * role in a static list. annceBufferRoleTrans reapplies the effect, and rebackArtEffectBefore
 * restores every registered override and event at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class xdBufferArtEffect :MonoBehaviour
{
	public List<string> stringParam = new List<string>();
	public List<float> floatparam = new List<float>();

	public bool used = false;
	public int updateState = 0;
	public artEffectType artType;

	public xdBaseRoleLogic mLg;
	processAeMaterialTex mPamt;
	processAeMaterialColor mPamc;
	xdMapZoneSpc.xdFx curFx;
	

	/// <summary>
	/// Every override and scale event in use across all roles, so rebackArtEffectBefore can restore
	/// them together.
	/// </summary>
	public static List<processArtEffectEvt> paeeList = new List<processArtEffectEvt>();
	public static List<processAeMaterialColor> pamcList = new List<processAeMaterialColor>();
	public static List<processAeMaterialTex> pamtList = new List<processAeMaterialTex>();
	/// <summary>
	/// Restores each entry, drops its back references, then empties all three lists.
	/// </summary>
	public static void rebackArtEffectBefore()
	{
		for (int i =0; i < paeeList.Count; i++)
		{
			processArtEffectEvt tem = paeeList[i];
			tem.immediateRestore();
			tem.whoEff = null;
			tem.prevOldEvt = null;
		}
		
		for (int i =0; i < pamtList.Count; i++)
		{
			processAeMaterialTex tem = pamtList[i];
			tem.immediateRestore();
			tem.whoEff = null;
			tem.tex = null;
		}
		
		for (int i =0; i < pamcList.Count; i++)
		{
			processAeMaterialColor tem = pamcList[i];
			tem.immediateRestore();
			tem.whoEff = null;
		}
		
		pamtList.Clear();
		pamcList.Clear();
		paeeList.Clear();
	}
	

	/// <summary>
	/// Must be called with the owning role before annceBufferRoleTrans or destroySelf, which read
	/// mLg; sets used when done.
	/// </summary>
	public void start(xdBaseRoleLogic lg)
	{
		mLg = lg;
		mPamt = null;
		mPamc = null;

		switch(artType)
		{
		case artEffectType.aet_change_material_tex:
		{
			Renderer re = mLg.FootManRenderer;
			if (re && stringParam.Count > 0)
			{
				// Texture is loaded from Resources at "tex/transTex" plus the first string.
				Texture2D tex = (Texture2D)Resources.Load("tex/transTex"+stringParam[0]);
				if (tex)
				{
					processAeMaterialTex pamt = new processAeMaterialTex();
					pamt.whoEff = this;
					pamt.tex = tex;
					pamt.immediateEvt();
					mPamt= pamt;

					// Inserting at index 0 makes the newest override the shown one; older ones
					// wait underneath.
					mLg.pamtList.Insert(0, pamt);
					pamtList.Add(pamt);
				}
			}
		}
			break;
		case artEffectType.aet_change_material_color:
		{
			Renderer re = mLg.FootManRenderer;
			if (re && floatparam.Count > 2)
			{
				// Needs at least three floats for RGB; alpha comes from a fourth if present, else
				// 1.
				Color color = new Color(floatparam[0], floatparam[1], floatparam[2], floatparam.Count > 3 ? floatparam[3] : 1.0f);
				processAeMaterialColor pamc = new processAeMaterialColor();
				pamc.whoEff = this;
				pamc.color = color;
				pamc.immediateEvt();
				mPamc= pamc;
				
				mLg.pamcList.Insert(0, pamc);
				pamcList.Add(pamc);
			}
		}

			break;
		case artEffectType.aet_play_fx:
		{
			if (floatparam.Count > 1 && stringParam.Count > 0)
			{
				// floatparam[0] below 1 picks a hit effect, otherwise a shoot effect;
				// floatparam[1] is truncated to a slot, e.g. 2.7 gives 2.
				int slot=(int)floatparam[1];
				if (floatparam[0] < 1.0f)
				{
					curFx = mLg.setHitFx(mLg, stringParam[0], slot);
				}else
				{
					curFx = mLg.setShootFx(mLg, stringParam[0], slot);
				}
				if (curFx !=null)
					curFx.setLoopPlay(-1);
				else
					Debug.LogError("创建buff错误： ");

			}
		}
			break;
		case artEffectType.aet_play_fx_nobind:
		{
			if (floatparam.Count > 1 && stringParam.Count > 0)
			{
				int slot=(int)floatparam[1];
				if (floatparam[0] < 1.0f)
				{
					curFx = mLg.setHitFxNoBind(mLg, stringParam[0], slot);
				}else
				{
					curFx = mLg.setShootFxNoBind(mLg, stringParam[0], slot);
				}
				if (curFx !=null)
					curFx.setLoopPlay(-1);
			}
		}
			break;
		case artEffectType.aet_play_model_anim:
		{
			if (floatparam.Count > 0 && stringParam.Count > 0)
			{
				mLg.setFootManAct(stringParam[0], true, false, floatparam[0]);
				// Counts animations played this way; destroySelf decrements it.
				mLg.noShowAllAnimPlayCount++;
			}
		}
			break;
		case artEffectType.aet_role_scale:
		{
			if (floatparam.Count > 1)
			{
				processArtEffectEvt oldEvt = null;
				processArtEffectEvt one;
				int i =0;
				int count = paeeList.Count;
				// Finds this role's existing scale event; i is kept so a replacement can go into
				// the same slot.
				for (;i < count;i++)
				{
					one = paeeList[i];
					if (one.whoEff.mLg == mLg)
					{
						oldEvt = one;
						break;
					}
				}
				
				if (oldEvt == null)
				{
					oldEvt = new processArtEffectEvt();
					oldEvt.whoEff = this;
					oldEvt.destMulSize = floatparam[0];
					oldEvt.toDestTime = floatparam[1];
					oldEvt.evtType = 0;
					oldEvt.start();
					paeeList.Add(oldEvt);
				}else
				{
					// Replaces the old event with one chained to it through prevOldEvt, resetting
					// the old event's state and its owner's updateState.
					oldEvt.whoEff.updateState = 0;
					oldEvt.evtUpdateState = 0;
					
					one = new processArtEffectEvt();
					one.whoEff = this;
					one.prevOldEvt = oldEvt;
					one.destMulSize = floatparam[0];
					one.toDestTime = floatparam[1];
					one.evtType = 0;
					one.start();
					
					paeeList[i] = one;
				}
				updateState = 1;
			}
		}
			break;
		}
		used = true;
	}

	public void annceBufferRoleTrans()
	{
		switch(artType)
		{
		case artEffectType.aet_change_material_tex:
		{
			if (mPamt != null)
			{
				int count = mLg.pamtList.Count;
				if (count > 0)
				{
					// Only the front override of the stack is reapplied; those underneath stay
					// hidden.
					bool mainOne = (mLg.pamtList[0] == mPamt);
					if (mainOne)
					{
						mPamt.immediateEvt();
					}
				}
			}
		}
			break;
		case artEffectType.aet_change_material_color:
		{
			if (mPamc != null)
			{
				int count = mLg.pamcList.Count;
				if (count > 0)
				{
					bool mainOne = (mLg.pamcList[0] == mPamc);
					if (mainOne)
					{
						mPamc.immediateEvt();
					}
				}
			}
		}
			break;
		case artEffectType.aet_play_fx:
		{
			if (curFx != null)
			{
				curFx.closeFx();
				if (floatparam.Count > 1 && stringParam.Count > 0)
				{
					int slot=(int)floatparam[1];
					if (floatparam[0] < 1.0f)
					{
						curFx = mLg.setHitFx(mLg, stringParam[0], slot);
						if (curFx !=null)
							curFx.setLoopPlay(-1);
					}else
					{
						curFx = mLg.setShootFx(mLg, stringParam[0], slot);
						if (curFx !=null)
							curFx.setLoopPlay(-1);
					}
				}
			}
		}
			break;
		case artEffectType.aet_play_fx_nobind:
		{
			if (curFx != null)
			{
				curFx.closeFx();
				
				if (floatparam.Count > 1 && stringParam.Count > 0)
				{
					int slot=(int)floatparam[1];
					if (floatparam[0] < 1.0f)
					{
						curFx = mLg.setHitFxNoBind(mLg, stringParam[0], slot);
						curFx.setLoopPlay(-1);
					}else
					{
						curFx = mLg.setShootFxNoBind(mLg, stringParam[0], slot);
						curFx.setLoopPlay(-1);
					}
				}
			}
		}
			break;
		case artEffectType.aet_play_model_anim:
		{
			if (floatparam.Count > 0 && stringParam.Count > 0)
			{
				// Temporarily zeroes the counter so the animation replays, then puts it back.
				int tempa = mLg.noShowAllAnimPlayCount;
				mLg.noShowAllAnimPlayCount = 0;
				mLg.setFootManAct(stringParam[0], true, false, floatparam[0]);
				mLg.noShowAllAnimPlayCount = tempa;
			}
		}
			break;
		}
	}
	

	

	/// <summary>
	/// Drops references only; effects are undone in destroySelf, not here.
	/// </summary>
	public void OnDestroy()
	{
		mLg = null;
		mPamt = null;
		mPamc = null;
		curFx = null;
	}
	public void destroySelf()
	{
		switch(artType)
		{
		case artEffectType.aet_change_material_tex:
			if (mPamt != null)
			{
				if (mLg.pamtList.Count > 0)
				{
					// One entry: restore the original and clear. Front entry: remove it and apply
					// the next one. Otherwise: remove it unseen.
					if (mLg.pamtList.Count < 2)
					{
						mLg.pamtList[0].immediateRestore();
						mLg.pamtList.Clear();
					}else if (mPamt == mLg.pamtList[0])
					{
						mLg.pamtList.RemoveAt(0);
						mLg.pamtList[0].immediateEvt();
					}else
					{
						mLg.pamtList.Remove(mPamt);
					}
					pamtList.Remove(mPamt);
				}
			}
			break;
		case artEffectType.aet_change_material_color:
			if (mPamc != null)
			{
				if (mLg.pamcList.Count > 0)
				{
					if (mLg.pamcList.Count < 2)
					{
						mLg.pamcList[0].immediateRestore();
						mLg.pamcList.Clear();
					}else if (mPamc == mLg.pamcList[0] )
					{
						mLg.pamcList.RemoveAt(0);
						mLg.pamcList[0].immediateEvt();
					}else
					{
						mLg.pamcList.Remove(mPamc);
					}
					pamcList.Remove(mPamc);
				}
			}
			break;
		case artEffectType.aet_play_fx:
			if (curFx != null)
			{
				curFx.closeFx();
				curFx = null;
			}
			break;
		case artEffectType.aet_play_fx_nobind:
			if (curFx != null)
			{
				curFx.closeFx();
				curFx = null;
			}
			break;
		case artEffectType.aet_play_model_anim:
		{
			// Undoes the count from start and returns the model to its root action.
			mLg.noShowAllAnimPlayCount--;
			mLg.setFootManAct(footManLogic.enuFootManAct.root);
		}

			break;
		case artEffectType.aet_role_scale:
		{
			if (floatparam.Count > 1)
			{
				processArtEffectEvt oldEvt = null;
				processArtEffectEvt one;
				int i = 0;
				int count = paeeList.Count;
				bool exitsZoom = false;
				for (; i < count; i++)
				{
					one = paeeList[i];
					if (one.whoEff.mLg == mLg)
					{
						// If the role's current event is a scale-up (type 0) from another buff, no
						// restore event is queued and that buff's scale remains.
						if (one.evtType == 0 && one.whoEff != this)
						{
							exitsZoom = true;
						}
						oldEvt = one;
						break;
					}
				}
				if (!exitsZoom)
				{
					if (oldEvt == null)
					{
						oldEvt = new processArtEffectEvt();
						oldEvt.whoEff = this;
						oldEvt.destMulSize = floatparam[0];
						oldEvt.toDestTime = floatparam[1];
						// Type 1 marks a restore event, where type 0 in start marks a scale-up.
						oldEvt.evtType = 1;
						oldEvt.start();
						paeeList.Add(oldEvt);
					}
					else
					{
						oldEvt.whoEff.updateState = 0;
						oldEvt.evtUpdateState = 0;
						
						one = new processArtEffectEvt();
						one.whoEff = this;
						one.prevOldEvt = oldEvt;
						one.destMulSize = floatparam[0];
						one.toDestTime = floatparam[1];
						one.evtType = 1;
						one.start();
						
						paeeList[i] = one;
					}
				}
				updateState = 1;
			}
		}
			break;
		}
		used = false;
	}
}
