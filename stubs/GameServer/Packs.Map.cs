// Stands in for the game server's mission packs (gameModule.ask_mission_start / ask_mission_over):
// the map is looked up in the config DB it serves; start spends its stamina, over gives its exp and its
// reward column's drops (coin, heraldry parts) and keeps the stage's best stars. A stage won with three stars
// is swept (map/hangingOver, the VIP tier's map/geiwojiagongzi); an elite stage (mapType 2) is tried dayTimes
// a day, its tries bought again (map/refreshEpic); a lost battle is revived for diamonds (shop/revive).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace GameServer
{
    public partial class GameHost
    {
        // The mission each player has started and not yet ended: "area,pos,type".
        readonly Dictionary<int, string> missions = new Dictionary<int, string>();

        // Returns false for a route this file does not serve.
        bool MapPack(Player p, string route, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 0;
            MapState s = p.Maps;
            if (s.Day != Today()) { s.Day = Today(); s.EpicTimes.Clear(); s.EpicBuys.Clear(); s.Sweeps = 0; s.Revives = 0; }
            switch (route)
            {
                case "map/start":   // P: area, pos, type[, world_id, is_friend] -> packCallBack.handle_mission_start
                    {
                        int[] map = MapRow(P);
                        if (map == null) { code = 1; return true; }
                        if (p.Level < map[2]) { code = 2; return true; }
                        if (p.Sta < map[0]) { code = 3; return true; }
                        if (TriesLeft(s, map) == 0) { code = 4; return true; }
                        p.Sta -= map[0];
                        if (map[5] == 2) { s.EpicTimes[map[4]] = Tries(s.EpicTimes, map[4]) + 1; p.Syncs.Add(EpicSync(s, map[4])); }
                        Hire(p, P);     // the stage's helper (Packs.Social.cs)
                        missions[p.PlayerId] = P[0] + "," + P[1] + "," + P[2];
                        d = new JsonObject();
                        return true;
                    }
                case "map/over":    // P: area, pos, type, victory, time, live, all live -> packCallBack.handle_mission_over_SB
                    {
                        int[] map = MapRow(P);
                        if (map == null || P.Length < 7) { code = 1; return true; }
                        string started;
                        if (!missions.TryGetValue(p.PlayerId, out started) || started != P[0] + "," + P[1] + "," + P[2]) { code = 2; return true; }
                        missions.Remove(p.PlayerId);
                        bool win = P[3] == "1";
                        int time = Convert.ToInt32(P[4]);
                        int star = win ? 1 + (time <= map[3] ? 1 : 0) + (P[6] == "1" ? 1 : 0) : 0;
                        if (star > Tries(s.Stars, map[4])) s.Stars[map[4]] = star;
                        d = MapWon(p, map, win, star);
                        // the top bar's balances and the player's exp, which the over's handler leaves to the sync
                        // (heroBase.handle_mission_vic), after it has read the level the battle began at
                        p.SyncsEnd.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
                        return true;
                    }
                case "map/hangingOver":     // P: area, pos, type -> handle_mission_over_SB (UIDuHarvestMag, below VIP 2)
                case "map/geiwojiagongzi":  // the same from VIP 2, whose tier's sweeps a day (vip.saodangcishu) are free
                    {
                        int[] map = MapRow(P);
                        if (map == null) { code = 1; return true; }
                        int star = Tries(s.Stars, map[4]);
                        if (star < 3) { code = 6; return true; }
                        if (p.Sta < map[0]) { code = 3; return true; }
                        if (TriesLeft(s, map) == 0) { code = 4; return true; }
                        bool vip = route == "map/geiwojiagongzi";
                        int free = VipCfg("vip", Math.Min(p.Vip, LastPriceRow), "saodangcishu");
                        if (vip && (p.Vip < 2 || s.Sweeps >= free)) { code = 7; return true; }
                        // past the free sweeps, each costs the sweep config's (16, saodanCfg) price
                        int price = vip || s.Sweeps < free ? 0 : Step(Config(16)["hangingOver"]["price"], 0);
                        if (p.Diamond < price) { code = 5; return true; }
                        p.Diamond -= price;
                        p.Sta -= map[0];
                        s.Sweeps++;
                        if (map[5] == 2) s.EpicTimes[map[4]] = Tries(s.EpicTimes, map[4]) + 1;
                        d = MapWon(p, map, true, star);
                        p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
                        if (map[5] == 2) p.Syncs.Add(EpicSync(s, map[4]));
                        return true;
                    }
                case "map/refreshEpic":     // P: area, pos, type[, id] -> mapLogic.handle_reflash_epic_map, ShopSys.do_JYMap_times
                    {
                        int[] map = MapRow(P);
                        if (map == null) { code = 2; return true; }
                        if (map[5] != 2) { code = 1; return true; }
                        int bought = Tries(s.EpicBuys, map[4]);
                        if (bought >= VipCfg("vip", Math.Min(p.Vip, LastPriceRow), "refresh_epic")) { code = 4; return true; }
                        int price = VipCfg("vip_price", Math.Min(bought, LastPriceRow), "epic_price");
                        if (p.Diamond < price) { code = 3; return true; }
                        p.Diamond -= price;
                        s.EpicBuys[map[4]] = bought + 1;
                        s.EpicTimes[map[4]] = 0;
                        p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
                        p.Syncs.Add(EpicSync(s, map[4]));
                        d = new JsonObject();
                        return true;
                    }
                case "shop/revive":         // P: 2 -> ShopSys.handle_buy_relife: the day's n-th revive costs vip_price's revice_price
                    {
                        if (s.Revives >= Config(7)["revivePrice"]["maxTime"].GetValue<int>()) { code = 2; return true; }
                        int price = VipCfg("vip_price", Math.Min(s.Revives, LastPriceRow), "revice_price");
                        if (p.Diamond < price) { code = 1; return true; }
                        p.Diamond -= price;
                        s.Revives++;
                        p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
                        d = new JsonObject();
                        return true;
                    }
            }
            return false;
        }

        static int Tries(Dictionary<int, int> counts, int id) { int n; return counts.TryGetValue(id, out n) ? n : 0; }

        // An elite stage's tries left today (dayTimes 0: no limit, -1); any other stage -1.
        static int TriesLeft(MapState s, int[] map)
        {
            return map[5] == 2 && map[6] > 0 ? Math.Max(0, map[6] - Tries(s.EpicTimes, map[4])) : -1;
        }

        // The "refreshEpic" sync (mapLogic.sysn_JYMap_BuyInfo) of one elite stage, the init's "epic" of all.
        static JsonObject EpicSync(MapState s, int id)
        {
            return new JsonObject { ["t"] = "refreshEpic", ["i"] = new JsonArray(EpicEntry(s, id)) };
        }
        static JsonObject EpicEntry(MapState s, int id)
        {
            return new JsonObject { ["id"] = id, ["times"] = Tries(s.EpicTimes, id), ["buytimes"] = Tries(s.EpicBuys, id) };
        }
        JsonObject MapInit(Player p)
        {
            MapState s = p.Maps;
            JsonArray star = new JsonArray(), epic = new JsonArray();
            foreach (KeyValuePair<int, int> e in s.Stars) star.Add(new JsonObject { ["id"] = e.Key, ["value"] = e.Value });
            if (s.Day == Today()) foreach (int id in s.EpicTimes.Keys) epic.Add(EpicEntry(s, id));
            // the furthest normal and elite stage won (area, pos), area 1 pos 0 before any (mapLogic.initMapProgress)
            JsonObject last = new JsonObject { ["area_id"] = 1, ["map_pos"] = 0, ["area_id2"] = 1, ["map_pos2"] = 0 };
            foreach (int id in s.Stars.Keys)
                foreach (object[] m in EquipRows("SELECT area_id, areaPos, mapType FROM map WHERE id = $0", id))
                {
                    string n = (long)m[2] == 2 ? "2" : "";
                    int area = Convert.ToInt32(m[0]), pos = Convert.ToInt32(m[1]);
                    if (area * 1000 + pos > last["area_id" + n].GetValue<int>() * 1000 + last["map_pos" + n].GetValue<int>()) { last["area_id" + n] = area; last["map_pos" + n] = pos; }
                }
            return new JsonObject
            {
                ["last"] = last,
                ["star"] = star,
                ["epic"] = epic,
            };
        }

        // The over's d of a stage played or swept: its exp and, when won, its reward column's coin and heraldry parts
        // (rewardContent's "coin", "hallow"), the parts given with the "hallow" sync (godEquipSys.add_godequip_from_net_msg).
        JsonObject MapWon(Player p, int[] map, bool win, int star)
        {
            int exp = win ? map[1] : 0;
            AddExp(ref p.Level, ref p.Exp, exp);
            JsonObject reward = new JsonObject { ["exp"] = exp };
            JsonObject drops = win ? JsonNode.Parse((string)EquipRows("SELECT reward FROM map WHERE id = $0", map[4])[0][0]) as JsonObject : null;
            if (drops != null && drops["coin"] != null) { p.Coin += drops["coin"].GetValue<int>(); reward["coin"] = drops["coin"].GetValue<int>(); }
            if (drops != null && drops["hallow"] is JsonArray parts && parts.Count > 0)
            {
                JsonArray given = new JsonArray();
                foreach (JsonNode part in parts)
                {
                    HallowPart h = new HallowPart { Uuid = "m" + (++hallowUuid), Id = part["id"].GetValue<int>(), CreateTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
                    p.Hallow.Items.Add(h);
                    given.Add(new JsonObject { ["uuid"] = h.Uuid, ["id"] = h.Id, ["level"] = h.Level, ["create_time"] = h.CreateTime });
                }
                reward["hallow"] = parts.DeepClone();
                p.SyncsEnd.Add(new JsonObject { ["t"] = "hallow", ["i"] = given });
            }
            if (drops != null && drops["spirit"] is JsonArray souls) { GiveSouls(p, souls); reward["spirit"] = souls.DeepClone(); }   // a hero's souls (Packs.Hero.cs)
            JsonObject info = Info(p);
            info["expAdded"] = exp;
            return new JsonObject
            {
                ["result"] = new JsonObject { ["info"] = info, ["star"] = star, ["hero"] = new JsonArray() },
                ["reward"] = reward,
            };
        }

        static int hallowUuid;

        // The map of (area, pos, type): stamina, exp, level needed, star time, id, type, tries a day; null if none.
        int[] MapRow(string[] P)
        {
            int area, pos, type;
            if (P.Length < 3 || !int.TryParse(P[0], out area) || !int.TryParse(P[1], out pos) || !int.TryParse(P[2], out type)) return null;
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                SqliteCommand cmd = c.CreateCommand();
                cmd.CommandText = "SELECT stamina, exp, lvl_need, star_time, id, mapType, dayTimes FROM map WHERE area_id = $a AND areaPos = $p AND mapType = $t";
                cmd.Parameters.AddWithValue("$a", area);
                cmd.Parameters.AddWithValue("$p", pos);
                cmd.Parameters.AddWithValue("$t", type);
                using (SqliteDataReader r = cmd.ExecuteReader())
                    return r.Read() ? new[] { r.GetInt32(0), r.GetInt32(1), r.GetInt32(2), r.GetInt32(3), r.GetInt32(4), r.GetInt32(5), r.GetInt32(6) } : null;
            }
        }
    }

    // A player's stages: the best stars of each won one (map id), and today's elite tries, tries bought, sweeps
    // and revives (the UTC day Day).
    public class MapState
    {
        public Dictionary<int, int> Stars = new Dictionary<int, int>();
        public long Day = -1;
        public Dictionary<int, int> EpicTimes = new Dictionary<int, int>(), EpicBuys = new Dictionary<int, int>();
        public int Sweeps, Revives;
    }
}
