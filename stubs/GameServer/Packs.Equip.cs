// Stands in for the game server's equipment: what the player wears (index.php/Equip/info/, gameModule.ask_me_equip_info
// -> handleNatMsg_game.handle_me_equip_info) and its level and quality ups (Equip/lvlUp, Equip/qltUp packs,
// heroBase.ask_equip_lvl_up), priced from the config DB's equip tables as equipBase prices them; and the heroes'
// equipment of the bag (NormalEquipSys: the login syncs equip_items and equip_table, the Equip packs equip, levelUp,
// starUp, sell and oneKeyLevelUp), priced from the normal_equip tables.
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace GameServer
{
    public partial class GameHost
    {
        // What each player wears, by PlayerId: {equip id, level} by slot (equipDefine.equip_pos 1 .. 6).
        readonly Dictionary<int, int[][]> worn = new Dictionary<int, int[][]>();

        // The player's pieces; a new player wears the first piece of each slot's quality line (the pieces no
        // other piece goes up to), at level 1.
        int[][] Worn(Player p)
        {
            int[][] w;
            if (worn.TryGetValue(p.PlayerId, out w)) return w;
            w = new int[7][];
            foreach (object[] r in EquipRows("SELECT id, pos FROM equip WHERE id NOT IN (SELECT quality_up_to_id FROM equip) ORDER BY id"))
            {
                int pos = System.Convert.ToInt32(r[1]);
                if (pos >= 1 && pos <= 6 && w[pos] == null) w[pos] = new[] { System.Convert.ToInt32(r[0]), 1 };
            }
            worn[p.PlayerId] = w;
            return w;
        }

        // Equip/info: {r, d: [{id, quality, level}]} for the player of the session fields (token, player_id).
        JsonObject EquipInfo(int sid, Dictionary<string, string> form)
        {
            return State.Locked(() =>
            {
                Player p = State.PlayerById(F(form, "player_id"));
                Account a = p == null ? null : State.AccountById(p.AccountId.ToString());
                if (a == null || p.ServerId != sid || a.Token == "" || a.Token != F(form, "token") || p.Role == 0) return R(9003);
                JsonArray d = new JsonArray();
                foreach (int[] e in Worn(p))
                    if (e != null)
                        d.Add(new JsonObject { ["id"] = e[0], ["quality"] = System.Convert.ToInt32(EquipRows("SELECT quality FROM equip WHERE id = $0", e[0])[0][0]), ["level"] = e[1] });
                return new JsonObject { ["r"] = 0, ["d"] = d };
            });
        }

        // Returns false for a route this file does not serve. P = the slot.
        bool EquipPack(Player p, string route, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 0;
            if (NormalEquipPack(p, route, P, out d, out code)) return true;
            if (route != "equip/lvlUp" && route != "equip/qltUp") return false;
            int pos;
            int[] e = int.TryParse(P[0], out pos) && pos >= 1 && pos <= 6 ? Worn(p)[pos] : null;
            if (e == null) { code = 1; return true; }   // nothing worn there
            object[] row = EquipRows("SELECT quality, quality_up_to_id FROM equip WHERE id = $0", e[0])[0];
            int quality = System.Convert.ToInt32(row[0]);
            List<int[]> need = new List<int[]>();   // {resource id, count}, as heroBase.ask_item_count_by_id counts them
            if (route == "equip/lvlUp")
            {
                // up to the player's level (lgEquipMag.GetEqUpNeedInfoFromDb); coin = the level's coin x the slot's and
                // the quality's weights, truncated, x the level (equipConfig.get_equip_lvl_up, equipBase.get_lvl_up_need)
                if (e[1] >= p.Level) { code = 2; return true; }
                object[] wight = EquipRows("SELECT equip_wight_type, equip_wight_qua FROM equip_wight")[0];
                float type = float.Parse(((string)wight[0]).Split(',')[pos - 1]);
                float qua = float.Parse(((string)wight[1]).Split(',')[quality - 1]);
                List<object[]> coin = EquipRows("SELECT coin FROM equip_lvlup WHERE lvl = $0", e[1]);
                need.Add(new[] { 1, coin.Count == 0 ? 0 : (int)(System.Convert.ToInt32(coin[0][0]) * type * qua) * e[1] });
            }
            else
            {
                // to the piece of the next quality, at the same level, for the materials of the slot and quality
                // (equipConfig.get_quality_up_need)
                if (System.Convert.ToInt32(row[1]) == 0) { code = 2; return true; }   // at the top
                foreach (object[] r in EquipRows("SELECT need1, need2, need3, need4, need5 FROM equip_quality_need WHERE pos = $0 AND qua = $1", pos, quality))
                    foreach (object s in r)
                    {
                        string[] ic = ((string)s).Split(',');
                        if (ic.Length == 2) need.Add(new[] { int.Parse(ic[0]), int.Parse(ic[1]) });
                    }
            }
            foreach (int[] n in need)
                if ((n[0] == 1 ? p.Coin : n[0] == 2 ? p.Repute : n[0] == 3 ? p.Merit : n[0] == 4 ? p.Diamond : Resource(p, n[0])) < n[1])
                {
                    code = 3;   // not enough
                    return true;
                }
            foreach (int[] n in need)
                if (n[0] > 4) p.Resources[n[0]] = Resource(p, n[0]) - n[1];
                else Pay(p, n[0], n[1]);
            if (route == "equip/lvlUp") e[1]++;
            else e[0] = System.Convert.ToInt32(row[1]);
            d = new JsonObject();
            return true;
        }

        // The heroes' equipment of each player, by PlayerId (NormalEquipBase): a new player holds one piece of each
        // normal_equip row of his career, at level 1 and star 0, worn by no one.
        readonly Dictionary<int, List<NormalEquip>> normalEquips = new Dictionary<int, List<NormalEquip>>();

        public List<NormalEquip> NormalEquips(Player p)
        {
            List<NormalEquip> l;
            if (normalEquips.TryGetValue(p.PlayerId, out l)) return l;
            l = new List<NormalEquip>();
            string career = Career(p, 0).ToString();
            foreach (object[] r in EquipRows("SELECT id, job FROM normal_equip ORDER BY id"))
                if (System.Array.IndexOf(((string)r[1]).Split(','), career) >= 0)
                    l.Add(new NormalEquip { Uuid = p.PlayerId + "-" + (l.Count + 1), Id = System.Convert.ToInt32(r[0]) });
            normalEquips[p.PlayerId] = l;
            return l;
        }

        // The hero_career of the player's role (real id 0) or of his hero of that real id; -1 for none.
        int Career(Player p, int realId)
        {
            Hero h = realId == 0 ? null : p.Heroes.Find(x => x.RealId == realId);
            if (realId != 0 && h == null) return -1;
            List<object[]> r = realId == 0 ? EquipRows("SELECT hero_career FROM role WHERE real_id = $0", p.Role)
                : EquipRows("SELECT hero_career FROM role WHERE id = $0", h.RoleId);
            return r.Count == 0 ? -1 : System.Convert.ToInt32(r[0][0]);
        }

        // The login syncs NormalEquipSys reads: every piece (equip_items: {id, uuid, pos, star, level}), then who
        // wears which (equip_table: {id = real id, row: [{pos, uuid}]}).
        void NormalEquipSyncs(Player p)
        {
            JsonArray items = new JsonArray();
            Dictionary<int, JsonArray> rows = new Dictionary<int, JsonArray>();
            foreach (NormalEquip e in NormalEquips(p))
            {
                items.Add(new JsonObject { ["id"] = e.Id, ["uuid"] = e.Uuid, ["pos"] = e.Pos, ["star"] = e.Star, ["level"] = e.Level });
                if (e.Owner < 0) continue;
                if (!rows.ContainsKey(e.Owner)) rows[e.Owner] = new JsonArray();
                rows[e.Owner].Add(new JsonObject { ["pos"] = e.Pos, ["uuid"] = e.Uuid });
            }
            JsonArray table = new JsonArray();
            foreach (KeyValuePair<int, JsonArray> r in rows) table.Add(new JsonObject { ["id"] = r.Key, ["row"] = r.Value });
            p.SyncsEnd.Add(new JsonObject { ["t"] = "equip_items", ["i"] = items });
            p.SyncsEnd.Add(new JsonObject { ["t"] = "equip_table", ["i"] = table });
        }

        // The Equip packs of NormalEquipSys (gameModule.ask_normal_equip_Up_Lvl ...), with the codes its handlers
        // switch on. P: equip "realId,uuid,1 on|0 off,pos"; levelUp and starUp "realId,uuid,pos"; sell the uuid.
        bool NormalEquipPack(Player p, string route, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 0;
            if (route == "equip/oneKeyLevelUp") return OneKeyLevelUp(p, P, out d, out code);
            if (route != "equip/equip" && route != "equip/levelUp" && route != "equip/starUp" && route != "equip/sell") return false;
            List<NormalEquip> all = NormalEquips(p);
            bool sell = route == "equip/sell";
            NormalEquip e = all.Find(x => x.Uuid == (sell ? P[0] : P.Length > 1 ? P[1] : ""));
            int realId = 0, pos;
            if (e == null || (!sell && !int.TryParse(P[0], out realId))) { code = 1; return true; }   // no such piece
            object[] row = EquipRows("SELECT type, job, sell, quality FROM normal_equip WHERE id = $0", e.Id)[0];
            if (sell)
            {
                if (e.Owner >= 0) { code = 2; return true; }   // worn
                JsonNode price = JsonNode.Parse((string)row[2]);
                p.Coin += price["base"].GetValue<int>() + price["delta"].GetValue<int>() * (e.Level - 1);   // NormalEquipBase.GetSellPrice
                all.Remove(e);
                p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
                d = new JsonObject();
                return true;
            }
            if (route == "equip/equip")
            {
                int type = System.Convert.ToInt32(row[0]);
                if (P.Length < 4 || !int.TryParse(P[3], out pos)) { code = 4; return true; }
                if (P[2] == "0")
                {
                    if (e.Owner != realId || e.Pos != pos) { code = 4; return true; }   // not worn there
                    e.Owner = e.Pos = -1;
                    d = new JsonObject();
                    return true;
                }
                if (e.Owner >= 0) { code = 2; return true; }   // worn already
                int career = Career(p, realId);
                if (career < 0) { code = 1; return true; }
                if (System.Array.IndexOf(((string)row[1]).Split(','), career.ToString()) < 0) { code = 3; return true; }   // not of the career
                // the slots of NormalEquipSys.OneType_Equip: 1 and 2 the hands (one-hand, two-hand and that hand's
                // pieces), the others their own type
                bool fits = pos == 1 ? type == 4 || type == 3 || type == 1 : pos == 2 ? type == 4 || type == 3 || type == 2 : type == pos;
                if (!fits || pos < 1 || pos > 6) { code = 4; return true; }
                // what the role wore there goes back to the bag (normalRoleBase.OnNormalEquip_Baby): a two-hand weapon
                // frees both hands, and a hand's piece frees a two-hand weapon
                foreach (NormalEquip o in all)
                    if (o.Owner == realId && (o.Pos == pos || (type == 3 && o.Pos == 2)
                        || (pos <= 2 && o.Pos == 1 && System.Convert.ToInt32(EquipRows("SELECT type FROM normal_equip WHERE id = $0", o.Id)[0][0]) == 3)))
                        o.Owner = o.Pos = -1;
                e.Owner = realId;
                e.Pos = pos;
                d = new JsonObject();
                return true;
            }
            if (P.Length < 3 || !int.TryParse(P[2], out pos) || e.Owner != realId || e.Pos != pos) { code = 2; return true; }   // not worn
            if (route == "equip/levelUp")
            {
                // up to the wearer's level, for the coin of the piece's level (NormalEquipBase.GetUpLvlPrice)
                Hero h = realId == 0 ? null : p.Heroes.Find(x => x.RealId == realId);
                if (e.Level >= (h == null ? p.Level : h.Level)) { code = 3; return true; }
                List<object[]> coin = EquipRows("SELECT coin FROM normal_equip_lvlup WHERE lvl = $0", e.Level);
                if (!Pay(p, 1, coin.Count == 0 ? 0 : System.Convert.ToInt32(coin[0][0]))) { code = 4; return true; }
                e.Level++;
                p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
            }
            else
            {
                // to the next star of the piece's quality, for the material of its star (NormalEquipBase.GetUpStarMaterial)
                int quality = System.Convert.ToInt32(row[3]);
                if (EquipRows("SELECT star FROM normal_equip_star WHERE quality = $0 AND star > $1", quality, e.Star).Count == 0) { code = 3; return true; }
                List<object[]> m = EquipRows("SELECT material FROM normal_equip_star WHERE quality = $0 AND star = $1", quality, e.Star);
                string[] ic = m.Count == 0 ? new string[0] : ((string)m[0][0]).Split(',');
                if (ic.Length == 2)
                {
                    int id = int.Parse(ic[0]), count = int.Parse(ic[1]);
                    if (Resource(p, id) < count) { code = 4; return true; }
                    p.Resources[id] = Resource(p, id) - count;
                    p.Syncs.Add(OreSync(p));
                }
                e.Star++;
            }
            d = new JsonObject { ["realid"] = realId, ["pos"] = pos, ["uuid"] = e.Uuid };
            return true;
        }

        // equip/oneKeyLevelUp P: the real id (NormalEquipSys.Normal_Equip_Lvl_ToTop): every piece the role wears goes up
        // a level at a time, in turns by slot, while it is below the wearer's level and the coin pays the level's
        // normal_equip_lvlup coin. d: {realid, change: [{uuid, lv}]} of the pieces raised; codes as handleLvlTotop
        // shows them: 1 none could go up, 2 none worn.
        bool OneKeyLevelUp(Player p, string[] P, out JsonObject d, out int code)
        {
            d = null;
            int realId;
            Hero h = int.TryParse(P[0], out realId) && realId != 0 ? p.Heroes.Find(x => x.RealId == realId) : null;
            List<NormalEquip> on = NormalEquips(p).FindAll(x => x.Owner == realId && x.Owner >= 0);
            on.Sort((a, b) => a.Pos - b.Pos);
            if (on.Count == 0) { code = 2; return true; }
            int top = h == null ? p.Level : h.Level;
            List<NormalEquip> raised = new List<NormalEquip>();
            for (bool more = true; more; )
            {
                more = false;
                foreach (NormalEquip e in on)
                {
                    List<object[]> coin = EquipRows("SELECT coin FROM normal_equip_lvlup WHERE lvl = $0", e.Level);
                    if (e.Level >= top || !Pay(p, 1, coin.Count == 0 ? 0 : System.Convert.ToInt32(coin[0][0]))) continue;
                    e.Level++;
                    more = true;
                    if (!raised.Contains(e)) raised.Add(e);
                }
            }
            if (raised.Count == 0) { code = 1; return true; }
            p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
            code = 0;
            d = new JsonObject { ["realid"] = realId, ["change"] = new JsonArray(raised.ConvertAll(e => (JsonNode)new JsonObject { ["uuid"] = e.Uuid, ["lv"] = e.Level }).ToArray()) };
            return true;
        }

        // Rows of a query on the config DB, its values as parameters $0, $1 ...
        List<object[]> EquipRows(string sql, params object[] args)
        {
            List<object[]> rows = new List<object[]>();
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                SqliteCommand cmd = c.CreateCommand();
                cmd.CommandText = sql;
                for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("$" + i, args[i]);
                using (SqliteDataReader r = cmd.ExecuteReader())
                    while (r.Read())
                    {
                        object[] row = new object[r.FieldCount];
                        r.GetValues(row);
                        rows.Add(row);
                    }
            }
            return rows;
        }
    }

    // One piece of a player's heroes' equipment: worn by the role of real id Owner (0 the player, -1 no one) at
    // slot Pos (1 .. 6, -1 in the bag).
    public class NormalEquip
    {
        public string Uuid;
        public int Id, Level = 1, Star, Owner = -1, Pos = -1;
    }
}
