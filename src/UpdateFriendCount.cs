/// <summary>
/// Takes the current friend count nCount and its limit nMax.
/// </summary>
public delegate void UpdateFriendCount(int nCount, int nMax);	//刷新好友数量
