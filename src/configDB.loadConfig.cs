using Mono.Data.Sqlite;

public partial class configDB
{
    /// <summary>
    /// Reads the config table (id, describe, config JSON): each id createCfgClass knows becomes its
    /// config object, registered (and so initialised) by addConfig; unknown ids are skipped.
    /// </summary>
    public void loadConfig(DbAccess db)
    {
        SqliteDataReader sqReader = db.ReadFullTable("config");
        while (sqReader.Read())
        {
            baseConfig cfg = createCfgClass(sqReader.GetInt32(0));
            if (cfg == null)
            {
                continue;
            }
            cfg.id = sqReader.GetInt32(0);
            cfg.describe = sqReader.GetString(1);
            cfg.config = sqReader.GetString(2);
            addConfig(cfg);
        }
        sqReader.Dispose();
        sqReader.Close();
    }
}
