using UnityEngine;

/// <summary>
/// The prefabs the equipment panels clone: the item icon, the new-equip notice and the property
/// rows. Each is loaded from Resources/Equipment on first use and kept.
/// </summary>
public class AssetWarehouse
{
	static AssetWarehouse _ins = null;
	public static AssetWarehouse Ins
	{
		get
		{
			if (_ins == null)
			{
				_ins = new AssetWarehouse();
			}
			return _ins;
		}
	}

	GameObject mEquipmentIcon;
	GameObject mEquipment_Notice;
	GameObject mEquipment_Property;
	GameObject mEquipment_PropertyChange;

	GameObject load(ref GameObject cache, string name)
	{
		if (cache == null)
		{
			cache = Resources.Load("Equipment/" + name) as GameObject;
		}
		return cache;
	}

	public GameObject EquipmentIcon { get { return load(ref mEquipmentIcon, "EquipmentIcon"); } }
	public GameObject Equipment_Notice { get { return load(ref mEquipment_Notice, "Equipment_Notice"); } }
	public GameObject Equipment_Property { get { return load(ref mEquipment_Property, "Equipment_Property"); } }
	public GameObject Equipment_PropertyChange { get { return load(ref mEquipment_PropertyChange, "Equipment_PropertyChange"); } }
}
