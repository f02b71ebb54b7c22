/*
 * Keeps the player's shop and purchase state and passes shop requests between the UI and the
 * server layer. Price getters turn a purchase counter into a diamond cost through the VIP tables,
 * with the counter clamped to 15. Most ask_ methods start the loading indicator and hand the
 * request to gameModule. The matching do_ methods, most reached through static handle_ wrappers on
 * the singleton, usually stop the indicator, show a notice for known error codes and call whatever
 * callback the UI registered beforehand. The sysn_ methods and handle_Updata_Yk apply server
 * pushes to the goods list, the mall database and the yueka record.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 
using System;


public class ShopSys : gameModulebase
{
    /// <summary>
    /// Created on first access to Ins. The static handle_ wrappers route to this instance, so
    /// replies land on the same object whose callback fields the UI set.
    /// </summary>
    private static ShopSys _ins = null;

    /// <summary>
    /// Purchase counters that the price getters use as the tier index. re_login_game does not reset
    /// them.
    /// </summary>
    public int buyStaTimes = 0;
    public int butCoinTImes = 0;
    public int buyJndTimes = 0;

    public int onceBuyJndCount = 10;

    public delegate void callback_setIsBuy(bool set_Value);
    public delegate void ore_cb();

    public callback_setIsBuy funcSetIsBuy = null;

    bool is_buy = false;
    public bool isBuyPlayer
    {
        get { return is_buy; }
        set { is_buy = value; }
    }
    
    /// <summary>
    /// Expiry record filled by handle_Updata_Yk and cleared by re_login_game.
    /// </summary>
    public yueka yk = new yueka();
    public int yk_id = 10072;
    public bool is_chouka_xianshi = false;
    /// <summary>
    /// Copied from the nameTime field of the yueka push and reset to 0 on re-login.
    /// </summary>
    public int gmz_times = 0;
    public int gmz_diamond = 100;

    /// <summary>
    /// Gate for myJYMap_BuyTimes_UICB: do_JYMap_times invokes the callback only when this is true
    /// and the delegate is set.
    /// </summary>
    public bool b_CB_JYMap_BuyTimes = false;
    public delegate void JYMap_BuyTimes_UICB(int succ);
    public JYMap_BuyTimes_UICB myJYMap_BuyTimes_UICB = null;

    /// <summary>
    /// Server purchase counts with one entry per goods_id, as maintained by sysn_goods_buy.
    /// get_goods_info searches it linearly.
    /// </summary>
    public List<goodsSvrState> list_goods_srv = new List<goodsSvrState>();

    /// <summary>
    /// Base coin amount that do_buy_coin displays. It must already hold the amount of the pending
    /// purchase, because the reply is not read for it.
    /// </summary>
    public int GoidCount = 0;
    /// <summary>
    /// Receiver and method name for SendMessage after do_buy_local_goods and do_buy_goods_new. Both
    /// replies share this target, so whichever registration was made last gets either reply.
    /// </summary>
    public GameObject CB_buyGoodObj;
    public string CB_buyGoodFun = string.Empty;
    /// <summary>
    /// Receiver notified with no argument when a name change succeeds. Nothing is sent to it on
    /// failure.
    /// </summary>
    public GameObject CN_Fun_Obj;
    public string CN_Fun_String = string.Empty;

    /// <summary>
    /// One-shot callback: do_buy_ore runs it on success and then clears it. On failure it stays
    /// registered.
    /// </summary>
    public ore_cb buy_ore_cb;

    public static ShopSys Ins
    {
        get {
            if(_ins==null)
            {
                _ins = new ShopSys();
            }
            return _ins; 
        }
    }

    /// <summary>
    /// Resets per-account shop state on re-login: the purchase flag, the yueka record, the synced
    /// goods states and gmz_times. The purchase counters and the UI callback targets are kept.
    /// </summary>
    public override void re_login_game()
    {
        funcSetIsBuy = null;
        is_buy = false;
        yk.clear();
        list_goods_srv.Clear();
        is_chouka_xianshi = false;
        gmz_times = 0;
    }

    public override void init()
    {

    }
    #region 获得原价
    /// <summary>
    /// Diamond cost of the next revive, from today's revive count in dailyLog clamped to tier 15.
    /// For example, a count of 22 is priced as tier 15.
    /// </summary>
    public int get_cur_relife_need()
    {
        int revive = dailyLog.Ins.revive;
        
        if(revive >= 15)
        {
            revive = 15;
        }

        return Vip_Msg.ins.Get_FuhuoDiamond(revive);
    }

    /// <summary>
    /// The cap comes straight from the CFG_BUY config entry, not from the VIP tables.
    /// </summary>
    public int get_map_max_relife_times()
    {
        buyCfg bCfg = configDB.Ins.getConfig((int)cfgType.CFG_BUY) as buyCfg;

        int max_relife_times = bCfg.max_buy_life_time;
       
        return max_relife_times;
    }
    #endregion


    /// <summary>
    /// Stamina gained per purchase, read from the same buy config entry.
    /// </summary>
    public int get_buy_once_sta_count()
    {
        buyCfg bCfg = configDB.Ins.getConfig((int)cfgType.CFG_BUY) as buyCfg;

        return bCfg.diatoSta.amount;
    }

    /// <summary>
    /// Returns 0 when the counter exceeds the VIP cap; within the cap the counter is clamped to 15.
    /// Example: counter 20 with cap 25 uses tier 15, while counter 20 with cap 10 returns 0.
    /// </summary>
    public int get_buy_sta_price()
    {
        int tempValue = buyStaTimes;

        if (Vip_Msg.ins.GetMax_StaTime() >= tempValue)
        {
            if (tempValue >= 15)
                tempValue = 15;

            return Vip_Msg.ins.Get_StaDiamond(tempValue);
        }

        return 0;
    }

    /// <summary>
    /// Same cap-then-clamp scheme as the stamina price, using the coin counter and the price
    /// tables.
    /// </summary>
    public int get_buy_coin_price()
    {
        int tempValue = 0;
        tempValue = butCoinTImes;

        if (Vip_Msg.ins.GetMax_PriceTime() >= tempValue)
        {
            if (tempValue >= 15)
                tempValue = 15;

            return Vip_Msg.ins.Get_PriceDiamond(tempValue);

        }
        return 0;
    }

    /// <summary>
    /// Coins granted by the next purchase. It uses the same counter, cap and clamp as
    /// get_buy_coin_price, so price and amount come from the same tier.
    /// </summary>
    public int get_buy_once_count()
    {
        int tempValue = 0;
        tempValue = butCoinTImes;

        if (Vip_Msg.ins.GetMax_PriceTime() >= tempValue)
        {
            if (tempValue >= 15)
                tempValue = 15;

            return Vip_Msg.ins.Get_PriceAcount(tempValue);
        }
        return 0;
    }

    /// <summary>
    /// Unlike the other getters there is no VIP cap check here, only the clamp to 15. A high
    /// counter therefore never drops the price to 0 for exceeding a cap.
    /// </summary>
    public int get_buy_jnd_price()
    {
        int tempValue = 0;

        tempValue = buyJndTimes;

        if (tempValue >= 15)
            tempValue = 15;

        return Vip_Msg.ins.Get_JndDiamond(tempValue);
       
    }

    /// <summary>
    /// The caller passes the current count. Returns 0 when it exceeds the refresh cap; otherwise
    /// the count is clamped to tier 15.
    /// </summary>
    public int get_buy_jyMap_price(int curTimes)
    {
        int tempValue = curTimes;

        if (Vip_Msg.ins.GetMax_ReflashTime() >= tempValue)
        {
            if (tempValue >= 15)
                tempValue = 15;

            return Vip_Msg.ins.Get_ReflashDiamond(tempValue);

        }
        return 0;
    }

    /// <summary>
    /// Sent straight to gameModule without starting the loading indicator.
    /// </summary>
    public void ask_buy_sta()
    {
        gameModule.ask_buy_sta();
    }

    public void ask_buy_coin()
    {
        gameModule.ask_buy_coin();
    }

    /// <summary>
    /// Starts the loading indicator; do_JYMap_times stops it when the reply arrives.
    /// </summary>
    public void ask_JYMap_times(mapBaseInfo map)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_JYMap_times(map);
    }

    public void ask_changeName(string newName)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_changeName(newName);
    }

    public void ask_libao_reward(int item_id,int count)
    {
    }

    public int ask_re_life()
    {

        // c_do_ask_re_life returns 0, so the revive path below always runs and the method returns
        // 0.
        int ret = c_do_ask_re_life();
        if(ret==0)
        { 
            /***********优先扣除  轮回卡 ************/
            int lhk_count = itemPackMgr.Ins.get_qkl_count();
            int curNeedCount = itemPackMgr.Ins.get_cur_relife_qkl_count();

            // Pays with the revive item when the pack holds enough for the current price. Need 2
            // and hold 3 uses 2 items locally and sends no server request; need 2 and hold 1 falls
            // back to gameModule.ask_re_life.
            if (curNeedCount <= lhk_count)
            {
                dotaClient.Ins.theMe.useItemForMe(itemPackMgr.Ins.qkl_id, curNeedCount);
            }
            else
                gameModule.ask_re_life();
        }

        return ret;
    }

    public void ask_buy_RMB_Goods(int goods_id)
    {
        // Platform purchases go through platformSys with a quantity of 1 and do not start the
        // loading indicator.
        platformSys.Ins.ask_buy_platform_goods(goods_id, 1);
    }

    public void ask_buy_local_goods(localGoods g_id, int count)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_buy_local_goods(g_id.id,count);
    }

    /// <summary>
    /// Returns -1 without sending anything when broadcast config 99001 is missing. Otherwise it
    /// queues a broadcast packet and returns 0 before the server answers.
    /// </summary>
    public int ask_player_speak(int type, string msg)
    {
        xiaoLaBaDB xlb = xiaoLaBaCfg.Ins.getCfg(99001);
        if (xlb != null)
        {
            int xlb_need = xlb.required;
            int my_xlb = dotaClient.Ins.theMe.ask_item_count_by_id(4/*小喇叭的ID*/);

            int packID = packMgr.Ins.applyPackID();
            packItem pack = new packItem();
            pack.id = packID;
            pack.A = "playerMsg";
            pack.M = "broadcast";
            // The payload is the message and the type joined by a comma; msg "hi" with type 4
            // gives "hi,4".
            pack.P = msg + "," + type.ToString();
            // handle_player_speak routes the reply to do_player_speak on the singleton.
            pack.setCallBack(handle_player_speak);

            // Sent through limitSendPack rather than gameModule, under its own pack id from
            // packMgr.
            packMgr.Ins.limitSendPack(pack);
            Loading.Ins.StartLoading();
            return 0;
        }
        else
        {
            return -1;
        }
    }

    public void ask_buy_jnd()
    {
        Loading.Ins.StartLoading();
        gameModule.ask_buy_jnd();
    }

    public void ask_buy_ore(int id,int count)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_buy_ore(id, count);
    }

    public void ask_duihuan_ma(string ma)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_duihuan_ma(ma);
    }

    /***********************************
     * 功能	服务器同步折扣信息
     * 方法	SynSaleInfo
     * 参数	goodsID
     * discount	int
     * keepTime	int
     * ****服务器最后通过广播的方式发送至其他在线客户端*****/
    public void analyze_slae_info(object msg)
    {
        List<object> l = (List<object>)msg;
        int num = l.Count;
        for (int i = 0; i < num; ++i)
        {
        }
    }

    /**************EXT3*************
* 功能	金银塔次数重刷
* 方法	EnteringJinYinTaReturn
* 参数	
* return	result	
*true购买次数更新成功 
*other购买失败
* 两种值：
* 100-经验
* 200-金币
* 60-十个形象塔随机
*****************************/
    public void do_JYMap_times(int succ, IDictionary netMsg, packItem pack)
    {
        // The indicator is stopped first, so it clears even when no UI callback is registered.
        Loading.Ins.StopLoading();

        if (b_CB_JYMap_BuyTimes && myJYMap_BuyTimes_UICB != null)
        {
            myJYMap_BuyTimes_UICB(succ);
        }
    }

    /***************EXT3**********
     * 功能	玩家喊话
     * 方法	PlayerSpeak
     * 参数	
     * type喊话物品的id
     * message喊话文字
     * <C="PlayerSpeak">{
     * 	UserID:
     * 	sateCode:uint,
     * 	//uint
     * 	type:*,
     * 	message:
     * }
     * 返回值：
     * 参数	
     * return	result	true修改成功
     * 	
     * =0	没有充足的LXYZ道具
     * 	=-1	无效内存序列号
     * 	=-2	无法找到有效的记录内存
     * 	=-3	内存地址无效
     * 	=-12	进程间通讯得穿对象为null
     * 	=-100	喊话消息长度超过指定长度
     * 	=-101	包含屏蔽字符
     * 	=-102	发送广播失败
     * 	type喊话物品的id //uint
     * 	message喊话文字//*
     * <S="PlayerSpeak">{
     * 	isDone
     * 	// Boolean
     * 	type:*,
     * 	message:
     * }
     * 方法	PlayerSpeak
     * 参数	
     * type喊话物品的id
     * message喊话文字
     * *****/
    public void do_player_speak(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();
        // On success, item counts are refreshed in the inventory only when Player_Inventory is the
        // first entry of OpenFunList, and in the chat panel whenever one exists.
        if (succ == 0)
        {
            if (UIIndexPanelLogic.Ins.OpenFunList[0] == ButtonFuncList_.Player_Inventory)
            {
                UIInventoryLeftMag.Ins.UpdateXlbInPackage();
            }
            if(UIChatMag.Ins != null)
            {
                UIChatMag.Ins.UpdateLabaNum();
            }
            Debug.Log("说话成功...");
        }
        else
        {
            Debug.LogError("说话失败.....");
        }
    }

    int c_do_ask_re_life()
    {
        return 0;
    }

    public void do_buy_sta(int succ, IDictionary netMsg, packItem pack)
    {
        // Codes 1 and 2 map to notice keys; other failure codes are only logged.
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
        }
        else
        {
            Debug.LogError("购买体力失败" + succ);
            switch (succ)
            {
                case 1:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("EF10", 0); break;
                case 2:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("EF11", 0); break;
            }
        }
    }

    public void do_buy_coin(int succ, IDictionary netMsg, packItem pack)   //购买金币成功！！！！金币动画
    {
        if (succ == 0)
        {
            Loading.Ins.StopLoading();
            // The reply's big flag triples the displayed amount: GoidCount 1000 shows 3000 with
            // the critical effect, otherwise 1000 with the normal effect.
            bool Isbig = Convert.ToBoolean(netMsg["big"]);
            int CoinCount = GoidCount;  //获得金币的数量
            if (Isbig)   //大金币
            {
                CoinCount = CoinCount * 3;
            }
            if (Isbig)    //3倍暴击用金币动画
            {
                NoticeMsg.Ins.PlayParticleEffect(PopInformationWindow.ins.GoldEffectFather);
                PopInformationWindow.ins.CriticalEffect(CoinCount);//弹暴击
            }
            else
            {
                PopInformationWindow.ins.NormalEffect(CoinCount);//出来五个普通的字
            }


            // Refreshes the upgrade panel only when Player_UpGrade is the last entry of
            // OpenFunList. The list must be non-empty here, or the index throws.
            if (UIIndexPanelLogic.Ins.OpenFunList[UIIndexPanelLogic.Ins.OpenFunList.Count - 1] == ButtonFuncList_.Player_UpGrade)
            {
                UpGradeMag.Ins.GetGoidUpdatePanel();
            }
        }
        else
        {
            Debug.LogError("购买金币失败" + succ);
            switch (succ)
            {
                case 1:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("EF12", 0);
                    break;
            }
        }
    }

    public void do_buy_relife(int succ, IDictionary netMsg, packItem pack)
    {
        // Does not touch the loading indicator; only code 1 shows a notice.
        if (succ == 0)
        {
        }
        else
        {
            Debug.LogError("购买复活失败" + succ);
            switch (succ)
            {
                case 1:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("SC5", 0);
                    break;
            }
        }

    }

    public void do_buy_local_goods(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();
        // Codes 1 to 6 each map to their own notice key; other failure codes show nothing.
        if (succ == 0)
        {
        }
        else if (succ == 1)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("SH6", 0);
        }
        else if (succ == 2)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("SH7", 0);
        }
        else if (succ == 3)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("SH8", 0);
        }
        else if (succ == 4)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("SH9", 0);
        }
        else if (succ == 5)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("SH10", 0);
        }
        else if (succ == 6)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("SH11", 0);
        }
        // The registered receiver gets the code on success and on failure alike.
        // DontRequireReceiver means a missing method raises no error.
        if (CB_buyGoodObj != null && CB_buyGoodFun != string.Empty)
        {
            CB_buyGoodObj.SendMessage(CB_buyGoodFun, succ, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void do_buy_jnd(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
        }
        else
        {
            // Each failure code is tested separately; codes outside 1 to 3 are neither shown nor
            // logged.
            if (succ == 1) { NoticeMsg.Ins.CallNoticeMsg1Prefab("DT114", 0); Debug.LogError("超过购买次数"); }
            if (succ == 2) { NoticeMsg.Ins.CallNoticeMsg1Prefab("EF10", 0); Debug.LogError("钻石不足"); }
            if (succ == 3) { NoticeMsg.Ins.CallNoticeMsg1Prefab("DT115", 0); Debug.LogError("技能点已经满了"); }
        }
    }

    public void do_buy_ore(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
            if (buy_ore_cb != null)
            {
                buy_ore_cb();
                // Cleared after the call, so a later success does not run it again.
                buy_ore_cb = null;
            }
        }
        else if (succ == 2)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("EF10", 0);
            Debug.LogError("钻石不足");
        }
        else
        {
            // Unlisted codes build the notice key from the method name and the code; for example,
            // code 3 gives "do_buy_ore3".
            NoticeMsg.Ins.CallNoticeMsg1Prefab("do_buy_ore" +succ.ToString(), 0);
            Debug.LogError("do_buy_ore" + succ.ToString());
        }
    }

    public void do_duihuan_ma(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
        }
        else
        {
            // The error text comes from the reply's msg field and is shown as is.
            string tips = Convert.ToString(netMsg["msg"]);
            NoticeMsg.Ins.CallNoticeMsg1Prefab(tips, 0);
        }
    }

    public void do_changeName(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
            // Both the object and the method name must be set; this SendMessage passes no
            // argument.
            if (CN_Fun_Obj != null && CN_Fun_String != string.Empty)
            {
                CN_Fun_Obj.SendMessage(CN_Fun_String);
            }
        }
        else
        {
            Debug.LogError("换名字错误 " + succ);
            if (succ == 1)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT143", 0);
           }
            if (succ == 2)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT30", 0);
            }
            if (succ == 3)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT144", 0);
            }
        }
    }

    /***
     * 功能	获得礼包物品奖励
     * 方法	GetBaoechange
     * 参数	
     * buyAmout购买数量
     * goodAmout实际获得数量
     * goodID物品id
     * hasBuy购买后总数量
     * hasGive赠送数量
     * type操作类别0为购买1为赠送
     * return	result	true
     * 	other购买失败
     * ****/
    public void do_libao_reward(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
           
        }
        else
        {
           
        }
    }


    /// <summary>
    /// Static entry points with the (code, reply, pack) signature used by pack callbacks. Each
    /// forwards to the matching do_ method on Ins, which creates the instance if needed.
    /// </summary>
    public static void handle_buy_sta(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_buy_sta(returnCode, d, pack);
    }

    public static void handle_buy_coin(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_buy_coin(returnCode, d, pack);
    }

    public static void handle_buy_relife(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_buy_relife(returnCode, d, pack);
    }

    public static void handle_player_speak(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_player_speak(returnCode, d, pack);
    }

    public static void handle_buy_local_goods(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_buy_local_goods(returnCode, d, pack);
    }

    public static void handle_buy_jnd(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_buy_jnd(returnCode, d, pack);
    }

    public static void handle_buy_ore(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_buy_ore(returnCode, d, pack);
    }

    public static void handle_duihuan_ma(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_duihuan_ma(returnCode, d, pack);
    }

    public static void handle_changeName(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_changeName(returnCode, d, pack);
    }
    
    public static void handle_libao_reward(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_libao_reward(returnCode, d, pack);
    }

    public void ask_reflash_shop(int shop_id)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_reflash_shop(shop_id);
    }

    public void do_reflash_shop(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
        }
        else
        {
        }
    }

    public static void handle_reflash_shop(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_reflash_shop(returnCode, d, pack);
    }

    public void ask_reflash_shop_by_time()
    {
        Loading.Ins.StartLoading();
        gameModule.ask_reflash_shop_by_time();
    }

    public void do_reflash_shop_by_time(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
        }
        else
        {
        }
    }

    public static void handle_reflash_shop_by_time(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_reflash_shop_by_time(returnCode, d, pack);
    }

    public void ask_buy_goods_new(int shop_id, int goods_id)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_buy_goods_new(shop_id, goods_id);
    }

    public void do_buy_goods_new(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
        }
        else
        {
        }
        // Shares CB_buyGoodObj with do_buy_local_goods and, like it, reports the code whatever the
        // outcome.
        if (CB_buyGoodObj != null && CB_buyGoodFun != string.Empty)
        {
            CB_buyGoodObj.SendMessage(CB_buyGoodFun, succ, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static void handle_buy_goods_new(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_buy_goods_new(returnCode, d, pack);
    }

    /// <summary>
    /// Expects a dictionary with expire and nameTime; expire becomes the yueka end time, compared
    /// against dailyLog.WorldTime.
    /// </summary>
    public void handle_Updata_Yk(object ykinfo)
    {
        IDictionary data = ykinfo as IDictionary;
        int buy_time = Convert.ToInt32(data["expire"]);
        gmz_times = Convert.ToInt32(data["nameTime"]);
        yk.buy_time = buy_time;
        yk.jisuanActive();
    }
    /// <summary>
    /// Linear search by goods_id that returns the first match, or null when none matches.
    /// </summary>
    public goodsSvrState get_goods_info(int id)
    {
        int length = list_goods_srv.Count;
        for (int i = 0; i < length;i++ )
        {
            goodsSvrState retstate = list_goods_srv[i];
            if (retstate.goods_id == id)
            {
                return retstate;
            }
        }
        return null;
    }

    /// <summary>
    /// Upserts each id/qtt pair: an existing state gets its count overwritten and a new id is
    /// appended. If an id appears twice in one message, the later count wins.
    /// </summary>
    public void sysn_goods_buy(object netMsg)
    {
        List<object> ll = (List<object>)netMsg;
        int num = ll.Count;
        for (int i = 0; i < num; ++i)
        {
            IDictionary outdata = ll[i] as IDictionary;
            int goods_id = Convert.ToInt32(outdata["id"]);
            int buy_count = Convert.ToInt32(outdata["qtt"]);
            goodsSvrState state = get_goods_info(goods_id);
            if (state != null)
            {
                state.buy_times = buy_count;
            }
            else
            {
                state = new goodsSvrState();
                state.goods_id = goods_id;
                state.buy_times = buy_count;
                list_goods_srv.Add(state);
            }
        }
    }

    /// <summary>
    /// Applies a mall sync in a fixed order: SetUpdataIsNew with the event type, then one
    /// UpdataGoodsMall per mall, then a single SetUpdataEnd once all malls are stored.
    /// </summary>
    public void sysn_store_data(object netMsg)
    {
        IDictionary outdata = netMsg as IDictionary;
        int updataType = Convert.ToInt32(outdata["event"]);
        goodsDB.Ins.SetUpdataIsNew(updataType);

        List<object> goodsMalls= (List<object>)(outdata["list"]);
        int malllength = goodsMalls.Count;
        for (int j = 0; j < malllength; j++)
        {
            IDictionary data = goodsMalls[j] as IDictionary;
            SGoodsMallInfo_ mallInfo = new SGoodsMallInfo_();

            mallInfo.id = Convert.ToInt32(data["id"]);
            mallInfo.isOpen = Convert.ToInt32(data["isOpen"]);
            mallInfo.expireTime = Convert.ToInt32(data["expireTime"]);
            mallInfo.flashTime = Convert.ToInt32(data["flashTime"]);
            mallInfo.flashneet_qtt = Convert.ToInt32(data["flashneet_qtt"]);
            mallInfo.refreshedTime = Convert.ToInt32(data["refreshedTime"]);

            List<object> goodsIDAry = (List<object>)(data["selGoods"]);
            int goodsLength = goodsIDAry.Count;
            for (int i = 0; i < goodsLength; i++)
            {
                IDictionary goodsinfo = goodsIDAry[i] as IDictionary;
                localGoods goods = new localGoods();
                goods.id = Convert.ToInt32(goodsinfo["id"]);
                goods.need_id = Convert.ToInt32(goodsinfo["need_id"]);
                // The key need_qtt is read into the field neet_qtt.
                goods.neet_qtt = Convert.ToInt32(goodsinfo["need_qtt"]);
                goods.type = Convert.ToInt32(goodsinfo["type"]);
                goods.content_id = Convert.ToInt32(goodsinfo["content_id"]);
                goods.goods_count = Convert.ToInt32(goodsinfo["goods_count"]);
                goods.CanBuyNum = Convert.ToInt32(goodsinfo["CanBuyNum"]);
                goods.HasBuyNum = Convert.ToInt32(goodsinfo["HasBuyNum"]);
                mallInfo.selGoods.Add(goods);
            }
            goodsDB.Ins.UpdataGoodsMall(mallInfo);
        }
        goodsDB.Ins.SetUpdataEnd();
    }
}

/// <summary>
/// Expiry record: buy_time is an end time on the dailyLog.WorldTime clock, and a value of 0 or less
/// counts as inactive.
/// </summary>
public class yueka
{
    public bool is_active = false;
    public int buy_time = 0;

    public yueka()
    { 
    }

    public void clear()
    {
        is_active = false;
        buy_time = 0;
    }

    /// <summary>
    /// True only when buy_time is positive and WorldTime is still before it. The result is returned
    /// and is_active is left unchanged.
    /// </summary>
    public bool jisuanActive()
    {
        bool is_yy = false;
        if (buy_time > 0)
        {
            int now_time = dailyLog.Ins.WorldTime;
            if (now_time < buy_time)
            {
                is_yy = true;
            }
        }

        return is_yy;
    }

    /// <summary>
    /// Whole days left, truncated: 200000 seconds remaining gives 2. Returns -1 when buy_time is
    /// unset or has passed.
    /// </summary>
    public int  GetActiveDay()
    {
        int day = -1;

        if (buy_time > 0)
        {
            int now_time = dailyLog.Ins.WorldTime;
            if (now_time < buy_time)
            {
                day = (buy_time - now_time) / (24 * 60 * 60);
                if (day < 0)
                {
                    buy_time = 0;
                    day = -1;
                }

                // A remainder of exactly 30 whole days, from 2592000 up to 2678399 seconds, is
                // reported as 29.
                if (day == 30)
                    day = 29;
            }
        }

        return day;
    }
}

/// <summary>
/// One server purchase count per goods id, filled by sysn_goods_buy.
/// </summary>
public class goodsSvrState
{
    public goodsSvrState()
    { }
    public int goods_id;
    public int buy_times;
}
