/// <summary>
/// Filter tab of the inventory; none shows everything.
/// </summary>
public enum Items_Type
{
	none,
	property,
	material,
	equip,
	equipment,
}
