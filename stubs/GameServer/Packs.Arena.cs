// Stands in for the game server's packs of the arena panels (arenaSys: UIPVPMag, lgPKChooseMag,
// lgPvpLog, the arena fight's start and result): one ladder of ranks for each server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class GameHost
    {
        // The arena's rules as the stand-in keeps them (the client's defaults: arenaSys.fightTimesMax,
        // pkTimeSpace, gameEventMgr.open_jjc_lvl, UIPVPMag.FuncReflashJJC's 50 gems).
        const int ArenaOpenLevel = 15, ArenaFightsMax = 5, ArenaCooldown = 600, ArenaCDPrice = 50;
        const int ArenaBuyBase = 10, ArenaBuyDelta = 5, ArenaBuyRaises = 3;   // buyCfg "arenaRefresh"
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
                        ArenaSync(p);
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
                        int coin = (win ? 20 : 10) * p.Level, repute = win ? 20 : 5;
                        p.Coin += coin;
                        p.Repute += repute;
                        ArenaReport(p, o, win ? 1 : 0, win);
                        ArenaReport(o, p, win ? 0 : 1, !win);
                        ArenaSync(p);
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
                        int cost = ArenaBuyBase + ArenaBuyDelta * Math.Min(p.ArenaBuys + 1, ArenaBuyRaises);
                        if (p.Diamond < cost) { code = 2; return true; }
                        p.Diamond -= cost;
                        p.ArenaBuys++;
                        p.ArenaFights = ArenaFightsMax;
                        ArenaSync(p);
                        d = new JsonObject();
                        return true;
                    }
                case "arena/resetCD":   // arenaSys.handle_reflashJJC: ends the cooldown for gems
                    if (p.Level < ArenaOpenLevel) { code = 1; return true; }
                    if (p.Diamond < ArenaCDPrice) { code = 2; return true; }
                    ArenaJoin(p, now);
                    p.Diamond -= ArenaCDPrice;
                    p.ArenaOpenAt = 0;
                    ArenaSync(p);
                    d = new JsonObject();
                    return true;
            }
            return false;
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

        // A fight report as the reports list holds it (arenaSys.do_arena_init): t 0 lost / 1 won.
        static void ArenaReport(Player to, Player foe, int t, bool won)
        {
            to.ArenaReports.Insert(0, new JsonObject
            {
                ["t"] = t, ["n"] = foe.Name, ["world_id"] = foe.WorldId, ["res"] = won ? 1 : 0,
                ["r"] = to.ArenaRank, ["rs"] = 0, ["q"] = foe.Quality,
            });
            if (to.ArenaReports.Count > ArenaReportsKept) to.ArenaReports.RemoveAt(ArenaReportsKept);
        }

        // The ladder's top (arenaSys.do_arena_over's "rl"), best rank first.
        JsonArray ArenaRankList(int serverId)
        {
            return new JsonArray(State.Players.Where(o => o.ServerId == serverId && o.ArenaRank > 0).OrderBy(o => o.ArenaRank).Take(ArenaRankShown)
                .Select(o => (JsonNode)new JsonObject { ["n"] = o.Name, ["l"] = o.Level, ["id"] = o.WorldId, ["q"] = o.Quality }).ToArray());
        }

        // The arena's state for the client's "myArenaRank" sync (arenaSys.handle_Updata_rank).
        void ArenaSync(Player p)
        {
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
        static JsonObject ArenaFoeInfo(Player o)
        {
            JsonObject skill = new JsonObject();
            for (int i = 0; i < 4; i++)
                skill[(i + 1).ToString()] = new JsonObject { ["id"] = i < o.Skills.Length ? o.Skills[i] : 0, ["level"] = 1, ["qlt"] = 1 };
            return new JsonObject
            {
                ["world_id"] = o.WorldId, ["name"] = o.Name, ["level"] = o.Level, ["role"] = o.Role,
                ["qlevel"] = o.Quality, ["quality"] = o.Quality, ["star"] = 1, ["combat_point"] = 0,
                ["union_name"] = "", ["skill"] = skill, ["hallow"] = new JsonObject { ["current"] = 0, ["items"] = new JsonArray() },
                ["hero"] = new JsonArray(), ["captain"] = 0, ["troopMaterials"] = new JsonArray(), ["equip_table"] = new JsonArray(),
                ["win"] = o.ArenaStreak, ["rk"] = o.ArenaRank,
            };
        }
    }
}
