/// <summary>
/// Kind of a "fill_kind_slot" token of a broadcast template; the value is the kind number in the
/// template (4 is a number, e.g. "fill_4_2_[ff0000]").
/// </summary>
public enum enuXiaoLaBaIDSort
{
	role = 1,
	equip = 2,
	hero = 3,
	number = 4,
	skill = 5,
	place = 6,
	quality = 7,
	time = 8,
	str = 9,
}
