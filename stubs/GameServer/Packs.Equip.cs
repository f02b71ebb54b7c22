// Stands in for the game server's equipment: what the player wears (index.php/Equip/info/, gameModule.ask_me_equip_info
// -> handleNatMsg_game.handle_me_equip_info) and its level and quality ups (Equip/lvlUp, Equip/qltUp packs,
// heroBase.ask_equip_lvl_up), priced from the config DB's equip tables as equipBase prices them.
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
}
