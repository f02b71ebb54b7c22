using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Whether an item may be used, on the player or on a hero, by its use condition, and the notices
/// shown after a use. The codes match the server's: 0 usable, 1 level too low, 2 not enough
/// repute, 3 not enough merit, 4 not enough diamonds, 5 not usable at all, 6 no such target.
/// </summary>
public class itemUseHandle
{
	static itemUseHandle _ins = null;
	public static itemUseHandle Ins
	{
		get
		{
			if (_ins == null)
			{
				_ins = new itemUseHandle();
			}
			return _ins;
		}
	}

	int judge(itemBase item, normalRoleBase target)
	{
		itemData data = item.itemRef;
		// is_can_use 0 is usable, as the inventory panel reads it (UIInventoryLeftMag.SetIsCanUse).
		if (data == null || data.is_can_use != 0)
		{
			return 5;
		}

		heroBase me = dotaClient.Ins.theMe;
		switch (data.condition_type)
		{
			case itemDefine.item_use_condition.iuc_me_lvl:
				return me.lvl >= data.limit_param ? 0 : 1;
			case itemDefine.item_use_condition.iuc_me_baby_lvl:
				if (target == null)
				{
					return 6;
				}
				return target.lvl >= data.limit_param ? 0 : 1;
			case itemDefine.item_use_condition.iuc_renown:
				return me.repute >= data.limit_param ? 0 : 2;
			case itemDefine.item_use_condition.iuc_exploit:
				return me.merit >= data.limit_param ? 0 : 3;
			case itemDefine.item_use_condition.iuc_diamond:
				return me.diamond >= data.limit_param ? 0 : 4;
		}
		return 0;
	}

	/// <summary>
	/// target_uuid "0" is the player; any other is a hero of the pack.
	/// </summary>
	public int jugde_item_user(itemBase item, string target_uuid)
	{
		normalRoleBase target = dotaClient.Ins.theMe;
		if (target_uuid != "0")
		{
			target = babyPackMgr.Ins.findBabyInPackOrFight(target_uuid);
		}
		return judge(item, target);
	}

	public int ask_Can_use_for_baby(normalRoleBase baby, itemBase item, int count)
	{
		return judge(item, baby);
	}

	/// <summary>
	/// real_id 0 is the player, whose use goes to the server at once (itemPackMgr.do_me_useItem
	/// shows it); any other is the hero with that role id: an exp item's exp is given to it here,
	/// and the caller queues the item in EatExpProxy, which asks the server and takes its result
	/// (or rolls the exp back).
	/// </summary>
	public int useItem(int real_id, itemBase item, int count)
	{
		normalRoleBase target = dotaClient.Ins.theMe;
		if (real_id != 0)
		{
			target = babyPackMgr.Ins.get_baby_by_realid_SB(real_id);
		}
		int ret = judge(item, target);
		if (ret == 0 && real_id == 0)
		{
			gameModule.ask_me_use_item("0", item.itemRef.id, count);
		}
		else if (ret == 0 && (item.itemRef.using_type == itemDefine.item_using_type.iut_exp_card || item.itemRef.using_type == itemDefine.item_using_type.iut_exp_ball))
		{
			target.addExp((int)(item.itemRef.using_param * count));
		}
		return ret;
	}

	public void show_use_item_info(int item_uuid, int count)
	{
		itemPackObj<itemBase> obj = itemPackMgr.Ins.findItem(item_uuid);
		string name = (obj != null && obj.item_data.itemRef != null) ? obj.item_data.itemRef.name : item_uuid.ToString();
		NoticeMsg.Ins.CallNoticeMsg1Prefab(name + " x" + count.ToString(), 0);
	}

	public void show_zhd_use_info(rewardContent content)
	{
		List<string> parts = new List<string>();
		if (content.coin > 0) parts.Add("coin +" + content.coin);
		if (content.diamand > 0) parts.Add("diamond +" + content.diamand);
		if (content.exp > 0) parts.Add("exp +" + content.exp);
		if (content.sta > 0) parts.Add("sta +" + content.sta);
		if (content.merit > 0) parts.Add("merit +" + content.merit);
		if (content.repute > 0) parts.Add("repute +" + content.repute);
		if (content.soul > 0) parts.Add("soul +" + content.soul);
		for (int i = 0; i < content.itemList.Count; i++)
		{
			itemPackObj<itemBase> obj = content.itemList[i];
			string name = obj.item_data.itemRef != null ? obj.item_data.itemRef.name : obj.uuID.ToString();
			parts.Add(name + " x" + obj.count);
		}
		NoticeMsg.Ins.CallNoticeMsg1Prefab(string.Join(", ", parts.ToArray()), 0);
	}
}
