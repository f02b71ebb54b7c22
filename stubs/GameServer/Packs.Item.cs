// Stands in for the game server's packs of the items, heroes and equipment panels: the bag, the summons, ore bought.
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace GameServer
{
    public partial class GameHost
    {
        // Returns false for a route this file does not serve.
        bool ItemPack(Player p, string route, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 0;
            switch (route)
            {
                case "player/useItem":  // itemUseHandle.useItem -> itemPackMgr.handle_me_useItem; P = id,count,target
                    {
                        int id, count;
                        ItemDef def;
                        if (!int.TryParse(P[0], out id) || P.Length < 2 || !int.TryParse(P[1], out count) || count <= 0
                            || ItemCount(p, id) < count || (def = Item(id)) == null || def.CanUse != 0)
                        {
                            code = 5;   // itemUseHandle: not usable
                            return true;
                        }
                        code = UseCondition(p, def);
                        if (code != 0) return true;
                        int gain = (int)(def.UsingParam * count);
                        switch (def.UsingType)
                        {
                            case 2: p.Diamond += gain; break;   // iut_diamand
                            case 3: p.Coin += gain; break;      // iut_coin
                            case 4: p.Sta += gain; break;       // iut_power
                            case 5: AddExp(ref p.Level, ref p.Exp, gain); break;   // iut_exp_card
                            case 8: p.Merit += gain; break;     // iut_merit
                        }
                        TakeItem(p, id, count);
                        d = new JsonObject();
                        return true;
                    }
                case "package/sellItem":    // itemPackMgr.ask_sellItem -> handle_sellItem; P = id,count
                    {
                        int id, count;
                        ItemDef def;
                        if (!int.TryParse(P[0], out id) || P.Length < 2 || !int.TryParse(P[1], out count) || count <= 0
                            || ItemCount(p, id) < count || (def = Item(id)) == null)
                        {
                            code = 1;   // no such item
                            return true;
                        }
                        if (def.CanSale != 1)
                        {
                            code = 2;   // not for sale
                            return true;
                        }
                        p.Coin += def.Price * count;
                        TakeItem(p, id, count);
                        d = new JsonObject();
                        return true;
                    }
                case "package/extend":  // itemPackMgr.ask_pack_ext -> handle_pack_ext; P = the new cell count
                    {
                        const int pageHave = 20, pages = 5;   // packageMaxCfg.page_have, page_count
                        int want;
                        if (!int.TryParse(P[0], out want) || want <= p.PackageCount || want > pageHave * pages)
                        {
                            code = 1;   // all cells are open
                            return true;
                        }
                        // each cell at the price of its page (buyCfg packageMax, itemPackMgr.get_buy_pack_price)
                        JsonArray buy = Config(7)["packageMax"]["buy"].AsArray();
                        int price = 0;
                        for (int i = p.PackageCount; i < want; i++)
                        {
                            JsonNode row = null;
                            foreach (JsonNode r in buy)
                                if (r["page"].GetValue<int>() == i / pageHave + 1) row = r;
                            if (row == null) { code = 1; return true; }
                            price += row["price"].GetValue<int>();
                        }
                        if (p.Diamond < price)
                        {
                            code = 2;   // not enough diamonds
                            return true;
                        }
                        p.Diamond -= price;
                        p.PackageCount = want;
                        p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
                        d = new JsonObject();
                        return true;
                    }
                case "troop/qualityUp":     // babyPackMgr.ask_baby_quality_up_SB -> do_baby_quality_up_SB (UpGradeMag); P = realId
                    {
                        // 1 no such hero or its level too low (DT135), 2 at the top stage (DT1), 3 too little coin
                        // (DT45), 4 materials missing (DT89)
                        int realId;
                        Hero h = int.TryParse(P[0], out realId) ? p.Heroes.Find(x => x.RealId == realId) : null;
                        int quality;
                        string upgrade;
                        if (h == null || !RoleUpgrade(h.RoleId, out quality, out upgrade)) { code = 1; return true; }
                        // the rule of the hero's stage and the next one (qualityUpRuleCfg, normalRoleBase.is_top_quality)
                        int[] rule = QualityRule(quality, h.QLevel);
                        if (rule == null || QualityRule(quality, h.QLevel + 1) == null) { code = 2; return true; }
                        if (h.Level < rule[0]) { code = 1; return true; }
                        if (p.Coin < rule[1]) { code = 3; return true; }
                        // the stage's materials, "id:count,..." (normalRoleBase.get_quality_up_need_SB)
                        string[] stages = upgrade.Split(';');
                        Dictionary<int, int> need = new Dictionary<int, int>();
                        if (h.QLevel < stages.Length && stages[h.QLevel] != "0")
                            foreach (string m in stages[h.QLevel].Split(','))
                            {
                                string[] ic = m.Split(':');
                                need[int.Parse(ic[0])] = int.Parse(ic[1]);
                            }
                        foreach (KeyValuePair<int, int> n in need)
                            if (Resource(p, n.Key) < n.Value) { code = 4; return true; }
                        foreach (KeyValuePair<int, int> n in need) p.Resources[n.Key] = Resource(p, n.Key) - n.Value;
                        p.Coin -= rule[1];
                        h.QLevel++;
                        // the ores, the hero and the coin
                        p.Syncs.Add(OreSync(p));
                        p.Syncs.Add(new JsonObject { ["t"] = "troop", ["i"] = new JsonArray { TroopEntry(h) } });
                        p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
                        d = new JsonObject();
                        return true;
                    }
                case "shop/init":       // babyCallSys.ask_babycall_init -> do_babycall_init, ShopSys.ask_reflash_shop_by_time
                    // the free calls, the goods on sale and the weekly sacred call (config 17's "weekly")
                    d = new JsonObject
                    {
                        ["freeTicket"] = Tickets(p),
                        ["goods_discount"] = new JsonArray(),
                        ["weeklySumnCfg"] = Config(17)["weekly"].DeepClone(),
                    };
                    return true;
                case "shop/summon":     // babyCallSys.ask_baby_call_SB -> do_baby_call_SB; P = call type (1 coin, 2 diamonds,
                    {                    // the ten-calls of SummonHero's cards: 3 diamonds, 5 coin; 4 the sacred call), 1 free / 0 paid
                        int type, free;
                        if (!int.TryParse(P[0], out type) || type < 1 || type > 5 || P.Length < 2 || !int.TryParse(P[1], out free))
                        {
                            code = 1;
                            return true;
                        }
                        long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                        long back;
                        bool isFree = type < 3 && free == 1 && (!p.FreeCallAt.TryGetValue(type, out back) || back <= now);
                        if (isFree)
                            p.FreeCallAt[type] = now + FreeCallCd[type];
                        else if (!PayCall(p, type)) { code = 2; return true; }   // cannot pay
                        // the heroes drawn: each new to the player, or souls of one it has
                        JsonArray troop = new JsonArray(), result = new JsonArray();
                        for (int i = 0; i < (type == 3 || type == 5 ? TenCall : 1); i++)
                        {
                            int soul;
                            Hero h = DrawHero(p, out soul);
                            troop.Add(TroopEntry(h));
                            result.Add(new JsonObject { ["id"] = h.RoleId, ["star"] = h.Star, ["soul"] = soul, ["starUp"] = 0 });
                        }
                        p.Syncs.Add(new JsonObject { ["t"] = "troop", ["i"] = troop });
                        p.Syncs.Add(new JsonObject { ["t"] = "freeTicket", ["i"] = Tickets(p) });
                        p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
                        d = new JsonObject
                        {
                            ["bonus"] = new JsonObject(),
                            ["result"] = type == 4 ? new JsonObject() : new JsonObject { ["troop"] = result },
                            ["sresult"] = type == 4 ? new JsonObject { ["troop"] = result } : new JsonObject(),   // the sacred call's hero
                        };
                        return true;
                    }
                case "shop/summonTroops":   // babyCallSys.ask_babycall -> do_babycall, ask_ten_baby_call -> do_ten_baby_call (uiTenSummonHero):
                    {                        // P = call type (1 coin, 2 diamonds, 3 ten heroes), 1, 1 free / 0 paid; 1 no such call, 2 cannot pay
                        int type, free;
                        if (!int.TryParse(P[0], out type) || type < 1 || type > 3 || P.Length < 3 || !int.TryParse(P[2], out free))
                        {
                            code = 1;
                            return true;
                        }
                        long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                        long back;
                        if (type != 3 && free == 1 && (!p.FreeCallAt.TryGetValue(type, out back) || back <= now))
                            p.FreeCallAt[type] = now + FreeCallCd[type];
                        else if (!PayCall(p, type)) { code = 2; return true; }
                        // the heroes new to the player come in "heros"; one drawn again gives souls to the one it has
                        JsonArray heros = new JsonArray(), troop = new JsonArray();
                        for (int i = 0; i < (type == 3 ? TenCall : 1); i++)
                        {
                            int soul;
                            Hero h = DrawHero(p, out soul);
                            if (soul == 0) heros.Add(HerosEntry(h, now));
                            troop.Add(TroopEntry(h));
                        }
                        p.Syncs.Add(new JsonObject { ["t"] = "troop", ["i"] = troop });
                        p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
                        d = new JsonObject { ["freeTicket"] = Tickets(p), ["heros"] = heros, ["bonus"] = new JsonObject() };
                        return true;
                    }
                case "shop/buyTroop":       // babyCallSys.ask_exchange_goddess -> do_exchange_goddess (callBabyConfirm): P = role id, 1
                case "shop/buyTroops":      // and its "use the common souls first" form: P = role id, 1 or 0
                    {
                        // a hero of the call's (the role table's role_type 2) not yet held, for the souls of its first star
                        // (the star config's activate): its own souls the player does not keep here, so the common souls
                        // (fightSoul); 1 no such hero or held, 2 too few souls
                        int roleId;
                        if (!int.TryParse(P[0], out roleId) || !RoleIds().Contains(roleId) || p.Heroes.Exists(x => x.RoleId == roleId))
                        {
                            code = 1;
                            return true;
                        }
                        int price = 0;
                        foreach (JsonNode n in Config(15)["soul"].AsArray())
                            if (n["star"].GetValue<int>() == 1) price = n["activate"].GetValue<int>();
                        if (p.Soul < price) { code = 2; return true; }
                        p.Soul -= price;
                        Hero h = new Hero { RealId = RoleRealId(roleId), RoleId = roleId };
                        p.Heroes.Add(h);
                        p.Syncs.Add(new JsonObject { ["t"] = "troop", ["i"] = new JsonArray { TroopEntry(h) } });
                        p.SyncsEnd.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });   // after the client took its own count off
                        d = new JsonObject { ["heros"] = new JsonArray { HerosEntry(h, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds()) } };
                        return true;
                    }
                case "shop/buyOre":         // ShopSys.ask_buy_ore -> do_buy_ore (EquipmentUpStar, the ore a star up lacks): P = ore, count;
                    {                        // 1 not an ore, 2 too few diamonds
                        int id, count;
                        if (!int.TryParse(P[0], out id) || ResourcePrice(id, "priceInDiamond") <= 0 || P.Length < 2 || !int.TryParse(P[1], out count) || count <= 0)
                        {
                            code = 1;
                            return true;
                        }
                        int price = ResourcePrice(id, "priceInDiamond") * count;   // the config DB's price, as the prompt shows it
                        if (p.Diamond < price) { code = 2; return true; }
                        p.Diamond -= price;
                        p.Resources[id] = Resource(p, id) + count;
                        p.Syncs.Add(OreSync(p));
                        p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
                        d = new JsonObject();
                        return true;
                    }
                case "package/sellResource":    // itemPackMgr.ask_sell_resource -> do_sellI_resource (UIInventoryLeftMag): P = id, count;
                    {                            // 1 not so many held; the coin of the config DB's item_resources price
                        int id, count, price;
                        if (!int.TryParse(P[0], out id) || P.Length < 2 || !int.TryParse(P[1], out count) || count <= 0
                            || Resource(p, id) < count || (price = ResourcePrice(id)) < 0)
                        {
                            code = 1;
                            return true;
                        }
                        p.Resources[id] = Resource(p, id) - count;
                        p.Coin += price * count;
                        p.Syncs.Add(new JsonObject { ["t"] = "resource", ["i"] = new JsonArray { new JsonObject { ["id"] = id, ["qtt"] = p.Resources[id] } } });
                        p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
                        d = new JsonObject();
                        return true;
                    }
                case "troop/useExpItem":    // EatExpProxy.ask_all_eat_exp -> handle_all_eat_exp; P = realId,id_count_id_count...
                    {
                        int realId;
                        Hero h = null;
                        if (int.TryParse(P[0], out realId))
                            h = p.Heroes.Find(x => x.RealId == realId);
                        if (h == null)
                        {
                            code = 1;   // no such hero
                            return true;
                        }
                        string[] f = P.Length > 1 ? P[1].Split('_') : new string[0];
                        Dictionary<int, int> eat = new Dictionary<int, int>();
                        int gain = 0;
                        for (int i = 0; i + 1 < f.Length; i += 2)
                        {
                            int id, count;
                            ItemDef def;
                            if (!int.TryParse(f[i], out id) || !int.TryParse(f[i + 1], out count) || count <= 0
                                || ItemCount(p, id) < count + (eat.ContainsKey(id) ? eat[id] : 0) || (def = Item(id)) == null)
                            {
                                code = 2;   // not in the bag
                                return true;
                            }
                            if (def.UsingType != 5 && def.UsingType != 6)
                            {
                                code = 3;   // not an exp item
                                return true;
                            }
                            eat[id] = (eat.ContainsKey(id) ? eat[id] : 0) + count;
                            gain += (int)(def.UsingParam * count);
                        }
                        if (eat.Count == 0) { code = 2; return true; }
                        AddExp(ref h.Level, ref h.Exp, gain);
                        foreach (KeyValuePair<int, int> e in eat) TakeItem(p, e.Key, e.Value);
                        p.Syncs.Add(new JsonObject { ["t"] = "troop", ["i"] = new JsonArray { TroopEntry(h) } });
                        d = new JsonObject { ["lvl"] = h.Level, ["exp"] = h.Exp, ["items"] = P[1] };
                        return true;
                    }
            }
            return false;
        }

        // normalRoleBase.addExp's rule: exp carries over level after level until a level needs 0.
        void AddExp(ref int level, ref int exp, int add)
        {
            while (add > 0)
            {
                int need = LevelExp(level);
                if (need <= 0) break;
                int dt = need - exp;
                if (dt > add) { exp += add; break; }
                add -= dt;
                level++;
                exp = 0;
            }
        }

        // The seconds until a call type's next free call, and the souls a hero drawn again gives.
        static readonly Dictionary<int, long> FreeCallCd = new Dictionary<int, long> { { 1, 600 }, { 2, 86400 } };
        const int CallSoul = 10;
        const int TenCall = 10;             // the heroes of a ten-call

        // Takes a call type's price (callCfg's "need", "item id,count": 1 coin, 4 diamonds; the ten-calls: 3 the goddess',
        // 5 the normal's nine times, as callCfg.init lists them); false if the player cannot pay.
        bool PayCall(Player p, int type)
        {
            if (type == 4)
            {
                // the sacred call (lgSuperCall): config 17's weekly price, base + delta x the day's calls (up to
                // increaseLimit), in diamonds
                NewBuyDay(p, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds());
                JsonNode pr = Config(17)["weekly"]["price"];
                if (!Pay(p, 4, (int)pr["base"] + (int)pr["delta"] * System.Math.Min(p.SuperCalls, (int)pr["increaseLimit"]))) return false;
                p.SuperCalls++;
                p.Syncs.Add(SuperCallSync(p));
                return true;
            }
            string[] need = Config(1)[type == 2 ? "excellent" : type == 3 ? "goddess" : "normal"]["need"].GetValue<string>().Split(',');
            int cost = int.Parse(need[1]) * (type == 5 ? 9 : 1);
            if (need[0] == "1" && p.Coin >= cost) p.Coin -= cost;
            else if (need[0] == "4" && p.Diamond >= cost) p.Diamond -= cost;
            else return false;
            return true;
        }

        // A hero as a call's "heros" carries it (babyPackMgr.net_baby_to_packet, helpFunction.create_baby_form_net_msg).
        static JsonObject HerosEntry(Hero h, long now)
        {
            return new JsonObject
            {
                ["id"] = h.RoleId, ["level"] = h.Level, ["exp"] = h.Exp, ["qlevel"] = h.QLevel, ["uuid"] = h.RealId.ToString(),
                ["create_time"] = now, ["skill"] = new JsonArray(),
            };
        }

        // The day's sacred calls, as the "dailyLog" sync holds them (dailyLog.SuperCallNum, the price lgSuperCall shows).
        static JsonObject SuperCallSync(Player p)
        {
            return new JsonObject { ["t"] = "dailyLog", ["i"] = new JsonObject { ["SuperCallNum"] = p.BuyDay == Today() ? p.SuperCalls : 0 } };
        }

        // A hero drawn: new to the player (soul 0), or CallSoul souls to the one it has.
        Hero DrawHero(Player p, out int soul)
        {
            List<int> roles = RoleIds();
            int roleId = roles[System.Random.Shared.Next(roles.Count)];
            Hero h = p.Heroes.Find(x => x.RoleId == roleId);
            soul = 0;
            if (h == null)
            {
                h = new Hero { RealId = RoleRealId(roleId), RoleId = roleId };
                p.Heroes.Add(h);
                Broadcast(p.ServerId, CallMsg, p.Name + ";" + p.Quality, roleId.ToString());   // announced to every player (Packs.Social.cs)
            }
            else
            {
                soul = CallSoul;
                h.Soul += soul;
            }
            return h;
        }

        // The coin a resource sells for (the config DB's item_resources price), or its price in diamonds (priceInDiamond,
        // 0 for all but the ores), -1 for none.
        int ResourcePrice(int id, string column = "price")
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                using (SqliteCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText = "SELECT " + column + " FROM item_resources WHERE id = $id";
                    cmd.Parameters.AddWithValue("$id", id);
                    object v = cmd.ExecuteScalar();
                    return v == null ? -1 : System.Convert.ToInt32(v);
                }
            }
        }

        // The heroes a call draws from (the role table's role_type 2, roleType.RT_BABY), and a role's real id.
        List<int> RoleIds()
        {
            List<int> ids = new List<int>();
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                using (SqliteCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText = "SELECT id FROM role WHERE role_type = 2";
                    using (SqliteDataReader r = cmd.ExecuteReader())
                        while (r.Read()) ids.Add(r.GetInt32(0));
                }
            }
            return ids;
        }

        int RoleRealId(int roleId)
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                using (SqliteCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText = "SELECT real_id FROM role WHERE id = $id";
                    cmd.Parameters.AddWithValue("$id", roleId);
                    return System.Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
        }

        static int Resource(Player p, int id)
        {
            int n;
            return p.Resources.TryGetValue(id, out n) ? n : 0;
        }

        // The role table's quality and upgrageCfg of a role id.
        bool RoleUpgrade(int roleId, out int quality, out string upgrade)
        {
            quality = 0;
            upgrade = null;
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                using (SqliteCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText = "SELECT quality, upgrageCfg FROM role WHERE id = $id";
                    cmd.Parameters.AddWithValue("$id", roleId);
                    using (SqliteDataReader r = cmd.ExecuteReader())
                    {
                        if (!r.Read()) return false;
                        quality = r.GetInt32(0);
                        upgrade = r.GetString(1);
                        return true;
                    }
                }
            }
        }

        // A role's quality-up rule (quality_up_rule kind 1) at a stage: {lvl_need, coin_need}, null if none.
        int[] QualityRule(int quality, int stage)
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                using (SqliteCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText = "SELECT lvl_need, coin_need FROM quality_up_rule WHERE kind = 1 AND cur_quality = $q AND qua_lvl = $s";
                    cmd.Parameters.AddWithValue("$q", quality);
                    cmd.Parameters.AddWithValue("$s", stage);
                    using (SqliteDataReader r = cmd.ExecuteReader())
                        return r.Read() ? new[] { r.GetInt32(0), r.GetInt32(1) } : null;
                }
            }
        }

        // The config DB's role_exp: the exp a role needs to leave a level (0 at the top or unknown).
        int LevelExp(int lvl)
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                using (SqliteCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText = "SELECT exp FROM role_exp WHERE lvl = $lvl";
                    cmd.Parameters.AddWithValue("$lvl", lvl);
                    object v = cmd.ExecuteScalar();
                    return v == null ? 0 : System.Convert.ToInt32(v);
                }
            }
        }

        // One row of the config DB's item table, as the server reads it.
        class ItemDef
        {
            public int UsingType, ConditionType, Price, CanUse, CanSale;
            public double UsingParam, LimitParam;
        }

        ItemDef Item(int id)
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                using (SqliteCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText = "SELECT using_type, using_param, condition_type, limit_param, price, is_can_use, can_sale FROM item WHERE id = $id";
                    cmd.Parameters.AddWithValue("$id", id);
                    using (SqliteDataReader r = cmd.ExecuteReader())
                    {
                        if (!r.Read()) return null;
                        return new ItemDef
                        {
                            UsingType = r.GetInt32(0), UsingParam = r.GetDouble(1), ConditionType = r.GetInt32(2),
                            LimitParam = r.GetDouble(3), Price = r.GetInt32(4), CanUse = r.GetInt32(5), CanSale = r.GetInt32(6),
                        };
                    }
                }
            }
        }

        // The codes of itemPackMgr.do_me_useItem: 1 level, 2 repute, 3 merit, 4 diamonds too low.
        static int UseCondition(Player p, ItemDef def)
        {
            switch (def.ConditionType)
            {
                case 1: return p.Level >= def.LimitParam ? 0 : 1;
                case 5: return p.Repute >= def.LimitParam ? 0 : 2;
                case 6: return p.Merit >= def.LimitParam ? 0 : 3;
                case 7: return p.Diamond >= def.LimitParam ? 0 : 4;
            }
            return 0;
        }

        static int ItemCount(Player p, int id)
        {
            int n;
            return p.Items.TryGetValue(id, out n) ? n : 0;
        }

        // Takes count of the item and tells the client its new count and balances (the "item" and
        // "info" syncs of helpFunction, sent with the reply's "s").
        static void TakeItem(Player p, int id, int count)
        {
            int left = ItemCount(p, id) - count;
            if (left > 0) p.Items[id] = left;
            else p.Items.Remove(id);
            p.Syncs.Add(new JsonObject { ["t"] = "item", ["i"] = new JsonArray { new JsonObject { ["id"] = id, ["qtt"] = left > 0 ? left : 0 } } });
            p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
        }

        // The ores as helpFunction.sysn_net_ore reads them.
        static JsonObject OreSync(Player p)
        {
            JsonObject ore = new JsonObject();
            foreach (int id in new[] { 5000, 5001, 5002, 5003, 5004, 5085 }) ore[id.ToString()] = Resource(p, id);
            return new JsonObject { ["t"] = "ore", ["i"] = ore };
        }

        // The free calls of each call type and the seconds until each comes back (babyCallSys.sysn_tick_info,
        // _analyze_free_call).
        static JsonArray Tickets(Player p)
        {
            long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            JsonArray tickets = new JsonArray();
            foreach (int t in new[] { 1, 2 })
            {
                long at;
                long cd = p.FreeCallAt.TryGetValue(t, out at) && at > now ? at - now : 0;
                tickets.Add(new JsonObject { ["type"] = t, ["qtt"] = 1, ["cd"] = cd });
            }
            return tickets;
        }

        // A hero as the "troop" sync carries it (helpFunction.create_baby_form_net_msg_SB).
        public static JsonObject TroopEntry(Hero h)
        {
            return new JsonObject
            {
                ["realId"] = h.RealId, ["id"] = h.RoleId, ["level"] = h.Level, ["qlevel"] = h.QLevel, ["exp"] = h.Exp,
                ["star"] = h.Star, ["soul"] = h.Soul, ["isActivated"] = !h.Inactive, ["skill"] = new JsonArray(),
            };
        }

        // The bag as Player/init sends it (heroBase._init_itemList): [{id, quantity}].
        static JsonArray ItemList(Player p)
        {
            JsonArray list = new JsonArray();
            foreach (KeyValuePair<int, int> it in p.Items)
                list.Add(new JsonObject { ["id"] = it.Key, ["quantity"] = it.Value });
            return list;
        }
    }

    // A hero of the player (a troop): its role id in the config DB's role table and its real id.
    public class Hero
    {
        public int RealId, RoleId, Level = 1, QLevel, Exp, Star = 1, Soul;
        public bool Inactive;   // held as its souls alone until made (troop/activate, Packs.Hero.cs)
    }
}
