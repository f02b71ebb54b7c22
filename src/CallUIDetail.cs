/// <summary>
/// Callback with one godEquipBase argument and no return value.
/// </summary>
public delegate void CallUIDetail(godEquipBase Equip);	//显示神器详情
