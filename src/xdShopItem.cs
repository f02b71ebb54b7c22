/*
 * Drives one recharge shop cell. Awake finds the cell's labels and sprites two levels up and
 * records the button's original atlas, sprite and price text. init then fills the bonus badge from
 * a shopItemDb and, for the yk item, records the gem and background sprites so they can be grayed
 * later. UpdataziyuanLb refreshes the text and calls SetGraybt or SetNBt. btstate starts at 0, so
 * whichever of these runs first does its work, and after that each one acts only when the state
 * changes. OnClick either shows a notice or requests a purchase, and it registers UpdateShopItem
 * with orderMgr as the follow-up.
 */
using UnityEngine;

public class xdShopItem : MonoBehaviour {
    GameObject board;
    UISprite bg;
    UISprite bgSmall;
	
	UISprite zensongBg;
    UILabel zengsongLb, ziyuanLb, rmbLb;

    shopItemDb db;
		
	public UISprite BTBg;
	public UILabel qian;
	string qianstr = string.Empty;
	
	
	UIAtlas BtBgatlas;
	string BtBgSpritename = string.Empty;
	
	UIAtlas yuekaAtlas;
	
	UIAtlas BGAtlas;
	
	string yuekaSpritename = string.Empty; 
	
	string BGSpritename = string.Empty;
	
	int btstate;
	
    public void init(shopItemDb itemDb,GameObject parent,string atlasName)
    {
        db = itemDb;
        board = parent;
		// When backUp is "0", only the percent badge is shown. Otherwise the first-recharge bonus
		// is shown until ShopSys reports buy_times > 0 for this id.
		if(itemDb.backUp == "0")
		{
			// A value of 20, for example, displays ZengSong, a line break and "20%". A value at or
			// below 0.1 hides both the label and its background.
			if(itemDb.dazhebaifenbi > 0.1f)
	        {
	            zengsongLb.text = UIStringMag.inst.ZengSong+"\r\n"+ itemDb.dazhebaifenbi+"%";
	        }
	        else
	        {
	            zengsongLb.gameObject.SetActive(false);
				zensongBg.gameObject.SetActive(false);
	        }
		}
		else 
		{
			if(ShopSys.Ins.get_goods_info(itemDb.id) != null && ShopSys.Ins.get_goods_info(itemDb.id).buy_times > 0)
			{
				if(itemDb.dazhebaifenbi > 0.1f)
	            {
	                zengsongLb.text = UIStringMag.inst.ZengSong +"\r\n"+ itemDb.dazhebaifenbi+"%";
	            }
	            else
	            {
	                zengsongLb.gameObject.SetActive(false);
					 zensongBg.gameObject.SetActive(false);
	            }
			}
			else
			{
				zengsongLb.text = UIStringMag.inst.ShouChong + "\r\n"+ itemDb.First_Recharge_Bouns+UIStringMag.inst.Bei;
				// int.Parse throws on a non-numeric First_Recharge_Bouns. A parsed 0 hides the
				// badge even though its text was already set.
				int getinFo = int.Parse(itemDb.First_Recharge_Bouns);
				if(getinFo == 0)
				{
					zengsongLb.gameObject.SetActive(false);
					 zensongBg.gameObject.SetActive(false);
				}
			}
		}
		

        
		// This component sits on BuyGem/Shop_Cost, so its parent is BuyGem, and IMG_Gem and BG
		// resolve to the cell's own sprites. They are recorded here because SetGraybt and SetNBt
		// swap them later.
		if(itemDb.id == ShopSys.Ins.yk_id)
		{
					
			yuekaAtlas = transform.parent.FindChild("IMG_Gem").GetComponent<UISprite>().atlas;
			yuekaSpritename = itemDb.bgName;
			BGAtlas = transform.parent.FindChild("BG").GetComponent<UISprite>().atlas;
			BGSpritename = transform.parent.FindChild("BG").GetComponent<UISprite>().spriteName;
			
			zengsongLb.gameObject.SetActive(false);
			zensongBg.gameObject.SetActive(false);
		}
		UpdataziyuanLb();
        bgSmall.spriteName = itemDb.bgName;
    }
	public void UpdataziyuanLb()
	{
		if(db.id == ShopSys.Ins.yk_id)
		{
			// A day count of 0 or more shows the remaining days and grays the cell. A negative
			// count shows backUp (or nothing when it is "0") and restores the normal look.
			int day = ShopSys.Ins.yk.GetActiveDay();
						
			if(day >= 0)
			{
				ziyuanLb.text = UIStringMag.inst.s_youxiaoqi+day.ToString()+UIStringMag.inst.s_tian;
				SetGraybt();
			}
			else 
			{
				if(db.backUp == "0")
				{
					ziyuanLb.text = string.Empty;
				}
				else 
				{
					ziyuanLb.text = db.backUp;
				}
					
				SetNBt();
			}
			zengsongLb.gameObject.SetActive(false);
			zensongBg.gameObject.SetActive(false);
			
		}
		else 
		{
			ziyuanLb.text = string.Empty;
			if(db.backUp == "0")
			{
				if(db.dazhebaifenbi > 0.1f)
		        {
		            zengsongLb.text = UIStringMag.inst.ZengSong + "\r\n"+ db.dazhebaifenbi+"%";
		        }
		        else
		        {
		            zengsongLb.gameObject.SetActive(false);
					zensongBg.gameObject.SetActive(false);
		        }
				
			}
			else 
			{
				if(ShopSys.Ins.get_goods_info(db.id) != null && ShopSys.Ins.get_goods_info(db.id).buy_times > 0)
				{
					if(db.dazhebaifenbi > 0.1f)
		            {
		                zengsongLb.text = UIStringMag.inst.ZengSong + "\r\n"+ db.dazhebaifenbi+"%";
		            }
		            else
		            {
		                zengsongLb.gameObject.SetActive(false);
						zensongBg.gameObject.SetActive(false);
		            }
				}
				else
				{
					zengsongLb.text = UIStringMag.inst.ShouChong+ "\r\n"+ db.First_Recharge_Bouns+UIStringMag.inst.Bei;
				}
			}
			
			SetNBt();
		}
	}
	
	
	/// <summary>
	/// Wraps the price and button texts in UI_GrayColor with a closing "[-]" and swaps in gray
	/// atlases from lgAtlasMag. It always touches IMG_Gem and BG, so it relies on init having
	/// recorded yuekaAtlas and BGAtlas, which happens only for the yk item.
	/// </summary>
	public void SetGraybt()
	{
		if(btstate != 1)
		{
			btstate = 1;
			string sstr = UIStringMag.inst.UI_GrayColor;
			
			rmbLb.text =  string.Empty + sstr+UIStringMag.inst.Moneyfuhao+ " " + db.renmingbi.ToString() + "[-]";
		
			qian.text = sstr+ qianstr + "[-]";
			
			BTBg.atlas = lgAtlasMag.transGrayAtlas(BtBgatlas);
			BTBg.spriteName = BtBgSpritename;
			
			transform.parent.FindChild("IMG_Gem").GetComponent<UISprite>().atlas = lgAtlasMag.transGrayAtlas(yuekaAtlas);
			transform.parent.FindChild("IMG_Gem").GetComponent<UISprite>().spriteName = yuekaSpritename;
			transform.parent.FindChild("BG").GetComponent<UISprite>().atlas = lgAtlasMag.transGrayAtlas(BGAtlas);
			transform.parent.FindChild("BG").GetComponent<UISprite>().spriteName = BGSpritename;
		}
		
	}
	
	
	/// <summary>
	/// Restores the texts and atlas that Awake recorded. The gem and background sprites are
	/// restored only for the yk item, because only that item recorded them.
	/// </summary>
	public void SetNBt()
	{
		if(btstate != -1)
		{
			btstate = -1;
			rmbLb.text = UIStringMag.inst.Moneyfuhao+" " + db.renmingbi.ToString() ;
			qian.text = qianstr;
			BTBg.atlas = BtBgatlas;
			BTBg.spriteName = BtBgSpritename;
			if(db.id == ShopSys.Ins.yk_id)
			{
				
				transform.parent.FindChild("IMG_Gem").GetComponent<UISprite>().atlas = yuekaAtlas;
				transform.parent.FindChild("IMG_Gem").GetComponent<UISprite>().spriteName = yuekaSpritename;
				transform.parent.FindChild("BG").GetComponent<UISprite>().atlas = BGAtlas;
				transform.parent.FindChild("BG").GetComponent<UISprite>().spriteName = BGSpritename;
				
			}
		}
	}
	
    /// <summary>
    /// qian and BTBg are assigned in the inspector. Their original text, atlas and sprite are
    /// recorded here, before any gray swap, so that SetNBt can restore them.
    /// </summary>
    void Awake()
    {
        board = gameObject.transform.parent.parent.gameObject;
        bg = board.transform.Find("BuyGem/BG").gameObject.GetComponent<UISprite>();
        bgSmall = board.transform.Find("BuyGem/IMG_Gem").gameObject.GetComponent<UISprite>();
        zensongBg = board.transform.Find("BuyGem/Discount/BG_Discount").gameObject.GetComponent<UISprite>();
        zengsongLb = board.transform.Find("BuyGem/Discount/Label_Discount").gameObject.GetComponent<UILabel>();
        ziyuanLb = board.transform.Find("BuyGem/Label_GemNumber").gameObject.GetComponent<UILabel>();
        rmbLb = board.transform.Find("BuyGem/Shop_Cost/Label_num").gameObject.GetComponent<UILabel>();	
		
		if(qian != null)
		{
			qianstr = qian.text;
		}
		
		if(BTBg != null)
		{
			BtBgatlas = BTBg.atlas;
			BtBgSpritename = BTBg.spriteName;
		}
		
    }

    /// <summary>
    /// The callback registration below runs in both branches. orderMgr can therefore call
    /// UpdateShopItem on this cell even when only the notice was shown.
    /// </summary>
    void OnClick()
    {
        //买了月卡
		if(db.id == ShopSys.Ins.yk_id && ShopSys.Ins.yk.GetActiveDay() >= 0)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT131",0);
		}
		else
		{
			ShopSys.Ins.ask_buy_RMB_Goods(db.id);
		}
		
        orderMgr.Ins.Fun_Obj = this.gameObject;
        orderMgr.Ins.Fun_String = "UpdateShopItem";

		SoundMag.Ins.Play("BUI3", false, PlayType.PT_Effect);
		
		
    }

    /// <summary>
    /// Clears the registration first so the callback fires only once. After a purchase, non-yk
    /// items switch from the first-recharge badge to the percent badge, or hide it.
    /// </summary>
    public void UpdateShopItem()
    {
        orderMgr.Ins.Fun_Obj = null;
        orderMgr.Ins.Fun_String = string.Empty;
		
		if(db.id != ShopSys.Ins.yk_id)
		{
	       if(db.dazhebaifenbi > 0.1f)
	        {
	            zengsongLb.text = UIStringMag.inst.ZengSong + "\r\n" + db.dazhebaifenbi + "%";
	        }
	        else
	        {
	            zengsongLb.gameObject.SetActive(false);
				zensongBg.gameObject.SetActive(false);
	        }
		}
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

}
