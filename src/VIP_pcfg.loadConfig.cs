using Mono.Data.Sqlite;

public partial class VIP_pcfg
{
    /// <summary>
    /// Reads the VIP tiers (table vip: Vip_Level, Title, NeedDiamond, sta_times, coin_times, friend_amount,
    /// refresh_epic, refresh_JJC, description, saodangcishu, maxRefreshTime) and the prices of each buy of
    /// the day (table vip_price: NowTime, sta_price, coin_price, coin_amount, skill_price, epic_price,
    /// revice_price, jjcRefresh_price, shop_price), in row order: tier N and buy N at index N.
    /// </summary>
    public void loadConfig(DbAccess db)
    {
        SqliteDataReader sqReader = db.ReadFullTable("vip");
        while (sqReader.Read())
        {
            VipMessage vip = new VipMessage();
            vip.Vip_Level = sqReader.GetInt32(0);
            vip.Title = sqReader.GetString(1);
            vip.NeedDiamond = sqReader.GetInt32(2);
            vip.sta_times = sqReader.GetInt32(3);
            vip.coin_times = sqReader.GetInt32(4);
            vip.friend_amount = sqReader.GetInt32(5);
            vip.refresh_epic = sqReader.GetInt32(6);
            vip.refresh_JJC = sqReader.GetInt32(7);
            vip.description = sqReader.GetString(8);
            vip.saodangcishu = sqReader.GetInt32(9);
            vip.maxRefreshTime = sqReader.GetInt32(10);
            AddMeesage(vip);
        }
        sqReader.Dispose();
        sqReader.Close();

        sqReader = db.ReadFullTable("vip_price");
        while (sqReader.Read())
        {
            VipPrice price = new VipPrice();
            price.NowTime = sqReader.GetInt32(0);
            price.sta_price = sqReader.GetInt32(1);
            price.coin_price = sqReader.GetInt32(2);
            price.coin_amount = sqReader.GetInt32(3);
            price.skill_price = sqReader.GetInt32(4);
            price.epic_price = sqReader.GetInt32(5);
            price.revice_price = sqReader.GetInt32(6);
            price.jjcRefresh_price = sqReader.GetInt32(7);
            price.shop_price = sqReader.GetInt32(8);
            AddPrice(price);
        }
        sqReader.Dispose();
        sqReader.Close();
    }
}
