/*
 * Drives a three-tab mailbox screen that shows the system, reward and private-message lists kept
 * by an lgMailMag, plus a detail panel for one mail. OpenUI picks a starting tab from the
 * lgMailMag checks, and UpdataShowUi highlights that tab's button and fills a reusable pool of
 * lgInfoItem rows sized by CheckListNum. Row and tab buttons call back by method name into
 * CB_ShowOneMail, CB_Award, CB_Reply and CB_MailSysBt. Those open the lazily created
 * lgOneMailInfoMag panel or send a reward request through mailMgr.Ins. A reward request's mail id
 * and row are held in NowRewardid and NowRewardInListPosid until CB_RewardFun answers.
 * GetRewardItemStr turns a rewardContent into colour-tagged "name x count" lines for the success
 * notice.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class lgMailUiMag : MonoBehaviour {
	public lgMailMag MyMailMag;
	/// <summary>
	/// Tab to draw on the next UpdataShowUi. OpenUI and CB_MailSysBt overwrite it before
	/// refreshing.
	/// </summary>
	public ShowMailType_ NowShowType = ShowMailType_.t_sys;
	
	private string SysName = string.Empty;
	private string AwardName = string.Empty;
	private string LeaveMsgName = string.Empty;
	
	/// <summary>
	/// Set by IniSome so that button callbacks and the unread tips are set up only on the first
	/// OpenUI.
	/// </summary>
	private bool iniUi = false;

	[System.NonSerializedAttribute] public GameObject MailPrefab = null;
	/// <summary>
	/// Pool of row items created by CheckListNum. Rows are only hidden when not needed, never
	/// destroyed, so the pool only grows.
	/// </summary>
	[System.NonSerializedAttribute] public List<lgInfoItem> MailList = new List<lgInfoItem>();

	/// <summary>
	/// Index 0 is the close button and indices 1 to 3 are the system, reward and message tabs.
	/// IniSome and UpdataShowUi rely on at least four entries.
	/// </summary>
	public lgInfoItem[] MailSysBt;
	
	public UIGrid MailInfoRoot = null;
	public string MailPrefab_Path = "UI/Mailbox/";
	public string OneMailPrefab_Name = "Mailbox_Item";
	
	public GameObject NoticeNumberPreb = null;
	public GameObject TipNoReadSysRoot = null;
	/// <summary>
	/// Position id handed to NoticeNumber.SetNoticePos together with TipNoReadSysRoot when the tip
	/// is created. The award and message position ids below are used the same way.
	/// </summary>
	public int TipNoReadSysPosid = 4;
	public GameObject TipNoReadAwardRoot = null;
	public int TipNoReadAwardPosid = 5;
	public GameObject TipNoReadLeaveMsgRoot = null;
	public int TipNoReadLeaveMsgPosid = 6;

	public GameObject TipNoReadSys = null;
	public GameObject TipNoReadAward = null;
	public GameObject TipNoReadLeaveMsg = null;
	
	//滚动防止溢出
	public UIPanel mailboxclipping = null;

	/// <summary>
	/// Row index and mail id of the reward request in flight. Both are -1 when no request is
	/// pending, and CB_RewardFun resets them whatever the result.
	/// </summary>
	private int NowRewardInListPosid = -1;
	private int NowRewardid = -1;

	/// <summary>
	/// True while the detail panel was opened from this list. CB_RewardFun only tells the panel
	/// about a claimed reward when it is set.
	/// </summary>
	private bool b_ShowOneMail = false;
	public GameObject OneMailBox = null;
	[System.NonSerializedAttribute] public lgOneMailInfoMag MyOneMailInfo = null;
	public string OneMailInfoPrefab_Name = "Panel_Talkbox";
	public GameObject OneMailInfoRoot = null;

	public GameObject MailUIObjRoot = null;
	
	public GameObject MailUITweenscale = null;

	public void OpenUI()
	{
		if(!iniUi)
		{
			IniSome();
		}
		if(MyMailMag != null)
		{
			// Tabs are tried in the order system, reward, message. The first check that returns
			// true wins, and system is the fallback when none does.
			bool bshow = false;
			bshow = MyMailMag.CheckNoReadSysMail();
			if(bshow)
			{
				NowShowType = ShowMailType_.t_sys;
			}
			else if(!bshow)
			{
				bshow = MyMailMag.CheckNoReadAwardMail();
				if(bshow)
				{
					NowShowType = ShowMailType_.t_award;
				}
				else if(!bshow)
				{
					bshow = MyMailMag.CheckNoReadLeaveMsgMail();
					if(bshow)
					{
						NowShowType = ShowMailType_.t_LeaveMsg;
					}
					else
					{
						NowShowType = ShowMailType_.t_sys;
					}
				}
			}
		}
		UpdataShowUi();
		if(MyOneMailInfo != null)
		{
			MyOneMailInfo.CloseUI();
		}
		// Any detail panel left open from an earlier visit is closed, so the screen always opens
		// on the list.
		CloseOneMailInfoUI();

		if(MailUITweenscale != null)
		{
			UITweener tweener = MailUITweenscale.GetComponent<UITweener>();
			if(tweener != null)
			{
				// Cleared because CB_ColseMailUI installs CloseUICallBack on the same tweener.
				// Without this, the opening animation would finish by running the close logic.
				tweener.onFinished = null;
				tweener.Play(true);
				tweener.Reset();
			}
		}
	}
	
	public void CloseUI()
	{
		if(MyOneMailInfo != null)
		{
			MyOneMailInfo.CloseUI();
		}
		SetShowMailUI(false);
	}
	
	public void IniSome()
	{
		iniUi = true;
		if(MailSysBt != null && MailSysBt.Length >= 4)
		{
			// The close button only starts the closing tween. Real teardown happens in
			// CloseUICallBack once the tween ends.
			MailSysBt[0].SetUseItemButtonCallBack(gameObject, "CB_ColseMailUI");
			for(int i = 1 ; i < MailSysBt.Length; i++)
			{
				// Tab buttons get their array index as both item id and position id. CB_MailSysBt
				// casts ids[0] to ShowMailType_ and uses ids[1] to re-enable the pressed button.
				MailSysBt[i].SetItemId(i);
				MailSysBt[i].SetItemPosId(i);
				MailSysBt[i].SetUseItemButtonCallBack(gameObject, "CB_MailSysBt");
			}
		}
		
		if(MailPrefab == null)
		{
			MailPrefab = Resources.Load(MailPrefab_Path+OneMailPrefab_Name, typeof(GameObject)) as GameObject;
		}
		if(TipNoReadSys == null)
		{
			TipNoReadSys = CreateNTip(TipNoReadSysRoot, TipNoReadSysPosid);
		}
		if(TipNoReadAward == null)
		{
			TipNoReadAward = CreateNTip(TipNoReadAwardRoot, TipNoReadAwardPosid);
		}
		if(TipNoReadLeaveMsg == null)
		{
			TipNoReadLeaveMsg = CreateNTip(TipNoReadLeaveMsgRoot, TipNoReadLeaveMsgPosid);
		}
	}

	/// <summary>
	/// Instantiates a NoticeNumber tip and places it under fa at posid. It returns null if the
	/// prefab is missing, the copy has no NoticeNumber, or fa is null, destroying the copy in those
	/// cases.
	/// </summary>
	private GameObject CreateNTip(GameObject fa, int posid)
	{
		GameObject Tip = null;
		if(NoticeNumberPreb != null)
		{
			Tip = Instantiate(NoticeNumberPreb) as GameObject;
			if(Tip != null)
			{
				NoticeNumber tipnoticenumber = Tip.GetComponent<NoticeNumber>();
				if(tipnoticenumber != null && fa)
				{
					tipnoticenumber.SetNoticePos(fa,posid);
					tipnoticenumber.SetNoticeN();
				}
				else
				{
					Destroy(Tip);
					Tip = null;
				}
			}
		}
		return Tip;
	}

	public void UpdataShowUi()
	{
		MyMailMag.CheckDelMail();
		{
		// All three tabs are reset to their unselected look first, and only the active one is
		// highlighted in the switch.
		MailSysBt[1].ChangeColor(false);
		MailSysBt[2].ChangeColor(false);
		MailSysBt[3].ChangeColor(false);
		
		MailSysBt[1].SetMaskPanelShow(false);
		MailSysBt[2].SetMaskPanelShow(false);
		MailSysBt[3].SetMaskPanelShow(false);
		
		switch(NowShowType)
		{
			case ShowMailType_.t_sys:
				UpdataShowSysMailList();
				MailSysBt[1].SetMaskPanelShow(true);
				MailSysBt[1].ChangeColor(true);
				MyMailMag.WriteToSave(1);
				break;
			case ShowMailType_.t_award:
				UpdataShowAwardMailList();
				MailSysBt[2].SetMaskPanelShow(true);
				MailSysBt[2].ChangeColor(true);
				break;
			case ShowMailType_.t_LeaveMsg:
				UpdataShowLeaveMsgMailList();
				MailSysBt[3].SetMaskPanelShow(true);
				MailSysBt[3].ChangeColor(true);
				MyMailMag.WriteToSave(3);
				break;
			}
		}
		// Tips are refreshed last, after the list builders have set is_open on the shown mails.
		UpdataShowNTip();
	}

	//显示系统邮件
	public void UpdataShowSysMailList()
	{
		List<mailBase> templist = MyMailMag.SysMailList;
		if(templist != null)
		{
			int listnum = templist.Count;
			CheckListNum(listnum);
			for(int i = 0; i < listnum; i++)
			{
				MailList[i].gameObject.SetActive(true);
				MailList[i].transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "UI_JM_IMG_Envelope";
				string ttle = UIStringMag.inst.s_System;
				string time = DateTimeToStr(templist[listnum-i-1].bornTime);
				MailList[i].SetShow(ttle, time);
				MailList[i].SetItemId(templist[listnum-i-1].id);
				MailList[i].SetItemNum(1);
				// Third argument 0 here, against -1 and -2 on the other tabs, which give their
				// rows two buttons. CB_ShowOneMail receives ids where ids[0] is the mail id,
				// ids[1] the row and ids[2] the number set by SetItemNum.
				MailList[i].SetUseItemButtonCallBack(gameObject,"CB_ShowOneMail",0);
				
				string sendto = templist[listnum-i-1].sendHost;
				MailList[i].UpData.text = sendto;
				templist[listnum-i-1].is_open = true;
			}
		}
	}

	////显示奖励邮件
	public void UpdataShowAwardMailList()
	{
		MyMailMag.SortAwardMailList();
		
		List<mailBase> templist = MyMailMag.AwardMailList;
		if(templist != null)
		{
			int listnum = templist.Count;
			CheckListNum(listnum);
			for(int i = 0; i < listnum; i++)
			{
				MailList[i].gameObject.SetActive(true);
				MailList[i].transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "UI_JM_IMG_GiftBag";
				string ttle = UIStringMag.inst.s_Reward;
				string time = DateTimeToStr(templist[listnum-i-1].bornTime);
				MailList[i].SetShow(ttle, time);
				MailList[i].SetItemId(templist[listnum-i-1].id);
				MailList[i].SetItemNum(2);
				
				string sendto = templist[listnum-i-1].sendHost;
				MailList[i].UpData.text = sendto;
				
				// A reward mail already marked opened keeps a view-only callback but its row is
				// hidden, so only unclaimed rewards stay visible.
				if(!templist[listnum-i-1].is_open)
				{
					MailList[i].SetUseItemButtonCallBack(gameObject, "CB_ShowOneMail", -1);
					MailList[i].SetUseItemButtonCallBack(gameObject, "CB_Award", -2);
					MailList[i].SetUseBTLabel(UIStringMag.inst.s_NoAward,1);

				}
				else
				{
					MailList[i].SetUseItemButtonCallBack(gameObject, "CB_ShowOneMail", 0);
					MailList[i].gameObject.SetActive(false);
				}
			}
		}
	}
	
	////显示私聊邮件
	public void UpdataShowLeaveMsgMailList()
	{
		// Each row gets a view callback and a reply callback. The reply one leads to CB_Reply,
		// which opens a blank reply addressed to the mail's sender.
		List<mailBase> templist = MyMailMag.LeaveMsgMailList;
		if(templist != null)
		{
			int listnum = templist.Count;
			CheckListNum(listnum);
			for(int i = 0; i < listnum; i++)
			{
				MailList[i].gameObject.SetActive(true);
				MailList[i].transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "UI_JM_IMG_Envelope";
				string ttle = UIStringMag.inst.s_Content;
				string time = DateTimeToStr(templist[listnum-i-1].bornTime);
				MailList[i].SetShow(ttle, time);
				MailList[i].SetItemId(templist[listnum-i-1].id);
				MailList[i].SetItemNum(3);
				MailList[i].SetUseItemButtonCallBack(gameObject, "CB_ShowOneMail", -1);
				MailList[i].SetUseItemButtonCallBack(gameObject, "CB_Reply", -2);
				MailList[i].SetUseBTLabel(UIStringMag.inst.s_Reply,1);
				
				string sendto = templist[listnum-i-1].sendHost;
				MailList[i].UpData.text = sendto;
				templist[i].is_open = true;
			}
		}
	}
	
	public void UpdataShowNTip()
	{
		// Each tip is shown or hidden from the same lgMailMag check that OpenUI uses to pick the
		// starting tab.
		if(MyMailMag != null)
		{
			bool bshow = false;
			bshow = MyMailMag.CheckNoReadSysMail();
			if(TipNoReadSys != null)
			{
				TipNoReadSys.SetActive(bshow);
			}
			
			bshow = MyMailMag.CheckNoReadAwardMail();
			if(TipNoReadAward != null)
			{
				TipNoReadAward.SetActive(bshow);
			}
			
			bshow = MyMailMag.CheckNoReadLeaveMsgMail();
			if(TipNoReadLeaveMsg != null)
			{
				TipNoReadLeaveMsg.SetActive(bshow);
			}
		}
	}
	
	/// <summary>
	/// Makes the pool hold at least needNum rows and hides every row from needNum on; the callers
	/// then activate rows 0 to needNum-1. With needNum 0 all rows are hidden and none are created.
	/// </summary>
	private void CheckListNum(int needNum)
	{
		if(needNum == 0)
		{
			for(int i = 0; i < MailList.Count; i++)
			{
				MailList[i].gameObject.SetActive(false);
			}
		}
		else
		{
			for(int i = MailList.Count; i < needNum; i++)
			{
				if(MailPrefab != null)
				{
					GameObject tempmailpre = Instantiate(MailPrefab) as GameObject;
					tempmailpre.transform.parent = MailInfoRoot.transform;
					tempmailpre.transform.localScale = MailPrefab.transform.localScale;
					Vector3 tempPos = MailPrefab.transform.localPosition;
					// Rows are stacked down by the grid cell height; with cellHeight 100, row 3
					// sits at y = -300 while x and z come from the prefab.
					tempPos.y = -MailInfoRoot.cellHeight*i;
					tempmailpre.transform.localPosition = tempPos;
					lgInfoItem mailitem = tempmailpre.GetComponent<lgInfoItem>() as lgInfoItem;
					
					MailList.Add(mailitem);
					// A new row's position id is its pool index. CB_ShowOneMail, CB_Award and
					// CB_Reply use that index to reach the row again through MailList.
					mailitem.SetItemPosId(i);
					
					tempmailpre.name = MailPrefab.name+i;
				}
			}
			
			for(int i2 = needNum; i2 < MailList.Count; i2++)
			{
				MailList[i2].gameObject.SetActive(false);
			}
		}

		if(mailboxclipping != null)
		{
			// The clipping panel's position and clip offset are reset every time the list is
			// rebuilt, so a new list does not start scrolled away from its first row.
			mailboxclipping.gameObject.transform.localPosition = Vector3.zero;
			Vector4 tempvec = mailboxclipping.clipRange;
			tempvec.y = -30;
			mailboxclipping.clipRange = tempvec;
		}
	}

	/// <summary>
	/// Formats how long ago a unix-seconds time was, using the largest whole unit. 25 hours gives
	/// "1" plus s_SomeDays, 90 minutes gives "1" plus s_SomeHours, and 30 seconds rounds up to "1"
	/// plus s_SomeMinutes. A time equal to now or in the future gives an empty string.
	/// </summary>
	public string DateTimeToStr(int time)
	{
		string timestr = string.Empty;
		DateTime ttime = GetTime(time.ToString());
		DateTime nowtime = DateTime.Now;
		TimeSpan span = nowtime - ttime;
		if(span.TotalDays >= 1)
		{
			timestr = ((int)span.TotalDays).ToString() + UIStringMag.inst.s_SomeDays;
		}
		else if(span.TotalHours >= 1)
		{
			timestr = ((int)span.TotalHours).ToString() + UIStringMag.inst.s_SomeHours;
		}
		else if(span.TotalMinutes >= 1)
		{
			timestr = ((int)span.TotalMinutes).ToString() + UIStringMag.inst.s_SomeMinutes;
		}
		else if(span.TotalSeconds > 0 && span.TotalSeconds < 60)
		{
			timestr = "1" + UIStringMag.inst.s_SomeMinutes;
		}
		return timestr;
	}
	public DateTime GetTime(string timeStamp)
	{
		DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		// Appending seven zeros multiplies the seconds by 10,000,000, which turns them into
		// 100-nanosecond ticks; 90 seconds becomes 900,000,000 ticks. The ticks are then added to
		// the Unix epoch converted to local time.
		long lTime = long.Parse(timeStamp + "0000000");
		TimeSpan toNow = new TimeSpan(lTime); //得到把时间差存储到时间范围（分 秒）
		return dtStart.Add(toNow);
	}
	
	public void CB_ShowOneMail(int[] ids)
	{
		if(MyOneMailInfo == null)
		{
			IniOneMail();
		}
		if(MyOneMailInfo != null)
		{
			mailBase tempMailBase = null;

			int findid = 0;
			// 1, 2 and 3 match the numbers the system, reward and message builders pass to
			// SetItemNum, which choose the list to search.
			if(ids[2] == 1)
			{
				findid = FindInListById(ids[0], MyMailMag.SysMailList);
				tempMailBase = MyMailMag.SysMailList[findid];
			}
			else if(ids[2] == 2)
			{
				findid = FindInListById(ids[0], MyMailMag.AwardMailList);
				tempMailBase = MyMailMag.AwardMailList[findid];
			}
			else if(ids[2] == 3)
			{
				findid = FindInListById(ids[0], MyMailMag.LeaveMsgMailList);
				tempMailBase = MyMailMag.LeaveMsgMailList[findid];
			}
			
			// The panel is given the row index so that a later delete through CB_SendDel can name
			// the row it came from.
			MyOneMailInfo.SetInListPosId(ids[1]);
			MyOneMailInfo.SetShowMailData(tempMailBase);
			MyOneMailInfo.OpenUI();
			
			if(OneMailBox != null)
			{
				OneMailBox.SetActive(true);
			}
			b_ShowOneMail = true;
		}
		
		MailList[ids[1]].setItemCanUse(true,0);
	}
	
	public void CloseOneMailInfoUI()
	{
		b_ShowOneMail = false;
		if(OneMailBox != null)
		{
			OneMailBox.SetActive(false);
		}
	}
	
	/// <summary>
	/// Linear search returning the index of the first mail with the given id, or -1 when none
	/// matches.
	/// </summary>
	private int  FindInListById(int id, List<mailBase> inlist)
	{
		int reint = -1;
		for(int i = 0; i< inlist.Count; i++)
		{
			if(inlist[i].id == id)
			{
				reint = i;
				break;
			}
		}
		return reint;
	}
	
	public void CB_Award(int[] ids)
	{
		CB_Award(ids[0], ids[1]);
		MailList[ids[1]].setItemCanUse(true,2);
	}

	public void CB_Award(int reward_id, int InListPosid)
	{
		NowRewardInListPosid = InListPosid;
		NowRewardid = reward_id;
		// mailMgr is told which object and method to call back by name. The pending id and row are
		// stored first because CB_RewardFun has only the result to go on.
		mailMgr.Ins.CB_RewardObj = this.gameObject;
		mailMgr.Ins.CB_RewardFun = "CB_RewardFun";
		mailMgr.Ins.ask_mail_receiveReward(reward_id);
	}

	public void CB_RewardFun(int result)
	{
		// The callback registration is cleared straight away so a later reply cannot reach this
		// object again.
		mailMgr.Ins.CB_RewardObj = null;
		mailMgr.Ins.CB_RewardFun = string.Empty;
		// Only result 0 changes anything; any other result just clears the pending request below.
		if(result == 0)
		{
			//删除列表里的
			int rid = -1;
			if(NowRewardInListPosid >=0 && NowRewardInListPosid < MailList.Count)
			{
				MailList[NowRewardInListPosid].SetUseItemButtonCallBack(this.gameObject, "CB_ShowOneMail", 0);
				MailList[NowRewardInListPosid].gameObject.SetActive(false);
			}
			//删除本地保存
			if(MyMailMag != null)
			{
				// RewardSucc returns the mail's index in AwardMailList, or -1. The mail is read
				// for the notice text before it is removed below.
				rid = MyMailMag.RewardSucc(NowRewardid);
				if(rid != -1)
				{
					string[] strNames = new string[1]{string.Empty};
					mailReward tempmail = MyMailMag.AwardMailList[rid] as mailReward;
					strNames[0] = GetRewardItemStr(tempmail.exReward);
					NoticeMsg.Ins.CallNoticeMsg2Prefab("CF6",strNames);
				}
			}
			//修改显示的邮件
			if(MyOneMailInfo != null&&b_ShowOneMail)
			{
				MyOneMailInfo.RewardSucc();
			}
			if(MyMailMag != null && rid != -1)
			{
				// Marked opened before removal and then removed, so the UpdataShowUi that follows
				// no longer lists the claimed reward.
				MyMailMag.AwardMailList[rid].is_open = true;
				MyMailMag.AwardMailList.RemoveAt(rid);
			}
			UpdataShowUi();
		}

		NowRewardid = -1;
		NowRewardInListPosid = -1;
	}
	
	public void CB_Reply(int[] ids)
	{
		CB_Reply(ids[0], ids[1]);
		MailList[ids[1]].setItemCanUse(true,2);
	}
	
	public void CB_Reply(int Mail_id, int InListPosid)
	{
		if(MyOneMailInfo == null)
		{
			IniOneMail();
		}
		if(MyOneMailInfo != null)
		{
			int finid = FindInListById(Mail_id, MyMailMag.LeaveMsgMailList);
			mailBase findmail = MyMailMag.LeaveMsgMailList[finid];
			
			// A fresh mailPlayer of type mt_ReplyPlayer is built from the original's world_id and
			// sender, so the panel shows a reply form rather than the received mail.
			mailPlayer replymail = new mailPlayer();
			replymail.world_id = (findmail as mailPlayer).world_id;
			replymail.type = mailInfo.mailType.mt_ReplyPlayer;
			
			replymail.sendHost = findmail.sendHost;
			
			MyOneMailInfo.SetShowMailData(replymail);
			MyOneMailInfo.OpenUI();
			
			b_ShowOneMail = true;
		}
	}

	/// <summary>
	/// Opens the same reply form as CB_Reply, but with the world id and name passed in instead of
	/// read from a stored mail.
	/// </summary>
	public void ShowReplyUI(int world_id, string sendtoname)
	{
		if(MyOneMailInfo == null)
		{
			IniOneMail();
		}
		if(MyOneMailInfo != null)
		{
			mailPlayer replymail = new mailPlayer();
			replymail.world_id = world_id;
			replymail.type = mailInfo.mailType.mt_ReplyPlayer;
			
			replymail.sendHost = sendtoname;
			
			MyOneMailInfo.SetShowMailData(replymail);
			MyOneMailInfo.OpenUI();
			
			b_ShowOneMail = true;
		}
	}
	
	public void CB_SendDel(int Mail_id, int InListPosid)
	{
		// The detail panel is closed before the delete is forwarded to lgMailMag, and the list is
		// redrawn afterwards.
		if(MyOneMailInfo != null)
		{
			MyOneMailInfo.CB_Close();
		}
		if(MyMailMag != null)
		{
			MyMailMag.CB_SendDel(Mail_id, InListPosid);
		}
		UpdataShowUi();
	}
	
	public void CB_Back(int[] ids)
	{
		
	}
	public void CB_Send(int worldid, string strdata)
	{
		mailMgr.Ins.ask_mail_send_player_msg(worldid, strdata);
		MyOneMailInfo.CloseUI();
	}
	/// <summary>
	/// Loads the detail panel prefab from MailPrefab_Path, parents a copy under OneMailInfoRoot and
	/// copies the prefab's local position and scale. The panel gets a back reference so it can call
	/// this class.
	/// </summary>
	private void IniOneMail()
	{
		GameObject pref = Resources.Load(MailPrefab_Path+OneMailInfoPrefab_Name, typeof(GameObject)) as GameObject;
		GameObject tempmailpre = Instantiate(pref) as GameObject;
		tempmailpre.transform.parent = OneMailInfoRoot.transform;
		tempmailpre.transform.localPosition = pref.transform.localPosition;
		tempmailpre.transform.localScale = pref.transform.localScale;
		MyOneMailInfo = tempmailpre.GetComponent<lgOneMailInfoMag>();
		MyOneMailInfo.MyMailUiMag = this;
	}
	
	public void SetShowMailUI(bool isshow)
	{
		if(MailUIObjRoot != null)
		{
			MailUIObjRoot.SetActive(isshow);
		}
	}
	
	/// <summary>
	/// Runs when the closing tween finishes: it re-enables the close button and lets lgMailMag do
	/// its own close handling.
	/// </summary>
	void CloseUICallBack(UITweener tween)
	{
		MailSysBt[0].setItemCanUse(true);
		if(MyMailMag != null)
		{
			MyMailMag.CB_ColseMailUI();
		}
	}
	
	public void CB_ColseMailUI()
	{
		if(MailUITweenscale != null)
		{
			UITweener tweener = MailUITweenscale.GetComponent<UITweener>();
			if(tweener != null)
			{
				tweener.onFinished = this.CloseUICallBack;
				// Playing the tween in reverse animates the window shut. Unlike OpenUI, onFinished
				// is set so that CloseUICallBack runs at the end.
				tweener.Play(false);
				tweener.Reset();
			}
		}
	}
	
	public void CB_MailSysBt(int[] ids)
	{
		// The list is rebuilt only when a different tab is pressed; pressing the current tab just
		// re-enables its button.
		if((int)NowShowType != ids[0])
		{
			NowShowType = (ShowMailType_)ids[0];
			UpdataShowUi();
		}
		MailSysBt[ids[1]].setItemCanUse(true,1);
	}
	
	
	//解读奖励
	public string GetRewardItemStr(rewardContent thisreward)
	{
		string str = string.Empty;
		int its = 0;
		if(thisreward.diamand > 0)
		{
			itemResourcesData temp = itemDataDB.Ins.getItemResource(4);
			string colorbf = UIStringMag.inst.UI_QualityFrontColor[temp.quality-1];
			str += colorbf +temp.name+"[-]x"+ thisreward.diamand.ToString() + "\n";
		}
		if(thisreward.coin > 0)
		{
			itemResourcesData temp = itemDataDB.Ins.getItemResource(1);
			string colorbf = UIStringMag.inst.UI_QualityFrontColor[temp.quality-1];
			str += colorbf +temp.name+"[-]x"+ thisreward.coin.ToString() + "\n";
		}
		//人物
		if(thisreward.list_thisBaby.Count > 0)
		{
			List<normalRoleBase> temp = thisreward.list_thisBaby;
			// Roles are sorted in place by role_type ascending, then by quality descending. Two
			// quality-3 and one quality-4 role of the same type and name give the quality-4 line
			// first with x1, then the quality-3 line with x2.
			temp.Sort(delegate(normalRoleBase r1, normalRoleBase r2) {
				int ret = 0;
				ret = (int)r1.prop.role_type - (int)r2.prop.role_type;
				if (ret == 0)
				{
					ret = r2.prop.quality - r1.prop.quality;
				}
				return ret;
			});
			List<UIShowItem_> showlist = new List<UIShowItem_>();
			
			for(its = 0; its < temp.Count; its++)
			{
				int thisquality = temp[its].prop.quality;
				string thisname = temp[its].NickName;
				int finid = FindIdInList(showlist, thisname, thisquality);
				if(finid == -1)
				{
					UIShowItem_ tempUIsh = new UIShowItem_();
					tempUIsh.name = thisname;
					tempUIsh.quality = thisquality;
					tempUIsh.Num = 1;
					showlist.Add(tempUIsh);
				}
				else
				{
					UIShowItem_ tempUIsh = showlist[finid];
					tempUIsh.Num = tempUIsh.Num + 1;
					showlist[finid] = tempUIsh;
				}
			}
			for(its = 0; its < showlist.Count; its++)
			{
				string colorbf = UIStringMag.inst.UI_QualityFrontColor[showlist[its].quality-1];
				str += colorbf +  showlist[its].name+"[-]x"+showlist[its].Num.ToString()+"\n";
			}
			showlist.Clear();
		}
		//灵魂源
		if(thisreward.soul > 0)
		{
			itemResourcesData temp = itemDataDB.Ins.getItemResource(6);
			string colorbf = UIStringMag.inst.UI_QualityFrontColor[temp.quality-1];
			str += colorbf +temp.name+"[-]x"+ thisreward.soul.ToString() + "\n";
		}
		if(thisreward.list_soul.Count > 0)
		{
			List<itemPackObj<itemResourcesData>>  temp =  thisreward.list_soul;
			List<UIShowItem_> showlist = new List<UIShowItem_>();
			
			for(its = 0; its < temp.Count; its++)
			{
				int thisquality = temp[its].item_data.quality;
				string thisname = temp[its].item_data.name;
				int finid = FindIdInList(showlist, thisname, thisquality);
				if(finid == -1)
				{
					UIShowItem_ tempUIsh = new UIShowItem_();
					tempUIsh.name = thisname;
					tempUIsh.quality = thisquality;
					// Unlike roles and equipment, which add 1 per entry, soul entries add their
					// own count when merged; entries of 2 and 3 with the same name and quality
					// show x5.
					tempUIsh.Num = temp[its].count;
					showlist.Add(tempUIsh);
				}
				else
				{
					UIShowItem_ tempUIsh = showlist[finid];
					tempUIsh.Num = tempUIsh.Num + temp[its].count;
					showlist[finid] = tempUIsh;
				}
			}
			for(its = 0; its < showlist.Count; its++)
			{
				string colorbf = UIStringMag.inst.UI_QualityFrontColor[showlist[its].quality-1];
				str += colorbf +  showlist[its].name+"[-]x"+showlist[its].Num.ToString()+"\n";
			}
			showlist.Clear();
		}
		//神器
		if(thisreward.list_thisGodEquip.Count > 0)
		{
			List<godEquipData> temp = thisreward.list_thisGodEquip;
			// God equipment is sorted by the id of the heraldry each piece belongs to, then by
			// quality descending, before it is merged.
			temp.Sort(delegate(godEquipData r1, godEquipData r2) {
				int ret = 0;
				heraldryData i1 = godEquipSys.Ins.query_equip_owe_heraldry (r1);
				heraldryData i2 = godEquipSys.Ins.query_equip_owe_heraldry (r2);
				
				ret = i1.id - i2.id;
				if (ret == 0)
				{
					ret = r2.quality - r1.quality;
				}
				return ret;
			});
			List<UIShowItem_> showlist = new List<UIShowItem_>();
			
			for(its = 0; its < temp.Count; its++)
			{
				int thisquality = temp[its].quality;
				string thisname = temp[its].name;
				int finid = FindIdInList(showlist, thisname, thisquality);
				if(finid == -1)
				{
					UIShowItem_ tempUIsh = new UIShowItem_();
					tempUIsh.name = thisname;
					tempUIsh.quality = thisquality;
					tempUIsh.Num = 1;
					showlist.Add(tempUIsh);
				}
				else
				{
					UIShowItem_ tempUIsh = showlist[finid];
					tempUIsh.Num = tempUIsh.Num + 1;
					showlist[finid] = tempUIsh;
				}
			}
			for(its = 0; its < showlist.Count; its++)
			{
				string colorbf = UIStringMag.inst.UI_QualityFrontColor[showlist[its].quality-1];
				str += colorbf +  showlist[its].name+"[-]x"+showlist[its].Num.ToString()+"\n";
			}
			
			showlist.Clear();
		}
		
		//普通装备
		if(thisreward.list_thisNormalEquip.Count > 0)
		{
			List<NormalEquipDate> temp = thisreward.list_thisNormalEquip;
			// Normal equipment is sorted by id, then by quality descending, so merged lines come
			// out grouped by id.
			temp.Sort(delegate(NormalEquipDate r1, NormalEquipDate r2) {
				int ret = 0;
				ret = r1.id - r2.id;
				if (ret == 0)
				{
					ret = r2.quality - r1.quality;
				}
				return ret;
			});
			List<UIShowItem_> showlist = new List<UIShowItem_>();
			
			for(its = 0; its < temp.Count; its++)
			{
				int thisquality = temp[its].quality;
				string thisname = temp[its].name;
				int finid = FindIdInList(showlist, thisname, thisquality);
				if(finid == -1)
				{
					UIShowItem_ tempUIsh = new UIShowItem_();
					tempUIsh.name = thisname;
					tempUIsh.quality = thisquality;
					tempUIsh.Num = 1;
					showlist.Add(tempUIsh);
				}
				else
				{
					UIShowItem_ tempUIsh = showlist[finid];
					tempUIsh.Num = tempUIsh.Num + 1;
					showlist[finid] = tempUIsh;
				}
			}
			for(its = 0; its < showlist.Count; its++)
			{
				string colorbf = UIStringMag.inst.UI_QualityFrontColor[showlist[its].quality-1];
				str += colorbf +  showlist[its].name+"[-]x"+showlist[its].Num.ToString()+"\n";
			}

			showlist.Clear();
		}
		
		//信仰之力
		if(thisreward.repute > 0)
		{
			itemResourcesData temp = itemDataDB.Ins.getItemResource(2);
			string colorbf = UIStringMag.inst.UI_QualityFrontColor[temp.quality-1];
			str += colorbf +temp.name+"[-]x"+ thisreward.repute.ToString() + "\n";
		}
		//功勋
		if(thisreward.merit > 0)
		{
			itemResourcesData temp = itemDataDB.Ins.getItemResource(3);
			string colorbf = UIStringMag.inst.UI_QualityFrontColor[temp.quality-1];
			str += colorbf +temp.name+"[-]x"+ thisreward.merit.ToString() + "\n";
		}
		//道具
		if(thisreward.itemList.Count > 0)
		{
			List<itemPackObj<itemBase>> temp = thisreward.itemList;
			for(its = 0; its < temp.Count; its++)
			{
				int thisquality = temp[its].item_data.itemRef.quality;
				string colorbf = UIStringMag.inst.UI_QualityFrontColor[thisquality-1];
				str += colorbf + temp[its].item_data.itemRef.name+"[-]x"+temp[its].count.ToString()+"\n";
			}
		}
		if(thisreward.itemResourceList.Count > 0)
		{
			List<itemPackObj<itemResourcesData>> temp = thisreward.itemResourceList;
			for(its = 0; its < temp.Count; its++)
			{
				int thisquality = temp[its].item_data.quality;
				string colorbf = UIStringMag.inst.UI_QualityFrontColor[thisquality-1];
				str += colorbf + temp[its].item_data.name+"[-]x"+temp[its].count.ToString()+"\n";
			}
		}
		return str;
	}
	
	/// <summary>
	/// One merged output line for GetRewardItemStr. Entries are matched by name and quality
	/// together, and Num holds their combined count.
	/// </summary>
	private class UIShowItem_
	{
		public string name;
		public int quality;
		public int Num;
	}
	
	/// <summary>
	/// Returns the index of the first entry whose name and quality both match, or -1 when there is
	/// none or the list is null.
	/// </summary>
	private int FindIdInList(List<UIShowItem_> thisdata, string name, int quality)
	{
		int fint = -1;
		if( thisdata!= null)
		{
			for(int i = 0; i < thisdata.Count; i++)
			{
				if(thisdata[i].name == name)
				{
					if(thisdata[i].quality == quality)
					{
						fint = i;
						break;
					}
				}
			}
		}
		return fint;
	}
}
