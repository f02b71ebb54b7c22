using Mono.Data.Sqlite;

public partial class roleDataDB
{
    /// <summary>
    /// Reads the role table row by row with _init_roledata; blank rows (null) are skipped.
    /// </summary>
    public void loadConfig(DbAccess db)
    {
        SqliteDataReader sqReader = db.ReadFullTable("role");
        while (sqReader.Read())
        {
            roleBaseData role = _init_roledata(sqReader);
            if (role != null)
            {
                addRole(role);
            }
        }
        sqReader.Dispose();
        sqReader.Close();
    }
}
