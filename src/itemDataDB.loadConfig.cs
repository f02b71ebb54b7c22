using Mono.Data.Sqlite;

public partial class itemDataDB
{
    /// <summary>
    /// Reads the item table (id, name, icon "atlas,sprite", quality, using_type, using_param,
    /// condition_type, limit_param, describe, price, is_can_use, can_sale): each row becomes an
    /// itemData, finished by its initTable and registered by addItem; then the resources.
    /// </summary>
    public void loadConfig(DbAccess db)
    {
        SqliteDataReader sqReader = db.ReadFullTable("item");
        while (sqReader.Read())
        {
            itemData item = new itemData();
            item.id = sqReader.GetInt32(0);
            item.name = sqReader.GetString(1);
            item.icon = sqReader.GetString(2);
            item.quality = sqReader.GetInt32(3);
            item.using_type = (itemDefine.item_using_type)sqReader.GetInt32(4);
            item.using_param = sqReader.GetFloat(5);
            item.condition_type = (itemDefine.item_use_condition)sqReader.GetInt32(6);
            item.limit_param = sqReader.GetFloat(7);
            item.describe = sqReader.GetString(8);
            item.price = sqReader.GetInt32(9);
            item.is_can_use = sqReader.GetInt32(10);
            item.can_sale = sqReader.GetInt32(11);
            item.initTable();
            addItem(item);
        }
        sqReader.Dispose();
        sqReader.Close();

        // The resources (ores, scrolls ...): item_resources (id, type as text, name, icon, quality,
        // price, describe, priceInDiamond, can_sale), finished by initTable and registered by addItemResource.
        sqReader = db.ReadFullTable("item_resources");
        while (sqReader.Read())
        {
            itemResourcesData res = new itemResourcesData();
            res.id = sqReader.GetInt32(0);
            res.type = int.Parse(sqReader.GetString(1));
            res.name = sqReader.GetString(2);
            res.icon = sqReader.GetString(3);
            res.quality = sqReader.GetInt32(4);
            res.price = sqReader.GetInt32(5);
            res.describe = sqReader.GetString(6);
            res.priceInDiamond = sqReader.GetInt32(7);
            res.can_sale = sqReader.GetInt32(8);
            res.initTable();
            addItemResource(res);
        }
        sqReader.Dispose();
        sqReader.Close();
    }
}
