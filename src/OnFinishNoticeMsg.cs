/// <summary>
/// Called when a notice ends; the float key tells which notice finished.
/// </summary>
public delegate void OnFinishNoticeMsg(float fMsgKey);	//提示结束，带提示的key
