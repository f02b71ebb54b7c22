/// <summary>
/// Answer of a prompt: one flag, with no other data passed back.
/// </summary>
public delegate void MsgCallback(bool bIsConfirm);	//提示框确认(true)或取消(false)
