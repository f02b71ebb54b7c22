/// <summary>
/// Parameterless callback signature for the update check; takes and returns nothing.
/// </summary>
public delegate void UI_CBUpdate();	//检查更新回调
