/*
 * Drives the union window shown to a player who has not joined a union, with three tabs for
 * browsing joinable unions, creating one and looking one up by ID. InitUnion asks unionSys for
 * union state and either updates at once or later through AfterAsk_InitUpdateUI. A player already
 * in a union is handed to the lgHaveUnionMsg window instead. Tab clicks set UType and go through
 * OpenTip, which shows one panel and runs its init method. List rows and icon choices are pooled
 * GameObjects built on first use and then reused. Join requests from any row come back through
 * JoinUnionBtnEvent with the union ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class lgUnionMsg : MonoBehaviour
{
    /// <summary>
    /// Selects which tab OpenTip shows; the tab handlers set it, and InitUnion resets it to JoinU
    /// whenever it opens the window.
    /// </summary>
    public UnionType UType;
    public GameObject CloseButton;
    public GameObject JoinUnionButton;
    public GameObject CreateUnionButton;
    public GameObject SearchUnionButton;
    public GameObject JoinUnionPanel;
    public GameObject CreateUnionPanel;
    public GameObject SearchUnionPanel;
    public GameObject UnionItemPrefab;
    public GameObject UnionItemsGrid;
    public UIPanel UnionDraPanel;
    private bool FindUnionInit = false;

    /// <summary>
    /// Fetched in InitUnion; the join, create and declaration-length checks read its levels, cost
    /// and limits, so InitUnion has to run before any tab is used.
    /// </summary>
    private unionCfg UnionCfg;
    public UILabel UnionDiamond;
    public UILabel UnionName;
    public UILabel UnionWord;
    public UISprite UnionImg;
    public UIInput NameInputText;
    public UIInput WordInputText;
    public GameObject ChangeImgButton;
    public GameObject ChangeImgsPanel;
    public UITweener ChangeImgsTween;
    public GameObject CloseImgsPanelButton;
    public GameObject ImgPrefab;
    public GameObject ImgsGrid;
    public GameObject ConfirmCreateButton;

    /// <summary>
    /// Icon chosen for a new union; it defaults to the first pooled icon and changes in
    /// SetUnionImgCallback.
    /// </summary>
    private int UnionImgID;
    /// <summary>
    /// Guards the one-time button wiring in InitCreateUnionPanel so UIButtonMessage components are
    /// not added again on every tab switch; SearchButtonInit does the same for the search tab.
    /// </summary>
    private bool CreateUnionButtonInit = false;
    public UILabel UnionId;
    public GameObject SearchButton;
    public GameObject SearchUnionFather;
    public GameObject SearchUnion;
    public GameObject SearchUnionPrefab;
    private bool SearchButtonInit = false;
    public UIInput UnionSearchId;

    /// <summary>
    /// Pool of ShowUnionLimitNum list rows, created once by AfterInionJoinUnion and then refilled
    /// and shown or hidden.
    /// </summary>
    private List<GameObject> UnionS = new List<GameObject>();
    private int ShowUnionLimitNum = 20;
    /// <summary>
    /// Pool of icon choices, one per configured union icon, filled once by InitImgs.
    /// </summary>
    private List<GameObject> Imgs = new List<GameObject>();
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it stays null until the component's first Start
    /// has run.
    /// </summary>
    public static lgUnionMsg Ins = null;
    void Start()
    {
        Ins = this;
        CloseButton.AddComponent<UIButtonMessage>().target = this.gameObject;
        CloseButton.GetComponent<UIButtonMessage>().functionName = "ClosePanel";
        CloseButton.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        JoinUnionButton.AddComponent<UIButtonMessage>().target = this.gameObject;
        JoinUnionButton.GetComponent<UIButtonMessage>().functionName = "OpenJoinPanel";
        JoinUnionButton.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        CreateUnionButton.AddComponent<UIButtonMessage>().target = this.gameObject;
        CreateUnionButton.GetComponent<UIButtonMessage>().functionName = "OpenCreatePanel";
        CreateUnionButton.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        SearchUnionButton.AddComponent<UIButtonMessage>().target = this.gameObject;
        SearchUnionButton.GetComponent<UIButtonMessage>().functionName = "OpenSearchPanel";
        SearchUnionButton.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        // Label texts are filled once per component lifetime.
        if (!Init_L)
        {
            InitLanguage();
        }
    }

    public void InitUnion()
    {
        UnionCfg = configDB.Ins.getConfig((int)cfgEnumType.tUnion) as unionCfg;
        // Registers this object and the callback's method name before the request, so a reply that
        // arrives later can reach AfterAsk_InitUpdateUI.
        unionSys.Ins.Fun_JobInit = this.gameObject;
        unionSys.Ins.Fun_strInit = "AfterAsk_InitUpdateUI";
        // A return of 1 is handled immediately with the same steps as AfterAsk_InitUpdateUI, and
        // the registration is cleared; any other result leaves the registration in place for the
        // callback.
        if (unionSys.Ins.ask_union_init(0) == 1)
        {
            unionSys.Ins.Fun_JobInit = null;
            unionSys.Ins.Fun_strInit = string.Empty;
            if (!unionSys.Ins.theUinion.is_join)
            {
                this.gameObject.SetActive(true);
                // Clearing onFinished drops a ClosePanelCallback left over from a previous close,
                // which would otherwise deactivate the window as soon as the opening tween
                // finished.
                this.gameObject.GetComponent<TweenScale>().onFinished = null;
                this.gameObject.GetComponent<TweenScale>().Play(true);
                this.gameObject.GetComponent<TweenScale>().Reset();
                if (PopInformationWindow.ins.HaveUnionMsg != null)
                {
                    PopInformationWindow.ins.HaveUnionMsg.SetActive(false);
                }
                UType = UnionType.JoinU;
                this.OpenTip();
            }
            else
            {
                // The player is already a member, so this window is hidden and the joined-union
                // window takes over and refreshes itself.
                PopInformationWindow.ins.UnionJoinMsg.SetActive(false);
                PopInformationWindow.ins.HaveUnionMsg.SetActive(true);
                PopInformationWindow.ins.HaveUnionMsg.GetComponent<lgHaveUnionMsg>().InitNow_Union();
            }
        }
    }

    /// <summary>
    /// Callback for a deferred ask_union_init reply; it clears the registration first and then
    /// follows the same steps as the immediate branch of InitUnion.
    /// </summary>
    public void AfterAsk_InitUpdateUI()
    {
        unionSys.Ins.Fun_JobInit = null;
        unionSys.Ins.Fun_strInit = string.Empty;
        if (!unionSys.Ins.theUinion.is_join)
        {
            this.gameObject.SetActive(true);
            this.gameObject.GetComponent<TweenScale>().onFinished = null;
            this.gameObject.GetComponent<TweenScale>().Play(true);
            this.gameObject.GetComponent<TweenScale>().Reset();
            if (PopInformationWindow.ins.HaveUnionMsg != null)
            {
                PopInformationWindow.ins.HaveUnionMsg.SetActive(false);
            }
            UType = UnionType.JoinU;
            this.OpenTip();
        }
        else
        {
            PopInformationWindow.ins.UnionJoinMsg.SetActive(false);
            PopInformationWindow.ins.HaveUnionMsg.SetActive(true);
            PopInformationWindow.ins.HaveUnionMsg.GetComponent<lgHaveUnionMsg>().InitNow_Union();
        }
    }

    /// <summary>
    /// Shows exactly one of the three panels, lights the matching tab's BG_Active child and
    /// rebuilds that panel's content. The click sound plays on every call, including the first open
    /// from InitUnion.
    /// </summary>
    private void OpenTip()
    {
        SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);
        if (UType == UnionType.JoinU)
        {
            JoinUnionPanel.SetActive(true);
            CreateUnionPanel.SetActive(false);
            SearchUnionPanel.SetActive(false);
            JoinUnionButton.transform.Find("BG_Active").gameObject.SetActive(true);
            CreateUnionButton.transform.Find("BG_Active").gameObject.SetActive(false);
            SearchUnionButton.transform.Find("BG_Active").gameObject.SetActive(false);
            InitJoinUnionPanel();
        }
        else if (UType == UnionType.CreateU)
        {
            JoinUnionPanel.SetActive(false);
            CreateUnionPanel.SetActive(true);
            SearchUnionPanel.SetActive(false);
            JoinUnionButton.transform.Find("BG_Active").gameObject.SetActive(false);
            CreateUnionButton.transform.Find("BG_Active").gameObject.SetActive(true);
            SearchUnionButton.transform.Find("BG_Active").gameObject.SetActive(false);
            InitCreateUnionPanel();
        }
        else if (UType == UnionType.SearchU)
        {
            JoinUnionPanel.SetActive(false);
            CreateUnionPanel.SetActive(false);
            SearchUnionPanel.SetActive(true);
            JoinUnionButton.transform.Find("BG_Active").gameObject.SetActive(false);
            CreateUnionButton.transform.Find("BG_Active").gameObject.SetActive(false);
            SearchUnionButton.transform.Find("BG_Active").gameObject.SetActive(true);
            InitSearchUnionPanel();
        }
    }
    private void OpenJoinPanel()
    {
        UType = UnionType.JoinU;
        OpenTip();
    }
    private void OpenCreatePanel()
    {
        UType = UnionType.CreateU;
        OpenTip();
    }
    private void OpenSearchPanel()
    {
        UType = UnionType.SearchU;
        OpenTip();
    }

    private void InitJoinUnionPanel()
    {
        // Puts the scroll panel back to a fixed offset (y -100) and clip centre (y 31), so each
        // visit starts from the same scroll position.
        UnionDraPanel.transform.localPosition = new Vector3(UnionDraPanel.transform.localPosition.x, -100, UnionDraPanel.transform.localPosition.z);
        UnionDraPanel.GetComponent<UIPanel>().clipRange = new Vector4(UnionDraPanel.GetComponent<UIPanel>().clipRange.x, 31, UnionDraPanel.GetComponent<UIPanel>().clipRange.z, UnionDraPanel.GetComponent<UIPanel>().clipRange.w);
        // Orders unions by member count, largest first. For counts 3 and 5 the comparer returns
        // 5*10-3*10 = 20, so the union with 5 sorts ahead.
        unionSys.Ins.list_can_join.Sort(delegate(unionBase r1, unionBase r2) { return r2.curCount * 10 - r1.curCount * 10; });
        AfterInionJoinUnion(unionSys.Ins.list_can_join);
    }

    /// <summary>
    /// Fills the first UnionList.Count pooled rows and hides the rest. An empty list shows a notice
    /// and hides all rows. Each row's join button is routed to JoinUnionBtnEvent on this object.
    /// </summary>
    public void AfterInionJoinUnion(List<unionBase> UnionList)
    {
        // On the first call only, builds ShowUnionLimitNum (20) rows under the grid; later calls
        // reuse them.
        if (UnionS.Count == 0)
        {
            for (int i = 0; i < ShowUnionLimitNum; i++)
            {
                GameObject go = Instantiate(UnionItemPrefab) as GameObject;
                go.transform.parent = UnionItemsGrid.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                UnionS.Add(go);
            }
        }
        if (UnionList.Count <= 0)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.UnionIsEmpty, 0);
        }
        for (int i = 0; i < UnionList.Count; i++)
        {
            UnionS[i].SetActive(true);
            UnionS[i].GetComponent<lgunionItem>().SetUnionId(UnionList[i].ID);
            UnionS[i].GetComponent<lgunionItem>().SetUnionImg(UnionList[i].icon_id);
            UnionS[i].GetComponent<lgunionItem>().SetUnionName(UnionList[i].name);
            UnionS[i].GetComponent<lgunionItem>().SetLimitLevel(UnionList[i].condition.condition, UnionList[i].condition.param);
            UnionS[i].GetComponent<lgunionItem>().SetUnionMemberNum(UnionList[i].curCount, UnionList[i].maxCount);
            UnionS[i].GetComponent<lgunionItem>().SetUnionWord(UnionList[i].declaration);
            UnionS[i].GetComponent<lgunionItem>().SetFun(this.gameObject, "JoinUnionBtnEvent");
        }
        //关闭多余的UI
        for (int i = UnionList.Count; i < ShowUnionLimitNum; i++)
        {
            UnionS[i].SetActive(false);
        }
        // Asks the grid to lay out again, since the set of active rows changed.
        UnionItemsGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Called by name from a row's join button with that row's union ID, for list rows and the
    /// search result alike. The join request is sent only if the player's level reaches join_lvl;
    /// with join_lvl 10, a level 9 player gets the formatted limit notice instead.
    /// </summary>
    private void JoinUnionBtnEvent(int _UnionID)
    {
        SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);
        if (dotaClient.Ins.theMe.lvl >= UnionCfg.join_lvl)
        {
            unionSys.Ins.ask_join_union(_UnionID);
        }
        else
        {
            string str = string.Format(UIStringMag.inst.UnionJoinLvlLimit, UnionCfg.join_lvl);
            NoticeMsg.Ins.CallNoticeMsg1Prefab(str, 0);
        }
    }

    /// <summary>
    /// The OK callback refreshes the joined-union window whatever the IsConfirm value.
    /// </summary>
    public void PopSuccessJoinUnionPanel()
    {
        NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.UnionJoinSuccess, UpdateAfterJoinUnionUI);
    }
    void UpdateAfterJoinUnionUI(bool IsConfirm)
    {
        PopInformationWindow.ins.HaveUnionMsg.GetComponent<lgHaveUnionMsg>().InitNow_Union();
    }

    /// <summary>
    /// Wires the icon and confirm buttons once; clicking the icon picker's own background also
    /// closes it. Each visit resets both inputs to placeholder text in a faded colour, shows the
    /// diamond cost and preselects the first icon.
    /// </summary>
    private void InitCreateUnionPanel()
    {
        if (!CreateUnionButtonInit)
        {
            CreateUnionButtonInit = true;
            ChangeImgButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
            ChangeImgButton.GetComponent<UIButtonMessage>().functionName = "OpneImgsPanel";
            ChangeImgButton.GetComponent<UIButtonMessage>().target = this.gameObject;
            ConfirmCreateButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
            ConfirmCreateButton.GetComponent<UIButtonMessage>().functionName = "CreateUnion";
            ConfirmCreateButton.GetComponent<UIButtonMessage>().target = this.gameObject;
            CloseImgsPanelButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
            CloseImgsPanelButton.GetComponent<UIButtonMessage>().functionName = "CloseImgsPanel";
            CloseImgsPanelButton.GetComponent<UIButtonMessage>().target = this.gameObject;
            ChangeImgsPanel.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
            ChangeImgsPanel.GetComponent<UIButtonMessage>().functionName = "CloseImgsPanel";
            ChangeImgsPanel.GetComponent<UIButtonMessage>().target = this.gameObject;
            // Caps the declaration input at the configured length.
            WordInputText.maxChars = (UnionCfg as unionCfg).declaration_count;
        }
        NameInputText.selected = false;
        // CreateUnion and CreateUnionSuccess compare against these placeholder strings to tell an
        // untouched field from typed text.
        NameInputText.label.text = UIStringMag.inst.UnionNameLimit;
        NameInputText.label.color = new Color(0.99f,0.90f,0.70f, 0.45f);
        WordInputText.selected = false;
        WordInputText.label.text = UIStringMag.inst.UnionWordLimit;
        WordInputText.label.color = new Color(0.99f, 0.90f, 0.70f, 0.45f);
        UnionDiamond.text = UnionCfg.create_need.ToString();
        InitImgs();
        // With no icons configured, UnionImgID keeps its previous value, which is 0 at first.
        if (Imgs.Count != 0)
        {
            UnionImgID = Imgs[0].GetComponent<lgUnionImgEvent>().UnionImgId;
            UnionImg.atlas = lgAtlasMag.inst.GetThisAtlas(unionCfgDB.Ins.get_icon(UnionImgID).icon_atlas);
            UnionImg.spriteName = unionCfgDB.Ins.get_icon(UnionImgID).icon_sprite;
        }
        
    }

    private void OpneImgsPanel()
    {
        SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);
        ChangeImgsPanel.SetActive(true);
        // Clearing onFinished keeps a pending CloseImgsCallback from hiding the picker right after
        // it opens.
        ChangeImgsTween.onFinished = null;
        ChangeImgsTween.Play(true);
        ChangeImgsTween.Reset();
    }

    /// <summary>
    /// The first call creates one picker entry per entry in unionCfgDB's icon dictionary; later
    /// calls only rebind each entry's callback to SetUnionImgCallback.
    /// </summary>
    private void InitImgs()
    {
        if (Imgs.Count != 0)
        {
            for (int i = 0; i < Imgs.Count; i++)
            {
                Imgs[i].GetComponent<lgUnionImgEvent>().SetFun(this.gameObject, "SetUnionImgCallback");
            }
        }
        if (Imgs.Count == 0)
        {
            Dictionary<int, unionIconData> _dic = unionCfgDB.Ins.dic_icon;
            foreach (unionIconData _img in _dic.Values)
            {
                GameObject go = Instantiate(ImgPrefab) as GameObject;
                go.transform.parent = ImgsGrid.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.AddComponent<lgUnionImgEvent>().SetUnionImgid(_img.icon_id);
                go.GetComponent<lgUnionImgEvent>().SetFun(this.gameObject, "SetUnionImgCallback");

                go.GetComponent<InventoryItemEvent>().SetEqupItem(_img.icon_atlas, _img.icon_sprite);
                // Every entry uses the same frame sprite.
                go.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = "UI_Icon_ClanFrame";      
                Imgs.Add(go);
            }
        }

    }

    /// <summary>
    /// Called by name from a picker entry with its icon ID; it updates the preview, stores the
    /// choice and closes the picker.
    /// </summary>
    private void SetUnionImgCallback(int _ImgId)
    {
        UnionImg.atlas = lgAtlasMag.inst.GetThisAtlas(unionCfgDB.Ins.get_icon(_ImgId).icon_atlas);
        UnionImg.spriteName = unionCfgDB.Ins.get_icon(_ImgId).icon_sprite;
        UnionImgID = _ImgId;
        CloseImgsPanel();
    }

    /// <summary>
    /// Checks run in this order: the name is neither empty nor the placeholder, the name has no
    /// space, neither name nor declaration is rejected by CheckBanName, the level is at least
    /// create_lvl, and diamonds are at least create_need. The first failing check shows its notice
    /// and stops. Passing them all only opens a confirmation whose callback is CreateUnionSuccess.
    /// </summary>
    private void CreateUnion()
    {
        SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);
        if (UnionName.text != string.Empty && UnionName.text != UIStringMag.inst.UnionNameLimit)
        {
            if(CheckEmptyWord(UnionName.text))
            {
                if (!randomName.CheckBanName(UnionName.text) && !randomName.CheckBanName(UnionWord.text))
                {
                    if (dotaClient.Ins.theMe.lvl >= UnionCfg.create_lvl)
                    {
                        if (dotaClient.Ins.theMe.diamond >= UnionCfg.create_need)
                        {
                            //强弹窗
                            NewNoticeMsg.Ins.PopNotice8Panel(UIStringMag.inst.UnionCreate, CreateUnionSuccess);
                        }
                        else
                        {
                            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT21", 0);
                        }
                    }
                    else
                    {
                        string str = string.Format(UIStringMag.inst.UnionCreateLvlLimit, UnionCfg.create_lvl);
                        NoticeMsg.Ins.CallNoticeMsg1Prefab(str, 0);
                    }
                }
                else
                {
                    //含有敏感词
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT154", 0);
                }
            }
            else
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.UnionCheckEmptyWord, 0);
            }        
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.UnionNameIsEmpty, 0);
        }
        
    }

    /// <summary>
    /// Builds the request. An untouched or empty declaration becomes str_Null, and both texts pass
    /// through CheckBanName2Hao. The declaration is sent as Base64 of its UTF-8 bytes while the
    /// name stays plain text; for example "Hi" becomes bytes 48 69 and then "SGk=".
    /// </summary>
    private void CreateUnionSuccess()
    {
        unionBase Union = new unionBase();
        if (UnionWord.text == UIStringMag.inst.UnionWordLimit || UnionWord.text == string.Empty)
        {
            UnionWord.text = UIStringMag.inst.str_Null;
        }
        UnionWord.text = randomName.CheckBanName2Hao(UnionWord.text);
        byte[] bytes = Encoding.UTF8.GetBytes(UnionWord.text);
        string str = Convert.ToBase64String(bytes);
        Union.declaration = str;
        UnionName.text = randomName.CheckBanName2Hao(UnionName.text);
        Union.name = UnionName.text;
        // The icon is set only when the config knows UnionImgID; otherwise whatever default
        // unionBase holds is sent.
        if (unionCfgDB.Ins.get_icon(UnionImgID) != null)
        {
            Union.icon_id = UnionImgID;
        }
        // Condition 1 is the level-limited case, which lgunionItem.SetLimitLevel renders with the
        // level taken from param.
        Union.condition.condition = 1;
        Union.condition.param = UnionCfg.join_lvl;
        unionSys.Ins.ask_create_union(Union);
    }

    public void PopCreate_SuccessPanel()
    {
        // The OK callback refreshes the joined-union window.
        NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.UnionCreateSuccess, UpdateAfterCreateUnion);
    }
    void UpdateAfterCreateUnion(bool IsConfirm)
    {       
        PopInformationWindow.ins.HaveUnionMsg.GetComponent<lgHaveUnionMsg>().InitNow_Union();
    }
    /// <summary>
    /// Plays the closing tween; the picker is deactivated only when it finishes, through
    /// CloseImgsCallback.
    /// </summary>
    private void CloseImgsPanel()
    {
        SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);
        ChangeImgsTween.onFinished = CloseImgsCallback;
        ChangeImgsTween.Play(false);
        ChangeImgsTween.Reset();
    }
    private void CloseImgsCallback(UITweener tween)
    {
        ChangeImgsPanel.SetActive(false);
    }
    /// <summary>
    /// Wires the search button once, removes any earlier result row and restores the ID field's
    /// placeholder.
    /// </summary>
    private void InitSearchUnionPanel()
    {
        if (!SearchButtonInit)
        {
            SearchButtonInit = true;
            SearchButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
            SearchButton.GetComponent<UIButtonMessage>().functionName = "Search_Some_Union";
            SearchButton.GetComponent<UIButtonMessage>().target = this.gameObject;
        }
        Destroy(SearchUnion);
        SearchUnion = null;
        UnionSearchId.selected = false;
        UnionSearchId.label.text = UIStringMag.inst.UnionSearchLimit;
        UnionSearchId.label.color = new Color(0.99f, 0.90f, 0.70f, 0.45f);

    }

    private void Search_Some_Union()
    {
        SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);
        // The text is converted only after CheckNumber accepts it; otherwise a notice is shown and
        // nothing is sent.
        if (NoticeMsg.Ins.CheckNumber(UnionId.text))
        {
            int id = Convert.ToInt32(UnionId.text);
            unionSys.Ins.ask_find_union_by_id(id);
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT156", 0);
        }
    }

    /// <summary>
    /// Handles a search reply. It drops the previous result row, then builds a fresh row for a
    /// found union under SearchUnionFather, or shows a notice when _Union is null. This row is not
    /// pooled, and its join button also goes through JoinUnionBtnEvent.
    /// </summary>
    public void UpdateAfterSearchUI(unionBase _Union)
    {
        Destroy(SearchUnion);
        SearchUnion = null;
        if (_Union != null)
        {
            GameObject go = Instantiate(UnionItemPrefab) as GameObject;
            go.transform.parent = SearchUnionFather.transform;
            go.transform.localPosition = new Vector3(0, 0, -600);
            go.transform.localScale = Vector3.one;
            SearchUnion = go;
            SearchUnion.GetComponent<lgunionItem>().SetUnionId(_Union.ID);
            SearchUnion.GetComponent<lgunionItem>().SetUnionImg(_Union.icon_id);
            SearchUnion.GetComponent<lgunionItem>().SetUnionName(_Union.name);
            SearchUnion.GetComponent<lgunionItem>().SetLimitLevel(_Union.condition.condition, _Union.condition.param);
            SearchUnion.GetComponent<lgunionItem>().SetUnionMemberNum(_Union.curCount, _Union.maxCount);
            SearchUnion.GetComponent<lgunionItem>().SetUnionWord(_Union.declaration);
            SearchUnion.GetComponent<lgunionItem>().SetFun(this.gameObject, "JoinUnionBtnEvent");
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT157", 0);
        }
    }

    /// <summary>
    /// Returns false as soon as a plain space is found, so "my clan" fails and "myclan" passes;
    /// other whitespace characters are not checked.
    /// </summary>
    private bool CheckEmptyWord(string _string)
    {
        for (int i = 0; i < _string.Length; i++)
        {
            if (_string[i].Equals(' '))
            {
                return false;
            }
        }
        return true;
    }


    void OnDestroy()
    {
        Ins = null;
    }
    /// <summary>
    /// Starts both closing tweens, so the window and the icon picker hide when their animations
    /// end.
    /// </summary>
    public void re_login_game()
    {
        ClosePanel();
        CloseImgsPanel();
    }
    /// <summary>
    /// The window is deactivated only when the closing tween ends, in ClosePanelCallback.
    /// </summary>
    private void ClosePanel()
    {
        SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);
        this.gameObject.GetComponent<TweenScale>().onFinished = ClosePanelCallback;
        this.gameObject.GetComponent<TweenScale>().Play(false);
        this.gameObject.GetComponent<TweenScale>().Reset();
    }

    /// <summary>
    /// Hides PopInformationWindow's UnionFahter object together with this window.
    /// </summary>
    void ClosePanelCallback(UITweener Tween)
    {
        FindUnionInit = false;
        this.gameObject.SetActive(false);
        PopInformationWindow.ins.UnionFahter.SetActive(false);
    }

    /// <summary>
    /// Label i receives the text for key "LgUnion" plus i+1, so LgUnion[0] reads "LgUnion1"; the
    /// array order must match the key numbering.
    /// </summary>
    private void InitLanguage()
    {
        for (int i = 0; i < LgUnion.Length; i++)
        {
            LgUnion[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("LgUnion"+(i+1));
        }
        Init_L = true;
    }

    public UILabel[] LgUnion;
    private bool Init_L = false;
}
