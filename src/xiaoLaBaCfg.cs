using Mono.Data.Sqlite;

public partial class xiaoLaBaCfg
{
    /// <summary>
    /// Reads the broadcasts (table xiaolaba: id, lv, repeat, three templates, backup, conditional, time,
    /// closeLaBa, required) into dic_xiaolabaDB through addCfg.
    /// </summary>
    public void loadConfig(DbAccess db)
    {
        SqliteDataReader sqReader = db.ReadFullTable("xiaolaba");
        while (sqReader.Read())
        {
            xiaoLaBaDB cfg = new xiaoLaBaDB();
            cfg.id = sqReader.GetInt32(0);
            cfg.lv = sqReader.GetInt32(1);
            cfg.repeat = sqReader.GetInt32(2);
            cfg.ansyInfoArray[0] = sqReader.GetString(3);
            cfg.ansyInfoArray[1] = sqReader.GetString(4);
            cfg.ansyInfoArray[2] = sqReader.GetString(5);
            cfg.backup = sqReader.GetString(6);
            cfg.conditional = sqReader.GetString(7);
            cfg.time = sqReader.GetFloat(8);
            cfg.closeLaBa = sqReader.GetInt32(9) != 0;
            cfg.required = sqReader.GetInt32(10);
            addCfg(cfg);
        }
        sqReader.Dispose();
        sqReader.Close();
    }
}
