/// <summary>
/// 资源类型
/// </summary>
public enum enuShopZiyuanType
{
}
