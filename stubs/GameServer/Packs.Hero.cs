// Stands in for the game server's packs of the player's and the heroes' panels: the player's skills, the
// teams, a hero broken down, a hero's souls (a reward's drop) and the hero made of them, the player's own stage.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace GameServer
{
    public partial class GameHost
    {
        // Returns false for a route this file does not serve.
        bool HeroPack(Player p, string route, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 0;
            switch (route)
            {
                case "skill/lvlup":     // gameModule.ask_skill_lvl_up -> packCallBack.skill_lvlup; P = place (getSkillPos, from 0), 1 a level / 2 a quality
                    {
                        // 1 the skill would pass the player's level, or is at its top quality (SK1), 2 too little to pay (SK2),
                        // 3 no such skill (SK3)
                        int pos, type;
                        if (!int.TryParse(P[0], out pos) || pos < 0 || pos >= p.Skills.Length || P.Length < 2
                            || !int.TryParse(P[1], out type) || (type != 1 && type != 2)) { code = 3; return true; }
                        Dictionary<int, int> cost = type == 1 ? SkillLevelCost(p, pos) : SkillQualityCost(p.SkillQlt[pos]);
                        if (cost == null) { code = 1; return true; }
                        // paid all at once: on a copy of the balances first
                        Player paid = new Player { Coin = p.Coin, Repute = p.Repute, Merit = p.Merit, Diamond = p.Diamond };
                        foreach (KeyValuePair<int, int> c in cost)
                            if (!Pay(paid, c.Key, c.Value)) { code = 2; return true; }
                        p.Coin = paid.Coin; p.Repute = paid.Repute; p.Merit = paid.Merit; p.Diamond = paid.Diamond;
                        if (type == 1) p.SkillLvl[pos]++;
                        else p.SkillQlt[pos]++;
                        p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
                        d = new JsonObject { ["pos"] = pos + 1, ["qlt"] = p.SkillQlt[pos], ["lvl"] = p.SkillLvl[pos] };
                        return true;
                    }
                case "troop/setTeam":   // teamMgr.get_team_net_info (babyPackMgr.ask_baby_fight / ask_baby_rest, teamMgr's captain
                                        // and saves) -> their handlers; P = current team, then "id_place_place...:captain" a team, ";" between
                    {
                        // 1 not a team of the player's: a hero it does not have, one twice, the main team (1) without the
                        // player, a captain not in it, the current team not among them
                        int cur;
                        Dictionary<int, int[]> teams = new Dictionary<int, int[]>();
                        if (!int.TryParse(P[0], out cur) || P.Length < 2) { code = 1; return true; }
                        foreach (string t in P[1].Split(';'))
                        {
                            string[] tc = t.Split(':');
                            string[] f = tc[0].Split('_');
                            int id, captain;
                            if (tc.Length != 2 || !int.TryParse(f[0], out id) || !int.TryParse(tc[1], out captain)) { code = 1; return true; }
                            int[] row = new int[f.Length];
                            List<int> seen = new List<int>();
                            for (int i = 1; i < f.Length; i++)
                            {
                                int r;
                                if (!int.TryParse(f[i], out r) || seen.Contains(r)
                                    || (r != -1 && r != 0 && !p.Heroes.Exists(h => h.RealId == r))) { code = 1; return true; }
                                if (r != -1) seen.Add(r);
                                row[i - 1] = r;
                            }
                            row[f.Length - 1] = captain;
                            if ((id == 1 && !seen.Contains(0)) || (captain != 0 && !seen.Contains(captain))) { code = 1; return true; }
                            teams[id] = row;
                        }
                        if (!teams.ContainsKey(cur)) { code = 1; return true; }
                        p.Teams = teams;
                        p.CurTeam = cur;
                        // the team again (its heroes marked fighting, teamMgr._apple_team_to_roles) before the reply's
                        // handler redraws their cards (lgHeroListPlanMag.UpdateBabyState)
                        p.Syncs.Add(TeamSync(p));
                        d = new JsonObject();
                        return true;
                    }
                case "troop/setPartner":    // SMSys.ask_save_xhb (the hero list's team window, its helper places: lgHeroListPlanMag.CB_FriendCombat,
                                            // CB_Sleep) -> do_save_xhb; P = the places' real ids, "_" between, 0 an empty one
                    {
                        // 1 a place not open at the player's level (config 11's xiaohuoban), a hero the player has not made,
                        // one twice or one in the fight team (SMSys.c_ask_xhb_on)
                        int open = 0, places = 0;
                        foreach (JsonNode x in Config(11)["xiaohuoban"].AsArray())
                        {
                            places = Math.Max(places, x["pos"].GetValue<int>());
                            if (x["minLv"].GetValue<int>() <= p.Level) open = Math.Max(open, x["pos"].GetValue<int>());
                        }
                        string[] f = P[0].Split('_');
                        int[] partners = new int[places];   // kept as many as there are places (SMSys.sync_xhb_info)
                        for (int i = 0; i < f.Length; i++)
                        {
                            int r;
                            if (!int.TryParse(f[i], out r)) { code = 1; return true; }
                            if (r != 0 && (i >= open || Array.IndexOf(partners, r) >= 0
                                || (p.Teams.ContainsKey(p.CurTeam) && Array.IndexOf(p.Teams[p.CurTeam], r, 0, p.Teams[p.CurTeam].Length - 1) >= 0)
                                || !p.Heroes.Exists(h => h.RealId == r && !h.Inactive))) { code = 1; return true; }
                            if (i < places) partners[i] = r;
                        }
                        p.Partners = partners;
                        // kept with a team: the client reads the helpers of a current team only (teamMgr.net_init_team_SB), so
                        // a player with none gets the one it holds, the player alone (teamMgr._init_zero_team)
                        if (p.CurTeam == 0) { p.Teams[1] = new[] { 0, -1, -1, -1, -1, 0 }; p.CurTeam = 1; }
                        d = new JsonObject();
                        return true;
                    }
                case "hero/dismember":  // babyPackMgr.ask_baby_immo (lgHeroMag's decompose) -> do_baby_immo; P = the hero's real id
                    {
                        // 1 no such hero, or one in a team (HE1); it gives its souls and those of its stars, and is
                        // held again as souls alone, none (the "troop" sync takes it off the client's made heroes)
                        int realId;
                        Hero h = int.TryParse(P[0], out realId) ? p.Heroes.Find(x => x.RealId == realId && !x.Inactive) : null;
                        if (h == null || InTeam(p, realId)) { code = 1; return true; }
                        int soul = h.Soul + CallSoul * h.Star;
                        h.Level = 1; h.QLevel = 0; h.Exp = 0; h.Star = 1; h.Soul = 0; h.Inactive = true;
                        p.Soul += soul;
                        p.Syncs.Add(new JsonObject { ["t"] = "troop", ["i"] = new JsonArray { TroopEntry(h) } });
                        p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
                        d = new JsonObject
                        {
                            ["fragments"] = new JsonObject { ["soul"] = soul, ["item"] = new JsonArray(), ["specialSoul"] = new JsonArray() },
                        };
                        return true;
                    }
                case "troop/starUp":    // babyPackMgr.ask_role_up_star (lgHeroMag's star button, UpStarMag) -> do_role_up_star; P = the hero's real id
                    {
                        // 1 no such hero (DT135), 2 too few of its souls (DT136), 4 at the top star (DT134): the souls of
                        // config 15's rule of its star (normalRoleBase.get_star_up_need, Is_Max_stat)
                        int realId;
                        Hero h = int.TryParse(P[0], out realId) ? p.Heroes.Find(x => x.RealId == realId && !x.Inactive) : null;
                        if (h == null) { code = 1; return true; }
                        int need = StarRule(h.Star, "upgrade");
                        if (need <= 0) { code = 4; return true; }
                        if (h.Soul < need) { code = 2; return true; }
                        h.Soul -= need;
                        h.Star++;
                        p.Syncs.Add(new JsonObject { ["t"] = "troop", ["i"] = new JsonArray { TroopEntry(h) } });
                        d = new JsonObject();
                        return true;
                    }
                case "troop/activate":  // babyPackMgr.ask_baby_duihuan (the hero list's call button, lgHeroListPlanMag.CB_Call)
                    {                   // -> do_baby_duihuan; P = the real id of a hero the player holds the souls of
                        // 1 no such hero held as souls, 2 too few of them: config 15's "activate" of its star
                        // (normalRoleBase.get_call_need_star)
                        int realId;
                        Hero h = int.TryParse(P[0], out realId) ? p.Heroes.Find(x => x.RealId == realId && x.Inactive) : null;
                        if (h == null) { code = 1; return true; }
                        int need = StarRule(h.Star, "activate");
                        if (h.Soul < need) { code = 2; return true; }
                        h.Soul -= need;
                        h.Inactive = false;
                        p.Syncs.Add(new JsonObject { ["t"] = "troop", ["i"] = new JsonArray { TroopEntry(h) } });
                        d = new JsonObject();
                        return true;
                    }
                case "troop/qualityUp": // the player's stage (EvolutionMag, UpGradeMag: real id 0) as a hero's (Packs.Item.cs);
                    {                   // its info back, not a troop
                        if (P[0] != "0") return false;
                        Hero me = new Hero { RealId = 0, RoleId = p.Role, Level = p.Level, QLevel = p.QLevel };
                        int from = p.Syncs.Count;
                        p.Heroes.Add(me);
                        ItemPack(p, route, P, out d, out code);
                        p.Heroes.Remove(me);
                        p.QLevel = me.QLevel;
                        for (int i = p.Syncs.Count - 1; i >= from; i--)
                            if (p.Syncs[i]["t"].GetValue<string>() == "troop") p.Syncs.RemoveAt(i);
                        p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
                        return true;
                    }
            }
            return false;
        }

        // The heroes' soul items (the config DB's hero_soul) as Player/init's data "soul" carries them
        // (BabyCallConfig.init_goddess_state_from_net): by the hero's real id.
        JsonObject GoddessInit()
        {
            JsonObject g = new JsonObject();
            foreach (object[] r in Rows("SELECT id, soul_id, shopId, can_use_comSoul FROM hero_soul"))
                g[r[0].ToString()] = new JsonObject { ["soul_id"] = Convert.ToInt32(r[1]), ["shopId"] = Convert.ToInt32(r[2]), ["can_use_comSoul"] = Convert.ToInt32(r[3]) };
            return g;
        }

        // A reward's "spirit" (the soul items 6001-6099 of hero_soul's heroes) to the heroes it is of: one the player
        // lacks is held as these souls alone (troop/activate makes it); any other id is none of a hero's.
        void GiveSouls(Player p, JsonArray spirit)
        {
            JsonArray troop = new JsonArray();
            foreach (JsonNode s in spirit)
                foreach (object[] r in EquipRows("SELECT h.id, r.id FROM hero_soul h JOIN role r ON r.real_id = h.id AND r.role_type = 2 WHERE h.soul_id = $0", s["id"].GetValue<int>()))
                {
                    int realId = Convert.ToInt32(r[0]);
                    Hero h = p.Heroes.Find(x => x.RealId == realId);
                    if (h == null) p.Heroes.Add(h = new Hero { RealId = realId, RoleId = Convert.ToInt32(r[1]), Inactive = true });
                    h.Soul += s["qtt"].GetValue<int>();
                    troop.Add(TroopEntry(h));
                }
            p.Syncs.Add(new JsonObject { ["t"] = "troop", ["i"] = troop });
        }

        // A star's souls in config 15 (starCfg.get_rule): "activate" or "upgrade"; 0 past the last star.
        int StarRule(int star, string what)
        {
            foreach (JsonNode r in Config(15)["soul"].AsArray())
                if (r["star"].GetValue<int>() == star) return r[what].GetValue<int>();
            return 0;
        }

        static bool InTeam(Player p, int realId)
        {
            foreach (int[] row in p.Teams.Values)
                if (Array.IndexOf(row, realId, 0, row.Length - 1) >= 0) return true;
            return false;
        }

        // The teams as the "troopStatus" sync carries them (teamMgr.net_init_team_SB): current 0 gives the
        // client its first team, the player alone.
        public static JsonObject TeamSync(Player p)
        {
            JsonArray table = new JsonArray();
            foreach (KeyValuePair<int, int[]> t in p.Teams)
            {
                JsonArray row = new JsonArray();
                for (int i = 0; i < t.Value.Length - 1; i++) row.Add(t.Value[i]);
                table.Add(new JsonObject { ["id"] = t.Key, ["captain"] = t.Value[t.Value.Length - 1], ["row"] = row });
            }
            return new JsonObject
            {
                ["t"] = "troopStatus",
                ["i"] = new JsonObject { ["current"] = p.CurTeam, ["table"] = table, ["partner"] = new JsonArray(Array.ConvertAll(p.Partners, r => (JsonNode)r)) },
            };
        }

        // A skill's next level (skillData.get_lvl_up_need): the coin of its level's merit x the weights of
        // its type and quality; null past the player's level or the table.
        Dictionary<int, int> SkillLevelCost(Player p, int pos)
        {
            if (p.SkillLvl[pos] >= p.Level) return null;
            object[] lvl = Rows("SELECT lvl, merit FROM skill_lvl_up").Find(r => Convert.ToInt32(r[0]) == p.SkillLvl[pos]);
            if (lvl == null) return null;
            object[] w = Rows("SELECT skill_type, skill_qua FROM skill_weight")[0];
            bool mustKill = Convert.ToInt32(Rows("SELECT id, type FROM skill").Find(r => Convert.ToInt32(r[0]) == p.Skills[pos])[1]) == 1;
            float type = float.Parse(((string)w[0]).Split(',')[mustKill ? 1 : 0], System.Globalization.CultureInfo.InvariantCulture);
            float qua = float.Parse(((string)w[1]).Split(',')[p.SkillQlt[pos] - 1], System.Globalization.CultureInfo.InvariantCulture);
            return new Dictionary<int, int> { { 1, (int)Math.Ceiling(Convert.ToInt32(lvl[1]) * type * qua) } };
        }

        // A skill's next quality (skillConfig.get_baby_quality_up_need): its row's "id,count"s; null at the top.
        Dictionary<int, int> SkillQualityCost(int quality)
        {
            object[] row = Rows("SELECT qua, cfg1, cfg2, cfg3 FROM skill_qua_up").Find(r => Convert.ToInt32(r[0]) == quality);
            if (row == null) return null;
            Dictionary<int, int> cost = new Dictionary<int, int>();
            for (int i = 1; i < 4; i++)
            {
                string[] c = ((string)row[i]).Split(',');
                if (c.Length == 2) cost[int.Parse(c[0])] = int.Parse(c[1]);
            }
            return cost;
        }

        // The rows of a query of the config DB, each its columns' values.
        List<object[]> Rows(string sql)
        {
            List<object[]> rows = new List<object[]>();
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                SqliteCommand cmd = c.CreateCommand();
                cmd.CommandText = sql;
                using (SqliteDataReader r = cmd.ExecuteReader())
                    while (r.Read())
                    {
                        object[] v = new object[r.FieldCount];
                        r.GetValues(v);
                        rows.Add(v);
                    }
            }
            return rows;
        }
    }
}
