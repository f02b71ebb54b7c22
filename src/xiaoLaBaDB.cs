using UnityEngine;

/// <summary>
/// 小喇叭的一条配置
/// </summary>
public class xiaoLaBaDB {

    /// <summary>
    /// 对应服务器的数据配置里面的repeatID
    /// </summary>
    public int id = 0;

    /// <summary>
    /// 该消息的优先级  越大权限越高
    /// </summary>
    public int lv = 0;

    /// <summary>
    /// 重复概率
    /// </summary>
    public int repeat = 0;

    /// <summary>
    /// 文本格式
    /// </summary>
    public string[] ansyInfoArray = new string[]{string.Empty,string.Empty,string.Empty};

    /// <summary>
    /// 备用文本
    /// </summary>
    public string backup = string.Empty;

    /// <summary>
    /// 条件判断格式  一般无条件
    /// </summary>
    public string conditional = string.Empty;

    /// <summary>
    /// 公告显示时间
    /// </summary>
    public float time;

    /// <summary>
    /// 是否关闭小喇叭
    /// </summary>
    public bool closeLaBa;

    /// <summary>
    /// 玩家发消息花费钻石数
    /// </summary>
    public int required = 0;
}
