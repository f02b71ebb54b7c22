using UnityEngine;

/// <summary>
/// 道具查看使用操作 界面
/// </summary>
public class itemUseLogic
{
    public itemUseLogic()
    { }
}
