/*
 * Drives three hero slot buttons. On Start it wires each button to send a click message to a
 * method here, registers a Hero update check, and draws the combat heroes' icons, levels and
 * quality frames. The check's callback redraws the slots. Each redraw refreshes HeroCombatList,
 * which the click handler then reads. A click on a filled slot stores that hero's details and
 * opens panel state 7; a click on an empty slot opens state 6.
 */
using UnityEngine;
using System.Collections.Generic;
public class lg3HeroButtonMag : MonoBehaviour
{
	public	GameObject[] HeroButtonS;
	public	UISprite[] HeroIcon;
	public	UISprite[] HeroQualityFG;
	public	UISprite[] HeroQualityBG;
	public	UILabel[]  HeroLv;

	private int ButtonNum=3;
	/// <summary>
	/// These names must match the public Button*OnClick methods below, because UIButtonMessage
	/// calls them by string; entry i is wired to button i.
	/// </summary>
	private string[] ButtonFun=new string[]{"Button0OnClick","Button1OnClick","Button2OnClick"};
	private List<normalRoleBase> HeroCombatList=new List<normalRoleBase>();

	private lgCheckUpdate MyCheckUpdate;

	void Start ()
	{
		IniButtonMsg();
		UpdataButtonIcon();
	}
	void IniButtonMsg()
	{
		if(HeroButtonS!=null&&HeroButtonS.Length==ButtonNum)
		{
			for(int i=0;i<ButtonNum;i++)
			{
				UIButtonMessage ButtonScript=HeroButtonS[i].GetComponent<UIButtonMessage>();
				if(ButtonScript==null)
				{
					ButtonScript=HeroButtonS[i].AddComponent<UIButtonMessage>();
				}
				ButtonScript.target=gameObject;
				ButtonScript.functionName=ButtonFun[i];
				ButtonScript.trigger=UIButtonMessage.Trigger.OnClick;
			}
		}
		else
		{
			Debug.Log("HeroButtonS==null or HeroButtonS.Length!=ButtonNum");
		}

		if(MyCheckUpdate==null)
		{
			MyCheckUpdate=gameObject.AddComponent<lgCheckUpdate>();
		}
		// CB_Update is handed over as the callback for Hero checks, and it only redraws the slots.
		MyCheckUpdate.Ini(CB_Update,UICheckType_.Hero);
	}
	public void UpdataButtonIcon()
	{
		if(HeroIcon!=null&&HeroIcon.Length==ButtonNum)
		{
			HeroCombatList=lgHeroDefine.inst.GetHeroCombatList();
			
			// Slots past the end of the combat list are left untouched, so they keep whatever they
			// showed before.
			for(int i=0;i<ButtonNum&&i<HeroCombatList.Count;i++)
			{
				if(HeroCombatList[i]!=null)
				{
					HeroIcon[i].gameObject.SetActive(true);
					HeroLv[i].gameObject.SetActive(true);
					HeroIcon[i].atlas = lgAtlasMag.inst.GetThisAtlas(HeroCombatList[i].prop.icon_atlas);
					HeroIcon[i].spriteName=HeroCombatList[i].prop.icon_spriteName;
					HeroLv[i].text=UIStringMag.inst.UI_DU_NeedLv+HeroCombatList[i].lvl.ToString();

					int Quality=HeroCombatList[i].prop.quality;
					// Entry 0 of each quality table is the atlas name and the hero's quality picks
					// the sprite, so quality 3 uses entry 3 of both tables.
					string FG_atlas=equipDefine.HeroQuality_Head_Edge[0];
					string FG_sprite=equipDefine.HeroQuality_Head_Edge[Quality];
					HeroQualityFG[i].atlas=lgAtlasMag.inst.GetThisAtlas(FG_atlas);
					HeroQualityFG[i].spriteName=FG_sprite;


					string BG_atlas=equipDefine.HeroQuality_Head_Bottom[0];
					string BG_sprite=equipDefine.HeroQuality_Head_Bottom[Quality];
					HeroQualityBG[i].atlas=lgAtlasMag.inst.GetThisAtlas(BG_atlas);
					HeroQualityBG[i].spriteName=BG_sprite;
				}
				else
				{
					HeroIcon[i].gameObject.SetActive(false);
					HeroLv[i].gameObject.SetActive(false);

					string FG_atlas=equipDefine.HeroQuality_Head_Edge[0];
					// Empty slots use entry 7 for both frame sprites.
					string FG_sprite=equipDefine.HeroQuality_Head_Edge[7];
					HeroQualityFG[i].atlas=lgAtlasMag.inst.GetThisAtlas(FG_atlas);
					HeroQualityFG[i].spriteName=FG_sprite;
					
					
					string BG_atlas=equipDefine.HeroQuality_Head_Bottom[0];
					string BG_sprite=equipDefine.HeroQuality_Head_Bottom[7];
					HeroQualityBG[i].atlas=lgAtlasMag.inst.GetThisAtlas(BG_atlas);
					HeroQualityBG[i].spriteName=BG_sprite;
				}
			}
		}
		else
		{
			Debug.Log("HeroIcon==null or HeroIcon.Length!=ButtonNum");
		}
	}
	public void Button0OnClick()
	{
		ButtonOnClick(0);
	}
	public void Button1OnClick()
	{
		ButtonOnClick(1);
	}
	public void Button2OnClick()
	{
		ButtonOnClick(2);
	}
	void ButtonOnClick(int posid)
	{
		// Slots past the end of the list or holding null count as empty.
		if(posid<HeroCombatList.Count&&HeroCombatList[posid]!=null)
		{
			lgHeroDefine.inst.WriteMark=true;
			lgHeroDefine.inst.OpenByHeroList=false;
			HeroCard_CBMsg Msg=new HeroCard_CBMsg();
			Msg.Posid=posid;
			Msg.real_Id=HeroCombatList[posid].prop.real_id;
			Msg.thisState=HeroState_.Combat;
			lgHeroDefine.inst.ShowHeroMsg=Msg;
			UIIndexPanelLogic.Ins.SetCurState(7,true);
			UIIndexPanelLogic.Ins.HideDecompose();
		}
		else
		{
			UIIndexPanelLogic.Ins.SetCurState(6,true);
		}
	}
	public void CB_Update()
	{
		UpdataButtonIcon();
	}
	void OnDestroy()
	{
		if(MyCheckUpdate!=null)
		{
			MyCheckUpdate.Del();
			MyCheckUpdate.DestroyCB();
		}
	}
}
