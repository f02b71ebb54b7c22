using Mono.Data.Sqlite;

public partial class shilianSys
{
    /// <summary>
    /// Reads the campaigns (table shilian_mod: zyType, zyName, describe1..describe5, rewardID, allTimes,
    /// icon "atlas,sprite", slname_icon "atlas,sprite", race "r1,r2..." (100 any team), open days
    /// "0,1..6" (0 Sunday)) and then their trials (table shilian: type, zyType its campaign, name,
    /// describe, allTimes, staNeed, mapID, openLvl, icon "atlas,sprite"); the campaigns' reward pools
    /// come from reward_content (init_reward), read before.
    /// </summary>
    public void loadConfig(DbAccess db)
    {
        SqliteDataReader sqReader = db.ReadFullTable("shilian_mod");
        while (sqReader.Read())
        {
            shilianModCfg m = new shilianModCfg();
            m.nZYType = sqReader.GetInt32(0);
            m.zyType = (zy_type)m.nZYType;
            m.zyName = sqReader.GetString(1);
            m.describe1 = sqReader.GetString(2);
            m.describe2 = sqReader.GetString(3);
            m.describe3 = sqReader.GetString(4);
            m.describe4 = sqReader.GetString(5);
            m.describe5 = sqReader.GetString(6);
            m.rewardID = sqReader.GetInt32(7);
            m.allTimes = sqReader.GetInt32(8);
            m.curTimes = m.allTimes;
            m.icon = sqReader.GetString(9);
            m.slname_icon = sqReader.GetString(10);
            m.strin_race = sqReader.GetString(11);
            foreach (string d in sqReader.GetString(12).Split(','))
            {
                m.list_open.Add(int.Parse(d));
            }
            addModCfg(m);
        }
        sqReader.Dispose();
        sqReader.Close();

        sqReader = db.ReadFullTable("shilian");
        while (sqReader.Read())
        {
            shilianCfg c = new shilianCfg();
            c.type = sqReader.GetInt32(0);
            c.name = sqReader.GetString(2);
            c.describe = sqReader.GetString(3);
            c.allTimes = sqReader.GetInt32(4);
            c.staNeed = sqReader.GetInt32(5);
            c.mapID = sqReader.GetInt32(6);
            c.openLvl = sqReader.GetInt32(7);
            c.icon = sqReader.GetString(8);
            addCfg(c);
            shilianModCfg m = getModCfg(sqReader.GetInt32(1));
            if (m != null)
            {
                m.add_son(c);
            }
        }
        sqReader.Dispose();
        sqReader.Close();
        init_reward();
    }
}
