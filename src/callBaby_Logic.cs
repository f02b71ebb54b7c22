/*
 * Client-side summoning and hero exchange. Request methods on the babyCallSys singleton forward to
 * gameModule, some of them first showing a loading indicator. Server replies come back through the
 * static handle_* methods to the matching do_* method, which parses the reply into shared result
 * fields and broadcasts events for the UI. freeBabyCall and ct_excellentCall hold the cooldowns
 * that babyCallSys.Update ticks, and their state decides whether a summon is sent as free or paid.
 * callBabyConfirm is the exchange dialog: it splits the soul cost between hero-specific and
 * general souls, sends the exchange request, and takes clicks from the small button scripts.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
///
/// 召唤伙伴的系统
///


public class babyCallSys : gameModulebase
{  
	/// <summary>
	/// Created lazily by Ins; re_login_game resets its fields rather than replacing the instance.
	/// </summary>
	static  babyCallSys _ins = null;

	public static babyCallSys Ins{

		get{
			if(_ins == null){
				_ins = new babyCallSys();
			}
			return _ins;
		}
	}
	/// <summary>
	/// Set only by a successful init reply; ask_babycall_init uses it to skip a repeat request and
	/// re_login_game clears it.
	/// </summary>
	public bool is_init;
	//召唤类型

	public enum normal_call_state{
		ncs_free,
		ncs_cast
	}

	/// <summary>
	/// Heroes from the latest single summon, each paired with that reply's bonus; cleared at the
	/// start of ask_babycall and filled by do_babycall.
	/// </summary>
	public List<callData>  list_thisCall = new List<callData>();
	/// <summary>
	/// Heroes received from the latest exchange; cleared when an exchange is requested and filled
	/// by do_exchange_goddess.
	/// </summary>
	public List<normalRoleBase>  list_thisBuy = new List<normalRoleBase>();
	/// <summary>
	/// Replaced with a fresh instance on re-login, which also drops its cs_proxy link;
	/// excellentCalll is not replaced.
	/// </summary>
	public freeBabyCall freeCall = new freeBabyCall();
	public ct_excellentCall excellentCalll = new ct_excellentCall();
	/// <summary>
	/// Filled by do_babycall_init from weeklySumnCfg; SuperItems is appended to on every init
	/// reply.
	/// </summary>
	public SuperCallCgfg Supercall = new SuperCallCgfg();
	/// <summary>
	/// Reset to 0 at the start of each successful do_baby_call_SB reply.
	/// </summary>
	public int is_qua_up;
	public tenCallResult tenCall = new tenCallResult();
	//召唤消耗结果
	public rewardContent  CallResult = new rewardContent();
	/// <summary>
	/// Parsed from the bonus part of a do_baby_call_SB reply.
	/// </summary>
	public rewardContent  CallResult_ex = new rewardContent();
	/// <summary>
	/// Parsed from sresult; its heroes get the same soul_starUp tag as CallResult.
	/// </summary>
	public rewardContent  SpecialCallResult = new rewardContent();
	/// <summary>
	/// Clears per-account state so the next ask_babycall_init asks the server again.
	/// </summary>
	public override void re_login_game ()
	{
		is_init = false;
		list_thisCall.Clear();
		list_thisBuy.Clear();
		tenCall.clear();
		freeCall = new freeBabyCall();
	}

	/// <summary>
	/// Ticks both cooldowns: the free call counts down by frame time, the excellent call by whole
	/// real seconds.
	/// </summary>
	public void Update(){
		freeCall.update();
		excellentCalll.update();
	}
	//同步召唤信息
	public void sysn_tick_info(object msg)
	{
		// Each ticket carries type, qtt and cd. Type 1 sets the free call's remaining count and
		// cooldown, type 2 sets only the excellent cooldown, and other types are ignored. Example:
		// {type:1, qtt:2, cd:0} gives state 0 (ready) with 2 left, while cd 300 gives state 1,
		// counting down from 300.
		List<object> l_ticket = msg as List<object>;
		for (int i = 0 ; i < l_ticket.Count; i ++) {
			IDictionary ticket = l_ticket[i] as IDictionary;
			int type = Convert.ToInt32 (ticket ["type"]);
			int left_times = Convert.ToInt32 (ticket ["qtt"]);
			int cd = Convert.ToInt32 (ticket ["cd"]);
			if(type == 1){
				freeCall.left_time = cd;
				freeCall.day_left_times = left_times;
				if(freeCall.left_time <= 0){
					freeCall.setState(0);
				}else{
					freeCall. setState(1);
				}	
			}

			if(type == 2){
				excellentCalll.left_time = cd;
				if(excellentCalll.left_time <= 0){
					excellentCalll.setState(0);	
				}else{
					excellentCalll.setState(1);
				}	
			}

		}
	}

	/// <summary>
	/// Returns -1 when a request was sent (the reply arrives via handle_babacall_init) and 0 when
	/// the data is already loaded.
	/// </summary>
	public int  ask_babycall_init(){

		if (!is_init) {
			Loading.Ins.StartLoading();
			gameModule.ask_babycall_init();
			return -1;
		}
		return 0;
	}

	public void _analyze_free_call( IDictionary info){
		//加入免费的
		freeCall.left_time = 10;
		freeCall.setState(1);
		excellentCalll.left_time = 10;
		excellentCalll.setState(1);

		// info must contain freeTicket; each entry's max overwrites day_max_times only when it is
		// nonzero.
		List<object> l_ticket = info["freeTicket"] as List<object>;
		for (int i = 0 ; i < l_ticket.Count; i ++) {
			IDictionary ticket = l_ticket[i] as IDictionary;
			int type = Convert.ToInt32 (ticket ["type"]);
			int left_times = Convert.ToInt32 (ticket ["qtt"]);
			int cd = Convert.ToInt32 (ticket ["cd"]);
			int maxtime = Convert.ToInt32 (ticket ["max"]);
			if(type == 1){
				freeCall.left_time = cd;
				freeCall.day_left_times = left_times;
				if(maxtime != 0){
					freeCall.day_max_times = maxtime;
				}
				if(freeCall.left_time <= 0){
					freeCall.setState(0);
				}else{
					freeCall. setState(1);
				}	
			}

			if(type == 2){
				excellentCalll.left_time = cd;
				if(excellentCalll.left_time <= 0){
					excellentCalll.setState(0);	
				}else{
					excellentCalll.setState(1);
				}	
			}
		}
	}
	/// <summary>
	/// 1 普通召唤  2 高级召唤,3 十次召唤 4 超级召唤 5 召唤勇士
	/// </summary>
	/// <param name="type">Type.</param>
	public void ask_babycall(int type){
		// The second argument to gameModule.ask_babycall is 1 when the chosen call is in state 0
		// and 0 when it is cooling down. Type 3 goes to the ten-summon request, type 2 checks
		// excellentCalll, and other types check freeCall.
		list_thisCall.Clear();
		if(type == 3){
			ask_ten_baby_call();
			return;
		}
		if(type == 2)
		{
			if(excellentCalll.state == 0 )
			{
				gameModule.ask_babycall(type,1);
				return;
			}
			else if(excellentCalll.state == 1){
				gameModule.ask_babycall(type,0);
				return;
			}

		}
		if(freeCall.state == 0 ){
			gameModule.ask_babycall(type,1);
		}else if(freeCall.state == 1){
			gameModule.ask_babycall(type,0);
		}
	}
	//兑换巴比老师
	public void ask_exchange_goddess(int godd_id){
		// Loading is stopped in handle_exchange_goddess.
		Loading.Ins.StartLoading();
		list_thisBuy.Clear();
		gameModule.ask_exchange_goddess(godd_id);
	}

	//全部使用兑换巴比老师
	public void ask_exchange_goddess(int godd_id,int is_full_com){
		// is_full_com is 1 when general souls are to be spent first, as sent by
		// callBabyConfirm.bt_click_buy.
		Loading.Ins.StartLoading();
		list_thisBuy.Clear();
		gameModule.ask_exchange_goddess(godd_id,is_full_com);
	}

	//10 次 连续召唤
	public void ask_ten_baby_call(){
		// The reply reaches do_ten_baby_call, which fills tenCall.list_baby.
		tenCall.clear();
		gameModule.ask_ten_baby_call();
	}

    /// <summary>
    /// 类型1表示：基础普通召唤，type为2：基础高级召唤，type为4：超级召唤
    /// </summary>
    /// <param name="type"></param>
    public void ask_baby_call_SB(int type)
    {
        // Stopped in do_baby_call_SB, because handle_baby_call_SB does not stop it.
        Loading.Ins.StartLoading();
        //1为免费,0为消耗
        int state = 0;
        // Types 1 and 2 send 1 when their call is in state 0 and 0 while it cools down; type 5 and
        // any other type, 4 included, send 0.
        if (type == 1)
        {
            if (freeCall.state == 0)
            {
                state = 1;
            }
            else if (freeCall.state == 1)
            {
                state = 0;
            }
        }
        if (type == 2)
        {
            if (excellentCalll.state == 0)
            {
                state = 1;
            }
            else if (excellentCalll.state == 1)
            {
                state = 0;
            }
        }
        if (type == 5)
        {
            state = 0;
        }
        gameModule.ask_baby_call_SB(type, state);
    }
    /// <summary>
    /// On success, parses result, sresult and bonus into the three result fields, tags each hero
    /// with its soul and starUp values, and refreshes whichever summon panels are open.
    /// </summary>
    public void do_baby_call_SB(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
            object bonus = netMsg["bonus"];
            CallResult_ex = helpFunction.analyza_net_reward(bonus);
            object rt = netMsg["result"];

            object srt = netMsg["sresult"];
            CallResult = helpFunction.analyza_net_reward(rt);
            SpecialCallResult = helpFunction.analyza_net_reward(srt);
            //控制动画里是否出紫卡
            is_qua_up = 0;
            // result must be a dictionary. Troop entry i is written into
            // CallResult.list_thisBaby[i] by position, so both lists must share order and the
            // troop list must not be longer. Example: soul 20 and starUp 1 give extra "20_1".
            IDictionary troophh = rt as IDictionary;
            if (troophh.Contains("troop"))
            {
                List<object> tr = troophh["troop"] as List<object>;
                for (int i = 0; i < tr.Count; i++)
                {
                    IDictionary index = tr[i] as IDictionary;
                    string soul = Convert.ToString(index["soul"]);
                    string ssp = Convert.ToString(index["starUp"]);
                    CallResult.list_thisBaby[i].extra = soul + "_" + ssp;
                }
            }
            // The same positional tagging, applied to the special result.
            IDictionary troop1hh = srt as IDictionary;
            if (troop1hh.Contains("troop"))
            {
                List<object> tr = troop1hh["troop"] as List<object>;
                for (int i = 0; i < tr.Count; i++)
                {
                    IDictionary index = tr[i] as IDictionary;
                    string soul = Convert.ToString(index["soul"]);
                    string ssp = Convert.ToString(index["starUp"]);
                    SpecialCallResult.list_thisBaby[i].extra = soul + "_" + ssp;
                }
            }
            gameEventCenter.Broadcast(gameEventCenter.CALL_SUCC_EVENT);
            if (lgHeroCall.Ins.Is_Open)
            {
                lgHeroCall.Ins.UpdateUI();
            }
            if (lgSuperCall.Ins.Is_Open)
            {
                lgSuperCall.Ins.UpdateCountUI();
            }
            if (UIIndexPanelLogic.Ins != null)
            {
                // Slot 13 of the index panel's button list holds the SummonHero widget refreshed
                // here.
                if (UIIndexPanelLogic.Ins.ActiveButtonControlObjList[13] != null)
                {
                    UIIndexPanelLogic.Ins.ActiveButtonControlObjList[13].GetComponent<SummonHero>().UpdateUI();
                }
            }
        }
        else
        {
            // Only code 2 shows a notice; other failure codes show nothing.
            switch (succ)
            {
                case 2:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("DT19",0);
                    break;

            }
        }
    }
    public void do_babycall_init(int succ, IDictionary netMsg, packItem pack)
    {
        if (succ == 0)
        {
            // Marked as loaded before parsing, so an exception below still leaves is_init true.
            is_init = true;
            _analyze_free_call(netMsg);
            // The discount data is handed to ShopSys as is.
            object gdiss = netMsg["goods_discount"];
            ShopSys.Ins.analyze_slae_info(gdiss);

            // weeklySumnCfg.price gives the base cost, the per-call increase and the increase
            // limit; the call type and cost type are both fixed to 4.
            IDictionary reData = (IDictionary)netMsg["weeklySumnCfg"];
            IDictionary prise = (IDictionary)reData["price"];
            Supercall.BaseNum = Convert.ToInt32(prise["base"]);
            Supercall.delta = Convert.ToInt32(prise["delta"]);
            Supercall.MaxTime = Convert.ToInt32(prise["increaseLimit"]);
            Supercall.calltype = 4;
            Supercall.needtype = 4;
            Supercall.title = Convert.ToString(reData["title"]);
            Supercall.descr = Convert.ToString(reData["descr"]);
            Supercall.icon = Convert.ToString(reData["icon"]);
            // init runs before the weekly items below are added.
            Supercall.init();
            object kssd = reData["summonCfg"];
            List<object> summcfg = kssd as List<object>;
            for (int i = 0, imax = summcfg.Count; i < imax; i++)
            {
                IDictionary thisdata = (IDictionary)summcfg[i];
                SuperCallItem sup_item = new SuperCallItem();
                sup_item.week = Convert.ToInt32(thisdata["week"]);
                IDictionary pri = (IDictionary)thisdata["price"];
                sup_item.Base_Num = Convert.ToInt32(pri["base"]);
                sup_item.delta = Convert.ToInt32(pri["delta"]);
                sup_item.limitTime = Convert.ToInt32(pri["increaseLimit"]);
                sup_item.minlv = Convert.ToInt32(thisdata["minLv"]);
                string SpecialReward = Convert.ToString(thisdata["specificDrop"]);
                // specificDrop must hold at least two comma-separated parts, atlas then sprite;
                // "a,b" gives atlas "a" and sprite "b".
                string[] Srd = SpecialReward.Split(new char[] { ',' });
                sup_item.SpecialAtlas = Srd[0];
                sup_item.SpecialSprite = Srd[1];
                sup_item.RandomItemsReward = Convert.ToString(thisdata["randomDrop"]);
                Supercall.SuperItems.Add(sup_item);
            }
            // Copies the entry at index lgSuperCall.NowDay() into BabyCallConfig, so SuperItems
            // needs an entry at that index.
            if (lgSuperCall.Ins != null)
            {
                BabyCallConfig.Ins.babySuperCallBaseNum = Ins.Supercall.SuperItems[lgSuperCall.Ins.NowDay()].Base_Num;
                BabyCallConfig.Ins.babySuperCallDelta = Ins.Supercall.SuperItems[lgSuperCall.Ins.NowDay()].delta;
                BabyCallConfig.Ins.babySuperLimitNum = Ins.Supercall.SuperItems[lgSuperCall.Ins.NowDay()].limitTime;
            }
        }
    }
	public void do_babycall( int succ, IDictionary netMsg ,packItem pack){
		if (succ == 0) {
			// The same reply also refreshes both cooldowns.
			_analyze_free_call(netMsg);
			object baby_li = netMsg["heros"];
			List<object> t_list = baby_li as List<object>;

			js_game_user_login_data jgdhh;
			jgdhh = new js_game_user_login_data();
			List<normalRoleBase>  mlist = new List<normalRoleBase>();
			// Converts the heros list into hero objects collected in mlist.
			babyPackMgr.Ins.net_baby_to_packet(t_list,mlist);

			object bonus = netMsg["bonus"];
			// One bonus per reply, shared by every callData made from it.
			rewardContent exReward = helpFunction.analyza_net_reward(bonus);
			for(int i = 0 ; i< mlist.Count; i++)
			{
				callData cd = new callData();
				cd.exReward = exReward;
				cd.baby = mlist[i];
				list_thisCall.Add(cd);
			}

		    gameEventCenter.Broadcast(gameEventCenter.BABY_PACK_UPDATE);
			gameEventCenter.Broadcast(gameEventCenter.CALL_SUCC_EVENT);	
				
		}else
		{
			// The fail event is broadcast before any notice; codes 1 and 2 show different notices.
			gameEventCenter.Broadcast(gameEventCenter.CALL_FAIL_EVENT);
			switch(succ){
				case 1:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("SC3",0);
					break;

				case 2:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("SC4",0);
					break;

			}
		}
	}

	public void do_exchange_goddess( int succ, IDictionary netMsg ,packItem pack){
		if (succ == 0) {
			//关闭页面

            if(HeroCardInfo.curInfo != null)
            {
                HeroCardInfo.curInfo.openInfoPanel();
            }

            callBabyConfirm.Ins.closeWindow();

			// The first comma-separated field of the request parameters in pack.P is parsed as the
			// hero ID.
			string[] ff =  pack.P.Split(new char[]{','});
			int ID = int.Parse(ff[0]);
			goddessData  okk = BabyCallConfig.Ins.getGoddess(ID);
			roleBaseData okks = roleDataDB.Ins.getRoleByID(ID);

			if(callBabyConfirm.Ins != null)
			{
				// Deducts locally the general-soul amount that _update_bt_state stored as text.
				dotaClient.Ins.theMe.fightSoul -= int.Parse(callBabyConfirm.Ins.tx_need_Com_Soul);
			}

			object baby_li = netMsg["heros"];
			List<object> t_list = baby_li as List<object>;

			List<normalRoleBase>  mlist = new List<normalRoleBase>();
			babyPackMgr.Ins.net_baby_to_packet(t_list,mlist);


			// Appended to list_thisBuy, which was cleared when the request was sent.
			for(int i = 0 ; i< mlist.Count; i++)
			{
				list_thisBuy.Add(mlist[i]);
			}


			gameEventCenter.Broadcast(gameEventCenter.BABY_PACK_UPDATE);
            gameEventCenter.Broadcast(gameEventCenter.EXCHANGE_SUCC_EVENT);
		}else
		{
			// Codes 1 and 2 show different notices; no fail event is broadcast here.
			switch(succ){
				case 1:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("SC1",0);
					break;

				case 2:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("SC2",0);
					break;

			}
		}
	}

	public void do_ten_baby_call( int succ, IDictionary netMsg ,packItem pack)
	{
		if (succ == 0) {
			_analyze_free_call(netMsg);
			object baby_li = netMsg["heros"];
			List<object> t_list = baby_li as List<object>;

			js_game_user_login_data jgdhh;
			jgdhh = new js_game_user_login_data();
			// Heroes go straight into tenCall.list_baby, which ask_ten_baby_call cleared.
			babyPackMgr.Ins.net_baby_to_packet(t_list,tenCall.list_baby);

			object bonus = netMsg["bonus"];
			tenCall.exReward = helpFunction.analyza_net_reward(bonus);

			// The panel opens only after both the heroes and the bonus are filled. A failure reply
			// produces no event or notice.
			uiTenSummonHero.inst.openTenSummonHero(tenCall);
			Debug.LogError("本次十连抽获得:   "+tenCall.list_baby.Count);



			gameEventCenter.Broadcast(gameEventCenter.BABY_PACK_UPDATE);
		}
	}

	/// <summary>
	/// Network reply entry points: each stops the loading indicator, then hands the reply to the
	/// singleton.
	/// </summary>
	public static void handle_babacall_init( int returnCode, IDictionary d ,packItem pack){
		Loading.Ins.StopLoading();
		Ins.do_babycall_init(returnCode,d,pack);
	}
	public static void handle_babycall( int returnCode, IDictionary d ,packItem pack){
		Loading.Ins.StopLoading();
		Ins.do_babycall(returnCode,d,pack);
	}

	public static void handle_exchange_goddess( int returnCode, IDictionary d ,packItem pack){
		Loading.Ins.StopLoading();
		Ins.do_exchange_goddess(returnCode,d,pack);
	}

	public static void handle_ten_baby_call(int returnCode, IDictionary d ,packItem pack)
	{
		Loading.Ins.StopLoading();
		Ins.do_ten_baby_call(returnCode,d,pack);
	}

    public static void handle_baby_call_SB(int returnCode, IDictionary d, packItem pack)
    {
        // No StopLoading here; do_baby_call_SB stops it itself.
        Ins.do_baby_call_SB(returnCode, d, pack);
    }
}



//-------------------------------------------------------------        
//自由黄金钻石本身特性的召唤数据
public class freeBabyCall
{
	public int state; //0 开启 召唤 1 进行cd 
	//10 次黄金召唤是没有免费的 这个用不上
	public int sub_free_state;//0  开启  1 cd 进度
	public int last_call_time; //上次免费召唤时间戳
	public float left_time; //剩余的召唤时间
	/// <summary>
	/// Defaults until _analyze_free_call overwrites them from server tickets.
	/// </summary>
	public int day_max_times = 5;
	public int day_left_times = 3;  //免费用完就会出现
	public int space_time;
	public SummonHero cs_proxy; //代理的对象
	/// <summary>
	/// Does nothing when the state is unchanged, so the proxy button hears only real transitions.
	/// </summary>
	public void setState(int s)
	{
		if (state == s) {
			return;
		}
		state = s;
		if(cs_proxy != null && cs_proxy.curFreeSb != null)
		{
			cs_proxy.curFreeSb.setState(s);	
		}
	}
	public void update()
	{
		// Counts down by frame time only in state 1; once left_time reaches zero or below it
		// switches to state 0.
		if (state == 1) {
			left_time -= Time.deltaTime;
			if(cs_proxy != null&& cs_proxy.curFreeSb != null)
			{
				cs_proxy.curFreeSb.update_no_free_detail();	
			}
			if(left_time <= 0){
				setState(0);
			}
		}
	}
}

public class ct_excellentCall
{
	public int state; //0 开启 召唤 1 进行cd 
	//10 次黄金召唤是没有免费的 这个用不上
	public int sub_free_state;//0  开启  1 cd 进度
	public int last_call_time; //上次免费召唤时间戳
	public float left_time; //剩余的召唤时间
	public int day_max_times = 5;
	public int day_left_times = 3;  //免费用完就会出现
	public int space_time;
	public SummonHero cs_proxy; //代理的对象
    /// <summary>
    /// Real time of the last whole-second decrement.
    /// </summary>
    public float fLastTime = 0f;
	public void setState(int s)
	{
		if (state == s) {
			return;
		}
		state = s;
		if(cs_proxy != null && cs_proxy.ssFreeSb != null)
		{
			cs_proxy.ssFreeSb.setState(s);	
		}
	}
	public void update()
	{
		if (state == 1) {
            // Removes exactly 1 from left_time per elapsed real second, whatever the frame rate.
            // Because fLastTime starts at 0, the first decrement happens at the first tick.
            if (Time.realtimeSinceStartup - fLastTime >= 1)
            {
                left_time --;
                fLastTime = Time.realtimeSinceStartup;
            }
			if(cs_proxy != null&& cs_proxy.ssFreeSb != null)
			{
				cs_proxy.ssFreeSb.update_no_free_detail();	
			}
			if(left_time <= 0){
				setState(0);
				// On expiry this call also refreshes lgHeroCall if it is open.
				if(lgHeroCall.Ins.Is_Open)
				lgHeroCall.Ins.UpdateUI();
			}
		}
	}
}







//10 连召唤的结果
public class tenCallResult
{
	public List<normalRoleBase> list_baby = new List<normalRoleBase>();

	public rewardContent exReward = new rewardContent();

	public void clear(){
		list_baby.Clear();
		// A new object is assigned rather than cleared, so a reference held by an earlier panel
		// keeps its values.
		exReward = new rewardContent();	
	}
}

//兑换的东东
public class babyExchange{
}

//兑换巴比的属性
//兑换巴比需要产生一个列表想服务器发送 有个结果操作
//如果兑换失败 放到一个地方呢 考虑在客户端进行 兑换成功的巴比 的位置

public class btCallConfirm : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
		// Needs callBabyConfirm.Ins, which the dialog sets in Awake.
		callBabyConfirm.Ins.bt_click_buy();
	}
}

public class btCallUseCom : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnClick(){
		// Toggles general-soul-first mode on the confirm dialog.
		callBabyConfirm.Ins.bt_click_use_full_com();
	}
}

public class btCloseBabyCall : MonoBehaviour{
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
		// Only hides the dialog; Ins stays set.
		callBabyConfirm.Ins.closeWindow();
	}
}

public class callBabyConfirm : MonoBehaviour {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	public static callBabyConfirm Ins = null;
	public goddessData goddess;

	public UILabel tx_need_soul_total;
	public UILabel tx_need_soul_spe;
	public UILabel tx_need_soul_com;
	public UILabel tx_max_use_soul_com;
	public GameObject obj_first_use_com;
	public GameObject obj_first_use_spe;
	public UILabel tx_goddess_name;
	public GameObject cb_bg;
	public bool is_full_use_com ;
	/// <summary>
	/// General-soul amount as text, written by _update_bt_state and parsed by do_exchange_goddess.
	/// </summary>
	public string tx_need_Com_Soul;

    public UILabel Now_have_SpeSoul;
    public UILabel Spe_Soul_Title;
    public UILabel Com_Soul_Title;

	// Use this for initialization
	void Awake () {
		// Registers and hides itself until openWindow shows it.
		Ins = this;
		gameObject.SetActive(false);
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	//打开提示界面
	public void openWindow(goddessData god){

		goddess = god;
		int  soulID = BabyCallConfig.Ins.getSoulIDByRoleID((int)goddess.baby.prop.ID);
		int specSoul = dotaClient.Ins.theMe.getSpecSoul(soulID);
		int qualit = goddess.baby.prop.quality;		//显示数值
		
		// quality is 1-based, so quality 1 picks color index 0; index 4 colors specific-soul
		// numbers.
		string front_c = UIStringMag.inst.UI_QualityFrontColor[qualit - 1];
		string end_c = UIStringMag.inst.UI_DeaultColor;
		tx_need_soul_total.text = "兑换所需战魂: "+goddess.soul;
        tx_max_use_soul_com.text = "( 最多可用: " + UIStringMag.inst.UI_ZIColor + goddess.can_use_comSoul.ToString() + UIStringMag.inst.UI_ColorEnd + " )";
        Now_have_SpeSoul.text = "( 现有: " + UIStringMag.inst.UI_QualityFrontColor[4] + specSoul.ToString() + UIStringMag.inst.UI_ColorEnd + " )";
        Spe_Soul_Title.text = "消耗" + UIStringMag.inst.UI_QualityFrontColor[goddess.baby.prop.quality - 1] + goddess.baby.prop.Name + "·战魂" + UIStringMag.inst.UI_ColorEnd + ": ";
        Com_Soul_Title.text = "消耗" + UIStringMag.inst.UI_ZIColor + "万能战魂" + UIStringMag.inst.UI_ColorEnd + ": ";
        // Fills the cost labels and tx_need_Com_Soul before the window becomes visible.
        _update_bt_state();
		UIIndexPanelLogic.Ins.GetUITweenersOfObj(transform.FindChild("Panel").gameObject);
		gameObject.SetActive(true);
		cb_bg.SetActive(true);
	}

	public void closeWindow(){
		gameObject.SetActive(false);
		cb_bg.SetActive(false);
	}

	void OnDestroy(){
		Ins = null;
	}
	void _update_bt_state(){
		if(is_full_use_com){
			obj_first_use_com.SetActive(false);
			obj_first_use_spe.SetActive(true);
		}else{
			obj_first_use_com.SetActive(true);
			obj_first_use_spe.SetActive(false);
		}
		//当前数值

		int need = goddess.soul;
		int total_can_use = goddess.can_use_comSoul; //可以使用的
		int total_have = dotaClient.Ins.theMe.getSpecSoul(goddess.soul_id);
		int total_com_have = dotaClient.Ins.theMe.fightSoul;
		if(is_full_use_com){
			///首先使用万能
			int need_c = total_can_use >= total_com_have ? total_com_have : total_can_use;
			int need_other = need - need_c;
            tx_need_soul_spe.text = UIStringMag.inst.UI_QualityFrontColor[4] + need_other.ToString() + UIStringMag.inst.UI_ColorEnd;
            tx_need_soul_com.text = UIStringMag.inst.UI_ZIColor + need_c.ToString() + UIStringMag.inst.UI_ColorEnd;
			tx_need_Com_Soul = need_c.ToString();
		}else{
			///先使用的指定的
			int need_q = total_have >= need ? need: total_have;
			int need_c = need - need_q;		
            tx_need_soul_spe.text = UIStringMag.inst.UI_QualityFrontColor[4] + need_q.ToString() + UIStringMag.inst.UI_ColorEnd;
            tx_need_soul_com.text = UIStringMag.inst.UI_ZIColor + need_c.ToString() + UIStringMag.inst.UI_ColorEnd;
			tx_need_Com_Soul = need_c.ToString();
		}
	}

	//兑换按钮
	public void bt_click_buy(){
		//发送兑换消息
		babyCallSys.Ins.ask_exchange_goddess(goddess.id,is_full_use_com?1:0);
	}

	//勾选全部使用万能值
	public  void bt_click_use_full_com(){
		// Each toggle recomputes the split at once.
		is_full_use_com = !is_full_use_com;
		_update_bt_state();
	}
}
