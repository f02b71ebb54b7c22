/*
 * Drives one hero slot on an evolution screen: its setters fill the name, level, quality frame and
 * icon widgets, and toggle the exchange button, a check mark and a count label. SetExchangeButton
 * gives a click component the slot index and a reference back to this object, and also stores the
 * index in nSelectItem. CallFunc opens the exchange list built from HeroListInfo and registers
 * ExchangeHeroSelected as its callback. ExchangeHeroSelected then passes the first hero's ID, the
 * stored slot index and the picked index to the delegate from SetSelectedHeroCallback.
 * SetHeroListInfo and SetSelectedHeroCallback must therefore run before a selection arrives.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvolutionRightMag : MonoBehaviour
{
    private int nSelect = -1;

    public UISlicedSprite HeroBG;
    public UISlicedSprite HeroFG;
    public UISlicedSprite HeroIMG;

    public UILabel HeroLevel;
    public UILabel HeroName;

    public UISprite HeroExpIMG;
    public UISlider HeroExp;
    public GameObject HeroExchange;
    public UILabel HeroNone;
    List<normalRoleBase> HeroListInfo;

    SelectedHeroIndex SelectedHero;
    int nSelectItem;
    public GameObject Gou;
    private itemResourcesData need;
	void Start () 
    {

	
	}
	
	void Update () {
	
	}

    public void SetExchangeButton(int nIndex)
    {
        // The index goes both onto the click component and into nSelectItem, which
        // ExchangeHeroSelected later reports as the slot.
        btEvolutionRightEvent btClick = HeroExchange.AddComponent<btEvolutionRightEvent>();
        btClick.nClickId = nIndex;
        btClick.EvolutionRightMagLogic = this;
        nSelectItem = nIndex;
    }

    public void CallFunc(int nClickId)
    {
        Debug.Log("Current ClickId" + nClickId);
        SoundMag.Ins.Play("BUI4",false,PlayType.PT_Effect);
        // HeroListInfo is whatever SetHeroListInfo last stored, so it must be set before a click
        // reaches here.
        EvolutionExchangeMag.Ins.CreateHeroList(HeroListInfo);
        EvolutionExchangeMag.Ins.SetExchangeHeroCallback(ExchangeHeroSelected);
    }

    public void SetHeroName(string sName, int nQuality,int nQualityLevel)
    {
        // nQuality is one-based here, so quality 1 reads UI_QualityFrontColor[0]; a level of 2
        // turns "Name" into "Name+2", while 0 or below adds no suffix.
        if (nQualityLevel > 0)
        {
            HeroName.text = UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + sName + "+" + nQualityLevel.ToString();
        }
        else
        {
            HeroName.text = UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + sName;
        }

    }

    public void HideHeroLevel()
    {
        HeroLevel.gameObject.SetActive(false);
    }

    public void ShowHeroLevel()
    {
        HeroLevel.gameObject.SetActive(true);
    }

    public void SetHeroLevel(int nLevel)
    {
        HeroLevel.text = "Lv." + nLevel.ToString();
    }

    public void SetHeroQuality(int nQuality)
    {
        // Entry 0 of each table names the atlas and entry nQuality names the sprite, so quality
        // indexes directly here, unlike the minus one in SetHeroName.
        string Head = equipDefine.InventoryQuality_Head_Bottom[0];
        string End = equipDefine.InventoryQuality_Head_Bottom[nQuality];
        string Head1 = equipDefine.InventoryQuality_Head_Edge[0];
        string End1 = equipDefine.InventoryQuality_Head_Edge[nQuality];
        HeroBG.atlas = lgAtlasMag.inst.GetThisAtlas(Head);
        HeroBG.spriteName = End;

        HeroFG.atlas = lgAtlasMag.inst.GetThisAtlas(Head1);
        HeroFG.spriteName = End1;
    }

    public void SetHeroIMG(string icon_atlas, string icon_spriteName)
    {
        // If either name is empty, the previous icon stays unchanged.
        if (icon_atlas != string.Empty && icon_spriteName != string.Empty)
        {
            HeroIMG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
            HeroIMG.spriteName = icon_spriteName;
        }


    }

    public void ShowHeroExp()
    {

    }

    public void HideHeroExp()
    {

    }

    public void SetHeroExpProcessBar(int fCurrent, int fMax)
    {
    }

    public void ShowExchangeButton()
    {
        UIIndexPanelLogic.Ins.GetUITweenersOfObj(HeroExchange);
        HeroExchange.SetActive(true);


    }

    public void HideExchangeButton()
    {
        HeroExchange.SetActive(false);
    }

    public void ShowHeroNone()
    {
        // Puts a fixed NGUI colour tag and "0/1" in the label, replacing any text set before.
        HeroNone.text = "[e61717]0/1";
        HeroNone.gameObject.SetActive(true);
    }

    public void SetHeroNoneText(string hero)
    {
        if (HeroNone != null)
        {
            HeroNone.text = hero;
        }
    }
                                                                                                  
    public void HideHeroNone()
    {
        HeroNone.gameObject.SetActive(false);
    }

    public void SetHeroListInfo(List<normalRoleBase> Heros)
    {
        HeroListInfo = Heros;
    }

    public void ExchangeHeroSelected(int nIndex)
    {
        // Only the first hero's ID is reported; an empty list or an unset callback throws here.
        SelectedHero(HeroListInfo[0].prop.ID, nSelectItem, nIndex);
    }

    public void SetSelectedHeroCallback(SelectedHeroIndex Selected)
    {
        SelectedHero = Selected;
    }

    public void SetGouActive(bool IsActive)
    {
        if(Gou != null)
            Gou.SetActive(IsActive);
    }

    /// <summary>
    /// Unlike SetHeroNoneText, this has no null check and also makes the label visible.
    /// </summary>
    public void SetNumber(string num)
    {
        HeroNone.text = num;
        HeroNone.gameObject.SetActive(true);
    }

    public void SetItem(itemResourcesData _need)
    {
        need = _need;
    }
}
