/// <summary>
/// Called when the evolution screen is closed.
/// </summary>
public delegate void CloseCallback();	//关闭进化界面
