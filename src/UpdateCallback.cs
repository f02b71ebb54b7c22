/// <summary>
/// Parameterless callback signature used to refresh information after an evolution.
/// </summary>
public delegate void UpdateCallback();	//进化后刷新信息
