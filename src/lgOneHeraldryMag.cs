/*
 * Drives one panel that shows a single heraldryBase, its equipped godEquipBase parts in a middle
 * row of slots, and the matching parts from the item pack in a scrolling list on the right.
 * ZhunbeiHdMainUI is the entry point: it loads the data through UpdataShowHdData and then redraws
 * through UpdataOneHdUI, which runs the bag list, the middle slots, the left detail panel and the
 * buttons in that order. Clicks, double clicks and drags on any item arrive as int pairs holding
 * an item id and a position id. Bag rows use positions from 100 upward, middle slots use 0 to 99,
 * and -1 and -2 mark empty targets. The shared selection lives in NowChooseHdPartPosId and
 * NowChooseHdPartId. Each change to a part goes through godEquipSys and is followed by a reload
 * and a redraw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class lgOneHeraldryMag : MonoBehaviour
{
    public heraldryBase NowShowHd;
    /// <summary>
    /// Gray copy of NormalAtlas. UpdataOneHdInfo swaps the decompose button to it whenever the
    /// selected part sits in a middle slot.
    /// </summary>
    private UIAtlas GrayAtlas;
    private UIAtlas NormalAtlas;
    /// <summary>
    /// Guards IniSome so that the button callbacks are wired only once per component.
    /// </summary>
    public bool b_inisome;
    public GameObject RightHdPrab;
    public GameObject RightHdRoot;
	public UIDraggablePanel movePanel;
    public UILabel HDName;
    public UILabel HDhasNum;
    public UISprite wenzhangBG;
    /// <summary>
    /// Middle slots indexed by the slot number that is_can_use_in_heraldry returns. Only the first
    /// OneHdNeedPartNum entries are reset on each redraw.
    /// </summary>
    public lgHdItemData[] MidHdList;
    public lgInfoItem[] MidShuxin;
    public UISprite wenzhangji;
    public UISprite wenzhangjiBG;
    public UILabel wenzhangjiName;
    public GameObject QiyongBt;
    public GameObject XiexiaBt;
    public TweenScale showUIScaleAnim;
    public GameObject zhuangpeiFxPrfb;
    public GameObject zhuangpeiWanchengFxPrfb;
    public GameObject zhuangbeiWanchengFxParent;
    public Animation zhuangpeiWanchengFxAnim;
    private ParticleSystem zhuangbeiWanchengFx;
    public godEquipBase NowShowHdPartInfo;
    public UISprite LHdIcon;
    public UISprite LHdQuality;
    public UISprite LHdQualityBG;
    public UILabel LHdName;
    public lgInfoItem[] Lshuxin;
    public GameObject UpgradeHdobj;
    public GameObject HdSkillBt;
    /// <summary>
    /// Set while the skill hint is showing, so repeated press-down events don't rebuild it.
    /// </summary>
    private bool b_isShowSkillInfo;
    public GameObject CB_zhunbeiobj;
    public string CB_zhunbeiFun;
    public bool zhunbeizhong;
    /// <summary>
    /// Double-click countdown in seconds. It is set to DClickTime on a first click and decreased in
    /// Update, and a second click counts only while it is still above zero.
    /// </summary>
    private float useDClickTime;
    public bool b_isDrag;
    /// <summary>
    /// Part being dragged or double-clicked. ItemOnDrop reads it, so ItemOnDrag or ItemOnClick must
    /// set it first.
    /// </summary>
    private godEquipBase moveHd;
    public lgUpdatePanel UpdatePanelCS;
    public GameObject CB_PutOnHdObj;
    public lgMoveIcon moveIcon;
    public GameObject TexiaoRoot;
    private GameObject NewTexiao;
    /// <summary>
    /// Keys of godEquipSys.Ins.dic_heraldrys in dictionary order. ChooseShowHdPosId and the
    /// Front/Next ids are indexes into this array.
    /// </summary>
    public int[] ChooseHdIdList;
    public GameObject LChooseShowHdBt;
    public GameObject RChooseShowHdBt;
    public GameObject UpHdBt;
    public lgHeraldryMag MyMag;
    public GameObject DecomposeObj;
    public UIScrollBar PositionBar;
    public GameObject RPivot;
    public GameObject LPivot;
    /// <summary>
    /// Parts currently equipped on NowShowHd, copied from its list_equip on each UpdataShowHdData.
    /// </summary>
    private List<godEquipBase> zhungbeHd = new List<godEquipBase>();
    /// <summary>
    /// Pack parts for NowShowHd after SortBag ordering. Entry i backs bag row HdItemDataS[i] and
    /// position id 100 + i.
    /// </summary>
    private List<godEquipBase> HdInBag = new List<godEquipBase>();
    /// <summary>
    /// Indexes into the unsorted pack list. SortBag reorders these indexes, and the sorted order
    /// then fills HdInBag.
    /// </summary>
    private List<int> HdinBagShowIdList = new List<int>();
    /// <summary>
    /// -1 means no heraldry has been shown yet. OpenUI skips its refresh in that case.
    /// </summary>
    public int NowShowHdId = -1;
    /// <summary>
    /// Clip range captured in Awake and restored in OnShowFinished, so each opening starts with the
    /// scroll panel unscrolled.
    /// </summary>
    private Vector4 movePanelClipRange = Vector4.zero;
    /// <summary>
    /// Vertical spacing between bag rows. Row i is placed at y = -i * RightHdH, so row 3 sits at
    /// -150 with the default of 50.
    /// </summary>
    public int RightHdH = 50;
    /// <summary>
    /// Pool of instantiated bag-row objects. UpdataBagList grows or shrinks it to match
    /// HdInBag.Count.
    /// </summary>
    private List<lgHdItemData> HdItemDataS = new List<lgHdItemData>();
    public int OneHdNeedPartNum = 4;
    /// <summary>
    /// Position of the selected item: 100 + row for a bag row, a slot index for a middle slot, and
    /// -1 or -2 for nothing selected.
    /// </summary>
    public int NowChooseHdPartPosId = -1;
    public int NowChooseHdPartId = -1;
    private float DClickTime = 0.5f;
    /// <summary>
    /// Drag source as {item id, position id}. ItemOnDrop returns at once when the position is -1 or
    /// -2, so the -1 default blocks drops until a drag or double click sets it.
    /// </summary>
    public int[] DragInfo = new int[]
    {
        -1,
        -1
    };
    public float UpdatePanelTime = 1f;
    /// <summary>
    /// Slot that the last put-on landed in. UpdataMidUI replays the slot effect there even if the
    /// slot already showed an icon, and ItemOnDrop resets it to -1 after the redraw.
    /// </summary>
    private int dropItemResult = -1;
    public string CB_PutOnHdObjFun = string.Empty;
    public string TexiaoPath = string.Empty;
    public int ChooseShowHdPosId = -1;
    /// <summary>
    /// Index in ChooseHdIdList of the nearest earlier heraldry that has parts equipped or in the
    /// pack, or -1 when there is none. It is computed in UpdataChooseShowHdBt.
    /// </summary>
    private int FrontHdOpenId = -1;
    private int NextHdOpenId = -1;

    private void Awake()
    {
        // Reads both atlases from the decompose button's own sprite, so the normal and gray looks
        // always match that button.
        movePanelClipRange = movePanel.GetComponent<UIPanel>().clipRange;
        if (NormalAtlas == null)
        {
            NormalAtlas = DecomposeObj.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas;
        }
        if (GrayAtlas == null)
        {
            GrayAtlas = lgAtlasMag.transGrayAtlas(DecomposeObj.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas);
        }
    }

    private void OnDestroy()
    {
        zhuangpeiFxPrfb = null;
        zhuangpeiWanchengFxPrfb = null;
    }

    /// <summary>
    /// Clears every selection highlight on reopening. When a heraldry was shown before, it reloads
    /// that heraldry's data and redraws without rebuilding the bag rows.
    /// </summary>
    public void OpenUI()
    {
        NowChooseHdPartPosId = -1;
        NowChooseHdPartId = -1;
        dropItemResult = -1;

        for (int i = 0; i < OneHdNeedPartNum; i++)
        {
            MidHdList[i].SetBeChoose(false);
        }
        for (int i = 0; i < HdItemDataS.Count; i++)
        {
            lgHdItemData hd = HdItemDataS[i];
            hd.SetBeChoose(false);
        }

        if (NowShowHdId != -1)
        {
            UpdataShowHdData();
            UpdataOneHdUI(false);
        }
    }

	/// <summary>
	/// Plays the show tween in reverse. ClosePanelCallBack runs only when the tween finishes, and
	/// that callback deactivates the panel and frees the rows.
	/// </summary>
	public void QuitUI()
	{
        SoundMag.Ins.Play("EUI39", false, PlayType.PT_Effect);
		showUIScaleAnim.onFinished = new UITweener.OnFinished(ClosePanelCallBack);
		showUIScaleAnim.Play(false);
		showUIScaleAnim.Reset();		
	}
	
	/// <summary>
	/// Besides hiding the panel, this destroys every bag-row object and empties the pool, so the
	/// next UpdataBagList instantiates every row again. It also clears the selection and data
	/// lists, and MyMag is told to refresh its view at its own current position.
	/// </summary>
	private void ClosePanelCallBack(UITweener tween)
	{
        setLastBigFx(false);
        gameObject.SetActive(false);
        MyMag.ChangeShowHd(MyMag.NowShowPosId);

        for (int i = 0; i < HdItemDataS.Count; i++)
        {
            lgHdItemData hd = HdItemDataS[i];
            hd.gameObject.SetActive(false);
            // Detaching before Destroy takes the row out of RightHdRoot at once, because Destroy
            // itself completes only at the end of the frame.
            hd.gameObject.transform.parent = null;
            Destroy(hd.gameObject);            
        }
        HdItemDataS.Clear();

        NowChooseHdPartPosId = -1;
        NowChooseHdPartId = -1;
        dropItemResult = -1;

        for (int i = 0; i < OneHdNeedPartNum; i++)
        {
            MidHdList[i].SetBeChoose(false);
        }

        zhungbeHd.Clear();
        HdInBag.Clear();
        HdinBagShowIdList.Clear();
	}

	/// <summary>
	/// Empties the data lists and sends UIReturnBack to whichever object raised the click. Unlike
	/// ClosePanelCallBack, it leaves the bag-row objects alive.
	/// </summary>
	public void ReturnOnClick(GameObject fromObject)
	{
        zhungbeHd.Clear();
        HdInBag.Clear();
        HdinBagShowIdList.Clear();

		fromObject.SendMessage("UIReturnBack");
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Tween callback for the opening animation. The bag rows are built only here, after the panel
	/// has scaled in, because ZhunbeiHdMainUI redraws with updateBag set to false.
	/// </summary>
	public void OnShowFinished(UITweener tween)
	{
		UpdataBagList();

        if (movePanel.panel)
        {
            Vector3 thisLocal = movePanel.gameObject.transform.localPosition;
            // Zeroing the panel's local position together with restoring the saved clip range
            // undoes any scrolling left from the previous opening.
            thisLocal.y = 0f;
            thisLocal.x = 0f;
            movePanel.gameObject.transform.localPosition = thisLocal;
            movePanel.panel.clipRange = movePanelClipRange;
        }

        if (NowShowHd.skill != null)
        {
            if (NowShowHd.skill.isOpen)
            {
                setLastBigFx(true);
            }                    
        }
	}

    /// <summary>
    /// Shows or hides the completion effect. The particle system is instantiated on the first call,
    /// either way, and is then reused.
    /// </summary>
    private void setLastBigFx(bool open)
    {
        if (zhuangbeiWanchengFx == null)
        {
            ParticleSystem zhuangpeiFx = null;
            zhuangpeiFx = ((GameObject)GameObject.Instantiate(zhuangpeiWanchengFxPrfb)).GetComponent<ParticleSystem>();
            zhuangpeiFx.transform.parent = zhuangbeiWanchengFxParent.transform;
            zhuangpeiFx.transform.localPosition = Vector3.zero;
            zhuangpeiFx.transform.rotation = Quaternion.identity;
            zhuangpeiFx.transform.localScale = Vector3.one;

            zhuangpeiFx.name = "zhuangpeiWanchengFx";
            zhuangbeiWanchengFx = zhuangpeiFx;
        }
        if (open)
        {            
            zhuangpeiWanchengFxAnim.gameObject.SetActive(true);
            zhuangbeiWanchengFx.gameObject.SetActive(true);
            zhuangpeiWanchengFxAnim.Play();
            // Stop followed by Simulate(0) rewinds the particle system, so Play restarts it from
            // the beginning instead of continuing a running emission.
            zhuangbeiWanchengFx.Stop();
            zhuangbeiWanchengFx.Simulate(0f);
            zhuangbeiWanchengFx.Play();
        }
        else
        {            
            zhuangpeiWanchengFxAnim.Stop();
            zhuangbeiWanchengFx.Stop();
            zhuangpeiWanchengFxAnim.gameObject.SetActive(false);
            zhuangbeiWanchengFx.gameObject.SetActive(false);
        }
    }

	#region ------------onUI

	/// <summary>
	/// Wires each button present to a method on this object by name through UIButtonMessage, adding
	/// the component when it is missing, and hides the buttons that have a toggled state. HdSkillBt
	/// gets press-down and press-up callbacks through lgItemMouseEvent instead.
	/// </summary>
	private void IniSome()
	{
		if(!b_inisome)
		{
			b_inisome = true;
			if(QiyongBt != null)
			{
				UIButtonMessage temp = QiyongBt.GetComponent<UIButtonMessage>();
				if(temp == null)
				{
					temp = QiyongBt.AddComponent<UIButtonMessage>();
				}
				temp.target = gameObject;
				temp.functionName = "CB_QiyongBt";

                QiyongBt.gameObject.SetActive(false);
			}
			if(XiexiaBt != null)
			{
				UIButtonMessage temp = XiexiaBt.GetComponent<UIButtonMessage>();
				if(temp == null)
				{
					temp = XiexiaBt.AddComponent<UIButtonMessage>();
				}
				temp.target = gameObject;
				temp.functionName = "CB_XiexiaBt";

                XiexiaBt.gameObject.SetActive(false);
			}

			if(LChooseShowHdBt != null)
			{
                UIButtonMessage temp = LChooseShowHdBt.GetComponent<UIButtonMessage>();
				if(temp == null)
				{
					temp = LChooseShowHdBt.AddComponent<UIButtonMessage>();
				}
				temp.target = gameObject;
				temp.functionName = "CB_ChooseShowFrontHd";

                LChooseShowHdBt.gameObject.SetActive(false);
			}
            if (RChooseShowHdBt != null)
            {
                UIButtonMessage temp = RChooseShowHdBt.GetComponent<UIButtonMessage>();
                if (temp == null)
                {
                    temp = RChooseShowHdBt.AddComponent<UIButtonMessage>();
                }
                temp.target = gameObject;
                temp.functionName = "CB_ChooseShowNextHd";

                RChooseShowHdBt.gameObject.SetActive(false);
            }

            if (UpHdBt != null)
            {
                UIButtonMessage temp = UpHdBt.GetComponent<UIButtonMessage>();
                if (temp == null)
                {
                    temp = UpHdBt.AddComponent<UIButtonMessage>();
                }
                temp.target = gameObject;
                temp.functionName = "CB_UpHd";
            }

			if(HdSkillBt != null)
			{
				lgItemMouseEvent temp = HdSkillBt.GetComponent<lgItemMouseEvent>();
				if(temp == null)
				{
					temp = HdSkillBt.AddComponent<lgItemMouseEvent>();
				}
				temp.Id = 0;
				temp.CB_Obj = gameObject;
				temp.CB_PressDownFun = "CB_HdSkillBtPressDown";
				temp.CB_PressUpFun = "CB_HdSkillBtPressUp";
			}
		}
	}

	/// <summary>
	/// Redraws the whole panel from data already loaded by UpdataShowHdData. The bag list comes
	/// first because UpdataOneHdInfo indexes HdInBag by bag position and clamps against the row
	/// count.
	/// </summary>
	private void UpdataOneHdUI(bool updateBag)
	{
		if(!b_inisome)
		{
			IniSome();
		}
		IniSome();

		if(updateBag)
		{
			UpdataBagList();
		}
		UpdataMidUI();
		UpdataOneHdInfo();
		UpdataQiyongBt();

		UpdataChooseShowHdBt();
	}

    #region --------右顶包裹菜单

    /// <summary>
    /// 对应右顶包裹菜单
    /// </summary>
    public void UpdataBagList()
    {
        // Without the row template nothing can be instantiated, so the method logs and returns
        // before touching the pool.
        if (RightHdPrab == null)
        {
            Debug.Log("ERROR---UpdataBagList() ");
            return;
        }
        int i = 0;
        Vector3 realScale = RightHdPrab.transform.localScale;
        Vector3 firstPos = RightHdPrab.transform.localPosition;
        // Shrinks the pool by removing at the fixed index HdInBag.Count, which always holds the
        // next surplus row as the list shrinks. For example, with 7 rows and 5 parts it removes
        // index 5 twice.
        if (HdItemDataS.Count > HdInBag.Count)
        {
            i = HdInBag.Count;
            while (HdItemDataS.Count > HdInBag.Count)
            {
                HdItemDataS[i].gameObject.SetActive(false);
                HdItemDataS[i].gameObject.transform.parent = null;
                Destroy(HdItemDataS[i].gameObject);
                HdItemDataS.RemoveAt(i);
            }
        }
        else if (HdItemDataS.Count < HdInBag.Count)
        {
            // Grows the pool by the difference. New rows are parented under RightHdRoot with the
            // template's scale, and their positions are set in the loop below.
            int re = HdInBag.Count - HdItemDataS.Count;
            for (i = 0; i < re; i++)
            {
                GameObject hd = GameObject.Instantiate(RightHdPrab) as GameObject;
                hd.transform.parent = RightHdRoot.transform;
                hd.transform.localScale = realScale;

                lgHdItemData hdDaMag = hd.GetComponent<lgHdItemData>();
                hdDaMag.init();
                HdItemDataS.Add(hdDaMag);
            }
        }

        int qua = 0;

        for (i = 0; i < HdItemDataS.Count; i++)
        {
            Vector3 thispos = firstPos;
            thispos.y = -i * RightHdH;
            HdItemDataS[i].gameObject.transform.localPosition = thispos;


            // Position ids start at 100 so that the click, drag and drop handlers can tell a bag
            // row from a middle slot.
            HdItemDataS[i].IniHdItem(HdInBag[i].dataRef.id, 100 + i);
            HdItemDataS[i].CB_Obj = gameObject;
            HdItemDataS[i].CB_ClickFun = "ItemOnClick";
            HdItemDataS[i].CB_DragFun = "ItemOnDrag";
            HdItemDataS[i].CB_DropFun = "ItemOnDrop";
            HdItemDataS[i].CB_PressUpFun = "ItemOnPressUp";

            string colo = string.Empty;
            qua = HdInBag[i].dataRef.quality;
            // Quality 1 maps to colour index 0. When the quality is past the table, the name gets
            // no colour prefix. "[-]" closes the NGUI colour tag.
            if (qua - 1 < UIStringMag.inst.UI_QualityFrontColor.Length)
            {
                colo = UIStringMag.inst.UI_QualityFrontColor[qua - 1];
            }
            string sname = colo + HdInBag[i].NickName + "[-]";
            HdItemDataS[i].SetName(sname);

            HdItemDataS[i].SetQualitylav(HdInBag[i].qualityLvl);
            HdItemDataS[i].SetIcon(HdInBag[i].dataRef.icon_atlas, HdInBag[i].dataRef.icon_spriteName);

            #region 品质颜色

            // Index 0 of each quality table holds the atlas name, and the entry at the quality
            // value holds that quality's sprite.
            string hatlasname = equipDefine.InventoryQuality_Head_Edge[0];

            string hspriteName = equipDefine.InventoryQuality_Head_Edge[qua];

            HdItemDataS[i].SetQuaity(hatlasname, hspriteName);

            hatlasname = equipDefine.InventoryQuality_Head_Bottom[0];
            hspriteName = equipDefine.InventoryQuality_Head_Bottom[qua];

            HdItemDataS[i].SetQuaityBG(hatlasname, hspriteName);       

            #endregion
        }
    }
	#endregion

    /// <summary>
    /// 对应中间紋章图
    /// </summary>
	private void UpdataMidUI()
	{
        if (HDName)
        {
            HDName.text = NowShowHd.refData.name;
        }
        if (HDhasNum)
        {
            string colo = string.Empty;
            // The count label is gray while the skill is missing or not open, and uses the skill's
            // quality colour otherwise. With 3 parts equipped and 4 needed it reads "(3/4)".
            if (NowShowHd.skill == null || !NowShowHd.skill.isOpen)
            {
                colo = UIStringMag.inst.UI_GrayColor;
            }
            else
            {
                int hint_qua = NowShowHd.skill.quality;
                if (hint_qua - 1 < UIStringMag.inst.UI_QualityFrontColor.Length)
                {
                    colo = UIStringMag.inst.UI_QualityFrontColor[hint_qua - 1];
                }
            }
            HDhasNum.text = colo + "(" + zhungbeHd.Count.ToString() + "/" + OneHdNeedPartNum.ToString() + ")[-]";
        }

        #region 中间小icon
        int qua = NowShowHd.quality;
        string atlasname = equipDefine.InventoryQuality_Head_Edge[0];

        string spriteName = equipDefine.InventoryQuality_Head_Edge[qua];

        int i = 0;
        // Snapshot of which slots showed an icon before the reset below, used to decide where to
        // replay the slot effect.
        bool[] oldicon = new bool[4];
        for (i = 0; i < OneHdNeedPartNum; i++)
        {
            oldicon[i] = MidHdList[i].isIconShow();

            // Marks every slot as empty with id and position -2. A click on such a slot is handled
            // as a click on nothing, and a drop on it counts as a drop onto the equipped area.
            MidHdList[i].IniHdItem(-2, -2);
            MidHdList[i].CB_Obj = gameObject;
            MidHdList[i].CB_ClickFun = "ItemOnClick";
            MidHdList[i].CB_DragFun = "ItemOnDrag";
            MidHdList[i].CB_DropFun = "ItemOnDrop";
            MidHdList[i].CB_PressUpFun = "ItemOnPressUp";

            MidHdList[i].SetShowIcon(false);
            MidHdList[i].SetShowQuityIcon(false);
            MidHdList[i].SetShowQuityBGIcon(false);
            MidHdList[i].SetQualitylav(0);
        }
        for (i = 0; i < zhungbeHd.Count; i++)
        {
            if (zhungbeHd[i] != null)
            {
                // The slot for each equipped part comes from is_can_use_in_heraldry rather than
                // from the part's order in list_equip. Results outside MidHdList are skipped.
                int re = godEquipSys.Ins.is_can_use_in_heraldry(NowShowHd, zhungbeHd[i], 0);
                if (re >= 0 && re < MidHdList.Length)
                {
                    MidHdList[re].IniHdItem(zhungbeHd[i].dataRef.id, re);
                    MidHdList[re].CB_Obj = gameObject;
                    MidHdList[re].CB_ClickFun = "ItemOnClick";
                    MidHdList[re].CB_DragFun = "ItemOnDrag";
                    MidHdList[re].CB_DropFun = "ItemOnDrop";
                    MidHdList[re].CB_PressUpFun = "ItemOnPressUp";

                    MidHdList[re].SetShowIcon(true);
                    MidHdList[re].SetShowQuityIcon(true);
                    MidHdList[re].SetShowQuityBGIcon(true);
                    MidHdList[re].SetName(zhungbeHd[i].NickName);

                    MidHdList[re].SetQualitylav(zhungbeHd[i].qualityLvl);

                    MidHdList[re].SetIcon(zhungbeHd[i].dataRef.icon_atlas, zhungbeHd[i].dataRef.icon_spriteName);

                    #region 品质颜色

                    qua = zhungbeHd[i].dataRef.quality;
                    atlasname = equipDefine.InventoryQuality_Head_Bottom[0];
                    spriteName = equipDefine.InventoryQuality_Head_Bottom[qua];
                    MidHdList[re].SetQuaityBG(atlasname, spriteName);

                    atlasname = equipDefine.InventoryQuality_Head_Edge[0];
                    spriteName = equipDefine.InventoryQuality_Head_Edge[qua];

                    MidHdList[re].SetQuaity(atlasname, spriteName);

                    MidHdList[re].SetQualitylav(zhungbeHd[i].qualityLvl);

                    #endregion

                    // Replays the slot effect for a slot that just gained an icon, or for the slot
                    // that the last drop landed in. For example, a replacement into slot 2 replays
                    // the effect there even though slot 2 already had an icon.
                    if (!oldicon[re] || (oldicon[re] && dropItemResult == re))
                    {
                        GameObject FrontFx = MidHdList[re].transform.FindChild("AnimationEffect_EquipEmblem").gameObject;
                        // The effect child is looked up by the name given below, so each slot
                        // instantiates its effect once and reuses it on later redraws.
                        Transform oxname = FrontFx.transform.FindChild("zhuangpeiFx");
                        ParticleSystem zhuangpeiFx = null;
                        if (oxname == null)
                        {
                            zhuangpeiFx = ((GameObject)GameObject.Instantiate(zhuangpeiFxPrfb)).GetComponent<ParticleSystem>();
                            zhuangpeiFx.transform.parent = FrontFx.transform;
                            zhuangpeiFx.transform.localPosition = Vector3.zero;
                            zhuangpeiFx.transform.rotation = Quaternion.identity;
                            zhuangpeiFx.transform.localScale = Vector3.one;

                            zhuangpeiFx.name = "zhuangpeiFx";
                        }
                        else
                        {
                            zhuangpeiFx = oxname.GetComponent<ParticleSystem>();
                        }
                        if (zhuangpeiFx != null)
                        {
                            zhuangpeiFx.Stop();
                            zhuangpeiFx.Simulate(0f);
                            zhuangpeiFx.Play();
                        }
                    }
                }
            }
        }
        #endregion

        #region 属性菜单

        // One property row per entry of list_prop, with any extra rows hidden. prop_id is used
        // directly as an index into the description table.
        List<roleProp> tempList = NowShowHd.list_prop;
        for (i = 0; i < MidShuxin.Length; i++)
        {
            if (i < tempList.Count)
            {
                MidShuxin[i].gameObject.SetActive(true);
                int realid = (int)tempList[i].prop_id;
                string showname = equipDefine.prop_descrip_cn[realid];
                MidShuxin[i].SetShow(showname, tempList[i].prop_value.ToString());
            }
            else
            {
                MidShuxin[i].gameObject.SetActive(false);
            }
        }

        #endregion

        if (NowShowHd.skill != null && NowShowHd.skill.isOpen)
        {
            setLastBigFx(true);
        }
        else
        {
            setLastBigFx(false);
        }

        #region 文章图
        if (NowShowHd.skill != null)
        {
            if (wenzhangji)
            {
                // The skill icon switches to a gray copy of its atlas while the skill is not open.
                wenzhangji.atlas = lgAtlasMag.inst.GetThisAtlas(NowShowHd.skill.icon_atlas);
                if (!NowShowHd.skill.isOpen)
                {
                    wenzhangji.atlas = lgAtlasMag.transGrayAtlas(wenzhangji.atlas);
                }
                wenzhangji.spriteName = NowShowHd.skill.icon_spriteName;
            }

            qua = NowShowHd.skill.quality;
            atlasname = equipDefine.SkillQuality_Head_Edge[0];
            spriteName = equipDefine.SkillQuality_Head_Edge[qua];

            if (wenzhangjiBG)
            {
                wenzhangjiBG.atlas = lgAtlasMag.inst.GetThisAtlas(atlasname);
                wenzhangjiBG.spriteName = spriteName;
            }
            if (wenzhangjiName)
            {
                string temphintColor = string.Empty;
                if (!NowShowHd.skill.isOpen)
                {
                    temphintColor = UIStringMag.inst.UI_GrayColor;
                }
                else if (qua - 1 < UIStringMag.inst.UI_QualityFrontColor.Length)
                {
                    temphintColor = UIStringMag.inst.UI_QualityFrontColor[qua - 1];
                }
                wenzhangjiName.text = temphintColor + NowShowHd.skill.name + "[-]";
            }
        }
        #endregion
	}

    #region HdSkillBt

    /// <summary>
    /// Shows the hint only on the first press-down of a hold. CB_HdSkillBtPressUp clears the flag
    /// and hides the hint again.
    /// </summary>
    public void CB_HdSkillBtPressDown()
    {
        if (!b_isShowSkillInfo)
        {
            b_isShowSkillInfo = true;
            ShowHdSkillInfo(NowShowHd.skill);
        }
    }

    public void CB_HdSkillBtPressUp()
    {
        b_isShowSkillInfo = false;
        EndShowHdSkillInfo();
    }

    /// <summary>
    /// Fills the shared hint item from NoticeMsg with the skill name, the expanded description, the
    /// icon and the quality frame, and then shows it. A null skill shows nothing.
    /// </summary>
    private void ShowHdSkillInfo(skillData showskill)
    {
        if (showskill != null)
        {
            string showname = showskill.name;
            string showCont = SkillDesAddData(showskill, E_UiSkillGetDataType_.NowSkillData);
            lgInfoItem ShowSkillHelp = NoticeMsg.Ins.GetHdSkillHelp();
            ShowSkillHelp.SetShow(showname, showCont);
            ShowSkillHelp.SetShowIcon(showskill.icon_atlas, showskill.icon_spriteName);

            int qualityLev = showskill.quality;
            string atlasname = equipDefine.SkillQuality_Head_Edge[0];
            string spriteName = equipDefine.SkillQuality_Head_Edge[qualityLev];
            ShowSkillHelp.SetShowIcon2(atlasname, spriteName);           
            NoticeMsg.Ins.ShowHdSkillHelp(true);          
        }
    }

    private void EndShowHdSkillInfo()
    {
        NoticeMsg.Ins.ShowHdSkillHelp(false);
    }

    /// <summary>
    /// Splits the description on '@' and replaces each piece wrapped in angle brackets with a value
    /// from the skill. For example, "Deal @&lt;DamagePer&gt;@ more" splits into "Deal ",
    /// "&lt;DamagePer&gt;" and " more". A DamagePer value of 0.25 then becomes "25", and the other
    /// pieces are copied as they are.
    /// </summary>
    private string SkillDesAddData(skillData ShowThisSkill, E_UiSkillGetDataType_ thisType)
    {
        string ReallyCont = ShowThisSkill.describe;

        string[] tempCont = ReallyCont.Split(new char[] { '@' });
        string resultStr = string.Empty;
        string midStr = string.Empty;
        for (int i = 0; i < tempCont.Length; i++)
        {
            midStr = tempCont[i];
            if (midStr.StartsWith("<") && midStr.EndsWith(">"))
            {
                midStr = midStr.Remove(midStr.Length - 1, 1);
                midStr = midStr.Remove(0, 1);

                // For effecttype and impacttype the value is truncated to an int and used as an
                // index into a name table. If the tag holds both words, both names are appended.
                if (midStr.Contains("effecttype") || midStr.Contains("impacttype"))
                {
                    string ChangeStr = string.Empty;
                    int effectNum = (int)getSkillDesValue(ShowThisSkill, thisType, midStr);
                    if (midStr.Contains("effecttype"))
                    {
                        ChangeStr += strSkillDefine.des_shengXiaoType_cn[effectNum];
                    }
                    if (midStr.Contains("impacttype"))
                    {
                        ChangeStr += strSkillDefine.des_effect_impact_type_cn[effectNum];
                    }
                    resultStr += ChangeStr;
                }
                else if (midStr.Contains("DamagePer"))
                {
                    string ChangeStr = string.Empty;
                    float valuenum = getSkillDesValue(ShowThisSkill, thisType, midStr);
                    valuenum = valuenum * 100;
                    ChangeStr += valuenum.ToString();
                    resultStr += ChangeStr;
                }
                else
                {
                    float valuenum = getSkillDesValue(ShowThisSkill, thisType, midStr);
                    resultStr += valuenum.ToString();
                }

            }
            else
            {
                resultStr += midStr;
            }
        }
        return resultStr;
    }

    /// <summary>
    /// Chooses the value source by type: the current level, the next level or the next quality. Any
    /// other type returns 0.
    /// </summary>
    private float getSkillDesValue(skillData ShowThisSkill, E_UiSkillGetDataType_ Type, string strValue)
    {
        float valuenum = 0;

        if (Type == E_UiSkillGetDataType_.NowSkillData)
        {
            valuenum = ShowThisSkill.getCurValue(strValue);
        }
        else if (Type == E_UiSkillGetDataType_.NextLvlSkillData)
        {
            valuenum = ShowThisSkill.getNextLvlValue(strValue);
        }
        else if (Type == E_UiSkillGetDataType_.NextQualitySkillData)
        {
            valuenum = ShowThisSkill.getNextQualityValue(strValue);
        }
        return valuenum;
    }
    #endregion    

    #endregion

    #region ---当前选择菜单


    /// <summary>
    /// Returns the index in zhungbeHd of the first part whose data id matches, or -1 when no part
    /// matches. With duplicate ids, only the first one is ever found.
    /// </summary>
    private int getHdinfoInzhuangbe(int zhuangbeiId)
    {
        int thisid = -1;
        for (int i = 0; i < zhungbeHd.Count; i++)
        {
            if (zhungbeHd[i].dataRef.id == zhuangbeiId)
            {
                return i;
            }
        }
        return thisid;
    }
    #region 菜单刷新相关

    /// <summary>
    /// Fills the left detail panel for the selected part, or hides it and nulls NowShowHdPartInfo
    /// when nothing is selected. CB_UpHd and CB_Decompose both check that null.
    /// </summary>
    private void UpdataOneHdInfo()
	{
        if (NowChooseHdPartPosId != -1 && NowChooseHdPartPosId != -2)
        {
            DecomposeObj.GetComponent<BoxCollider>().enabled = true;
            DecomposeObj.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = NormalAtlas;
            DecomposeObj.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.EquipButtonTitle;

            // For a bag selection the position is clamped to the last row. For example, with 5
            // rows a stale position of 107 becomes 104, and the part shown is HdInBag[4].
            if (NowChooseHdPartPosId >= 100)
            {
                if (NowChooseHdPartPosId - 100 >= HdItemDataS.Count)
                {
                    NowChooseHdPartPosId = HdItemDataS.Count - 1 + 100;
                }

                NowShowHdPartInfo = HdInBag[NowChooseHdPartPosId - 100];
                NowChooseHdPartId = NowShowHdPartInfo.dataRef.id;
                setNowChoose(true);
            }
            else if (NowChooseHdPartPosId >= 0)
            {
                // Equipped parts can't be decomposed, so the decompose button loses its collider
                // and shows the gray atlas and a gray label.
                DecomposeObj.GetComponent<BoxCollider>().enabled = false;
                DecomposeObj.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = GrayAtlas;
                DecomposeObj.transform.FindChild("Label").GetComponent<UILabel>().text = "[C9C9C9]" + UIStringMag.inst.EquipButtonTitle;

                // A middle-slot selection is resolved by part id rather than slot index, because
                // slots are assigned by is_can_use_in_heraldry and not by list order.
                int hint_num = getHdinfoInzhuangbe(NowChooseHdPartId);
                if (hint_num > -1)
                {
                    NowShowHdPartInfo = zhungbeHd[hint_num];
                    NowChooseHdPartId = NowShowHdPartInfo.dataRef.id;
                }
                else
                {
                    NowChooseHdPartPosId = -1;
                    NowChooseHdPartId = -1;
                    Debug.Log("getHdinfoInzhuangbe get -1!!!");
                }
            }

            if (LHdIcon)
            {
                LHdIcon.gameObject.SetActive(true);
                LHdIcon.atlas = lgAtlasMag.inst.GetThisAtlas(NowShowHdPartInfo.dataRef.icon_atlas);
                LHdIcon.spriteName = NowShowHdPartInfo.dataRef.icon_spriteName;
            }

            int qua = NowShowHdPartInfo.dataRef.quality;
			string atlasname = equipDefine.InventoryQuality_Head_Edge[0];
			string spriteName = equipDefine.InventoryQuality_Head_Edge[qua];
			if (LHdQuality)
			{
                LHdQuality.gameObject.SetActive(true);
				LHdQuality.atlas = lgAtlasMag.inst.GetThisAtlas(atlasname);
				LHdQuality.spriteName = spriteName;
			}

			atlasname = equipDefine.InventoryQuality_Head_Bottom[0];
			spriteName = equipDefine.InventoryQuality_Head_Bottom[qua];

			if (LHdQualityBG)
			{
                LHdQualityBG.gameObject.SetActive(true);
				LHdQualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(atlasname);
				LHdQualityBG.spriteName = spriteName;
			}

            if (LHdName)
			{
                LHdName.gameObject.SetActive(true);
                string colo = string.Empty;
                if (qua - 1 < UIStringMag.inst.UI_QualityFrontColor.Length)
				{
					colo = UIStringMag.inst.UI_QualityFrontColor[qua - 1];
				}                
                LHdName.text = colo + NowShowHdPartInfo.NickName + "[-]";
			}

            List<roleProp> tempList = NowShowHdPartInfo.list_prop;
			for (int i = 0; i < Lshuxin.Length; i++)
			{
                if (i < tempList.Count)
				{                    
                    Lshuxin[i].gameObject.SetActive(true);
                    int realid = (int)tempList[i].prop_id;
                    string showname = equipDefine.prop_descrip_cn[realid];
                    Lshuxin[i].SetShow(showname, tempList[i].prop_value.ToString());
				}
				else
				{
                    Lshuxin[i].gameObject.SetActive(false);
				}
			}
        }
        else
        {
            NowShowHdPartInfo = null;
            if (LHdIcon)
            {
                LHdIcon.gameObject.SetActive(false);                
            }
            if (LHdQuality)
            {
                LHdQuality.gameObject.SetActive(false);
            }
            if (LHdQualityBG)
            {
                LHdQualityBG.gameObject.SetActive(false);
            }
            if (LHdName)
            {
                LHdName.gameObject.SetActive(false);
            }
            for (int i = 0; i < Lshuxin.Length; i++)
            {
                Lshuxin[i].gameObject.SetActive(false);
            }

        }
    }




    #endregion
    #endregion

    #region --------CB

    /// <summary>
    /// Entry point. HdId[0] is the dictionary key of the heraldry to show, and HdId[1] is its index
    /// in ChooseHdIdList. The show tween starts first, and its OnShowFinished callback builds the
    /// bag rows. Afterwards the caller's callback is sent true, and the caller's object and method
    /// name are stored in CB_zhunbeiobj and CB_zhunbeiFun.
    /// </summary>
    public void ZhunbeiHdMainUI(int[] HdId, GameObject CB_obj, string CB_Fun)
    {
        if (showUIScaleAnim)
        {
            showUIScaleAnim.onFinished = new UITweener.OnFinished(OnShowFinished);
            showUIScaleAnim.Play(true);
            showUIScaleAnim.Reset();
        }

        setLastBigFx(false);
        // Clears the old highlight while NowChooseHdPartPosId still holds the previous selection,
        // before it is reset below.
        setNowChoose(false);

        NowShowHdId = HdId[0];
        ChooseShowHdPosId = HdId[1];
        NowChooseHdPartPosId = -1;
        NowChooseHdPartId = -1;

        UpdataShowHdData();
        UpdataOneHdUI(false);
        CB_zhunbeiobj = CB_obj;
        CB_zhunbeiFun = CB_Fun;
        if (CB_obj != null && CB_Fun != string.Empty)
        {
            CB_obj.SendMessage(CB_Fun, true, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Reloads everything from godEquipSys and itemPackMgr: the shown heraldry, its equipped parts,
    /// the full list of heraldry keys and the sorted pack parts. Every change to a part is followed
    /// by a call here before redrawing.
    /// </summary>
    private void UpdataShowHdData()
    {
        int i = 0;
        zhungbeHd.Clear();

        NowShowHd = godEquipSys.Ins.dic_heraldrys[NowShowHdId];
        for (i = 0; i < NowShowHd.list_equip.Count; i++)
        {
            godEquipBase geb = NowShowHd.list_equip[i];
            this.zhungbeHd.Add(geb);            
        }

        // Sorting works on an index list, so SortBag can compare by position in this unsorted list
        // before HdInBag is filled.
        List<godEquipBase> tempHdInBag = itemPackMgr.Ins.getHeraldryListByID(NowShowHd);
        Dictionary<int, heraldryBase> dic_heraldrys = godEquipSys.Ins.dic_heraldrys;
        ChooseHdIdList = new List<int>(dic_heraldrys.Keys).ToArray();


        HdinBagShowIdList.Clear();
        for (i = 0; i < tempHdInBag.Count; i++)
        {
            HdinBagShowIdList.Add(i);
        }        
        SortBag(tempHdInBag);

        HdInBag.Clear();
        for (i = 0; i < HdinBagShowIdList.Count; i++)
        {
            godEquipBase temphd = tempHdInBag[HdinBagShowIdList[i]];
            this.HdInBag.Add(temphd);
        }

    }

    /// <summary>
    /// Orders the indexes by the slot that each part fits, ascending, so any negative result sorts
    /// first. Ties go to higher quality first and then to higher qualityLvl. For example, two parts
    /// for slot 0 with qualities 3 and 2 place the quality-3 part first.
    /// </summary>
    private void SortBag(List<godEquipBase> tempHdInBag)
    {
            HdinBagShowIdList.Sort(delegate(int r1, int r2)
            {
                int rComp = 0;
                int tempIndex1 = godEquipSys.Ins.is_can_use_in_heraldry(NowShowHd, tempHdInBag[r1], 0);
                int tempIndex2 = godEquipSys.Ins.is_can_use_in_heraldry(NowShowHd, tempHdInBag[r2], 0);
                if (tempIndex1 < tempIndex2)
                {
                    rComp = -1;
                }
                else if (tempIndex1 > tempIndex2)
                {
                    rComp = 1;
                }
                else if (tempHdInBag[r1].dataRef.quality < tempHdInBag[r2].dataRef.quality)
                {
                    rComp = 1;                
                }
                else if (tempHdInBag[r1].dataRef.quality > tempHdInBag[r2].dataRef.quality)
                {
                    rComp = -1;
                }
                else if (tempHdInBag[r1].qualityLvl < tempHdInBag[r2].qualityLvl)
                {
                    rComp = 1;                    
                }
                else if (tempHdInBag[r1].qualityLvl > tempHdInBag[r2].qualityLvl)
                {
                    rComp = -1;
                }                
                return rComp;
            });
    }

    /// <summary>
    /// A click on a new position selects it and starts the double-click window. A second click on
    /// the same position within DClickTime counts as a double click and moves the part. A double
    /// click on a bag row equips the part, and a double click on a middle slot takes the part off.
    /// </summary>
    public void ItemOnClick(int[] btid)
    {
        if (NowChooseHdPartPosId != btid[1])
        {
            SoundMag.Ins.Play("EUI13", false, PlayType.PT_Effect);
            setNowChoose(false);

            NowChooseHdPartPosId = btid[1];
            NowChooseHdPartId = btid[0];
            UpdataOneHdInfo();

            setNowChoose(true);
            useDClickTime = DClickTime;
        }
        else
        {
            if (btid[1] == -1 || btid[1] == -2)
            {
                SoundMag.Ins.Play("EUI13", false, PlayType.PT_Effect);
                return;
            }
            //防止點一次又觸發的情況
            if (useDClickTime <= 0)
            {
                useDClickTime = DClickTime;
                return;
            }
            useDClickTime = 0;
            //双击装备
            if (btid[1] >= 100)
            {
                moveHd = HdInBag[btid[1] - 100];
            }
            else
            {
                int hintnum = getHdinfoInzhuangbe(btid[0]);
                moveHd = zhungbeHd[hintnum];
            }
            DragInfo[0] = btid[0];
            DragInfo[1] = btid[1];
            int[] onClipItem = new int[2];
            // Builds a synthetic drop target. -2 is read by ItemOnDrop as a drop onto the equipped
            // area, and -1 as a drop into the bag.
            if (btid[1] >= 100)
            {
                onClipItem[0] = 0;
                onClipItem[1] = -2;
            }
            else
            {
                onClipItem[0] = 0;
                onClipItem[1] = -1;
            }
            ItemOnDrop(onClipItem);
        }
    }

    /// <summary>
    /// Starts a drag only from a real item and only once until ItemOnPressUp clears b_isDrag. It
    /// sets moveHd and DragInfo for ItemOnDrop, shows the floating icon and selects the dragged
    /// item.
    /// </summary>
    public void ItemOnDrag(int[] btid)
    {
        if (!b_isDrag)
        {
            if (btid[1] != -1 && btid[1] != -2)
            {
                b_isDrag = true;

                DragInfo = btid;

                if (btid[1] >= 100)
                {
                    moveHd = HdInBag[btid[1] - 100];
                }
                else
                {
                    int hintnum = getHdinfoInzhuangbe(btid[0]);
                    moveHd = zhungbeHd[hintnum];
                }
                if (moveIcon != null)
                {
                    int qua = moveHd.dataRef.quality;
                    string atlasname = equipDefine.InventoryQuality_Head_Bottom[0];
                    string spriteName = equipDefine.InventoryQuality_Head_Bottom[qua];

                    moveIcon.SetIMG(moveHd.dataRef.icon_atlas, moveHd.dataRef.icon_spriteName);
                    moveIcon.SetBG(atlasname, spriteName);

                    atlasname = equipDefine.InventoryQuality_Head_Edge[0];
                    spriteName = equipDefine.InventoryQuality_Head_Edge[qua];
                    moveIcon.SetFG(atlasname, spriteName);

                    string hint_coler = string.Empty;
                    if (qua - 1 < UIStringMag.inst.UI_QualityFrontColor.Length)
                    {
                        hint_coler = UIStringMag.inst.UI_QualityFrontColor[qua - 1];
                    }

                    string sname = hint_coler + moveHd.dataRef.name + "[-]";
                    if (moveHd.qualityLvl != 0)
                    {
                        moveIcon.SetName(sname, "+" + moveHd.qualityLvl.ToString());
                    }
                    else
                    {
                        moveIcon.SetName(sname);
                    }

                    moveIcon.Show(true);
                }
                if (movePanel)
                {
                    // The scroll panel is disabled during the drag so that moving the item does
                    // not also scroll the bag list. ItemOnPressUp enables it again.
                    movePanel.enabled = false;
                }
                if (NowChooseHdPartPosId != btid[1])
                {
                    setNowChoose(false);

                    NowChooseHdPartPosId = btid[1];
                    NowChooseHdPartId = moveHd.dataRef.id;
                    UpdataOneHdInfo();

                    setNowChoose(true);
                }

                if(HdSkillBt != null && HdSkillBt.collider != null)
                {
                	// The skill button's collider is turned off during the drag so that it cannot
                	// take the press. ItemOnPressUp turns it back on.
                	HdSkillBt.collider.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Toggles the highlight on the bag row or middle slot named by the current position, so it
    /// must be called before the position changes with false, and after the change with true. It
    /// also schedules a refresh on UpdatePanelCS.
    /// </summary>
    private void setNowChoose(bool ischoose)
    {
        if (NowChooseHdPartPosId != -1 && NowChooseHdPartPosId != -2)
        {
            if (NowChooseHdPartPosId >= 100)
            {
                lgHdItemData thissome = HdItemDataS[NowChooseHdPartPosId - 100];
                thissome.SetBeChoose(ischoose);
            }
            else if (NowChooseHdPartPosId >= 0)
            {
                lgHdItemData thissome = MidHdList[NowChooseHdPartPosId];
                thissome.SetBeChoose(ischoose);
            }
        }
        if (UpdatePanelCS)
        {
            UpdatePanelCS.SetUadateTime(UpdatePanelTime);
        }
    }

    /// <summary>
    /// Full refresh for outside callers. It replays the current effect, reloads the data and
    /// redraws the panel with the bag rows.
    /// </summary>
    public void UpdataPanelCSOnce()
    {
        if (UpdatePanelCS)
        {
            UpdatePanelCS.SetUadateTime(UpdatePanelTime);
        }
        if (NewTexiao != null)
        {
            ParticleSystem thisNew = NewTexiao.GetComponent<ParticleSystem>();
            thisNew.Play();
        }
        UpdataShowHdData();
        UpdataOneHdUI(true);
        UpdataOneHdInfo();

    }

    /// <summary>
    /// Applies a drop, or a synthetic drop from a double click, using DragInfo as the source. The
    /// source position decides the direction. A middle-slot source dropped onto the bag or onto -1
    /// takes the part off. A bag source dropped onto a slot or onto -2 puts the part on.
    /// </summary>
    public void ItemOnDrop(int[] btid)
    {
        //物品装备
        SoundMag.Ins.Play("EUI13", false, PlayType.PT_Effect);

        if (DragInfo[1] == -1 || DragInfo[1] == -2)
        {
            return;
        }
        //卸下装备
        if (DragInfo[1] < 100)
        {
            if ((btid[1] >= 100) || btid[1] == -1)
            {
                dropItemResult = -1;
                //从装备栏移除到物品栏
                int re = godEquipSys.Ins.ask_off_heraldry_parts(NowShowHd, moveHd, 0);
                // Any non-zero result aborts the take-off without a redraw. Only -1 shows a
                // notice.
                if (re != 0)
                {
                    if (re == -1)
                    {
                        NoticeMsg.Ins.CallNoticeMsg("DT90", 0);//"背包已满,无法卸下装备"
                    }
                    return;
                }
                UpdataShowHdData();

                setNowChoose(false);

                // After a take-off the selection moves to the last bag row. For example, with 6
                // parts in the bag afterwards it becomes 105.
                NowChooseHdPartPosId = 100 + HdInBag.Count - 1;
                NowChooseHdPartId = moveHd.dataRef.id;
                UpdataOneHdUI(true);

                setNowChoose(true);
            }
        }
        //穿上装备
        if (DragInfo[1] >= 100)
        {
            if ((btid[1] >= 0 && btid[1] < 100) || (btid[1] == -2))
            {
                //从物品栏移除到装备栏
                int re = godEquipSys.Ins.is_can_use_in_heraldry(NowShowHd, moveHd, 0);

				// A negative slot means the part cannot go on this heraldry, so the drop does
				// nothing. Otherwise the slot is kept in dropItemResult so that UpdataMidUI
				// replays the effect there.
				if (re >= 0)
				{
                    dropItemResult = re;

                    godEquipSys.Ins.ask_on_heraldry_parts(NowShowHd, moveHd, 0);
				}
				else
				{
                    dropItemResult = -1;
					return;
				}
                setNowChoose(false);

                NowChooseHdPartPosId = re;
                NowChooseHdPartId = moveHd.dataRef.id;

                setNowChoose(true);

                UpdataShowHdData();
				UpdataOneHdUI(true);


                dropItemResult = -1;

                // Notifies the object registered through SetCB_PutOnHd with the part that was put
                // on, after the panel has been redrawn.
                CB_PutOnHd(moveHd);
            }
        }
    }

    public void SetCB_PutOnHd(GameObject CB_obj, string CB_Fun)
    {
        CB_PutOnHdObj = CB_obj;
        CB_PutOnHdObjFun = CB_Fun;        
    }

    private void CB_PutOnHd(godEquipBase moveHd)
    {
        if (CB_PutOnHdObj != null && CB_PutOnHdObjFun != string.Empty)
        {
            CB_PutOnHdObj.SendMessage(CB_PutOnHdObjFun, moveHd, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Ends any drag. It hides the floating icon and turns the scroll panel and the skill button
    /// collider back on. The selection and DragInfo are left as they are.
    /// </summary>
    public void ItemOnPressUp(int[] btid)
    {
        b_isDrag = false;

        if (moveIcon != null)
        {
            moveIcon.Show(false);
        }
        if (movePanel)
        {
            movePanel.enabled = true;
        }


        if(HdSkillBt != null && HdSkillBt.collider != null)
        {
        	HdSkillBt.collider.enabled = true;
        }
    }

    /// <summary>
    /// Always destroys the current effect first. It creates a new one only when the shown heraldry
    /// is the one the player currently uses, as reported by GetPlayerUseHdId.
    /// </summary>
    private void UpdataQiyongBt()
    {
        int useId = GetPlayerUseHdId();
        ClearHdTexiao();
        if (useId == NowShowHdId)
        {
            QiyongBt.SetActive(false);
            XiexiaBt.SetActive(false);
            CreateHdTexiao();
        }
        else
        {
            QiyongBt.SetActive(false);
            XiexiaBt.SetActive(false);
        }
    }

    /// <summary>
    /// Returns -1 when the player uses no heraldry, which never equals a shown id because
    /// NowShowHdId comes from dic_heraldrys keys.
    /// </summary>
    private int GetPlayerUseHdId()
    {
        int result = -1;
        if (godEquipSys.Ins.curHeraldryBase != null)
        {
            result = godEquipSys.Ins.curHeraldryBase.refData.id;		
        }
        return result;
    }

    private void ClearHdTexiao()
    {
        if (NewTexiao != null)
        {
            NewTexiao.SetActive(false);
            NewTexiao.transform.parent = null;
            Destroy(NewTexiao);
            NewTexiao = null;
        }
    }
    /// <summary>
    /// Loads the prefab from Resources at TexiaoPath plus the heraldry's effect name. The prefab's
    /// local position and scale are reapplied after reparenting so that they hold under TexiaoRoot.
    /// An empty path or a missing root creates nothing.
    /// </summary>
    private void CreateHdTexiao()
    {
        if (TexiaoPath != string.Empty && TexiaoRoot != null)
        {
            string txname =  NowShowHd.refData.txxiao_limian;
            GameObject TempTexiao = Resources.Load(TexiaoPath + txname, typeof(GameObject)) as GameObject;
            if (TempTexiao != null)
            {
                NewTexiao = GameObject.Instantiate(TempTexiao) as GameObject;
                Vector3 NewPos = TempTexiao.transform.localPosition;
                Vector3 NewSca = TempTexiao.transform.localScale;
                NewTexiao.transform.parent = TexiaoRoot.transform;
                NewTexiao.transform.localPosition = NewPos;
                NewTexiao.transform.localScale = NewSca;
                ParticleSystem thisNew = NewTexiao.GetComponent<ParticleSystem>();
                thisNew.Play();
            }
        }
    }

    /// <summary>
    /// Sends the request between the loading indicator's start and stop calls, then updates the
    /// effect to match the new current heraldry.
    /// </summary>
    public void CB_QiyongBt()
    {
        Loading.Ins.StartLoading();
        godEquipSys.Ins.ask_use_cur_heraldry(NowShowHd);
        UpdataQiyongBt();
        Loading.Ins.StopLoading();
    }

    public void CB_XiexiaBt()
    {
        Loading.Ins.StartLoading();
        godEquipSys.Ins.ask_cancel_cur_heraldry(NowShowHd);
        UpdataQiyongBt();
        Loading.Ins.StopLoading();
    }

    /// <summary>
    /// Scans outward from ChooseShowHdPosId for the nearest heraldry, in each direction, that has
    /// equipped parts or parts in the pack. For example, from index 3, with index 2 empty and index
    /// 1 holding a part, FrontHdOpenId becomes 1.
    /// </summary>
    private void UpdataChooseShowHdBt()
    {
        int i = 0;
        FrontHdOpenId = -1;
        Dictionary<int, heraldryBase> dic_heraldrys = godEquipSys.Ins.dic_heraldrys;
        heraldryBase tempBase = new heraldryBase();
        int tempnum = 0;
        int tempnum2 = 0;
        for (i = ChooseShowHdPosId - 1; i >= 0; i--)
        {
            // ChooseHdIdList is built from this dictionary's keys in UpdataShowHdData, so each
            // lookup finds an entry as long as the dictionary is unchanged.
            dic_heraldrys.TryGetValue(ChooseHdIdList[i], out tempBase);
            tempnum = tempBase.list_equip.Count;
            tempnum2 = GetPlayerHdNumInPage(tempBase);
            if (tempnum > 0 || tempnum2 > 0)
            {
                FrontHdOpenId = i;
                break;
            }
        }

        NextHdOpenId = -1;
        for (i = ChooseShowHdPosId + 1; i < ChooseHdIdList.Length; i++)
        {
            dic_heraldrys.TryGetValue(ChooseHdIdList[i], out tempBase);
            tempnum = tempBase.list_equip.Count;
            tempnum2 = GetPlayerHdNumInPage(tempBase);
            if (tempnum > 0 || tempnum2 > 0)
            {
                NextHdOpenId = i;
                break;
            }
        }

        if (FrontHdOpenId >= 0)
        {
            LChooseShowHdBt.SetActive(false);
        }
        else
        {
            LChooseShowHdBt.SetActive(false);
        }

        if (NextHdOpenId >= 0)
        {
            RChooseShowHdBt.SetActive(false);
        }
        else
        {
            RChooseShowHdBt.SetActive(false);
        }
    }

    private int GetPlayerHdNumInPage(heraldryBase thisHd)
    {
        int result = 0;
        result = itemPackMgr.Ins.getHeraldryListByID(thisHd).Count;
        return result;
    }

    /// <summary>
    /// Jumps to FrontHdOpenId as computed by the last UpdataChooseShowHdBt, clears the part
    /// selection, reloads the data and redraws with the bag rows.
    /// </summary>
    public void CB_ChooseShowFrontHd()
    {
        if (ChooseShowHdPosId > 0)
        {
            Loading.Ins.StartLoading();
            setNowChoose(false);
            ChooseShowHdPosId = FrontHdOpenId;
            NowShowHdId = ChooseHdIdList[ChooseShowHdPosId];
            NowChooseHdPartPosId = -1;
            NowChooseHdPartId = -1;

            UpdataShowHdData();
            UpdataOneHdUI(true);
            Loading.Ins.StopLoading();
        }
    }

    /// <summary>
    /// Mirror of CB_ChooseShowFrontHd that jumps to NextHdOpenId.
    /// </summary>
    public void CB_ChooseShowNextHd()
    {
        if (ChooseShowHdPosId < (ChooseHdIdList.Length - 1))
        {
            Loading.Ins.StartLoading();
            setNowChoose(false);
            ChooseShowHdPosId = NextHdOpenId;
            NowShowHdId = ChooseHdIdList[ChooseShowHdPosId];
            NowChooseHdPartPosId = -1;
            NowChooseHdPartId = -1;

            UpdataShowHdData();
            UpdataOneHdUI(true);
            Loading.Ins.StopLoading();
        }
    }

    /// <summary>
    /// Requires a selected part in the detail panel, then hands the heraldry and the part to MyMag.
    /// </summary>
    public void CB_UpHd()
	{
        SoundMag.Ins.Play("EUI36", false, PlayType.PT_Effect);
        if (NowShowHdPartInfo == null)
		{
			NoticeMsg.Ins.CallNoticeMsg("DT86",0);
			return;
		}
        if (MyMag != null && NowShowHd != null)
		{
			if(NowChooseHdPartPosId != -1 || NowChooseHdPartId != -1)
			{
                MyMag.CB_UpHd(NowShowHd, NowShowHdPartInfo);
			}			
		}
	}
	
	/// <summary>
	/// Requires a selected part. When ReadEquipSetup returns 0, a confirmation panel is shown with
	/// DecomposeConfirm as its callback. Otherwise the decompose is confirmed straight away.
	/// </summary>
	public void CB_Decompose()
    {
		if (NowShowHdPartInfo == null)
		{
			NoticeMsg.Ins.CallNoticeMsg("DT86",0);
			return;
		}
        if (MyMag != null && NowShowHd != null)
		{
			if(NowChooseHdPartPosId != -1 || NowChooseHdPartId != -1)
			{
				SoundMag.Ins.Play("CUI1", false, PlayType.PT_Effect);
				if (HeroDecomposeMsg.Ins.ReadEquipSetup() == 0)
				{
					HeroDecomposeMsg.Ins.ShowDecomposePanel(DecomposeConfirm, Decompose_Type.EquipDecompose);
					HeroDecomposeMsg.Ins.SetText(UIStringMag.inst.Equiptitle, UIStringMag.inst.EquipSysTitle, UIStringMag.inst.EquipButtonTitle);
				}
				else
				{
					DecomposeConfirm(true);
				}
			}			
		}
	}

    public void DecomposeConfirm(bool IsConfirm)
	{
		if(IsConfirm)
		{
			Loading.Ins.StartLoading();
			// The callback is registered before the request is sent, so DecomposeCallback runs
			// when NoticeMsg reports the result.
			NoticeMsg.Ins.SetCallbackNoticMsg(DecomposeCallback);
            godEquipSys.Ins.ask_resolve_godEquip(NowShowHdPartInfo);
		}
	}
	
	/// <summary>
	/// On success it destroys every bag row so that UpdataBagList rebuilds them from the reloaded
	/// data, then keeps the selection on the same row when it still exists.
	/// </summary>
	public void DecomposeCallback(bool isOk)
	{
		if(isOk)
		{
            for (int i = 0; i < HdItemDataS.Count; i++)
            {
                lgHdItemData hd = HdItemDataS[i];
                hd.gameObject.SetActive(false);
                hd.gameObject.transform.parent = null;
                Destroy(hd.gameObject);            
            }
            HdItemDataS.Clear();

            UpdataShowHdData();
			UpdataBagList();


            if (NowChooseHdPartPosId - 100 < HdItemDataS.Count)
            {
                setNowChoose(true);
                UpdataOneHdInfo();
            }
            else if (NowChooseHdPartPosId - 100 >= HdItemDataS.Count)
            {
                // When the selected row is gone the selection steps back one row. For example,
                // removing the last of 5 rows moves 104 to 103, while removing the only row gives
                // 99, which is below 100 and clears the selection to -1.
                NowChooseHdPartPosId--;
                if (NowChooseHdPartPosId - 100 >= 0)
                {
                    setNowChoose(true);
                }
                else
                {
                    NowChooseHdPartPosId = -1;
                }
                UpdataOneHdInfo();
            }
        }
	}

	#endregion

    /// <summary>
    /// 右側滑動欄
    /// </summary>
    private void Update()
    {
        // Shows the scroll hint sprites on the two pivots according to the scroll bar. Both are
        // hidden when the bar size is above 0.9. Near the start only the right one shows, near the
        // end only the left one shows, and in between both show.
        if (PositionBar && RPivot && LPivot)
        {
            if (PositionBar.barSize > 0.9f)
            {
                if (RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
                {
                    RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
                }
                if (LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
                {
                    LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
                }
            }
            else if (PositionBar.scrollValue < 0.1f)
            {
                if (!RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
                {
                    RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
                }
                if (LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
                {
                    LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
                }
            }
            else if (PositionBar.scrollValue > 0.9f)
            {
                if (RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
                {
                    RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
                }
                if (!LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
                {
                    LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
                }
            }
            else
            {
                if (!RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
                {
                    RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
                }
                if (!LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
                {
                    LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
                }
            }
        }

        // Counts down the double-click window that ItemOnClick checks.
        if (useDClickTime > 0)
        {
            useDClickTime -= Time.deltaTime;
        }
    }
}
