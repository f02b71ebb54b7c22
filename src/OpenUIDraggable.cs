/// <summary>
/// Called to switch dragging back on.
/// </summary>
public delegate void OpenUIDraggable();	//打开拖动
