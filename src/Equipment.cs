/*
 * Wraps one equipment slot in the UI: CreateEquipment puts the icon under the slot and collects
 * its five star objects and an optional arrow, and SetEquipmentInfo redraws them from equipBase.
 * With item data it shows the sprite, quality, stars and an upgrade arrow; without data it shows a
 * placeholder picked from the slot object's name.
 */
using UnityEngine;

public class Equipment
{
	public GameObject go;
	public GameObject icon;
	public NormalEquipBase equipBase;
	public InventoryItemEvent iconInfo ;
	public GameObject[] stars = new GameObject[5];  
	public GameObject UpArrow;
	public static Equipment CreateEquipment(GameObject go, NormalEquipBase equipmentBase) {
		Equipment equipment = new Equipment();
		equipment.go = go;

		// The icon prefab goes under the slot's child named Icon, and the stars are looked up
		// inside that new icon, so the prefab must contain IMG_Star0 to IMG_Star4.
		equipment.icon = NGUITools.AddChild(MyTools.Tools.FindChild("Icon", go).gameObject, AssetWarehouse.Ins.EquipmentIcon);

		for(int i = 0; i < 5; i++) {
			equipment.stars[i] = MyTools.Tools.FindChild("IMG_Star" + i, equipment.icon.transform).gameObject;
			equipment.stars[i].SetActive(false);
		}

		// Pivot is optional; without it UpArrow stays null and every arrow update is skipped.
		if(MyTools.Tools.FindChild("Pivot", go.transform) != null)
		{
			equipment.UpArrow = MyTools.Tools.FindChild("Pivot", go.transform).gameObject;
			equipment.UpArrow.SetActive(false);
		}


		equipment.equipBase = equipmentBase;
		equipment.iconInfo = equipment.icon.GetComponent<InventoryItemEvent>();
		return equipment;
	}

	public void SetActive(bool active) {
		go.SetActive(active);
	}

	public void EquipDown() {
		//装备下了 比较条是空的
		equipBase = new NormalEquipBase();
	}

	public void SetEquipmentInfo ()
	{
		InventoryItemEvent iconInfo = icon.GetComponent<InventoryItemEvent>();

		if (equipBase.Edate != null)
		{
			iconInfo.SetEqupItem (equipBase.Edate.icon_atlas, equipBase.Edate.icon_spriteName);
			iconInfo.SetSkinQuality (equipBase.quality);

			for (int i = 0; i < 5; i++)
			{
				// Stars light up from the left: a Star of 3 turns on stars 0 to 2 and hides 3 and
				// 4.
				if (i < equipBase.Star)
				{
					stars [i].SetActive (true);
				} else
				{
					stars [i].SetActive (false);
				}
			}

			//判断是否可升级
			if(UpArrow != null)
			{
				// This needs Panel_Equipment.Ins and its CurrentBabyInfo to be set already.
				if(this.equipBase.IsCanLvlUp_Lvl(Panel_Equipment.Ins.CurrentBabyInfo.lvl))
				{
					UpArrow.SetActive(true);

					//播放动画 这里写的死..
					TweenPosition Tween = UpArrow.transform.GetChild(0).GetComponent<TweenPosition>();
					// Resetting, disabling and then playing forward restarts the tween from its
					// beginning on every redraw.
					Tween.Reset();
					Tween.enabled = false;
					Tween.Play(true);
					Debug.Log("初始化箭头动画: " + Tween.transform.parent.parent.gameObject.name);
				}
				else
				{
					UpArrow.SetActive(false);
				}
			}


		} 
		else  
		{
			//{0，1，2，3，4，5，6}' //0空位 1武器 2盾牌 3头顶 4身体 5手部 6脚步		//1武器 2盾牌 3头顶 4身体 5手部 6脚步
			for (int i = 0; i < 5; i++)
			{
				stars [i].SetActive (false);
			}
			// The slot object's name must parse as an integer; 1 to 6 pick a placeholder icon, and
			// any other number keeps the previous sprite.
			int _type = int.Parse(go.name);
			if (_type == 1)
			{
				iconInfo.SetEqupItem ("UI_Icon_Equipment", "UI_Icon_Equip_Weapon_N");
			} else if (_type == 2)
			{
				iconInfo.SetEqupItem ("UI_Icon_Equipment", "UI_Icon_Equip_Shield_N");
			} else if (_type == 3)
			{
				iconInfo.SetEqupItem ("UI_Icon_Equipment", "UI_Icon_Equip_Head_N");
			} else if (_type == 4)
			{
				iconInfo.SetEqupItem ("UI_Icon_Equipment", "UI_Icon_Equip_Body_N");
			} else if (_type == 5)
			{
				iconInfo.SetEqupItem ("UI_Icon_Equipment", "UI_Icon_Equip_Hand_N");
			} else if (_type == 6)
			{
				iconInfo.SetEqupItem ("UI_Icon_Equipment", "UI_Icon_Equip_Foot_N");
			}
			iconInfo.SetSkinQuality (0);

			if(UpArrow != null)
			{
				UpArrow.SetActive(false);
			}
		}
	}
	public bool isEquiped
	{
		get{
			return equipBase.Is_On;
		}
	}
}
