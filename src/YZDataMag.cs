/*
 * Holds, in the YZDataMag singleton, the stage data the server sends: UpdataMySYZInfo stores the
 * totals and UpdataJindu builds one YZOneInfo_ per stage, keyed by progress id, with a scaled
 * opponent, a reward and a chest id. Each of the two raises a flag that readers poll. Requests go
 * out through arenaSys or gameModule, and their replies come back in the CB_ methods. GetReward
 * and shuaxin park one GameObject and method name to which the reply's code is sent.
 * lgyuanzhenItem draws one stage from this data and picks its click action by comparing that stage
 * with the current progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class YZDataMag
{
	public SYZInfo_ MySYZInfo = new SYZInfo_();
	/// <summary>
	/// Set true when UpdataMySYZInfo has stored new totals; shuaxin sets it false before asking, so
	/// a reader polling it waits for the next reply.
	/// </summary>
	public bool b_UpdataMySYZInfo;
	public bool b_UpdataJindu;
	public Dictionary<int,int> yuanzhenbaoxiang = new Dictionary<int, int>();
	/// <summary>
	/// Target and method of the one pending GetReward or shuaxin reply; both share them, so a
	/// second call before the reply replaces the first target.
	/// </summary>
	GameObject cb_obj;
	string   CB_fun;
	public Vector3 uirolelistplanpos;
	public bool HasIniYz;

	private static YZDataMag _ins = null;
	public static YZDataMag Ins
	{
		get{
			if (_ins == null)
			{
				_ins = new YZDataMag();
			}
			return _ins;
		}
	}
	public void Addyuanzhenbaoxiang(int jindu,int baoxiangid)
	{
		// A repeated key is logged and ignored, so the first chest id stored for a stage stays.
		if(!yuanzhenbaoxiang.ContainsKey(jindu))
		{
			yuanzhenbaoxiang.Add (jindu,baoxiangid);
		}
		else
		{
			Debug.LogError("Addyuanzhenbaoxiang  has jindu = "+jindu.ToString());
		}
	}
	public int GetThisBoxId(int jindu)
	{
		int id = 0;
		// -1 marks a missing stage because 0 may be a stored chest id; TryGetValue leaves id at 0
		// on a miss.
		if(yuanzhenbaoxiang.TryGetValue(jindu,out id))
		{
			return id;
		}
		return -1;
	}
	public void UpdataMySYZInfo(System.Object data)
	{
		IDictionary d = data as IDictionary;

		MySYZInfo.Progress = Convert.ToInt32(d["total_prog"]);
		MySYZInfo.NowProgress = Convert.ToInt32(d["cur_prog"]);
		MySYZInfo.CanRefresh = Convert.ToInt32(d["can_refresh_times"]);
		// UpdataJindu multiplies opponents' life by PkJiacheng, so this must run before
		// UpdataJindu for the current value to apply.
		MySYZInfo.PkJiacheng = Convert.ToDouble(d["opp_blood_add"]);
		
		b_UpdataMySYZInfo = true;
	}
	public void UpdataJindu(System.Object data)
	{
		IDictionary d = data as IDictionary;
		List<System.Object> list = d["list"] as List<System.Object>;
		for(int i = 0;i<list.Count;i++)
		{
			IDictionary info = list[i] as IDictionary;
			int progressid = Convert.ToInt32(info["progressid"]);
			// Any entry for the same stage is dropped first, so the Add at the end does not throw
			// on a repeated stage and the newest data wins.
			if(MySYZInfo.pkPlayerInfoList.ContainsKey(progressid))
			{
				MySYZInfo.pkPlayerInfoList.Remove(progressid);
			}
			YZOneInfo_ one_info = new YZOneInfo_();
			one_info.addition = Convert.ToInt32(info["addition"]);
			one_info.thispkPlayer = helpFunction.create_world_player_form_msg(info["worldinfo"]);
			// Life scales by addition and PkJiacheng as percents, the other four stats by addition
			// alone: addition 120 and PkJiacheng 150 give life × 1.2 × 1.5 = 1.8 and attack × 1.2.
			// Dividing by 100f keeps the int addition from truncating, so 50 gives 0.5.
			one_info.thispkPlayer.player.prop.life*=(one_info.addition/100f)*((float)MySYZInfo.PkJiacheng/100f);
			one_info.thispkPlayer.player.prop.normalAttack*=(one_info.addition/100f);
            one_info.thispkPlayer.player.prop.skillAttack*=(one_info.addition / 100f);
            one_info.thispkPlayer.player.prop.phyDefense*=(one_info.addition / 100f);
            one_info.thispkPlayer.player.prop.magicDefense*=(one_info.addition / 100f);

            // The opponent's babies get the same scaling; null slots are skipped.
            for (int j = 0; j < one_info.thispkPlayer.list_baby.Count; j++)
            {
                if (one_info.thispkPlayer.list_baby[j] != null)
                {
                    one_info.thispkPlayer.list_baby[j].prop.life *= (one_info.addition / 100f) * ((float)MySYZInfo.PkJiacheng / 100f);
                    one_info.thispkPlayer.list_baby[j].prop.normalAttack *= (one_info.addition / 100f);
                    one_info.thispkPlayer.list_baby[j].prop.skillAttack *= (one_info.addition / 100f);
                    one_info.thispkPlayer.list_baby[j].prop.phyDefense *= (one_info.addition / 100f);
                    one_info.thispkPlayer.list_baby[j].prop.magicDefense *= (one_info.addition / 100f);
                }
            }
			one_info.PassReward= new PassYZReward_();
			IDictionary reward = info["reward"] as IDictionary;
			one_info.PassReward.Progress_id = progressid;
			one_info.PassReward.HasReceive = Convert.ToInt32(reward["has_receive"]);

			// The chest id comes from the table built by Addyuanzhenbaoxiang from the stages' "box".
			if (GetThisBoxId(progressid) < 0)
				Addyuanzhenbaoxiang(progressid, Convert.ToInt32(reward["box"]));
			// An id already in the table for this stage wins over this reply's box.
			one_info.PassReward.baoxiangid = GetThisBoxId(progressid);
			 string reward_str = Convert.ToString(reward["str"]);
			one_info.PassReward.ThisReward = new rewardContent();
			one_info.PassReward.ThisReward.init(reward_str);
			// The remaining hp of each opponent troop member, keyed by realid, is rebuilt from
			// this reply.
			List<System.Object> troop_list = info["troop"] as List<System.Object>;
			one_info.pkPlayerHpList.Clear();
			for(int j = 0;j<troop_list.Count;j++)
			{
				IDictionary hp_info = troop_list[j] as IDictionary;
				PlayerHp_ hp_obj = new PlayerHp_();
				hp_obj.Realid = Convert.ToInt32(hp_info["realid"]);
				hp_obj.Hp = Convert.ToInt32(hp_info["hp"]);
				one_info.pkPlayerHpList.Add(hp_obj);
			}
			MySYZInfo.pkPlayerInfoList.Add(progressid,one_info);
		}
		// Raised only after the whole list is stored, so a reader polling it sees every stage of
		// this reply.
		b_UpdataJindu = true;
	}
	public void tiaozhan()
	{
		tiaozhan(MySYZInfo.NowProgress);
	}
	/// <summary>
	/// Expects an entry for id, as stored by UpdataJindu; its opponent's world_uuid goes with the
	/// request.
	/// </summary>
	public void tiaozhan(int id)
	{
		YZOneInfo_ thispkinfo = GetOneInfo(id);
		arenaSys.Ins.ask_Yzpk_with_player(id,thispkinfo.thispkPlayer.world_uuid);
	}
	public void CB_tiaozhan(int returnCode, IDictionary d, packItem pack)
	{
		

		// 0 sets up the fight; any other code shows notice DT177 and leaves the state as it is.
		if (returnCode == 0)
		{
			dotaClient.Ins.ComeFrom = 2;
			dotaClient.Ins.From2Menu = (int)DungeonType.Yuanzheng;
			dotaClient.Ins.mainState.changeState("fightState");
			mapBaseInfo theNextStateParameter = mapBaseDB.Ins.getMapBaseInfo(arenaSys.Ins.YzmapID);
			// SendMessage runs its receivers at once, so the dungeon type and the opponent, taken
			// from the entry at NowProgress, reach MainGameLogic before loadBattleScene.
			GameObject tmp = GameObject.Find("MainGameLogic");
			if (tmp)
			{
				YZOneInfo_ myinfo = GetOneInfo(MySYZInfo.NowProgress);
				tmp.SendMessage("SetDuType", (int)eDungeonType.COF, SendMessageOptions.DontRequireReceiver);
				tmp.SendMessage("SetPKRole", myinfo.thispkPlayer, SendMessageOptions.DontRequireReceiver);
				
				tmp.SendMessage("loadBattleScene", theNextStateParameter, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT177", 0);
		}
		
	}

	public void YzPkOver(List<PlayerHp_> myteamHplist,List<PlayerHp_> PkHplist,int isWin, int world_uuid)
	{
		
		// The result is reported for the stage at NowProgress, with both sides' remaining hp
		// lists.
		arenaSys.Ins.ask_YzpkEnd_with_player(MySYZInfo.NowProgress, myteamHplist, PkHplist, isWin,world_uuid);
	}
	public void CB_S_YzPkOver(int returnCode, IDictionary d, packItem pack)
	{
	}
	public void GetReward(int id,GameObject this_obj,string this_fun)
	{
		this.cb_obj = this_obj;
		this.CB_fun = this_fun;
		// Cleared so a reader polling b_UpdataJindu waits until UpdataJindu runs again.
		b_UpdataJindu = false;
		arenaSys.Ins.ask_Yz_GetReward(id);

		
	}
	public void CB_GetReward (int returnCode, IDictionary d, packItem pack)
	{
		// The code reaches the parked target only while the state is mainScene, and the target is
		// then cleared so it hears one reply; outside mainScene the target stays parked.
		if(dotaClient.Ins.mainState.GetCurState().stateName == "mainScene" && cb_obj!=null && CB_fun != string.Empty )
		{
			cb_obj.SendMessage(CB_fun,returnCode,SendMessageOptions.DontRequireReceiver);
			cb_obj = null;
			CB_fun = string.Empty;
		}
	}

	public void shuaxin(GameObject this_obj,string this_fun)
	{
		this.cb_obj = this_obj;
		this.CB_fun = this_fun;

		// Both flags drop so readers wait until UpdataMySYZInfo and UpdataJindu run again.
		b_UpdataMySYZInfo = false;
		b_UpdataJindu = false;
		gameModule.ask_yz_refresh();
	}
	public void CB_s_shuaxin(int returnCode, IDictionary d, packItem pack)
	{
		// Same delivery rule as CB_GetReward.
		if(dotaClient.Ins.mainState.GetCurState().stateName == "mainScene" && cb_obj!=null && CB_fun != string.Empty )
		{
			cb_obj.SendMessage(CB_fun,returnCode,SendMessageOptions.DontRequireReceiver);
			cb_obj = null;
			CB_fun = string.Empty;
		}
	}
	public YZOneInfo_ GetOneInfo(int jindu)
	{
		
		YZOneInfo_ obj = new YZOneInfo_();
		if(MySYZInfo.pkPlayerInfoList.TryGetValue(jindu,out obj))
		{
			return obj;
		}
		// Null when the stage has no entry.
		return null;
	}
	public void IniYz()
	{
		HasIniYz = true;
		gameModule.ask_baby_yz_init();
	}
}
/// <summary>
/// NowProgress comes from cur_prog and is the stage used by tiaozhan(), CB_tiaozhan and YzPkOver.
/// </summary>
public class SYZInfo_
{
	public int Progress;
	public int NowProgress;
	public Dictionary<int,YZOneInfo_> pkPlayerInfoList;//具体的玩家信息
	public int CanRefresh;//刷新次数
	public double PkJiacheng;//boss加成
	

	public SYZInfo_()
	{
		pkPlayerInfoList = new Dictionary<int, YZOneInfo_>();
	}
}

/// <summary>
/// One stage; UpdataJindu replaces the constructor's opponent and reward, and stores the opponent
/// with its stats already scaled.
/// </summary>
public class YZOneInfo_
{
	public pkPlayer thispkPlayer;
	public List<PlayerHp_> pkPlayerHpList;
	public PassYZReward_ PassReward;
	public int addition;
	public YZOneInfo_()
	{
		thispkPlayer = new pkPlayer();
		pkPlayerHpList = new List<PlayerHp_>();
		PassReward = new PassYZReward_();
	}
}
public class PassYZReward_
{
	public int Progress_id;//本关目标进度奖励id
	public int HasReceive;//是否已领取
	public rewardContent ThisReward;//本关奖励
	public int baoxiangid;//宝箱id

	public PassYZReward_()
	{
	}
}
public class PlayerHp_
{
	public int Realid;
	public double Hp;


}
/// <summary>
/// One stage slot on screen; IniSome must run first, as SetBT, ShowReward and the click handlers
/// read the reward, player and progress it stores.
/// </summary>
public class lgyuanzhenItem : MonoBehaviour {

	public int posid;
	public UILabel Name;
	public GameObject RoleRoot;
	public GameObject RoleBg;
	public UISprite Baoxiang;
	public UILabel jingbi;
	public GameObject ClearObj;
	public GameObject BaoxiangObj;
	public GameObject RoleObj;
	public GameObject QRoleObj;
	public UISprite MidBaoxiang;
	int myProgress;
	pkPlayer showplayer;
	PassYZReward_ showreward;
	int showProgress;
	GameObject hascreateroleobj;
	public UIButtonMessage dianjiBT;
	lgyuanzhenMag MyMag;
	public GameObject lingjiangpupian;
    public GameObject Tzyilingqiobj;
    public GameObject Tzjiangliobj;
    int BTtype;
 	public void IniSome(lgyuanzhenMag thisMag,pkPlayer thisplayer,PassYZReward_ thisreward,int NowProgress)
	{
        Tzyilingqiobj.GetComponent<UILabel>().text = UIStringMag.inst.HaveGet;
        Tzjiangliobj.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.ShenmiReward;
		myProgress = thisreward.Progress_id;
		showplayer = thisplayer;
		showreward = thisreward;
		showProgress = NowProgress;
		MyMag = thisMag;
		if(Name!= null)
		{
			Name.text = UIStringMag.inst.UI_di+UIStringMag.inst.xiaoshuzizhuanda(myProgress)+UIStringMag.inst.UI_zhan;
		}
		jingbi.text = thisreward.ThisReward.coin.ToString();
		if(showreward.HasReceive == 0)
		{
			// Element 0 of str_baoxiang and of str_baoxiang_open names the atlas, and baoxiangid
			// indexes the sprite in the same array: closed while unclaimed, open once claimed.
			string atlas_name = UIStringMag.inst.str_baoxiang[0];
			Baoxiang.atlas = lgAtlasMag.inst.GetThisAtlas(atlas_name);
			Baoxiang.spriteName = UIStringMag.inst.str_baoxiang[thisreward.baoxiangid];
		}
		else
		{
			string atlas_name = UIStringMag.inst.str_baoxiang_open[0];
			Baoxiang.atlas = lgAtlasMag.inst.GetThisAtlas(atlas_name);
			Baoxiang.spriteName = UIStringMag.inst.str_baoxiang_open[thisreward.baoxiangid];

		}
			
		// A passed stage shows reward and role, the current one the role only, and a later one
		// hides both so QRoleObj shows.
		if(myProgress<showProgress)
		{
			ShowReward(true);
			ShowRole(true);

			// ShowRole(true) has just created the model if needed; a passed stage's model is
			// stopped through its lbi child when that carries xdBaseRoleLogic.
			GameObject tmp_this = hascreateroleobj.transform.Find("lbi").gameObject;
			if(tmp_this.GetComponent("xdBaseRoleLogic"))
			{
				tmp_this.SendMessage("explorerModeSetActiveStop");
			}
		}
		else if(myProgress == showProgress)
		{
			ShowReward(false);
			ShowRole(true);
		}
		else
		{
			ShowReward(false);
			ShowRole(false);
		}
		SetBT();
	}
	void SetBT()
	{
		// 0 is a later stage with no click, 1 passed and claimed, 2 passed and unclaimed, 3 the
		// current stage. Slot 3 with current 5 and HasReceive 0 gives 2.
		BTtype = 0;
		if(myProgress<showProgress)
		{
			BTtype = 1;
			if(showreward.HasReceive == 0)
			{
				BTtype = 2;
			}
		}
		else if(myProgress == showProgress)
		{
			BTtype = 3;
		}

		if(dianjiBT!=null)
		{
			if(BTtype == 0)
			{
				dianjiBT.target = null;
				dianjiBT.functionName = string.Empty;
			}
			if (BTtype == 2)
			{
				dianjiBT.target = this.gameObject;
				dianjiBT.functionName = "ShowRewardUI";
			}
			if(BTtype == 1 || BTtype == 3)
			{
				dianjiBT.target = this.gameObject;
				dianjiBT.functionName = "ShowPkUI";
			}
		}
	}



    void ShowReward(bool isshow)
	{
		ClearObj.SetActive(false);
		BaoxiangObj.SetActive(false);
        if (Tzyilingqiobj != null)
        {
           Tzyilingqiobj.SetActive(false);
        }
        if (Tzjiangliobj != null)
        {
            Tzjiangliobj.SetActive(false);
        }
        // The claimed and unclaimed badges follow HasReceive even when isshow is false.
        if (showreward.HasReceive == 0)
        {
            if (Tzjiangliobj != null)
            {
                Tzjiangliobj.SetActive(true);
            }
        }
        else
        {
            if (Tzyilingqiobj != null)
            {
              Tzyilingqiobj.SetActive(true);
            }
        }
		if(isshow)
		{
			if(showreward.HasReceive== 0)
			{
				BaoxiangObj.SetActive(true);
				if(lingjiangpupian!=null)
					lingjiangpupian.SetActive(false);
				MidBaoxiang.atlas = lgAtlasMag.inst.GetThisAtlas(UIStringMag.inst.str_baoxiang[0]);
				
				MidBaoxiang.spriteName =  UIStringMag.inst.str_baoxiang[showreward.baoxiangid];
			}
			else
				ClearObj.SetActive(true);
		}
		
	}
	void ShowRole(bool isshow)
	{
		if(isshow)
		{
			RoleObj.SetActive(isshow);
			if(hascreateroleobj == null)
			{
				hascreateroleobj = lgAtlasMag.inst.creatrole(showplayer.player,RoleRoot,false,6);
			}

		}
		else
		{
			// The model is detached, its bundle released and the reference cleared, so showing
			// the role again creates a new object.
			if(hascreateroleobj != null)
			{
				hascreateroleobj.transform.Find("lbi").SendMessage("DestroySelf");
				hascreateroleobj.SetActive(false);
				hascreateroleobj.transform.parent  = null;
				resourceBundleMgr.myInst.removeBundle(showplayer.player.prop.fbxName,hascreateroleobj);
				hascreateroleobj = null;
			}
			RoleObj.SetActive(isshow);
			
		}
		// QRoleObj shows whenever the model is hidden.
		QRoleObj.SetActive(!isshow);
	}

	public void ShowRewardUI()
	{   if (lingjiangpupian != null)
        {
            lingjiangpupian.SetActive(true);
        }
		// The chest is drawn open before the GetReward reply arrives.
		MidBaoxiang.atlas = lgAtlasMag.inst.GetThisAtlas(UIStringMag.inst.str_baoxiang_open[0]);
		
		MidBaoxiang.spriteName = UIStringMag.inst.str_baoxiang_open[showreward.baoxiangid];
		if(MyMag!=null)
			MyMag.GetReward(myProgress);

	}
	public void ShowPkUI()
	{
        // Only passed-and-claimed or current slots open the fight panel, and BTtype tells it which
        // of the two.
        if (BTtype == 1 || BTtype == 3)
        {
			

            if (MyMag != null)
                MyMag.showTiaozhanUI(myProgress, BTtype);
        }
	}
	public void Quit()
	{
		// ShowRole(false) releases the model's bundle before the slot is destroyed.
		ShowRole(false);
		gameObject.SetActive(false);
		gameObject.transform.parent = null;
		
		GameObject.Destroy(gameObject);
	}
}
