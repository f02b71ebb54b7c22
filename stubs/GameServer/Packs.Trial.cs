// Stands in for the game server's trial packs (shilianSys: gameModule.ask_shilian_*): the campaigns and their
// trials are the config DB's shilian_mod and shilian rows (shilianSys.loadConfig reads the same); a campaign has
// its allTimes tries a day; a trial starts (its stamina spent, a try used), its key waves give their reward
// (waveOver), and its end gives the campaign's reward_content on a win and puts the campaign on a cooldown.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace GameServer
{
    public partial class GameHost
    {
        // The stand-in's own numbers: a campaign rests this long after a trial is fought; the boss that stands in a
        // trial map's monster 500 (lgCreateRoleMag: the replaced card) is the config DB's role 3; the key waves are
        // the first (the end's reward covers the last), each giving 100 coin a wave number.
        const int TrialCooldown = 600;
        const int TrialBoss = 3;
        static readonly int[] TrialKeyWaves = { 1 };
        const int TrialWaveCoin = 100;

        class Trial
        {
            public long Day = -1;                                            // the UTC day the tries below belong to
            public Dictionary<int, int> Used = new Dictionary<int, int>();   // campaign -> tries used that day
            public Dictionary<int, long> Cd = new Dictionary<int, long>();   // campaign -> unix time its rest ends
            public int Started = -1, Mod = -1;                               // the trial fought and its campaign; -1 none
            public List<int> Waves = new List<int>();                        // key waves rewarded in it
        }
        readonly Dictionary<int, Trial> trials = new Dictionary<int, Trial>();

        // The tries of a campaign the player has left today.
        public int TrialTriesLeft(Player p, int mod) { int[] m = TrialMod(mod); return m == null ? 0 : m[0] - TrialOf(p).Used.GetValueOrDefault(mod); }
        // The player's trial state, its tries counted again on a new day.
        Trial TrialOf(Player p)
        {
            Trial t;
            if (!trials.TryGetValue(p.PlayerId, out t)) trials[p.PlayerId] = t = new Trial();
            if (t.Day != Today()) { t.Day = Today(); t.Used.Clear(); }
            return t;
        }
        // Sets a campaign's rest to end at the given unix time (the tests' cooldown).
        public void SetTrialCooldown(Player p, int mod, long until) { TrialOf(p).Cd[mod] = until; }

        // Returns false for a route this file does not serve.
        bool TrialPack(Player p, string route, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 0;
            if (!route.StartsWith("trial/")) return false;
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Trial t = TrialOf(p);
            switch (route)
            {
                case "trial/init":      // shilianSys.handle_init_shilianSys: the tries left; the server's time (the "configs"
                                        // sync: the campaigns open today) and the campaigns' rests ("trial" sync) before it
                    p.Syncs.Add(new JsonObject { ["t"] = "configs", ["i"] = new JsonObject { ["world_time"] = now } });
                    p.Syncs.Add(TrialCdSync(t));
                    d = new JsonObject { ["tickets"] = Tickets(p) };
                    return true;
                case "trial/start":     // P: trial -> handle_shilian_start
                case "trial/startSB":   // P: campaign, trial -> handle_shilian_start_SB (CampGrid's fight button)
                    {
                        int[] row = TrialRow(P[P.Length - 1]);
                        int mod;
                        if (route == "trial/start" || !int.TryParse(P[0], out mod)) mod = row == null ? -1 : row[0];
                        // 2 the level too low, 1 no tries left (their notices); 3 not a trial of it, resting, short of stamina
                        if (row == null || row[0] != mod) { code = 3; return true; }
                        if (p.Level < row[3]) { code = 2; return true; }
                        if (TrialTriesLeft(p, mod) <= 0) { code = 1; return true; }
                        if (t.Cd.GetValueOrDefault(mod) > now || p.Sta < row[1]) { code = 3; return true; }
                        p.Sta -= row[1];
                        t.Used[mod] = t.Used.GetValueOrDefault(mod) + 1;
                        t.Started = Convert.ToInt32(P[P.Length - 1]);
                        t.Mod = mod;
                        t.Waves.Clear();
                        JsonArray keys = new JsonArray();
                        foreach (int w in TrialKeyWaves) keys.Add(w);
                        d = new JsonObject { ["bossId"] = TrialBoss, ["tickets"] = Tickets(p), ["keyBatches"] = keys };
                        return true;
                    }
                case "trial/waveOver":  // P: trial, wave -> handle_batch_award (the battle scene's SendPKWave)
                    {
                        int wave;
                        if (P.Length < 2 || P[0] != t.Started.ToString() || !int.TryParse(P[1], out wave)
                            || Array.IndexOf(TrialKeyWaves, wave) < 0 || t.Waves.Contains(wave)) { code = 1; return true; }
                        t.Waves.Add(wave);
                        p.Coin += TrialWaveCoin * wave;
                        d = new JsonObject { ["reward"] = new JsonObject { ["coin"] = TrialWaveCoin * wave } };
                        return true;
                    }
                case "trial/over":      // P: trial, wave, victory -> handle_shilian_over
                case "trial/overSB":    // P: campaign, trial, wave, victory -> handle_shilian_over_SB (the battle scene's end)
                    {
                        if (P.Length < 3 || P[P.Length - 3] != t.Started.ToString()) { code = 1; return true; }
                        int mod = t.Mod;
                        t.Started = t.Mod = -1;
                        t.Cd[mod] = now + TrialCooldown;
                        JsonObject reward = new JsonObject();
                        if (P[P.Length - 1] == "1")
                        {
                            reward = JsonNode.Parse(TrialReward(mod)) as JsonObject;
                            p.Coin += (int?)reward["coin"] ?? 0;
                            p.Diamond += (int?)reward["diamond"] ?? 0;
                            p.Repute += (int?)reward["repute"] ?? 0;
                            p.Merit += (int?)reward["merit"] ?? 0;
                        }
                        p.Syncs.Add(TrialCdSync(t));
                        d = new JsonObject { ["tickets"] = Tickets(p), ["reward"] = reward };
                        return true;
                    }
            }
            return false;

            // The tries left of each campaign (shilianSys._update_ticket).
            JsonObject Tickets(Player pl)
            {
                JsonObject o = new JsonObject();
                foreach (int m in TrialMods()) o[m.ToString()] = TrialTriesLeft(pl, m);
                return o;
            }
        }

        // The "trial" sync (shilianSys.param_cd_data): each campaign's rest end, 0 for none.
        JsonObject TrialCdSync(Trial t)
        {
            JsonArray cds = new JsonArray();
            foreach (int m in TrialMods()) cds.Add(new JsonObject { ["area"] = m, ["cd"] = t.Cd.GetValueOrDefault(m) });
            return new JsonObject { ["t"] = "trial", ["i"] = new JsonObject { ["cdlist"] = cds } };
        }

        // The config DB's trial rows: campaign ids; a campaign's tries a day; its reward_content JSON; a trial's
        // campaign, stamina, map and level (null if none).
        List<int> TrialMods()
        {
            List<int> l = new List<int>();
            TrialQuery("SELECT zyType FROM shilian_mod ORDER BY zyType", null, r => l.Add(r.GetInt32(0)));
            return l;
        }
        int[] TrialMod(int mod)
        {
            int[] m = null;
            TrialQuery("SELECT allTimes FROM shilian_mod WHERE zyType = $v", mod.ToString(), r => m = new[] { r.GetInt32(0) });
            return m;
        }
        string TrialReward(int mod)
        {
            string s = "{}";
            TrialQuery("SELECT c.reward FROM shilian_mod m JOIN reward_content c ON c.id = m.rewardID WHERE m.zyType = $v", mod.ToString(), r => s = r.GetString(0));
            return s;
        }
        int[] TrialRow(string type)
        {
            int[] row = null;
            TrialQuery("SELECT zyType, staNeed, mapID, openLvl FROM shilian WHERE type = $v", type, r => row = new[] { r.GetInt32(0), r.GetInt32(1), r.GetInt32(2), r.GetInt32(3) });
            return row;
        }
        void TrialQuery(string sql, string v, Action<SqliteDataReader> each)
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                SqliteCommand cmd = c.CreateCommand();
                cmd.CommandText = sql;
                if (v != null) cmd.Parameters.AddWithValue("$v", v);
                using (SqliteDataReader r = cmd.ExecuteReader())
                    while (r.Read()) each(r);
            }
        }
    }
}
