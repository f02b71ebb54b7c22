// Stands in for the game server's packs of the battlefield (SoBattleSys: uiBattleFieldMag, uiBattleFieldPipeiMag,
// the fight's start and result): the level brackets, a foe matched from the server's players of the player's
// bracket, the wins in a row and their rewards (the config DB's config 14, soLSjlCfg), a bracket's rank board.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class GameHost
    {
        // The battlefield's rules as the stand-in keeps them: it opens at gameEventMgr.open_jiaoduchang_lvl; free
        // tries a day, a fight token (item 1091, itemPackMgr.item_fight_cor) for each try past them, the rows of a
        // rank board (uiBattleFieldMag.dataDoneShowRank shows ten), and a win's coin and repute by the level.
        const int BattlefieldOpenLevel = 30, BattlefieldTries = 5, BattlefieldToken = 1091, BattlefieldRankShown = 10;
        const int BattlefieldWinCoin = 10, BattlefieldWinRepute = 5;
        const int BattlefieldMap = 10010;   // the config DB's map of its fights
        // The level brackets (id, first level, last level): the stand-in's own.
        static readonly int[][] BattlefieldAreas = { new[] { 1, 30, 44 }, new[] { 2, 45, 60 } };

        // Returns false for a route this file does not serve.
        bool BattlefieldPack(Player p, string route, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 0;
            if (!route.StartsWith("battlefield/")) return false;
            if (p.Level < BattlefieldOpenLevel) { code = 1; return true; }
            BattlefieldDay(p);
            switch (route)
            {
                case "battlefield/init":        // SoBattleSys.handle_battle_init / handle_reflash_battle
                    d = BattlefieldInfo(p);
                    return true;
                case "battlefield/exchange":    // SoBattleSys.handle_battle_rank: P = the bracket's id, 0
                    {
                        int id;
                        int[] area = int.TryParse(P[0], out id) ? Array.Find(BattlefieldAreas, a => a[0] == id) : null;
                        if (area == null) { code = 2; return true; }
                        int rank = 0;
                        d = new JsonObject
                        {
                            ["rank_list"] = new JsonArray(BattlefieldBoard(p.ServerId, area).Select(o => (JsonNode)new JsonObject
                            {
                                ["rank"] = ++rank, ["quality"] = o.Quality, ["level"] = o.Level, ["combo"] = o.BfComboMax,
                                ["name"] = o.Name, ["world_id"] = o.WorldId,
                            }).ToArray()),
                        };
                        return true;
                    }
                case "battlefield/match":       // SoBattleSys.handle_battle_So(_2): the nearest level of the bracket
                    {
                        int[] area = BattlefieldArea(p.Level);
                        Player o = State.Players.Where(x => x != p && x.ServerId == p.ServerId && x.Role != 0 && x.Level >= area[1] && x.Level <= area[2])
                            .OrderBy(x => Math.Abs(x.Level - p.Level)).ThenBy(x => Random.Shared.Next()).FirstOrDefault();
                        if (o == null) { code = 2; return true; }
                        p.BfFoe = o.WorldId;
                        int next = BattlefieldCombos(area[0]).Select(c => (int)c["comboTimes"]).Where(t => t > p.BfCombo).DefaultIfEmpty(p.BfCombo).Min();
                        d = new JsonObject
                        {
                            ["player"] = TeamFoeInfo(o), ["combo_now"] = p.BfCombo, ["next_reward"] = next - p.BfCombo,
                            ["super_price"] = BattlefieldSuperPrice(),
                        };
                        return true;
                    }
                case "battlefield/battleStart": // SoBattleSys.handle_battle_start: P = the foe's world id, 1 a full-power fight
                    {
                        int foe;
                        if (!int.TryParse(P[0], out foe) || foe != p.BfFoe) { code = 2; return true; }
                        bool full = P.Length > 1 && P[1] == "1";
                        if (p.BfTries < 1 && ItemCount(p, BattlefieldToken) < 1) { code = 3; return true; }
                        if (full && p.Diamond < BattlefieldSuperPrice()) { code = 4; return true; }
                        if (full) p.Diamond -= BattlefieldSuperPrice();
                        if (p.BfTries > 0) p.BfTries--;
                        else TakeItem(p, BattlefieldToken, 1);
                        p.BfFighting = foe;
                        p.BfFoe = 0;
                        p.Syncs.Add(ShopInfo(p));
                        d = new JsonObject();
                        return true;
                    }
                case "battlefield/battleOver":  // SoBattleSys.handle_battle_over: P = the foe's world id, 1 won / 0 lost
                    {
                        int foe;
                        if (P.Length < 2 || !int.TryParse(P[0], out foe) || foe != p.BfFighting) { code = 2; return true; }
                        p.BfFighting = 0;
                        JsonObject reward = new JsonObject();
                        if (P[1] == "1")
                        {
                            p.BfWinsToday++;
                            int coin = BattlefieldWinCoin * p.Level, repute = BattlefieldWinRepute * p.Level;
                            p.Coin += coin;
                            p.Repute += repute;
                            reward["coin"] = coin;
                            reward["repute"] = repute;
                            BattlefieldWin(p, 1);
                        }
                        else p.BfCombo = 0;
                        p.Syncs.Add(ShopInfo(p));
                        d = new JsonObject { ["info"] = BattlefieldInfo(p), ["reward"] = reward };
                        return true;
                    }
                case "battlefield/quickStart":  // SoBattleSys.handle_skip_liansheng: as many wins as half of yesterday's, less today's best streak, a diamond each
                    {
                        int n = p.BfYesterdayWins / 2 - p.BfComboDay;
                        if (n <= 0) { code = 2; return true; }
                        if (p.Diamond < n) { code = 3; return true; }
                        if (p.BfTries + ItemCount(p, BattlefieldToken) < n) { code = 4; return true; }
                        p.Diamond -= n;
                        int tries = Math.Min(n, p.BfTries);
                        p.BfTries -= tries;
                        if (n > tries) TakeItem(p, BattlefieldToken, n - tries);
                        // each fight skipped a win, its coin and repute paid (the reply's rwd), then the streak's rewards
                        int coin = n * BattlefieldWinCoin * p.Level, repute = n * BattlefieldWinRepute * p.Level;
                        p.Coin += coin;
                        p.Repute += repute;
                        p.BfWinsToday += n;
                        JsonArray combos = new JsonArray(), reached = new JsonArray();
                        foreach (KeyValuePair<int, JsonObject> r in BattlefieldWin(p, n))
                        {
                            reached.Add(r.Key);
                            combos.Add(r.Value);
                        }
                        p.Syncs.Add(ShopInfo(p));
                        d = new JsonObject { ["rwd"] = new JsonObject { ["coin"] = coin, ["repute"] = repute }, ["combos"] = combos, ["liansheng"] = reached };
                        return true;
                    }
            }
            code = 404;
            return true;
        }

        // A new day: the free tries again, yesterday's wins kept for the quick start.
        static void BattlefieldDay(Player p)
        {
            if (p.BfDay == Today()) return;
            p.BfYesterdayWins = p.BfDay == Today() - 1 ? p.BfWinsToday : 0;
            p.BfDay = Today();
            p.BfTries = BattlefieldTries;
            p.BfWinsToday = 0;
            p.BfComboDay = 0;
        }

        // n more wins in a row; the streak rewards (config 14) each reached one gives, by the wins it takes.
        List<KeyValuePair<int, JsonObject>> BattlefieldWin(Player p, int n)
        {
            List<KeyValuePair<int, JsonObject>> got = new List<KeyValuePair<int, JsonObject>>();
            List<DailyTask> rewards = DailyTasks(SignRewardSql);
            foreach (JsonNode c in BattlefieldCombos(BattlefieldArea(p.Level)[0]))
            {
                int times = (int)c["comboTimes"];
                DailyTask t = rewards.Find(r => r.Id == (int)c["rwdId"]);
                if (times <= p.BfCombo || times > p.BfCombo + n || t == null) continue;
                TaskReward(p, t);
                got.Add(new KeyValuePair<int, JsonObject>(times, JsonNode.Parse(t.Reward).AsObject()));
            }
            p.BfCombo += n;
            p.BfComboDay = Math.Max(p.BfComboDay, p.BfCombo);
            p.BfComboMax = Math.Max(p.BfComboMax, p.BfCombo);
            return got;
        }

        static int[] BattlefieldArea(int level)
        {
            return Array.Find(BattlefieldAreas, a => level >= a[1] && level <= a[2]) ?? BattlefieldAreas[BattlefieldAreas.Length - 1];
        }

        // The streak rewards of a bracket, as soLSjlCfg reads config 14.
        IEnumerable<JsonNode> BattlefieldCombos(int area)
        {
            JsonNode row = Config(14)?["rwdList"]?.AsArray().FirstOrDefault(a => (int)a["area"] == area);
            return row == null ? new JsonNode[0] : row["rwd"].AsArray().ToArray();
        }

        // The full-power fight's price: the buy config's battlefieldSuperAtk (Config(7)).
        int BattlefieldSuperPrice()
        {
            return (int)Config(7)["battlefieldSuperAtk"]["base"];
        }

        // A bracket's players who fought, the longest streak first.
        List<Player> BattlefieldBoard(int serverId, int[] area)
        {
            return State.Players.Where(o => o.ServerId == serverId && o.Role != 0 && o.BfComboMax > 0 && o.Level >= area[1] && o.Level <= area[2])
                .OrderByDescending(o => o.BfComboMax).Take(BattlefieldRankShown).ToList();
        }

        // A foe as the arena sends it (ArenaFoeInfo), with the heroes of its current team (pkPlayer.init_baby), whom
        // the match window shows and the fight fields.
        JsonObject TeamFoeInfo(Player o)
        {
            JsonObject info = ArenaFoeInfo(o);
            int[] team;
            if (!o.Teams.TryGetValue(o.CurTeam, out team)) return info;
            info["hero"] = new JsonArray(o.Heroes.Where(h => h.RealId > 0 && Array.IndexOf(team, h.RealId, 0, 5) >= 0).Select(h => (JsonNode)TroopEntry(h)).ToArray());
            info["captain"] = team[5];
            return info;
        }

        // The battlefield's state as SoBattleSys.read_battle_info reads it.
        JsonObject BattlefieldInfo(Player p)
        {
            int[] mine = BattlefieldArea(p.Level);
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            int rank = BattlefieldBoard(p.ServerId, mine).IndexOf(p) + 1;
            return new JsonObject
            {
                ["quality"] = p.Quality, ["name"] = p.Name, ["yesterday_win"] = p.BfYesterdayWins, ["combo_day"] = p.BfComboDay,
                ["combo_max"] = p.BfComboMax, ["combo_now"] = p.BfCombo, ["times_left"] = p.BfTries, ["times_max"] = BattlefieldTries,
                ["rank"] = rank, ["continue"] = 0, ["need_cor"] = 1,
                ["reopen_time"] = (now / 86400 + 1) * 86400, ["cur_time"] = now,   // the tries come back at the day's reset
                ["areas"] = new JsonArray(BattlefieldAreas.Select(a => (JsonNode)new JsonObject
                {
                    ["id"] = a[0], ["start_lv"] = a[1], ["end_lv"] = a[2], ["map_id"] = BattlefieldMap, ["super_price"] = BattlefieldSuperPrice(),
                }).ToArray()),
            };
        }
    }
}
