/*
 * Keeps the catalogues of purchasable goods and the state of timed rotating shops in a shared
 * instance reached through Ins. Recharge goods and currency goods are added once per id and looked
 * up by id or by currency type. Shop snapshots arrive through UpdataGoodsMall, which stores the
 * snapshot, derives expiry and refresh countdowns into MallTimeS, rebuilds goodkeys and then
 * either fires MyCB_ReflashMall or raises a shop notice. Batch loading is bracketed by
 * SetUpdataIsNew, which pauses the countdowns, and SetUpdataEnd, which resumes them, while
 * UpdataGoodMallTime must be called repeatedly to tick them down by real elapsed time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Receives the id of the shop whose data just changed.
/// </summary>
public delegate void CB_ReflashMall(int _shopID);//刷新商店界面
public partial class goodsDB
{

    private int tempi;
    /// <summary>
    /// Real time of the previous countdown tick; zero means no tick has run yet.
    /// </summary>
    private float realtimeold;
    private float deltaTime;
    /// <summary>
    /// Set by SetUpdataEnd and cleared by SetUpdataIsNew; countdowns only tick while it is true.
    /// </summary>
    private bool b_updatagoodmalltime = false;

    /// <summary>
    /// 通过rmb需要购买的商品
    /// </summary>
    public Dictionary<int, shopItemDb> dic_RMBGoods = new Dictionary<int, shopItemDb>();

    public CB_ReflashMall MyCB_ReflashMall;
    private static goodsDB _ins = null;
    public static goodsDB Ins
    {
        get { if (_ins == null) _ins = new goodsDB(); return _ins; }
    }
    /// <summary>
    /// 通过游戏货币（vip）需要购买的商品
    /// </summary>
    public Dictionary<int, localGoods> dic_LocalGoods = new Dictionary<int, localGoods>();


    public Dictionary<int, SGoodsMallInfo_> New_dic_LocalGoods = new Dictionary<int, SGoodsMallInfo_>();//以商店id为key

    public Dictionary<int, localGoodsMallInfo_> New_MallInfo = new Dictionary<int, localGoodsMallInfo_>();//以商店id为key

    /// <summary>
    /// Holds 1 while a batch started with SetUpdataIsNew(1) is loading; only then does
    /// UpdataGoodsMall raise shop notices when no callback is set.
    /// </summary>
    private int isnewUpdata = 0;
    public bool b_ShowShopNotice = false;//其他界面要显示远处抢购图标消息

    /// <summary>
    /// Each array is written by UpdataGoodsMall and decremented in place by UpdataGoodMallTime; a 0
    /// entry means there is no countdown.
    /// </summary>
    public Dictionary<int, float[]> MallTimeS = new Dictionary<int, float[]>();//0 消失时间 1刷新时间
    private float[] updatatimes =new float[2];
    /// <summary>
    /// Snapshot of the New_dic_LocalGoods keys, rebuilt on every UpdataGoodsMall, that
    /// UpdataGoodMallTime walks.
    /// </summary>
    public List<int> goodkeys=new List<int>(); 
    public goodsDB() 
    {
    
    }

    /// <summary>
    /// 增加充值道具
    /// </summary>
    /// <param name="goods"></param>
    public void addGoodsRMB(shopItemDb goods)
    {
        // Duplicate ids are logged and ignored, so the first item registered under an id is kept.
        if (dic_RMBGoods.ContainsKey(goods.id))
        {
            Debug.LogError("商店商品错误 错误：　" + goods.id);
            return;
        }
        dic_RMBGoods.Add(goods.id, goods);
    }

    /// <summary>
    /// 获取充值道具
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public shopItemDb getRMBGoods(int id)
    {
        shopItemDb result = null;
        // Returns null when the id is absent.
        dic_RMBGoods.TryGetValue(id, out result);

        return result;
    }

    /// <summary>
    /// 添加游戏货币（vip）道具
    /// </summary>
    /// <param name="g"></param>
    public void addLocalGoods(localGoods g)
    {
        if (dic_LocalGoods.ContainsKey(g.id))
        {
            Debug.LogError("商店商品错误 错误：　" + g.id);
            return;
        }
        dic_LocalGoods.Add(g.id, g);
    }

    /// <summary>
    /// 通过游戏内部货币获取道具商品
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public List<localGoods> get_goods_by_type(int t)
    {
        List<localGoods> result = new List<localGoods>();
        foreach (var kv in dic_LocalGoods)
        {
            localGoods gg = kv.Value;
            // Filters on the currency type need_id and returns an empty list, not null, when
            // nothing matches.
            if (gg.need_id == t)
            {
                result.Add(gg);
            }
        }

        return result;
    }

    /// <summary>
    /// 通过物品id获取物品信息
    /// </summary>
    /// <param name="g_id"></param>
    /// <returns></returns>
    public localGoods get_localgoods(int g_id)
    {
        localGoods result = null;

        // Matches each value's own id field rather than the dictionary key, and returns null if
        // none matches.
        foreach (var kv in dic_LocalGoods)
        {
            localGoods gg = kv.Value;

            if (gg.id == g_id)
            {
                return gg;
            }
        }

        return result;
    }
    #region  mall

    public void UpdataGoodMallTime()
    {
        if (b_updatagoodmalltime==true)
        {
            // The first tick only records the baseline, so its elapsed time is zero.
            if (realtimeold == 0)
            {
                realtimeold = Time.realtimeSinceStartup;
            }

             deltaTime = Time.realtimeSinceStartup - realtimeold;

            tempi = 0;
            while (tempi < goodkeys.Count)
            {
                MallTimeS.TryGetValue(goodkeys[tempi],out updatatimes);
                // Only positive countdowns are decremented: 120 with 0.5 seconds elapsed becomes
                // 119.5, while 0 stays 0; a small remainder such as 0.3 can step to -0.2.
                if (updatatimes[0] > 0)
                {
                    updatatimes[0] = updatatimes[0] - deltaTime;
                }
                if (updatatimes[1] > 0)
                {
                    updatatimes[1] = updatatimes[1] - deltaTime;
                }
                // The same array, already changed in place, is removed and re-added under its key.
                MallTimeS.Remove(goodkeys[tempi]);
                MallTimeS.Add(goodkeys[tempi], updatatimes);
                tempi++;
            }

            // Moving the baseline to now makes the next tick subtract only the time since this
            // one.
            realtimeold = Time.realtimeSinceStartup;
        }
    }


    public void SetUpdataIsNew(int isnew)
    {
        isnewUpdata = isnew;
        b_updatagoodmalltime = false;
    }
    public void UpdataGoodsMall(SGoodsMallInfo_ thisMall)
    {


        // A new snapshot for an existing shop id replaces the old one.
        if (New_dic_LocalGoods.ContainsKey(thisMall.id))
        {
            New_dic_LocalGoods.Remove(thisMall.id);
        }
        New_dic_LocalGoods.Add(thisMall.id, thisMall);



        if (MallTimeS.ContainsKey(thisMall.id))
        {
            MallTimeS.Remove(thisMall.id);
        }

        float[] times = new float[2];

        // A zero time from the server stays 0, meaning no countdown; any other value is turned
        // into a remaining time by UIStringMag.inst.TimeDisNow.
        if (thisMall.expireTime == 0)
        {
            times[0] = 0;
        }
        else
        {
            times[0] = UIStringMag.inst.TimeDisNow(thisMall.expireTime.ToString());
        }
        if (thisMall.flashTime == 0)
        {
            times[1] = 0;
        }
        else
        {
            times[1] = UIStringMag.inst.TimeDisNow(thisMall.flashTime.ToString());
        }

        // Negative results are logged but still stored.
        if (times[0] < 0)
        {
            Debug.Log("ERROR----UpdataGoodsMall--times[0] =" + times[0] + "" + " thisMall.expireTime =" + thisMall.expireTime + "");
        }
        if (times[1] < 0)
        {
            Debug.Log("ERROR----UpdataGoodsMall--times[1] =" + times[1] + "" + " thisMall.flashTime =" + thisMall.flashTime + "");
        }
        MallTimeS.Add(thisMall.id, times);


        if (goodkeys != null)
        {
            goodkeys.Clear();
            goodkeys = null;
        }
        goodkeys = new List<int>(New_dic_LocalGoods.Keys);
        // With a callback registered only the callback is notified; the notice path below is
        // reached only when none is set.
        if (MyCB_ReflashMall != null)
            MyCB_ReflashMall(thisMall.id);
        else
        {
            if (isnewUpdata == 1)
            {
                // In the main scene the notice is shown at once; during a fight only
                // b_ShowShopNotice is raised for other screens to act on later.
                if (dotaClient.Ins.mainState.GetCurState().stateName == "mainScene")
                {
                    UIIndexPanelLogic.Ins.ShowShopNotice(thisMall.id, thisMall.isOpen);
                }
                else if (dotaClient.Ins.mainState.GetCurState().stateName == "fightState")
                {
                    b_ShowShopNotice = true;
                }
            }
        }

    }

    public void SetUpdataEnd()
    {
        isnewUpdata = 0;
        // Ends the batch: notices stop and countdown ticking resumes.
        b_updatagoodmalltime = true;
    }
    public void GetGoodsMall(int thisMallid, out SGoodsMallInfo_ result)
    {
        New_dic_LocalGoods.TryGetValue(thisMallid, out result);
    }
    public void GetGoodsMallTimeS(int thisMallid, out float[] result)
    {
        MallTimeS.TryGetValue(thisMallid, out result);
    }


    public void UpdatalocalGoodsMall(localGoodsMallInfo_ thisMall)
    {

        // An existing entry for the shop id is replaced by the new info.
        if (New_MallInfo.ContainsKey(thisMall.id))
        {
            New_MallInfo.Remove(thisMall.id);
            New_MallInfo.Add(thisMall.id, thisMall);//以商店id为key
        }
        else
        {
            New_MallInfo.Add(thisMall.id, thisMall);
        }


    }
    public void GetlocalGoodsMall(int thisMallid, out localGoodsMallInfo_ result)
    {
        New_MallInfo.TryGetValue(thisMallid, out result);
    }
    #endregion

    public void Ask_ThisMallInfo(int mallid)
    {//请求
 
    }

    public void CB_Ask_ThisMallInfo(SGoodsMallInfo_ thisMall)
    {

        // Both the ask and the refresh replies go through the same store-and-notify path.
        UpdataGoodsMall(thisMall);
    }


    public void Ask_FlashThisMallInfo(int mallid)
    {//请求
    
    }
    public void CB_Ask_FlashThisMallInfo(SGoodsMallInfo_ thisMall)
    {

        UpdataGoodsMall(thisMall);
    }



    public void Ask_BuyThisGood()
    {//请求

    }
    public void CB_Ask_BuyThisGood()
    {

    }
}

public class SGoodsMallInfo_
{
    public int id;//商品表id
    public int isOpen;//是否打折 0,1
    public List<localGoods> selGoods;//抢购物品
    public int flashTime;//剩余刷新此显示
    public int expireTime;//剩余本期商店时间
    public int flashneet_qtt;//刷新需要钱
    public int LimitLav;
    public int refreshedTime;

    public SGoodsMallInfo_()
    {
        // selGoods starts as an empty list rather than null.
        selGoods = new List<localGoods>();
    }

}

public class localGoods
{
    public int id=0;
    public int need_id;//购物类型。
    public int neet_qtt;//需要多少购物币购买
    public double sale;
    public int lvl_limit;
    public int type;
    public int content_id;
    public int goods_count;
    public string bornTime;
    public string useTime;
    public int CanBuyNum =0 ;
    public int HasBuyNum = 0;
    public localGoods() 
     {
     
     }
    public void test(localGoods goods)
    {
        // Looks up the content by type: 1 in roleDataDB, 2 as an item and 3 as an item resource in
        // itemDataDB; other types do nothing.
        switch (goods.type)
        {
            case 1:
                roleBaseData role_data = roleDataDB.Ins.getRoleByID(goods.content_id);
                break;
            case 2:
                itemData item_data = itemDataDB.Ins.getItem(goods.content_id);
                break;
            case 3:
                itemResourcesData res = itemDataDB.Ins.getItemResource(goods.content_id);
                break;
            default:
                break;
        }
    }
}

public class localGoodsMallInfo_
{
    public int id;
    public string Name;
    public int flashneed_id;//刷新需要类型。比入：购物币 魔晶
    public int minLv;


    public localGoodsMallInfo_() 
    {
    
    }
   
}
