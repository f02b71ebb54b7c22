using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Mail module of the main screen: the three mail lists of mailMgr as the mail UI shows them,
/// their read state (kept per player in PlayerPrefs as the highest read id of each list) and the
/// mail window's opening and closing.
/// </summary>
public class lgMailMag : MonoBehaviour
{
	public lgMailUiMag MyMailUiMag;

	public List<mailBase> SysMailList
	{
		get { return mailMgr.Ins.list_sys; }
	}

	public List<mailBase> AwardMailList
	{
		get { return mailMgr.Ins.list_reward; }
	}

	public List<mailBase> LeaveMsgMailList
	{
		get { return mailMgr.Ins.list_player; }
	}

	private int[] readMaxId = new int[4];	//按ShowMailType_：已读的最大邮件ID

	void Awake()
	{
		if (MyMailUiMag == null)
		{
			MyMailUiMag = GetComponentInChildren<lgMailUiMag>();
		}
	}

	/// <summary>
	/// Loads the saved read state of the current player, before the first mail request.
	/// </summary>
	public void IniMailMag()
	{
		for (int type = 1; type <= 3; type++)
		{
			readMaxId[type] = PlayerPrefs.GetInt(saveKey(type), 0);
		}
	}

	public int GetSysMailMaxId()
	{
		return maxId(SysMailList);
	}

	public int GetAwardMailMaxId()
	{
		return maxId(AwardMailList);
	}

	public int GetLeaveMsgMailMaxId()
	{
		return maxId(LeaveMsgMailList);
	}

	/// <summary>
	/// After the server's mail reply: mails up to the saved read id count as read.
	/// </summary>
	public void CB_UpdataMailInfo()
	{
		applyRead(SysMailList, (int)ShowMailType_.t_sys);
		applyRead(LeaveMsgMailList, (int)ShowMailType_.t_LeaveMsg);
		UpdataMailMag();
	}

	/// <summary>
	/// Refreshes the open mail window and its unread marks from the lists.
	/// </summary>
	public void UpdataMailMag()
	{
		if (MyMailUiMag != null && MyMailUiMag.gameObject.activeInHierarchy)
		{
			MyMailUiMag.UpdataShowUi();
			MyMailUiMag.UpdataShowNTip();
		}
	}

	public bool CheckNoReadSysMail()
	{
		return hasNoRead(SysMailList);
	}

	public bool CheckNoReadAwardMail()
	{
		return hasNoRead(AwardMailList);
	}

	public bool CheckNoReadLeaveMsgMail()
	{
		return hasNoRead(LeaveMsgMailList);
	}

	/// <summary>
	/// Drops the mails whose lifetime (validTime, 0 for ever) is over.
	/// </summary>
	public void CheckDelMail()
	{
		int now = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
		Predicate<mailBase> expired = delegate(mailBase m) { return m.validTime > 0 && m.bornTime + m.validTime <= now; };
		SysMailList.RemoveAll(expired);
		AwardMailList.RemoveAll(expired);
		LeaveMsgMailList.RemoveAll(expired);
	}

	/// <summary>
	/// Marks every mail of the list (ShowMailType_ value) read and saves the highest id.
	/// </summary>
	public void WriteToSave(int type)
	{
		List<mailBase> list = getList(type);
		for (int i = 0; i < list.Count; i++)
		{
			list[i].is_open = true;
		}
		readMaxId[type] = Math.Max(readMaxId[type], maxId(list));
		PlayerPrefs.SetInt(saveKey(type), readMaxId[type]);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Oldest first; the window lists from the end, so the newest shows on top.
	/// </summary>
	public void SortAwardMailList()
	{
		AwardMailList.Sort(delegate(mailBase a, mailBase b) { return a.bornTime.CompareTo(b.bornTime); });
	}

	/// <summary>
	/// The list index of the reward mail just claimed, or -1.
	/// </summary>
	public int RewardSucc(int reward_id)
	{
		return AwardMailList.FindIndex(delegate(mailBase m) { return m.id == reward_id; });
	}

	/// <summary>
	/// Deletes the mail of the id from the first list that holds it: system, player, reward.
	/// </summary>
	public void CB_SendDel(int Mail_id, int InListPosid)
	{
		Predicate<mailBase> isIt = delegate(mailBase m) { return m.id == Mail_id; };
		if (SysMailList.RemoveAll(isIt) > 0)
		{
			return;
		}
		if (LeaveMsgMailList.RemoveAll(isIt) > 0)
		{
			return;
		}
		AwardMailList.RemoveAll(isIt);
	}

	/// <summary>
	/// The window has played its closing tween.
	/// </summary>
	public void CB_ColseMailUI()
	{
		MyMailUiMag.CloseUI();
	}

	/// <summary>
	/// Opens the mail window on a new message to the player.
	/// </summary>
	public void OpenLeaveMsgUI(int world_id, string name)
	{
		MyMailUiMag.OpenUI();
		MyMailUiMag.ShowReplyUI(world_id, name);
	}

	private List<mailBase> getList(int type)
	{
		if (type == (int)ShowMailType_.t_award)
		{
			return AwardMailList;
		}
		if (type == (int)ShowMailType_.t_LeaveMsg)
		{
			return LeaveMsgMailList;
		}
		return SysMailList;
	}

	private string saveKey(int type)
	{
		return "mail_read_" + type + "_" + dotaClient.Ins.get_player_uuid();
	}

	private void applyRead(List<mailBase> list, int type)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].id <= readMaxId[type])
			{
				list[i].is_open = true;
			}
		}
	}

	private static int maxId(List<mailBase> list)
	{
		int max = 0;
		for (int i = 0; i < list.Count; i++)
		{
			max = Math.Max(max, list[i].id);
		}
		return max;
	}

	private static bool hasNoRead(List<mailBase> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (!list[i].is_open)
			{
				return true;
			}
		}
		return false;
	}
}
