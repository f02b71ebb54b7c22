/// <summary>
/// Resource ids of the currencies (itemDataDB.getItemResource).
/// </summary>
public enum itemtype_key
{
	COIN = 1,
	REPUTE = 2,
	MERIT = 3,
	DIMAND = 4,
	SOUL = 6,
}
