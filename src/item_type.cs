/// <summary>
/// Kind of a pack entry; cast to int as the pack type of the inventory (1 item, 2 god equip,
/// 3 resource, 4 normal equip).
/// </summary>
public enum item_type
{
	it_item = 1,
	it_equip = 2,
	it_resource = 3,
	it_normalEquip = 4,
}
