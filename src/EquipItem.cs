using UnityEngine;

/// <summary>
/// One god equip in the equip list. A press picks it up on the EquipCursor (from the list) and
/// shows its details; a drop of a worn equip onto the list takes that equip off (index 100).
/// </summary>
public class EquipItem : MonoBehaviour
{
	public UISprite ItemIMG;		//图标
	public UISprite ItemBG;			//品质底
	public UISprite ItemFG;			//品质边框
	public UILabel ItemName;		//名字
	public UILabel ItemLevel;		//强化等级
	public GameObject SelectActive;	//选中框
	public lgUpdatePanel thisUpdatePanelCS;

	private godEquipBase EquipData;
	private int nEquipIndex = -1;
	private int nQuality = -1;
	private string sAtlas = string.Empty;
	private string sSprite = string.Empty;

	private ExchangeCallback Exchange;
	private CloseUIDraggable CloseDraggable;
	private OpenUIDraggable OpenDraggable;
	private CallUIDetail CallDetail;
	private ClearSelectState CallSelectClear;

	void Awake()
	{
		if (ItemIMG == null) ItemIMG = transform.FindChild("IMG").GetComponent<UISprite>();
		if (ItemBG == null) ItemBG = transform.FindChild("BG").GetComponent<UISprite>();
		if (ItemFG == null) ItemFG = transform.FindChild("FG").GetComponent<UISprite>();
		if (ItemName == null) ItemName = transform.FindChild("Label_Name").GetComponent<UILabel>();
		if (ItemLevel == null) ItemLevel = transform.FindChild("Label_Level").GetComponent<UILabel>();
		if (SelectActive == null) SelectActive = transform.FindChild("Select").gameObject;
	}

	void Start()
	{
		btEquipEvent iEvent = gameObject.AddComponent<btEquipEvent>();
		iEvent.nClickId = nEquipIndex;
		iEvent.EquipMagLogic = null;
		iEvent.EquipItemLogic = this;
	}

	public void SetEquipData(godEquipBase Data)
	{
		EquipData = Data;
	}

	public void SetEquipIndex(int nIndex)
	{
		nEquipIndex = nIndex;
	}

	public void SetEquipItemIMG(string icon_atlas, string icon_spriteName)
	{
		sAtlas = icon_atlas;
		sSprite = icon_spriteName;
		ItemIMG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
		ItemIMG.spriteName = icon_spriteName;
	}

	/// <summary>
	/// Same frames as the worn slots: entry 0 of each quality table is the atlas, entry nQuality
	/// the sprite.
	/// </summary>
	public void SetEquipItemQuailty(int Quality)
	{
		nQuality = Quality;
		ItemBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
		ItemBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[Quality];
		ItemFG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
		ItemFG.spriteName = equipDefine.InventoryQuality_Head_Edge[Quality];
	}

	public void SetEquipItemName(string sName)
	{
		ItemName.text = sName;
	}

	/// <summary>
	/// Level 0 hides the label; level 5 shows "+5".
	/// </summary>
	public void SetEquipPlus(int nLevel)
	{
		ItemLevel.gameObject.SetActive(nLevel != 0);
		ItemLevel.text = "+" + nLevel.ToString();
	}

	public void SetExchangeCallback(ExchangeCallback Callback)
	{
		Exchange = Callback;
	}

	public void SetCallDraggable(CloseUIDraggable Close, OpenUIDraggable Open)
	{
		CloseDraggable = Close;
		OpenDraggable = Open;
	}

	public void SetCallDetail(CallUIDetail Detail)
	{
		CallDetail = Detail;
	}

	public void SetCallSelectClear(ClearSelectState Clear)
	{
		CallSelectClear = Clear;
	}

	public void ClearEquipSelectState()
	{
		SelectActive.SetActive(false);
	}

	public void CallCloseDraggable()
	{
		CloseDraggable();
	}

	public void CallOpenDraggable()
	{
		OpenDraggable();
	}

	/// <summary>
	/// A press clears every selection, selects this entry and puts it on the cursor as coming
	/// from the list; the release hides the cursor.
	/// </summary>
	public void CallFunc(int nClickId, bool isDown, int iconMode)
	{
		if (isDown)
		{
			CallSelectClear();
			SelectActive.SetActive(true);
			EquipCursor.Ins.SetEquipIMG(sAtlas, sSprite);
			EquipCursor.Ins.SetEquipQuality(nQuality);
			EquipCursor.Ins.SetEquipLevel(EquipData.lvl);
			EquipCursor.Ins.SetIndex(nEquipIndex);
			EquipCursor.Ins.SetData(EquipData);
			EquipCursor.Ins.SetIsFromList(true);
			EquipCursor.Ins.ShowCursor();
			SoundMag.Ins.Play("DUI2", false, PlayType.PT_Effect);
			CallDetail(EquipData);
		}
		else
		{
			EquipCursor.Ins.HideCursor();
		}
	}

	/// <summary>
	/// Only a worn equip dropped here does anything: it is taken off.
	/// </summary>
	public void CallDrop(int nClickId)
	{
		if (EquipCursor.Ins.GetIsFromList() == false)
		{
			Exchange(100, nQuality, sAtlas, sSprite, EquipData);
		}
	}
}
