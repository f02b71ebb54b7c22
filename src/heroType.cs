/// <summary>
/// Main attribute of a hero, read from the role table (column 33); also a rune's type. The values
/// start at 1: babyConfig indexes its table with the value minus 1.
/// </summary>
public enum heroType
{
	ht_strength = 1,	//力量
	ht_agile = 2,		//敏捷
	ht_wit = 3,			//智力
}
