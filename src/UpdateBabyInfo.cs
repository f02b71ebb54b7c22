/// <summary>
/// Parameterless callback signature used to refresh the displayed baby information.
/// </summary>
public delegate void UpdateBabyInfo();	//刷新宝宝信息
