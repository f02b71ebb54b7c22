using Mono.Data.Sqlite;

public partial class rewardDB
{
    /// <summary>
    /// Reads the shared reward contents (table reward_content: id, describe, reward as rewardContent.init
    /// reads it), the daily tasks (table daily_reward: id, title, icon "atlas,sprite", type, required,
    /// target, reward_id, finish_need, quality) and the main-line achievements (table mainline_reward:
    /// id, title, icon, type, required, target, reward_id, quality); a task's text and reward come from
    /// its content (initTable), so the contents are read first.
    /// </summary>
    public void loadConfig(DbAccess db)
    {
        SqliteDataReader sqReader = db.ReadFullTable("reward_content");
        while (sqReader.Read())
        {
            rewordContentData content = new rewordContentData();
            content.id = sqReader.GetInt32(0);
            content.describe = sqReader.GetString(1);
            content.reward = sqReader.GetString(2);
            addRewordContentData(content);
        }
        sqReader.Dispose();
        sqReader.Close();

        sqReader = db.ReadFullTable("daily_reward");
        while (sqReader.Read())
        {
            dailyRewardData daily = new dailyRewardData();
            daily.id = sqReader.GetInt32(0);
            daily.title = sqReader.GetString(1);
            daily.icon = sqReader.GetString(2);
            daily.type = sqReader.GetInt32(3);
            daily.required = sqReader.GetInt32(4);
            daily.target = sqReader.GetString(5);
            daily.reward_id = sqReader.GetInt32(6);
            daily.finish_need = sqReader.GetInt32(7);
            daily.quality = sqReader.GetInt32(8);
            daily.initTable();
            addDailyReward(daily);
        }
        sqReader.Dispose();
        sqReader.Close();

        sqReader = db.ReadFullTable("mainline_reward");
        while (sqReader.Read())
        {
            mainLineRewardData mainline = new mainLineRewardData();
            mainline.id = sqReader.GetInt32(0);
            mainline.title = sqReader.GetString(1);
            mainline.icon = sqReader.GetString(2);
            mainline.type = sqReader.GetInt32(3);
            mainline.required = sqReader.GetInt32(4);
            mainline.target = sqReader.GetString(5);
            mainline.reward_id = sqReader.GetInt32(6);
            mainline.quality = sqReader.GetInt32(7);
            mainline.initTable();
            addMainlineReward(mainline);
        }
        sqReader.Dispose();
        sqReader.Close();
    }
}
