/*
 * Runs a five-slot team formation screen. CampInfoList is a singleton created on first use. It
 * holds the active formation, the team's role data and the card being acted on, and it sends
 * place, remove and captain requests through teamMgr. CampGrid publishes itself as CampGrid.Ins in
 * Awake, draws the slots and handles the replies. Before each request, CampInfoList writes a name
 * into CampGrid.FunctionName and registers CampGrid's object and the method name do_Func_by_Name
 * on teamMgr. do_Func_by_Name then dispatches to CampObjFight, CampObjRest or CallBack_Captain,
 * and CampInfoList.target and CampGrid.count are shared by both classes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Holds the state of the team being edited and issues the requests for it through teamMgr; every
/// caller reaches the one shared instance through Ins.
/// </summary>
public class CampInfoList
{
    #region 实例化
    /// <summary>
    /// Created on the first read of Ins; nothing in this class resets it.
    /// </summary>
    private static CampInfoList instance;

    public delegate void UpdateCamp(GameObject go);

    /// <summary>
    /// Assigned in CampGrid.Start and invoked with target by do_Func_by_Name.
    /// </summary>
    public UpdateCamp onDownUpdate;
    public UpdateCamp onUpUpdate;

    /// <summary>
    /// The card the current request concerns: SetCampData stores it in a slot and the reply
    /// handlers run on it. CampObjFight and LoadCamp overwrite it with the cards they create.
    /// </summary>
    public GameObject target;

    public enum Formation
    {
        kZY = 0,
        kJDC,
        kJJC,
        kYZ,
        kJJCDefence,
        kUnion,
        /// <summary>
        /// Shares value 0 with kZY, so either name selects the same branches everywhere.
        /// </summary>
        kZhanYi = kZY
    }

    /// <summary>
    /// Must be set before GetCampList or LoadCamp, since both branch on it; OpenYZCamp and
    /// OpenUnionBossCamp set it first.
    /// </summary>
    public Formation formation;

    public uiBattleFieldPipeiMag mainMag;

    /// <summary>
    /// Role list of the current team as returned by teamMgr; LoadCamp places entry i in slot i.
    /// </summary>
    public List<normalRoleBase> CampListData;     //后台数据

    private int length = 5;

    /// <summary>
    /// Camp id for kZY teams, written by GetCampList(int) and passed to ask_shilian_start_SB when
    /// the battle starts; -1 until then.
    /// </summary>
    public int ZY_id = -1;

    public static CampInfoList Ins
    {
        get 
        {
            // Creates the instance on first access; every later read returns that same object.
            if (instance == null)
            {
                instance = new CampInfoList();
            }
            return CampInfoList.instance;
        }

    }

    /// <summary>
    /// 清除数据
    /// </summary>
    void Clear()
    {
        target = null;
    }
    #endregion

    #region 队伍共用
    public void SetCampData(normalRoleBase role, int team_id, int pos)
    {
        // Placement for kZY teams. It records target in slot pos, arms the UpCamp reply and sends
        // teamMgr a 1-based position together with team_id, so slot 0 is sent as 1.
        target.GetComponent<lgHeroCardMag>().SetPosid(pos);
        CampGrid.Ins.campListBabys[pos] = target;
        CampGrid.Ins.FunctionName = "UpCamp";
        teamMgr.Ins.CB_fun = "do_Func_by_Name";
        teamMgr.Ins.CB_obj = CampGrid.Ins.gameObject;
        teamMgr.Ins.c_zy_baby_fight(role, team_id, pos + 1);
    }

    /// <summary>
    /// 出战回调函数 
    /// </summary>
    /// <param name="role"></param>
    /// <param name="pos"></param>
    public void SetCampData(normalRoleBase role, int pos)
    {
        // SetPosid runs for every formation, including kZY. No request is sent here for kZY; the
        // overload taking team_id calls c_zy_baby_fight.
        target.GetComponent<lgHeroCardMag>().SetPosid(pos);

        if (formation == Formation.kJJC)
        {
            // The slot is filled before the request, so campListBabys already treats the card as
            // placed while the reply is pending. teamMgr receives pos + 1, so slot 4 is sent as 5.
            CampGrid.Ins.campListBabys[pos] = target;
            // FunctionName UpCamp tells do_Func_by_Name, registered on teamMgr below with
            // CampGrid's object, to run CampObjFight on target.
            CampGrid.Ins.FunctionName = "UpCamp";
            teamMgr.Ins.CB_fun = "do_Func_by_Name";
            teamMgr.Ins.CB_obj = CampGrid.Ins.gameObject;
            teamMgr.Ins.c_jjc_baby_fight(role, pos + 1);
        }
        else if (formation == Formation.kJDC)
        {
            CampGrid.Ins.campListBabys[pos] = target;
            CampGrid.Ins.FunctionName = "UpCamp";
            teamMgr.Ins.CB_fun = "do_Func_by_Name";
            teamMgr.Ins.CB_obj = CampGrid.Ins.gameObject;
            teamMgr.Ins.c_jdc_baby_fight(role, pos + 1);
        }
        else if (formation == Formation.kYZ)
        {
            CampGrid.Ins.campListBabys[pos] = target;
            CampGrid.Ins.FunctionName = "UpCamp";
            teamMgr.Ins.CB_fun = "do_Func_by_Name";
            teamMgr.Ins.CB_obj = CampGrid.Ins.gameObject;
            teamMgr.Ins.c_yz_baby_fight(role, pos + 1);
        }
        else if (formation == Formation.kJJCDefence)
        {
            CampGrid.Ins.campListBabys[pos] = target;
            CampGrid.Ins.FunctionName = "UpCamp";
            teamMgr.Ins.CB_fun = "do_Func_by_Name";
            teamMgr.Ins.CB_obj = CampGrid.Ins.gameObject;
            teamMgr.Ins.c_JJC_Defence(role, pos + 1);
        }
        else if (formation == Formation.kUnion)
        {
            CampGrid.Ins.campListBabys[pos] = target;
            CampGrid.Ins.FunctionName = "UpCamp";
            teamMgr.Ins.CB_fun = "do_Func_by_Name";
            teamMgr.Ins.CB_obj = CampGrid.Ins.gameObject;
            teamMgr.Ins.c_Unionboss_fight(role, pos + 1);
        }
    }

    /// <summary>
    /// 下阵回调函数
    /// </summary>
    /// <param name="role"></param>
    /// <param name="pos"></param>
    public void RemoveCampData(normalRoleBase role,int pos)
    {
        // Removal sends only the role, not the slot, so the slot is kept on target through
        // SetPosid for CampObjRest to find. Formation kZY matches no branch and sends nothing
        // here.
        if (formation == Formation.kJJC)
        {
            target.GetComponent<lgHeroCardMag>().SetPosid(pos);
            CampGrid.Ins.FunctionName = "DownCamp";
            teamMgr.Ins.CB_fun = "do_Func_by_Name";
            teamMgr.Ins.CB_obj = CampGrid.Ins.gameObject;

            teamMgr.Ins.c_jjc_baby_rest(role);
        }
        else if (formation == Formation.kJDC)
        {
            target.GetComponent<lgHeroCardMag>().SetPosid(pos);
            CampGrid.Ins.FunctionName = "DownCamp";
            teamMgr.Ins.CB_fun = "do_Func_by_Name";
            teamMgr.Ins.CB_obj = CampGrid.Ins.gameObject;

            teamMgr.Ins.c_jdc_baby_rest(role);
        }
        else if (formation == Formation.kYZ)
        {
            target.GetComponent<lgHeroCardMag>().SetPosid(pos);
            CampGrid.Ins.FunctionName = "DownCamp";
            teamMgr.Ins.CB_fun = "do_Func_by_Name";
            teamMgr.Ins.CB_obj = CampGrid.Ins.gameObject;

            teamMgr.Ins.c_yz_baby_rest(role);
        }
        else if (formation == Formation.kJJCDefence)
        {
            target.GetComponent<lgHeroCardMag>().SetPosid(pos);
            CampGrid.Ins.FunctionName = "DownCamp";
            teamMgr.Ins.CB_fun = "do_Func_by_Name";
            teamMgr.Ins.CB_obj = CampGrid.Ins.gameObject;

            teamMgr.Ins.c_JJC_Defence_rest(role);
        }
        else if (formation == Formation.kUnion)
        {
            target.GetComponent<lgHeroCardMag>().SetPosid(pos);
            CampGrid.Ins.FunctionName = "DownCamp";
            teamMgr.Ins.CB_fun = "do_Func_by_Name";
            teamMgr.Ins.CB_obj = CampGrid.Ins.gameObject;

            teamMgr.Ins.c_Unionboss_rest(role);
        }
    }

    public void RemoveCampData(normalRoleBase role, int team_id, int Posid)
    {
        // kZY removal, keyed by role and team id; target's position is left as it is.
        CampGrid.Ins.FunctionName = "DownCamp";
        teamMgr.Ins.CB_fun = "do_Func_by_Name";
        teamMgr.Ins.CB_obj = CampGrid.Ins.gameObject;

        teamMgr.Ins.c_zy_baby_rest(role, team_id);
    }

    /// <summary>
    /// 设置队长回调
    /// </summary>
    /// <param name="role"></param>
    /// <param name="teamId"></param>
    /// <param name="istrigger"></param>
    public void SetCaptain(normalRoleBase role, int teamId, bool istrigger)
    {
        // CB_obj is replaced only when istrigger is true; otherwise the object teamMgr held from
        // the previous request stays registered.
        CampGrid.Ins.FunctionName = "Captain";
        teamMgr.Ins.CB_fun = "do_Func_by_Name";
        if(istrigger)
        {
            teamMgr.Ins.CB_obj = CampGrid.Ins.gameObject;
        }

        // Only kZY adds teamMgr.ZY_ID_offset to the team id. For kYZ and every other formation,
        // teamId is passed unchanged, so the two later branches behave the same.
        if (Ins.formation == CampInfoList.Formation.kZY)
        {
            teamMgr.Ins.ask_set_another_captain(role,teamMgr.Ins.ZY_ID_offset + teamId);
        }
        else if (Ins.formation == CampInfoList.Formation.kYZ)
        {
            teamMgr.Ins.ask_set_another_captain(role, teamId);
        }
        else
        {
            teamMgr.Ins.ask_set_another_captain(role, teamId);
        }

    }

    /// <summary>
    /// 设置队长返回回调
    /// </summary>
    public void CallBack_Captain()
    {

        // Both branches make target the leader through SelectLeader, whose setter unmarks the old
        // leader. The first branch also leaves choosing mode, which hides the slot header sprites
        // and resets the captain button text.
        if (CampGrid.Ins.IsChooseLeader)
        {
            lgHeroCardMag cardTmp = target.GetComponent<lgHeroCardMag>();
            cardTmp.SetIsLeader(true);
            CampGrid.Ins.SelectLeader = cardTmp;
            CampGrid.Ins.IsChooseLeader = false;
        }
        else
        {
            lgHeroCardMag cardTmp = target.GetComponent<lgHeroCardMag>();
            cardTmp.SetIsLeader(true);
            CampGrid.Ins.SelectLeader = cardTmp;
        }
    
    }
    #endregion

    #region 队伍数据创建
    /// <summary>
    /// 队伍数据创建
    /// </summary>
    /// <param name="zyID">阵营id</param>
    public void GetCampList(int zyID)
    {
        // Stored before the lookup; BeginBattle later passes it to ask_shilian_start_SB.
        ZY_id = zyID;

        #region 阵营
        teamr team = teamMgr.Ins.get_team_by_ZY_ID(ZY_id);

        // When teamMgr has no team, an update is requested and the lookup is repeated straight
        // away in the same call. CampListData then refers to that team's own roles list.
        if(team == null)
        {
            teamMgr.Ins.ask_update_ZY_team(ZY_id);
            team = teamMgr.Ins.get_team_by_ZY_ID(ZY_id);
        }
        CampListData = team.roles;
        #endregion
    }

    /// <summary>
    /// 队伍数据创建
    /// </summary>
    public void GetCampList()
    {
        // Same lookup-or-request pattern for each formation. For kZY nothing is read here and
        // CampListData keeps its previous value, so kZY teams are loaded through the overload
        // taking a camp id.
        if (formation == Formation.kJJC)
        {
            #region 竞技场
            teamr team = teamMgr.Ins.get_team_by_JJC();
            if (team == null)
            {
                teamMgr.Ins.ask_update_JJC_team();
                team = teamMgr.Ins.get_team_by_JJC();
            }
            CampListData = team.roles;
            #endregion
        }
        else if(formation == Formation.kJDC)
        {
            #region 叫神挑战
            teamr team = teamMgr.Ins.get_team_by_JDC();
            if (team == null)
            {
                teamMgr.Ins.ask_update_JDC_team();
                team = teamMgr.Ins.get_team_by_JDC();
            }
            CampListData = team.roles;
            #endregion
        }
        else if(formation == Formation.kYZ)
        {
            #region 远征挑战
            teamr team = teamMgr.Ins.get_team_by_YZ();
            if (team == null)
            {
                teamMgr.Ins.ask_update_YZ_team();
                team = teamMgr.Ins.get_team_by_YZ();
            }
            CampListData = team.roles;
            #endregion
        }
        else if (formation == Formation.kJJCDefence)
        {
            #region JJC防守阵容
            teamr team = teamMgr.Ins.get_team_by_JJCDefence();
            if (team == null)
            {
                teamMgr.Ins.ask_update_JJC_Defence_team();
                team = teamMgr.Ins.get_team_by_JJCDefence();
            }
            CampListData = team.roles;
            #endregion
        }
        else if (formation == Formation.kUnion)
        {
            #region 公会Boss防守阵容
            teamr team = teamMgr.Ins.get_team_by_Unionboss();
            if (team == null)
            {
                teamMgr.Ins.ask_update_UnionBoss_team();
                team = teamMgr.Ins.get_team_by_Unionboss();
            }
            CampListData = team.roles;
            #endregion
        }
    }
    #endregion
}

/// <summary>
/// Draws the five formation slots and handles placement, removal and captain replies. It also keeps
/// the team's fight total and starts the battle for the active formation.
/// </summary>
public class CampGrid : MonoBehaviour
{
    public UILabel FightValueLbl;
    public int FightValue;
    /// <summary>
    /// One slot transform per position; placed card copies are parented under entry Posid.
    /// </summary>
    public List<GameObject> campList_UIObjs = new List<GameObject>();
    /// <summary>
    /// Header sprite per slot, shown while a captain is being chosen.
    /// </summary>
    public List<GameObject> campList_UIHeaders = new List<GameObject>(); 
    /// <summary>
    /// Source cards from the hero list, indexed by slot; a non-null entry marks the slot as taken
    /// for GetNearUIObjIndex.
    /// </summary>
    public GameObject[] campListBabys = new GameObject[5];
    /// <summary>
    /// Copies shown inside the slots, indexed by slot. The fight total, captain succession, the
    /// battle checks and the dead-hero test all read these.
    /// </summary>
    public GameObject[] campDownListBabys = new GameObject[5];
    /// <summary>
    /// Loop bound for the slot getters; it must not exceed the arrays' length of 5.
    /// </summary>
    public int maxCount = 5;
    public GameObject effect;
    /// <summary>
    /// Index into Exammag.list_shiliancfg used when a kZY battle starts; -1 until a caller sets it.
    /// </summary>
    public int ExamMagid = -1;
    /// <summary>
    /// Index into the opponent list for kJJC battles; -1 until a caller sets it.
    /// </summary>
    public int PKChooseMagid = -1;

    public float timeUp = 0.2f;
    public float timeDown = 0.2f;
    //回调函数名
    public string FunctionName = string.Empty;
    private bool isChooseLeader = false;
    public lgUIExamMag Exammag;
    public lgPKChooseMag PKChooseMagObj;
    public shilianModCfg modcfg;
    /// <summary>
    /// Assigned in Awake; CampInfoList reaches this component only through it.
    /// </summary>
    public static CampGrid Ins;

    void Awake()
    {
        Ins = this;
    }

    void Start()
    {
        // Hooks the reply handlers into CampInfoList; until this runs, the delegates that
        // do_Func_by_Name invokes are unassigned.
        CampInfoList.Ins.onDownUpdate = CampObjRest;
        CampInfoList.Ins.onUpUpdate = CampObjFight;
        UIEventListener.Get(btn_setCaptain).onClick = OPenChooseCaptain;
        UIEventListener.Get(btn_Fight).onClick = BeginBattle;
    }

    void OnEnable()
    {
        // Refreshes the fight button text each time the panel is shown, because the formation can
        // differ between openings.
        UpdateLabel();
    }

    /// <summary>
    /// 刷新按钮文字
    /// </summary>

    void UpdateLabel()
    {
        // For kJJCDefence the button saves the layout, matching BeginBattle, which only closes the
        // window for that formation.
        if (CampInfoList.Ins.formation == CampInfoList.Formation.kJJCDefence)
        {
            btn_Fight.GetComponentInChildren<UILabel>().text = UIStringMag.inst.SaveCamp;
        }
        else
        {
            btn_Fight.GetComponentInChildren<UILabel>().text = UIStringMag.inst.BeginFight;
        }
    }

    /// <summary>
    /// 设置队长
    /// </summary>
    void OPenChooseCaptain(GameObject go)
    {
        // Choosing a captain needs at least two placed heroes. With 0 the noRole notice appears
        // and with 1 the hasCaptain notice appears; from 2 up, each press toggles choosing mode.
        if (count <= 1)
        {
            if (count == 0)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.noRole, 0);
            }
            else
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.hasCaptain, 0);
            }
            return;
        }
        IsChooseLeader = !IsChooseLeader;
    }

    //战斗按钮的响应函数
    void BeginBattle(GameObject go)
    {
        // Checks run in this order, and the first failure shows its notice and stops: no placed
        // hero, a dead hero in kYZ or kUnion, then a captain choice still open.
        if (GetNotNullUIObjIndex < 0)
        {
            //没有排兵布阵
            NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.yz_can_not_battle, 0);
            return;
        }

        if(CampInfoList.Ins.formation == CampInfoList.Formation.kYZ && GetDeadUIObjIndex == true)
        {
            /// 远征有英雄死亡 
            NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.yz_can_not_up_by_dead, 0);
            return;
        }
        if (CampInfoList.Ins.formation == CampInfoList.Formation.kUnion && GetDeadUIObjIndex == true)
        {
            /// 公会Boss有英雄死亡 
            NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.Union_can_not_up_by_dead, 0);
            return;
        }

        if (isChooseLeader)
        {
            /// 队长未指定 
            NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.yz_can_not_up_by_captain, 0);
            return;
        }

        //进入战斗
        if (CampInfoList.Ins.formation == CampInfoList.Formation.kJDC)
        {
            SoundMag.Ins.Play("EUI6",false,PlayType.PT_Effect);
            // Uses this component's own mainMag field, not CampInfoList.mainMag.
            mainMag.goinBattle(0);

        }
        else if (CampInfoList.Ins.formation == CampInfoList.Formation.kZY)
        {
            #region 小阵营战斗
            // The kZY challenge starts only when CheckFightBaby accepts the team's roles against
            // modcfg.list_race; otherwise the press does nothing. ExamMagid must already hold a
            // valid index.
            if (UIIndexPanelLogic.Ins.CheckFightBaby(modcfg.list_race, teamMgr.Ins.get_team_by_ZY_ID(modcfg.nZYType).roles))
            {
                Exammag.shiliantype = Exammag.list_shiliancfg[ExamMagid].type;
                Exammag.mapId = Exammag.list_shiliancfg[ExamMagid].mapID;
                // shilianSys is given Exammag's object and the name CB_JinRuTiaozhan before the
                // start request is sent.
                shilianSys.Ins.CB_Obj = Exammag.gameObject;
                shilianSys.Ins.CB_Fun = "CB_JinRuTiaozhan";
                shilianSys.Ins.ask_shilian_start_SB(CampInfoList.Ins.ZY_id, Exammag.shiliantype);
            }
            #endregion
        }
        else if (CampInfoList.Ins.formation == CampInfoList.Formation.kJJC)
        {
            #region 竞技场挑战
            List<pkPlayer> playerlist = PKChooseMagObj.GetRoleList();
            // Only the upper bound is tested, so PKChooseMagid must already hold a non-negative
            // index.
            if (PKChooseMagid < playerlist.Count)
            {
                if(playerlist[PKChooseMagid] != null)
                { 
                    int target_id = playerlist[PKChooseMagid].world_uuid;
                    arenaSys.Ins.QS_PK_OBJ = PKChooseMagObj.gameObject;
                    arenaSys.Ins.QS_Fun = "CB_PKAllow";
                    pkPlayer curplayer = PKChooseMagObj.GetRole();
                    curplayer = playerlist[PKChooseMagid];
                    arenaSys.Ins.ask_pk_with_player(target_id);
                }
            }
            #endregion
        }
        else if(CampInfoList.Ins.formation == CampInfoList.Formation.kYZ)
        {
            #region 远征挑战
            YZDataMag.Ins.tiaozhan();
            #endregion
        }
        else if (CampInfoList.Ins.formation == CampInfoList.Formation.kJJCDefence)
        {
            #region 竞技场布阵挑战
            // The kJJCDefence layout is sent slot by slot through c_JJC_Defence as heroes are
            // placed, so this step only closes the window.
            HeroGridList.Ins.CloseWindow(gameObject);

            #endregion
        }
        else if (CampInfoList.Ins.formation == CampInfoList.Formation.kUnion)
        { 
            #region 工会Boss挑战
            lgClanDungeonMag.ins.UnionBossFight();
            #endregion
        }
    }

    #region 大阵响应

    /// <summary>
    /// 清除残留阵容
    /// </summary>
    public void Clear()
    {
        // Destroys the slot copies and resets count, but leaves campListBabys as it is.
        for (int i = 0; i < campDownListBabys.Length; i++)
        {
            if (campDownListBabys[i] != null)
            {
                Destroy(campDownListBabys[i]);
            }
            campDownListBabys[i] = null;
        }
        count = 0;
    }

    /// <summary>
    /// Handles an UpCamp reply with target as go. It clones the hero-list prefab into slot
    /// go.Posid, starts the clone at go's position and tweens it into the slot. It then refreshes
    /// the fight total and makes the first placed hero leader.
    /// </summary>
    public void CampObjFight(GameObject go)
    {
        #region 出战列表
        HeroGridList gridlist = PopInformationWindow.ins.Panel_TeamTop.GetComponent<HeroGridList>();

        GameObject obj = Instantiate(gridlist.roleInfo_Prefab) as GameObject;
        obj.AddComponent<UIPanel>();
        // Kept hidden until its parent, data, health bar and start position are set.
        obj.SetActive(false);
        
        lgHeroCardMag card = go.GetComponent<lgHeroCardMag>();
        card.SetSelect(true);
        // card.Posid was set by SetCampData before the request, so it names the slot being filled.
        obj.transform.parent = CampGrid.Ins.campList_UIObjs[card.Posid].transform;

        lgHeroCardMag ucard = obj.GetComponent<lgHeroCardMag>();
        ucard.InitTouxiang(card.BabyInfo, false, true);
        ucard.Posid = card.Posid;
        CampGrid.Ins.campDownListBabys[card.Posid] = obj;
        if(CampInfoList.Ins.formation == CampInfoList.Formation.kYZ)
        {
            // Health is scaled by 0.0001, so 10000 fills the bar and 2500 shows a quarter, while a
            // negative value shows a full bar. Zero gives an empty bar here, whereas LoadCamp
            // marks such a card dead.
            float hp = ucard.BabyInfo.yz_blood;
            if (hp < 0f)
            {
                ucard.HpLine.sliderValue = 1f;
            }
            else
            {
                ucard.HpLine.sliderValue = hp * 0.0001f;
            }
           ucard.HpLine.gameObject.SetActive(true);
        }
        else if(CampInfoList.Ins.formation == CampInfoList.Formation.kUnion)
        {
            float hp = ucard.BabyInfo.Union_Blood;
            if (hp < 0f)
            {
                ucard.HpLine.sliderValue = 1f;
            }
            else
            {
                ucard.HpLine.sliderValue = hp * 0.0001f;
            }
            ucard.HpLine.gameObject.SetActive(true);
        }
        // Offset by -3 on z from the source card; LineTween receives the slot as PosParent and
        // timeUp as its time.
        obj.transform.position = go.transform.position + new Vector3(0,0,-3);
        obj.transform.localScale = Vector3.one;
        obj.SetActive(true);
        LineTween line = obj.AddComponent<LineTween>();
        line.time = timeUp;
        line.PosParent = CampGrid.Ins.campList_UIObjs[card.Posid].transform;
        line.Init(false);
        SetToltalFight();
        #endregion

        #region 是否队长
        // count still holds the old value here, so the first hero placed on an empty team becomes
        // leader and the new target; count rises afterwards.
        if(CampGrid.Ins.count <= 0)
        {
            CampInfoList.Ins.target = obj.gameObject;
            ucard.BecomeLeader(true);
        }
        #endregion
        CampGrid.Ins.count++;
    }

    /// <summary>
    /// 下阵响应函数
    /// </summary>
    /// <param name="go"></param>
    void CampObjRest(GameObject go)
    {
        //竞技场布阵保留人数最少人数判定
        if (CampInfoList.Ins.formation == CampInfoList.Formation.kJJCDefence)
        {
            // A local count, separate from the field, that tallies filled source slots. With one
            // or none left the removal is refused, so a kJJCDefence team keeps at least one hero.
            int count = 0;
            for (int i = 0; i < campListBabys.Length; i++)
            {
                if (campListBabys[i] != null)
                {
                    count++;
                }
            }
            if (count <= 1)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.JJCDefenceTeam, 0);
                return;
            }
        }

        lgHeroCardMag card = go.GetComponent<lgHeroCardMag>();
        // In captain mode, a click on a placed card makes it leader and ends the mode; the card
        // stays in its slot.
        if (CampGrid.Ins.IsChooseLeader)
        {//设置队长
            card.BecomeLeader(true);
            IsChooseLeader = false;
        }
        else
        {
            int posid = card.Posid;
            // campListBabys[posid] is the hero-list card that was placed. Its collider is turned
            // back on so it can be picked again, except in kYZ or kUnion when its blood is 0.
            lgHeroCardMag child = campListBabys[posid].GetComponent<lgHeroCardMag>();
            if (CampInfoList.Ins.formation == CampInfoList.Formation.kYZ)
            {
                if (child.BabyInfo.yz_blood != 0)
                {
                    campListBabys[posid].collider.enabled = true;
                }
            }
            else if (CampInfoList.Ins.formation == CampInfoList.Formation.kUnion)
            {
                if (child.BabyInfo.Union_Blood != 0)
                {
                    campListBabys[posid].collider.enabled = true;
                }
            }
            else
            {
                campListBabys[posid].collider.enabled = true;
            }
            child.SetSelect(false);
            campListBabys[posid] = null;
            campDownListBabys[posid] = null;
            // Both arrays are cleared and count lowered before the leader check, so the removed
            // slot cannot be chosen as successor. With slots 0 and 2 filled and 0 removed, slot 2
            // leads; with none left, no leader is set.
            CampGrid.Ins.count--;
            // If the removed hero was captain, the lowest remaining slot takes over.
            if (card.isleader)
            {
                int id = CampGrid.Ins.GetNotNullUIObjIndex;
                if (id >= 0)
                {
                    lgHeroCardMag cardChild = CampGrid.Ins.campDownListBabys[id].GetComponent<lgHeroCardMag>();
                    CampInfoList.Ins.target = cardChild.gameObject;
                    cardChild.BecomeLeader(true);
                }
            }
            // The removed card go is tweened with timeDown and Init(true), where placement uses
            // Init(false).
            LineTween line = go.AddComponent<LineTween>();
            line.time = timeDown;
            line.Init(true);
            SetToltalFight();
        }
    }

    /// <summary>
    /// 获取最近可供上阵的位置
    /// </summary>
    public int GetNearUIObjIndex
    {
        get 
        {
            // First slot with no source card, so slots 0 and 1 taken gives 2; -1 when all maxCount
            // slots are full.
            for (int i = 0; i < maxCount; i++)
            {
                if (campListBabys[i] == null)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// 获取最近已上阵的位置
    /// </summary>
    public int GetNotNullUIObjIndex
    {
        get
        {
            // First filled slot copy, or -1 for an empty team. BeginBattle reads -1 as nothing
            // placed, and CampObjRest uses the index to pick a new leader.
            for (int i = 0; i < maxCount; i++)
            {
                if (campDownListBabys[i] != null)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// 加载阵营
    /// </summary>
    public void LoadCamp(GameObject prefab)
    {
        // Resets before rebuilding: count goes to 0 and captain mode is turned off through the
        // setter while the old copies still exist, so their headers are hidden. Clear then
        // destroys those copies.
        Ins.count = 0;
        Ins.IsChooseLeader = false;
        Clear();
        Debug.Log(Ins.campDownListBabys.Length);

        List<normalRoleBase> list = CampInfoList.Ins.CampListData;
        if (list != null)
        {
            // Entry i goes to slot i, so the list must hold no more than five entries; null
            // entries leave their slot empty.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    // In kYZ and kUnion, roles below level 20 are not shown and their slot stays
                    // empty.
                    if(CampInfoList.Ins.formation == CampInfoList.Formation.kYZ && list[i].lvl < 20)
                    {
                        campDownListBabys[i] = null;
                    }
                    else if (CampInfoList.Ins.formation == CampInfoList.Formation.kUnion && list[i].lvl < 20)
                    {
                        campDownListBabys[i] = null;
                    }
                    else
                    {
                        GameObject obj = Instantiate(prefab) as GameObject;
                        obj.AddComponent<UIPanel>();
                        obj.SetActive(true);
                        obj.transform.parent = campList_UIObjs[i].transform;
                        obj.transform.localPosition = Vector3.zero;
                        obj.transform.localScale = Vector3.one;
                        lgHeroCardMag card = obj.GetComponent<lgHeroCardMag>();
                        card.InitTouxiang(list[i], false, true);
                        card.Posid = i;
                        // selectedLeader is written directly, not through SelectLeader, so no
                        // previous leader is unmarked here.
                        if (list[i].isCaptain)
                        {
                            card.SetIsLeader(true);
                            selectedLeader = card;
                        }
                        //遮罩判断
                        if (CampInfoList.Ins.formation == CampInfoList.Formation.kYZ)
                        {
                            // Unlike CampObjFight, a blood of exactly 0 marks the card dead
                            // instead of drawing an empty bar. Positive values scale by 0.0001 and
                            // negative ones show a full bar.
                            float hp = card.BabyInfo.yz_blood;

                            if (hp > 0)
                            {
                                card.HpLine.sliderValue = hp * 0.0001f;
                                card.HpLine.gameObject.SetActive(true);
                            }
                            else if (hp == 0f)
                            {
                                card.SetDead(true);
                            }
                            else
                            {
                                card.HpLine.sliderValue = 1f;
                                card.HpLine.gameObject.SetActive(true);
                            }
                        }
                        else if (CampInfoList.Ins.formation == CampInfoList.Formation.kUnion)
                        {
                            float hp = card.BabyInfo.Union_Blood;

                            if (hp > 0)
                            {
                                card.HpLine.sliderValue = hp * 0.0001f;
                                card.HpLine.gameObject.SetActive(true);
                            }
                            else if (hp == 0f)
                            {
                                card.SetDead(true);
                            }
                            else
                            {
                                card.HpLine.sliderValue = 1f;
                                card.HpLine.gameObject.SetActive(true);
                            }
                        }
                        campDownListBabys[i] = obj;
                        // After the loop, target is the last card loaded.
                        CampInfoList.Ins.target = obj;
                        campDownListBabys[i].GetComponent<lgHeroCardMag>().SetIsDownCamp(true);
                        count++;
                    }
                }
            }
            // When CampListData is null nothing is built, and the fight label keeps its old text.
            SetToltalFight();
        }
    }
    #endregion

    #region 战力刷新
    /// <summary>
    /// 刷新战力
    /// </summary>
    void SetToltalFight()
    {
        // Recomputed from scratch over the slot copies, so each placement or removal simply calls
        // this again.
        FightValue = 0;
        for (int i = 0; i < campDownListBabys.Length; i++)
        {
            if (campDownListBabys[i] != null)
            {
               FightValue += campDownListBabys[i].GetComponent<lgHeroCardMag>().BabyInfo.getFight();
            }
        }
        FightValueLbl.text = FightValue.ToString();
    }
    #endregion

    #region 回调
    /// <summary>
    /// 根据函数名进行函数回调
    /// </summary>
    public void do_Func_by_Name()
    {
        // Runs the handler named by FunctionName on CampInfoList.target; an empty or unknown name
        // does nothing.
        switch (FunctionName)
        { 
            case "UpCamp":
                {
                    CampInfoList.Ins.onUpUpdate(CampInfoList.Ins.target);
                    break;
                }
            case "DownCamp":
                {
                    CampInfoList.Ins.onDownUpdate(CampInfoList.Ins.target);
                    break;
                }
            case "Captain":
                {
                    CampInfoList.Ins.CallBack_Captain();
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    #endregion

    #region 远征一键搜索
    /// <summary>
    /// 搜索远征阵容
    /// </summary>
    public void OpenYZCamp(int emenyID)
    {
        // formation is set first because GetCampList picks its team by it.
        CampInfoList.Ins.formation = CampInfoList.Formation.kYZ;
        CampInfoList.Ins.GetCampList();
        PopInformationWindow.ins.ShowInitCamp();
    }

    public void OpenUnionBossCamp()
    {
        CampInfoList.Ins.formation = CampInfoList.Formation.kUnion;
        CampInfoList.Ins.GetCampList();
        PopInformationWindow.ins.ShowInitCamp();
    }
    #endregion

    #region 属性
    public GameObject btn_Fight;
    public GameObject btn_setCaptain;
    public uiBattleFieldPipeiMag mainMag;
    /// <summary>
    /// The leader card, set by LoadCamp directly or through SelectLeader.
    /// </summary>
    private lgHeroCardMag selectedLeader;

    /// <summary>
    /// 阵容上阵个数
    /// </summary>
    public int count = 0;

    /// <summary>
    /// 队长选择状态（True为更换队长状态，False为查看队长状态）
    /// </summary>
    public bool IsChooseLeader 
    {
        get { return isChooseLeader; }
        set
        {
            isChooseLeader = value;
            // Loops over the headers but indexes campDownListBabys, so there must be no more than
            // five headers. Entering the mode shows the header on every filled non-leader slot,
            // and leaving hides it on every filled slot; empty slots are not touched.
            for (int i = 0;i<campList_UIHeaders.Count;i++)
            {
                if(campDownListBabys[i] != null)
                {
                    lgHeroCardMag card = campDownListBabys[i].GetComponent<lgHeroCardMag>();
                    if (card.isleader == false && isChooseLeader == true)
                    {
                        campList_UIHeaders[i].GetComponent<UISprite>().enabled = isChooseLeader;
                    }
                    else if (isChooseLeader == false)
                    {
                        campList_UIHeaders[i].GetComponent<UISprite>().enabled = isChooseLeader;
                    }
                }
            }
            if (isChooseLeader)
            {
                btn_setCaptain.GetComponentInChildren<UILabel>().text = UIStringMag.inst.cancelCaption;
            }
            else
            {
                btn_setCaptain.GetComponentInChildren<UILabel>().text = UIStringMag.inst.setCaption;
            }
        }
    }

    /// <summary>
    /// 队长精灵
    /// </summary>
    public lgHeroCardMag SelectLeader
    {
        get
        {
            
            return selectedLeader;
        }
        set
        {
            // value must be non-null, since SetIsLeader is called on it; the old leader is
            // unmarked first.
            if (selectedLeader != null)
            {
                selectedLeader.SetIsLeader(false);
            }
            selectedLeader = value;
            selectedLeader.SetIsLeader(true);
        }
    }

    #region 设置死亡英雄
    public bool GetDeadUIObjIndex
    {
        get
        {
            // True when any placed copy has blood 0 for the active formation: yz_blood for kYZ and
            // Union_Blood for kUnion. For other formations it returns false.
            for (int i = 0; i < maxCount; i++)
            {
                if (campDownListBabys[i] != null)
                {
                    lgHeroCardMag card = campDownListBabys[i].GetComponent<lgHeroCardMag>();
                    if (card.BabyInfo.yz_blood == 0 && CampInfoList.Ins.formation == CampInfoList.Formation.kYZ)
                    {
                        return true;
                    }
                    else if (card.BabyInfo.Union_Blood == 0 && CampInfoList.Ins.formation == CampInfoList.Formation.kUnion)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
    #endregion

    #endregion
}
