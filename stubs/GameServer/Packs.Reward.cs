// Stands in for the game server's sign-in rewards: the days a player came in this month, sent as the
// "login" sync (rewardMgr.sysn_net_login_reward, shown by the login-days window ui7DayMag), and a day's
// reward taken once (reward/receiveSign); a daily task finished at once (reward/finishImmediately); and the
// feedback form's text kept for the player (reward/suggest).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace GameServer
{
    public partial class GameHost
    {
        // The login days' rewards: the days needed and the config DB's reward_content row that gives
        // its text and contents (the client reads the same row); the last day's is the highlighted one.
        static readonly int[] SignDays = { 1, 2, 3, 4, 5, 6, 7 };
        static readonly int[] SignRewardIds = { 101, 102, 103, 104, 105, 106, 107 };
        // The model the window shows (a role's fbxName of the config DB).
        const string SignModel = "Role_Wizard";

        class Sign { public long Month = -1, Day = -1; public int Days; public List<int> Got = new List<int>(); }
        readonly Dictionary<int, Sign> signs = new Dictionary<int, Sign>();

        // The player's login days of this month (UTC), today counted once; a new month starts again.
        Sign SignOf(Player p, long now)
        {
            Sign s;
            if (!signs.TryGetValue(p.PlayerId, out s)) signs[p.PlayerId] = s = new Sign();
            DateTimeOffset t = DateTimeOffset.FromUnixTimeSeconds(now);
            long month = t.Year * 12 + t.Month;
            if (s.Month != month) { s.Month = month; s.Days = 0; s.Got.Clear(); }
            if (s.Day != now / 86400) { s.Day = now / 86400; s.Days++; }
            return s;
        }

        // reward_content's rows as DailyTasks reads them, Reward holding a row's text or what it gives.
        const string SignTextSql = "SELECT id, 0, 0, describe FROM reward_content ORDER BY id";
        const string SignRewardSql = "SELECT id, 0, 0, reward FROM reward_content ORDER BY id";

        // The "login" sync of the login (LoginSyncs): the month's login days and each day's reward.
        public JsonObject SignState(Player p)
        {
            Sign s = SignOf(p, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            List<DailyTask> texts = DailyTasks(SignTextSql);
            JsonArray rwd = new JsonArray();
            for (int i = 0; i < SignDays.Length; i++)
                rwd.Add(new JsonObject
                {
                    ["id"] = i + 1, ["progress"] = Math.Min(s.Days, SignDays[i]), ["received"] = s.Got.Contains(SignRewardIds[i]),
                    ["reward_id"] = SignRewardIds[i], ["required"] = SignDays[i], ["description"] = texts.Find(t => t.Id == SignRewardIds[i]).Reward,
                    ["zhongdian"] = i == SignDays.Length - 1,
                });
            return new JsonObject
            {
                ["t"] = "login",
                ["i"] = new JsonObject { ["monthLogin"] = s.Days, ["real_id"] = SignModel, ["action"] = new JsonArray(), ["rwd"] = rwd },
            };
        }

        // The feedback texts each player sent (UIFeedbackMag -> gameModule.ask_send_player_suggest), by player id.
        public readonly Dictionary<int, List<string>> Suggestions = new Dictionary<int, List<string>>();

        bool RewardPack(Player p, string route, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 0;
            if (route == "reward/suggest")
            {
                // P = the text, commas and all; 1 an empty one
                string text = string.Join(",", P);
                if (text.Trim() == "") { code = 1; return true; }
                if (!Suggestions.ContainsKey(p.PlayerId)) Suggestions[p.PlayerId] = new List<string>();
                Suggestions[p.PlayerId].Add(text);
                d = new JsonObject();
                return true;
            }
            if (route == "reward/finishImmediately") return FinishDaily(p, P, out d, out code);
            if (route != "reward/receiveSign") return false;
            // rewardMgr.handle_lingqu_login_reward -> ui7DayMag: P = the day's reward_id
            int id;
            int i = int.TryParse(P[0], out id) ? Array.IndexOf(SignRewardIds, id) : -1;
            Sign s = SignOf(p, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            if (i < 0) { code = 3; return true; }
            if (s.Got.Contains(id)) { code = 2; return true; }
            if (s.Days < SignDays[i]) { code = 1; return true; }
            s.Got.Add(id);
            TaskReward(p, DailyTasks(SignRewardSql).Find(t => t.Id == id));
            d = new JsonObject();
            return true;
        }

        // rewardMgr.cost_complete_daily_reward -> UITaskMag's paid path: a daily task of this batch (P = task id, batch)
        // finished at once for its finish_need coin, its reward given; 1 too little coin, 2 taken, 3 no such task.
        bool FinishDaily(Player p, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 0;
            DailyNewDay(p, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            int id, batch;
            DailyTask t = int.TryParse(P[0], out id) && P.Length > 1 && int.TryParse(P[1], out batch) && batch == DailyBatch(p)
                ? DailyTasks(DailySql).Find(x => x.Id == id) : null;
            if (t == null) { code = 3; return true; }
            if (p.DailyGot.Contains(id)) { code = 2; return true; }
            int price;
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                using (SqliteCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText = "SELECT finish_need FROM daily_reward WHERE id = $id";
                    cmd.Parameters.AddWithValue("$id", id);
                    price = Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            if (p.Coin < price) { code = 1; return true; }
            p.Coin -= price;
            p.DailyGot.Add(id);
            TaskReward(p, t);
            p.Syncs.Add(DailyState(p));
            p.SyncsEnd.Add(ShopInfo(p));    // after the client took its own price off (rewardMgr.cost_complete_coin)
            d = new JsonObject();
            return true;
        }
    }
}
