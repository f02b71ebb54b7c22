/*
 * Drives one inventory grid slot. Its setters store an item's icon, quality frame, count, level,
 * stars and usage values, and draw the slot. On a click while the slot is unlocked, CallFunc
 * copies that stored state into the UIInventoryLeftMag detail panel. RestItem puts the empty
 * locker look back, and GrayOn disables the slot. SetFun and SetNeedOnPress turn the slot into a
 * hold-to-repeat button that sends Item to another object's method. InventoryItems is a plain
 * record of per-item values.
 */
using UnityEngine;
using SimpleJson;

public class InventoryItemEvent : MonoBehaviour {
	public GameObject Items;
	/// <summary>
	/// Slot index from the last accepted click; -1 means none. SetNonSelect and SetLastSelect clear
	/// it.
	/// </summary>
	private int nClickID = -1;
	private string ItemAltas = string.Empty;
	private string ItemSpriteName = string.Empty;
	private string ItemSkinAltas = string.Empty;
	private string ItemSkinSprite = string.Empty;
	private string ItemSkinBGAltas = string.Empty;
	private string ItemSkinBGSprite = string.Empty;
	/// <summary>
	/// Starts locked, so CallFunc does nothing until SetEqupItemUnLock runs.
	/// </summary>
	private bool bIsLock = true;
	public GameObject Select;
	public UISprite Skin_Quality;
	public UISprite Skin_QualityBG;
	public GameObject EqupItem;
	public UILabel Count;
	private string sDetail = string.Empty;
	/// <summary>
	/// Page and click index from the last accepted click. SetLastSelect compares against them.
	/// </summary>
	int nLastPage = -1;
	int nLastClickId = -1;
	private int nItemDataIndex = -1;
	public int NowKey;
	public int nType;
	public GameObject[] Stars;
	public GameObject StarFather;
	public UILabel Lvl;
	private int nStar;
	private int nLvl;
	private string ItemName;
	private int ItemPrice;
	private int ItemCount;
	private int nItemId;
	private int nCurrentPage;
	private int nUsingTargetType;
	private float fUsingTraget;
	private int nIncludeItemsCount;
	private int nCurrentItemsCount;
	private int nItemUsingType;
	private int nCanUsing;
	private int nCanSale;
	private string sGodUUID;
	private int nPackType;
	private int nItemQuality;
	private bool OnPressKey;
	private bool IsOnPress;
	private float nowTime;
	private float nowlongTime;
	/// <summary>
	/// Sent as-is by UseItem, with Item[0] as the id and Item[1] as the position id, so it needs at
	/// least two elements.
	/// </summary>
	public int[] Item;
	public GameObject[] AeObjs;
	public UILabel Name;
	private GameObject Obj;
	public float midTime = 0.1f;
	public float longTime = 0.5f;
	private string Fun = string.Empty;
	void Start()
	{
		Select.SetActive (false);
		return;
	}
	/// <summary>
	/// Stored for CallFunc, which records it as the last page, and for UnlockCallback.
	/// </summary>
	public void SetCurrentPage(int nPage)
	{
		nCurrentPage = nPage;
	}
	/// <summary>
	/// Runs only while the slot is unlocked. It redraws the detail panel from this slot's stored
	/// fields, so the setters must have run first.
	/// </summary>
	public void CallFunc(bool bIsPlaySound, int nClickId)
	{
		if (bIsPlaySound == true) 
		{
			SoundMag.Ins.Play("DUI3", false, PlayType.PT_Effect);
		}
		if(bIsLock == false)
		{
			UIInventoryMag.Ins.Key = NowKey;
			nClickID = nClickId;
			// An empty name marks an empty slot, so price, god id and usability are zeroed before
			// the panel is filled.
			if(ItemName == string.Empty)
			{
				ItemPrice = 0;
				sGodUUID = string.Empty;
				nCanUsing = 0;
			}
			// If the left panel is fully transparent, it plays its fade tween forward, resets it
			// and forces the detail panel to alpha 1.
			if(UIInventoryLeftMag.Ins.gameObject.transform.GetComponent<UIPanel>().alpha == 0f)
			{
				UIInventoryLeftMag.Ins.gameObject.GetComponent<TweenAlpha>().Play(true);
				UIInventoryLeftMag.Ins.gameObject.GetComponent<TweenAlpha>().Reset();
				UIInventoryLeftMag.Ins.gameObject.transform.FindChild("Panel_InventoryDetail").GetComponent<UIPanel>().alpha = 1;
			}
			UIInventoryLeftMag.Ins.JudgeBar.scrollValue = 0f;
			UIInventoryLeftMag.Ins.RestItem(bIsLock);
			UIInventoryLeftMag.Ins.SetItemPic(ItemAltas, ItemSpriteName);
			UIInventoryLeftMag.Ins.SetItem(ItemAltas, ItemSpriteName,nItemQuality,nStar,nLvl);
			// The name colour index is one lower than the quality, so quality 3 passes 2. A
			// quality of 0 or below passes unchanged.
			if(nItemQuality>0)
				UIInventoryLeftMag.Ins.SetItemName(nItemQuality-1, ItemName);
			else
				UIInventoryLeftMag.Ins.SetItemName(nItemQuality, ItemName);
			UIInventoryLeftMag.Ins.SetItemDetail(sDetail);
			UIInventoryLeftMag.Ins.SetItemPrice(ItemPrice);
			UIInventoryLeftMag.Ins.SetSkinQuality(ItemSkinAltas, ItemSkinSprite);
			UIInventoryLeftMag.Ins.SetSkinQualityBG(ItemSkinBGAltas, ItemSkinBGSprite);
			UIInventoryLeftMag.Ins.SetItemCount(ItemCount);
			UIInventoryLeftMag.Ins.SetItemId(nItemId);
			UIInventoryLeftMag.Ins.SetUsingParam(nUsingTargetType,fUsingTraget,nItemDataIndex,nIncludeItemsCount,nCurrentItemsCount,nItemUsingType,sGodUUID);
			UIInventoryLeftMag.Ins.SetLeftItemCount(ItemCount);
			// A negative data index permanently overwrites nCanUsing with -1 and nPackType with 2
			// until SetUsingParam runs again. SetEqupItemCount reads these two fields as well.
			if(nItemDataIndex<0)
			{
				///设置不可以使用
				nCanUsing = -1;
				nPackType = 2;
			}
			// Selling is offered only when the data index is 0 or higher.
			UIInventoryLeftMag.Ins.SetIsCanSell(nItemDataIndex>-1);
			UIInventoryLeftMag.Ins.SetIsCanUse(nCanUsing,nPackType,nCanSale);
			// The god-equipment level appears only when nCanUsing is nonzero and nPackType is 2,
			// with ItemCount passed as the level.
			if(nCanUsing == 0)
			{
				UIInventoryLeftMag.Ins.HideGodeEquipLevel();
			}
			else
			{
				if(nPackType == 2)
				{
					UIInventoryLeftMag.Ins.SetGodEquipLevel(ItemCount);
					UIInventoryLeftMag.Ins.ShowGodEquipLevel();
				}
				else
				{
					UIInventoryLeftMag.Ins.HideGodeEquipLevel();
				}
			}
			nLastPage = nCurrentPage;
			nLastClickId = nClickId;
		}
	}
	/// <summary>
	/// With nCurrentPage 1, nClickID 5 and curCellCount 30, the argument is 1*20+20-5-30 = 5.
	/// </summary>
	public void UnlockCallback(bool IsConfirm)
	{
		if(IsConfirm == true)
		{
			Debug.Log(nCurrentPage*20+20-nClickID - itemPackMgr.Ins.curCellCount);
			itemPackMgr.Ins.ask_pack_ext(nCurrentPage*20+20-nClickID - itemPackMgr.Ins.curCellCount);
		}
	}
	/// <summary>
	/// Attaches a new btItemsEvent to Items and gives it the slot index and this object as its
	/// handler.
	/// </summary>
	public void SetButton(int nClickId)
	{
		btItemsEvent ThisBt = Items.AddComponent<btItemsEvent>() as btItemsEvent;
		ThisBt.nClickId = nClickId;
		ThisBt.ItemsLogic = this;

	}
	public int GetButtonClickId()
	{
		return nClickID;
	}
	public void SetNonSelect()
	{
		Select.SetActive (false);
		nClickID = -1;
	}
	public void SetSelect()
	{
	}
	public void SetLastNonSelect()
	{
		nLastPage = -1;
		nLastClickId = -1;
	}
	/// <summary>
	/// Clears nClickID only when still on the page of the last click and that click index was above
	/// 0. Index 0 is left as it is.
	/// </summary>
	public void SetLastSelect()
	{
		if(nCurrentPage == nLastPage)
		{
			if(nLastClickId > 0)
			{
				nClickID = -1;
			}
		}
	}
	/// <summary>
	/// Makes the icon visible even on a locked slot. It keeps the atlas and sprite names so
	/// CallFunc can show the same icon.
	/// </summary>
	public void SetEqupItem(string icon_atlas, string icon_spriteName)
	{
		EqupItem.SetActive(true);
		EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
		EqupItem.GetComponent<UISprite>().spriteName = icon_spriteName;
		ItemAltas = icon_atlas;
		ItemSpriteName = icon_spriteName;
	}
	public void SetEqupItemName(string sItemName)
	{
		ItemName = sItemName;
	}
	public void SetEqupItemPrice(int nPrice)
	{
		ItemPrice = nPrice;
	}
	/// <summary>
	/// The text depends on nCanUsing and nPackType, so SetUsingParam should come first. For
	/// example, count 3 with nCanUsing 1 and nPackType 2 shows "+3", while a count of 0 or below
	/// shows nothing.
	/// </summary>
	public void SetEqupItemCount(int nCount)
	{
		ItemCount = nCount;
		if (ItemCount > 0) {
			if(nCanUsing == 0){		//物品显示
				Count.text = ItemCount.ToString ();
			}
			else
			{
				if(nPackType == 2)	//神器
				{
					Count.text = "+" + ItemCount.ToString();
				}
				else
				{
					Count.text = ItemCount.ToString();	//装备
				}
			}
		}
		else
		{
			Count.text = string.Empty;
		}
	}
	public int GetEquipItemCount()
	{
		return ItemCount;
	}
	public void SetEqupItemId(int nId)
	{
		nItemId = nId;
	}
	public void SetOnlyKey(int key)
	{
		NowKey = key;
	}
	/// <summary>
	/// EqupItem also carries the locker sprite from RestItem, so unlocking hides it and locking
	/// shows it again.
	/// </summary>
	public void SetEqupItemUnLock()
	{
		EqupItem.SetActive (false);
		bIsLock = false;
	}
	public void SetEqupItemLock()
	{
		EqupItem.SetActive (true);
		bIsLock = true;
	}
	public bool GetEqupItemLockState()
	{
		return bIsLock;
	}
	/// <summary>
	/// Clears the stored names and detail so CallFunc's empty-name branch applies. The lock state,
	/// price, nCanUsing and nPackType are left as they are.
	/// </summary>
	public void RestItem()
	{
		EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Shop");
		EqupItem.GetComponent<UISprite>().spriteName = "UI_Icon_BagLocker";
		ItemCount = 0;

		Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
		Skin_Quality.spriteName = "UI_Icon_ItemsFrame_Empty";

		Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame_BG");
		Skin_QualityBG.spriteName = "UI_Icon_ItemsFrame_BG_Empty";

		ItemSkinAltas = string.Empty;
		ItemSkinSprite = string.Empty;
		ItemAltas = string.Empty;
		ItemSpriteName = string.Empty;
		ItemSkinBGAltas = string.Empty;
		ItemSkinBGSprite = string.Empty;
		ItemName = string.Empty;
		sDetail = string.Empty;
		nUsingTargetType = 0;
		fUsingTraget = 0f;
		nItemDataIndex = -1;
	}
	public void SetItemDetail(string Detail)
	{
		sDetail = Detail;
	}
	/// <summary>
	/// Stores the quality for CallFunc and maps 1 to 6 onto named frames; every other value gets
	/// the NQ frames. Each case also stores its atlas and sprite names so CallFunc can draw the
	/// same frame in the detail panel.
	/// </summary>
	public void SetSkinQuality(int nQuality)
	{
		nItemQuality = nQuality;
		switch(nQuality)
		{
		case 1:		//White
			Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
			Skin_Quality.spriteName = "UI_Icon_ItemsFrame_White";
			Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame_BG");
			Skin_QualityBG.spriteName = "UI_Icon_ItemsFrame_BG_White";
			ItemSkinAltas = "UI_Icon_Frame";
			ItemSkinSprite = Skin_Quality.spriteName;
			ItemSkinBGAltas = "UI_Icon_Frame_BG";
			ItemSkinBGSprite = Skin_QualityBG.spriteName;
			break;
		case 2:		//green
			Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
			Skin_Quality.spriteName = "UI_Icon_ItemsFrame_Green";
			Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame_BG");
			Skin_QualityBG.spriteName = "UI_Icon_ItemsFrame_BG_Green";
			ItemSkinAltas = "UI_Icon_Frame";
			ItemSkinSprite = Skin_Quality.spriteName;
			ItemSkinBGAltas = "UI_Icon_Frame_BG";
			ItemSkinBGSprite = Skin_QualityBG.spriteName;
			break;
		case 3:		//Blue
			Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
			Skin_Quality.spriteName = "UI_Icon_ItemsFrame_Blue";
			Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame_BG");
			Skin_QualityBG.spriteName = "UI_Icon_ItemsFrame_BG_Blue";
			ItemSkinAltas = "UI_Icon_Frame";
			ItemSkinSprite = Skin_Quality.spriteName;
			ItemSkinBGAltas = "UI_Icon_Frame_BG";
			ItemSkinBGSprite = Skin_QualityBG.spriteName;
			break;
		case 4:		//Purple
			Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
			Skin_Quality.spriteName = "UI_Icon_ItemsFrame_Purple";
			Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame_BG");
			Skin_QualityBG.spriteName = "UI_Icon_ItemsFrame_BG_Purple";
			ItemSkinAltas = "UI_Icon_Frame";
			ItemSkinSprite = Skin_Quality.spriteName;
			ItemSkinBGAltas = "UI_Icon_Frame_BG";
			ItemSkinBGSprite = Skin_QualityBG.spriteName;
			break;
		case 5:		//Orange
			Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
			Skin_Quality.spriteName = "UI_Icon_ItemsFrame_Orange";
			Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame_BG");
			Skin_QualityBG.spriteName = "UI_Icon_ItemsFrame_BG_Orange";
			ItemSkinAltas = "UI_Icon_Frame";
			ItemSkinSprite = Skin_Quality.spriteName;
			ItemSkinBGAltas = "UI_Icon_Frame_BG";
			ItemSkinBGSprite = Skin_QualityBG.spriteName;
			break;
		case 6:		//Gold
			Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
			Skin_Quality.spriteName = "UI_Icon_ItemsFrame_Gold";
			Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame_BG");
			Skin_QualityBG.spriteName = "UI_Icon_ItemsFrame_BG_Gold";
			ItemSkinAltas = "UI_Icon_Frame";
			ItemSkinSprite = Skin_Quality.spriteName;
			ItemSkinBGAltas = "UI_Icon_Frame_BG";
			ItemSkinBGSprite = Skin_QualityBG.spriteName;
			break;
		default:	//Default
			Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
			Skin_Quality.spriteName = "UI_Icon_ItemsFrame_NQ";
			Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame_BG");
			Skin_QualityBG.spriteName = "UI_Icon_ItemsFrame_BG_NQ";
			ItemSkinAltas = "UI_Icon_Frame";
			ItemSkinSprite = Skin_Quality.spriteName;
			ItemSkinBGAltas = "UI_Icon_Frame_BG";
			ItemSkinBGSprite = Skin_QualityBG.spriteName;
			break;
		}
	}
	public void SetLvl_Star(int _Star,int _Lvl)
	{
		nStar = _Star;
		nLvl = _Lvl;
	}
	/// <summary>
	/// Besides storing the usage values for CallFunc, it copies PackType into the public nType.
	/// </summary>
	public void SetUsingParam(int nUsingType, float fUser, int ItemDataIndex,int IncludeItemsCount, int CurrentItemsCount, int UsingType, int nIsCanUse, int nIsCansale,string GodUUID,int PackType)
	{
		nUsingTargetType = nUsingType;
		fUsingTraget = fUser;
		nItemDataIndex = ItemDataIndex;
		nIncludeItemsCount = IncludeItemsCount;
		nCurrentItemsCount = CurrentItemsCount;
		nItemUsingType = UsingType;
		nCanUsing = nIsCanUse;
		nCanSale = nIsCansale;
		sGodUUID = GodUUID;
		nPackType = PackType;
		nType = PackType;
	}
	/// <summary>
	/// Swaps all three atlases for their gray versions and shows the icon. Disabling the
	/// BoxCollider stops the collider-based input events this slot relies on.
	/// </summary>
	public void GrayOn()
	{
		Skin_Quality.atlas = lgAtlasMag.transGrayAtlas(Skin_Quality.atlas);
		Skin_QualityBG.atlas = lgAtlasMag.transGrayAtlas(Skin_QualityBG.atlas);
		EqupItem.SetActive(true);
		EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.transGrayAtlas(EqupItem.GetComponent<UISprite>().atlas);
		this.transform.GetComponent<BoxCollider>().enabled = false;
	}
	public void SetItemId(int Id)
	{
		Item[0] = Id;
	}
	public void SetItemPosId(int PosId)
	{
		Item[1] = PosId;
	}
	/// <summary>
	/// Hides every star first, then shows the first starNumber stars. A starNumber of 0 or below
	/// leaves them all hidden.
	/// </summary>
	public void SetStars(int starNumber)
	{
		StarFather.SetActive(true);
		for(int i = 0; i < Stars.Length; i++)
		{
			Stars[i].SetActive(false);
		}
		for(int i = 1; i <= starNumber; i++)
		{
			Stars[i - 1].SetActive(true);
		}
	}
	/// <summary>
	/// A level of 0 or below clears the label instead of showing "Lv.0".
	/// </summary>
	public void SetLvl(int _lvl)
	{
		if(_lvl <= 0)
		{
			Lvl.text = string.Empty;
		}
		else
		{
			Lvl.text = "Lv." + _lvl.ToString();
		}
	}
	public void SetFun(GameObject _Obj, string _Fun)
	{
		Obj = _Obj;
		Fun = _Fun;
	}
	/// <summary>
	/// Calls the method named Fun on Obj and passes the whole Item array.
	/// </summary>
	public void UseItem()
	{
		Obj.SendMessage(Fun, Item);
	}
	/// <summary>
	/// Does nothing when no Name label is assigned.
	/// </summary>
	public void Setname(string name, bool isshow)
	{
		if(Name != null)
		{
			Name.text = name;
			Name.gameObject.SetActive(isshow);
		}
	}
	public void SetShowname(bool isshow)
	{
		if(Name != null)
		{
			Name.gameObject.SetActive(isshow);
		}
	}
	public void SetNeedOnPress()
	{
		OnPressKey = true;
	}
	/// <summary>
	/// Ignored until SetNeedOnPress runs. Releasing resets both timers, so the next hold waits the
	/// full longTime again.
	/// </summary>
	void OnPress(bool Press)
	{
		if(OnPressKey == true)
		{
			if(Press == true)
			{
				IsOnPress = true;
			}
			else
			{
				IsOnPress = false;
				nowTime = 0f;
				nowlongTime = 0f;
			}
		}
	}
	/// <summary>
	/// Hold-to-repeat: after longTime seconds of holding, UseItem fires each time nowTime reaches
	/// midTime. It fires only when a target and method name are set. With the defaults, a 1-second
	/// hold waits 0.5 s and then fires about every 0.1 s, giving roughly five calls.
	/// </summary>
	void Update()
	{
		if(IsOnPress == true)
		{
			nowlongTime += Time.deltaTime;
			if(nowlongTime >= longTime)
			{
				nowTime += Time.deltaTime;
				if(nowTime >= midTime && Obj != null && Fun != string.Empty)
				{
					UseItem();
					nowTime = 0f;
				}
			}
		}
	}
}
/// <summary>
/// Plain per-item record. Lvl and Star start at -1 until they are set.
/// </summary>
public class InventoryItems
{
	public int nItemMaxLayoutCount;
	public int nItemLayoutCount;
	public int nItemId;
	public string sItem_altas;
	public string sItem_Sprite;
	public string sItem_Name;
	public string sItem_Desc;
	public int nPrice;
	public int nQuality;
	public int nUsingType;
	public int nUsingTargetType;
	public int nCansale;
	public float fUsingTarget;
	public int nIncludeItemsCount;
	public int nItemIndex;
	public int nCanUsing;
	public int Lvl = -1;
	public int Star = -1;
	public string GodUUID;
	public int nPackType;
	public int OnlyKey;	//神器唯一ID
}
