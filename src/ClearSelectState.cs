/// <summary>
/// Called to clear the current selection state.
/// </summary>
public delegate void ClearSelectState();	//清除选中状态
