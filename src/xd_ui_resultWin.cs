/*
 * Fills the victory screen after a battle. Awake looks through the panel's children by exact name
 * and stores four hero slots, three star sprites, the reward grid and the currency labels, then
 * hides the level-up markers. refreshInfo takes a js_map_gain and writes each hero into the slot
 * with the same index. It hides unused slots, adds one cloned card per item and per resource, and
 * sets the coin, merit or repute, and the star row. Awake must run first, because every write goes
 * through the references it collects.
 */
using UnityEngine;

public class xd_ui_resultWin : MonoBehaviour
{
    /// <summary>
    /// Each hero array is indexed by slot 0 to 3 and filled in Awake from the object names ending
    /// in that digit. refreshInfo writes slot i from battleHeroList[i].
    /// </summary>
    private UISprite[] roleBGZhiliang = new UISprite[4];
    private UISprite[] roleZhiliang = new UISprite[4];
    private UISprite[] roleTouxiang = new UISprite[4]; //头像
    private UILabel labRewards_Coin;
    private UILabel labRewards_Credit;
    private UILabel label_GemNum;
    private UISprite labRewards_Credit_img;
    /// <summary>
    /// Three star sprites. refreshInfo shows the first result.star of them yellow and the rest
    /// gray.
    /// </summary>
    private UISprite[] resStar = new UISprite[3];
    private UILabel[] Label_ExpNum_Hero = new UILabel[4];
    private UILabel[] Label_Hero_Name = new UILabel[4];
    private UIPanel[] Panel_Hero = new UIPanel[4];
    private UIPanel[] Panel_Hero_LvUp_Sign = new UIPanel[4];
    private UISlider[] ExpLine_Hero = new UISlider[4];
    private UISprite btn_Repeat;
    private UIAtlas btn_Repeat_orgAtlas;
    private BoxCollider btn_Repeat_box;
    private UIGrid gridItem;
    /// <summary>
    /// GradeStar object, shown only when result.fightLocalSort is 0.
    /// </summary>
    private GameObject grayStar;
    private bool isMyOpen = false;
    /// <summary>
    /// Template cloned once per reward entry. It must contain children named BG_Item0, IMG_Item0,
    /// Label_XNum_Item0 and Label_ItemName, plus FG_Item0 for resource entries.
    /// </summary>
    public GameObject tmplItemModule;
    private UIAtlas grayAtlas;
    public static xd_ui_resultWin getLogic(GameObject obj)
    {
        return obj.transform.GetComponent<xd_ui_resultWin>();
    }
    void Awake()
    {
        var listObj = gameObject;
        // Only active objects are returned, so any named child that is inactive at Awake keeps a
        // null slot.
        Transform[] trans = listObj.transform.GetComponentsInChildren<Transform>();
        foreach (Transform var in trans)
        {
            GameObject thisObj = var.gameObject;
            switch (thisObj.name)
            {
                case "GradeStar":
                    grayStar = thisObj;
                    break;
                case "FG_wl_Hero0":
                    roleZhiliang[0] = thisObj.GetComponent<UISprite>();
                    break;
                case "FG_wl_Hero1":
                    roleZhiliang[1] = thisObj.GetComponent<UISprite>();
                    break;
                case "FG_wl_Hero2":
                    roleZhiliang[2] = thisObj.GetComponent<UISprite>();
                    break;
                case "FG_wl_Hero3":
                    roleZhiliang[3] = thisObj.GetComponent<UISprite>();
                    break;
                case "BG_wl_Hero0":
                    roleBGZhiliang[0] = thisObj.GetComponent<UISprite>();
                    break;
                case "BG_wl_Hero1":
                    roleBGZhiliang[1] = thisObj.GetComponent<UISprite>();
                    break;
                case "BG_wl_Hero2":
                    roleBGZhiliang[2] = thisObj.GetComponent<UISprite>();
                    break;
                case "BG_wl_Hero3":
                    roleBGZhiliang[3] = thisObj.GetComponent<UISprite>();
                    break;
                case "IMG_wl_Hero0":
                    roleTouxiang[0] = thisObj.GetComponent<UISprite>();
                    break;
                case "IMG_wl_Hero1":
                    roleTouxiang[1] = thisObj.GetComponent<UISprite>();
                    break;
                case "IMG_wl_Hero2":
                    roleTouxiang[2] = thisObj.GetComponent<UISprite>();
                    break;
                case "IMG_wl_Hero3":
                    roleTouxiang[3] = thisObj.GetComponent<UISprite>();
                    break;
                case "Label_GemNum":
                    this.label_GemNum = thisObj.GetComponent<UILabel>();
                    break;
                case "Label_Name_Hero0":
                    Label_Hero_Name[0] = thisObj.GetComponent<UILabel>();
                    break;
                case "Label_Name_Hero1":
                    Label_Hero_Name[1] = thisObj.GetComponent<UILabel>();
                    break;
                case "Label_Name_Hero2":
                    Label_Hero_Name[2] = thisObj.GetComponent<UILabel>();
                    break;
                case "Label_Name_Hero3":
                    Label_Hero_Name[3] = thisObj.GetComponent<UILabel>();
                    break;
                case "Label_ExpNum_Hero0_1":
                    this.Label_ExpNum_Hero[0] = thisObj.GetComponent<UILabel>();
                    break;
                case "Label_ExpNum_Hero1_1":
                    this.Label_ExpNum_Hero[1] = thisObj.GetComponent<UILabel>();
                    break;
                case "Label_ExpNum_Hero2_1":
                    this.Label_ExpNum_Hero[2] = thisObj.GetComponent<UILabel>();
                    break;
                case "Label_ExpNum_Hero3_1":
                    this.Label_ExpNum_Hero[3] = thisObj.GetComponent<UILabel>();
                    break;
                case "ExpLine_Hero0":
                    this.ExpLine_Hero[0] = thisObj.GetComponent<UISlider>();
                    break;
                case "ExpLine_Hero1":
                    this.ExpLine_Hero[1] = thisObj.GetComponent<UISlider>();
                    break;
                case "ExpLine_Hero2":
                    this.ExpLine_Hero[2] = thisObj.GetComponent<UISlider>();
                    break;
                case "ExpLine_Hero3":
                    this.ExpLine_Hero[3] = thisObj.GetComponent<UISlider>();
                    break;
                case "Panel_Hero0":
                    Panel_Hero[0] = thisObj.GetComponent<UIPanel>();
                    // Each hero panel needs an Animation_Lvup child, whose UIPanel becomes that
                    // slot's level-up marker.
                    Panel_Hero_LvUp_Sign[0] = thisObj.transform.FindChild("Animation_Lvup").gameObject.GetComponent<UIPanel>();
                    break;
                case "Panel_Hero1":
                    Panel_Hero[1] = thisObj.GetComponent<UIPanel>();
                    Panel_Hero_LvUp_Sign[1] = thisObj.transform.FindChild("Animation_Lvup").gameObject.GetComponent<UIPanel>();
                    break;
                case "Panel_Hero2":
                    Panel_Hero[2] = thisObj.GetComponent<UIPanel>();
                    Panel_Hero_LvUp_Sign[2] = thisObj.transform.FindChild("Animation_Lvup").gameObject.GetComponent<UIPanel>();
                    break;
                case "Panel_Hero3":
                    Panel_Hero[3] = thisObj.GetComponent<UIPanel>();
                    Panel_Hero_LvUp_Sign[3] = thisObj.transform.FindChild("Animation_Lvup").gameObject.GetComponent<UIPanel>();
                    break;
                case "IMG_Star0":
                    resStar[0] = thisObj.GetComponent<UISprite>();
                    break;
                case "IMG_Star1":
                    resStar[1] = thisObj.GetComponent<UISprite>();
                    break;
                case "IMG_Star2":
                    resStar[2] = thisObj.GetComponent<UISprite>();
                    break;
                case "UIGridItemList":
                    gridItem = thisObj.GetComponent<UIGrid>();
                    break;
                case "Label_Credit":
                    labRewards_Credit = thisObj.GetComponent<UILabel>();
                    break;
                case "IMG_Credit":
                    labRewards_Credit_img = thisObj.GetComponent<UISprite>();
                    break;
                case "Label_CoinNum":
                    labRewards_Coin = thisObj.GetComponent<UILabel>();
                    break;
            }
        }
        // Markers start hidden. Only index 0 is tested, and the other three are expected to have
        // been found along with it.
        if (this.Panel_Hero_LvUp_Sign[0]!=null)
        {
            Panel_Hero_LvUp_Sign[0].gameObject.SetActive(false);
            Panel_Hero_LvUp_Sign[1].gameObject.SetActive(false);
            Panel_Hero_LvUp_Sign[2].gameObject.SetActive(false);
            Panel_Hero_LvUp_Sign[3].gameObject.SetActive(false);
        }
    }
    void Destroy()
    {
        this.gridItem = null;
        tmplItemModule = null;
    }
    public void enableTryAgainBtn(bool open)
    {
        btn_Repeat_box.enabled = open;
        if (!open)
        {
            if (!grayAtlas)
            {
                grayAtlas = lgAtlasMag.transGrayAtlas(btn_Repeat.atlas);
            }
            btn_Repeat.atlas = grayAtlas;
        }
        else
        {
            btn_Repeat.atlas = btn_Repeat_orgAtlas;
        }
    }
    public void refreshInfo(js_map_gain result)
    {
        if (result.fightLocalSort == 0)
        {
            grayStar.SetActive(true);
        }
        else
        {
            grayStar.SetActive(false);
        }
        // fThis is the slot being filled and moves in step with i, so battleHeroList can hold at
        // most four heroes before the four-element slot arrays run out.
        int fThis = 0, i;
        for (i = 0; i < result.battleHeroList.Count; i++)
        {
            js_map_over_role_detail one = result.battleHeroList[i];
            roleBaseData myProp = one.roleData.prop;
            //BG_wl_Hero0
            roleBGZhiliang[fThis].atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
            roleBGZhiliang[fThis].spriteName = equipDefine.HeroQuality_Head_Bottom[myProp.quality];
            //FG_wl_Hero0
            roleZhiliang[fThis].atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
            roleZhiliang[fThis].spriteName = equipDefine.HeroQuality_Head_Edge[myProp.quality];
            //IMG_wl_Hero0
            roleTouxiang[fThis].atlas = lgAtlasMag.inst.GetThisAtlas(myProp.icon_atlas);
            roleTouxiang[fThis].spriteName = myProp.icon_spriteName;
            //ExpLine_Hero
            int heroLvNeedExp = roleDataDB.Ins.getLvl_needExp(one.lvTo);
            if (Label_ExpNum_Hero[fThis] != null)
            {
                Label_ExpNum_Hero[fThis].text = "" + one.exp + "/" + heroLvNeedExp;
            }
            // Example: exp 150 with 600 needed gives a bar at 0.25. A need of 0 or less is below
            // the threshold and shows a full bar instead of dividing by it.
            this.ExpLine_Hero[fThis].sliderValue = heroLvNeedExp < 0.000001f ? 1f : (float)one.exp / (float)heroLvNeedExp;
            // The path is built from the slot: slot 2 looks up "Hero2/Lv/Label_ExpNum_Hero0" and
            // "Exp_Hero2/Label_ExpNum_Hero_0" under its own panel.
            Transform _ExpNumf = Panel_Hero[fThis].transform.Find("Hero" + fThis + "/Lv/Label_ExpNum_Hero0");
            UILabel Label_ExpNum_Hero1 = _ExpNumf.gameObject.GetComponent<UILabel>();
            Transform _ExpNum1f = Panel_Hero[fThis].transform.Find("Exp_Hero" + fThis + "/Label_ExpNum_Hero_0");
            UILabel Label_ExpNum_Hero0 = _ExpNum1f.gameObject.GetComponent<UILabel>();
            Label_ExpNum_Hero1.text = "Lv." + one.lvTo;
            Label_ExpNum_Hero0.text = "+" + one.thisExp;
            // The color prefix table is indexed by quality minus one, so quality must be at least
            // 1. Quality 1 uses entry 0.
            Label_Hero_Name[fThis].text = UIStringMag.inst.UI_QualityFrontColor[myProp.quality - 1] + one.roleData.nickName;
            // The level-up marker shows only when the hero ended at a higher level than it
            // started.
            if (one.lvFrom < one.lvTo)
            {
                Panel_Hero_LvUp_Sign[fThis].gameObject.SetActive(true);
            }
            else
            {
                Panel_Hero_LvUp_Sign[fThis].gameObject.SetActive(false);
            }
            fThis++;
        }
        // Hides the panels past the last hero. Example: two heroes leave panels 2 and 3 inactive.
        for (i = fThis; i < 4; i++)
        {
            this.Panel_Hero[i].gameObject.SetActive(false);
        }
        for (i = 0; i < result.itemList.Count; i++)
        {
            itemPackObj<itemBase> item1 = result.itemList[i];
            // Each call appends new cards under the grid. Cards already under it are not removed
            // here.
            GameObject item = (GameObject)Instantiate(tmplItemModule);
            // Setting transform.parent keeps the world position and scale, so both are reset to
            // sit at the grid's origin at unit scale.
            item.transform.parent = gridItem.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            itemBase _vv = item1.item_data;
            UISprite _Itemf = item.transform.Find("BG_Item0").GetComponent<UISprite>();
            UISprite _Item2f = item.transform.Find("IMG_Item0").GetComponent<UISprite>();
            UILabel Label_XNum_Item0 = item.transform.Find("Label_XNum_Item0").GetComponent<UILabel>();
            UILabel Label_Name = item.transform.Find("Label_ItemName").GetComponent<UILabel>();
            _Itemf.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
            _Itemf.spriteName = equipDefine.InventoryQuality_Head_Bottom[_vv.itemRef.quality];
            _Item2f.atlas = lgAtlasMag.inst.GetThisAtlas(_vv.itemRef.icon_atlas);
            _Item2f.spriteName = _vv.itemRef.icon_spriteName;
            Label_XNum_Item0.text = "x" + item1.count;
            Label_Name.text = "" + _vv.itemRef.name;
        }
        // Resource cards also set the FG_Item0 quality frame and prefix the name with the quality
        // color. Plain items do neither.
        for (i = 0; i < result.itemResourceList.Count; i++)
        {
            itemPackObj<itemResourcesData> item1 = result.itemResourceList[i];
            GameObject item = (GameObject)Instantiate(tmplItemModule);
            item.transform.parent = gridItem.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            itemResourcesData _vv = item1.item_data;
            UISprite _Itemf = item.transform.Find("BG_Item0").GetComponent<UISprite>();
            UISprite _Item1f = item.transform.Find("FG_Item0").GetComponent<UISprite>();
            UISprite _Item2f = item.transform.Find("IMG_Item0").GetComponent<UISprite>();
            UILabel Label_XNum_Item0 = item.transform.Find("Label_XNum_Item0").GetComponent<UILabel>();
            UILabel Label_Name = item.transform.Find("Label_ItemName").GetComponent<UILabel>();
            _Itemf.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
            _Itemf.spriteName = equipDefine.InventoryQuality_Head_Bottom[_vv.quality];
            _Item1f.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
            _Item1f.spriteName = equipDefine.InventoryQuality_Head_Edge[_vv.quality];
            _Item2f.atlas = lgAtlasMag.inst.GetThisAtlas(_vv.icon_atlas);
            _Item2f.spriteName = _vv.icon_spriteName;
            Label_XNum_Item0.text = "x" + item1.count;
            Label_Name.text = "" + UIStringMag.inst.UI_QualityFrontColor[_vv.quality - 1] + _vv.name;
        }
        labRewards_Coin.text = "" + result.coin;
        // Merit takes priority over repute. Example: merit 0 and repute 50 show 50 with the Fame
        // sprite. When both are 0 or less, the label and icon are hidden.
        if (result.merit > 0)
        {
            labRewards_Credit.text = "" + result.merit;
            labRewards_Credit_img.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Currency");
            labRewards_Credit_img.spriteName = "UI_Icon_Currency_Credit_Cn";
        }
        else if (result.repute > 0)
        {
            labRewards_Credit.text = "" + result.repute;
            labRewards_Credit_img.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Currency");
            labRewards_Credit_img.spriteName = "UI_Icon_Currency_Fame_Cn";
        }
        else
        {
            this.labRewards_Credit.gameObject.SetActive(false);
            this.labRewards_Credit_img.gameObject.SetActive(false);
        }
        // Example: star 2 colors stars 0 and 1 yellow and star 2 gray. Values of 3 or more show
        // all yellow, and 0 or less show all gray.
        for (i = 0; i < 3; i++)
        {
            resStar[i].atlas = lgAtlasMag.inst.GetThisAtlas("UI_Battle");
            if (i < result.star)
            {
                resStar[i].spriteName = "UI_JM_Index_IMG_YellowStar";
            }
            else
            {
                resStar[i].spriteName = "UI_JM_Index_IMG_GrayStar";
            }
        }
        isMyOpen = true;
    }
    public void refreshFailed()
    {
    }
    void Start()
    {
    }
    void Update()
    {
        if (isMyOpen)
        {
        }
    }
}
