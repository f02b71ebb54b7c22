/// <summary>
/// Callback with one string argument and no return value.
/// </summary>
public delegate void Cb_ReadFile(string text);	//读取文件完成，带文件内容
