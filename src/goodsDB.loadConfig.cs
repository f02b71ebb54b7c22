using Mono.Data.Sqlite;

public partial class goodsDB
{
    /// <summary>
    /// Reads the goods bought with real money, the shop's top-up page (table rmb_goods: id, ziyuanshu,
    /// renmingbi, closeItem 0/1, type, dazhebaifenbi, bgName, name, goods_no, index_in_app,
    /// First_Recharge_Bouns, backUp), registered by addGoodsRMB.
    /// </summary>
    public void loadConfig(DbAccess db)
    {
        SqliteDataReader sqReader = db.ReadFullTable("rmb_goods");
        while (sqReader.Read())
        {
            shopItemDb goods = new shopItemDb();
            goods.id = sqReader.GetInt32(0);
            goods.ziyuanshu = sqReader.GetInt32(1);
            goods.renmingbi = sqReader.GetFloat(2);
            goods.closeItem = sqReader.GetInt32(3) != 0;
            goods.type = (enuShopZiyuanType)sqReader.GetInt32(4);
            goods.dazhebaifenbi = sqReader.GetFloat(5);
            goods.bgName = sqReader.GetString(6);
            goods.name = sqReader.GetString(7);
            goods.goods_no = sqReader.GetString(8);
            goods.index_in_app = sqReader.GetInt32(9);
            goods.First_Recharge_Bouns = sqReader.GetString(10);
            goods.backUp = sqReader.GetString(11);
            addGoodsRMB(goods);
        }
        sqReader.Dispose();
        sqReader.Close();
    }
}
