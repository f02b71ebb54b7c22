// Stands in for the game server's packs of the arena panels (arenaSys: UIPVPMag, lgPKChooseMag,
// lgPvpLog, the arena fight's start and result, its line-ups): one ladder of ranks for each server; the
// leaderboard (RankList) from the server's players, and its worships; and of the
// daily quests and achievements (rewardMgr: UITaskMag, UIAwardMag) the arena's fights count for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace GameServer
{
    public partial class GameHost
    {
        // The arena's rules as the stand-in keeps them (the client's defaults: arenaSys.fightTimesMax,
        // pkTimeSpace, gameEventMgr.open_jjc_lvl); its prices are the config DB's buy config (Config(7)).
        const int ArenaOpenLevel = 15, ArenaFightsMax = 5, ArenaCooldown = 600;
        const int ArenaListed = 5, ArenaRankShown = 20, ArenaReportsKept = 10;

        // Returns false for a route this file does not serve.
        bool ArenaPack(Player p, string route, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 0;
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            switch (route)
            {
                case "arena/init":      // arenaSys.handle_arena_init
                    if (p.Level < ArenaOpenLevel) { code = 1; return true; }
                    ArenaJoin(p, now);
                    ArenaSync(p, false);    // the cooldown left (a login's arena counts its wait from it)
                    // The ladder's rows for the panel (rewardMgr.sysn_net_arena_rank), best first.
                    p.Syncs.Add(new JsonObject
                    {
                        ["t"] = "arenaRank",
                        ["i"] = new JsonObject
                        {
                            ["ranks"] = new JsonArray(ArenaLadder(p.ServerId).Select(o => (JsonNode)new JsonObject
                            {
                                ["n"] = o.Name, ["l"] = o.Level, ["world_id"] = o.WorldId, ["q"] = o.Quality, ["star"] = 0, ["role"] = o.Role,
                            }).ToArray()),
                        },
                    });
                    d = new JsonObject
                    {
                        ["mr"] = p.ArenaRank,
                        ["c"] = p.ArenaFights,
                        ["rpt"] = new JsonArray(p.ArenaReports.Select(r => (JsonNode)r.DeepClone()).ToArray()),
                        ["rks"] = ArenaRankList(p.ServerId),
                        ["rt"] = TimeSpan.FromSeconds(86400 - now % 86400).ToString(@"hh\:mm\:ss"),   // till the daily reset
                        ["wt"] = p.ArenaStreak,
                    };
                    return true;
                case "arena/getOpponents":      // arenaSys.handle_pk_man_list: the nearest ranks above
                case "arena/refreshOpponents":  // the same, drawn at random from the ranks above
                    {
                        if (p.Level < ArenaOpenLevel) { code = 1; return true; }
                        ArenaJoin(p, now);
                        List<Player> others = State.Players.Where(o => o != p && o.ServerId == p.ServerId && o.ArenaRank > 0).ToList();
                        List<Player> above = others.Where(o => o.ArenaRank < p.ArenaRank).OrderByDescending(o => o.ArenaRank).ToList();
                        if (route == "arena/refreshOpponents") above = above.OrderBy(o => Random.Shared.Next()).ToList();
                        // The top of the ladder has no one above: the nearest below then.
                        List<Player> foes = above.Take(ArenaListed).Concat(others.Where(o => o.ArenaRank > p.ArenaRank).OrderBy(o => o.ArenaRank))
                            .Take(ArenaListed).OrderBy(o => o.ArenaRank).ToList();
                        p.ArenaOffered = foes.Select(o => o.WorldId).ToList();
                        d = new JsonObject { ["op"] = new JsonArray(foes.Select(o => (JsonNode)ArenaFoeInfo(o)).ToArray()) };
                        return true;
                    }
                case "player/arenaWorldInfoWithId":  // worldPlayerMgr.do_world_player_info: a row of the ladder (JJCMemberInfoPanel)
                case "player/worldInfoWithId":  // worldPlayerMgr.do_world_player_info(_revenge): a foe of the fight log (lgPvpLog)
                    {
                        int id;
                        Player o = int.TryParse(P[0], out id) ? State.PlayerByWorld(p.ServerId, id) : null;
                        if (o == null) { code = 1; return true; }
                        d = new JsonObject { ["worldInfo"] = new JsonArray(ArenaFoeInfo(o)) };
                        return true;
                    }
                case "arena/start":     // arenaSys.handle_pk_with_player: P = the foe's world id
                case "arena/revenge":   // arenaSys.handle_pk_with_player_revenge: a foe of the reports
                    {
                        int foe;
                        ArenaJoin(p, now);
                        if (p.ArenaFights <= 0) { code = 1; return true; }
                        if (now < p.ArenaOpenAt) { code = 2; return true; }
                        bool known = int.TryParse(P[0], out foe) && (route == "arena/start" ? p.ArenaOffered.Contains(foe)
                            : p.ArenaReports.Any(r => (int)r["world_id"] == foe));
                        Player o = known ? State.PlayerByWorld(p.ServerId, foe) : null;
                        if (o == null || o.ArenaRank == 0) { code = 3; return true; }
                        p.ArenaFights--;
                        p.ArenaFoe = foe;
                        ArenaSync(p, false);
                        d = new JsonObject();
                        return true;
                    }
                case "arena/over":      // arenaSys.handle_Arena_over: P = "foe's world id,1 won / 0 lost"
                    {
                        int foe;
                        Player o = P.Length > 1 && int.TryParse(P[0], out foe) && foe == p.ArenaFoe ? State.PlayerByWorld(p.ServerId, foe) : null;
                        if (o == null) { code = 1; return true; }
                        bool win = P[1] == "1";
                        p.ArenaFoe = 0;
                        // A win over a better rank takes it; the loser drops to the winner's.
                        if (win && o.ArenaRank < p.ArenaRank) { int r = o.ArenaRank; o.ArenaRank = p.ArenaRank; p.ArenaRank = r; }
                        p.ArenaStreak = win ? p.ArenaStreak + 1 : 0;
                        p.ArenaOpenAt = now + ArenaCooldown;
                        int coin = (win ? 20 : 10) * p.Level, repute = win ? 20 : 5;   // the stand-in's reward
                        p.Coin += coin;
                        p.Repute += repute;
                        ArenaReport(p, o, 1, win);
                        ArenaReport(o, p, 2, !win);
                        ArenaSync(p);
                        DailyDone(p, DailyArenaFight, now);
                        p.ArenaFightsTotal++;
                        p.Syncs.Add(MainlineState(p));
                        d = new JsonObject
                        {
                            ["r"] = p.ArenaRank,
                            ["rwd"] = new JsonObject { ["r"] = repute, ["c"] = coin },
                            ["rl"] = ArenaRankList(p.ServerId),
                        };
                        return true;
                    }
                case "arena/resetBattleCount":  // arenaSys.handle_reflashArena: buys the day's challenges again
                    {
                        if (p.Level < ArenaOpenLevel) { code = 1; return true; }
                        ArenaJoin(p, now);
                        if (p.ArenaFights > 0) { code = 4; return true; }
                        if (p.ArenaBuys >= 1 + p.Vip) { code = 3; return true; }   // one a day, one more each VIP level
                        // As arenaSys.reflashNeedDiamand reckons it from the same config.
                        JsonNode buy = Config(7)["arenaRefresh"];
                        int cost = (int)buy["base"] + (int)buy["delta"] * Math.Min(p.ArenaBuys + 1, (int)buy["increaseLimit"]);
                        if (p.Diamond < cost) { code = 2; return true; }
                        p.Diamond -= cost;
                        p.ArenaBuys++;
                        p.ArenaFights = ArenaFightsMax;
                        ArenaSync(p);
                        d = new JsonObject();
                        return true;
                    }
                case "arena/resetCD":   // arenaSys.handle_reflashJJC: ends the cooldown for gems
                    {
                        if (p.Level < ArenaOpenLevel) { code = 1; return true; }
                        int price = (int)Config(7)["arenaRefreshTime"]["base"];
                        if (p.Diamond < price) { code = 2; return true; }
                        ArenaJoin(p, now);
                        p.Diamond -= price;
                        p.ArenaOpenAt = 0;
                        ArenaSync(p);
                        d = new JsonObject();
                        return true;
                    }
                case "rank/rank":       // gameModule.ask_rank_list -> RankList.onRankList draws the "rankList" sync's lists
                    {
                        List<Player> all = State.Players.Where(o => o.ServerId == p.ServerId && o.Role != 0).ToList();
                        Func<IEnumerable<Player>, JsonArray> rows = l => new JsonArray(l.Take(ArenaRankShown).Select(o => (JsonNode)new JsonObject
                        {
                            ["world_id"] = o.WorldId, ["id"] = o.PlayerId, ["n"] = o.Name, ["l"] = o.Level, ["q"] = o.Quality, ["star"] = 0,
                            ["role"] = o.Role, ["coin"] = o.Coin, ["power"] = 0, ["vip"] = o.Vip,   // combat power is not kept here
                        }).ToArray());
                        p.Syncs.Add(new JsonObject
                        {
                            ["t"] = "rankList",
                            ["i"] = new JsonObject
                            {
                                ["levelRank"] = rows(all.OrderByDescending(o => o.Level).ThenByDescending(o => o.Exp)),
                                ["arenaRank"] = rows(all.Where(o => o.ArenaRank > 0).OrderBy(o => o.ArenaRank)),
                                ["wealthRank"] = rows(all.OrderByDescending(o => o.Coin)),
                                ["unionRank"] = new JsonArray(State.Unions.Values.Where(u => u.ServerId == p.ServerId).OrderByDescending(u => u.Members.Count)
                                    .Take(ArenaRankShown).Select(u => (JsonNode)new JsonObject
                                    {
                                        ["id"] = u.Id, ["name"] = u.Name, ["currentCount"] = u.Members.Count, ["icon"] = u.Icon, ["power"] = 0,
                                    }).ToArray()),
                            },
                        });
                        d = new JsonObject();
                        return true;
                    }
                case "rank/worship":    // gameModule.ask_worship (a leaderboard row's button) -> RankList.OnWorship: P = list, world id
                    {
                        int id;
                        Player o = P.Length > 1 && int.TryParse(P[1], out id) ? State.PlayerByWorld(p.ServerId, id) : null;
                        if (o == null) { code = 2; return true; }
                        WorshipSync(p, now);    // a new day counts from none
                        if (p.Worships >= WorshipsMax) { code = 1; return true; }
                        p.Worships++;
                        p.Syncs.Add(WorshipSync(p, now));
                        d = new JsonObject();
                        return true;
                    }
                case "reward/receiveDaily":     // rewardMgr.handle_complete_daily -> UITaskMag: P = task id, batch
                    {
                        int id, batch;
                        DailyNewDay(p, now);
                        DailyTask t = int.TryParse(P[0], out id) && P.Length > 1 && int.TryParse(P[1], out batch) && batch == DailyBatch(p)
                            ? DailyTasks(DailySql).Find(x => x.Id == id) : null;
                        if (t == null) { code = 3; return true; }
                        if (p.DailyGot.Contains(id)) { code = 2; return true; }
                        if (DailyProgress(p, t) < t.Required) { code = 1; return true; }
                        p.DailyGot.Add(id);
                        TaskReward(p, t);
                        p.Syncs.Add(DailyState(p));
                        d = new JsonObject();
                        return true;
                    }
                case "reward/receiveMainline":  // rewardMgr.handle_complete_mainline -> UIAwardMag: P = achievement id, batch
                    {
                        int id, batch;
                        DailyTask t = int.TryParse(P[0], out id) && P.Length > 1 && int.TryParse(P[1], out batch) && batch == MainlineBatch
                            ? DailyTasks(MainlineSql).Find(x => x.Id == id) : null;
                        if (t == null) { code = 3; return true; }
                        if (p.MainlineGot.Contains(id)) { code = 2; return true; }
                        if (MainlineProgress(p, t) < t.Required) { code = 1; return true; }
                        p.MainlineGot.Add(id);
                        TaskReward(p, t);
                        p.Syncs.Add(MainlineState(p));
                        d = new JsonObject();
                        return true;
                    }
                case "reward/refreshDailyReward":   // rewardMgr.handle_refresh_daily -> UITaskRefresh: the day's tasks again, for coin
                    {
                        DailyNewDay(p, now);
                        JsonNode price = Config(7)["refreshDaily"];
                        int cost = (int)price["base"] + (int)price["delta"] * p.DailyRefreshes;
                        if (p.DailyRefreshes >= DailyRefreshesMax) { code = 1; return true; }
                        if (p.Coin < cost) { code = 2; return true; }
                        p.Coin -= cost;
                        p.DailyRefreshes++;
                        p.DailyCounts.Clear();
                        p.DailyGot.Clear();
                        // The client takes the coin off and counts the refresh itself, then gets the tasks.
                        p.SyncsEnd.Add(DailyState(p));
                        d = new JsonObject();
                        return true;
                    }
            }
            return false;
        }

        const int WorshipsMax = 3;         // a day (RankList.update_worship: 3 less the times used)

        // The day's worships as the "worship" sync holds them (RankList.update_worship), a new day none.
        static JsonObject WorshipSync(Player p, long now)
        {
            if (p.WorshipDay != now / 86400) { p.WorshipDay = now / 86400; p.Worships = 0; }
            return new JsonObject { ["t"] = "worship", ["i"] = new JsonObject { ["times"] = p.Worships } };
        }

        // ---- daily quests: the config DB's tasks (rewardDB), done by what the player does each day ----
        const int DailyArenaFight = 1;     // daily_reward.type: a fight in the arena
        const int DailyRefreshesMax = 2;   // rewardMgr.max_dailyTimes

        // The tasks' batch: the day, and the times they were bought again that day.
        static int DailyBatch(Player p) { return (int)(p.DailyDay * 10 + p.DailyRefreshes); }

        const int MainlineLevel = 1, MainlineArenaFights = 2;   // mainline_reward.type
        const int MainlineBatch = 1;       // achievements are taken once: one batch
        const string DailySql = "SELECT d.id, d.type, d.required, r.reward FROM daily_reward d JOIN reward_content r ON r.id = d.reward_id ORDER BY d.id";
        const string MainlineSql = "SELECT d.id, d.type, d.required, r.reward FROM mainline_reward d JOIN reward_content r ON r.id = d.reward_id ORDER BY d.id";

        class DailyTask { public int Id, Type, Required; public string Reward; }

        // The daily tasks or the achievements (one of the two queries above) with their rewards.
        List<DailyTask> DailyTasks(string sql)
        {
            List<DailyTask> list = new List<DailyTask>();
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                using (SqliteCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText = sql;
                    using (SqliteDataReader rd = cmd.ExecuteReader())
                        while (rd.Read())
                            list.Add(new DailyTask { Id = rd.GetInt32(0), Type = rd.GetInt32(1), Required = rd.GetInt32(2), Reward = rd.GetString(3) });
                }
            }
            return list;
        }

        // A task's reward given, the balances told to the client.
        void TaskReward(Player p, DailyTask t)
        {
            JsonObject r = JsonNode.Parse(t.Reward).AsObject();
            p.Coin += RewardOf(r, "coin");
            p.Diamond += RewardOf(r, "diamond");
            p.Sta += RewardOf(r, "sta");
            p.Merit += RewardOf(r, "merit");
            p.Repute += RewardOf(r, "repute");
            AddExp(ref p.Level, ref p.Exp, RewardOf(r, "exp"));
            p.Syncs.Add(ShopInfo(p));
        }

        static int MainlineProgress(Player p, DailyTask t)
        {
            return Math.Min(t.Type == MainlineLevel ? p.Level : t.Type == MainlineArenaFights ? p.ArenaFightsTotal : 0, t.Required);
        }

        // The achievements not yet taken, as the "mainline" sync holds them (rewardMgr.update_mainline_reward:
        // it keeps the ones it has, so a taken one is left out).
        public JsonObject MainlineState(Player p)
        {
            return new JsonObject
            {
                ["t"] = "mainline",
                ["i"] = new JsonArray(DailyTasks(MainlineSql).Where(t => !p.MainlineGot.Contains(t.Id)).Select(t => (JsonNode)new JsonObject
                {
                    ["id"] = t.Id, ["progress"] = MainlineProgress(p, t), ["received"] = false, ["batch"] = MainlineBatch,
                }).ToArray()),
            };
        }

        // A new day starts the tasks again.
        static void DailyNewDay(Player p, long now)
        {
            if (p.DailyDay == now / 86400) return;
            p.DailyDay = now / 86400;
            p.DailyCounts.Clear();
            p.DailyGot.Clear();
            p.DailyRefreshes = 0;
        }

        static int DailyProgress(Player p, DailyTask t)
        {
            int n;
            p.DailyCounts.TryGetValue(t.Type, out n);
            return Math.Min(n, t.Required);
        }

        // One more of a kind of task done today; the client is told its tasks' progress.
        void DailyDone(Player p, int type, long now)
        {
            DailyNewDay(p, now);
            int n;
            p.DailyCounts.TryGetValue(type, out n);
            p.DailyCounts[type] = n + 1;
            p.Syncs.Add(DailyState(p));
        }

        // The tasks of the day as the "daily" sync holds them (rewardMgr.update_daily_reward), with
        // their batch, which a claim names back.
        public JsonObject DailyState(Player p)
        {
            DailyNewDay(p, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            return new JsonObject
            {
                ["t"] = "daily",
                ["i"] = new JsonObject
                {
                    ["rwd"] = new JsonArray(DailyTasks(DailySql).Select(t => (JsonNode)new JsonObject
                    {
                        ["id"] = t.Id, ["progress"] = DailyProgress(p, t), ["received"] = p.DailyGot.Contains(t.Id), ["batch"] = DailyBatch(p),
                    }).ToArray()),
                    ["refresh_times"] = p.DailyRefreshes,
                },
            };
        }

        // Puts the player on the ladder's last rank when first seen; a new day gives back the
        // challenges and the buys.
        void ArenaJoin(Player p, long now)
        {
            if (p.ArenaRank == 0)
                p.ArenaRank = State.Players.Where(o => o.ServerId == p.ServerId).Select(o => o.ArenaRank).DefaultIfEmpty(0).Max() + 1;
            if (p.ArenaDay != now / 86400)
            {
                p.ArenaDay = now / 86400;
                p.ArenaFights = ArenaFightsMax;
                p.ArenaBuys = 0;
            }
        }

        // A fight report as the reports list holds it (arenaSys.do_arena_init), t as the fight log reads
        // it (lgPvpLog.SetChallengeLog): 1 this player attacked, 2 was attacked.
        public static void ArenaReport(Player to, Player foe, int t, bool won)
        {
            to.ArenaReports.Add(new JsonObject
            {
                ["t"] = t, ["n"] = foe.Name, ["world_id"] = foe.WorldId, ["res"] = won ? 1 : 0,
                ["r"] = to.ArenaRank, ["rs"] = 0, ["q"] = foe.Quality,
            });
            if (to.ArenaReports.Count > ArenaReportsKept) to.ArenaReports.RemoveAt(0);
        }

        // The ladder's top, best rank first.
        List<Player> ArenaLadder(int serverId)
        {
            return State.Players.Where(o => o.ServerId == serverId && o.ArenaRank > 0).OrderBy(o => o.ArenaRank).Take(ArenaRankShown).ToList();
        }

        // The ladder's top as arenaSys.do_arena_over's "rl" holds it.
        JsonArray ArenaRankList(int serverId)
        {
            return new JsonArray(ArenaLadder(serverId)
                .Select(o => (JsonNode)new JsonObject { ["n"] = o.Name, ["l"] = o.Level, ["id"] = o.WorldId, ["q"] = o.Quality }).ToArray());
        }

        // The arena's state for the client's "myArenaRank" sync (arenaSys.handle_Updata_rank); with
        // the balances changed, the "info" sync too.
        void ArenaSync(Player p, bool spent = true)
        {
            if (spent) p.Syncs.Add(ShopInfo(p));
            p.Syncs.Add(new JsonObject
            {
                ["t"] = "myArenaRank",
                ["i"] = new JsonObject
                {
                    ["cd"] = p.ArenaOpenAt,
                    ["topRank"] = State.Players.Where(o => o.ServerId == p.ServerId && o.ArenaRank > 0).Select(o => o.ArenaRank).DefaultIfEmpty(0).Min(),
                    ["currentRank"] = p.ArenaRank,
                    ["battleReport"] = new JsonArray(p.ArenaReports.Select(r => (JsonNode)r.DeepClone()).ToArray()),
                    ["wt"] = p.ArenaStreak,
                    ["battleCount"] = p.ArenaFights,
                },
            });
        }

        // An opponent as helpFunction.create_world_player_form_msg reads it, with its rank.
        JsonObject ArenaFoeInfo(Player o)
        {
            Union u;
            JsonObject skill = new JsonObject();
            for (int i = 0; i < 4; i++)
                skill[(i + 1).ToString()] = new JsonObject { ["id"] = i < o.Skills.Length ? o.Skills[i] : 0, ["level"] = 1, ["qlt"] = 1 };
            return new JsonObject
            {
                ["world_id"] = o.WorldId, ["name"] = o.Name, ["level"] = o.Level, ["role"] = o.Role,
                ["qlevel"] = o.QLevel, ["quality"] = o.Quality, ["star"] = 0, ["combat_point"] = 0,   // read, not kept
                ["union_name"] = State.Unions.TryGetValue(o.UnionId, out u) ? u.Name : "", ["skill"] = skill, ["hallow"] = new JsonObject { ["current"] = 0, ["items"] = new JsonArray() },
                ["hero"] = new JsonArray(), ["captain"] = 0, ["troopMaterials"] = new JsonArray(), ["equip_table"] = new JsonArray(),
                ["win"] = o.ArenaStreak, ["rk"] = o.ArenaRank,
            };
        }
    }
}
