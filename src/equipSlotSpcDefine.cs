/*
 * Small data holders: an item id with a count, and a property's current and upgraded values.
 */
using System;

[Serializable]
public class item_up_need
{
	public int itemCount;
	public int itemID;
}

//装备 替换内部使用类
public class equip_up_add_detail
{
	public xdRolePropSpc.enuXdRoleProp	prop_type;
	public float add_value;
	public float cur_value;
}
