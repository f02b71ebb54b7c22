using System.Collections.Generic;

//网络消息结构定义
public class xiaoLaBaNetMsg
{
    /// <summary>
    /// 公告ID
    /// </summary>
    public int id = 0;

    /// <summary>
    /// 本公告构成
    /// </summary>
    public List<eventPosMiaoshu> eventPosMiaoshuList = new List<eventPosMiaoshu>(0);


    public xiaoLaBaNetMsg()
    {

    }
}

public class eventPosMiaoshu
{
    /// <summary>
    ///  公告模块顺序
    /// </summary>
    public int pos = 0;

    /// <summary>
    /// 参数1
    /// </summary>
    public string param1 = null;

    /// <summary>
    /// 参数2
    /// </summary>
    public string param2 = null;



    public eventPosMiaoshu()
    {

    }
}
