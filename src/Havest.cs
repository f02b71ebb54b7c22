/// <summary>
/// Called after a purchase to refresh the shown data.
/// </summary>
public delegate void Havest();	//购买后刷新
