/// <summary>
/// Answer of an input prompt: the confirm flag and the text entered.
/// </summary>
public delegate void InputMsgCallback(bool bIsConfirm, string sInput);	//输入框确认或取消，带输入的文字
