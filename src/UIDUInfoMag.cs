/*
 * Drives a dungeon-stage detail panel: SetShow fills it from a normal or elite map record, showing
 * the name, stamina and level needs, rewards, star rating, team heads, helper slot and elite
 * attempt counts, with a refresh countdown that Update ticks every frame. Button clicks reach
 * ButtonOnClick as a string key, which checks stamina, level and remaining attempts and then
 * either opens a purchase prompt or asks the server to start the mission. Further clicks are
 * ignored until the server answers through CanLoadBattleScene or NotCanLoadBattleScene, and the
 * first of these passes the battle setup to the MainGameLogic object by SendMessage. A
 * captain-selection mode is toggled by OpenSetCaptionUI and completed by SetCaptionUpdateUI once
 * teamMgr replies. SetShow must run before any handler, because it performs the one-time setup and
 * fills the map fields the handlers read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIDUInfoMag : MonoBehaviour
{
    public int DuId;                //副本Id
    public int BigDuId;             //大副本Id  
    public int SmallDuId;           //小副本Id
    public string Name;             //Name
    public string ShowInfo;         //副本描述
    public DungeonInfoType thisDuType;    //副本类型

    public UILabel SetLeaderLabel;
    public UILabel NameLabel;       //Name Label
    public UILabel InfoLabel;   //描述Label
    public UILabel NeedAPLabel; //消耗AP Label
    public UILabel MapType;     //MapType
    public UILabel NeedLv;      //decide if can come in
    public UILabel MapReward;   //奖励

    public UILabel CombatValue1;
    public UILabel CombatValue2;
    public UISprite PlayerIcon;
    public UISprite PlayerIconBG;
    public UISprite PlayerIconFG;
    public GameObject PlayerHeadGob;
    public UILabel PlayerLv;
    public UILabel[] HeroNameS = new UILabel[4];
    public UISprite[] HeroIconS;
    public UISprite[] HeroQualityBG;
    public UISprite[] HeroQualityFG;
    public UILabel[] HeroLvS;
    public UISlider[] HeroExpS = new UISlider[4];
    public GameObject[] HeadGob;
    public UISprite LittleMap;

    public UISprite FriendIcon;
    public UISprite FriendIconBG;
    public UISprite FriendIconFG;
    public UILabel FriendName;
    public UILabel FriendLv;
    public UISlider FriendExpS;
    public GameObject obj_Friend_zhiyuanTetle;
    public GameObject obj_Challenge;
    public GameObject obj_Employ;
    public GameObject obj_Harvest;
    public GameObject obj_Close;

    public UISprite[] StarRatings;//星级评价

    /// <summary>
    /// Created in IniSome. Each one forwards its SomeData string to ButtonOnClick on this object,
    /// so changing SomeData changes which case a click runs.
    /// </summary>
    UIDuButton CS_Challenge;
    UIDuButton CS_Employ;
    UIDuButton CS_Harvest;
    UIDuButton CS_Elite;//精英挑战  
    UIDuButton CS_Close;
    /// <summary>
    /// SetShow always assigns the same record to both fields, whether that record is the normal map
    /// or the elite map, so a handler reading either one gets the map currently shown.
    /// </summary>
    mapBaseInfo thisMapBaseInfo;//选中的地城
    mapBaseInfo thisEliteMapBaseInfo;//选中的地城
    /// <summary>
    /// Set just before a mission-start request and cleared by either server answer. While it is
    /// true, ButtonOnClick returns at once, so repeated clicks cannot send a second request.
    /// </summary>
    bool WaitServerResult;
    bool ComeInElite;//验证 是否是请求 精英战斗
    bool OpenHarvestFun;//harvest 功能开启
    public UISprite HarvestBg;

    List<GameObject> Rewards = new List<GameObject>();//奖励表
    public GameObject RwardPrefab;//奖励获得
    public GameObject RwardGrid;
    /// <summary>
    /// Replaced on every UpdataTeam call. Index 0 counts toward the combat total but is never given
    /// a head slot; indices 1 to 4 fill the four hero slots.
    /// </summary>
    List<normalRoleBase> HeroCombatList = new List<normalRoleBase>();
    /// <summary>
    /// Loop bound for the team: UpdataTeam reads list indices 1 to HeroListNum-1, and
    /// SetHeroInfoNull clears slots 0 to HeroListNum-2. The per-slot arrays must therefore hold at
    /// least four entries, and the +1-offset arrays at least five.
    /// </summary>
    int HeroListNum = 5;
    public GameObject HeadInfoPrefeb;
    /// <summary>
    /// Order matters: the player head is added first, then heroes in slot order. Index i here
    /// matches CaptionIconS[i] and pivots[i] in the captain code.
    /// </summary>
    List<GameObject> HeadList = new List<GameObject>();//头像列表    

    UIDungeonMag UIDungeonMagCS;
    /// <summary>
    /// Receives the battle-setup messages in CanLoadBattleScene. When it is null, no setup message
    /// is sent, although the rest of that method still runs.
    /// </summary>
    GameObject zoneMgr;//logic场景MGR

    /// <summary>
    /// Seconds left until the elite attempts refresh. It can drop below zero, and the label only
    /// updates while it is positive.
    /// </summary>
    int lColdTime;//精英副本倒计时
    int nHour;
    int nMinute;
    int nSecond;

    /// <summary>
    /// Star count last passed to SetStarRatings; the Harvest click is allowed only when it equals
    /// 3.
    /// </summary>
    int nMapStar = 0;
    public UISprite[] CaptionIconS;
    public GameObject putongtiaozhan;
    public GameObject jingyingtiaozhan;

    /// <summary>
    /// Guards IniSome so the button components are added only once per instance; adding them again
    /// would put duplicate UIDuButton and UIButtonMessage components on the same objects.
    /// </summary>
    bool hasIni;
    /// <summary>
    /// The normal atlas is read from the harvest button's sprite and a gray copy is made from it
    /// once. SetShow swaps between the two to show whether harvesting is available.
    /// </summary>
    UIAtlas obj_HarvestGrayAtlas;
    UIAtlas obj_HarvestNormalAtlas;
    /// <summary>
    /// One-time wiring: it attaches click forwarders to the four buttons, finds the logic-scene
    /// manager, builds the gray harvest atlas and routes the captain button and the backdrop to
    /// OpenSetCaptionUI.
    /// </summary>
    void IniSome()
    {
        hasIni = true;
        if (obj_Challenge)
        {
            CS_Challenge = obj_Challenge.AddComponent<UIDuButton>();
            CS_Challenge.RecObj = this.gameObject;
            CS_Challenge.CallBackFun = "ButtonOnClick";
            CS_Challenge.SomeData = "Challenge";

        }
        if (obj_Employ)
        {
            CS_Employ = obj_Employ.AddComponent<UIDuButton>();
            CS_Employ.RecObj = this.gameObject;
            CS_Employ.CallBackFun = "ButtonOnClick";
            CS_Employ.SomeData = "Employ";
        }
        if (obj_Harvest)
        {
            CS_Harvest = obj_Harvest.AddComponent<UIDuButton>();
            CS_Harvest.RecObj = this.gameObject;
            CS_Harvest.CallBackFun = "ButtonOnClick";
            CS_Harvest.SomeData = "Harvest";
        }
        if (obj_Close)
        {
            CS_Close = obj_Close.AddComponent<UIDuButton>();
            CS_Close.RecObj = this.gameObject;
            CS_Close.CallBackFun = "ButtonOnClick";
            CS_Close.SomeData = "Close";
        }
        // Looked up only while unset, so a manager found once is kept for the lifetime of this
        // panel.
        if (zoneMgr == null)
        {
            zoneMgr = GameObject.Find("MainGameLogic");
        }

        // Runs only when either atlas is missing, so the gray conversion happens once rather than
        // on every SetShow.
        if (obj_HarvestGrayAtlas == null || obj_HarvestNormalAtlas == null)
        {
            obj_HarvestNormalAtlas = obj_Harvest.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas;
            obj_HarvestGrayAtlas = lgAtlasMag.transGrayAtlas(obj_HarvestNormalAtlas);
        }

        // The captain button and the BigBox backdrop both call OpenSetCaptionUI, which toggles, so
        // clicking the backdrop while the mode is open closes it again.
        if (SetcaptionButton)
        {
            SetcaptionButton.AddComponent<UIButtonMessage>();
            SetcaptionButton.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
            SetcaptionButton.GetComponent<UIButtonMessage>().functionName = "OpenSetCaptionUI";
            SetcaptionButton.GetComponent<UIButtonMessage>().target = this.gameObject;
        }
        if (BigBox)
        {
            BigBox.AddComponent < UIButtonMessage>();
            BigBox.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
            BigBox.GetComponent<UIButtonMessage>().functionName = "OpenSetCaptionUI";
            BigBox.GetComponent<UIButtonMessage>().target = this.gameObject;
            // The backdrop stays hidden until captain mode opens it.
            BigBox.SetActive(false);
        }
    }

    /// <summary>
    /// Turns the first lav star sprites bright and the rest gray. For example, with three sprites
    /// and lav 2, sprites 0 and 1 are bright and sprite 2 is gray.
    /// </summary>
    public void SetStarRatings(int lav)
    {
        // Stored before the range check, so an out-of-range lav still becomes the value the
        // Harvest click compares with 3, even though no sprite changes.
        nMapStar = lav;
        // A lav above StarRatings.Length or below zero leaves every sprite as it was.
        if (StarRatings != null && lav <= StarRatings.Length && lav >= 0)
        {
            //star目前为3，后续可根据pngstar个数；
            for (int i = 0; i < StarRatings.Length; i++)
            {
                if (i < lav)
                {
                    StarRatings[i].atlas = lgAtlasMag.inst.GetThisAtlas(brightstar_atlas);
                    StarRatings[i].spriteName = brightstar_spriteName;
                }
                else
                {
                    StarRatings[i].atlas = lgAtlasMag.inst.GetThisAtlas(graytstar_atlas);
                    StarRatings[i].spriteName = graystar_spriteName;
                }
            }
        }
    }

    /// <summary>
    /// Atlas and sprite names used by SetStarRatings for lit and unlit stars; they are public so
    /// they can be set in the inspector.
    /// </summary>
    public string brightstar_atlas = "UI_Battle";
    public string brightstar_spriteName = "UI_JM_Index_IMG_YellowStar";

    public string graytstar_atlas = "UI_Battle";
    public string graystar_spriteName = "UI_JM_Index_IMG_GrayStar";
    /// <summary>
    /// MapBaseInfo   非精英副本信息
    /// EliteMapBaseInfo  精英副本信息
    /// DUType    副本类型
    /// thisOpenHarvestFun    harvestwancheng的判断
    /// </summary>
    public void SetShow(mapBaseInfo MapBaseInfo, mapBaseInfo EliteMapBaseInfo, DungeonInfoType DuType, bool thisOpenHarvestFun, UIDungeonMag thisUIDungeonMagCS)
    {
        // IniSome must run before anything below, because the harvest atlases and CS_Challenge it
        // creates are used further down this method.
        if (!hasIni)
        {
            IniSome();
        }
        // Kept for the Employ, Harvest and Close clicks and for LoadBattleScene.
        UIDungeonMagCS = thisUIDungeonMagCS;
        

        // The elite record wins whenever it is non-null, whatever DuType says; DuType only decides
        // the elite-count block and the challenge-mode toggles further down.
        if (EliteMapBaseInfo != null)
        {
            BigDuId = EliteMapBaseInfo.areaID;
            SmallDuId = EliteMapBaseInfo.areaPos;
            // The display name is the area name followed by the map name in parentheses, for
            // example AreaName(MapName).
            areaData thisArea = mapBaseDB.Ins.getAreaByPos(BigDuId, mapDefine.areaType.at_main);
            Name = thisArea.name + "(" + EliteMapBaseInfo.Name + ")";
            ShowInfo = EliteMapBaseInfo.describe;
            DuId = EliteMapBaseInfo.ID;
            thisDuType = DuType;
            // UpdataShowInfo reads Name and ShowInfo, so both are assigned before this call.
            UpdataShowInfo(EliteMapBaseInfo);
            // Each SetShow clears any chosen helper, so a helper picked for one stage is not
            // carried into the next.
            UpdataEmploy(null);
            thisMapBaseInfo = EliteMapBaseInfo;
            thisEliteMapBaseInfo = EliteMapBaseInfo;
            WaitServerResult = false;
            OpenHarvestFun = thisOpenHarvestFun;
            SetStarRatings(mapLogic.Ins.getMapStar(EliteMapBaseInfo.ID));
            int altesTarID = mapLogic.Ins.getMapStar(EliteMapBaseInfo.ID);
            // Only a three-star map keeps the harvest button in its normal colors. Any other star
            // count swaps in the gray atlas and prefixes the label with an NGUI color tag.
            if (altesTarID != 3)
            {
                obj_Harvest.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = obj_HarvestGrayAtlas;
                obj_Harvest.transform.FindChild("Label").GetComponent<UILabel>().text = "[9c9c9c]" + Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_SelDungeon16");
            }
            else
            {
                obj_Harvest.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = obj_HarvestNormalAtlas;
                obj_Harvest.transform.FindChild("Label").GetComponent<UILabel>().text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_SelDungeon16");
            }
        }
        else
        {            
            // Mirrors the elite branch using the normal record.
            BigDuId = MapBaseInfo.areaID;
            SmallDuId = MapBaseInfo.areaPos;
            areaData thisArea = mapBaseDB.Ins.getAreaByPos(BigDuId, mapDefine.areaType.at_main);
            Name = thisArea.name + "(" + MapBaseInfo.Name + ")";
            ShowInfo = MapBaseInfo.describe;
            DuId = MapBaseInfo.ID;
            thisDuType = DuType;
            UpdataShowInfo(MapBaseInfo);
            UpdataEmploy(null);
            thisMapBaseInfo = MapBaseInfo;
            thisEliteMapBaseInfo = MapBaseInfo;
            WaitServerResult = false;
            OpenHarvestFun = thisOpenHarvestFun;
            SetStarRatings(mapLogic.Ins.getMapStar(MapBaseInfo.ID));
            int altesTarID = mapLogic.Ins.getMapStar(MapBaseInfo.ID);
            if (altesTarID != 3)
            {
                obj_Harvest.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = obj_HarvestGrayAtlas;
                obj_Harvest.transform.FindChild("Label").GetComponent<UILabel>().text = "[9c9c9c]" + Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_SelDungeon16");
            }
            else
            {
                obj_Harvest.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = obj_HarvestNormalAtlas;
                obj_Harvest.transform.FindChild("Label").GetComponent<UILabel>().text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_SelDungeon16");
            }
        }
        // Reads EliteMapBaseInfo directly, so an elite DuType needs a non-null elite record.
        if (DuType == DungeonInfoType.EliteDuInfo)
        {
            //截止到现在为止，精英副本的挑战次数
            int totalTime = EliteMapBaseInfo.dayTimes;
            // Remaining attempts. dic_epic holds the number already used per map ID. For example,
            // dayTimes 3 with 1 used gives noIn 2.
            int noIn = 0;
            if (mapLogic.Ins.dic_epic.ContainsKey(EliteMapBaseInfo.ID))
            {
                noIn = totalTime - mapLogic.Ins.dic_epic[EliteMapBaseInfo.ID];
                InEliteNum = noIn;
                if (noIn == 0)
                {
                    // Seconds since midnight, for example 10:00:00 gives 36000. Subtracting this
                    // from elic_Reflsh_time gives the countdown, so a refresh time of 43200 would
                    // leave 7200 seconds.
                    lColdTime = System.DateTime.Now.Hour * 3600 + System.DateTime.Now.Minute*60 + System.DateTime.Now.Second;
                    lColdTime = dailyLog.Ins.elic_Reflsh_time - lColdTime;
                }
            }
            else
            {
                // A map with no dic_epic entry has used no attempts, so every daily attempt
                // remains.
                noIn = totalTime;
                InEliteNum = totalTime;
                if (noIn == 0)
                {
                    //倒计时刷新
                    lColdTime = System.DateTime.Now.Hour * 3600 + System.DateTime.Now.Minute * 60 + System.DateTime.Now.Second;
                    lColdTime = dailyLog.Ins.elic_Reflsh_time - lColdTime;
                }
            }
            // The countdown's ticks are counted from now.
            fLastTime = Time.realtimeSinceStartup;
            if (EliteNum)
            {
                // Zero remaining shows the refresh text; otherwise the label reads like "( 2 / 3
                // )".
                if (noIn == 0)
                {
                    EliteNum.text = UIStringMag.inst.str_reflash;
                }
                else
                {
                    EliteNum.text = "( " + noIn.ToString() + " / " + totalTime.ToString() + " )";
                }
                //根据总数量判断
                if (totalTime == 0)
                {
                    EliteNum.gameObject.SetActive(false);
                }
                else
                {
                    EliteNum.gameObject.SetActive(true);
                }
            }
            //--------------------------------------
            if (EliteNTiaozhan != null && EliteTiaozhan != null)
            {
                // A map with dayTimes 0 swaps the attempts label object for the alternative one,
                // and hides the count label as well.
                if (totalTime == 0)
                {
                    EliteNTiaozhan.gameObject.SetActive(true);
                    EliteTiaozhan.gameObject.SetActive(false);
                }
                else
                {
                    EliteNTiaozhan.gameObject.SetActive(false);
                    EliteTiaozhan.gameObject.SetActive(true);
                }
            }
        }


        // Restarts the panel's scale tween. Any finish callback left on it from an earlier use is
        // cleared first, so it does not run when this opening animation ends.
        if (showplan != null)
        {
            TweenScale thisTween = showplan.GetComponent<TweenScale>();
            if (thisTween)
            {
                thisTween.onFinished = null;
                thisTween.Play(true);
                thisTween.Reset();
            }         
        }
     
        //---------------------------------------
        int curAreaID = mapLogic.Ins.curAreaID;
        // The helper button shows from area 2 onward, or in area 1 once the normal level reaches
        // zhiyuanOpenlvl. For example, with zhiyuanOpenlvl 5, area 1 at level 4 hides it and level
        // 5 shows it.
        int curNormalLevelID = mapLogic.Ins.curNormalLevelID;
        if (curAreaID > 1 || (curAreaID == 1 && curNormalLevelID >= UIStringMag.inst.zhiyuanOpenlvl))
        {
            //开启支援按钮
            obj_Employ.SetActive(true);
        }
        else
        {
            //关闭支援按钮
            obj_Employ.SetActive(false);
        }
        //----------------------------------

        //---------------------------------
        if (DuType == DungeonInfoType.NormalDuInfo)
        {
            // Switches the visible challenge caption between normal and elite.
            putongtiaozhan.SetActive(true);
            jingyingtiaozhan.SetActive(false);
            if (obj_Challenge)
            {
                CS_Challenge.SomeData = "Challenge";

            }
        }
        else if (DuType == DungeonInfoType.EliteDuInfo)
        {
            putongtiaozhan.SetActive(false);
            jingyingtiaozhan.SetActive(true);
            if (obj_Challenge)
            {
                // In elite mode the challenge button sends "Elite", so its click runs the elite
                // case of ButtonOnClick instead of "Challenge".
                CS_Challenge.SomeData = "Elite";
            }            
        }      
    
    }

    /// <summary>
    /// Real time of the last countdown tick. It is reset in SetShow so that time spent before the
    /// panel opened is not counted.
    /// </summary>
    float fLastTime;
    /// <summary>
    /// Called from Update every frame. It lowers lColdTime by whole elapsed real seconds and writes
    /// the hours, minutes and seconds to the ColdTime label.
    /// </summary>
    void ColdTimeCount()
    {
        if (ColdTime)
        {
            if (lColdTime > 0)
            {
                // When two or more real seconds have passed since the last tick, the missed
                // seconds are subtracted from the counter. The per-second step below then
                // also runs.
                if (Time.realtimeSinceStartup - fLastTime >= 2f)
                {
                    // For example, if 3.4 seconds passed, this subtracts 2 and the step below
                    // subtracts 1 more, a total of 3.
                    lColdTime -= (int)(Time.realtimeSinceStartup - fLastTime) - 1;
                }
                if (Time.realtimeSinceStartup - fLastTime >= 1f)
                {
                    lColdTime--;
                    fLastTime = Time.realtimeSinceStartup;
                    
                }
            }
            // Splits the remaining seconds without zero padding. For example, 3725 becomes 1:2:5.
            // Once the counter reaches zero the label keeps the last text written.
            if (lColdTime > 0)
            {
                int n = 0;
                int tempvalue = lColdTime;
                n = tempvalue / 3600;
                tempvalue = tempvalue - n * 3600;
                int n1 = 0;
                n1 = tempvalue / 60;
                int n2 = lColdTime - n * 3600 - n1 * 60;
                ColdTime.text = n.ToString() + ":" + n1.ToString() + ":" + n2.ToString();
            }
        }
    }

    /// <summary>
    /// Fills the text, rewards, player head and team for one map record. The old heads and reward
    /// icons are destroyed first, because both are rebuilt from scratch.
    /// </summary>
    void UpdataShowInfo(mapBaseInfo MapBaseInfo)
    {
        ClearHeadInfoList();
        if (LittleMap)
        {
            LittleMap.atlas = lgAtlasMag.inst.GetThisAtlas(MapBaseInfo.small_map_icon_atlse);
            LittleMap.spriteName = MapBaseInfo.small_map_icom_spirite;
        }

        if (NameLabel)
        {
            NameLabel.text = Name;
        }
        if (SetLeaderLabel)
        {
            SetLeaderLabel.text = UIStringMag.inst.setCaption;
        }
        if (InfoLabel)
        {
            InfoLabel.text = ShowInfo;
        }
        if (NeedAPLabel)
        {
            // The cost turns red when it exceeds the player's current stamina. For example, a cost
            // of 6 with 5 stamina is shown in red.
            if (MapBaseInfo.stamina > dotaClient.Ins.theMe.sta)
            {
                NeedAPLabel.text = UIStringMag.inst.UI_RedColor + MapBaseInfo.stamina.ToString() + UIStringMag.inst.UI_ColorEnd;
            }
            else
            {
                NeedAPLabel.text = MapBaseInfo.stamina.ToString();
            }
        }
        if (MapType)
        {
            // levelType is 1-based: type 1 reads entry 0 of UI_DU_MapType.
            MapType.text = UIStringMag.inst.UI_DU_MapType[(int)MapBaseInfo.levelType - 1];
        }
        if (NeedLv)
        {
            // The level line turns red when the map needs a higher level than the player has.
            if (MapBaseInfo.lvl_need > dotaClient.Ins.theMe.lvl)
            {
                NeedLv.text = UIStringMag.inst.UI_RedColor + UIStringMag.inst.UI_DU_NeedLv + MapBaseInfo.lvl_need.ToString() + UIStringMag.inst.UI_ColorEnd;
            }
            else
            {
                NeedLv.text = UIStringMag.inst.UI_DU_NeedLv + MapBaseInfo.lvl_need.ToString();
            }
        }

        // When reward is null the previous reward icons are not cleared and stay in the grid.
        if (MapBaseInfo.reward != null)
        {
            ClearRewarditem();
            rewardContent rewardInfo = new rewardContent();
            // rewardContent sorts the reward data into separate lists, and icons are created in a
            // fixed order: souls, heroes, equipment, resources, items.
            rewardInfo.init(MapBaseInfo.reward);
            //奖励为宠物魂石的情况
            
            if (rewardInfo.list_soul.Count != 0)
            {
                for (int i = 0; i < rewardInfo.list_soul.Count; i++)
                {
                    GameObject thisReward = Instantiate(RwardPrefab) as GameObject;
                    // In each quality table, entry 0 names the atlas and entry [quality] names the
                    // sprite, so quality values start at 1.
                    thisReward.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
                    thisReward.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge[rewardInfo.list_soul[i].item_data.quality];
                    thisReward.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
                    thisReward.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom[rewardInfo.list_soul[i].item_data.quality];
                    thisReward.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(rewardInfo.list_soul[i].item_data.icon_atlas);
                    thisReward.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = rewardInfo.list_soul[i].item_data.icon_spriteName;
                    thisReward.AddComponent<UIOnPressEvent>().SetItem(thisReward, rewardInfo.list_soul[i].item_data);
                    thisReward.transform.parent = RwardGrid.transform;
                    thisReward.transform.localPosition = Vector3.zero;
                    thisReward.transform.localScale = Vector3.one;
                    // Every reward icon is kept in Rewards so ClearRewarditem can destroy it on
                    // the next refresh.
                    Rewards.Add(thisReward);//将实例依次放入列表中，等到退出界面时候，再释放；
                }
            }
            //我方英雄奖励
            if (rewardInfo.list_thisBaby.Count != 0)
            {
                for (int i = 0; i < rewardInfo.list_thisBaby.Count; i++)
                {
                    GameObject thisReward = Instantiate(RwardPrefab) as GameObject;                    
                    thisReward.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
                    thisReward.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.HeroQuality_Head_Edge[rewardInfo.list_thisBaby[i].prop.quality];
                    thisReward.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
                    thisReward.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.HeroQuality_Head_Bottom[rewardInfo.list_thisBaby[i].prop.quality];
                    thisReward.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(rewardInfo.list_thisBaby[i].prop.icon_atlas);
                    thisReward.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = rewardInfo.list_thisBaby[i].prop.icon_spriteName;
                    thisReward.AddComponent<UIOnPressEvent>().SetItem(thisReward, rewardInfo.list_thisBaby[i]);
                    thisReward.transform.parent = RwardGrid.transform;
                    thisReward.transform.localPosition = Vector3.zero;
                    thisReward.transform.localScale = Vector3.one;
                    Rewards.Add(thisReward);
                }
            }
            //我方装备
            if (rewardInfo.list_thisGodEquip.Count != 0)
            {
                for (int i = 0; i < rewardInfo.list_thisGodEquip.Count; i++)
                {
                    GameObject thisReward = Instantiate(RwardPrefab) as GameObject;                    
                    thisReward.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
                    thisReward.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[rewardInfo.list_thisGodEquip[i].quality];
                    thisReward.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
                    thisReward.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[rewardInfo.list_thisGodEquip[i].quality];
                    thisReward.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(rewardInfo.list_thisGodEquip[i].icon_atlas);
                    thisReward.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = rewardInfo.list_thisGodEquip[i].icon_spriteName;                    
                    thisReward.AddComponent<UIOnPressEvent>().SetItem(thisReward, (itemData)rewardInfo.list_thisGodEquip[i], UIOnPressPopPanel.DisplayPosition.TOP);
                    thisReward.transform.parent = RwardGrid.transform;
                    thisReward.transform.localPosition = Vector3.zero;
                    thisReward.transform.localScale = Vector3.one;
                    Rewards.Add(thisReward);
                }
            }
            //金币奖励
            if (rewardInfo.itemResourceList.Count != 0)
            {
                for (int i = 0; i < rewardInfo.itemResourceList.Count; i++)
                {
                    GameObject thisReward = Instantiate(RwardPrefab) as GameObject;
                    InventoryItemEvent thisCS = thisReward.GetComponent<InventoryItemEvent>();
                    int num = rewardInfo.itemResourceList[i].item_data.quality;
                    // Resources of type 5 use the soul-quality frames; every other resource type
                    // uses the inventory frames.
                    if (rewardInfo.itemResourceList[i].item_data.type == 5)
                    {
                        thisCS.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
                        thisCS.Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge[num];
                        thisCS.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
                        thisCS.Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom[num];
                    }
                    else
                    {
                        thisCS.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
                        thisCS.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[num];
                        thisCS.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
                        thisCS.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[num];
                    }                    
                    thisCS.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(rewardInfo.itemResourceList[i].item_data.icon_atlas);
                    thisCS.EqupItem.GetComponent<UISprite>().spriteName = rewardInfo.itemResourceList[i].item_data.icon_spriteName;
                    thisReward.AddComponent<UIOnPressEvent>().SetItem(thisReward, rewardInfo.itemResourceList[i].item_data);
                    thisReward.transform.parent = RwardGrid.transform;
                    thisReward.transform.localPosition = Vector3.zero;
                    thisReward.transform.localScale = Vector3.one;
                    Rewards.Add(thisReward);
                }
            }

            //道具奖励
            if (rewardInfo.itemList.Count != 0)
            {
                for (int i = 0; i < rewardInfo.itemList.Count; i++)
                {
                    GameObject thisReward = Instantiate(RwardPrefab) as GameObject;
                    thisReward.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
                    thisReward.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[rewardInfo.itemList[i].item_data.itemRef.quality];
                    thisReward.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
                    thisReward.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[rewardInfo.itemList[i].item_data.itemRef.quality];
                    thisReward.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(rewardInfo.itemList[i].item_data.itemRef.icon_atlas);
                    thisReward.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = rewardInfo.itemList[i].item_data.itemRef.icon_spriteName;
                    thisReward.AddComponent<UIOnPressEvent>().SetItem(thisReward, rewardInfo.itemList[i].item_data.itemRef, UIOnPressPopPanel.DisplayPosition.TOP);
                    thisReward.transform.parent = RwardGrid.transform;
                    thisReward.transform.localPosition = Vector3.zero;
                    thisReward.transform.localScale = Vector3.one;
                    Rewards.Add(thisReward);
                }
            }
            // The icons were all placed at the grid origin, so the grid is asked to lay them out
            // again.
            RwardGrid.GetComponent<UIGrid>().repositionNow = true;
            rewardInfo = null;
        }

        //特殊处理player  加置灰信息
        if (PlayerIcon)
        {
            // The player's own head is created first and added to HeadList at index 0. Clicking it
            // sends SetCaption to the head itself, and the head's card routes the choice back to
            // SetThisCaption here.
            GameObject thisHead = Instantiate(HeadInfoPrefeb) as GameObject;
            thisHead.transform.parent = PlayerHeadGob.transform;
            thisHead.transform.localPosition = Vector3.zero;
            thisHead.transform.localScale = Vector3.one;
            if (thisHead.GetComponent<BoxCollider>() != null)
            {
                thisHead.GetComponent<BoxCollider>().enabled = false;
            }
            // The collider is disabled while the card is initialised and enabled again after the
            // click message is attached.
            thisHead.GetComponent<lgHeroCardMag>().InitTouxiang(dotaClient.Ins.theMe, false,true);
            thisHead.GetComponent<lgHeroCardMag>().SetCaptionFunc(this.gameObject, "SetThisCaption");
            thisHead.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
            thisHead.GetComponent<UIButtonMessage>().functionName = "SetCaption";
            thisHead.GetComponent<UIButtonMessage>().target = thisHead.gameObject;
            thisHead.GetComponent<BoxCollider>().enabled = true;
            HeadList.Add(thisHead);
        }

        // The bar shows progress within the current level. For example, 150 exp out of 600 needed
        // gives 0.25.
        if (HeroExpS[0] != null)
        {
            HeroExpS[0].gameObject.SetActive(true);
            int mynow_lvlneedExp = roleDataDB.Ins.getLvl_needExp(dotaClient.Ins.theMe.lvl);
            int mynow_lvlExp = dotaClient.Ins.theMe.exp;
            float mynow_lvlExprate = (float)mynow_lvlExp / (float)mynow_lvlneedExp;
            HeroExpS[0].sliderValue = mynow_lvlExprate;
        }
        // Runs after the player head is added, so the hero heads follow it in HeadList.
        UpdataTeam();

        // Entry 0 of the captain icons belongs to the player; the heroes use entries 1 and up.
        if (CaptionIconS[0] != null)
        {
            CaptionIconS[0].gameObject.SetActive(dotaClient.Ins.theMe.isCaptain);
        }
    }
    /// <summary>
    /// Recomputes the team combat total and fills up to four hero slots from the current combat
    /// list.
    /// </summary>
    void UpdataTeam()
    {
        HeroCombatList = lgHeroDefine.inst.GetHeroCombatList();
        //自己队伍信息
        if (CombatValue1)
        {
            // The total is the player's fight value plus getFight of every non-null list entry,
            // including index 0.
            int tempfightvalue = dotaClient.Ins.theMe.fightValue;
            for (int i = 0; i < HeroCombatList.Count; i++)
            {
                if (HeroCombatList[i] != null)
                {
                    tempfightvalue += HeroCombatList[i].getFight();
                }
            }
            CombatValue1.text = tempfightvalue.ToString();
        }
        // Every slot is hidden first, so slots left without a hero after compaction stay hidden.
        SetHeroInfoNull();
        int nHero = 0;
        // Null entries are skipped and nHero only advances on a hero, so slots are packed. For
        // example, a list of a, b, null, c fills slot 0 with b and slot 1 with c.
        for (int i = 1; i < HeroListNum; i++)
        {
            if (i < HeroCombatList.Count)
            {
                if (HeroCombatList[i] != null)
                {
                    GameObject thisHead = Instantiate(HeadInfoPrefeb) as GameObject;
                    thisHead.transform.parent = HeadGob[nHero].transform;
                    thisHead.transform.localPosition = Vector3.zero;
                    thisHead.transform.localScale = Vector3.one;
                    if (thisHead.GetComponent<BoxCollider>() != null)
                    {
                        thisHead.GetComponent<BoxCollider>().enabled = false;
                    }
                    thisHead.GetComponent<lgHeroCardMag>().InitTouxiang(HeroCombatList[i], false, true);
                    thisHead.GetComponent<lgHeroCardMag>().SetCaptionFunc(this.gameObject, "SetThisCaption");
                    thisHead.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
                    thisHead.GetComponent<UIButtonMessage>().functionName = "SetCaption";
                    thisHead.GetComponent<UIButtonMessage>().target = thisHead.gameObject;
                    thisHead.GetComponent<BoxCollider>().enabled = true;
                    HeadList.Add(thisHead);

                    int quality = HeroCombatList[i].prop.quality;
                    // The slot's own icon and quality frames are filled in but kept hidden; the
                    // instantiated head shows the hero instead.
                    HeroIconS[nHero].gameObject.SetActive(false);
                    HeroLvS[nHero].gameObject.SetActive(true);
                    // Names, exp bars and captain icons are offset by one, because entry 0 of
                    // those arrays belongs to the player.
                    if (HeroNameS[nHero + 1] != null)
                    {
                        HeroNameS[nHero + 1].gameObject.SetActive(true);
                    }
                    HeroIconS[nHero].atlas = lgAtlasMag.inst.GetThisAtlas(HeroCombatList[i].prop.icon_atlas);
                    HeroIconS[nHero].spriteName = HeroCombatList[i].prop.icon_spriteName;
                    HeroLvS[nHero].text = UIStringMag.inst.UI_DU_NeedLv + HeroCombatList[i].lvl.ToString();
                    // The name color comes from the 1-based quality, and the trailing "[-]" ends
                    // the NGUI color tag.
                    if (HeroNameS[nHero + 1] != null)
                        HeroNameS[nHero + 1].text = UIStringMag.inst.UI_QualityFrontColor[quality - 1] + HeroCombatList[i].NickName + "[-]";

                    HeroQualityBG[nHero].gameObject.SetActive(false);
                    HeroQualityFG[nHero].gameObject.SetActive(false);
                    string tempBg = equipDefine.HeroQuality_Head_Bottom[0];
                    string tempBgj = equipDefine.HeroQuality_Head_Bottom[quality];
                    string tempEg = equipDefine.HeroQuality_Head_Edge[0];
                    string tempEgj = equipDefine.HeroQuality_Head_Edge[quality];
                    HeroQualityBG[nHero].atlas = lgAtlasMag.inst.GetThisAtlas(tempBg);
                    HeroQualityBG[nHero].spriteName = tempBgj;
                    HeroQualityFG[nHero].atlas = lgAtlasMag.inst.GetThisAtlas(tempEg);
                    HeroQualityFG[nHero].spriteName = tempEgj;

                    if (HeroExpS[nHero + 1] != null)
                    {
                        HeroExpS[nHero + 1].gameObject.SetActive(true);
                        int now_lvlneedExp = roleDataDB.Ins.getLvl_needExp(HeroCombatList[i].lvl);
                        int now_lvlExp = HeroCombatList[i].exp;
                        // Same progress ratio as the player's bar, taken from the level-up
                        // requirement of this hero's level.
                        float now_lvlExprate = (float)now_lvlExp / (float)now_lvlneedExp;
                        HeroExpS[nHero + 1].sliderValue = now_lvlExprate;                        
                    }

                    if (CaptionIconS[nHero + 1] != null)
                    {
                        CaptionIconS[nHero + 1].gameObject.SetActive(HeroCombatList[i].isCaptain);
                    }
                    nHero++;
                }
            }
        }
    }

    /// <summary>
    /// Hides the four hero slots, including their +1-offset names, exp bars and captain icons, and
    /// turns off every selection pivot.
    /// </summary>
    void SetHeroInfoNull()
    {
        for (int i = 0; i < HeroListNum - 1; i++)
        {
            HeroIconS[i].gameObject.SetActive(false);
            HeroLvS[i].gameObject.SetActive(false);
            if (HeroNameS[i + 1] != null)
            {
                HeroNameS[i + 1].gameObject.SetActive(false);
            }
            HeroQualityBG[i].gameObject.SetActive(false);
            HeroQualityFG[i].gameObject.SetActive(false);
            if (HeroExpS[i + 1] != null)
            {
                HeroExpS[i + 1].gameObject.SetActive(false);
            }
            if (CaptionIconS[i + 1] != null)
            {
                CaptionIconS[i + 1].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < pivots.Length; i++)
        {
            pivots[i].enabled = false;
        }
    }

    //在数据返回有结果时，改变UI
    public void UpdataEmploy(worldPlayer thisRole)
    {
        // A null role clears the helper and shows the empty slot. A non-null role becomes the
        // helper sent with the next mission request.
        if (thisRole == null)
        {
            thisHelpRole = null;
            if (FriendIcon)
            {
                FriendIcon.gameObject.SetActive(false);
                FriendIconFG.gameObject.SetActive(false);
                // The empty slot shows a plus sprite in place of a portrait.
                FriendIconBG.atlas = lgAtlasMag.inst.GetThisAtlas(lgAtlasMag.inst.UI_Plus_Atlas);
                FriendIconBG.spriteName = lgAtlasMag.inst.UI_Plus_spriteName;
            }
            if (FriendLv)
            {
                FriendLv.text = string.Empty;
            }
            if (CombatValue2)
            {
                CombatValue2.text = string.Empty;
            }
            if (FriendName)
            {
                FriendName.gameObject.SetActive(false);
                FriendName.text = string.Empty;
            }
            //在没有支援的时候显示文字提示
            if (obj_Friend_zhiyuanTetle)
            {
                obj_Friend_zhiyuanTetle.SetActive(true);
            }
            if (FriendExpS != null)
                FriendExpS.gameObject.SetActive(false);
        }
        else
        {
            // Stored for ButtonOnClick, which sends its world_uuid, and for CanLoadBattleScene,
            // which passes it to the battle scene.
            thisHelpRole = thisRole;
            if (FriendIcon)
            {
                FriendIcon.gameObject.SetActive(true);
                FriendIconFG.gameObject.SetActive(true);

                FriendIcon.atlas = lgAtlasMag.inst.GetThisAtlas(thisRole.player.prop.icon_atlas);
                FriendIcon.spriteName = thisRole.player.prop.icon_spriteName;
                string tempBgj = equipDefine.HeroQuality_Head_Bottom[0];
                string tempBg = equipDefine.HeroQuality_Head_Bottom[thisRole.player.prop.quality];
                string tempEgj = equipDefine.HeroQuality_Head_Edge[0];
                string tempEg = equipDefine.HeroQuality_Head_Edge[thisRole.player.prop.quality];
                FriendIconBG.atlas = lgAtlasMag.inst.GetThisAtlas(tempBgj);
                FriendIconBG.spriteName = tempBg;
                FriendIconFG.atlas = lgAtlasMag.inst.GetThisAtlas(tempEgj);
                FriendIconFG.spriteName = tempEg;

                if (FriendExpS != null)
                {
                    FriendExpS.gameObject.SetActive(true);
                    int now_lvlneedExp = roleDataDB.Ins.getLvl_needExp(thisRole.player.lvl);
                    int now_lvlExp = thisRole.player.exp;
                    float now_lvlExprate = (float)now_lvlExp / (float)now_lvlneedExp;
                    // Fraction of the helper's current level completed, computed the same way as
                    // the team bars.
                    FriendExpS.sliderValue = now_lvlExprate;
                }
            }
            if (FriendLv)
            {
                FriendLv.text = UIStringMag.inst.UI_DU_NeedLv + " " + thisRole.player.lvl.ToString();
            }
            if (CombatValue2)
            {
                // Shown with a leading plus sign because the helper's power adds to the team
                // total.
                int fightvalue = thisRole.GetFightValue();
                CombatValue2.text = "+" + fightvalue.ToString();
            }
            if (FriendName)
            {
                FriendName.gameObject.SetActive(true);
                FriendName.text = UIStringMag.inst.UI_QualityFrontColor[thisRole.player.prop.quality - 1] + thisRole.player.NickName;
            }
            //在有支援的时候添加文字提示消失
            if (obj_Friend_zhiyuanTetle)
            {
                obj_Friend_zhiyuanTetle.SetActive(false);
            }
        }
    }



    /// <summary>
    /// Confirmation callback for refreshing the elite map. It sends the request only while the
    /// purchase count is below the VIP limit; otherwise it shows the limit notice.
    /// </summary>
    public void BuyFlash(bool IsConfirm)
    {
        if (IsConfirm)
        {
            //判断是否到达最大购买次数
            int buyTime = mapLogic.Ins.GetHasBug_jy(thisEliteMapBaseInfo.ID);
            if (buyTime < Vip_Msg.ins.GetMax_ReflashTime())
            {
                mapLogic.Ins.ask_reflash_epic_map(thisEliteMapBaseInfo);
                Loading.Ins.StartLoading();
            }
            else
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT149", 0);
            }
        }

    }

    /// <summary>
    /// Confirmation callback that opens the shop when the player agrees.
    /// </summary>
    public void CB_GotoShop(bool bIsConfrim)
    {
        if (bIsConfrim)
        {
            xdShopMgr.inst.showShop(true);
        }
    }

    /// <summary>
    /// Single click handler for all panel buttons; the key comes from each UIDuButton's SomeData.
    /// </summary>
    public void ButtonOnClick(string somedata)
    {
        // A request is already pending, so the click is dropped.
        if (WaitServerResult)
        {
            return;
        }

        switch (somedata)
        {
            case "Challenge":
                SoundMag.Ins.Play("DUI14", false, PlayType.PT_Effect);
                // Elite maps reach this case only while the challenge button still sends
                // "Challenge". The price of the next attempt purchase depends on how many have
                // been bought, and is kept for BuyTimesConfirm.
                if (thisDuType == DungeonInfoType.EliteDuInfo)
                {
                    int buyTime = mapLogic.Ins.GetHasBug_jy(thisEliteMapBaseInfo.ID);
                    thisBuyneedzuanshi = ShopSys.Ins.get_buy_jyMap_price(buyTime);
                    NoticeMsg.Ins.CallTimesNoticeMsg(Buy_Type.JYFuben, UIStringMag.inst.str_Duchongzhi, 0, thisBuyneedzuanshi, Vip_Msg.ins.GetMax_ReflashTime(), buyTime, BuyTimesConfirm);
                }
                else
                {
                    // Not enough stamina opens the stamina purchase prompt, and a level below
                    // lvl_need shows a notice. Either way no request is sent.
                    if (dotaClient.Ins.theMe.sta < thisMapBaseInfo.stamina)
                    {
                        NoticeMsg.Ins.CallTimesNoticeMsg(Buy_Type.Sta, UIStringMag.inst.str_BuyTili, ShopSys.Ins.get_buy_once_sta_count(), ShopSys.Ins.get_buy_sta_price(), Vip_Msg.ins.GetMax_StaTime(), ShopSys.Ins.buyStaTimes, BuyStaConfirm);
                        return;
                    }
                    else if (dotaClient.Ins.theMe.lvl < thisMapBaseInfo.lvl_need)
                    {
                        NoticeMsg.Ins.CallNoticeMsg1Prefab("AC1", 0);
                        return;
                    }
                    // From here a request is sent, so clicks stay blocked and the battle type is
                    // recorded for CanLoadBattleScene.
                    WaitServerResult = true;
                    ComeInElite = false;
                    if (thisHelpRole == null)
                    {
                        // With no helper the request carries "0" and flag 0. Otherwise it carries
                        // the helper's world_uuid and a flag that is 1 only when the helper is a
                        // friend.
                        gameModule.ask_mission_start(thisMapBaseInfo, "0", 0);
                    }
                    else
                    {
                        int hlp_temp = 0;
                        string thisWorld_uuid = thisHelpRole.world_uuid.ToString();
                        bool isfri = friendMgr.Ins.is_friend(thisWorld_uuid);
                        if (isfri)
                        {
                            hlp_temp = 1;
                        }
                        gameModule.ask_mission_start(thisMapBaseInfo, thisWorld_uuid, hlp_temp);
                    }
                    Loading.Ins.StartLoading();
                }
                break;
            // The dungeon manager opens the helper picker, which later reports its choice through
            // UpdataEmploy.
            case "Employ":
                SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
                UIDungeonMagCS.CB_BT_ShowEmployUI();
                break;
            case "Harvest":
                SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
                //判断是否可以领取每日奖励
                if (dotaClient.Ins.theMe.lvl >= gameEventMgr.Ins.open_saodang)
                {
                    // Harvesting needs the player level to reach open_saodang and the shown map to
                    // have three stars; each failed check shows its own notice.
                    if (nMapStar == 3)
                    {

                        UIDungeonMagCS.CB_BT_ShowHarvestUI(thisMapBaseInfo);
                    }
                    else
                    {
                        //扫荡不能领取奖励
                        NoticeMsg.Ins.CallNoticeMsg1Prefab("DT77", 0);
                    }
                }
                else
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT76", 0);
                }
                break;
            // Elite challenge: stamina, then level, then remaining attempts are checked in that
            // order, and the first failure shows its prompt and returns.
            case "Elite":
                SoundMag.Ins.Play("DUI15", false, PlayType.PT_Effect);

                if (dotaClient.Ins.theMe.sta < thisMapBaseInfo.stamina)
                {
                    NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.BuySta, ShopSys.Ins.get_buy_once_sta_count(), ShopSys.Ins.get_buy_sta_price(), "", "", UIStringMag.inst.PowerTip, BuyStaConfirm);
                    return;
                }
                if (dotaClient.Ins.theMe.lvl < thisMapBaseInfo.lvl_need)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.lvlNoNeed, 0);
                    return;
                }
                // Maps with dayTimes 0 skip the attempt check. Otherwise no attempts left opens
                // the purchase prompt, which is priced from the count already bought.
                if (InEliteNum <= 0 && thisEliteMapBaseInfo.dayTimes > 0)
                {
                    //询问是否购买
                    //根据已经购买的次数得到需要的宝石数
                    int buyTime = mapLogic.Ins.GetHasBug_jy(thisEliteMapBaseInfo.ID);
                    thisBuyneedzuanshi = ShopSys.Ins.get_buy_jyMap_price(buyTime);
                    NoticeMsg.Ins.CallTimesNoticeMsg(Buy_Type.JYFuben, UIStringMag.inst.str_Duchongzhi, 0, thisBuyneedzuanshi, Vip_Msg.ins.GetMax_ReflashTime(), buyTime, BuyTimesConfirm);
                    return;
                }

                // ComeInElite set to true makes CanLoadBattleScene take the elite branch.
                WaitServerResult = true;
                ComeInElite = true;
                if (thisHelpRole == null)
                {
                    gameModule.ask_mission_start(thisEliteMapBaseInfo, "0", 0);
                }
                else
                {
                    int hlp_temp = 0;
                    string thisWorld_uuid = thisHelpRole.world_uuid.ToString();
                    bool isfri = friendMgr.Ins.is_friend(thisWorld_uuid);
                    if (isfri)
                    {
                        hlp_temp = 1;
                    }                    
                    gameModule.ask_mission_start(thisEliteMapBaseInfo, thisWorld_uuid, hlp_temp);
                }
                Loading.Ins.StartLoading();
                break;
            case "Close":                
                // Plays the close tween. When it finishes, ClosePanelCallback asks the dungeon
                // manager to close this panel.
                UIIndexPanelLogic.Ins.ClosePanelCallBack(showplan.GetComponent<TweenScale>(), ClosePanelCallback);
                break;
        }
    }

    /// <summary>
    /// Finish callback of the close tween.
    /// </summary>
    void ClosePanelCallback(UITweener tween)
    {
        UIDungeonMagCS.CB_CloseSmallDuInfo();
    }


    /// <summary>
    /// Server accepted the mission. It unblocks clicks, stops the loading indicator, lets the
    /// dungeon manager load the battle and then sends the battle setup to the logic manager.
    /// </summary>
    public void CanLoadBattleScene()
    {
        WaitServerResult = false;
        //-------------
        dotaClient.Ins.ComeFrom = 2;
        //---------------
        Loading.Ins.StopLoading();
        // The manager reports whether this is the last map, and that is passed on as 1 or -1.
        bool IsLastMap = UIDungeonMagCS.LoadBattleScene(BigDuId, SmallDuId, thisMapBaseInfo);
        //---------------
        int islast = -1;
        if (IsLastMap)
        {
            islast = 1;
        }
        // ComeInElite was set by the click that sent the request, so the map record and menu type
        // sent here match that request.
        if (!ComeInElite)
        {
            dotaClient.Ins.From2Menu = (int)DungeonType.Normal;
            if (zoneMgr != null)
            {
                dotaClient.Ins.mainState.changeState("fightState");
                string thisTestName = UIStringMag.inst.GetBTTrain(BigDuId, SmallDuId);
                if (thisTestName != string.Empty)
                {
                    // The training text is sent only when GetBTTrain returns a non-empty string.
                    zoneMgr.SendMessage("SetTrainstr", (object)thisTestName, SendMessageOptions.DontRequireReceiver);
                }
                zoneMgr.SendMessage("SetIsLastMap", (object)islast, SendMessageOptions.DontRequireReceiver);
                zoneMgr.SendMessage("SetDuType", (object)(int)BattleType.NormalBattle, SendMessageOptions.DontRequireReceiver);//设定非 精英副本 战斗类型。
                if (thisHelpRole != null)
                {
                    zoneMgr.SendMessage("SetHelpRole", (object)thisHelpRole, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    zoneMgr.SendMessage("SetHelpRoleNull", SendMessageOptions.DontRequireReceiver);
                }

                // SendMessage calls receivers immediately, so the settings sent above are already
                // in place when loadBattleScene runs.
                zoneMgr.SendMessage("loadBattleScene", (object)thisMapBaseInfo, SendMessageOptions.DontRequireReceiver);
                
            }
        }
        else if(ComeInElite)
        {
            dotaClient.Ins.From2Menu = (int)DungeonType.Execellent;
            if (zoneMgr != null)
            {
                dotaClient.Ins.mainState.changeState("fightState");
                zoneMgr.SendMessage("SetDuType", (object)(int)BattleType.NormalBattle, SendMessageOptions.DontRequireReceiver);
                if (thisHelpRole != null)
                {
                    zoneMgr.SendMessage("SetHelpRole", (object)thisHelpRole, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    zoneMgr.SendMessage("SetHelpRoleNull", SendMessageOptions.DontRequireReceiver);
                }

                zoneMgr.SendMessage("SetIsLastMap", (object)islast, SendMessageOptions.DontRequireReceiver);
                zoneMgr.SendMessage("loadBattleScene", (object)thisEliteMapBaseInfo, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Server refused the mission; it unblocks clicks and stops the loading indicator.
    /// </summary>
    public void NotCanLoadBattleScene()
    {
        WaitServerResult = false;
        Loading.Ins.StopLoading();
    }

    /// <summary>
    /// Coroutine form: it resets the harvest button and hides the panel, at once when closeTime is
    /// zero or less, or after waiting closeTime seconds.
    /// </summary>
    public IEnumerator CloseDuInfo(float closeTime)
    {
        lgUIButtonExpand harvestbtExCS = obj_Harvest.GetComponent<lgUIButtonExpand>();
        if (harvestbtExCS)
        {
            harvestbtExCS.SetButtonNormal();
        }
        if (closeTime <= 0)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            yield return new WaitForSeconds(closeTime);
            this.gameObject.SetActive(false);
        }
    }

    //当在此UI关闭之前清除，动画效果
    public void CloseDuInfo()
    {
        // Immediate form: it resets the harvest button and hides the panel in the same call.
        lgUIButtonExpand harvestbtExCS = obj_Harvest.GetComponent<lgUIButtonExpand>();
        if (harvestbtExCS)
        {
            harvestbtExCS.SetButtonNormal();
        }
        
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Drives the elite refresh countdown once per frame.
    /// </summary>
    void Update()
    {
        ColdTimeCount();
    }

    void OnDestroy()
    {
        CloseDuInfo(0f);
    }

    /// <summary>
    /// Destroys every reward icon and empties the list so the next map starts with an empty grid.
    /// </summary>
    void ClearRewarditem()
    {
        if (Rewards.Count != 0)
        {
            for (int i = 0; i < Rewards.Count; i++)
            {
                Destroy(Rewards[i], 0);
            }
        }
        Rewards.Clear();
    }


    /// <summary>
    /// Confirmation callback for buying an elite attempt. It checks the purchase limit, then
    /// whether the player has enough diamonds for the price stored when the prompt opened, before
    /// sending the request.
    /// </summary>
    public void BuyTimesConfirm(bool IsConfirm)
    {
        if (IsConfirm)
        {
            //判断购买次数
            int buyTime = mapLogic.Ins.GetHasBug_jy(thisEliteMapBaseInfo.ID);
            if (buyTime < Vip_Msg.ins.GetMax_ReflashTime())
            {
                //判断是否有足够的钻石数
                if (dotaClient.Ins.theMe.diamond >= thisBuyneedzuanshi)
                {
                    // Registers UpdataTiaozhancishu so the shop system reports back here once the
                    // purchase is answered.
                    ShopSys.Ins.myJYMap_BuyTimes_UICB = UpdataTiaozhancishu;
                    ShopSys.Ins.b_CB_JYMap_BuyTimes = true;
                    ShopSys.Ins.ask_JYMap_times(thisMapBaseInfo);
                }
                else
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT21", 0);
                }
            }
            else
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT149", 0);
            }
        } 
    }

    /// <summary>
    /// Shop reply for an attempt purchase. It unregisters itself, then recomputes the remaining
    /// attempts the same way SetShow does. The label and count change only when the map has a
    /// dic_epic entry.
    /// </summary>
    public void UpdataTiaozhancishu(int succ)
    {
        ShopSys.Ins.myJYMap_BuyTimes_UICB = null;
        ShopSys.Ins.b_CB_JYMap_BuyTimes = false;
        int noIn = 0;
        int totalTime = thisEliteMapBaseInfo.dayTimes;
        if (mapLogic.Ins.dic_epic.ContainsKey(thisEliteMapBaseInfo.ID))
        {
            noIn = totalTime - mapLogic.Ins.dic_epic[thisEliteMapBaseInfo.ID];
            if (EliteNum)
            {
                if (noIn == 0)
                {
                    EliteNum.text = UIStringMag.inst.str_reflash;
                }
                else
                {
                    EliteNum.text = "( " + noIn.ToString() + " / " + totalTime.ToString() + " )";
                }
            }
            InEliteNum = noIn;
        }
    }

    /// <summary>
    /// Heads are detached before Destroy, because Unity removes destroyed objects only at the end
    /// of the frame; detaching takes them out of their slot immediately.
    /// </summary>
    void ClearHeadInfoList()
    {
        for (int i = 0; i < HeadList.Count; i++)
        {
            HeadList[i].transform.parent = null;
            GameObject.Destroy(HeadList[i]);
            HeadList[i] = null;
        }
        HeadList.Clear();
    }

    public void BuyStaConfirm(bool IsConfirm)
    {
        // Buys stamina only while the purchase count is below the VIP limit and the player holds
        // at least the diamond cost of the next purchase.
        if (IsConfirm)
        {
            //判断是否到达最大购买次数
            if (ShopSys.Ins.buyStaTimes < Vip_Msg.ins.GetMax_StaTime())
            {
                //判断是否有足够的钻石数
                if (dotaClient.Ins.theMe.diamond >= Vip_Msg.ins.Get_StaDiamond(ShopSys.Ins.buyStaTimes))
                {
                    ShopSys.Ins.ask_buy_sta();
                }
                else
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT21", 0);
                }
            }
            else
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT149", 0);
            }
        }
    }

    /// <summary>
    /// Selection markers, one per HeadList index; the captain code indexes them by head position,
    /// so it needs at least as many markers as heads.
    /// </summary>
    public UISprite[] pivots;
    public GameObject BigBox;
    public GameObject SetcaptionButton;
    /// <summary>
    /// True while captain selection is open; SetThisCaption ignores clicks unless it is set.
    /// </summary>
    bool OpenCaptionUI;
    /// <summary>
    /// Toggles captain selection. Opening marks and enables every head except the current
    /// captain's; closing disables every head collider and clears the markers.
    /// </summary>
    void OpenSetCaptionUI()
    {
        // With fewer than two heads there is no other member to pick, so only a notice is shown.
        if (HeadList.Count >= 2)
        {
            if (!OpenCaptionUI)
            {
                OpenCaptionUI = true;
                BigBox.SetActive(true);
                SetcaptionButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.cancelCaption;
                for (int i = 0; i < pivots.Length; i++)
                {
                    pivots[i].enabled = false;
                }
                // The current captain gets neither a marker nor a collider, so it cannot be picked
                // again.
                for (int i = 0; i < HeadList.Count; i++)
                {
                    pivots[i].enabled = true;
                    HeadList[i].GetComponent<BoxCollider>().enabled = true;
                    if (HeadList[i].GetComponent<lgHeroCardMag>().BabyInfo.isCaptain)
                    {
                        pivots[i].enabled = false;
                        HeadList[i].GetComponent<BoxCollider>().enabled = false;
                    }
                }
            }
            else
            {
                OpenCaptionUI = false;
                BigBox.SetActive(false);
                SetcaptionButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.setCaption;
                for (int i = 0; i < pivots.Length; i++)
                {
                    pivots[i].enabled = false;
                }
                for (int i = 0; i < HeadList.Count; i++)
                {
                    HeadList[i].GetComponent<BoxCollider>().enabled = false;
                }
            }
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.cantnotSetCaption, 0);
        }
        
    }

    /// <summary>
    /// Closes captain mode and its markers, but leaves the button label and head colliders
    /// unchanged.
    /// </summary>
    void CloseSetCaptionUI()
    {
        OpenCaptionUI = false;
        BigBox.SetActive(false);
        for (int i = 0; i < pivots.Length; i++)
        {
            pivots[i].enabled = false;
        }
    }

    /// <summary>
    /// Called by a head card when clicked. It asks the server to make that member captain, but only
    /// while selection mode is open and a member is given.
    /// </summary>
    void SetThisCaption(normalRoleBase tempbaby)
    {
        if (OpenCaptionUI)
        {
            if (tempbaby != null)
            {
                // teamMgr calls back by object and method name, so SetCaptionUpdateUI must keep
                // that exact name.
                teamMgr.Ins.CB_obj = this.gameObject;
                teamMgr.Ins.CB_fun = "SetCaptionUpdateUI";
                teamMgr.Ins.ask_set_captain(tempbaby);
            }
        }
    }


    /// <summary>
    /// Server confirmed the new captain. It closes selection mode, clears the teamMgr callback and
    /// redraws the captain icons.
    /// </summary>
    void SetCaptionUpdateUI()
    {
        OpenCaptionUI = false;
        BigBox.SetActive(false);
        SetcaptionButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.setCaption;
        //设置成功
        NoticeMsg.Ins.CallNoticeMsg1Prefab("DT106", 0);
        teamMgr.Ins.CB_obj = null;
        teamMgr.Ins.CB_fun = string.Empty;
        for (int i = 0; i < pivots.Length; i++)
        {
            pivots[i].enabled = false;
        }
        // CaptionIconS[i] lines up with HeadList[i], matching the player-first, then packed-slot
        // order used when the heads were built.
        for (int i = 0; i < HeadList.Count; i++)
        {
            CaptionIconS[i].gameObject.SetActive(false);
            if (HeadList[i].GetComponent<lgHeroCardMag>().BabyInfo.isCaptain)
            {
                CaptionIconS[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The most recently awoken instance becomes the static Ins.
    /// </summary>
    void Awake()
    {
        Ins = this;
    }
    public static UIDUInfoMag Ins;

    static Dictionary<string, int> dz;

    public UILabel EliteNum;
    public UILabel EliteNTiaozhan;
    public UILabel EliteTiaozhan;
    public UILabel ColdTime;
    /// <summary>
    /// Remaining elite attempts, set by SetShow and UpdataTiaozhancishu and checked by the Elite
    /// click.
    /// </summary>
    int InEliteNum;
    public GameObject showplan;

    /// <summary>
    /// Null when no helper is chosen. Set only by UpdataEmploy.
    /// </summary>
    worldPlayer thisHelpRole;
    /// <summary>
    /// Diamond price captured when an attempt-purchase prompt opens, so BuyTimesConfirm checks
    /// against the price the player was shown.
    /// </summary>
    int thisBuyneedzuanshi;
}
