/// <summary>
/// Parameterless callback signature used to refresh the main role's information.
/// </summary>
public delegate void UpdateRoleInfo();	//刷新主角信息
