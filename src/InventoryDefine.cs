using UnityEngine;
/// <summary>
/// 定义类型数组,其它属性留意头像类的定义
/// </summary>
public class InventoryDefine
{

    /// <summary>
    /// The hint text shown under the small item picture.
    /// </summary>
    public static string[] UseString = {
		"出售价格"
		
	};//使用道具的提示文字，放在小图片的下方


}
