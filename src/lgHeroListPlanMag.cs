/*
 * Builds and drives a hero summon and lineup list. Heroes are collected from the baby pack, team
 * and friend-lineup managers, put in order, and shown as one lgHeroCardMag card each in a single
 * horizontal row under UpGrid. The six filter buttons go through CallFunc into the *_Sort methods,
 * which show only cards whose RaceType matches and lay them out again. SortNeedChange tells the
 * next filter click to rebuild the full order with UpdateSortList first. Card callbacks send call,
 * team, friend-lineup or rest requests through babyPackMgr or SMSys and register UpdateBabyState
 * or SucceedCall by name so cards refresh afterwards. OpenUI builds the list on first use; later
 * opens re-sort it and reveal cards a few at a time in Update, while LateUpdate manages scroll
 * arrows and card visibility.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



/// <summary>
///  班基英雄召唤界面
/// </summary>
public class lgHeroListPlanMag : MonoBehaviour {

    public int PageCount = 12;                                      //每页显示数目
    public GameObject ExtendButton;                                 //右侧下拉栏按钮
    public UILabel PackageValue;                                    //背包的高度
    public GameObject normalSortButton;                             //排序方式-普通
    public GameObject SortByTime;                                   //排序方式-时间
    public GameObject SortByName;                                   //排序方式-名字
    public GameObject allSortButton;                                //排序按钮
    public GameObject fighterSortButton;                            //排序按钮
    public GameObject shoterSortButton;                             //排序按钮
    public GameObject magicSortButton;                              //排序按钮
    public GameObject suportSortButton;                             //排序按钮
    public GameObject assSortButton;                                //排序按钮
    public UISprite[] ButtonSprits;                                 //排序图标
    /// <summary>
    /// Put in front of the selected filter label's text; ClearAllText restores the plain text on
    /// all six labels first, so only one label carries it at a time.
    /// </summary>
    public string ButtonColor = string.Empty;                       //排序颜色，侍者紫色
    public GameObject ListRoot;                                     //目标英雄根节点
    public GameObject ListPrefab;                                   //目标英雄预置 
    private List<GameObject> Pages = new List<GameObject>();        //暂时还没有什么用
    /// <summary>
    /// Current filter: 0 shows all cards and 1 to 5 match the click ids in CallFunc. A filter skips
    /// its layout when it is already active, unless SortNeedChange is set. IniHerosPlan sets -1 so
    /// that the next filter call always lays the row out.
    /// </summary>
    private int nSortState = 0;                                     //排序状态
    /// <summary>
    /// The filter that IniHerosPlan applies again after rebuilding the cards; ReturnOnClick and
    /// QuitUI reset it to 0 (all).
    /// </summary>
    private int nLastSortState = 0;                                 //上次的排序状态
    /// <summary>
    /// Clip range recorded once on the first OpenUI and restored after every layout, so the visible
    /// window goes back to the start of the row.
    /// </summary>
    private Vector4 InitV4 = new Vector4();                         //裁剪数据                                
    private string oldNormalName = null;                            //缓存的名称
    private string oldTimeName = null;                              //缓存的名称
    private string oldTypeName = null;                              //缓存的名称
    public GameObject BackGround;                                   //背景图
    public GameObject ButtonGround;                                 //按钮背景
    public GameObject TeamButton;                                   //队伍按钮
    public GameObject TeamBigBox;                                   //队伍预设
    public lgCombatBabyMag CombatBabyMag = null;                    //队伍管理
    /// <summary>
    /// Set after a team, friend-lineup or rest request (CB_Sleep, CB_FriendCombat, ChoosePos).
    /// CallFunc then runs UpdateSortList before filtering, and every filter method clears it again.
    /// </summary>
    private bool SortNeedChange = false;                            //重新排序标志                          
    /// <summary>
    /// False until the first OpenUI builds the cards with IniHerosPlan; re_login_game sets it back
    /// so the next open rebuilds from scratch.
    /// </summary>
    private bool Init = false;                                      //界面加载分帧
    private bool InitPanel = false;                                 //界面裁剪分帧
    private bool UpdateList = false;                                //界面刷新分帧              
    /// <summary>
    /// Index in HeroCardList of the next card that Update will activate during the staggered
    /// reveal.
    /// </summary>
    private int nowID = 0;                                          //加载个数分帧
    /// <summary>
    /// True while Update is revealing cards one by one. DragEvent does nothing while it is set, and
    /// the filters and HideCard switch it off.
    /// </summary>
    private bool TestGoin = false;                                  //分帧加载
    /// <summary>
    /// Seconds since the last card reveal; reset to 0 whenever a card is shown and when OpenUI
    /// starts a reveal.
    /// </summary>
    private float time = 0;                                         //加载计时
    /// <summary>
    /// Seconds between two reveals; at 0.02 the first 16 cards appear over about 0.32 s, at most
    /// one per frame.
    /// </summary>
    private float midtime = 0.02f;                                  //中间计时                                 
    public UIDraggablePanel DragPanel;                              //绑定的容器裁剪
    public UIGrid UpGrid;                                           //英雄预置
    public GameObject HeroInfo_prab;                                //点击展示的英雄信息
    /// <summary>
    /// Hero whose summon request is pending. CB_Call sets it and SucceedCall reads it to choose the
    /// summon display, then clears it.
    /// </summary>
    private normalRoleBase CallBaby;                                //正在召唤的英雄
    /// <summary>
    /// Copy of SMSys.Ins.list_XHB. Entries can be null, and the index equals the friend-lineup slot
    /// minus one, as used by CB_FriendCombat.
    /// </summary>
    private List<normalRoleBase> FriendSList = new List<normalRoleBase>();                             //小伙伴阵容
    /// <summary>
    /// Copy of teamMgr's fighting babies. Null entries are empty team slots, and index posid-1 is
    /// the team slot that ChoosePos fills.
    /// </summary>
    private List<normalRoleBase> HeroCombatList = new List<normalRoleBase>();                          //玩家阵容
    private List<normalRoleBase> HeroListInPackage = new List<normalRoleBase>();                       //玩家献祭背包列表
    /// <summary>
    /// Called heroes from the pack; UpdataSort reorders it with team members first and
    /// GetHeroListSort hands out this same list.
    /// </summary>
    private List<normalRoleBase> HeroListSort = new List<normalRoleBase>();                            //玩家召唤背包列表  
    /// <summary>
    /// Every baby in the pack plus the player's own role. IniHerosPlan orders it before cards are
    /// built, and the card callbacks look heroes up here by real_id.
    /// </summary>
    private List<normalRoleBase> AllBabyList = new List<normalRoleBase>();                             //所有的魂兽
    private Dictionary<string, int> HeroPosId = new Dictionary<string, int>();                         //阵容英雄标记                                  
    /// <summary>
    /// Cards in display order. In the all view a card's index is its slot in the row, and Update
    /// and DragEvent also work by this index.
    /// </summary>
    public List<lgHeroCardMag> HeroCardList = new List<lgHeroCardMag>();                               //排序管理
    public int Book_CombatPosId = -1;                                                                  //标记
    public GameObject ChooseCombatPos_obj;                      //选择英雄
    public UIButtonMessage Pos0Button;                          //选择按钮
    public UIButtonMessage Pos1Button;                          //选择按钮
    public UIButtonMessage Pos2Button;                          //选择按钮
    public UIButtonMessage Pos3Button;                          //选择按钮
    public UIButtonMessage CloseButton;                         //选择按钮
    public UISprite Pos0Icon;                                   //选择按钮
    public UISprite Pos0IconBG;                                 //选择按钮
    public UISprite Pos0IconFG;                                 //选择按钮
    public UISprite Pos1Icon;                                   //选择按钮
    public UISprite Pos1IconBG;                                 //选择按钮
    public UISprite Pos1IconFG;                                 //选择按钮
    public UISprite Pos2Icon;                                   //选择按钮
    public UISprite Pos2IconBG;                                 //选择按钮
    public UISprite Pos2IconFG;                                 //选择按钮
    public UISlicedSprite Pos3Icon;                             //选择按钮
    public UISlicedSprite Pos3IconBG;                           //选择按钮
    public UISlicedSprite Pos3IconFG;                           //选择按钮
    public UILabel Pos0Level;                                   //选择按钮
    public UILabel Pos1Level;                                   //选择按钮
    public UILabel Pos2Level;                                   //选择按钮
    public UILabel Pos3Level;                                   //选择按钮
    public UILabel Pos0Name;                                    //选择按钮
    public UILabel Pos1Name;                                    //选择按钮
    public UILabel Pos2Name;                                    //选择按钮
    public UILabel Pos3Name;                                    //选择按钮
    public GameObject[] changeBT;
    public UISprite[] lockChange;
    public GameObject[] activeObj;
    /// <summary>
    /// Slot widget bundles for the team-slot chooser; _init_select_unit fills it once with
    /// babyPackMgr.last_max_baby entries and wires the first four to the Pos0 to Pos3 widgets.
    /// </summary>
    public List<uiRefUnit> list_unit = new List<uiRefUnit>();//替换的缓存

    public GameObject Panel_HeroList_Drag;
    public UIScrollBar Judegebar;
    public GameObject RPivot;
    public GameObject LPivot;
    /// <summary>
    /// Message of the card whose team button was pressed; ChoosePos and CB_FriendCombat read its
    /// real_Id to find the hero being placed.
    /// </summary>
    private HeroCard_CBMsg CombatMsg;


    /// <summary>
    /// Set in Start and cleared in OnDestroy, so Ins stays null until Start has run once on this
    /// object.
    /// </summary>
    private static lgHeroListPlanMag _ins = null;
    public static lgHeroListPlanMag Ins
    {
        get
        {
            return _ins;
        }
    }

    /// <summary>
    /// Empties the hero and team lists, destroys all cards, and drops the static instance so Ins no
    /// longer points at a destroyed object.
    /// </summary>
    public void OnDestroy()
    {
        AllBabyList.Clear();
        HeroCardList.Clear();
        CombatList.Clear();
        ClearHeroListPlan();
        _ins = null;
    } 

    void Start()
    {
        _ins = this;

        // The screen hides itself right after it registers; OpenUI is what shows it again.
        this.gameObject.SetActive(false);

        {
            // Each filter button gets a click id from 0 to 5, the ids CallFunc dispatches on: 0
            // all, 1 Fighter_Sort, 2 Shoter_Sort, 3 Magic_Sort, 4 Suport_Sort, 5 Ass_Sort.
            btHeroListPlaneEvent allSortButton_event = allSortButton.AddComponent<btHeroListPlaneEvent>();
            allSortButton_event.nClickId = 0;
            allSortButton_event.HeroListLogic = this;
        }


        {
            btHeroListPlaneEvent fighterSortButton_event = fighterSortButton.AddComponent<btHeroListPlaneEvent>();
            fighterSortButton_event.nClickId = 1;
            fighterSortButton_event.HeroListLogic = this;
        }


        {
            btHeroListPlaneEvent shoterSortButton_event = shoterSortButton.AddComponent<btHeroListPlaneEvent>();
            shoterSortButton_event.nClickId = 2;
            shoterSortButton_event.HeroListLogic = this;
        }


        {
            btHeroListPlaneEvent magicSortButton_event = magicSortButton.AddComponent<btHeroListPlaneEvent>();
            magicSortButton_event.nClickId = 3;
            magicSortButton_event.HeroListLogic = this;
        }

        {
            btHeroListPlaneEvent suportSortButton_event = suportSortButton.AddComponent<btHeroListPlaneEvent>();
            suportSortButton_event.nClickId = 4;
            suportSortButton_event.HeroListLogic = this;
        }


        {
            btHeroListPlaneEvent assSortButton_event = assSortButton.AddComponent<btHeroListPlaneEvent>();
            assSortButton_event.nClickId = 5;
            assSortButton_event.HeroListLogic = this;
        }
        // TeamButton sends "ShowCombatBaby" to this object on click. UIButtonMessage finds the
        // method by name, so renaming ShowCombatBaby breaks the button.
        TeamButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        TeamButton.GetComponent<UIButtonMessage>().functionName = "ShowCombatBaby";
        TeamButton.GetComponent<UIButtonMessage>().target = gameObject;


        // Each button's child named "Label" gets its plain caption; ClearAllText writes the same
        // six texts again later.
        allSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.AllType;
        fighterSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.JLingType;
        assSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.SZhuType;
        shoterSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.RLeiType;
        magicSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.WLingType;
        suportSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.TShuType;


        // ButtonSprits must hold at least five sprites; they get the five race icons in this
        // order.
        ButtonSprits[0].spriteName = UIStringMag.inst.RaceJL;
        ButtonSprits[1].spriteName = UIStringMag.inst.RaceSZ;
        ButtonSprits[2].spriteName = UIStringMag.inst.RaceRL;
        ButtonSprits[3].spriteName = UIStringMag.inst.RaceWL;
        ButtonSprits[4].spriteName = UIStringMag.inst.RaceTS; 
        
    }



    /// <summary>
    /// Shows the team box when one is assigned, then opens the team picker with ChoosePos and
    /// CB_FriendCombat as callback names and true as the last argument; CB_Combat opens the same
    /// picker with false.
    /// </summary>
    private void ShowCombatBaby()
    {
        if (TeamBigBox)
        {
            TeamBigBox.SetActive(true);
        }
        CombatBabyMag.InitCombatBaby(gameObject, "ChoosePos", "CB_FriendCombat", true);
    }

    /// <summary>
    /// Writes current and maximum side by side; for example 23 and 40 show as "23 / 40".
    /// </summary>
    public void SetPackageValue(int nCurrentValue, int nMaxValue)
    {
        PackageValue.text = nCurrentValue.ToString() + " / " + nMaxValue.ToString();
    }

    /// <summary>
    /// Only a confirmed notice acts: it sends the pack count request with babyPackMgr.onceBuyCount
    /// and shows the loading screen. A declined notice does nothing.
    /// </summary>
    public void NoticeCallback(bool bIsOK)
    {
        if (bIsOK == true)
        {
            babyPackMgr.Ins.ask_baby_pack_count(babyPackMgr.Ins.onceBuyCount);

            Loading.Ins.StartLoading();
        }
    }


    /// <summary>
    /// Button entry point. A pending SortNeedChange first rebuilds the full card order, and because
    /// the flag is still set, the chosen filter then lays the row out again even when it is already
    /// active.
    /// </summary>
    public void CallFunc(int nClickId)
    {

        if (SortNeedChange == true)
        {
            UpdateSortList();
        }

        Debug.Log("Current Click Id" + nClickId);
        SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);

        // Ids outside 0 to 5 only log and play the click sound.
        if (nClickId == 0)
            All_Sort();

        if (nClickId == 1)
            Fighter_Sort();

        if (nClickId == 2)
            Shoter_Sort();

        if (nClickId == 3)
            Magic_Sort();

        if (nClickId == 4)
            Suport_Sort();

        if (nClickId == 5)
            Ass_Sort();
    }



    public UIGrid CombatListGrid;
    public GameObject CombatListPrefab;

    /// <summary>
    /// Puts every filter label back to its plain caption so that the selected one can be marked
    /// afterwards.
    /// </summary>
    private void ClearAllText()
    {
        allSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.AllType;
        fighterSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.JLingType;
        assSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.SZhuType;
        shoterSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.RLeiType;
        magicSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.WLingType;
        suportSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.TShuType;
    }

    /// <summary>
    /// Shows every card in list order. Unlike the other filters it does not hide cards first,
    /// because each card is switched on here anyway.
    /// </summary>
    private void All_Sort()
    {
        #region//查看排序
        ClearAllText();
        allSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = ButtonColor + UIStringMag.inst.AllType;




        // Skips the layout when the all view is already showing and the order has not changed.
        if (nSortState != 0 || SortNeedChange == true)                                          //不重复排序
        {

            // Stops the staggered reveal, since this loop activates every card at once.
            TestGoin = false;

            int _index = 0;//排序号

            // With no cards there is nothing to place, and the scroll and clip reset is skipped
            // too.
            if (HeroCardList.Count != 0)
            {

                for (int i = 0; i < HeroCardList.Count; i++)
                {
                    HeroCardList[i].gameObject.SetActive(true);
                    // The slot index follows list position, so the fourth card goes to x = 3 *
                    // cellWidth.
                    SortCard(HeroCardList[i].gameObject, _index);
                    _index++;
                }

                // Jumps the scroll bar back to the start, because the row may now be shorter than
                // the old scroll position.
                Judegebar.scrollValue = 0;


                //排序后刷新一下，滑到最顶端
                DragPanel.transform.localPosition = new Vector3(0, DragPanel.transform.localPosition.y, DragPanel.transform.localPosition.z);
                // Restores the clip window recorded on the first OpenUI so the first slot is
                // visible again.
                DragPanel.GetComponent<UIPanel>().clipRange = InitV4;
            }



        }


        //排序状态
        nSortState = 0;
        nLastSortState = 0;
        SortNeedChange = false;

        #endregion
    }

    /// <summary>
    /// Filter for click id 1: shows only cards with RaceType 3.
    /// </summary>
    private void Fighter_Sort()
    {
        #region//战士排序
        ClearAllText();
        fighterSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = ButtonColor + UIStringMag.inst.JLingType;


        if (nSortState != 1 || SortNeedChange == true)
        {
            TestGoin = false;


            int _index = 0;//排序号

            // Hides all cards first so that cards of other types do not stay visible at their old
            // slots.
            for (int i = 0; i < HeroCardList.Count; i++)
            {
                HeroCardList[i].gameObject.SetActive(false);
            }


            // Matching cards are packed from slot 0 with no gaps. For RaceTypes [3, 1, 3], cards 0
            // and 2 go to slots 0 and 1 and card 1 stays hidden.
            for (int i = 0; i < HeroCardList.Count; i++)
            {
                if (HeroCardList[i].RaceType == 3)
                {
                    HeroCardList[i].gameObject.SetActive(true);
                    SortCard(HeroCardList[i].gameObject, _index);
                    _index++;

                }

            }

            Judegebar.scrollValue = 0;

            //排序后刷新一下，滑到最顶端
            DragPanel.transform.localPosition = new Vector3(0, DragPanel.transform.localPosition.y, DragPanel.transform.localPosition.z);
            DragPanel.GetComponent<UIPanel>().clipRange = InitV4;

        }

        //排序状态
        nSortState = 1;
        nLastSortState = 1;
        SortNeedChange = false;
        #endregion
    }

    /// <summary>
    /// Filter for click id 5: shows only cards with RaceType 2, packed the same way as
    /// Fighter_Sort.
    /// </summary>
    private void Ass_Sort()
    {
        #region//侍魂师排序
        ClearAllText();
        assSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = ButtonColor + UIStringMag.inst.SZhuType;

        if (nSortState != 5 || SortNeedChange == true)
        {
            TestGoin = false;


            int _index = 0;//排序号

            for (int i = 0; i < HeroCardList.Count; i++)
            {
                HeroCardList[i].gameObject.SetActive(false);
            }


            for (int i = 0; i < HeroCardList.Count; i++)
            {
                if (HeroCardList[i].RaceType == 2)
                {
                    HeroCardList[i].gameObject.SetActive(true);
                    SortCard(HeroCardList[i].gameObject, _index);
                    _index++;

                }

            }

            Judegebar.scrollValue = 0;

            //排序后刷新一下，滑到最顶端
            DragPanel.transform.localPosition = new Vector3(0, DragPanel.transform.localPosition.y, DragPanel.transform.localPosition.z);
            DragPanel.GetComponent<UIPanel>().clipRange = InitV4;



        }
        //排序状态
        nSortState = 5;
        nLastSortState = 5;
        SortNeedChange = false;
        #endregion
    }

    /// <summary>
    /// Filter for click id 2: shows only cards with RaceType 1, packed the same way as
    /// Fighter_Sort.
    /// </summary>
    private void Shoter_Sort()
    {
        #region//射手排序
        ClearAllText();
        shoterSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = ButtonColor + UIStringMag.inst.RLeiType;

        if (nSortState != 2 || SortNeedChange == true)
        {
            TestGoin = false;


            int _index = 0;//排序号


            for (int i = 0; i < HeroCardList.Count; i++)
            {
                HeroCardList[i].gameObject.SetActive(false);
            }


            for (int i = 0; i < HeroCardList.Count; i++)
            {
                if (HeroCardList[i].RaceType == 1)
                {
                    HeroCardList[i].gameObject.SetActive(true);
                    SortCard(HeroCardList[i].gameObject, _index);
                    _index++;

                }

            }

            Judegebar.scrollValue = 0;


            //排序后刷新一下，滑到最顶端
            DragPanel.transform.localPosition = new Vector3(0, DragPanel.transform.localPosition.y, DragPanel.transform.localPosition.z);
            DragPanel.GetComponent<UIPanel>().clipRange = InitV4;



        }
        //排序状态
        nSortState = 2;
        nLastSortState = 2;
        SortNeedChange = false;
        #endregion
    }


    /// <summary>
    /// Filter for click id 3: shows only cards with RaceType 4, packed the same way as
    /// Fighter_Sort.
    /// </summary>
    private void Magic_Sort()
    {
        #region//魔灵排序
        ClearAllText();
        magicSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = ButtonColor + UIStringMag.inst.WLingType;

        if (nSortState != 3 || SortNeedChange == true)
        {
            TestGoin = false;


            int _index = 0;//排序号

            for (int i = 0; i < HeroCardList.Count; i++)
            {
                HeroCardList[i].gameObject.SetActive(false);
            }


            for (int i = 0; i < HeroCardList.Count; i++)
            {
                if (HeroCardList[i].RaceType == 4)
                {
                    HeroCardList[i].gameObject.SetActive(true);
                    SortCard(HeroCardList[i].gameObject, _index);
                    _index++;

                }

            }

            Judegebar.scrollValue = 0;


            //排序后刷新一下，滑到最顶端
            DragPanel.transform.localPosition = new Vector3(0, DragPanel.transform.localPosition.y, DragPanel.transform.localPosition.z);
            DragPanel.GetComponent<UIPanel>().clipRange = InitV4;



        }
        //排序状态
        nSortState = 3;
        nLastSortState = 3;
        SortNeedChange = false;
        #endregion
    }

    /// <summary>
    /// Filter for click id 4: gathers three RaceType values (0, 5 and 6) into one view.
    /// </summary>
    private void Suport_Sort()

    {
        #region//辅助排序
        ClearAllText();
        suportSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = ButtonColor + UIStringMag.inst.TShuType;
        if (nSortState != 4 || SortNeedChange == true)
        {
            TestGoin = false;


            int _index = 0;//排序号

            for (int i = 0; i < HeroCardList.Count; i++)
            {
                HeroCardList[i].gameObject.SetActive(false);
            }


            for (int i = 0; i < HeroCardList.Count; i++)
            {
                if (HeroCardList[i].RaceType == 0 || HeroCardList[i].RaceType == 5 || HeroCardList[i].RaceType == 6)
                {
                    HeroCardList[i].gameObject.SetActive(true);
                    SortCard(HeroCardList[i].gameObject, _index);
                    _index++;

                }

            }

            Judegebar.scrollValue = 0;


            //排序后刷新一下，滑到最顶端
            DragPanel.transform.localPosition = new Vector3(0, DragPanel.transform.localPosition.y, DragPanel.transform.localPosition.z);
            DragPanel.GetComponent<UIPanel>().clipRange = InitV4;



        }
        //排序状态
        nSortState = 4;
        nLastSortState = 4;
        SortNeedChange = false;
        #endregion
    }



    /// <summary>
    /// Orders roles by level, then quality, then real_id, highest first, because it returns b - a.
    /// Level 2, quality 3, real_id 15 scores 200000 + 30000 + 15 = 230015 and sorts before level 1,
    /// quality 9, real_id 99 (190099). The weights only keep this priority while quality stays
    /// below 10 and real_id below 10000.
    /// </summary>
    static int InitSort(normalRoleBase left, normalRoleBase right)
    {//召唤界面使用palyerheroes

         
        int a = left.prop.quality * 10000 + left.lvl * 100000 + left.prop.real_id * 1;
        int b = right.prop.quality * 10000 + right.lvl * 100000 + right.prop.real_id * 1;

        return b - a;

    }

    /// <summary>
    /// Applies the same weights to card fields, so the card order matches InitSort. Level 10,
    /// quality 2, real_id 7 scores 1020007 and comes ahead of any level 9 card.
    /// </summary>
    static int InitSortCardInfo(lgHeroCardMag left, lgHeroCardMag right)
    {//卡片根据数据排序

        int a = 0, b = 0;

        a = left.LvlInfo * 100000 + left.QualityInfo * 10000 + left.Real_Id * 1;
        b = right.LvlInfo * 100000 + right.QualityInfo * 10000 + right.Real_Id * 1;

        return b - a;
    }

    //战斗和正在召唤的英雄 英雄主角 正在召唤的英雄
    private void Fight_Soul_Sort()
    {
        //战斗中的英雄移出
        if (AllBabyList.Count != 0)
        {
            // Regroups AllBabyList after InitSort. It takes out called fighting heroes, heroes
            // resting in the friend lineup, and uncalled heroes. The uncalled ones are sorted by
            // missing souls and appended, then friend-lineup and team heroes are put back in
            // front. The final order is team, friend lineup, other called heroes still in InitSort
            // order, then uncalled heroes.
            for (int i = 0; i < AllBabyList.Count; i++)
            {
                // Heroes that are fighting and called are removed; only those listed in
                // HeroCombatList come back, at the front.
                if (AllBabyList[i].State == babyState.baby_fight && AllBabyList[i].is_call == true)
                {
                    AllBabyList.Remove(AllBabyList[i]);
                    // Steps back one index after a removal so the element that moved into slot i
                    // is checked as well.
                    i--;
                }
            }
        }



        //小伙伴阵容的英雄移出
        if (AllBabyList.Count != 0)
        {
            for (int i = 0; i < AllBabyList.Count; i++)
            {
                // Resting heroes in the friend lineup are removed here and put back later in
                // FriendSList order.
                if (AllBabyList[i].State == babyState.baby_rest && AllBabyList[i].is_xhb_on == true)
                {
                    AllBabyList.Remove(AllBabyList[i]);
                    i--;
                }
            }
        }
        List<normalRoleBase> Roleremove = new List<normalRoleBase>();
        //没有召唤的英雄从新排序
        if (AllBabyList.Count != 0)
        {
            for (int i = 0; i < AllBabyList.Count; i++)
            {
                // Uncalled heroes move to a separate list so they can be ordered by how close they
                // are to being callable.
                if (AllBabyList[i].is_call == false)
                {
                    Roleremove.Add(AllBabyList[i]);
                    AllBabyList.Remove(AllBabyList[i]);
                    i--;
                }
            }
        }

        // Bubble sort by missing souls (get_call_need_star() - soul), fewest first. Missing counts
        // [5, 2, 0] end up as [0, 2, 5], so heroes nearest to a summon come first among the
        // uncalled.
        for (int i = 0; i < Roleremove.Count; i++)
        {
            for (int j = Roleremove.Count - 1; j > 0; j--)
            {
                // An exception while comparing a pair is logged as "sort error", and that pair
                // keeps its current order.
                try
                {
                    if (Roleremove[j] != null && Roleremove[j - 1] != null)
                    {
                        if (Roleremove[j].get_call_need_star()- Roleremove[j].soul < Roleremove[j - 1].get_call_need_star()- Roleremove[j - 1].soul)
                        {
                            normalRoleBase _temp = Roleremove[j - 1];
                            Roleremove[j - 1] = Roleremove[j];
                            Roleremove[j] = _temp;
                        }
                    }
                }
                catch
                {
                    Debug.LogError("sort error");
                }

            }
        }

        // Uncalled heroes go after all called ones that are still in the list.
        AllBabyList.AddRange(Roleremove);
        
        //---把小伙伴阵容的英雄加入----------

        if (FriendSList.Count != 0)
        {
            // Walks the list backwards and inserts each entry at index 0, which keeps FriendSList
            // order. For [A, B], B is inserted first and then A, giving A, B at the front.
            for (int i = FriendSList.Count - 1; i >= 0; i--)
            {
                if (FriendSList[i] != null && FriendSList[i].is_xhb_on == true)
                {
                    AllBabyList.Insert(0, FriendSList[i]);
                }
            }
        }


        //把阵容的英雄加入

        if (HeroCombatList.Count != 0)
        {
            // Inserted last and at index 0 in the same way, so team heroes end up ahead of the
            // friend lineup.
            for (int i = HeroCombatList.Count - 1; i >= 0; i--)
            {
                if (HeroCombatList[i] != null && HeroCombatList[i].is_call == true)
                {
                    AllBabyList.Insert(0, HeroCombatList[i]);
                }
            }
        }

        Roleremove.Clear();
    }


    /// <summary>
    /// Reorders the existing cards without rebuilding them. Cards are sorted by InitSortCardInfo,
    /// split into groups by state, and joined again as: callable uncalled heroes, the player, team
    /// in HeroCombatList order, friend lineup in FriendSList order, other called resting heroes,
    /// then heroes not yet callable sorted by missing souls. After that the cards are re-parented
    /// and placed in that order.
    /// </summary>
    private void UpdateSortList()
    {
        if (HeroCardList != null)
        {
            // This base order decides the order inside every group that is not reordered later.
            HeroCardList.Sort(InitSortCardInfo);//卡片排序

            List<lgHeroCardMag> CombatListSort = new List<lgHeroCardMag>();

            List<lgHeroCardMag> CombatListOKSort = new List<lgHeroCardMag>();

            List<lgHeroCardMag> FListSort = new List<lgHeroCardMag>();

            List<lgHeroCardMag> CallListSort = new List<lgHeroCardMag>();

            List<lgHeroCardMag> xhb_RoleOrder = new List<lgHeroCardMag>();

            List<lgHeroCardMag> xhb_RoleOrder1 = new List<lgHeroCardMag>();
            List<lgHeroCardMag> xhb_RoleOrder_rem = new List<lgHeroCardMag>();

            //获取战斗中的英雄,和召唤中的英雄
            lgHeroCardMag _MeCard = null;
            // Takes the player's own card out by real_id so it can be put back at a fixed place in
            // the row.
            for (int i = 0; i < HeroCardList.Count; i++)
            {
                if (HeroCardList[i].Real_Id == dotaClient.Ins.theMe.prop.real_id)
                {
                    _MeCard = HeroCardList[i];
                    HeroCardList.Remove(HeroCardList[i]);

                    break;
                }
            }


            for (int i = 0; i < HeroCardList.Count; i++)
            {
                // Collects called cards in the Combat state; only those that match an entry in
                // HeroCombatList are added back later.
                if (HeroCardList[i].GetHeroState() == HeroState_.Combat && HeroCardList[i].Get_IsCall() == true)
                {
                    CombatListSort.Add(HeroCardList[i]);
                    HeroCardList.Remove(HeroCardList[i]);
                    i--;

                }
            }

            //把小伙伴阵容的英雄移出
            for (int i = 0; i < HeroCardList.Count; i++)
            {
                // Collects called resting cards that are in the friend lineup; only those that
                // match an entry in FriendSList are added back later.
                if (HeroCardList[i].GetHeroState() == HeroState_.Sleep && HeroCardList[i].Get_IsCall() == true)
                {
                    if (HeroCardList[i].Get_Isxhb() == true)
                    {
                        FListSort.Add(HeroCardList[i]);
                        HeroCardList.Remove(HeroCardList[i]);
                        i--;
                    }

                }
            }

            //把小伙伴阵容的英雄加入
            if (FriendSList.Count != 0)
            {
                for (int i = FriendSList.Count - 1; i >= 0; i--)
                {
                    // Backwards walk with Insert(0) puts the friend cards in FriendSList order.
                    // Only the first card with a matching real_id is taken for each entry.
                    if (FriendSList[i] != null && FriendSList[i].is_call == true && FriendSList[i].is_xhb_on == true)
                    {
                        for (int j = 0; j < FListSort.Count; j++)
                        {
                            if (FriendSList[i].prop.real_id == FListSort[j].Real_Id)
                            {
                                xhb_RoleOrder.Insert(0, FListSort[j]);
                                break;
                            }
                        }


                    }
                }
            }

            //把阵容英雄加入
            if (HeroCombatList.Count != 0)
            {
                for (int i = HeroCombatList.Count - 1; i >= 0; i--)
                {
                    // Same pattern for the team: cards end up in HeroCombatList order, and null
                    // team slots are skipped.
                    if (HeroCombatList[i] != null && HeroCombatList[i].is_call == true)
                    {
                        for (int j = 0; j < CombatListSort.Count; j++)
                        {
                            if (HeroCombatList[i].prop.real_id == CombatListSort[j].Real_Id)
                            {
                                CombatListOKSort.Insert(0, CombatListSort[j]);
                                break;



                            }
                        }



                    }
                }
            }


            for (int i = 0; i < HeroCardList.Count; i++)
            {
                // Heroes that are not called but can be called now go to the very front of the
                // row.
                if (HeroCardList[i].Can_Call == true && HeroCardList[i].Get_IsCall() == false)
                {
                    xhb_RoleOrder1.Add(HeroCardList[i]);
                    HeroCardList.Remove(HeroCardList[i]);
                    i--;

                }
            }

            for (int i=0;i<HeroCardList.Count;i++)
            {
                // Heroes that are not called and cannot be called yet go to the end of the row.
                if (HeroCardList[i].Can_Call == false && HeroCardList[i].Get_IsCall() == false)
                {
                    xhb_RoleOrder_rem.Add(HeroCardList[i]);
                    HeroCardList.Remove(HeroCardList[i]);
                    i--;
                }
            }

            // Same bubble sort as in Fight_Soul_Sort, by missing souls from the hero data on the
            // card, fewest first.
            for (int i = 0; i < xhb_RoleOrder_rem.Count; i++)
            {
                for (int j = xhb_RoleOrder_rem.Count - 1; j > 0; j--)
                {
                    try
                    {
                        if (xhb_RoleOrder_rem[j] != null && xhb_RoleOrder_rem[j - 1] != null)
                        {
                            if (xhb_RoleOrder_rem[j].tempHeroRoleDb.get_call_need_star()-xhb_RoleOrder_rem[j].tempHeroRoleDb.soul < xhb_RoleOrder_rem[j - 1].tempHeroRoleDb.get_call_need_star()-xhb_RoleOrder_rem[j - 1].tempHeroRoleDb.soul)
                            {
                                lgHeroCardMag _temp = xhb_RoleOrder_rem[j - 1];
                                xhb_RoleOrder_rem[j - 1] = xhb_RoleOrder_rem[j];
                                xhb_RoleOrder_rem[j] = _temp;
                            }
                        }
                    }
                    catch
                    {
                        Debug.LogError("sort error");
                    }

                }
            }
            for (int i = 0; i < HeroCardList.Count; i++)
            {
                // The remaining called resting cards outside the friend lineup go after the friend
                // lineup.
                if (HeroCardList[i].GetHeroState() == HeroState_.Sleep && HeroCardList[i].Get_IsCall() == true)
                {
                    if (HeroCardList[i].Get_Isxhb() == false)
                    {
                        CallListSort.Add(HeroCardList[i]);
                        HeroCardList.Remove(HeroCardList[i]);
                        i--;
                    }

                }
            }

            //重新拼接英雄
            HeroCardList.AddRange(xhb_RoleOrder1);
            // HeroCardList now only holds cards outside every group, and the groups are appended
            // in the order of the final row.
            HeroCardList.Add(_MeCard);
            HeroCardList.AddRange(CombatListOKSort);
            HeroCardList.AddRange(xhb_RoleOrder);
            HeroCardList.AddRange(CallListSort);
            HeroCardList.AddRange(xhb_RoleOrder_rem);
            //清空排序列表
            _MeCard = null;
            CombatListOKSort.Clear();
            CombatListOKSort = null;
            CombatListSort.Clear();
            CombatListSort = null;
            xhb_RoleOrder1.Clear();
            xhb_RoleOrder1 = null;
            CallListSort.Clear();
            CallListSort = null;
            xhb_RoleOrder_rem.Clear();
            xhb_RoleOrder_rem = null;
            FListSort.Clear();
            FListSort = null;
            xhb_RoleOrder.Clear();
            xhb_RoleOrder = null;


            //把过去的英雄取消父节点
            for (int i = 0; i < HeroCardList.Count; i++)
            {
                // Detaches all cards from their parent before they are attached again in the new
                // order.
                HeroCardList[i].transform.parent = null;
            }

            //删除按钮
            for (int i = 0; i < UpGrid.transform.childCount; i++)
            {
                // Detaches whatever is still under the grid, such as objects that are not tracked
                // as cards.
                UpGrid.transform.GetChild(i).parent = null;
            }


            //重新排列英雄
            int Count = UpGrid.transform.childCount;
            for (int i = 0; i < HeroCardList.Count; i++)
            {
                // Re-parents the cards in list order so that the grid's child order matches
                // HeroCardList.
                HeroCardList[i].gameObject.transform.parent = UpGrid.transform;
            }
            for (int i = 0; i < HeroCardList.Count; i++)
            {
                // Slot i gets x = i * cellWidth, so slot positions follow the new list index.
                SortCard(HeroCardList[i].gameObject, i);
            }

        }
    }

    /// <summary>
    /// Asks every card to refresh itself from its hero data; OpenUI calls this before re-sorting.
    /// </summary>
    private void UpdateBaby()
    {
        for (int i = 0; i < HeroCardList.Count; i++)
        {
            HeroCardList[i].UpdateCard();
        }
    }

    /// <summary>
    /// Shows the screen. The first open records the clip range and builds all cards through
    /// IniHerosPlan. Later opens refresh the cards, re-sort them and reveal them one by one. Both
    /// paths scroll back to the start and stop the loading screen.
    /// </summary>
    public void OpenUI()
    {
        BackGround.SetActive(true);
        ButtonGround.SetActive(true);

        this.gameObject.SetActive(true);
        showRoleMgr.Ins.setVisible(false);
        // The clip range is read only once, before any layout has moved the panel, so it marks the
        // start of the row.
        if (InitPanel == false)
        {
            InitPanel = true;
            //记录第一次的裁剪位置
            InitV4 = DragPanel.transform.GetComponent<UIPanel>().clipRange;
        }

        // The first build goes through IniHerosPlan, which also applies the last filter.
        if (Init == false)
        {
            IniHerosPlan();
            Init = true;

            //排序后刷新一下，滑到最顶端
            DragPanel.transform.localPosition = new Vector3(0, DragPanel.transform.localPosition.y, DragPanel.transform.localPosition.z);
            DragPanel.GetComponent<UIPanel>().clipRange = InitV4;


            Loading.Ins.StopLoading();
        }
        else
        {
            // Reopening refreshes and re-sorts the cards. Update then shows them one per midtime,
            // starting from index 0.
            Judegebar.scrollValue = 0;
            UpdateBaby();
            UpdateSortList();
            time = 0;
            nowID = 0;
            TestGoin = true;


            //排序后刷新一下，滑到最顶端
            DragPanel.transform.localPosition = new Vector3(0, DragPanel.transform.localPosition.y, DragPanel.transform.localPosition.z);
            DragPanel.GetComponent<UIPanel>().clipRange = InitV4;

            Loading.Ins.StopLoading();
        }

    }

    /// <summary>
    /// Runs the staggered reveal. While TestGoin is set and at least midtime has passed, the next
    /// card is activated, at most one per frame.
    /// </summary>
    void Update()
    {

        
        if (TestGoin == true && HeroCardList.Count > 0)//只有在将UI开启状态下才会开始倒计时时间，计时完成后将下一个实例化物体
        {
            time += Time.deltaTime;

            // Stops adding cards at the end of the list. With fewer than 17 cards TestGoin stays
            // set, but nothing more happens.
            if (nowID < HeroCardList.Count && time >= midtime)
            {
                HeroCardList[nowID].gameObject.SetActive(true);
                nowID++;
                time = 0;
            }


            // After 16 cards (nowID 16) the reveal stops, and DragEvent takes over which cards are
            // active.
            if (nowID > 15)
            {
                TestGoin = false;
            }
        }
        
    }
    /// <summary>
    /// Called each LateUpdate. It only acts in the all view once the reveal has finished. The
    /// panel's x position is split into bands, and each band keeps a window of card indices active
    /// while every other card is switched off. The further the row is dragged left, the later the
    /// window.
    /// </summary>
    private void DragEvent()
    {//1500/510  145
        if (nSortState == 0)
        {
            if (TestGoin == false)
            {
                // Band boundaries fall every 1500 units of x. For example, x = -2000 falls in the
                // second band, where indices 2 to 22 stay active and the rest are hidden.
                if (DragPanel.transform.localPosition.x >= -1500)
                {

                    for (int i = 0; i < HeroCardList.Count; i++)
                    {
                        if (i < 0 || i >= 20)
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == true)
                            {
                                HeroCardList[i].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == false)
                            {
                                HeroCardList[i].gameObject.SetActive(true);
                            }
                        }
                    }
                }
                else if (DragPanel.transform.localPosition.x < -1500 && DragPanel.transform.localPosition.x >= -3000)
                {
                    for (int i = 0; i < HeroCardList.Count; i++)
                    {
                        if (i < 2 || i >= 23)
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == true)
                            {
                                HeroCardList[i].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == false)
                            {
                                HeroCardList[i].gameObject.SetActive(true);
                            }
                        }
                    }
                }
                else if (DragPanel.transform.localPosition.x < -3000 && DragPanel.transform.localPosition.x >= -4500)
                {
                    for (int i = 0; i < HeroCardList.Count; i++)
                    {
                        if (i < 10 || i >= 30)
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == true)
                            {
                                HeroCardList[i].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == false)
                            {
                                HeroCardList[i].gameObject.SetActive(true);
                            }
                        }
                    }
                }
                else if (DragPanel.transform.localPosition.x < -4500 && DragPanel.transform.localPosition.x >= -6000)
                {
                    for (int i = 0; i < HeroCardList.Count; i++)
                    {
                        if (i < 15 || i >= 35)
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == true)
                            {
                                HeroCardList[i].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == false)
                            {
                                HeroCardList[i].gameObject.SetActive(true);
                            }
                        }
                    }
                }
                else if (DragPanel.transform.localPosition.x < -6000 && DragPanel.transform.localPosition.x >= -7500)
                {
                    for (int i = 0; i < HeroCardList.Count; i++)
                    {
                        if (i < 23 || i >= 43)
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == true)
                            {
                                HeroCardList[i].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == false)
                            {
                                HeroCardList[i].gameObject.SetActive(true);
                            }
                        }
                    }
                }
                else if (DragPanel.transform.localPosition.x < -7500 && DragPanel.transform.localPosition.x >= -9000)
                {
                    for (int i = 0; i < HeroCardList.Count; i++)
                    {
                        if (i < 28 || i >= 48)
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == true)
                            {
                                HeroCardList[i].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == false)
                            {
                                HeroCardList[i].gameObject.SetActive(true);
                            }
                        }
                    }
                }
                else if (DragPanel.transform.localPosition.x < -9000 && DragPanel.transform.localPosition.x >= -10000)
                {
                    for (int i = 0; i < HeroCardList.Count; i++)
                    {
                        if (i < 33 || i >= 53)
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == true)
                            {
                                HeroCardList[i].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == false)
                            {
                                HeroCardList[i].gameObject.SetActive(true);
                            }
                        }
                    }
                }
                else if (DragPanel.transform.localPosition.x < -10000)
                {
                    for (int i = 0; i < HeroCardList.Count; i++)
                    {
                        // Past -10000, every card from index 35 to the end of the list is active
                        // and the earlier ones are hidden.
                        if (i < 35 || i >= HeroCardList.Count)
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == true)
                            {
                                HeroCardList[i].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (HeroCardList[i].gameObject.activeInHierarchy == false)
                            {
                                HeroCardList[i].gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Closes the screen from its back button. The "all" label is marked again, the cards are
    /// hidden, and the filter state goes back to all. UIReturnBack is then sent to the calling
    /// object and the index panel's function list is cleared.
    /// </summary>
    public void ReturnOnClick(GameObject fromObject)
    {
        ClearAllText();
        allSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = ButtonColor + UIStringMag.inst.AllType;
        BackGround.SetActive(false);
        ButtonGround.SetActive(false);
        HideCard();
        nSortState = 0;
        nLastSortState = 0;
        this.gameObject.SetActive(false);
        // SendMessage reports an error if no component on fromObject has UIReturnBack.
        fromObject.SendMessage("UIReturnBack");
        UIIndexPanelLogic.Ins.ClearFunList();
    }

    /// <summary>
    /// Closes the screen the same way as ReturnOnClick but sends no message and leaves the index
    /// panel alone.
    /// </summary>
    public void QuitUI()
    {
        ClearAllText();
        allSortButton.transform.FindChild("Label").GetComponent<UILabel>().text = ButtonColor + UIStringMag.inst.AllType;
        BackGround.SetActive(false);
        ButtonGround.SetActive(false);
        HideCard();
        nSortState = 0;
        nLastSortState = 0;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stops any running reveal first so that Update does not switch cards back on after they are
    /// hidden.
    /// </summary>
    private void HideCard()
    {
        TestGoin = false;

        for (int i = 0; i < HeroCardList.Count; i++)
        {
            HeroCardList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Places grid children in rows of maxPerLine: _row counts columns and _list counts rows. With
    /// maxPerLine 3, child 4 goes to column 1, row 1, at (cellWidth, -cellHeight). A maxPerLine of
    /// 0 keeps everything in one row.
    /// </summary>
    private void GridCard(UIGrid grid)//排列英雄
    {
        int _row = 0;//位移
        int _list = 0;//换行

        if (grid)
        {
            for (int i = 0; i < grid.transform.childCount; i++)
            {
                Transform _child = grid.transform.GetChild(i);
                float _z = _child.localPosition.z;
                _child.localPosition = new Vector3(grid.cellWidth * _row, -grid.cellHeight * _list, _z);

                if (++_row >= grid.maxPerLine && grid.maxPerLine > 0)
                {
                    _row = 0;
                    ++_list;
                }
            }
        }
    }

    /// <summary>
    /// Places a card in slot num of the single row: x = cellWidth * num, y = 0, keeping its z. With
    /// cellWidth 100, slot 3 gets x = 300.
    /// </summary>
    private void SortCard(GameObject _child, int num)//排序
    {
        Transform _temp = _child.transform;
        float _z = _temp.localPosition.z;
        _temp.localPosition = new Vector3(UpGrid.cellWidth * num, 0, _z);
    }

    //-------------------------加载英雄界面列表----------------------

    public List<normalRoleBase> GetHeroListSort()
    {
        // Returns the list itself, not a copy, so the next GetPlayerHeroList or UpdataSort call
        // changes what the caller holds.
        return HeroListSort;
    }

    private void SetPosId()
    {
        HeroPosId.Clear();
    }

    /// <summary>
    /// Returns 0 for every uuid, so every card is created with Posid 0.
    /// </summary>
    private int GetPosId(string sUUID)
    {
        return 0;
    }

    /// <summary>
    /// Reloads the friend lineup, team and pack from their managers. It also fills HeroListSort
    /// with the called heroes and adds the player's own role to the end of AllBabyList. Each list
    /// is cleared first, so repeated calls do not duplicate entries.
    /// </summary>
    private void GetPlayerHeroList()
    {

        HeroCombatList.Clear();
        HeroListSort.Clear();
        AllBabyList.Clear();
        FriendSList.Clear();

        FriendSList.AddRange(SMSys.Ins.list_XHB);

        HeroCombatList.AddRange(teamMgr.Ins.get_fight_babys());


        if (babyPackMgr.Ins.list_baby_SB.Count > 0)
        {
            AllBabyList.AddRange(babyPackMgr.Ins.list_baby_SB);
        }

        //压入出战英雄
        for (int i = 0; i < babyPackMgr.Ins.list_baby_SB.Count; i++)
        {
            if (babyPackMgr.Ins.list_baby_SB[i].is_call == true)
            {
                HeroListSort.Add(babyPackMgr.Ins.list_baby_SB[i]);
            }

        }


        //加入英雄自己
        AllBabyList.Add(dotaClient.Ins.theMe);

        SetPosId();
    }

    //-------------------------------------------------------------------------
    private void SplitItems(List<normalRoleBase> ListRole)//英雄排序卡片序列
    {

        // Destroys the old cards and creates new ones in four passes over the ordered roles. The
        // passes are: callable uncalled heroes, the player, called heroes, then heroes not yet
        // callable. Each card's state is chosen here.
        ClearHeroListPlan();

        //沉睡的英雄
        for (int i = 0; i < ListRole.Count; i++)
        {
            if (ListRole[i] != null)
            {
                if (ListRole[i].prop.real_id != dotaClient.Ins.theMe.prop.real_id)
                {
                    if (ListRole[i].is_call == false)
                    {
                        // First pass: heroes not yet called whose soul already reaches the needed
                        // amount, for example soul 30 against 30 needed.
                        if (ListRole[i].soul >= ListRole[i].get_call_need_star())
                        {
                            AddOneHeroToListPlan(ListRole[i], false, ListRole[i].nickName, ListRole[i].lvl, ListRole[i].prop.icon_atlas, ListRole[i].prop.icon_spriteName, ListRole[i].prop.quality, ListRole[i].qualityLvl, HeroState_.Sleep, GetPosId(ListRole[i].uuid), ListRole[i].prop.real_id, 0);

                        }

                    }
                }



            }
        }

        for (int i = 0; i < ListRole.Count; i++)
        {
            if (ListRole[i] != null)
            {
                // Only the first role with the player's real_id gets a card, and it is always
                // shown in the Combat state.
                if (ListRole[i].prop.real_id == dotaClient.Ins.theMe.prop.real_id)
                {
                    AddOneHeroToListPlan(ListRole[i], true, ListRole[i].nickName, ListRole[i].lvl, ListRole[i].prop.icon_atlas, ListRole[i].prop.icon_spriteName, ListRole[i].prop.quality, ListRole[i].qualityLvl, HeroState_.Combat, GetPosId(ListRole[i].uuid), ListRole[i].prop.real_id, 0);

                    break;
                }
            }

        }






        //出战的英雄
        for (int i = 0; i < ListRole.Count; i++)
        {
            normalRoleBase _role = ListRole[i];
            if (ListRole[i] != null)
            {
                if (ListRole[i].prop.real_id != dotaClient.Ins.theMe.prop.real_id)
                {

                    if (ListRole[i].is_call == true)
                    {
                        // Called heroes get Combat when their baby state is fight and Sleep
                        // otherwise.
                        if (ListRole[i].State == babyState.baby_fight)
                        {
                            AddOneHeroToListPlan(ListRole[i], true, ListRole[i].nickName, ListRole[i].lvl, ListRole[i].prop.icon_atlas, ListRole[i].prop.icon_spriteName, ListRole[i].prop.quality, ListRole[i].qualityLvl, HeroState_.Combat, GetPosId(ListRole[i].uuid), ListRole[i].prop.real_id, 0);
                        }
                        else
                        {
                            AddOneHeroToListPlan(ListRole[i], true, ListRole[i].nickName, ListRole[i].lvl, ListRole[i].prop.icon_atlas, ListRole[i].prop.icon_spriteName, ListRole[i].prop.quality, ListRole[i].qualityLvl, HeroState_.Sleep, GetPosId(ListRole[i].uuid), ListRole[i].prop.real_id, 0);
                        }
                    }
                }
            }
        }

        for (int i = 0; i < ListRole.Count; i++)
        {
            if (ListRole[i] != null)
            {
                if (ListRole[i].prop.real_id != dotaClient.Ins.theMe.prop.real_id)
                {
                    if (ListRole[i].is_call == false)
                    {
                        // Last pass: uncalled heroes that still lack souls, for example soul 12
                        // against 30 needed.
                        if (ListRole[i].soul < ListRole[i].get_call_need_star())
                        {
                            AddOneHeroToListPlan(ListRole[i], false, ListRole[i].nickName, ListRole[i].lvl, ListRole[i].prop.icon_atlas, ListRole[i].prop.icon_spriteName, ListRole[i].prop.quality, ListRole[i].qualityLvl, HeroState_.Sleep, GetPosId(ListRole[i].uuid), ListRole[i].prop.real_id, 0);

                        }

                    }
                }
            }

        }



        // Tells the grid to reposition its children.
        UpGrid.repositionNow = true;

    }
     
    /// <summary>
    /// Reached by name through babyPackMgr once the summon request made in CB_Call succeeds. It
    /// opens the summon display for CallBaby's goddess data, hides this screen and rebuilds all
    /// cards. When the summon pop list closes, this screen is shown again.
    /// </summary>
    private void SucceedCall()
    {
        goddessData _gData = BabyCallConfig.Ins.getGoddess(CallBaby.prop.real_id);
        UIIndexPanelLogic.Ins.OpenUI_Showzhaohuan(_gData.soul_id);
        this.gameObject.SetActive(false);
        UIIndexPanelLogic.Ins.CheckBaby();
        // Registered before the rebuild, so CloseSummonHeroCallback shows this screen again when
        // the summon pop list closes.
        SummonHeroAnimation.Ins.PoplistCall = CloseSummonHeroCallback;
        IniHerosPlan();
        CallBaby = null;
    }

    private void CloseSummonHeroCallback()
    {
        this.gameObject.SetActive(true);
    }

    private void IniHerosPlan()//初始化执行
    {
        // -1 matches no filter, so the filter applied below always lays out the new cards.
        nSortState = -1;
        SortNeedChange = false;
        ClearHeroListPlan();
        GetPlayerHeroList();
        AllBabyList.Sort(InitSort);
        Fight_Soul_Sort();
        SplitItems(AllBabyList);
        // Applies the filter that was active before the rebuild again; an unknown value leaves the
        // cards as SplitItems placed them.
        switch (nLastSortState)
        {
            case 0:
                All_Sort();
                break;
            case 1:
                Fighter_Sort();
                break;
            case 2:
                Shoter_Sort();
                break;
            case 3:
                Magic_Sort();
                break;
            case 4:
                Suport_Sort();
                break;
            case 5:
                Ass_Sort();
                break;
            default:
                break;
        }
        // Clears the summon callback registered by CB_Call so a later reply does not reach
        // SucceedCall again.
        babyPackMgr.Ins.Duihuan_Obj = null;
        babyPackMgr.Ins.Duihuan_Fun = string.Empty;
    }

    /// <summary>
    /// Reached by name through babyPackMgr after a rest or team request, or called directly after a
    /// friend-lineup change. It reloads the lists, finds the called hero with this real_id and
    /// re-initialises every called card for it as Sleep when resting or Combat when fighting.
    /// </summary>
    private void UpdateBabyState(int _real_Id)
    {
        GetPlayerHeroList();

        normalRoleBase Baby = null;

        for (int i = 0; i < AllBabyList.Count; i++)//遍历sort，找到Baby
        {
            if (AllBabyList[i].is_call == true && AllBabyList[i].prop.real_id == _real_Id)
            {
                Baby = AllBabyList[i];
                break;
            }
        }

        for (int i = 0; i < HeroCardList.Count; i++)
        {

            if (HeroCardList[i].Get_IsCall() == true)
            {
                if (Baby.prop.real_id == HeroCardList[i].Real_Id)
                {
                    // Quality indexes the frame tables, so quality must be a valid index into
                    // equipDefine's HeroQuality arrays; index 0 is used for the base sprites.
                    string _c0 = equipDefine.HeroQuality_Head_Bottom[0];

                    string _c1 = equipDefine.HeroQuality_Head_Bottom[Baby.prop.quality];

                    string _l0 = equipDefine.HeroQuality_Head_BG_Edge[0];

                    string _l1 = equipDefine.HeroQuality_Head_BG_Edge[Baby.prop.quality];

                    if (Baby.State == babyState.baby_rest)
                    {
                        HeroCardList[i].IniHeroInfo(Baby.is_call, Baby.is_xhb_on, Baby.nickName, Baby.prop.quality, Baby.qualityLvl, Baby.lvl, Baby.prop.icon_atlas, Baby.prop.icon_spriteName, _c0, _c1, _l0, _l1, HeroState_.Sleep);
                    }
                    else if (Baby.State == babyState.baby_fight)
                    {
                        HeroCardList[i].IniHeroInfo(Baby.is_call, Baby.is_xhb_on, Baby.nickName, Baby.prop.quality, Baby.qualityLvl, Baby.lvl, Baby.prop.icon_atlas, Baby.prop.icon_spriteName, _c0, _c1, _l0, _l1, HeroState_.Combat);
                    }
                }
            }
        }
        Baby = null;

    }

    /// <summary>
    /// Instantiates a card under UpGrid at local origin and unit scale. The card's callbacks are
    /// wired by method name, it gets its quality frames and hero data, and it is added to the end
    /// of HeroCardList, so creation order is the initial display order.
    /// </summary>
    private void AddOneHeroToListPlan(normalRoleBase role, bool is_Call, string Name, int lvl, string icon_atlst, string icon_sprintName, int nQuality, int nQualityLevel, HeroState_ thisState, int Posid, int real_ID, int Page)
    {
        GameObject _prefab = GameObject.Instantiate(HeroInfo_prab) as GameObject;
        _prefab.transform.parent = UpGrid.transform;
        _prefab.transform.localPosition = Vector3.zero;
        _prefab.transform.localScale = Vector3.one;

        lgHeroCardMag _Cardmag = _prefab.GetComponent<lgHeroCardMag>();
        if (_Cardmag)
        {
            _Cardmag.SetPosid(Posid);
            _Cardmag.SetRealId(real_ID);
            // The card calls these methods by name on this object, so CB_ShowHeroInfo, CB_Combat,
            // CB_Sleep and CB_Call must keep their names.
            _Cardmag.SetShowHeroInfoCB(gameObject, "CB_ShowHeroInfo");

            _Cardmag.SetCombatCB(gameObject, "CB_Combat");
            _Cardmag.SetSleepCB(gameObject, "CB_Sleep");
            _Cardmag.SetCallBabyCallBack(gameObject, "CB_Call");
            string _c0 = equipDefine.HeroQuality_Head_Bottom[0];

            string _c1 = equipDefine.HeroQuality_Head_Bottom[nQuality];

            string _l0 = equipDefine.HeroQuality_Head_BG_Edge[0];

            string _l1 = equipDefine.HeroQuality_Head_BG_Edge[nQuality];
            _Cardmag.SetBaby(role);
            _Cardmag.IniHeroInfo(is_Call, role.is_xhb_on, Name, nQuality, nQualityLevel, lvl, icon_atlst, icon_sprintName, _c0, _c1, _l0, _l1, thisState);

            HeroCardList.Add(_Cardmag);

        }
        else
        {
            // A prefab without lgHeroCardMag is only logged; the object stays under the grid and
            // is not added to HeroCardList.
            Debug.Log("AddOneItemToSkillPackage() Ivt_info_prab has null");
        }
    }

    /// <summary>
    /// Finds the card whose hero data is the player's own role, by reference, and refreshes its
    /// name; only the first match is updated.
    /// </summary>
    public void UpdateTheMeName()
    {
        for (int i = 0; i < HeroCardList.Count; i++)
        {
            if (HeroCardList[i].tempHeroRoleDb == dotaClient.Ins.theMe)
            {
                HeroCardList[i].UpdateTheMeName();
                break;
            }
        }
    }

    /// <summary>
    /// Refreshes the soul count on the first card bound to this exact role object; null does
    /// nothing.
    /// </summary>
    public void UpdateSoul(normalRoleBase Baby)
    {
        if (Baby != null)
        {
            for (int i = 0; i < HeroCardList.Count; i++)
            {
                if (HeroCardList[i].tempHeroRoleDb == Baby)
                {
                    HeroCardList[i].UpdateSoulNum();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sends the summon request only when soul reaches the needed amount. SucceedCall is registered
    /// as the reply handler first. Otherwise notice DT132 is shown and CallBaby stays unchanged.
    /// </summary>
    public void CB_Call(normalRoleBase _CallBaby)
    {
        if (_CallBaby.soul >= _CallBaby.get_call_need_star())
        {
            babyPackMgr.Ins.Duihuan_Obj = gameObject;
            babyPackMgr.Ins.Duihuan_Fun = "SucceedCall";
            babyPackMgr.Ins.ask_baby_duihuan(_CallBaby);
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT132", 0);
            return;
        }
        // Stores the pending hero only on the request path, for SucceedCall to read.
        CallBaby = _CallBaby;
    }

    /// <summary>
    /// Hands the card message to lgHeroDefine and switches the index panel to state 7; WriteMark
    /// and OpenByHeroList are set before the switch.
    /// </summary>
    public void CB_ShowHeroInfo(HeroCard_CBMsg thisMsg)
    {
        SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);

        lgHeroDefine.inst.WriteMark = true;
        lgHeroDefine.inst.OpenByHeroList = false;
        lgHeroDefine.inst.ShowHeroMsg = thisMsg;
        UIIndexPanelLogic.Ins.SetCurState(7);


    }
    /// <summary>
    /// 上阵
    /// </summary>
    /// <param name="thisMsg"></param>
    public void CB_Combat(HeroCard_CBMsg thisMsg)
    {
        // Stores which hero is being placed, hides the team box and opens the team picker. The
        // picker later calls ChoosePos or CB_FriendCombat with the chosen slot.
        SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
        CombatMsg = thisMsg;

        TeamBigBox.SetActive(false);
        CombatBabyMag.InitCombatBaby(gameObject, "ChoosePos", "CB_FriendCombat", false);
    }
    /// <summary>
    /// Returns the first free team slot as a 1-based number, or -1 when the team is full or has no
    /// null entry. For [A, null, B] with max 3, two slots are filled, so it returns 2.
    /// </summary>
    private int CheckHasNullInHeroCombatList()
    {
        int max = babyPackMgr.Ins.max_fight_baby;

        int count = 0;
        for (int i = 0; i < HeroCombatList.Count; i++)
        {
            if (HeroCombatList[i] != null)
            {
                count++;
            }
        }
        if (count == max)
        {
            return -1;
        }
        for (int i = 0; i < HeroCombatList.Count; i++)
        {
            if (HeroCombatList[i] == null)
            {
                return i + 1;
            }
        }

        return -1;
    }
    /// <summary>
    /// 设置为小伙伴阵容
    /// </summary>
    /// <param name="thisMsg"></param>
    public void CB_Sleep(HeroCard_CBMsg thisMsg)
    {
        SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
        normalRoleBase baby = null;
        // There is no break, so when several called heroes share the real_id, the last one found
        // is used.
        for (int i = 0; i < AllBabyList.Count; i++)
        {
            if (AllBabyList[i].is_call == true && AllBabyList[i].prop.real_id == thisMsg.real_Id)
            {
                baby = AllBabyList[i];
            }
        }
        // A fighting hero is asked to rest, with UpdateBabyState registered by name to refresh its
        // card when the reply arrives.
        if (baby.State == babyState.baby_fight)
        {
            babyPackMgr.Ins.BabyObj = gameObject;
            babyPackMgr.Ins.BabyFun = "UpdateBabyState";
            babyPackMgr.Ins.Baby_realId = thisMsg.real_Id;
            int code = babyPackMgr.Ins.ask_baby_rest(baby, 1);
        }
        else if (baby.State == babyState.baby_rest && baby.is_xhb_on == true)
        {
            // A hero resting in the friend lineup is found by reference in FriendSList, and its
            // slot index is sent with the removal request. A result of 0 refreshes its card at
            // once, and the lineup is saved either way.
            for (int i = 0; i < FriendSList.Count; i++)
            {
                if (baby == FriendSList[i] && FriendSList[i] != null)
                {
                    if (SMSys.Ins.c_ask_xhb_off(i, baby) == 0)
                    {
                        UpdateBabyState(thisMsg.real_Id);
                    }
                    SMSys.Ins.ask_save_xhb();
                }
            }
        }
        // Marks the card order as stale so the next filter click rebuilds it.
        SortNeedChange = true;
        baby = null;
    }

    /// <summary>
    /// Picker callback for the friend lineup; pos is 1-based. It hides the picker, puts the hero
    /// from CombatMsg into slot pos-1, and refreshes both that hero's card and the card of the hero
    /// it replaced.
    /// </summary>
    private void CB_FriendCombat(int pos)
    {
        int realID = -1;
        normalRoleBase baby = null;

        if (CombatBabyMag)
        {
            CombatBabyMag.gameObject.SetActive(false);
        }

        for (int i = 0; i < AllBabyList.Count; i++)//遍历sort，找到Baby
        {
            if (AllBabyList[i].is_call == true && CombatMsg.real_Id == AllBabyList[i].prop.real_id)
            {
                baby = AllBabyList[i];
                break;
            }
        }

        // Remembers the current occupant of the slot, or -1 for an empty slot, so that its card
        // can be refreshed after the swap.
        if (FriendSList[pos - 1] != null)//更改之前的英雄
        {
            realID = FriendSList[pos - 1].prop.real_id;
        }
        else
        {
            realID = -1;
        }

        // Cards are refreshed only when the request returns 0; the lineup is saved and the order
        // marked stale in every case.
        if (SMSys.Ins.c_ask_xhb_on(pos - 1, baby) == 0)//发送给服务器
        {
            if (CombatMsg.real_Id != -1)
            {
                UpdateBabyState(CombatMsg.real_Id);
            }
            if (realID != -1)
            {
                UpdateBabyState(realID);
            }
        }
        
        SMSys.Ins.ask_save_xhb();
        SortNeedChange = true;
        baby = null;
    }

    /// <summary>
    /// Unparents, hides and destroys each card, then empties the list. Destroy only takes effect
    /// later in the frame, so unparenting first removes the card from the grid at once.
    /// </summary>
    private void ClearHeroListPlan()
    {
        for (int i = 0; i < HeroCardList.Count; i++)//每个列表的item
        {
            HeroCardList[i].gameObject.transform.parent = null;
            HeroCardList[i].gameObject.SetActive(false);
            GameObject.Destroy(HeroCardList[i].gameObject);
        }


        if (HeroCardList != null)
        {
            HeroCardList.Clear();

        }
    }

    #region//替换时选择界面
    

    /// <summary>
    /// Creates the slot bundles only on the first call and links the four inspector widget sets to
    /// slots 0 to 3. This needs last_max_baby of at least 4 and at least four entries in changeBT,
    /// lockChange and activeObj.
    /// </summary>
    private void _init_select_unit()
    {
        uiRefUnit unit = null;
        if (list_unit.Count == 0)
        {//装备栏处理
            for (int i = 0; i < babyPackMgr.last_max_baby; i++)
            {
                uiRefUnit ui_unit = new uiRefUnit();
                list_unit.Add(ui_unit);
            }

            unit = list_unit[0];
            unit.Pos0Icon = Pos0Icon;
            unit.Pos0IconBG = Pos0IconBG;
            unit.Pos0IconFG = Pos0IconFG;
            unit.Pos0Level = Pos0Level;
            unit.Pos0Name = Pos0Name;
            unit.changeBT = changeBT[0];
            unit.lockChange = lockChange[0];
            unit.activeObj = activeObj[0];

            unit = list_unit[1];
            unit.Pos0Icon = Pos1Icon;
            unit.Pos0IconBG = Pos1IconBG;
            unit.Pos0IconFG = Pos1IconFG;
            unit.Pos0Level = Pos1Level;
            unit.Pos0Name = Pos1Name;
            unit.changeBT = changeBT[1];
            unit.lockChange = lockChange[1];
            unit.activeObj = activeObj[1];

            unit = list_unit[2];
            unit.Pos0Icon = Pos2Icon;
            unit.Pos0IconBG = Pos2IconBG;
            unit.Pos0IconFG = Pos2IconFG;
            unit.Pos0Level = Pos2Level;
            unit.Pos0Name = Pos2Name;
            unit.changeBT = changeBT[2];
            unit.lockChange = lockChange[2];
            unit.activeObj = activeObj[2];

            unit = list_unit[3];
            unit.Pos0Icon = Pos3Icon;
            unit.Pos0IconBG = Pos3IconBG;
            unit.Pos0IconFG = Pos3IconFG;
            unit.Pos0Level = Pos3Level;
            unit.Pos0Name = Pos3Name;
            unit.changeBT = changeBT[3];
            unit.lockChange = lockChange[3];
            unit.activeObj = activeObj[3];

        }
    }

    /// <summary>
    /// Shows a slot as locked: the swap button and hero widgets are hidden, and the lock sprite and
    /// activeObj are shown.
    /// </summary>
    private void close_space_change(int pos)
    {
        uiRefUnit unit = list_unit[pos];
        unit.changeBT.SetActive(false);
        unit.Pos0Icon.gameObject.SetActive(false);
        unit.lockChange.gameObject.SetActive(true);
        unit.Pos0IconBG.gameObject.SetActive(false);
        unit.Pos0IconFG.gameObject.SetActive(false);
        unit.Pos0Level.gameObject.SetActive(false);
        unit.Pos0Name.gameObject.SetActive(false); 

        unit.activeObj.SetActive(true);
    }

    /// <summary>
    /// Shows a slot as filled: the reverse of close_space_change.
    /// </summary>
    private void open_space_change(int pos)
    {
        uiRefUnit unit = list_unit[pos];
        unit.changeBT.SetActive(true);
        unit.Pos0Icon.gameObject.SetActive(true);
        unit.lockChange.gameObject.SetActive(false);
        unit.Pos0IconBG.gameObject.SetActive(true);
        unit.Pos0IconFG.gameObject.SetActive(true);
        unit.Pos0Level.gameObject.SetActive(true);
        unit.Pos0Name.gameObject.SetActive(true); 

        unit.activeObj.SetActive(false);
    }

    /// <summary>
    /// Opens the team-slot chooser. It plays the scale tween forward and wires the four slot
    /// buttons to ChoosePos1 to ChoosePos4 and the close button to NoChoosePos. Then every slot is
    /// locked and filled in again from the current team.
    /// </summary>
    private void OpenChooseCombatPosPlan()//选择替换界面
    {
        _init_select_unit();

        if (ChooseCombatPos_obj)
        {
            ChooseCombatPos_obj.SetActive(true);
            // onFinished is cleared so that the closing callback set by NoChoosePos does not run
            // after the opening tween.
            UITweener Tween = ChooseCombatPos_obj.transform.FindChild("Panel_SelPos").GetComponent<TweenScale>();
            Tween.onFinished = null;

            Tween.Play(true);
            Tween.Reset();
        }

        if (Pos0Button)
        {
            Pos0Button.target = gameObject;
            Pos0Button.functionName = "ChoosePos1";
            Pos0Button.trigger = UIButtonMessage.Trigger.OnClick;
        }

        if (Pos1Button)
        {
            Pos1Button.target = gameObject;
            Pos1Button.functionName = "ChoosePos2";
            Pos1Button.trigger = UIButtonMessage.Trigger.OnClick;
        }

        if (Pos2Button)
        {
            Pos2Button.target = gameObject;
            Pos2Button.functionName = "ChoosePos3";
            Pos2Button.trigger = UIButtonMessage.Trigger.OnClick;
        }

        if (Pos3Button)
        {
            Pos3Button.target = gameObject;
            Pos3Button.functionName = "ChoosePos4";
            Pos3Button.trigger = UIButtonMessage.Trigger.OnClick;
        }
        if (CloseButton)
        {
            CloseButton.target = gameObject;
            CloseButton.functionName = "NoChoosePos";
            CloseButton.trigger = UIButtonMessage.Trigger.OnClick;
        }
        //先刷新一遍
        if (HeroCombatList != null)
        {
            int count = HeroCombatList.Count;

            // Locks every slot first, so slots without a hero stay locked.
            for (int i = 0; i < babyPackMgr.last_max_baby; i++)
            {
                close_space_change(i);
            }
            int pos = 0;
            // Null team entries are skipped and filled slots are packed from 0. For team [A, null,
            // B], A goes to slot 0 and B to slot 1.
            for (int i = 0; i < count; i++)//每个列表的item
            {
                normalRoleBase role = HeroCombatList[i];
                if (role == null)
                {
                    continue;
                }
                open_space_change(pos);
                uiRefUnit unit = list_unit[pos];
                unit.Pos0Icon.atlas = lgAtlasMag.inst.GetThisAtlas(role.prop.icon_atlas);
                unit.Pos0Icon.spriteName = role.prop.icon_spriteName;

                string _c0 = equipDefine.HeroQuality_Head_Bottom[0];

                string _c1 = equipDefine.HeroQuality_Head_Bottom[role.prop.quality];

                string _l0 = equipDefine.HeroQuality_Head_Edge[0];

                string _l1 = equipDefine.HeroQuality_Head_Edge[role.prop.quality];
                unit.Pos0IconBG.atlas = lgAtlasMag.inst.GetThisAtlas(_c0);
                unit.Pos0IconBG.spriteName = _c1;
                unit.Pos0IconFG.atlas = lgAtlasMag.inst.GetThisAtlas(_l0);
                unit.Pos0IconFG.spriteName = _l1;

                unit.Pos0Level.text = "Lv." + role.lvl.ToString();
                // Quality 1 selects color entry 0, so quality must be at least 1; the trailing
                // "[-]" closes the NGUI color tag.
                unit.Pos0Name.text = UIStringMag.inst.UI_QualityFrontColor[role.prop.quality - 1] + role.NickName + "[-]";

                pos++;

            }
        }
    }
    #endregion

    //---------------------------------------------

    void LateUpdate()
    {
        // Updates the scroll arrows. If the bar is full length, everything fits and both arrows
        // are hidden. Near the start (below 0.1) only the right arrow shows, near the end (above
        // 0.9) only the left arrow, and in between both show. DragEvent then runs for the all
        // view.
        if (Judegebar.barSize == 1)//滚动条长度
        {
            if (RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == true)
            {
                RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
            }

            if (LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == true)
            {
                LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
            }
        }
        else if (Judegebar.scrollValue < 0.1f)
        {
            if (RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == false)
            {
                RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
            }

            if (LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == true)
            {
                LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
            }
        }
        else if (Judegebar.scrollValue > 0.9f)
        {
            if (RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == true)
            {
                RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
            }

            if (LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == false)
            {
                LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
            }
        }
        else
        {
            if (RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == false)
            {
                RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
            }

            if (LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == false)
            {
                LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
            }
        }



        // Runs after the arrow update so the visible card window follows this frame's panel
        // position.
        DragEvent();
    }

    /// <summary>
    /// Shows the right arrow whenever the row is longer than the view; the left arrow is not
    /// changed.
    /// </summary>
    public void Judge()
    {
        if (Judegebar.barSize != 1)
        {
            RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
        }
    }

    /// <summary>
    /// Slot button handlers: each plays the click sound and calls ChoosePos with a 1-based slot
    /// from 1 to 4.
    /// </summary>
    public void ChoosePos1()
    {
        SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
        ChoosePos(1);
    }
    public void ChoosePos2()
    {
        SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
        ChoosePos(2);
    }
    public void ChoosePos3()
    {
        SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
        ChoosePos(3);
    }
    public void ChoosePos4()
    {
        SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
        ChoosePos(4);
    }

    /// <summary>
    /// Puts the hero from CombatMsg into team slot posid, which is 1-based. The request goes to
    /// babyPackMgr with UpdateBabyState registered by name. Baby_realId is the incoming hero and
    /// Baby_NeedSpId is the hero being replaced, or -1 for an empty slot. HeroCombatList must have
    /// at least posid entries.
    /// </summary>
    private void ChoosePos(int posid)
    {
        int realID = -1;
        normalRoleBase baby = null;

        if (CombatBabyMag)
        {
            CombatBabyMag.gameObject.SetActive(false);
        }

        for (int i = 0; i < AllBabyList.Count; i++)//遍历sort，找到Baby
        {
            if (AllBabyList[i].is_call == true && CombatMsg.real_Id == AllBabyList[i].prop.real_id)
            {
                baby = AllBabyList[i];
                break;
            }
        }

        if (HeroCombatList[posid - 1] != null)//更改之前的英雄
        {
            realID = HeroCombatList[posid - 1].prop.real_id;
        }
        else
        {
            realID = -1;
        }
        // These callback fields must be set before ask_baby_fight, which reads them when the reply
        // comes in.
        babyPackMgr.Ins.BabyObj = gameObject;
        babyPackMgr.Ins.BabyFun = "UpdateBabyState";
        babyPackMgr.Ins.Baby_realId = CombatMsg.real_Id;
        babyPackMgr.Ins.Baby_NeedSpId = realID;
        int code = babyPackMgr.Ins.ask_baby_fight(baby, 1, posid);
        SortNeedChange = true;
        baby = null;
    }
    /// <summary>
    /// Plays the chooser's scale tween backwards and hides the chooser only when the tween
    /// finishes, through ClosePanelCallbcak.
    /// </summary>
    public void NoChoosePos()
    {
        SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
        UITweener Tween = ChooseCombatPos_obj.transform.FindChild("Panel_SelPos").GetComponent<TweenScale>();
        Tween.onFinished = ClosePanelCallbcak;
        Tween.Play(false);
        Tween.Reset();
    }

    /// <summary>
    /// Tween finish handler; it deactivates the chooser if it is still assigned.
    /// </summary>
    private void ClosePanelCallbcak(UITweener tween)
    {
        if (ChooseCombatPos_obj)
        {
            ChooseCombatPos_obj.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds HeroListSort from fresh data. Called heroes are sorted by InitSort, and fighting
    /// ones are removed. Called team members are then inserted at the front in HeroCombatList
    /// order, the same backwards Insert(0) pattern used in Fight_Soul_Sort.
    /// </summary>
    public void UpdataSort()//更新排序
    {
        GetPlayerHeroList();

        HeroListSort.Sort(InitSort);

        if (HeroListSort.Count != 0)
        {
            for (int i = 0; i < HeroListSort.Count; i++)
            {
                if (HeroListSort[i].State == babyState.baby_fight && HeroListSort[i].is_call == true)
                {
                    HeroListSort.Remove(HeroListSort[i]);
                    i--;
                }
            }
        }


        //把阵容的英雄加入

        if (HeroCombatList.Count != 0)
        {
            for (int i = HeroCombatList.Count - 1; i >= 0; i--)
            {
                if (HeroCombatList[i] != null && HeroCombatList[i].is_call == true)
                {
                    HeroListSort.Insert(0, HeroCombatList[i]);

                }
            }
        }
    }

    /// <summary>
    /// Drops all cards and team objects and clears Init, so the next OpenUI builds the list again
    /// for the new session; the scroll bar is reset if one is assigned.
    /// </summary>
    public void re_login_game()
    {
        AllBabyList.Clear();
        CombatList.Clear();
        ClearHeroListPlan();

        Init = false;
        UpdateList = false;

        if (Judegebar != null)
        {
            Judegebar.scrollValue = 0;
        }
    }

    //--------------------英雄队伍--------------------------------------------------------
    
    private void CreateCombatList()
    {
        // Creates one team list object per HeroCombatList entry, null slots included, under
        // CombatListGrid. This only happens while CombatList is empty, so later calls do not add
        // more.
        if (CombatList.Count == 0)
        {
            for (int i = 0; i < HeroCombatList.Count; i++)
            {
                GameObject _prefab = GameObject.Instantiate(CombatListPrefab) as GameObject;
                _prefab.transform.parent = CombatListGrid.transform;
                CombatList.Add(_prefab);
            }
        }
    }
    
    /// <summary>
    /// Team list objects created by CreateCombatList; OnDestroy and re_login_game only clear the
    /// list and do not destroy the objects.
    /// </summary>
    private List<GameObject> CombatList = new List<GameObject>();



}
