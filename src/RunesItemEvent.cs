/*
 * Shows one rune slot. Setters fill the icon, the count text and the quality frame. SetButton
 * attaches a btItemRunesEvent that points back here, and CallFunc only logs the clicked index.
 */
using UnityEngine;

public class RunesItemEvent : MonoBehaviour {
	public GameObject Items;
	public UISprite ItemPic;
	public UILabel ItemCount;
	public UISprite Skin_Quality;
	public UISprite Skin_QualityBG;
	// Use this for initialization
	void Start () {
		return;
	}
	
	// Update is called once per frame
	void Update () {
		return;
	}
	public void SetItemPic(string icon_atlas, string icon_spriteName)
	{
		ItemPic.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
		ItemPic.spriteName = icon_spriteName;
	}
	/// <summary>
	/// Shows any value as digits, including 0 and negatives. Unlike the item slot, this slot never
	/// blanks the text.
	/// </summary>
	public void SetItemCount(int nCount)
	{
		ItemCount.text = nCount.ToString();
	}
	/// <summary>
	/// Attaches a new btItemRunesEvent to Items and gives it the slot index and this object as its
	/// handler.
	/// </summary>
	public void SetButton(int nClickId)
	{
		btItemRunesEvent ThisBt = Items.AddComponent<btItemRunesEvent>() as btItemRunesEvent;
		ThisBt.nClickId = nClickId;
		ThisBt.ItemsLogic = this;
	}
	public void CallFunc(int nClickId)
	{
		Debug.Log ("Button Click ID" + nClickId);
	}
	/// <summary>
	/// Uses the same frames as the item slot for qualities 1 to 6. Any other value leaves both
	/// frames unchanged because there is no default case, and nothing is stored for later redraws.
	/// </summary>
	public void SetSkinQuality(int nQuality)
	{
		switch(nQuality)
		{
		case 1:		//White
			Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
			Skin_Quality.spriteName = "UI_Icon_ItemsFrame_White";
			Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame_BG");
			Skin_QualityBG.spriteName = "UI_Icon_ItemsFrame_BG_White";
			break;
		case 2:		//green
			Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
			Skin_Quality.spriteName = "UI_Icon_ItemsFrame_Green";
			Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame_BG");
			Skin_QualityBG.spriteName = "UI_Icon_ItemsFrame_BG_Green";
			break;
		case 3:		//Blue
			Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
			Skin_Quality.spriteName = "UI_Icon_ItemsFrame_Blue";
			Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame_BG");
			Skin_QualityBG.spriteName = "UI_Icon_ItemsFrame_BG_Blue";
			break;
		case 4:		//Purple
			Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
			Skin_Quality.spriteName = "UI_Icon_ItemsFrame_Purple";
			Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame_BG");
			Skin_QualityBG.spriteName = "UI_Icon_ItemsFrame_BG_Purple";
			break;
		case 5:		//Orange
			Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
			Skin_Quality.spriteName = "UI_Icon_ItemsFrame_Orange";
			Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame_BG");
			Skin_QualityBG.spriteName = "UI_Icon_ItemsFrame_BG_Orange";
			break;
		case 6:		//Gold
			Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
			Skin_Quality.spriteName = "UI_Icon_ItemsFrame_Gold";
			Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame_BG");
			Skin_QualityBG.spriteName = "UI_Icon_ItemsFrame_BG_Gold";
			break;
		}
	}
}
