/// <summary>
/// Reports an equip to swap; EquipItem sends index 100 to take a worn equip off.
/// </summary>
public delegate void ExchangeCallback(int nIndex, int nQuality, string icon_atlas, string icon_spriteName, godEquipBase Data);	//更换神器
