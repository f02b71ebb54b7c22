/// <summary>
/// Answer of a sell or use prompt, with the count the player chose.
/// </summary>
public delegate void SellCallBack(bool bIsSell, int nCount);	//出售或使用确认，带数量
