using Mono.Data.Sqlite;

public partial class roleDataDB
{
    /// <summary>
    /// Reads the role_exp table (lvl, exp): the experience a role needs to leave each level, 0 at
    /// the top level (normalRoleBase.addExp), registered by addLvl_Exp.
    /// </summary>
    public void loadLvlExpConfig(DbAccess db)
    {
        SqliteDataReader sqReader = db.ReadFullTable("role_exp");
        while (sqReader.Read())
        {
            addLvl_Exp(sqReader.GetInt32(0), sqReader.GetInt32(1));
        }
        sqReader.Dispose();
        sqReader.Close();
    }
}
