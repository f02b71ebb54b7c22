// Stands in for the game server's union packs of the union window's jobs (unionSys): worshipping a member
// and the worship coin taken, the union dungeon's fight and its tries, the union boss, its spoils, their
// auction and the record of those given out, and the fight with the boss. The union itself is Packs.Social.cs's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace GameServer
{
    // A union's boss and spoils as the server keeps them (unionSys.sync_union_boss_info and the auction's syncs).
    public class UnionWar
    {
        public int BossLevel = 1;           // the stand-in's own: a union's boss starts at level 1, one up a kill
        public int Blood = 10000;           // the boss's life left, in ten-thousandths (xdBattleSceneLeader.Boss_NowHp)
        public string LastKill = "";        // who struck the last blow
        public long DeadTime;               // unix time of the last kill, 0 before any
        public long BuyDay = -1;            // the UTC day tries were last bought, and by whom (refreshPlayerName)
        public string BuyName = "";
        public int Buys;                    // tries bought that day
        public List<Spoil> Spoils = new List<Spoil>();          // on auction
        public List<JsonObject> Records = new List<JsonObject>();   // given out, newest last
    }

    // One piece a kill left for the auction: the bids by PlayerId.
    public class Spoil
    {
        public int BossId, EquipId;
        public long Ends;                   // unix time the auction ends, the piece going to the highest bid
        public Dictionary<int, int> Bids = new Dictionary<int, int>();
    }

    public partial class GameHost
    {
        // The stand-in's own numbers, no client file giving them: worships a day, the stamina a worship gives
        // the one who worships and the coin it leaves the one worshipped; the tries a purchase adds to each
        // member; the union boss's map in the config DB (its boss id the same, as unionSys.FunbeBossId names the
        // dungeon's map, the client's unionFB.map_id), whose fight opens at the level CampGrid takes heroes from;
        // a union point for each hundredth of the boss's life struck; how long an auction runs after a kill.
        const int UnionWorshipsADay = 1, WorshipSta = 2, WorshipCoin = 100, TriesBought = 1;
        const int UnionDungeonMap = 10004, UnionBossMap = 10006, UnionFightLevel = 20;
        const int BlowPerPoint = 100, AuctionSeconds = 86400;

        // each union's boss and spoils, by union id
        public readonly Dictionary<int, UnionWar> UnionWars = new Dictionary<int, UnionWar>();

        UnionWar War(Union u)
        {
            UnionWar w;
            if (!UnionWars.TryGetValue(u.Id, out w)) UnionWars[u.Id] = w = new UnionWar();
            return w;
        }

        // Returns false for a route this file does not serve.
        bool UnionPack(Player p, string route, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 0;
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            if (!route.StartsWith("union/")) return false;
            Union u = MyUnion(p);
            int n;
            switch (route)
            {
                case "union/worship":   // do_worship_union_member: P = world id. Refused: 1 not in a union,
                                        // 2 no such member, 3 oneself, 6 no worship left today
                    {
                        Player o = int.TryParse(P[0], out n) ? State.PlayerByWorld(p.ServerId, n) : null;
                        if (u == null) { code = 1; return true; }
                        if (o == null || !u.Members.Contains(o.PlayerId)) { code = 2; return true; }
                        if (o == p) { code = 3; return true; }
                        NewUnionDay(p, now);
                        if (p.UnionWorships >= UnionWorshipsADay) { code = 6; return true; }
                        p.UnionWorships++;
                        p.Sta += WorshipSta;
                        o.WorshipCoin += WorshipCoin;
                        p.Syncs.Add(ShopInfo(p));
                        p.Syncs.Add(PlayerUnionSync(p, now));
                        o.Syncs.Add(PlayerUnionSync(o, now));
                        return true;
                    }
                case "union/claimWorshipReward":    // do_get_worship_rwd: the coin left by worshippers; 1 none
                    if (p.WorshipCoin <= 0) { code = 1; return true; }
                    p.Coin += p.WorshipCoin;
                    p.WorshipCoin = 0;
                    p.Syncs.Add(ShopInfo(p));
                    p.Syncs.Add(PlayerUnionSync(p, now));
                    return true;
                case "union/addBattleCount":    // do_add_union_fb_times: boss_refresh_price diamonds give each member
                                                // more tries, boss_can_refresh_times a day. Refused: 1 not in a
                                                // union, 3 too few diamonds, 4 all bought today
                    {
                        if (u == null) { code = 1; return true; }
                        UnionWar w = War(u);
                        if (w.BuyDay != now / 86400) { w.BuyDay = now / 86400; w.Buys = 0; }
                        if (w.Buys >= UnionRule("boss_can_refresh_times")) { code = 4; return true; }
                        if (p.Diamond < UnionRule("boss_refresh_price")) { code = 3; return true; }
                        p.Diamond -= UnionRule("boss_refresh_price");
                        w.Buys++;
                        w.BuyName = p.Name;
                        foreach (int id in u.Members)
                        {
                            Player m = State.PlayerById(id.ToString());
                            NewUnionDay(m, now);
                            m.UnionTries += TriesBought;
                            m.Syncs.Add(PlayerUnionSync(m, now));
                        }
                        p.Syncs.Add(ShopInfo(p));
                        SyncMembers(u);
                        return true;
                    }
                case "union/battleStart":   // do_union_battle_start: the dungeon's map with a try; 1 none left
                case "union/BattleStart":   // do_Start_UnionFight: P = boss id, with a try. Refused: 6 none left,
                                            // 1 no such boss or below its level
                    {
                        bool boss = route == "union/BattleStart";
                        NewUnionDay(p, now);
                        if (u == null || (boss && (P[0] != UnionBossMap.ToString() || p.Level < UnionFightLevel))) { code = 1; return true; }
                        if (p.UnionTries <= 0) { code = boss ? 6 : 1; return true; }
                        p.UnionTries--;
                        p.UnionFight = boss ? UnionBossMap : UnionDungeonMap;
                        p.Syncs.Add(PlayerUnionSync(p, now));
                        return true;
                    }
                case "union/battleOver":    // do_union_battle_over: P = boss id, "realid_hp;..." (ten-thousandths,
                                            // all 0 when lost), the boss's life left. 1 no fight started
                    {
                        if (u == null || p.UnionFight == 0 || P.Length < 3) { code = 1; return true; }
                        bool won = P[1].Split(';').Any(x => x.Split('_').Length == 2 && int.TryParse(x.Split('_')[1], out n) && n > 0);
                        JsonObject rwd = new JsonObject();
                        if (p.UnionFight == UnionBossMap)
                        {
                            // the boss fight: the life struck, in union points; its kill puts its spoils up
                            UnionWar w = War(u);
                            int left = int.TryParse(P[2], out n) ? Math.Clamp(n, 0, w.Blood) : w.Blood;
                            int points = (w.Blood - left) / BlowPerPoint;
                            w.Blood = left;
                            p.UnionScore += points;
                            rwd["unionScore"] = points;
                            if (left == 0)
                            {
                                w.LastKill = p.Name;
                                w.DeadTime = now;
                                w.BossLevel++;
                                w.Blood = 10000;
                                foreach (object[] r in EquipRows("SELECT id FROM normal_equip ORDER BY id"))
                                    w.Spoils.Add(new Spoil { BossId = UnionBossMap, EquipId = Convert.ToInt32(r[0]), Ends = now + AuctionSeconds });
                            }
                        }
                        else if (won)
                        {
                            // the dungeon won: its map's reward in the config DB
                            JsonObject given = MapReward(UnionDungeonMap);
                            p.Coin += given["coin"] == null ? 0 : (int)given["coin"];
                            p.UnionCoin += given["unionCoin"] == null ? 0 : (int)given["unionCoin"];
                            p.UnionScore += given["unionScore"] == null ? 0 : (int)given["unionScore"];
                            rwd = given;
                        }
                        p.UnionFight = 0;
                        p.Syncs.Add(ShopInfo(p));
                        p.Syncs.Add(PlayerUnionSync(p, now));
                        d = new JsonObject { ["rwd"] = rwd };
                        return true;
                    }
                case "union/getBossData":   // do_union_Boss_info: the union's boss (unionBoss sync)
                    {
                        if (u == null) { code = 1; return true; }
                        UnionWar w = War(u);
                        p.Syncs.Add(Sync("unionBoss", new JsonArray(new JsonObject
                        {
                            ["union_id"] = u.Id, ["boss_id"] = UnionBossMap, ["map_id"] = UnionBossMap, ["boss_blood_now"] = w.Blood,
                            ["last_kill_player"] = w.LastKill, ["boss_lv"] = w.BossLevel, ["dead_time"] = w.DeadTime,
                        })));
                        return true;
                    }
                case "union/getEquipList":  // do_union_boss_equip_data: P = boss id; the spoils on auction, one line a piece
                case "union/getAucData":    // do_union_equip_Auc_Data: P = boss id, equip id; its bids and mine
                case "union/aucEquip":      // do_equip_Auc: P = boss id, equip id, points. Refused: 1 no such piece on
                                            // auction, 2 not above the highest bid or more than my union points
                case "union/equipRank":     // do_Equip_Rank: where my last bid stands
                case "union/getRecList":    // do_DistrRec: P = boss id; the pieces given out
                    {
                        if (u == null) { code = 1; return true; }
                        UnionWar w = War(u);
                        GiveOut(u, w, now);
                        int boss = int.TryParse(P[0], out n) ? n : 0, equip = 0, score = 0;
                        if (P.Length > 1) int.TryParse(P[1], out equip);
                        if (P.Length > 2 && !int.TryParse(P[2], out score)) score = -1;
                        if (route == "union/getRecList")
                        {
                            p.Syncs.Add(Sync("unionDistrList", new JsonArray(w.Records.Where(r => (int)r["boss_id"] == boss).Select(r => (JsonNode)r.DeepClone()).ToArray())));
                            return true;
                        }
                        if (route == "union/getEquipList")
                        {
                            p.Syncs.Add(EquipListSync(w, boss));
                            return true;
                        }
                        Spoil s = route == "union/equipRank" ? w.Spoils.FirstOrDefault(x => x.BossId == p.UnionBidBoss && x.EquipId == p.UnionBidEquip)
                            : w.Spoils.FirstOrDefault(x => x.BossId == boss && x.EquipId == equip);
                        if (route == "union/equipRank")
                        {
                            int mine = s != null && s.Bids.ContainsKey(p.PlayerId) ? s.Bids[p.PlayerId] : 0;
                            d = new JsonObject
                            {
                                ["boss_id"] = p.UnionBidBoss, ["equip_id"] = p.UnionBidEquip,
                                ["rank"] = mine == 0 ? 0 : 1 + s.Bids.Values.Count(x => x > mine),
                            };
                            return true;
                        }
                        if (s == null) { code = 1; return true; }
                        if (route == "union/aucEquip")
                        {
                            if (score <= (s.Bids.Count == 0 ? 0 : s.Bids.Values.Max()) || score > p.UnionScore) { code = 2; return true; }
                            s.Bids[p.PlayerId] = score;
                            p.UnionBidBoss = boss;
                            p.UnionBidEquip = equip;
                            p.Syncs.Add(EquipListSync(w, boss));
                        }
                        p.Syncs.Add(Sync("unionEquipAuc", new JsonArray(s.Bids.Select(b =>
                        {
                            Player m = State.PlayerById(b.Key.ToString());
                            return (JsonNode)new JsonObject
                            {
                                ["union_id"] = u.Id, ["boss_id"] = boss, ["equip_id"] = equip, ["player_name"] = m.Name, ["score"] = b.Value,
                                ["player_id"] = m.WorldId, ["player_lv"] = m.Level, ["player_prof"] = m.Role,
                            };
                        }).ToArray())));
                        p.Syncs.Add(Sync("unionSelfAuc", new JsonObject
                        {
                            ["boss_id"] = boss, ["equip_id"] = equip, ["score"] = s.Bids.ContainsKey(p.PlayerId) ? s.Bids[p.PlayerId] : 0,
                        }));
                        return true;
                    }
            }
            return false;
        }

        // A new UTC day gives back the day's worships and boss_default_times tries.
        void NewUnionDay(Player p, long now)
        {
            if (p.UnionDay == now / 86400) return;
            p.UnionDay = now / 86400;
            p.UnionWorships = 0;
            p.UnionTries = UnionRule("boss_default_times");
        }

        // unionSys.sync_playerUnion_data: the member's boss level, tries and worships left, the coin to take,
        // the union coin and points.
        JsonObject PlayerUnionSync(Player p, long now)
        {
            NewUnionDay(p, now);
            Union u = MyUnion(p);
            return Sync("playerUnion", new JsonObject
            {
                ["battle_level"] = u == null ? 1 : War(u).BossLevel,
                ["battle_count"] = p.UnionTries,
                ["worship_coin"] = p.WorshipCoin,
                ["worship_count"] = UnionWorshipsADay - p.UnionWorships,
                ["union_coin"] = p.UnionCoin,
                ["union_score"] = p.UnionScore,
            });
        }

        // Who bought tries today, as the union sync names them (clientUnion.fb.boss_reflash_name).
        string TriesBuyer(Union u)
        {
            UnionWar w = War(u);
            return w.BuyDay == DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400 ? w.BuyName : "";
        }

        JsonObject EquipListSync(UnionWar w, int boss)
        {
            return Sync("unionEquipList", new JsonArray(w.Spoils.Where(s => s.BossId == boss).Select(s => (JsonNode)new JsonObject
            {
                ["boss_id"] = s.BossId, ["equip_id"] = s.EquipId, ["qtt"] = 1, ["max_score"] = s.Bids.Count == 0 ? 0 : s.Bids.Values.Max(),
            }).ToArray()));
        }

        // The auctions ended: each piece to its highest bid, still a member with the points, who finds it
        // with the heroes' equipment (Packs.Equip.cs); the record keeps it, and a piece nobody won.
        void GiveOut(Union u, UnionWar w, long now)
        {
            foreach (Spoil s in w.Spoils.Where(x => x.Ends <= now).ToList())
            {
                w.Spoils.Remove(s);
                Player win = null;
                foreach (KeyValuePair<int, int> b in s.Bids.OrderByDescending(x => x.Value))
                {
                    Player m = State.PlayerById(b.Key.ToString());
                    if (u.Members.Contains(m.PlayerId) && m.UnionScore >= b.Value) { win = m; break; }
                }
                if (win != null)
                {
                    win.UnionScore -= s.Bids[win.PlayerId];
                    List<NormalEquip> mine = NormalEquips(win);
                    mine.Add(new NormalEquip { Uuid = win.PlayerId + "-" + (mine.Count + 1), Id = s.EquipId });
                    win.Syncs.Add(Sync("unionGetEquip", new JsonObject { ["equipId"] = s.EquipId }));
                    win.Syncs.Add(PlayerUnionSync(win, now));
                }
                w.Records.Add(new JsonObject
                {
                    ["boss_id"] = s.BossId, ["equip_id"] = s.EquipId, ["player_name"] = win == null ? "" : win.Name,
                    ["score"] = win == null ? 0 : s.Bids[win.PlayerId], ["time"] = now,
                });
            }
        }

        // A map's reward as the config DB gives it (a rewardContent object).
        JsonObject MapReward(int map)
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                SqliteCommand cmd = c.CreateCommand();
                cmd.CommandText = "SELECT reward FROM map WHERE id = $id";
                cmd.Parameters.AddWithValue("$id", map);
                return JsonNode.Parse(cmd.ExecuteScalar() as string ?? "{}") as JsonObject ?? new JsonObject();
            }
        }
    }
}
