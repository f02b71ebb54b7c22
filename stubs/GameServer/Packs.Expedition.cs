// Stands in for the game server's packs of the expedition (YZDataMag, lgyuanzhenMag: its stages, the fights
// against other players' teams, the stages' rewards, a refresh): one run for each player, its stages' foes drawn
// from the server's players, the heroes' health kept from fight to fight.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class GameHost
    {
        // The expedition's rules as the stand-in keeps them: it opens at gameEventMgr.open_Yz_lvl; the stages of a
        // run, the refreshes a day, each stage's foe 10 in a hundred stronger than the one before, a stage's coin.
        const int ExpeditionOpenLevel = 25, ExpeditionStages = 5, ExpeditionRefreshes = 1;
        const int ExpeditionAddition = 10, ExpeditionCoin = 1000, ExpeditionTeam = 10003;

        // Returns false for a route this file does not serve.
        bool ExpeditionPack(Player p, string route, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 0;
            if (!route.StartsWith("expedition/")) return false;
            if (p.Level < ExpeditionOpenLevel) { code = 1; return true; }
            if (p.ExpDay != Today())
            {
                p.ExpDay = Today();
                p.ExpRefreshes = ExpeditionRefreshes;
            }
            int stage;
            switch (route)
            {
                case "expedition/init":         // babyPackMgr.handle_baby_yz_blood; the run comes in its syncs
                    if (p.ExpFoes.Count == 0 && !ExpeditionStart(p)) { code = 2; return true; }
                    break;
                case "expedition/refresh":      // YZDataMag.CB_s_shuaxin: a new run from the first stage
                    if (p.ExpRefreshes <= 0 || !ExpeditionStart(p)) { code = 1; return true; }
                    p.ExpRefreshes--;
                    break;
                case "expedition/start":        // YZDataMag.CB_tiaozhan: P = the stage, its foe's world id
                    {
                        int foe;
                        if (!int.TryParse(P[0], out stage) || stage != p.ExpProgress || stage > p.ExpFoes.Count
                            || P.Length < 2 || !int.TryParse(P[1], out foe) || foe != p.ExpFoes[stage - 1]) { code = 1; return true; }
                        p.ExpFighting = stage;
                        d = new JsonObject();
                        return true;
                    }
                case "expedition/over":         // YZDataMag.CB_S_YzPkOver: P = the stage, 1 won, own "realid_hp;..", foe's, world id
                    {
                        if (P.Length < 5 || !int.TryParse(P[0], out stage) || stage != p.ExpFighting) { code = 1; return true; }
                        p.ExpFighting = 0;
                        ExpeditionHp(P[2], p.ExpHp);
                        ExpeditionHp(P[3], p.ExpFoeHp[stage - 1]);
                        if (P[1] == "1") p.ExpProgress++;
                        break;
                    }
                case "expedition/getReward":    // YZDataMag.CB_GetReward: P = a passed stage, its reward taken once
                    {
                        if (!int.TryParse(P[0], out stage) || stage < 1 || stage >= p.ExpProgress || p.ExpGot.Contains(stage)) { code = 1; return true; }
                        p.ExpGot.Add(stage);
                        p.Coin += ExpeditionCoin * stage;
                        p.Syncs.Add(ShopInfo(p));
                        break;
                    }
                default:
                    code = 404;
                    return true;
            }
            ExpeditionSyncs(p);
            d = new JsonObject();
            return true;
        }

        // A new run: the stages' foes, the server's other players weakest first (again from the first when fewer),
        // everyone's health full (-1), no reward taken. False when the server has no other player.
        bool ExpeditionStart(Player p)
        {
            List<Player> others = State.Players.Where(o => o != p && o.ServerId == p.ServerId && o.Role != 0).OrderBy(o => o.Level).ToList();
            if (others.Count == 0) return false;
            p.ExpFoes = Enumerable.Range(0, ExpeditionStages).Select(i => others[i % others.Count].WorldId).ToList();
            p.ExpFoeHp = p.ExpFoes.Select(f => new Dictionary<int, int>()).ToList();
            p.ExpHp.Clear();
            p.ExpGot.Clear();
            p.ExpProgress = 1;
            p.ExpFighting = 0;
            return true;
        }

        // Health after a fight, "realid_hp;realid_hp" (ten-thousandths of the full), kept by real id.
        static void ExpeditionHp(string list, Dictionary<int, int> hp)
        {
            foreach (string e in list.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] w = e.Split('_');
                int id, v;
                if (w.Length == 2 && int.TryParse(w[0], out id) && int.TryParse(w[1], out v)) hp[id] = v;
            }
        }

        // The run as the client's syncs read it: expeditionInfo (YZDataMag.UpdataMySYZInfo), expeditionProg
        // (UpdataJindu: each stage's foe, its health and reward) and expeditionSelf (babyPackMgr.Yz_Baby_Blood: the
        // team's health).
        void ExpeditionSyncs(Player p)
        {
            p.Syncs.Add(new JsonObject
            {
                ["t"] = "expeditionInfo",
                ["i"] = new JsonObject
                {
                    ["total_prog"] = p.ExpFoes.Count, ["cur_prog"] = p.ExpProgress, ["can_refresh_times"] = p.ExpRefreshes, ["opp_blood_add"] = 100,
                },
            });
            JsonArray stages = new JsonArray();
            for (int i = 0; i < p.ExpFoes.Count; i++)
            {
                Player o = State.PlayerByWorld(p.ServerId, p.ExpFoes[i]);
                JsonObject info = TeamFoeInfo(o);
                Dictionary<int, int> hp = p.ExpFoeHp[i];
                // the foe's health: the player (0) and the team's heroes, full until fought
                JsonArray troop = new JsonArray(new[] { 0 }.Concat(info["hero"].AsArray().Select(h => (int)h["realId"]))
                    .Select(id => (JsonNode)new JsonObject { ["realid"] = id, ["hp"] = hp.ContainsKey(id) ? hp[id] : -1 }).ToArray());
                stages.Add(new JsonObject
                {
                    ["progressid"] = i + 1, ["addition"] = 100 + ExpeditionAddition * i, ["worldinfo"] = info, ["troop"] = troop,
                    // the chest (1 to 3, lgyuanzhenItem's sprites) by the stage's place in the run
                    ["reward"] = new JsonObject
                    {
                        ["has_receive"] = p.ExpGot.Contains(i + 1) ? 1 : 0, ["str"] = new JsonObject { ["coin"] = ExpeditionCoin * (i + 1) }.ToJsonString(),
                        ["box"] = 1 + i * 3 / p.ExpFoes.Count,
                    },
                });
            }
            p.Syncs.Add(new JsonObject { ["t"] = "expeditionProg", ["i"] = new JsonObject { ["list"] = stages } });
            // the expedition's line-up (teamMgr.YZTeamId), else the current team
            int[] team;
            IEnumerable<int> mine = p.Teams.TryGetValue(ExpeditionTeam, out team) || p.Teams.TryGetValue(p.CurTeam, out team)
                ? team.Take(5).Where(id => id >= 0).Distinct() : new[] { 0 };
            p.Syncs.Add(new JsonObject
            {
                ["t"] = "expeditionSelf",
                ["i"] = new JsonObject
                {
                    ["self_troop"] = new JsonObject
                    {
                        ["self_blood_add"] = 0,
                        ["troop"] = new JsonArray(mine.Select(id => (JsonNode)new JsonObject { ["realid"] = id, ["hp"] = p.ExpHp.ContainsKey(id) ? p.ExpHp[id] : -1 }).ToArray()),
                    },
                },
            });
        }
    }
}
