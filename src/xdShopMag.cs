/*
 * shopItemDb is a plain record for one recharge goods entry. xdShopMgr is the shop panel. Awake
 * wires the dark screen, the type switch and the page arrows to methods through UIButtonMessage,
 * removes the placeholder children of shopBoard, hides the panel and sets Inst. showShop(true)
 * plays the open tween, shows the recharge page, refreshes VIP progress, and either builds the
 * cells once or refreshes them; Update then reveals the cells one at a time. Closing runs _Havest
 * when it applies, hides the cells and deactivates the panel when the tween ends. The second part
 * pages through VIP privilege content, keeping the page index from 0 to 15.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 物品类
/// </summary>
public class shopItemDb
{
    public int id;
    /// <summary>
    /// 可获得的资源数量
    /// </summary>
    public int ziyuanshu;
    /// <summary>
    /// 花费的人民币数量
    /// </summary>
    public float renmingbi;
    /// <summary>
    /// 是否关闭相应条目
    /// </summary>
    public bool closeItem;
    /// <summary>
    /// 资源类型枚举
    /// </summary>
    public enuShopZiyuanType type;
    /// <summary>
    /// 额外赠送多少百分比
    /// </summary>
    public float dazhebaifenbi;
    public string bgName = string.Empty;
    public string name;
    public string goods_no;
    /// <summary>
    /// Sort key for display order. Larger values are placed first.
    /// </summary>
    public int index_in_app;
    /// <summary>
    /// Stored as a string and parsed with int.Parse in xdShopItem.init when the bonus badge is
    /// chosen, so it must be numeric there.
    /// </summary>
    public string First_Recharge_Bouns;
	/// <summary>
	/// The value "0" selects the percent-only badge and an empty label. Any other value enables the
	/// first-recharge badge and, for the yk item, is shown as label text.
	/// </summary>
	public string backUp = string.Empty;
}

public class xdShopMgr : MonoBehaviour
{
    public xdShopCloseEvent closeBtn;

    public GameObject darkScreen;
    public GameObject shopItemModule;
    /// <summary>
    /// 使用内容的图集名字
    /// </summary>
    public string useAtlasName;

    /// <summary>
    /// Filled together with ItemsList, so the same index refers to the same cell in both lists. An
    /// empty list means the cells have not been built yet.
    /// </summary>
    List<xdShopItem> shopItemList = new List<xdShopItem>(0);
    public TweenScale scaleAnim;
	
	public Havest _Havest;
	
	
	
	public GameObject yekaHelp;
	
	
	public shopType _shoptype;
	
	public GameObject shopGob, vipGob;
	public GameObject ChangeTypeButton;
	                    
    public UIGrid shopBoard;
	public bool NowOpen;
	
	
	
	/// <summary>
	/// True while the staggered reveal in Update is running. Open sets it and close clears it.
	/// </summary>
	private bool TestGoin;
	/// <summary>
	/// Seconds between two cell reveals.
	/// </summary>
	public float midtime = 0.01f;
	private float time;
	
	List<GameObject> ItemsList = new List<GameObject>(); 
	
	/// <summary>
	/// Index of the next cell in ItemsList to reveal.
	/// </summary>
	private int nowID;

    void Awake()
    {
        darkScreen.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        darkScreen.GetComponent<UIButtonMessage>().functionName = "CloseShop";
        darkScreen.GetComponent<UIButtonMessage>().target = gameObject;
		
		
		ChangeTypeButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        ChangeTypeButton.GetComponent<UIButtonMessage>().functionName = "ChangeType";
        ChangeTypeButton.GetComponent<UIButtonMessage>().target = gameObject;
		
		
		
		
		
		
		
		LeftPage.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        LeftPage.GetComponent<UIButtonMessage>().functionName = "FrontPage";
        LeftPage.GetComponent<UIButtonMessage>().target = gameObject;
		
		RightPage.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        RightPage.GetComponent<UIButtonMessage>().functionName = "NextPage";
        RightPage.GetComponent<UIButtonMessage>().target = gameObject;

        // Destroy is deferred to the end of the frame, so childCount stays the same while this
        // loop removes each placeholder child.
        for (int i = 0; i < shopBoard.transform.childCount; i++)
        {
            Transform progress = shopBoard.transform.GetChild(i);
            GameObject.Destroy(progress.gameObject);
        }

        scaleAnim = this.GetComponent<TweenScale>();
        this.gameObject.SetActive(false);

        darkScreen.SetActive(false);
		
		_shoptype = shopType.chongzhi;
        Inst = this;
    }

    // Use this for initialization
    void Start() { }

    void OnDestroy()
    {
        Inst = null;
        shopItemModule = null;
		
		NowOpen = false;
    }

    void reloadShopItem()
    {
        // Cell positions are set by hand below rather than through the grid component.
        shopBoard.enabled = false;

        var dic = goodsDB.Ins.dic_RMBGoods;
        var keys = new List<int>();

        foreach (var item in dic)
        {
            shopItemDb db = item.Value;
            keys.Add(db.index_in_app);
        }

        // Sorts in descending order, so keys 3, 1, 2 become 3, 2, 1.
        keys.Sort((int r1, int r2) =>
        {
            int result = 0;
            if (r1 == r2)
            {
                result = 0;
            }
            else if (r1 < r2)
            {
                result = 1;
            }
            else if (r1 > r2)
            {
                result = -1;
            }
            return result;
        });

		shopItemDb cfg_item = null;
		
		for(int i = 0;i < keys.Count; i++)
        {
			// Takes the first entry whose index_in_app matches. If two entries share an index, the
			// first is placed twice and the other never appears.
			foreach(var find_item in dic)
			{
				shopItemDb find_db = find_item.Value;
				if(find_db.index_in_app == keys[i])
				{
					cfg_item = find_db;
					break;
				}
			}
			
			if (cfg_item != null && cfg_item.closeItem == false)
            {
                GameObject newItem = (GameObject)Instantiate(shopItemModule);
                var scale = newItem.transform.localScale;
                newItem.transform.parent = shopBoard.transform;
                newItem.transform.localScale = scale;
                float itemWidth = shopBoard.cellWidth;
                float itemHight = shopBoard.cellHeight;
                float z = shopItemModule.transform.localPosition.z;

                // Cells are laid out in two rows, filled column by column. i=0 goes to (0,0), i=1
                // to (0,-h), i=2 to (w,0) and i=3 to (w,-h). Because i also counts closed items, a
                // closed item leaves an empty slot.
                int xPos = i / 2;
                int yPos = i % 2;
                Vector3 pos = new Vector3(xPos * itemWidth, -yPos * itemHight, z);
                newItem.transform.localPosition = pos;

                newItem.name = shopItemModule.name + i;
               

                xdShopItem ITEM = newItem.transform.Find("BuyGem/Shop_Cost").gameObject.GetComponent<xdShopItem>();
                shopItemList.Add(ITEM);
                ITEM.init(cfg_item, newItem, useAtlasName);
				
				
				
				if(cfg_item.id != ShopSys.Ins.yk_id)
				{
					// The label is cleared whenever ShopSys returns goods info for this id.
					if(ShopSys.Ins.get_goods_info(cfg_item.id) != null || (ShopSys.Ins.get_goods_info(cfg_item.id) != null && ShopSys.Ins.get_goods_info(cfg_item.id).buy_times > 0))
					{
						newItem.transform.Find("BuyGem/Label_GemNumber").GetComponent<UILabel>().text = string.Empty;
					}
					
					newItem.transform.FindChild("BuyGem/BT_Info").gameObject.SetActive(false);
					newItem.transform.FindChild("BuyGem/BG_Tips").gameObject.SetActive(false);
				}
				else{
					// The yk item's info button is wired to OpenYekaHelp but stays hidden here.
					newItem.transform.FindChild("BuyGem/BT_Info").GetComponent<UIButtonMessage>().functionName = "OpenYekaHelp";
		            newItem.transform.FindChild("BuyGem/BT_Info").GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		            newItem.transform.FindChild("BuyGem/BT_Info").GetComponent<UIButtonMessage>().target = gameObject;
					newItem.transform.FindChild("BuyGem/BT_Info").gameObject.SetActive(false);
				}
				
				// Cells start hidden, and Update reveals them in order.
				newItem.SetActive(false);
				ItemsList.Add(newItem);
            }
        }
    }
	
	

    public void showShop(bool open)
    {
		NowOpen = open;
		if(open)
		{
			nowID = 0;
			TestGoin = true;
		}
        if (open)
        {
            // Dropping onFinished stops a ClosePanel left over from the last close from firing
            // when the open tween ends.
            scaleAnim.onFinished = null;
            scaleAnim.Play(true);
            scaleAnim.Reset();
            this.gameObject.SetActive(true);
			
			_shoptype = shopType.chongzhi;
			
			ChangeTypeButton.transform.FindChild("Label").GetComponent<UILabel>().text =UIStringMag.inst.Vip;
			SetVipInformation();
			
			shopGob.SetActive(true);
			vipGob.SetActive(false);
		
            darkScreen.SetActive(true);
        }
        if (!open)
        {
			
			// _Havest runs only while jisuanActive is true. ClosePanel clears it once the close
			// tween finishes.
			if(_Havest != null && ShopSys.Ins.yk.jisuanActive())
			{
				_Havest();
			}
			
			
			TestGoin = false;
			nowID = 0;
			HideItems();
			
            scaleAnim.onFinished = ClosePanel;
            scaleAnim.Play(false);
            scaleAnim.Reset();

            
        }
		
		
	
        if (open)
        {
            // The first open builds the cells. Later opens only refresh their labels.
            if (shopItemList.Count < 1)
            {
                reloadShopItem();
            }
            else
            {
				UpdataziyuanLb();
            }
        }
    }
	
	public void UpdataziyuanLb()
	{
		for(int i = 0; i < shopItemList.Count;i++)
		{
			shopItemList[i].UpdataziyuanLb();
		}
	}
	
	
	

    void ClosePanel(UITweener tween)
    {
        this.gameObject.SetActive(false);
        darkScreen.SetActive(false);
		_Havest = null;
    }
	
	void HideItems()
	{
		for(int i = ItemsList.Count - 1;i >= 0;--i)
		{
			ItemsList[i].SetActive(false);
		}
	}
	

    // Update is called once per frame
    void Update() 
	{
		// Reveals one cell per midtime while there are cells left to show.
		if(TestGoin && shopItemList.Count > 0)
		{
			time += Time.deltaTime;
			if(nowID < shopItemList.Count && time >= midtime)
			{
				ItemsList[nowID].gameObject.SetActive(true);
				nowID ++;
				time = 0;
			}
			if(nowID > shopItemList.Count)
			{
				TestGoin = false;
			}
		}
		
		
		// Slides VipGrid from VipContentStart to VipContentPosition over MoveTime seconds, with
		// NowTime/MoveTime as the lerp factor. When time runs out, the middle badge is updated to
		// NowCount.
		if(move)
		{
			if(NowTime < MoveTime)
			{
				
				NowTime += Time.deltaTime;
				float Now = NowTime/MoveTime;
				
				Vector3 temp = VipGrid.transform.localPosition;
				temp.x = Mathf.Lerp(VipContentStart,VipContentPosition,Now);
				VipGrid.transform.localPosition = temp;
			}
			else{
				SetVipSprite(NowCount,MidVip_LeftSprite,MidVip_RightSprite);
				move = false;
				NowTime = 0;
			}
		}
    }
	
	/// <summary>
	/// Called through the hidden BT_Info button. Each opening rewires both the backdrop and
	/// BT_Close to CloseYekaHelp and refills the two help labels.
	/// </summary>
	void OpenYekaHelp()
	{
		yekaHelp.SetActive(true);
		yekaHelp.transform.FindChild("Scale").GetComponent<UITweener>().Play(true);
		yekaHelp.transform.FindChild("Scale").GetComponent<UITweener>().Reset();
		yekaHelp.transform.FindChild("Scale").GetComponent<UITweener>().onFinished = null;
		
		yekaHelp.transform.GetComponent<UIButtonMessage>().functionName = "CloseYekaHelp";
		yekaHelp.transform.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		yekaHelp.transform.GetComponent<UIButtonMessage>().target = gameObject;
		
		yekaHelp.transform.FindChild("Scale/BT_Close").GetComponent<UIButtonMessage>().functionName = "CloseYekaHelp";
		yekaHelp.transform.FindChild("Scale/BT_Close").GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		yekaHelp.transform.FindChild("Scale/BT_Close").GetComponent<UIButtonMessage>().target = gameObject;
		
			yekaHelp.transform.FindChild("Scale/Panel_Content/Label_Brief").GetComponent<UILabel>().text = UIStringMag.inst.yekaHelp1;
			yekaHelp.transform.FindChild("Scale/Panel_Content/Label_Reward").GetComponent<UILabel>().text = UIStringMag.inst.yekaHelp2;
		
	}
	
	/// <summary>
	/// Deactivation is deferred to CloseYekaCallBack, which runs when the shrink tween finishes.
	/// </summary>
	void CloseYekaHelp()
	{
		yekaHelp.transform.FindChild("Scale").GetComponent<UITweener>().Play(false);
		yekaHelp.transform.FindChild("Scale").GetComponent<UITweener>().Reset();
		yekaHelp.transform.FindChild("Scale").GetComponent<UITweener>().onFinished = CloseYekaCallBack;
	}
	
	
	void CloseYekaCallBack(UITweener tween)
	{
		yekaHelp.SetActive(false);
	}
	
	/// <summary>
	/// Handler for the dark screen. It follows the same steps as showShop(false), except that it
	/// does not reset NowOpen.
	/// </summary>
	void CloseShop()
	{
		if(_Havest != null && ShopSys.Ins.yk.jisuanActive())
		{
			_Havest();
		}
		
		
		TestGoin = false;
		nowID = 0;
		HideItems();
			
        scaleAnim.onFinished = ClosePanel;
        scaleAnim.Play(false);
        scaleAnim.Reset();
	}

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. The getter's check uses UnityEngine.Object's bool
    /// conversion, which is false for both null and destroyed objects.
    /// </summary>
    public static xdShopMgr Inst = null;
    public static xdShopMgr inst
    {
        get
        {
            if (Inst == false)
            {
                xdShopMgr temp = new xdShopMgr();
                Inst = temp;
            }
            return Inst;
        }
    }
	
//--------------------------------------------------
	
	
	public UILabel Lab_GemNum;
	
	public GameObject LeftPage;
	public GameObject RightPage;
	
	public UISlider VipSlider;
	public UILabel VipSliderNumber;
	
	public GameObject IMG_VIP0;
	public UILabel Lab_TXT;
	public UILabel Lab_TxT2;
	
	public GameObject VIP1;
	
	
	public float MoveTime = 0.1f;
	
	public GameObject VipContentPrefab;
	public GameObject VipGrid;
	
	public GameObject Panel_Content;
	public UIScrollBar Judegebar;
	
	float NowTime;
	
	public UISprite LeftVip_LeftSprite;
	public UISprite LeftVip_RightSprite;
	public UISprite RightVip_LeftSprite;
	public UISprite RightVip_RightSprite;
	public UISprite MidVip_LeftSprite;
	public UISprite MidVip_RightSprite;
	float StartPosition;
	int NowCount;
	
	bool InitVip;
	
	bool move;
	
	float VipContentPosition;
	
	float VipContentStart;
	
	List<GameObject> VipContents = new List<GameObject>();
	
	
	/// <summary>
	/// Resets InitVip so that the next switch to the tequan page zeroes the page index and snaps
	/// the grid back.
	/// </summary>
	public void re_login_game()
	{
		InitVip = false;
	}
	
	
	void FrontPage()
	{
		if(NowCount > 0)
		{
			NowCount--;
			
			SetVipContent(NowCount);
		}
	}
	
	void NextPage()
	{
		if(NowCount < 15)
		{
			NowCount++;
			
			SetVipContent(NowCount);
		}
	}
	
	/// <summary>
	/// Sets the slide target to -NowCount * cellWidth; for example, page 3 with cellWidth 200
	/// targets -600. The start is read from the current x, so a click in mid-slide continues from
	/// where the grid is. The left arrow is hidden on page 0 and the right arrow on page 15.
	/// </summary>
	void SetVipContent(int _NowCount)
	{
		if(_NowCount < 0 || _NowCount > 15)
		{
			return;
		}
		
		NowCount = _NowCount;			
		NowTime = 0.0f;
		VipContentStart = VipGrid.transform.localPosition.x;
		
		VipContentPosition = -(NowCount) * VipGrid.GetComponent<UIGrid>().cellWidth;
		move = true;
	
		if(_NowCount == 0)
		{
			RightPage.SetActive(true);
			LeftPage.SetActive(false);
		}
		else if(_NowCount == 15)
		{
			LeftPage.SetActive(true);
			RightPage.SetActive(false);
		}
		else 
		{
			LeftPage.SetActive(true);
			RightPage.SetActive(true);
		}
	}
	
	
	/// <summary>
	/// Builds one entry per Vip_Messages item, and only while the list is empty. repositionNow lets
	/// UIGrid lay the entries out.
	/// </summary>
	void InitVipContent()
	{
		if(VipContents.Count == 0)
		{
			for(int i = 0; i < VIP_pcfg.ins.Vip_Messages.Count;i++)
			{
				GameObject _VipContent = GameObject.Instantiate(VipContentPrefab) as GameObject;
				
				_VipContent.transform.parent = VipGrid.transform;
				
				_VipContent.transform.localPosition = Vector3.zero;
				
				_VipContent.transform.localScale = Vector3.one;
				
			
				string explain = VIP_pcfg.ins.Vip_Messages[i].description;
				_VipContent.transform.FindChild("Lab_VIPRgihts").GetComponent<UILabel>().text = explain;
				
				VipContents.Add(_VipContent);
			}
			
			VipGrid.GetComponent<UIGrid>().repositionNow = true;
		}
	}
	
	
	/// <summary>
	/// Toggles between the recharge and tequan pages. The first switch to tequan zeroes the page
	/// and badge and snaps the grid's x to 0, then every switch slides to Vip_Msg.ins.VipLevel.
	/// </summary>
	void ChangeType()
	{
		if(_shoptype == shopType.tequan)
		{
			_shoptype = shopType.chongzhi;
			
			ChangeTypeButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.Vip;
			
			
			shopGob.SetActive(true);
			vipGob.SetActive(false);
		}
		else if(_shoptype == shopType.chongzhi)
		{
			_shoptype = shopType.tequan;
			
			ChangeTypeButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.Chongzhi;
			
			
			InitVipContent();
			
			if(!InitVip)
			{
				InitVip = true;
				NowCount = 0;
				
				SetVipSprite(0,MidVip_LeftSprite,MidVip_RightSprite);
				VipGrid.transform.localPosition = new Vector3(0,VipGrid.transform.localPosition.y,VipGrid.transform.localPosition.z);
				
				LeftPage.SetActive(false);
			}
			
			StartPosition = VipGrid.transform.localPosition.x;
			
			vipGob.SetActive(true);
			shopGob.SetActive(false);
			
			
			SetVipContent(Vip_Msg.ins.VipLevel);
		}
	}
	
	
	/// <summary>
	/// Levels 0 to 9 use a single digit sprite. Larger levels are split into two digits, so 12
	/// shows Pic_String(1) on the left and Pic_String(2) on the right.
	/// </summary>
	public void SetVipSprite(int Vip,UISprite Left,UISprite Right)
	{
		if(Vip >= 0 && Vip <= 9)
		{
			Left.gameObject.SetActive(true);
			Right.gameObject.SetActive(false);
			Left.spriteName = UIStringMag.inst.Pic_String(Vip);
		}
		else
		{
			Left.gameObject.SetActive(true);
			Right.gameObject.SetActive(true);
			int _Vip = Vip % 10;
			Right.spriteName = UIStringMag.inst.Pic_String(_Vip);
			
			int __Vip = Vip / 10;
			Left.spriteName = UIStringMag.inst.Pic_String(__Vip);
		}
	}
	
	
	/// <summary>
	/// Below level 15, progress is measured from the current level's threshold to the next. For
	/// example, thresholds 100 and 300 with buy_rmb 160 give "60/200", a slider of 0.3 and 140 in
	/// Lab_GemNum. From level 15 up, the max-level text and a full slider are shown.
	/// </summary>
	public void SetVipInformation()
	{
		if(Vip_Msg.ins.VipLevel < 15)
		{
			Lab_GemNum.gameObject.SetActive(true);
			
			IMG_VIP0.SetActive(true);
			VIP1.SetActive(true);
			
			int NeedGem = Vip_Msg.ins.GetVip_NeedDiamond();
			
			SetVipSprite(Vip_Msg.ins.VipLevel,LeftVip_LeftSprite,LeftVip_RightSprite);
			SetVipSprite(Vip_Msg.ins.VipLevel + 1,RightVip_LeftSprite,RightVip_RightSprite);
			
			Lab_GemNum.text = (NeedGem - rewardMgr.Ins.buy_rmb).ToString();
			
			VipSliderNumber.text = (rewardMgr.Ins.buy_rmb - Vip_Msg.ins.GetNowVip_NeedDiamond()).ToString() + "/" + (NeedGem - Vip_Msg.ins.GetNowVip_NeedDiamond()).ToString();
			
			if(NeedGem != 0)
			{
				VipSlider.sliderValue = (float)(rewardMgr.Ins.buy_rmb - Vip_Msg.ins.GetNowVip_NeedDiamond()) / (float)(NeedGem - Vip_Msg.ins.GetNowVip_NeedDiamond());
			}
			else 
			{
				VipSlider.sliderValue = 0;
			}
			
			Lab_TXT.text = UIStringMag.inst.ZaiChongzhi;
			Lab_TxT2.text = UIStringMag.inst.ComeBe;
		}
		else
		{
			Lab_GemNum.gameObject.SetActive(false);
			
			IMG_VIP0.SetActive(false);
			VIP1.SetActive(false);
			
			SetVipSprite(Vip_Msg.ins.VipLevel,LeftVip_LeftSprite,LeftVip_RightSprite);
			
			VipSliderNumber.text = string.Empty;
			
			Lab_TXT.text = UIStringMag.inst.Max_Level;
			Lab_TxT2.text = string.Empty;

			VipSlider.sliderValue = 1;
		}
	}

}
