using Mono.Data.Sqlite;

public partial class skillConfig
{
    /// <summary>
    /// Reads the skills' level-up costs: the weights of skill_weight (skill_type, skill_qua)
    /// finished by initCfg, skill_lvl_up (lvl, merit) by addCfg, and skill_qua_up (qua and three
    /// "id,count" costs) by addQuaUpCfg.
    /// </summary>
    public void loadConfig(DbAccess db)
    {
        SqliteDataReader sqReader = db.ReadFullTable("skill_weight");
        if (sqReader.Read())
        {
            skill_type = sqReader.GetString(0);
            skill_qua = sqReader.GetString(1);
            initCfg();
        }
        sqReader.Dispose();
        sqReader.Close();

        sqReader = db.ReadFullTable("skill_lvl_up");
        while (sqReader.Read())
        {
            addCfg(sqReader.GetInt32(0), sqReader.GetInt32(1));
        }
        sqReader.Dispose();
        sqReader.Close();

        sqReader = db.ReadFullTable("skill_qua_up");
        while (sqReader.Read())
        {
            skillQuaUpCfg cfg = new skillQuaUpCfg();
            cfg.qua = sqReader.GetInt32(0);
            cfg.str_cfg_1 = sqReader.GetString(1);
            cfg.str_cfg_2 = sqReader.GetString(2);
            cfg.str_cfg_3 = sqReader.GetString(3);
            addQuaUpCfg(cfg);
        }
        sqReader.Dispose();
        sqReader.Close();
    }
}
