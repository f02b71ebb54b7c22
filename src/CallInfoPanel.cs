/// <summary>
/// Callback with one bool argument, bIsConfirm, returning nothing.
/// </summary>
public delegate void CallInfoPanel(bool bIsConfirm);	//好友信息面板按钮回调
