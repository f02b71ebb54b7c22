/*
 * Keeps two lookup tables keyed by id, one for item definitions and one for resource definitions,
 * behind a shared instance that Ins creates on first access. Callers register entries with addItem
 * or addItemResource. A duplicate id is refused: the error is logged, -1 is returned and the first
 * entry stays. Entries are read back with getItem or getItemResource, which log an error and
 * return null for an absent id. The pack manager reads both tables when it builds stacks from
 * server data.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class itemDataDB
{
    private Dictionary<int, itemData> dic_items;
    private Dictionary<int, itemResourcesData> dic_itemResources;

    public itemDataDB()
    {
        dic_items = new Dictionary<int, itemData>();
        dic_itemResources = new Dictionary<int, itemResourcesData>();
    }

    private static itemDataDB _ins = null;
    public static itemDataDB Ins
    {
        get
        {
            if (_ins == null)
                _ins = new itemDataDB();
            return _ins;
        }
    }

    public int addItem(itemData item)
    {
        if (dic_items.ContainsKey(item.id))
        {
            UnityEngine.Debug.LogError("error..... dic_items id is: " + item.id);
            return -1;
        }
        dic_items.Add(item.id, item);
        return 0;
    }

    public itemData getItem(int id)
    {
        itemData item = null;
        dic_items.TryGetValue(id, out item);
        if (item == null)
        {
            UnityEngine.Debug.LogError("查询道具出现错误..." + id);
        }
        return item;
    }

    public int addItemResource(itemResourcesData item)
    {
        if (dic_itemResources.ContainsKey(item.id))
        {
            UnityEngine.Debug.LogError("error..... dic_items");
            return -1;
        }
        dic_itemResources.Add(item.id, item);
        return 0;
    }

    public itemResourcesData getItemResource(int id)
    {
        itemResourcesData item = null;
        dic_itemResources.TryGetValue(id, out item);
        if (item == null)
        {
            UnityEngine.Debug.LogError("查询道具资源出现错误...ID:  " + id);
        }
        return item;
    }
}
