using Mono.Data.Sqlite;

public partial class mapBaseDB
{
    /// <summary>
    /// Reads the area table, then the map table (with _init_map), so each map finds its area.
    /// Area columns by position: id, name, describe, type, areaNo, need_lvl.
    /// </summary>
    public void loadConfig(DbAccess db)
    {
        SqliteDataReader sqReader = db.ReadFullTable("area");
        while (sqReader.Read())
        {
            areaData area = new areaData();
            area.id = sqReader.GetInt32(0);
            area.name = sqReader.GetString(1);
            area.describe = sqReader.GetString(2);
            area.type = (mapDefine.areaType)sqReader.GetInt32(3);
            area.areaNo = sqReader.GetInt32(4);
            area.need_lvl = sqReader.GetInt32(5);
            addArea(area);
        }
        sqReader.Dispose();
        sqReader.Close();

        sqReader = db.ReadFullTable("map");
        while (sqReader.Read())
        {
            addMapBaseInfo(_init_map(sqReader));
        }
        sqReader.Dispose();
        sqReader.Close();
    }
}
