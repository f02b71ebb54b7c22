/*
 * One equipment slot in the UI. setEquip stores the item's id, level and quality and sets the item
 * and quality sprites. Clicking reports the slot type and id to lgEquipMag, and SetChoose toggles
 * the selection marker.
 */
using UnityEngine;

public class equip_ui_info : MonoBehaviour 
{
	public int equipID;
	public int equip_quality;
	public int equip_lvl;

	public equipDefine.equip_pos equipType;
	public lgEquipMag thisMag;

	public UISprite EqIMGSprite;
	public UISprite EqQualitySpriteBG;
	public UISprite EqQualitySpriteFG;

	public GameObject ChooseShowObj;

	/// <summary>
	/// Atlas names are resolved through lgAtlasMag. Unassigned sprites are skipped, so a slot can
	/// omit any of the three image layers.
	/// </summary>
	public void setEquip(int id, int lvl, int quality,string Eq_atlas,string Eq_sprite,string quality_atlasBG, string quality_spriteBG,string quality_atlasFG,string quality_spriteFG)
	{
		equipID = id;
		equip_lvl = lvl;
		equip_quality = quality;
		if(EqIMGSprite)
		{
			EqIMGSprite.atlas = lgAtlasMag.inst.GetThisAtlas(Eq_atlas);
			EqIMGSprite.spriteName = Eq_sprite;
		}
		if(EqQualitySpriteBG)
		{
			EqQualitySpriteBG.atlas = lgAtlasMag.inst.GetThisAtlas(quality_atlasBG);
			EqQualitySpriteBG.spriteName = quality_spriteBG;
		}
		if(EqQualitySpriteFG)
		{
			EqQualitySpriteFG.atlas = lgAtlasMag.inst.GetThisAtlas(quality_atlasFG);
			EqQualitySpriteFG.spriteName = quality_spriteFG;
		}
	}

	void OnClick()
	{
		if(thisMag != null)
		{
			thisMag.ClickOneEq(equipType,equipID);
		}
	}

	public void SetChoose(bool b_isChoose)
	{
		if(ChooseShowObj)
		{
			ChooseShowObj.SetActive(b_isChoose);
		}
	}
}
