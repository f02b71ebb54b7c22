/// <summary>
/// 更换阵容时的英雄列表，点出阵位弹出的英雄列表，
/// 取得当前阵容的英雄列表，区分出这些英雄，其他未上阵的英雄头像变黑显示
/// </summary>

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Builds the hero picker for a formation slot from the player's own character plus the owned
/// roles, and shows each as a card under hero_Grid. Init creates the cards and clears the five
/// campListBabys slots. Filter then selects the cards already in the formation and records them by
/// slot. FilterJob shows or hides cards by job, and FilterDead shows HP bars and dead state.
/// </summary>
public class HeroGridList : MonoBehaviour
{
    public UILabel Title;
    public GameObject closeBtn;
    public GameObject roleInfo_Prefab;

    /// <summary>
    /// Rebuilt on every Init call: index 0 is always theMe, followed by the owned roles in sort
    /// order.
    /// </summary>
    private List<normalRoleBase> roleList;
    public UIGrid hero_Grid;
    public UIScrollBar hero_Scrollbar;


    /// <summary>
    /// Points to the instance whose Awake ran last.
    /// </summary>
    public static HeroGridList Ins;
    //当前英雄类型
    public int currentJobType = -1;//0- 近战   1- 远程   2- 魔法  3- 治疗  4- 平民   5-勇者  6-魔剑士
    //0- 近战 1- 远程 2- 魔法 3- 治疗  4- 平民 (5-勇者) (6-魔剑士)

    void Awake()
    {
        // Wired in Awake so the close button works from the first time the window is shown.
        UIEventListener.Get(closeBtn).onClick = CloseWindow;
        Ins = this;
    }

    void OnEnable()
    {
        // Every time the window is re-enabled, the scroll position and job filter reset, so all
        // cards are visible again.
        ReStart();
    }

    /// <summary>
    /// The value is stored and the filter is applied at once; -1 shows every card.
    /// </summary>
    public void SetJobType(int jobid)
    {
        currentJobType = jobid;
        FilterJob();
    }

    public void CloseWindow(GameObject go)
    {
        // This leaves the type at 0, but the next OnEnable runs ReStart, which puts it back to -1
        // before any filtering.
        currentJobType = 0;
        PopInformationWindow.ins.Panel_TeamSetting.SetActive(false);

        // Only the arena defence formation refreshes the info panel's head icons after the picker
        // closes.
        if (CampInfoList.Ins.formation == CampInfoList.Formation.kJJCDefence)
        {
            MyInfoPanel.Ins.UpdateCampObjs();
        }
    }

    /// <summary>
    /// 角色排序
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    static public int sort(normalRoleBase a, normalRoleBase b)
    {
        // Orders by higher level first and then higher quality; a tie on both returns 0. Example:
        // lvl 30 vs lvl 25 gives -1, so a comes first. lvl 20 quality 3 vs lvl 20 quality 2 also
        // gives -1.
        if (a.lvl > b.lvl)
        {
            return -1;
        }
        else if (a.lvl == b.lvl)
        {
            if (a.prop.quality > b.prop.quality)
            {
                return -1;
            }
            else if (a.prop.quality == b.prop.quality)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        // Reached only when a.lvl < b.lvl, so b is placed first.
        return 1;
    }

    /// <summary>
    /// 用已经购买角色自动生成表格
    /// </summary>
    public void Init()
    {
        Transform hero_Grid_Trans = hero_Grid.transform;
        roleList = new List<normalRoleBase>();
        roleList.AddRange(babyPackMgr.Ins.list_baby_SB);
        // The list is sorted before theMe is inserted, so the player's own character stays at the
        // front whatever its level.
        roleList.Sort(sort);
        roleList.Insert(0, dotaClient.Ins.theMe);

        int j = 0;
        // Old cards are removed before new ones are added, so repeated Init calls do not duplicate
        // cards.
        for (int i = 0; i < hero_Grid.transform.childCount; i++)
            GameObject.Destroy(hero_Grid.transform.GetChild(i).gameObject);
        for (; j < roleList.Count; j++)
        {
            normalRoleBase role = roleList[j];
            // Roles with is_call false never get a card.
            if (!role.is_call)//隐藏未开放的角色
            {
                continue;
            }
            //勇者之战需要至少20级才可出战
            if (CampInfoList.Ins.formation == CampInfoList.Formation.kYZ && roleList[j].lvl < 20)
            {
                continue;
            }
            // The Union formation uses the same threshold: a level 19 hero is skipped and a level
            // 20 hero is shown.
            if (CampInfoList.Ins.formation == CampInfoList.Formation.kUnion && roleList[j].lvl < 20)
            {
                continue;
            }
            // Each card is parented under the grid with unit scale and zero local position; the
            // grid then decides where it goes.
            GameObject go = Instantiate(roleInfo_Prefab) as GameObject;
            go.transform.parent = hero_Grid_Trans;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            lgHeroCardMag card = go.GetComponent<lgHeroCardMag>();
            card.SetSelect(false);
            card.InitTouxiang(roleList[j], false, true);
            card.SetPosid(-1);
            card.SetIsUpCamp(true);
            go.collider.enabled = true;

            // Outside kYZ and kUnion, every card is reset to alive with no HP bar. In those two
            // formations, FilterDead sets this instead.
            if (CampInfoList.Ins.formation != CampInfoList.Formation.kYZ && CampInfoList.Ins.formation != CampInfoList.Formation.kUnion)
            {
				card.SetDead(false);
                card.HpLine.gameObject.SetActive(false);
            }
        }

        // repositionNow asks UIGrid to lay out the new children on its next update rather than
        // right away.
        hero_Grid.repositionNow = true;
        // Resets five empty slots. Filter fills them by formation index, so it must run after
        // Init.
        CampGrid.Ins.campListBabys = new GameObject[5];
        Debug.Log(CampGrid.Ins.campListBabys.Length);
    }

    /// <summary>
    /// 筛选上阵的英雄，关闭悬赏栏时筛选，但目前不需要分特殊阵型
    /// </summary>
    public void Filter()
    {
        List<normalRoleBase> CampList = CampInfoList.Ins.CampListData;
        if (CampList != null)
        {
            // Each card is checked against every formation entry. A match is stored in
            // campListBabys at that entry's index j and marked selected, and null entries (empty
            // slots) are skipped.
            for (int i = 0; i < hero_Grid.transform.childCount; i++)
            {
                lgHeroCardMag card = hero_Grid.transform.GetChild(i).GetComponent<lgHeroCardMag>();
                for (int j = 0; j < CampList.Count; j++)
                {
                    if (CampList[j] != null && card.IsEqual(CampList[j]))
                    {
                        CampGrid.Ins.campListBabys[j] = card.gameObject;
                        card.SetSelect(true);
                    }
                }
            }


            // Only kYZ and kUnion show HP state; their titles differ, and every other formation
            // just gets the normal title.
            if (CampInfoList.Ins.formation == CampInfoList.Formation.kYZ)
            {
                Title.text = UIStringMag.inst.yz_Title;
                FilterDead();
            }
            else if (CampInfoList.Ins.formation == CampInfoList.Formation.kUnion)
            {
                Title.text = UIStringMag.inst.normaCamplTitle;
                FilterDead();
            }
            else
            {
                Title.text = UIStringMag.inst.normaCamplTitle;
            }
        }
    }

    /// <summary>
    /// 显示相应职业类型的角色
    /// </summary>
    public void FilterJob()
    {
        for (int i = 0; i < hero_Grid.transform.childCount; i++)
        {
            lgHeroCardMag card = hero_Grid.transform.GetChild(i).GetComponent<lgHeroCardMag>();
            // A card's race is compared with the chosen job type.
            int cardProto = card.BabyInfo.prop.race;//当前卡牌prop ID
            //显示所有职业角色 或者 显示相应职业角色
            if (currentJobType < 0 || currentJobType == cardProto)
                card.gameObject.SetActive(true);
            //显示所有带战士标签角色
            else if (currentJobType == 0)
            {
                // Job 0 also covers races 5 and 6. Example: job 0 with race 6 is shown, while job
                // 1 with race 5 is hidden.
                if (cardProto == 0 || cardProto == 5 || cardProto == 6)
                    card.gameObject.SetActive(true);
                else
                    card.gameObject.SetActive(false);
            }
            else//除以上条件，都不显示
                card.gameObject.SetActive(false);
        }
        // Called straight away so the visible cards are laid out again after the filter changes.
        hero_Grid.Reposition();
    }

    /// <summary>
    /// 将死亡的角色置灰, 并不可选
    /// </summary>
    public void FilterDead()
    {
        for (int i = 0; i < hero_Grid.transform.childCount; i++)
        {
            lgHeroCardMag card = hero_Grid.transform.GetChild(i).GetComponent<lgHeroCardMag>();
            // HP only comes from yz_blood or Union_Blood. In any other formation it stays 0, and
            // every card would be marked dead.
            int HP = 0;
            if (CampInfoList.Ins.formation == CampInfoList.Formation.kYZ)
            {
                HP = card.BabyInfo.yz_blood;
            }
            else if (CampInfoList.Ins.formation == CampInfoList.Formation.kUnion)
            {
                HP = card.BabyInfo.Union_Blood;
            }
            // A negative HP shows a full bar.
            if (HP < 0)
            {
                card.HpLine.sliderValue = 1;
                card.HpLine.gameObject.SetActive(true);
            }
            else if (HP == 0)
            {
				// An HP of exactly 0 marks the card dead and hides the bar.
				card.SetDead(true);
                card.HpLine.gameObject.SetActive(false);
            }
            else
            {
                float percent = HP;
                // HP is scaled by 0.0001, so 10000 fills the bar and 2500 shows 0.25.
                card.HpLine.sliderValue = percent * 0.0001f;
                card.HpLine.gameObject.SetActive(true);
            }
        }
    }

    //重启
    public void ReStart()
    {

        // Scrolls back to the top and shows all jobs; OnEnable calls this every time the window
        // opens.
        hero_Scrollbar.scrollValue = 0;
        this.currentJobType = -1;
        FilterJob();
    }
}
