/// <summary>
/// Called by the button that loads the summon screen.
/// </summary>
public delegate void LoadingUI();	//加载召唤界面按钮
