/// <summary>
/// Called when the star-up button is pressed.
/// </summary>
public delegate void ButtonCallback();	//升星按钮回调
