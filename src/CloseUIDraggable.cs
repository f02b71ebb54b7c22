/// <summary>
/// Called to switch off dragging.
/// </summary>
public delegate void CloseUIDraggable();	//关闭拖动
