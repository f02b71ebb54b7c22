// Stands in for the game server's heraldry: the crests' parts a player holds and which crest holds which, with the
// crest in use (the Player init's "hallow", godEquipSys.init_from_net), the heraldry screen's saving of them when it
// closes (hallow/saveStatus, EatExpProxy.ask_end_heraldry_proxy) and a part's quality up (hallow/qltUp,
// godEquipSys.ask_heraldry_parts_quality_up), checked against the config DB's heraldry and god_equip tables.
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
    }

    // A player's heraldry: his parts, the crest in use (0 none) and each crest's parts by uuid.
    public class Hallow
    {
        public List<HallowPart> Items = new List<HallowPart>();
        public int Current;
        public Dictionary<int, List<string>> Table = new Dictionary<int, List<string>>();
    }

    // One crest part (god_equip id) at its quality stage Level.
    public class HallowPart
    {
        public string Uuid;
        public int Id, Level;
        public long CreateTime;
    }
}
