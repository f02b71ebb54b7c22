/// <summary>
/// Callback with one flag, true when the player confirms the purchase.
/// </summary>
public delegate void MagCall(bool bIsConfirm);	//购买金币确认
