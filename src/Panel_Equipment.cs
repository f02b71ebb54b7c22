/*
 * Coordinates the equipment screen's sub-panels, which it looks up by name through the base class
 * indexer, and holds the character being equipped. OpenUI and ChangeBaby pick that character from
 * lgHeroDefine. Refresh always redraws the list, and redraws the info, choose, level-up and
 * star-up panels only while they are active. Other code reaches the panel through the static Ins,
 * which is set in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_Equipment : BaseItem {

	public GameObject Panel_Left;
	public GameObject Panel_Right;
	public normalRoleBase _currentBabyInfo;
	public normalRoleBase CurrentBabyInfo{
		get{
			return _currentBabyInfo;
		}
		set{
			_currentBabyInfo = value;
		}
	}

	/// <summary>
	/// ShowPropertyChange compares against this property snapshot, so it must be filled before that
	/// call.
	/// </summary>
	public roleBaseData preBabyProperty;

	protected override void Start()
	{	
		base.Start();
		
		// Ins stays null until Start has run, so callers such as Equipment.SetEquipmentInfo need
		// the panel to be started first.
		_Ins = this;
	}

	static Panel_Equipment _Ins;
	public static Panel_Equipment Ins {
		get {
			return _Ins;
		}
	}

	public void ChangeBaby()
	{
		SendRFC2("lgHeroMag", "ShowLeft");
		(this["EquipmentInfo"] as EquipmentInfo).MoveOut();
        (this["EquipmentList"] as EquipmentList).HideSelectedEffect();

		// Ids up to 3 select the player's own character from dotaClient; higher ids are looked up
		// through babyPackMgr.
		if( lgHeroDefine.inst.ShowHeroMsg.real_Id <= 3)
		{
			CurrentBabyInfo = dotaClient.Ins.theMe;
		}
		else
		{
			CurrentBabyInfo = babyPackMgr.Ins.FindBaby(lgHeroDefine.inst.ShowHeroMsg.real_Id);
		}
		Refresh();
	}

	public void ShowPropertyChange()
	{
		roleBaseData cur = CurrentBabyInfo.prop;
		List<string> str = new List<string>();					
		// Only changed properties produce a line. Differences are truncated to int, so 12.7
		// against 10 shows as + 2, and a drop is prefixed with the red color code. Every key must
		// also exist in preBabyProperty's map.
		foreach(KeyValuePair<string, float> item in cur.mPropertyMap)
		{
			if(item.Value < preBabyProperty.mPropertyMap[item.Key])
			{
				str.Add(UIStringMag.inst.UI_RedColor + item.Key + " - " + (int)(preBabyProperty.mPropertyMap[item.Key] - item.Value));
			}
			else if (item.Value > preBabyProperty.mPropertyMap[item.Key])
			{
				str.Add(item.Key + " + " + (int)(item.Value - preBabyProperty.mPropertyMap[item.Key]));
			}

		}
        lgPopNumEffect.Ins.InitPopNums(str, 0, 0);
	}

	public void Refresh()
	{
        Debug.Log("Panel_Equipment Refresh");
 		(this["EquipmentList"] as EquipmentList).Refresh();
		if((this["EquipmentInfo"] as EquipmentInfo).IsActive)
		{
			(this["EquipmentInfo"] as EquipmentInfo).Refresh();
		}
        if ((this["EquipmentChose"] as EquipmentChose).IsActive)
		{
			(this["EquipmentChose"] as EquipmentChose).Refresh();
		}
		if((this["EquipmentUpLevel"] as EquipmentUpLevel).IsActive)
		{
			(this["EquipmentUpLevel"] as EquipmentUpLevel).Refresh();
		}
		if((this["EquipmentUpStar"] as EquipmentUpStar).IsActive)
		{
			(this["EquipmentUpStar"] as EquipmentUpStar).Refresh();
		}
	}

	public void UpStarSuccess()
	{
		(this["EquipmentUpStar"] as EquipmentUpStar).UpStarSuccess();
	}

	public void EquipOnSuccess()
	{
		(this["EquipmentList"] as EquipmentList).EquipOnSuccess();
	}

	public void re_login_game()
	{
		(this["EquipmentList"] as EquipmentList).MoveOut();
		(this["EquipmentInfo"] as EquipmentInfo).MoveOut();
		(this["EquipmentChose"] as EquipmentChose).ScaleOut();
		(this["EquipmentUpLevel"] as EquipmentUpLevel).ScaleOut();
		(this["EquipmentUpStar"] as EquipmentUpStar).ScaleOut();
	}

	public void OpenUI ()
	{
		if( lgHeroDefine.inst.ShowHeroMsg.real_Id <= 3)
		{
			CurrentBabyInfo = dotaClient.Ins.theMe;
		}
		else
		{
			CurrentBabyInfo = babyPackMgr.Ins.FindBaby(lgHeroDefine.inst.ShowHeroMsg.real_Id);
		}
		(this["EquipmentList"] as EquipmentList).MoveIn();
	}
	public void QuitUI ()
	{
		(this["EquipmentList"] as EquipmentList).MoveOut();
	}

	public void ReturnOnClick(GameObject fromObject)
	{
        // Back first closes the choose panel if it is open; only when it is not open does it close
        // the list and info panels and send UIReturnBack to the clicked object.
        if ((this["EquipmentChose"] as EquipmentChose).IsActive)
		{
			(this["EquipmentChose"] as EquipmentChose).ScaleOut();
		}
		else
		{
			(this["EquipmentList"] as EquipmentList).MoveOut ();
			(this["EquipmentInfo"] as EquipmentInfo).MoveOut ();

			fromObject.SendMessage("UIReturnBack");
		}
    }

}
