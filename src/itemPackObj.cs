/*
 * Defines the generic stack the pack manager keeps in its lists, a resource item that tags itself
 * as a resource, and a resource definition with extra numeric fields.
 */
using UnityEngine;
//表示一个道具
public class itemPackObj<T>
{
    public int uuID;
    public int pos;
    public int count;
    public T item_data;
}

//资源
public class itemResourcesBase : itemBase
{

    public itemResourcesBase()
    {
        pack_type = item_type.it_resource;
    }
}

public class itemResourcesData : itemData 
{
    public int type;
    public int limit;
    public int number;
    public int rune_type;

    public itemResourcesData()
    {
        is_can_use = 2;
    }

    public heroType getRuneType()
    {   
        return (heroType)rune_type;
    }
}
