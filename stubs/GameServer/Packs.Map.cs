// Stands in for the game server's mission packs (gameModule.ask_mission_start / ask_mission_over):
// the map is looked up in the config DB it serves; start spends its stamina, over gives its exp.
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
            switch (route)
            {
                case "map/start":   // P: area, pos, type[, world_id, is_friend] -> packCallBack.handle_mission_start
                    {
                        int[] map = MapRow(P);
                        if (map == null) { code = 1; return true; }
                        if (p.Level < map[2]) { code = 2; return true; }
                        if (p.Sta < map[0]) { code = 3; return true; }
                        p.Sta -= map[0];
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
                        int exp = win ? map[1] : 0;
                        p.Exp += exp;
                        JsonObject info = Info(p);
                        info["expAdded"] = exp;
                        d = new JsonObject
                        {
                            ["result"] = new JsonObject { ["info"] = info, ["star"] = star, ["hero"] = new JsonArray() },
                            ["reward"] = new JsonObject { ["exp"] = exp },
                        };
                        return true;
                    }
            }
            return false;
        }

        // The map of (area, pos, type): stamina, exp, level needed, star time; null if none.
        int[] MapRow(string[] P)
        {
            int area, pos, type;
            if (P.Length < 3 || !int.TryParse(P[0], out area) || !int.TryParse(P[1], out pos) || !int.TryParse(P[2], out type)) return null;
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                SqliteCommand cmd = c.CreateCommand();
                cmd.CommandText = "SELECT stamina, exp, lvl_need, star_time FROM map WHERE area_id = $a AND areaPos = $p AND mapType = $t";
                cmd.Parameters.AddWithValue("$a", area);
                cmd.Parameters.AddWithValue("$p", pos);
                cmd.Parameters.AddWithValue("$t", type);
                using (SqliteDataReader r = cmd.ExecuteReader())
                    return r.Read() ? new[] { r.GetInt32(0), r.GetInt32(1), r.GetInt32(2), r.GetInt32(3) } : null;
            }
        }
    }
}
