// Stands in for the game server's heraldry: the crests' parts a player holds and which crest holds which, with the
// crest in use (the Player init's "hallow", godEquipSys.init_from_net), the heraldry screen's saving of them when it
// closes (hallow/saveStatus, EatExpProxy.ask_end_heraldry_proxy) and a part's quality up (hallow/qltUp,
// godEquipSys.ask_heraldry_parts_quality_up), a part put in, taken out, exchanged, levelled, sold and melted (the
// other hallow packs), checked against the config DB's heraldry and god_equip tables. A new player holds no part:
// map 3's drop gives one (Packs.Map.cs).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class GameHost
    {
        // The init's "hallow": every part (items: {uuid, id, level, create_time}), the crest in use (current, 0 none)
        // and the parts each crest holds (table: {id, row: [uuid]}).
        static JsonObject HallowInit(Player p)
        {
            Hallow h = p.Hallow;
            JsonArray items = new JsonArray(), table = new JsonArray();
            foreach (HallowPart e in h.Items)
                items.Add(new JsonObject { ["uuid"] = e.Uuid, ["id"] = e.Id, ["level"] = e.Level, ["create_time"] = e.CreateTime });
            foreach (KeyValuePair<int, List<string>> t in h.Table)
                table.Add(new JsonObject { ["id"] = t.Key, ["row"] = new JsonArray(t.Value.ConvertAll(u => (JsonNode)u).ToArray()) });
            return new JsonObject { ["items"] = items, ["current"] = h.Current, ["table"] = table };
        }

        // Returns false for a route this file does not serve. saveStatus P: the crest in use (0 none), then
        // "crestId_uuid_uuid" by ';' for every crest. Refused (1), changing nothing, when a part is not the player's,
        // named twice or not one of its crest's four, or the crest in use holds no part or is not open at his level.
        bool HeraldryPack(Player p, string route, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 0;
            if (route == "hallow/qltUp") return QualityUp(p, P, out d, out code);
            if (HallowPartPack(p, route, P, out d, out code)) return true;
            if (route != "hallow/saveStatus") return false;
            Hallow h = p.Hallow;
            int current;
            Dictionary<int, List<string>> table = new Dictionary<int, List<string>>();
            List<string> named = new List<string>();
            code = 1;
            if (P.Length < 2 || !int.TryParse(P[0], out current)) return true;
            foreach (string crest in P[1].Split(';'))
            {
                string[] row = crest.Split('_');
                int id;
                if (!int.TryParse(row[0], out id)) return true;
                List<object[]> c = EquipRows("SELECT pos1, pos2, pos3, pos4 FROM heraldry WHERE id = $0", id);
                if (c.Count == 0 || table.ContainsKey(id)) return true;
                List<string> parts = new List<string>();
                for (int i = 1; i < row.Length; i++)
                {
                    HallowPart e = h.Items.Find(x => x.Uuid == row[i]);
                    if (e == null || named.Contains(e.Uuid)) return true;
                    List<object[]> g = EquipRows("SELECT real_id FROM god_equip WHERE id = $0", e.Id);
                    if (g.Count == 0 || System.Array.IndexOf(c[0], g[0][0]) < 0) return true;
                    named.Add(e.Uuid);
                    parts.Add(e.Uuid);
                }
                table[id] = parts;
            }
            if (current != 0)
            {
                List<object[]> need = EquipRows("SELECT lvl_need FROM heraldry WHERE id = $0", current);
                List<string> parts;
                if (need.Count == 0 || !table.TryGetValue(current, out parts) || parts.Count == 0) return true;
                long lvl = (long)need[0][0];
                if (lvl == -1 || p.Level < lvl) return true;
            }
            h.Current = current;
            h.Table = table;
            code = 0;
            d = new JsonObject();
            return true;
        }

        static readonly System.Random roll = new System.Random();

        // qltUp P: the part's uuid, then the materials' uuids by '_' ("0" none). The part goes to the next heraldry
        // rule (quality_up_rule kind 2) after its quality and stage, for its rule's coin and one part of each id its
        // stage's quality_need names; with the chance its stage has in heraldry_quality_up (per, ten-thousandths)
        // straight to stage 0 of the next quality where its real_id has one (isqltUp 1). Refused (1), changing
        // nothing, when the part is not the player's, at the top, or the coin or the materials fall short.
        bool QualityUp(Player p, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 1;
            List<HallowPart> items = p.Hallow.Items;
            HallowPart e = items.Find(x => x.Uuid == P[0]);
            if (e == null || P.Length < 2) return true;
            object[] g = EquipRows("SELECT quality, real_id, quality_need FROM god_equip WHERE id = $0", e.Id)[0];
            long quality = (long)g[0];
            List<object[]> rule = EquipRows("SELECT coin_need FROM quality_up_rule WHERE kind = 2 AND cur_quality = $0 AND qua_lvl = $1", quality, e.Level);
            List<object[]> next = EquipRows("SELECT cur_quality, qua_lvl FROM quality_up_rule WHERE kind = 2 AND (cur_quality = $0 AND qua_lvl > $1 OR cur_quality > $0) ORDER BY cur_quality, qua_lvl LIMIT 1", quality, e.Level);
            List<object[]> to = next.Count == 0 ? next : EquipRows("SELECT id FROM god_equip WHERE real_id = $0 AND quality = $1", g[1], next[0][0]);
            string[] stages = ((string)g[2]).Split(';');
            if (rule.Count == 0 || to.Count == 0 || e.Level >= stages.Length || p.Coin < (long)rule[0][0]) return true;
            List<string> needs = new List<string>(System.Array.FindAll(stages[e.Level].Split(','), x => x != "0"));
            List<HallowPart> used = new List<HallowPart>();
            foreach (string u in P[1] == "0" ? new string[0] : P[1].Split('_'))
            {
                HallowPart m = items.Find(x => x.Uuid == u);
                if (m == null || m == e || used.Contains(m) || !needs.Remove(m.Id.ToString())) return true;
                used.Add(m);
            }
            if (needs.Count > 0) return true;
            p.Coin -= (int)(long)rule[0][0];
            foreach (HallowPart m in used)
            {
                items.Remove(m);
                foreach (List<string> row in p.Hallow.Table.Values) row.Remove(m.Uuid);
            }
            List<object[]> per = EquipRows("SELECT per FROM heraldry_quality_up WHERE qua_lvl = $0", e.Level);
            bool big = per.Count > 0 && roll.Next(10000) < (long)per[0][0];
            List<object[]> bigTo = big ? EquipRows("SELECT id FROM god_equip WHERE real_id = $0 AND quality = $1", g[1], quality + 1) : to;
            if (big && bigTo.Count > 0) { e.Id = System.Convert.ToInt32(bigTo[0][0]); e.Level = 0; }
            else { e.Id = System.Convert.ToInt32(to[0][0]); e.Level = System.Convert.ToInt32(next[0][1]); }
            p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
            code = 0;
            d = new JsonObject { ["isqltUp"] = big ? 1 : 0 };
            return true;
        }
        // The crest in use holds its parts in the order of its places (godEquipSys.update_heraldry_to_equip_list:
        // place n is list_equips[n - 1]). A part of one of the crest's four (its heraldry row's pos1 .. pos4 name their
        // real_id) is put in at place pos (hallow/equip "pos,uuid": godEquipSys.ask_equip_on), in the place of the
        // crest's part of its real id if there is one; taken out (hallow/unequip, the same P); two places exchange
        // their parts (hallow/exchange "pos1,pos2"). A part goes a level up, to its lvl_limit, for its lvlup_coin's
        // base + delta x its level (hallow/lvlUp P uuid); a part in no crest is sold for its sell_coin's base + delta
        // x its level (hallow/sell P uuid) or melted (hallow/melt P uuid) into its quality x 5 iron ore (5000; the
        // stand-in's own count, never a big melt). Codes as godEquipSys's and itemPackMgr's handlers show them: 1 no
        // crest in use, no such part or place, 2 not of this crest, at the top or in a crest, 3 short of coin or the
        // part in another crest.
        bool HallowPartPack(Player p, string route, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 1;
            Hallow h = p.Hallow;
            List<string> crest;
            int pos = 0, pos2;
            switch (route)
            {
                case "hallow/equip":
                case "hallow/unequip":
                case "hallow/exchange":
                    {
                        if (h.Current == 0 || !h.Table.TryGetValue(h.Current, out crest) || P.Length < 2 || !int.TryParse(P[0], out pos) || pos < 1) return true;
                        if (route == "hallow/exchange")
                        {
                            if (!int.TryParse(P[1], out pos2) || pos2 < 1 || pos > crest.Count || pos2 > crest.Count) return true;
                            string a = crest[pos - 1];
                            crest[pos - 1] = crest[pos2 - 1];
                            crest[pos2 - 1] = a;
                        }
                        else
                        {
                            HallowPart e = h.Items.Find(x => x.Uuid == P[1]);
                            if (e == null) return true;
                            if (route == "hallow/unequip") { if (!crest.Remove(e.Uuid)) return true; }
                            else
                            {
                                object real = EquipRows("SELECT real_id FROM god_equip WHERE id = $0", e.Id)[0][0];
                                if (System.Array.IndexOf(EquipRows("SELECT pos1, pos2, pos3, pos4 FROM heraldry WHERE id = $0", h.Current)[0], real) < 0 || crest.Contains(e.Uuid)) { code = 2; return true; }
                                foreach (List<string> other in h.Table.Values) if (other.Contains(e.Uuid)) { code = 3; return true; }
                                int same = crest.FindIndex(u => h.Items.Exists(x => x.Uuid == u && EquipRows("SELECT real_id FROM god_equip WHERE id = $0", x.Id)[0][0].Equals(real)));
                                if (same >= 0) crest[same] = e.Uuid;
                                else crest.Insert(System.Math.Min(pos - 1, crest.Count), e.Uuid);
                            }
                        }
                        code = 0;
                        d = new JsonObject();
                        return true;
                    }
                case "hallow/lvlUp":
                case "hallow/sell":
                case "hallow/melt":
                    {
                        HallowPart e = h.Items.Find(x => x.Uuid == P[0]);
                        if (e == null) return true;
                        object[] g = EquipRows("SELECT lvl_limit, lvlup_coin, sell_coin, quality FROM god_equip WHERE id = $0", e.Id)[0];
                        if (route == "hallow/lvlUp")
                        {
                            if (e.Lvl >= System.Convert.ToInt32(g[0])) { code = 2; return true; }
                            if (!Pay(p, 1, Step(JsonNode.Parse((string)g[1]), e.Lvl))) { code = 3; return true; }
                            e.Lvl++;
                            d = new JsonObject { ["lvlup_result"] = 1 };
                        }
                        else
                        {
                            foreach (List<string> row in h.Table.Values) if (row.Contains(e.Uuid)) { code = 2; return true; }
                            h.Items.Remove(e);
                            JsonArray ore = new JsonArray();
                            if (route == "hallow/sell") p.Coin += Step(JsonNode.Parse((string)g[2]), e.Lvl);
                            else
                            {
                                int n = 5 * System.Convert.ToInt32(g[3]);
                                p.Resources[5000] = Resource(p, 5000) + n;
                                ore.Add(new JsonObject { ["id"] = 5000, ["qtt"] = n });
                                p.Syncs.Add(OreSync(p));
                            }
                            d = route == "hallow/sell" ? new JsonObject() : new JsonObject { ["big"] = false, ["reward"] = new JsonObject { ["ore"] = ore } };
                        }
                        p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
                        code = 0;
                        return true;
                    }
            }
            return false;
        }
    }

    // A player's heraldry: his parts, the crest in use (0 none) and each crest's parts by uuid.
    public class Hallow
    {
        public List<HallowPart> Items = new List<HallowPart>();
        public int Current;
        public Dictionary<int, List<string>> Table = new Dictionary<int, List<string>>();
    }

    // One crest part (god_equip id) at its quality stage Level and its level Lvl (hallow/lvlUp).
    public class HallowPart
    {
        public string Uuid;
        public int Id, Level, Lvl;
        public long CreateTime;
    }
}
