/*
 * Drives the leaderboard panel. Static network callbacks parse the server reply into the shared
 * dicRankInofs, keyed by category name, and track the remaining worship count. Initialize shows
 * loading and requests the list, and onRankList then draws the level tab through the instance
 * saved in Start. Refresh rebuilds the grid with one item per entry, or shows the rules pane for
 * the note tab. OnBtnClicked maps each tab button to a key, a category number from 1 to 5 and a
 * localized title. Start must run before onRankList, and update_ranklist must have filled a key
 * before Refresh reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class RankList : MonoBehaviour
{
    #region Exposed Attributes

    public GameObject prefabRankListItem;
    public GameObject prefabRankListItemUnion;

    public GameObject UIGrid;
    public GameObject Drag;
    public UILabel TabTitle;

    public GameObject Btn_Level;
    public GameObject Btn_CombatValue;
    public GameObject Btn_PVP;
    public GameObject Btn_GoldCoin;
    public GameObject Btn_Clan;
    public GameObject Btn_Note;
    public GameObject Rules;

    public UILabel leftWorshipCount;

    #endregion


    #region Data

    /// <summary>
    /// One leaderboard entry. Clan entries reuse fields: level holds the member count and job holds
    /// the icon id.
    /// </summary>
    public class rankInfo
    {
        public int world_id;
        public int id;                  //玩家id
        public string name;              //玩家名字
        public int level;               //玩家等级
        public int qulity;              //玩家品质 

        public int star;                //英雄的星级
        public int job;                  //玩家职业
        public int power;                //玩家战力
        public int coin;                 //玩家财富
        public int vip;                  //玩家Vip
    }

    /// <summary>
    /// Shared between the callbacks and Refresh; wholly rebuilt on each update_ranklist under keys
    /// levelRank, powerRank, arenaRank, wealthRank and unionRank.
    /// </summary>
    public static Dictionary<string, List<rankInfo>> dicRankInofs = new Dictionary<string, List<rankInfo>>();

    /// <summary>
    /// Tab currently highlighted; OnBtnClicked ignores clicks on it, and Refresh resets it to state
    /// 0 when another tab is chosen.
    /// </summary>
    private GameObject _preActiveBtn;
    /// <summary>
    /// Set in Start so the static onRankList can reach the live panel; onRankList before any Start
    /// would hit a null reference.
    /// </summary>
    private static RankList _ranklist;
    /// <summary>
    /// Worships left, computed in update_worship and shown on the rules pane.
    /// </summary>
    public static int leftTimesWorship;

    #endregion

    #region System Overrides

    private void Start()
    {
        _ranklist = this;
        Btn_Level.GetComponent<UIEventListener>().onClick = OnBtnClicked;
        Btn_CombatValue.GetComponent<UIEventListener>().onClick = OnBtnClicked;
        Btn_PVP.GetComponent<UIEventListener>().onClick = OnBtnClicked;
        Btn_GoldCoin.GetComponent<UIEventListener>().onClick = OnBtnClicked;
        Btn_Clan.GetComponent<UIEventListener>().onClick = OnBtnClicked;
        Btn_Note.GetComponent<UIEventListener>().onClick = OnBtnClicked;
        Rules.SetActive(false);
    }

    /// <summary>
    /// Unhighlights and forgets the active tab, so after reopening no tab counts as already
    /// selected and every click refreshes.
    /// </summary>
    public void close()
    {
        if (_preActiveBtn != null)
        {
            _preActiveBtn.GetComponent<StateBtn>().changeState(0);
        }
        _preActiveBtn = null;
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion
    
    #region net call back

    public static void update_ranklist(object _msg)
    {
        IDictionary data_ = _msg as IDictionary;

        // Cleared first so the Add calls below do not throw on duplicate keys when a second reply
        // arrives.
        dicRankInofs.Clear();
        Dictionary<string, List<object>> dataRankCategory = new Dictionary<string, List<object>>();
        // If a value is not a List<object>, the as cast yields null and the null check below gives
        // that category an empty list.
        dataRankCategory.Add("levelRank", data_["levelRank"] as List<object>);
        dataRankCategory.Add("powerRank", data_["powerRank"] as List<object>);
        dataRankCategory.Add("arenaRank", data_["arenaRank"] as List<object>);
        dataRankCategory.Add("wealthRank", data_["wealthRank"] as List<object>);
        foreach (KeyValuePair<string, List<object>> kv in dataRankCategory)
        {
            List<rankInfo> ranks = new List<rankInfo>();
            if (kv.Value != null)
            {
                foreach (object inf in kv.Value)
                {
                    rankInfo rank = new rankInfo();
                    IDictionary src_rank = inf as IDictionary;
                    // Convert.ToInt32 turns a null value into 0 but throws on a non-numeric
                    // string. The short keys n, l and q feed name, level and quality.
                    rank.world_id = Convert.ToInt32(src_rank["world_id"]);
                    rank.id = Convert.ToInt32(src_rank["id"]);
                    rank.name = Convert.ToString(src_rank["n"]);
                    rank.level = Convert.ToInt32(src_rank["l"]);
                    rank.qulity = Convert.ToInt32(src_rank["q"]);
                    rank.star = Convert.ToInt32(src_rank["star"]);
                    rank.job = Convert.ToInt32(src_rank["role"]);
                    rank.coin = Convert.ToInt32(src_rank["coin"]);
                    rank.power = Convert.ToInt32(src_rank["power"]);
                    rank.vip = Convert.ToInt32(src_rank["vip"]);
                    ranks.Add(rank);
                }
            }
            dicRankInofs.Add(kv.Key, ranks);
        }
        // Clans use a different key set and only id, name, level, job and power are filled;
        // world_id, quality, star, coin and vip stay 0.
        string key = "unionRank";
        List<object> _unionlist = data_[key] as List<object>;
        List<rankInfo> _ranks = new List<rankInfo>();
        // The unbraced if guards the whole foreach, so a missing clan list leaves an empty list
        // under unionRank.
        if (_unionlist != null)
        foreach (object inf in _unionlist)
        {
            rankInfo rank = new rankInfo();
            IDictionary src_rank = inf as IDictionary;
            rank.id = Convert.ToInt32(src_rank["id"]);
            rank.name = Convert.ToString(src_rank["name"]);
            rank.level = Convert.ToInt32(src_rank["currentCount"]);
            rank.job = Convert.ToInt32(src_rank["icon"]);
            rank.power = Convert.ToInt32(src_rank["power"]);
            _ranks.Add(rank);
        }
        dicRankInofs.Add(key, _ranks);
    }

    //请求排行榜后,拿不到膜拜剩余次数, 请求重连得到膜拜次数
    public static void update_worship(object msg)
    {
        IDictionary data_ = msg as IDictionary;
        // The server sends times already used, out of 3: times 1 gives 2 left, and a value above 3
        // gives a negative count.
        leftTimesWorship = 3 - Convert.ToInt32(data_["times"]);
    }

    /// <summary>
    /// Passing a null button makes Refresh fall back to Btn_Level, so the level tab (category 1) is
    /// drawn first; it also ends the loading started in Initialize.
    /// </summary>
    public static void onRankList(int returnCode, System.Collections.IDictionary d, packItem pack)
    {
        _ranklist.Refresh(null, "levelRank", 1, Multiplex_Language_Control.Ins.GetLanguage_ByKey("Ranking1"));
        Loading.Ins.StopLoading();
    }

    public static void OnWorship(int returnCode, System.Collections.IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        string tip = "default";
        // Code 0 shows a fixed success text; any other code looks up a key built from it, for
        // example 2 gives Worshipeerror_tips_2.
        if (returnCode == 0) { tip = "成功"; }
        else { tip = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Worshipeerror_tips_" + returnCode); }
        NoticeMsg.Ins.CallNoticeMsg1Prefab(tip, 0);
    }
    #endregion

    #region Public Methods

    public void Initialize()
    {
        Loading.Ins.StartLoading();
        
        gameModule.ask_rank_list();
    }

    public void Refresh(GameObject activeBtn, string which,int category, string title)
    {
        if (activeBtn == null)
        { 
            activeBtn = Btn_Level; 
        }
        // The new tab is set to state 1 before the previous one is set to 0, then remembered for
        // the next switch.
        activeBtn.GetComponent<StateBtn>().changeState(1);
        if (_preActiveBtn != null)
        {
            _preActiveBtn.GetComponent<StateBtn>().changeState(0);
        }
        _preActiveBtn = activeBtn;

        TabTitle.text = title;
        while (UIGrid.transform.childCount > 0)
        {
            // DestroyImmediate lowers childCount at once; a deferred Destroy would leave the count
            // unchanged and this loop would never end.
            DestroyImmediate(UIGrid.transform.GetChild(0).gameObject);
        }

        // The rules tab returns before the dictionary lookup, so its empty key is never used.
        if (_preActiveBtn == Btn_Note)
        {
            Rules.SetActive(true);
            leftWorshipCount.text = leftTimesWorship.ToString();
            Drag.GetComponent<UIDraggablePanel>().ResetPosition();
            return;
        }
        else
        {
            Rules.SetActive(false);
        }

        // Throws KeyNotFoundException if update_ranklist has not stored this key yet.
        List<rankInfo> rankInfos = dicRankInofs[which];
        int rankPos = 0;
        GameObject oprefabRankListItem = prefabRankListItem;
        // Category 5 is the clan tab and uses its own row prefab and UnionSet instead of the
        // player setters.
        if(category == 5)
        {
            oprefabRankListItem = prefabRankListItemUnion;
        }

        foreach (rankInfo rk in rankInfos)
        {
            GameObject o = Instantiate(oprefabRankListItem) as GameObject;
            DestroyImmediate(o.GetComponent<UIPanel>());
            // GameObject.ToString gives the button name plus its type, prefixed here with the
            // zero-based position.
            o.name = rankPos + "item_" + activeBtn.ToString();
            o.transform.parent = UIGrid.transform;
            o.transform.localPosition = new Vector3(0f, 0f, 0f);
            o.transform.localScale = new Vector3(1f, 1f, 1f);

            RankListItem m = o.GetComponent<RankListItem>();
            m.category = category;
            if (category == 5)
            {
                m.UnionSet(rk.name, rk.job);
                m.SetPower(rk.power);
            }
            else
            {
                m.world_id = rk.world_id;
                m.SetPlayerName(rk.name, rk.qulity);
                m.SetHeadPic(rk.job, rk.qulity);
                m.SetPlayerLevel(rk.level);
                m.SetHeadStar(rk.star);
                // Category 4 shows wealth, so coin goes into the value slot instead of power.
                if(category == 4) { m.SetPower(rk.coin); }
                else { m.SetPower(rk.power);}
                // Worship is offered only on the first five rows (rankPos 0 to 4) of categories 1
                // to 3.
                m.Btn_worship.SetActive((rankPos < 5 && category <= 3));
            }
            // Incremented before SetCrown, so the first row passes 1 and gets the first crown
            // sprite.
            rankPos++;
            m.SetCrown(rankPos);
        }

        // Lays out the new children, then scrolls the list back to its start.
        UIGrid.GetComponent<UIGrid>().Reposition();
        Drag.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    private void OnBtnClicked(GameObject go)
    {
        if (go == _preActiveBtn)
        {
            return;
        }
        if (go == Btn_Level)
        {
            Refresh(Btn_Level, "levelRank", 1, Multiplex_Language_Control.Ins.GetLanguage_ByKey("Ranking1"));
        }
        else if (go == Btn_CombatValue)
        {
            Refresh(Btn_CombatValue, "powerRank", 2, Multiplex_Language_Control.Ins.GetLanguage_ByKey("Ranking2"));
        }
        else if (go == Btn_PVP)
        {
            Refresh(Btn_PVP, "arenaRank", 3, Multiplex_Language_Control.Ins.GetLanguage_ByKey("Ranking3")); ;
        }
        else if (go == Btn_GoldCoin)
        {
            Refresh(Btn_GoldCoin, "wealthRank", 4, Multiplex_Language_Control.Ins.GetLanguage_ByKey("Ranking4")); ;
        }
        else if (go == Btn_Clan)
        {
            Refresh(Btn_Clan, "unionRank", 5, Multiplex_Language_Control.Ins.GetLanguage_ByKey("Ranking5"));
        }
        else if (go == Btn_Note)
        {
            // Empty key and category 1 are never read, because Refresh returns early for Btn_Note.
            Refresh(Btn_Note, string.Empty, 1, "排行榜规则"); 
        }
    }

    #endregion
}
