/*
 * Shows the skill rows of one hero. SetShowHeroMsg looks the hero up by real id, first among the
 * package heroes and then among the fighting ones. UpQualityUIupdate then fills one row per skill
 * in list order and hides the rows past the hero's skill count.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///   英雄技能面板: 显示当前英雄的技能名和等级; 技能品质升级后刷新
/// </summary>
public class lgSkillMag : MonoBehaviour
{
	public static lgSkillMag ins = null;

	public UISkillInfoMag[] SkillInfoList = new UISkillInfoMag[0];	// 每个技能一行

	HeroCard_CBMsg ShowHeroMsg;
	normalRoleBase ShowRoledata;

	void Awake()
	{
		ins = this;
	}

	void OnDestroy()
	{
		// Only cleared when this instance is the registered one, so a newer panel that already set
		// ins stays reachable.
		if(ins == this)
		{
			ins = null;
		}
	}

	public void SetShowHeroMsg(HeroCard_CBMsg msg)
	{
		ShowHeroMsg = msg;
		ShowRoledata = FindHero(msg.real_Id);
		UpQualityUIupdate();
	}

	// 点了另一个英雄头像
	public void ChoseBabyHeadInfo()
	{
		SetShowHeroMsg(lgHeroDefine.inst.ShowHeroMsg);
	}

	public void UpQualityUIupdate()
	{
		// When no hero is found, the rows keep whatever they showed before.
		if(ShowRoledata == null || ShowRoledata.list_skill == null)
		{
			return;
		}
		for(int i = 0; i < SkillInfoList.Length; i++)
		{
			if(SkillInfoList[i] == null)
			{
				continue;
			}
			skillData sk = (i < ShowRoledata.list_skill.Count) ? ShowRoledata.list_skill[i] : null;
			SkillInfoList[i].gameObject.SetActive(sk != null);
			if(sk != null)
			{
				SkillInfoList[i].SetSkillName(sk);
				SkillInfoList[i].SetSkillLevel(sk.lvl);
			}
		}
	}

	normalRoleBase FindHero(int realId)
	{
		List<normalRoleBase> list = lgHeroDefine.inst.GetHeroListInPackage();
		for(int i = 0; i < list.Count; i++)
		{
			if(list[i] != null && list[i].prop.real_id == realId)
			{
				return list[i];
			}
		}
		list = teamMgr.Ins.get_fight_babys();
		for(int i = 0; i < list.Count; i++)
		{
			if(list[i] != null && list[i].prop.real_id == realId)
			{
				return list[i];
			}
		}
		return null;
	}
}
