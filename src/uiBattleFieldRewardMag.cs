/*
 * Builds and shows a reward list window in two modes, chosen by sort in openBattleFieldReward.
 * With sort 0 it fills a rank list and a streak list from the two passed lists, adds a top row for
 * the player's current rank from SoBattleSys, and lets a button swap between the two scroll
 * panels. Any other sort fills only the rank list and takes the top row from the arena rank and
 * reward table 0. Each row is cloned from a prefab, labelled by addPaiming or addLianshen, and
 * filled with reward cells by paiItem and addItem. Closing runs a scale tween whose finish
 * callback destroys the rows, so the next open starts from empty parents.
 */
using UnityEngine;
using System.Collections.Generic;

public class uiBattleFieldRewardMag : MonoBehaviour {
    /// <summary>
    /// rewardElemPreb1 is cloned for streak rows, rewardElemPreb2 for rank rows and the top row,
    /// rewardItemPreb for each reward cell and rewardFengePreb for a titled separator row.
    /// </summary>
    public GameObject rewardFengePreb, rewardElemPreb1, rewardElemPreb2, rewardItemPreb;
    public GameObject rewardElemParent, rewardLianshengParent, BattleChangeButton;
    public UILabel biaoti, RewardJiesuanLabel, PaimingDescripe;
    /// <summary>
    /// Row counters: itemIdx counts 0 to 9 and itemIdx22 counts completed groups of ten, and both
    /// are appended to each new row's name, so rows are named "00", "01" … "09", "10" in creation
    /// order.
    /// </summary>
    int itemIdx, itemIdx22;
    UIDraggablePanel movePanel, lianshengpanel;
    public GameObject JJCFirstLineFahter;
    /// <summary>
    /// Top row built by ShowFirstJJCLine or ShowFirstLineBattle under JJCFirstLineFahter, kept here
    /// so clearElem can destroy it.
    /// </summary>
    GameObject FirstLineGob;
    public float ziJianju = 0.3f;

    /// <summary>
    /// Which list the sort 0 mode shows; ChangeBattleReward flips it, and openBattleFieldReward
    /// sets it back to the rank list on every open.
    /// </summary>
    BattleType Battle_Type = BattleType.paiming;
    /// <summary>
    /// Clip ranges captured in Awake before any drag; the panel position is set to 0,0 and these
    /// are restored to scroll a panel back to its start.
    /// </summary>
    Vector4 movePanelClipRange = Vector4.zero;
    Vector4 lianshengPanelClicpRange = Vector4.zero;

    /// <summary>
    /// Set to the last awoken window and cleared in OnDestroy, so other code reaches the window
    /// through this field.
    /// </summary>
    public static uiBattleFieldRewardMag inst = null;
    public void Awake() {
        inst = this;
        // The child paths are fixed; if the hierarchy differs, FindChild returns null and the
        // GetComponent call throws.
        movePanel = transform.FindChild("Panel/Panel_RewardList/Panel_Clipping").GetComponent<UIDraggablePanel>();                          //获取舞台panel
        lianshengpanel = transform.FindChild("Panel/Panel_RewardList/Panel_Clipping2").GetComponent<UIDraggablePanel>();
        gameObject.SetActive(false);  //界面加载后，默认隐藏
        movePanelClipRange = movePanel.GetComponent<UIPanel>().clipRange;
        lianshengPanelClicpRange = lianshengpanel.GetComponent<UIPanel>().clipRange;
        //添加广播
        BattleChangeButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        // With the OnClick trigger set on the added UIButtonMessage, a click on BattleChangeButton
        // sends ChangeBattleReward to this object, which is how the view toggle runs.
        BattleChangeButton.GetComponent<UIButtonMessage>().functionName = "ChangeBattleReward";
        BattleChangeButton.GetComponent<UIButtonMessage>().target = gameObject;

    }
    /// <summary>
    /// Drops the prefab references and clears inst so a destroyed window is not reached through the
    /// static field.
    /// </summary>
    void OnDestroy() {
        rewardFengePreb = null;
        rewardElemPreb1 = null;
        rewardElemPreb2 = null;
        rewardItemPreb = null;
        inst = null;
    }
    /// <summary>elemList是连胜列表,elemList2是排名列表 /// </summary>
    public void openBattleFieldReward(List<arenaRewoardDescrib> elemList, List<arenaRewoardDescrib> elemList2, int sort) {
        // For sort 0, elemList rows go to the streak parent through addLianshen and elemList2 rows
        // to the rank parent through addPaiming; the counters restart before each list so both
        // name their rows from "00". ShowFirstLineBattle runs only when elemList2 is given,
        // because it indexes that list by the player's rank.
        if (sort == 0) {    //竞技场
            BattleChangeButton.SetActive(true);
            if (elemList != null) {
                itemIdx = 0;
                itemIdx22 = 0;
                for (int i = 0; i < elemList.Count; i++) {
                    arenaRewoardDescrib aa = elemList[i];
                    addLianshen(aa.name, aa);
                }
            }
            if (elemList2 != null) {
                itemIdx = 0;
                itemIdx22 = 0;
                for (int i = 0; i < elemList2.Count; i++) {
                    arenaRewoardDescrib aa = elemList2[i];
                    addPaiming(aa.name, aa);
                }
                ShowFirstLineBattle(elemList2);
            }
            Battle_Type = BattleType.paiming;
            ShowBattleReward();
        }
        else {      //决战光明神殿
            // In this mode only elemList is used, as rank rows; elemList2 is ignored and the
            // toggle button is hidden, so only the rank panel is shown.
            RewardJiesuanLabel.text = UIStringMag.inst.jjcjiesuan;
            BattleChangeButton.SetActive(false);
            if (elemList != null) {
                itemIdx = 0;
                itemIdx22 = 0;
                for (int i = 0; i < elemList.Count; i++) {
                    arenaRewoardDescrib aa = elemList[i];
                    addPaiming(aa.name, aa);
                }
            }
            biaoti.text = UIStringMag.inst.jjcRwarad;
            ShowFirstJJCLine();
            movePanel.gameObject.SetActive(true);
            lianshengpanel.gameObject.SetActive(false);
        }



        gameObject.SetActive(true);
        TweenScale ss = transform.FindChild("Panel").GetComponent<TweenScale>();
        // Clears any finish callback left on the tween, so the end of the opening tween does not
        // run one.
        ss.onFinished = null;

        // Reset after Play rewinds the forward tween to its start, so the window scales in from
        // the beginning on each open even after a close left it at the end.
        ss.Play(true);
        ss.Reset();
        // Lays out the new rank rows at once and puts the rank panel back at its start with the
        // clip range saved in Awake.
        UIGrid grids = rewardElemParent.GetComponent<UIGrid>();
        grids.Reposition();
        if (movePanel.panel) {
            Vector3 localPos = movePanel.gameObject.transform.localPosition;
            localPos.y = 0;
            localPos.x = 0;
            movePanel.gameObject.transform.localPosition = localPos;
            movePanel.panel.clipRange = movePanelClipRange;
        }


    }
    /// <summary>
    /// Creates one rank row under rewardElemParent and picks its look from snum: one character
    /// shows a single digit sprite, "10" shows digit 1 moved to x -17 with the Leftnum sprite also
    /// shown, and any other text goes into the label between UI_di and ming, e.g. "11" gives UI_di
    /// + "11" + ming. Label1 is emptied first, so only that third case leaves text.
    /// </summary>
    void addPaiming(string snum, arenaRewoardDescrib reward) {
        GameObject gob = (GameObject)Instantiate(rewardElemPreb2);
        gob.transform.parent = rewardElemParent.transform;
        gob.transform.localPosition = Vector3.zero;
        gob.transform.localScale = Vector3.one;
        // The name uses the counters before they advance. Example: the 10th row is named "09",
        // then itemIdx reaches 10 and rolls to 0 with itemIdx22 at 1, so the 11th row is named
        // "10".
        gob.name += itemIdx22 + "" + itemIdx;
        itemIdx++;

        gob.transform.FindChild("Label_Tips").gameObject.SetActive(false);
        UISprite Leftnum1 = gob.transform.FindChild("Left/Sprite").GetComponent<UISprite>();                //名次数字
        UILabel Label1 = gob.transform.FindChild("Left/Label").GetComponent<UILabel>();
        Label1.text = "";
        Label1.gameObject.SetActive(true);
        //  Label1名次文字  UI_di  UI_ming
        UISprite Leftnum2 = gob.transform.FindChild("Left/Leftnum").GetComponent<UISprite>();                //名次数字  第XX名
        if (snum.Length < 2)            //小于10的
        {
            Leftnum2.gameObject.SetActive(false);
            Leftnum1.gameObject.SetActive(true);
            Leftnum1.spriteName = "UI_JM_IMGNumber_Num" + snum;
        }
        else if (snum == "10") {
            Vector3 pos = Leftnum1.transform.localPosition;
            pos.x = -17.0f;
            Leftnum2.gameObject.SetActive(true);
            Leftnum1.transform.localPosition = pos;
            Leftnum1.gameObject.SetActive(true);
            Leftnum1.spriteName = "UI_JM_IMGNumber_Num" + 1;
        }
        else {
            Leftnum2.gameObject.SetActive(false);
            Leftnum1.gameObject.SetActive(false);
            Label1.text = UIStringMag.inst.UI_di + snum + UIStringMag.inst.ming;
        }

        if (itemIdx > 9) {
            itemIdx22++;
            itemIdx = 0;
        }
        // Reward cells go into the row's Right/UIGrid, whose Item slots paiItem fills in order.
        paiItem(gob.transform.FindChild("Right/UIGrid"), reward);
    }

    /// <summary>
    /// Creates one streak row under rewardLianshengParent and shows snum as up to three digit
    /// sprites followed by an end sprite, the group centred on the Midpot x position. Characters
    /// past the third are not shown, and the counters name rows the same way as in addPaiming.
    /// </summary>
    void addLianshen(string snum, arenaRewoardDescrib reward) {
        GameObject gob = (GameObject)Instantiate(rewardElemPreb1);
        gob.transform.parent = rewardLianshengParent.transform;
        gob.transform.localPosition = Vector3.zero;
        gob.transform.localScale = Vector3.one;
        gob.name += itemIdx22 + "" + itemIdx;
        itemIdx++;
        if (itemIdx > 9) {
            itemIdx22++;
            itemIdx = 0;
        }
        UISprite[] Leftnum = new UISprite[3];//左边数字
        Leftnum[0] = gob.transform.FindChild("Left/Leftnum").GetComponent<UISprite>();
        Leftnum[1] = gob.transform.FindChild("Left/Midnum").GetComponent<UISprite>();
        Leftnum[2] = gob.transform.FindChild("Left/Rightnum").GetComponent<UISprite>();
        UISprite Leftnum_end = gob.transform.FindChild("Left/Sprite").GetComponent<UISprite>();  //第?次连胜
        GameObject Leftnum_zhong = gob.transform.FindChild("Left/Midpot").gameObject;             //第?次连胜中的点
        int bitNum = snum.Length;    //连胜的位数
        if (bitNum > 3) {
            bitNum = 3;  //连胜的num文字表示的图片是3位
        }
        //计算中点的位置
        float scaleX = Leftnum[0].transform.localScale.x;
        // Widths come from localScale.x. Trace: digit width 20, end width 40, two digits, Midpot
        // at x 0: half width is (2·20+40)/2 = 40, the first digit centre is 0−40+10 = −30, the
        // digits sit at −30 and −10, and the end sprite at −30+2·20 = 10.
        float startX = (bitNum * scaleX + Leftnum_end.transform.localScale.x) * 0.5f;          //总宽度的一半
        float startXX = Leftnum_zhong.transform.localPosition.x - startX + scaleX * 0.5f;       //起始x坐标


        int i = 0;
        for (i = 0; i < bitNum; i++) {
            // snum[i] is a char and is appended as that character, so "25" gives sprite names
            // ending in 2 and 5.
            Leftnum[i].spriteName = "UI_JM_IMGNumber_Num" + snum[i];      //获得每一个位置的3个数字
            Vector3 pos = Leftnum[i].transform.localPosition;
            pos.x = startXX + i * scaleX;
            Leftnum[i].transform.localPosition = pos;
            Leftnum[i].gameObject.SetActive(true);
        }
        // Slots past bitNum are hidden; with one digit, slots 1 and 2 are off.
        for (; i < 3; i++) {
            Leftnum[i].gameObject.SetActive(false);
        }
        // The end sprite keeps the y and z of the third digit slot; only x is moved to just after
        // the last shown digit.
        Vector3 pos22 = Leftnum[2].transform.localPosition;
        pos22.x = startXX + bitNum * scaleX;

        Leftnum_end.transform.localPosition = pos22;
        Leftnum_end.gameObject.SetActive(true);
        paiItem(gob.transform.FindChild("Right/UIGrid"), reward);

    }
    /// <summary>
    /// Adds one cell per reward part in a fixed order: coin, repute, merit, diamand and soul
    /// amounts, then each equipment, item and soul stone entry, then the god equipment and the
    /// hero. idx places each cell into the next slot, Item0, Item1 and so on, so the grid needs a
    /// slot for every cell added. Only positive amounts add cells, and the three lists must be
    /// non-null because their Count is read.
    /// </summary>
    void paiItem(Transform parent, arenaRewoardDescrib reward) {
        rewardContent aa = reward.RWD;
        int idx = 0;
        if (aa.coin > 0) {
            // Currency names and qualities come from itemDataDB resources 1, 2, 3, 4 and 6; all
            // currency icons use atlas CurrencyItem_Icon[0] with the sprite at the listed index.
            // Only the soul amount passes ShowQuality true; the other currencies show no frame.
            itemResourcesData bb = itemDataDB.Ins.getItemResource(1);
            addItem(parent, bb.name + " X" + aa.coin, equipDefine.CurrencyItem_Icon[0], equipDefine.CurrencyItem_Icon[1], bb.quality, 0, idx, false);
            idx++;
        }
        if (aa.repute > 0) {
            itemResourcesData bb = itemDataDB.Ins.getItemResource(2);
            addItem(parent, bb.name + " X" + aa.repute, equipDefine.CurrencyItem_Icon[0], equipDefine.CurrencyItem_Icon[3], bb.quality, 0, idx, false);
            idx++;
        }
        if (aa.merit > 0) {
            itemResourcesData bb = itemDataDB.Ins.getItemResource(3);
            addItem(parent, bb.name + " X" + aa.merit, equipDefine.CurrencyItem_Icon[0], equipDefine.CurrencyItem_Icon[4], bb.quality, 0, idx, false);
            idx++;
        }
        if (aa.diamand > 0) {
            itemResourcesData bb = itemDataDB.Ins.getItemResource(4);
            addItem(parent, bb.name + " X" + aa.diamand, equipDefine.CurrencyItem_Icon[0], equipDefine.CurrencyItem_Icon[2], bb.quality, 0, idx, false);
            idx++;
        }
        if (aa.soul > 0) {
            itemResourcesData bb = itemDataDB.Ins.getItemResource(6);
            addItem(parent, bb.name + " X" + aa.soul, equipDefine.CurrencyItem_Icon[0], equipDefine.CurrencyItem_Icon[5], bb.quality, 0, idx, true);
            idx++;
        }

        if (aa.itemList.Count > 0)      //装备
        {
            for (int i = 0; i < aa.itemList.Count; i++) {
                itemPackObj<itemBase> bb = aa.itemList[i];
                itemBase cc = bb.item_data;
                addItem(parent, cc.itemRef.name + " X" + bb.count, cc.itemRef.icon_atlas, cc.itemRef.icon_spriteName, cc.itemRef.quality, 0, idx, true);
                idx++;
            }
        }
        if (aa.itemResourceList.Count > 0)      //道具
        {
            for (int i = 0; i < aa.itemResourceList.Count; i++) {
                itemPackObj<itemResourcesData> bb = aa.itemResourceList[i];
                itemResourcesData cc = bb.item_data;
                addItem(parent, cc.name + " X" + bb.count, cc.icon_atlas, cc.icon_spriteName, cc.quality, 0, idx, true);
                idx++;
            }
        }
        if (aa.list_soul.Count > 0)     //灵魂石
        {
            for (int i = 0; i < aa.list_soul.Count; i++) {
                itemPackObj<itemResourcesData> bb = aa.list_soul[i];
                itemResourcesData cc = bb.item_data;
                // Soul stones use frame set 2, the hero set 1, and every other cell set 0, which
                // selects the quality sprites in addItem.
                addItem(parent, cc.name + " X" + bb.count, cc.icon_atlas, cc.icon_spriteName, cc.quality, 2, idx, true);
                idx++;
            }
        }
        if (aa.thisGodEquip != null)        //橙装
        {
            godEquipData bb = aa.thisGodEquip;
            addItem(parent, bb.name + " X1", bb.icon_atlas, bb.icon_spriteName, bb.quality, 0, idx, true);
            idx++;
        }
        if (aa.thisBaby != null)        //英雄
        {
            normalRoleBase bb = aa.thisBaby;
            addItem(parent, bb.nickName + " X1", bb.prop.icon_atlas, bb.prop.icon_spriteName, bb.prop.quality, 1, idx, true);
            idx++;
        }
    }
    /// <summary>
    /// Clones a cell into parent's child "Item"+ID, hides its count label because the count is
    /// already in name (e.g. " X5"), sets the icon, then picks a frame set by isHero. In each set,
    /// element 0 names the atlas for frame and background and element quality names the sprite, so
    /// quality must be a valid index. An isHero other than 0, 1 or 2 leaves the prefab's frame
    /// sprites as they are. The frames are still set when ShowQuality is false; they are only
    /// hidden.
    /// </summary>
    void addItem(Transform parent, string name, string atlasName, string spriteName, int quality, int isHero, int ID, bool ShowQuality) {
        GameObject gob = (GameObject)Instantiate(rewardItemPreb);
        gob.transform.parent = parent.FindChild("Item" + ID.ToString());
        gob.transform.localPosition = Vector3.zero;
        gob.transform.localScale = Vector3.one;
        GameObject num = gob.transform.FindChild("Label_Num").gameObject;

        num.SetActive(false);
        UILabel namelabel = gob.transform.FindChild("Icon/Label_ItemName").GetComponent<UILabel>();
        namelabel.text = name;
        UISprite img = gob.transform.FindChild("Icon/IMG_Item0").GetComponent<UISprite>();
        UISprite edge = gob.transform.FindChild("Icon/FG_Item0").GetComponent<UISprite>();
        UISprite button = gob.transform.FindChild("Icon/BG_Item0").GetComponent<UISprite>();
        if (!ShowQuality) {
            edge.gameObject.SetActive(false);
            button.gameObject.SetActive(false);
        }
        img.atlas = lgAtlasMag.inst.GetThisAtlas(atlasName);
        img.spriteName = spriteName;
        switch (isHero) {
            case 0:
            edge.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
            button.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
            edge.spriteName = equipDefine.InventoryQuality_Head_Edge[quality];
            button.spriteName = equipDefine.InventoryQuality_Head_Bottom[quality];
            break;
            case 1:
            edge.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
            button.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
            edge.spriteName = equipDefine.HeroQuality_Head_Edge[quality];
            button.spriteName = equipDefine.HeroQuality_Head_Bottom[quality];
            break;
            case 2:
            edge.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
            button.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
            edge.spriteName = equipDefine.SoulQuality_Head_Edge[quality];
            button.spriteName = equipDefine.SoulQuality_Head_Bottom[quality];
            break;
        }
    }
    /// <summary>
    /// Adds a titled separator row to the rank list, named spName and showing name in its title
    /// label.
    /// </summary>
    void addSpLine(string name, string spName) {
        GameObject gob = (GameObject)Instantiate(rewardFengePreb);
        gob.transform.parent = rewardElemParent.transform;
        gob.transform.localPosition = Vector3.zero;
        gob.transform.localScale = Vector3.one;
        gob.name = spName;
        UILabel label = gob.transform.FindChild("Label_Title").GetComponent<UILabel>();
        label.text = name;
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay stable
    /// during each loop and every child is visited.
    /// </summary>
    void clearElem() {
        for (int i = 0; i < rewardElemParent.transform.childCount; i++) {
            GameObject gobb = rewardElemParent.transform.GetChild(i).gameObject;
            Destroy(gobb);
        }
        for (int i = 0; i < rewardLianshengParent.transform.childCount; i++) {
            GameObject gobb = rewardLianshengParent.transform.GetChild(i).gameObject;
            Destroy(gobb);
        }
        // Also removes the top row and resets the rank panel's scroll, so a later open shows only
        // the new rows from the start.
        Destroy(FirstLineGob);
        FirstLineGob = null;
        if (movePanel.panel) {
            Vector3 localPos = movePanel.gameObject.transform.localPosition;
            localPos.y = 0;
            localPos.x = 0;
            movePanel.gameObject.transform.localPosition = localPos;
            movePanel.panel.clipRange = movePanelClipRange;
        }
    }
    /// <summary>
    /// Plays the close sound and passes the panel's TweenScale to UIIndexPanelLogic with ClosePanel
    /// as the tween's finish callback.
    /// </summary>
    void closeThem()       //关闭窗口
    {
        SoundMag.Ins.Play("EUI32", false, PlayType.PT_Effect);       //音效
        TweenScale ss = transform.FindChild("Panel").GetComponent<TweenScale>();
        UIIndexPanelLogic.Ins.ClosePanelCallBack(ss, new UITweener.OnFinished(ClosePanel));

    }
    /// <summary>
    /// Rows are cleared before hiding, so the next openBattleFieldReward fills empty parents.
    /// </summary>
    private void ClosePanel(UITweener tween) {
        clearElem();
        gameObject.SetActive(false);
    }
    void Start() {

    }

    void Update() {

    }

    /// <summary>
    /// Picks the reward for arenaSys.Ins.curRank from table 0 of arenaRewoardDescribDB: ranks 1–10
    /// map to entries 0–9, and then each band maps to one entry, from 11–20 → 10 up to 10001–20000
    /// → 28. Example: rank 150 falls in 101–200 and takes entry 16. Any other rank, including 0 or
    /// negative, gives null. Table 0 needs at least 29 entries for every band to resolve.
    /// </summary>
    void ShowFirstJJCLine() {
        int SB1_paiming = arenaSys.Ins.curRank;        //竞技场排名
        arenaRewoardDescrib reward;
        if (SB1_paiming == 1) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[0];
        }
        else if (SB1_paiming == 2) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[1];
        }
        else if (SB1_paiming == 3) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[2];
        }
        else if (SB1_paiming == 4) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[3];
        }
        else if (SB1_paiming == 5) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[4];
        }
        else if (SB1_paiming == 6) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[5];
        }
        else if (SB1_paiming == 7) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[6];
        }
        else if (SB1_paiming == 8) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[7];
        }
        else if (SB1_paiming == 9) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[8];
        }
        else if (SB1_paiming == 10) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[9];
        }
        else if (SB1_paiming >= 11 && SB1_paiming <= 20) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[10];
        }
        else if (SB1_paiming >= 21 && SB1_paiming <= 30) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[11];
        }
        else if (SB1_paiming >= 31 && SB1_paiming <= 40) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[12];
        }
        else if (SB1_paiming >= 41 && SB1_paiming <= 50) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[13];
        }
        else if (SB1_paiming >= 51 && SB1_paiming <= 70) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[14];
        }
        else if (SB1_paiming >= 71 && SB1_paiming <= 100) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[15];
        }
        else if (SB1_paiming >= 101 && SB1_paiming <= 200) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[16];
        }
        else if (SB1_paiming >= 201 && SB1_paiming <= 300) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[17];
        }
        else if (SB1_paiming >= 301 && SB1_paiming <= 400) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[18];
        }
        else if (SB1_paiming >= 401 && SB1_paiming <= 500) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[19];
        }
        else if (SB1_paiming >= 501 && SB1_paiming <= 700) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[20];
        }
        else if (SB1_paiming >= 701 && SB1_paiming <= 1000) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[21];
        }
        else if (SB1_paiming >= 1001 && SB1_paiming <= 2000) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[22];
        }
        else if (SB1_paiming >= 2001 && SB1_paiming <= 3000) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[23];
        }
        else if (SB1_paiming >= 3001 && SB1_paiming <= 4000) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[24];
        }
        else if (SB1_paiming >= 4001 && SB1_paiming <= 5000) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[25];
        }
        else if (SB1_paiming >= 5001 && SB1_paiming <= 7000) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[26];
        }
        else if (SB1_paiming >= 7001 && SB1_paiming <= 10000) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[27];
        }
        else if (SB1_paiming >= 10001 && SB1_paiming <= 20000) {
            reward = arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0)[28];
        }
        else {
            reward = null;
        }


        // The row is created in both cases; with a null reward it shows only the tips label with
        // str_Null, and the description uses paimingnoRank in place of the rank.
        GameObject awardItem;
        awardItem = (GameObject)Instantiate(rewardElemPreb2);         //生成容器对象
        awardItem.transform.parent = JJCFirstLineFahter.transform;      //绑定父对象
        awardItem.transform.localPosition = Vector3.zero;               //设置坐标
        awardItem.transform.localScale = Vector3.one;
        FirstLineGob = awardItem;

        if (reward != null) {
            // Description reads paimingdescripe, then the rank and ming in full-width brackets,
            // then paimingdescripe2.
            PaimingDescripe.text = UIStringMag.inst.paimingdescripe + "（" + SB1_paiming.ToString() + UIStringMag.inst.ming + "）" + UIStringMag.inst.paimingdescripe2;
            awardItem.transform.FindChild("Label_Tips").gameObject.SetActive(false);
            UISprite Leftnum1 = awardItem.transform.FindChild("Left/Sprite").GetComponent<UISprite>();                //名次数字
            UILabel Label1 = awardItem.transform.FindChild("Left/Label").GetComponent<UILabel>();
            Label1.gameObject.SetActive(true);
            //  Label1名次文字  UI_di  UI_ming
            UISprite Leftnum2 = awardItem.transform.FindChild("Left/Leftnum").GetComponent<UISprite>();                //名次数字  第XX名
            Leftnum2.gameObject.SetActive(false);
            // Ranks 1–9 show one digit sprite at the row origin, 10 shows digit 1 at x −20 with
            // Leftnum also shown, and larger ranks such as 150 go into the label as UI_di + "150"
            // + ming.
            if (SB1_paiming >= 1 && SB1_paiming <= 9)            //小于10的
            {
                Leftnum1.gameObject.SetActive(true);
                Leftnum1.spriteName = "UI_JM_IMGNumber_Num" + SB1_paiming.ToString();
                Leftnum2.gameObject.SetActive(false);
                Leftnum1.transform.localPosition = Vector3.zero;
            }
            else if (SB1_paiming == 10) {
                Leftnum1.gameObject.SetActive(true);
                Leftnum1.spriteName = "UI_JM_IMGNumber_Num" + 1;
                Leftnum2.gameObject.SetActive(true);
                Leftnum1.transform.localPosition = new Vector3(-20.0f, 0, 0);
            }
            else {
                Leftnum1.gameObject.SetActive(false);
                Leftnum2.gameObject.SetActive(false);
                Label1.text = UIStringMag.inst.UI_di + SB1_paiming.ToString() + UIStringMag.inst.ming;
            }
            paiItem(awardItem.transform.FindChild("Right/UIGrid"), reward);
        }
        else {
            PaimingDescripe.text = UIStringMag.inst.paimingdescripe + UIStringMag.inst.paimingnoRank + UIStringMag.inst.paimingdescripe2;
            awardItem.transform.FindChild("Label_Tips").gameObject.SetActive(true);
            awardItem.transform.FindChild("Label_Tips").GetComponent<UILabel>().text = UIStringMag.inst.str_Null;
            awardItem.transform.FindChild("Left").gameObject.SetActive(false);
            awardItem.transform.FindChild("Right").gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Looks up the player's reward from SoBattleSys battleInfo.dangqianpaiming in the passed list:
    /// ranks 1–5 → entries 0–4, 6–10 → 5, 11–30 → 6, 31–100 → 7, 101–500 → 8. Example: rank 42
    /// takes entry 7. Other ranks give null and the no-rank row. RankList needs at least nine
    /// entries for ranks up to 500. It shares FirstLineGob with ShowFirstJJCLine, and only one of
    /// the two runs per open.
    /// </summary>
    void ShowFirstLineBattle(List<arenaRewoardDescrib> RankList) {
        battleFieldDb SB2_battleInfo = SoBattleSys.Ins.battleInfo;
        int SB2_dangqianpaiming = SB2_battleInfo.dangqianpaiming;
        arenaRewoardDescrib DescribSB22;    //英雄大会第一排排名对象
        if (SB2_dangqianpaiming == 1) {
            DescribSB22 = RankList[0];
        }
        else if (SB2_dangqianpaiming == 2) {
            DescribSB22 = RankList[1];
        }
        else if (SB2_dangqianpaiming == 3) {
            DescribSB22 = RankList[2];
        }
        else if (SB2_dangqianpaiming == 4) {
            DescribSB22 = RankList[3];
        }
        else if (SB2_dangqianpaiming == 5) {
            DescribSB22 = RankList[4];
        }
        else if (SB2_dangqianpaiming >= 6 && SB2_dangqianpaiming <= 10) {
            DescribSB22 = RankList[5];
        }
        else if (SB2_dangqianpaiming >= 11 && SB2_dangqianpaiming <= 30) {
            DescribSB22 = RankList[6];
        }
        else if (SB2_dangqianpaiming >= 31 && SB2_dangqianpaiming <= 100) {
            DescribSB22 = RankList[7];
        }
        else if (SB2_dangqianpaiming >= 101 && SB2_dangqianpaiming <= 500) {
            DescribSB22 = RankList[8];
        }
        else {
            DescribSB22 = null;
        }

        GameObject awardItem;
        awardItem = (GameObject)Instantiate(rewardElemPreb2);         //生成容器对象
        awardItem.transform.parent = JJCFirstLineFahter.transform;      //绑定父对象
        awardItem.transform.localPosition = Vector3.zero;               //设置坐标
        awardItem.transform.localScale = Vector3.one;
        FirstLineGob = awardItem;

        if (DescribSB22 != null) {
            PaimingDescripe.text = UIStringMag.inst.paimingdescripe + "（" + SB2_dangqianpaiming.ToString() + UIStringMag.inst.ming + "）" + UIStringMag.inst.paimingdescripe2;
            awardItem.transform.FindChild("Label_Tips").gameObject.SetActive(false);
            UISprite Leftnum1 = awardItem.transform.FindChild("Left/Sprite").GetComponent<UISprite>();                //名次数字
            UISprite Leftnum2 = awardItem.transform.FindChild("Left/Leftnum").GetComponent<UISprite>();                //名次数字  第XX名

            UILabel Label1 = awardItem.transform.FindChild("Left/Label").GetComponent<UILabel>();
            Label1.gameObject.SetActive(true);

            // Only ranks 1–5 use a digit sprite here; rank 8, for example, goes into the label as
            // UI_di + "8" + ming.
            if (SB2_dangqianpaiming >= 1 && SB2_dangqianpaiming <= 5) {
                Leftnum1.gameObject.SetActive(true);
                Leftnum2.gameObject.SetActive(false);
                Leftnum1.spriteName = "UI_JM_IMGNumber_Num" + SB2_dangqianpaiming.ToString();
            }
            else {
                Leftnum1.gameObject.SetActive(false);
                Leftnum2.gameObject.SetActive(false);
                Label1.text = UIStringMag.inst.UI_di + SB2_dangqianpaiming.ToString() + UIStringMag.inst.ming;
            }
            paiItem(awardItem.transform.FindChild("Right/UIGrid"), DescribSB22);
        }
        else {
            PaimingDescripe.text = UIStringMag.inst.paimingdescripe + UIStringMag.inst.paimingnoRank + UIStringMag.inst.paimingdescripe2;
            awardItem.transform.FindChild("Label_Tips").gameObject.SetActive(true);
            awardItem.transform.FindChild("Label_Tips").GetComponent<UILabel>().text = UIStringMag.inst.str_Null;
            awardItem.transform.FindChild("Left").gameObject.SetActive(false);
            awardItem.transform.FindChild("Right").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Flips between the rank view and the streak view and redraws; this runs on the button click
    /// wired in Awake.
    /// </summary>
    void ChangeBattleReward() {
        if (Battle_Type == BattleType.paiming) {
            Battle_Type = BattleType.Liansheng;
        }
        else {
            Battle_Type = BattleType.paiming;
        }
        ShowBattleReward();
    }

    /// <summary>
    /// Shows exactly one of the two scroll panels and sets the title and button label for it.
    /// repositionNow asks that panel's grid to lay out again. The shown panel's position and clip
    /// range go back to the values saved in Awake, which scrolls it to the start on each switch.
    /// </summary>
    void ShowBattleReward() {
        if (Battle_Type == BattleType.paiming) {    //排名
            biaoti.text = UIStringMag.inst.jiaodouReward;
            RewardJiesuanLabel.text = UIStringMag.inst.battlejiesuan;
            BattleChangeButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.battleButtonLiansheng;
            movePanel.gameObject.SetActive(true);
            lianshengpanel.gameObject.SetActive(false);

            UIGrid grids = rewardElemParent.GetComponent<UIGrid>();
            grids.repositionNow = true;
            if (movePanel.panel) {
                Vector3 localPos = movePanel.gameObject.transform.localPosition;
                localPos.y = 0;
                localPos.x = 0;
                movePanel.gameObject.transform.localPosition = localPos;
                movePanel.panel.clipRange = movePanelClipRange;
            }
        }
        else {      //连胜
            biaoti.text = UIStringMag.inst.jiaodouLianshengReward;
            BattleChangeButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.battleButtonPaiming;
            movePanel.gameObject.SetActive(false);
            lianshengpanel.gameObject.SetActive(true);
            lianshengpanel.transform.FindChild("List/Label_Title2").GetComponent<UILabel>().text = UIStringMag.inst.jiaodouLianshengjiesuan;
            UIGrid grids = rewardLianshengParent.GetComponent<UIGrid>();
            grids.repositionNow = true;
            if (lianshengpanel.panel) {
                Vector3 localPos = lianshengpanel.gameObject.transform.localPosition;
                localPos.y = 0;
                localPos.x = 0;
                lianshengpanel.gameObject.transform.localPosition = localPos;
                lianshengpanel.panel.clipRange = lianshengPanelClicpRange;
            }
        }
    }
}
