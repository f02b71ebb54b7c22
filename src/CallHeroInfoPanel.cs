/// <summary>
/// Callback with one bool argument, bIsConfirm, and no return value.
/// </summary>
public delegate void CallHeroInfoPanel(bool bIsConfirm);	//英雄信息面板按钮回调
