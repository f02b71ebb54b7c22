/*
 * Wraps one itemData record with a pack type, it_item by default; initItemData attaches the
 * record, and get_sell_price returns a flat 10 unless a subclass overrides it.
 */
using UnityEngine;
/// <summary>
/// 道具基型
/// </summary>
public class itemBase
{
    public item_type pack_type;
    public itemData itemRef; //物品
    public itemBase()
    {
        pack_type = item_type.it_item;
    }

    public void initItemData(itemData data)
    {
        itemRef = data;
    }

    public virtual int get_sell_price()
    {
        return 10;
    }
    
}
