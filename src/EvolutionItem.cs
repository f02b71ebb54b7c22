/*
 * Builds one row of the evolution hero swap list from a role's data and turns a click on the row
 * into an index report to EvolutionExchangeMag, which closes the list and passes the index on.
 */
using UnityEngine;

/// <summary>
/// One hero of the evolution swap list: icon, quality frame, name and level. A click reports the
/// entry's index to EvolutionExchangeMag.
/// </summary>
public class EvolutionItem : MonoBehaviour
{
	public UISprite HeroIMG;
	public UISprite HeroFG;
	public UILabel HeroName;
	public UILabel HeroLevel;

	void Awake()
	{
		// Fields left empty in the Inspector are found by child name under this item.
		if (HeroIMG == null) HeroIMG = transform.FindChild("IMG").GetComponent<UISprite>();
		if (HeroFG == null) HeroFG = transform.FindChild("FG").GetComponent<UISprite>();
		if (HeroName == null) HeroName = transform.FindChild("Label_Name").GetComponent<UILabel>();
		if (HeroLevel == null) HeroLevel = transform.FindChild("Label_Level").GetComponent<UILabel>();
	}

	public void SetHero(normalRoleBase Hero)
	{
		HeroIMG.atlas = lgAtlasMag.inst.GetThisAtlas(Hero.prop.icon_atlas);
		HeroIMG.spriteName = Hero.prop.icon_spriteName;
		HeroFG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
		// The frame table is indexed by quality itself, while the name colour table below uses
		// quality - 1, so quality 1 takes edge entry 1 but colour entry 0.
		HeroFG.spriteName = equipDefine.InventoryQuality_Head_Edge[Hero.prop.quality];
		HeroName.text = UIStringMag.inst.UI_QualityFrontColor[Hero.prop.quality - 1] + Hero.nickName;
		HeroLevel.text = "Lv." + Hero.lvl.ToString();
	}

	public void SetButton(int nIndex)
	{
		// CreateHeroList calls this once per new row, with the row's position in the hero list as
		// the click id.
		btEvolutionItemEvent btClick = gameObject.AddComponent<btEvolutionItemEvent>();
		btClick.nClickId = nIndex;
		btClick.EvolutionItemLogic = this;
	}

	public void CallFunc(int nClickId)
	{
		SoundMag.Ins.Play("BUI4", false, PlayType.PT_Effect);
		// The sound plays first; EvolutionExchangeMag.Ins must already have woken.
		EvolutionExchangeMag.Ins.CallFunc(nClickId);
	}
}
