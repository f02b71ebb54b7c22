/*
 * Fills one hero slot with a quality-coloured name, quality frame sprites, a portrait, a
 * placeholder label and a check mark. Each setter works on its own, so callers pick which parts to
 * update.
 */
using UnityEngine;

public class Panel_RightItemCoin : MonoBehaviour {
	public UISlicedSprite HeroBG;
	public UISlicedSprite HeroFG;
	public UISlicedSprite HeroIMG;
	public UILabel HeroNone;
	public GameObject Gou;
	public UILabel HeroName;
	
	public void  SetHeroName(string sName,int nQuality,int nQualityLevel)
	{
		// nQuality is 1-based here because the colour table index is nQuality - 1. A level above
		// zero is appended, so quality 3 at level 2 gives colour[2] + name + "+2".
		if(nQualityLevel>0)
		{
			HeroName.text = UIStringMag.inst.UI_QualityFrontColor[nQuality - 1]+sName +"+"+nQualityLevel;
		}
		else
		{
			HeroName.text = UIStringMag.inst.UI_QualityFrontColor[nQuality - 1]+sName;
		}
	}
	
	public  void SetHeroQuality(int nQuality)
	{
		
		// Entry 0 of each table names the atlas and entry nQuality names the sprite, so quality is
		// a direct index here, unlike in SetHeroName.
		string atlas_bottom = equipDefine.HeroQuality_Head_Bottom[0];
		string spriteName_bottom = equipDefine.HeroQuality_Head_Bottom[nQuality];
		
		string atlas_FG = equipDefine.HeroQuality_Head_BG_Edge[0];
		string spriteName_FG = equipDefine.HeroQuality_Head_BG_Edge[nQuality];
		
		//---------------赋值---不要瞎动代码-------------  
		HeroBG.atlas =	 lgAtlasMag.inst.GetThisAtlas(atlas_bottom);
		HeroBG.spriteName = spriteName_bottom;
		
		HeroFG.atlas = lgAtlasMag.inst.GetThisAtlas(atlas_FG);
		HeroFG.spriteName = spriteName_FG;
	}
	
	public void  SetHeroIMG(string icon_atlas,string icon_spriteName)
	{
		// An empty atlas name or sprite name leaves the current portrait in place.
		if(icon_atlas!=string.Empty && icon_spriteName!=string.Empty)
		{
			HeroIMG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
			HeroIMG.spriteName = icon_spriteName; 
		}
	}
	
	public void ShowHeroNone()
	{
		HeroNone.gameObject.SetActive(true);
	}
	
	public void SetHeroNoneText(string hero)
	{
		if(HeroNone!=null)
		{
			HeroNone.text = hero;
		}
	}
	
	public void HideHeroNone()
	{
		HeroNone.gameObject.SetActive (false);
	}
	
	public void SetGouActive(bool IsActive)
	{
		// Gou may be left unassigned, in which case the call does nothing.
		if(Gou!=null)
		{
			Gou.SetActive(IsActive);
		}
	}
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
