using Mono.Data.Sqlite;

public partial class qualityUpRuleCfg
{
    /// <summary>
    /// Reads the quality-up rules (table quality_up_rule: kind 1 role, 2 emblem; cur_quality, qua_lvl,
    /// lvl_need, coin_need, prop_per) into list_role and list_heraldry.
    /// </summary>
    public void loadConfig(DbAccess db)
    {
        SqliteDataReader sqReader = db.ReadFullTable("quality_up_rule");
        while (sqReader.Read())
        {
            qualityUpRule rule = new qualityUpRule();
            rule.cur_quality = sqReader.GetInt32(1);
            rule.qua_lvl = sqReader.GetInt32(2);
            rule.lvl_need = sqReader.GetInt32(3);
            rule.coin_need = sqReader.GetInt32(4);
            rule.prop_per = sqReader.GetInt32(5);
            if (sqReader.GetInt32(0) == 1)
            {
                list_role.Add(rule);
            }
            else
            {
                list_heraldry.Add(rule);
            }
        }
        sqReader.Dispose();
        sqReader.Close();
    }
}
