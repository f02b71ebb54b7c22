using Mono.Data.Sqlite;

public partial class unionCfgDB
{
    /// <summary>
    /// Reads the union emblems (table union_icon: icon_id, icon "atlas,sprite") into dic_icon through
    /// addCfg.
    /// </summary>
    public void loadConfig(DbAccess db)
    {
        SqliteDataReader sqReader = db.ReadFullTable("union_icon");
        while (sqReader.Read())
        {
            unionIconData icon = new unionIconData();
            icon.icon_id = sqReader.GetInt32(0);
            icon.icon = sqReader.GetString(1);
            addCfg(icon);
        }
        sqReader.Dispose();
        sqReader.Close();
    }
}
