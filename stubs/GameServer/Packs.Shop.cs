// Stands in for the game server's packs of the shop and mail panels: coin and stamina bought with
// diamonds, the mall's goods, skill points and coupon codes (ShopSys), and the mail box (mailMgr).
// Real-money goods never pass here: they go to the payment SDK, which answers unpaid.
using System;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace GameServer
{
    public partial class GameHost
    {
        // The buys a day allows and the big mall's refreshes are the player's VIP tier's (the config DB's
        // vip table: sta_times, coin_times, maxRefreshTime); the n-th buy of the day (0-based) costs the
        // diamonds of vip_price's row n, n held at its last row, 15 (sta_price; coin_price for coin_amount),
        // as the client's VIP_pcfg and ShopSys read them. A stamina buy gives the buy config's (id 7,
        // buyCfg) diamondToSta amount.
        const int LastPriceRow = 15;

        static int Step(JsonNode bd, int tier) { return bd["base"].GetValue<int>() + bd["delta"].GetValue<int>() * tier; }

        // A column of the n-th row of the vip or vip_price table (tier n, buy n), as VIP_pcfg lists them.
        int VipCfg(string table, int n, string column)
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                using (SqliteCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText = "SELECT * FROM " + table + " ORDER BY 1 LIMIT 1 OFFSET $n";
                    cmd.Parameters.AddWithValue("$n", n);
                    using (SqliteDataReader r = cmd.ExecuteReader())
                    {
                        r.Read();
                        return r.GetInt32(r.GetOrdinal(column));
                    }
                }
            }
        }

        // The mall's goods (goodsDB's localGoods): each shop of the config DB's store config (id 20,
        // storeCfg) sells these, paid in a resource (need: 1 coin, 2 repute, 3 merit, 4 diamond), each so
        // many times a day; a refresh, paid in the shop's flashneed_id, puts them all on sale again and
        // costs RefreshBase more each time that day.
        class StoreGoods
        {
            public int Shop, Id, NeedId, NeedQtt, Type, ContentId, Count, CanBuy;
        }
        static readonly StoreGoods[] Stock =
        {
            new StoreGoods { Shop = 1, Id = 101, NeedId = 1, NeedQtt = 200, Type = 2, ContentId = 1002, Count = 1, CanBuy = 5 },
            new StoreGoods { Shop = 1, Id = 102, NeedId = 4, NeedQtt = 20, Type = 2, ContentId = 1003, Count = 2, CanBuy = 1 },
            // the player's exp card of its panel's train list (lgLvlUpMag) and the chat's speaker (BT_Trumpet)
            new StoreGoods { Shop = 1, Id = 103, NeedId = 1, NeedQtt = 100, Type = 2, ContentId = 1041, Count = 1, CanBuy = 5 },
            new StoreGoods { Shop = 1, Id = 104, NeedId = 4, NeedQtt = 5, Type = 2, ContentId = 1092, Count = 1, CanBuy = 3 },
            new StoreGoods { Shop = 2, Id = 201, NeedId = 2, NeedQtt = 50, Type = 2, ContentId = 1001, Count = 1, CanBuy = 3 },
            new StoreGoods { Shop = 4, Id = 401, NeedId = 4, NeedQtt = 30, Type = 2, ContentId = 1005, Count = 5, CanBuy = 2 },
        };
        const int RefreshBase = 10;
        const int BigMall = 4;   // MallType_.BigMall, whose refreshes a day the VIP tier limits (lgMallMag.CB_ReflashMall)
        const int CoinCritPercent = 10;   // a buy of coin gives 3 times as much ("big")
        const int MailLength = 300;       // mailMgr.send_mag_len

        static readonly Random shopRandom = new Random();

        // The coupon codes the stand-in takes (its own, none the client holds), each once a player, and what each gives.
        static readonly System.Collections.Generic.Dictionary<string, JsonObject> Coupons = new System.Collections.Generic.Dictionary<string, JsonObject>
        {
            { "WELCOME", new JsonObject { ["diamond"] = 50, ["coin"] = 1000 } },
            { "STAMINA", new JsonObject { ["sta"] = 60 } },
        };

        // Returns false for a route this file does not serve.
        bool ShopPack(Player p, string route, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 0;
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            switch (route)
            {
                case "player/addCoinWithDiamond":   // ShopSys.do_buy_coin: 1 too few diamonds, 2 no buys left
                    {
                        NewBuyDay(p, now);
                        int row = Math.Min(p.BuyCoinTimes, LastPriceRow);
                        int price = VipCfg("vip_price", row, "coin_price");
                        if (p.BuyCoinTimes >= VipCfg("vip", p.Vip, "coin_times")) { code = 2; return true; }
                        if (p.Diamond < price) { code = 1; return true; }
                        bool big;
                        lock (shopRandom) big = shopRandom.Next(100) < CoinCritPercent;
                        p.Diamond -= price;
                        p.Coin += VipCfg("vip_price", row, "coin_amount") * (big ? 3 : 1);
                        p.BuyCoinTimes++;
                        p.Syncs.Add(ShopInfo(p));
                        d = new JsonObject { ["big"] = big };
                        return true;
                    }
                case "player/recoverStaWithDiamond":   // ShopSys.do_buy_sta: 1 too few diamonds, 2 no buys left
                    {
                        NewBuyDay(p, now);
                        int price = VipCfg("vip_price", Math.Min(p.BuyStaTimes, LastPriceRow), "sta_price");
                        if (p.BuyStaTimes >= VipCfg("vip", p.Vip, "sta_times")) { code = 2; return true; }
                        if (p.Diamond < price) { code = 1; return true; }
                        p.Diamond -= price;
                        p.Sta += Config(7)["diamondToSta"]["amount"].GetValue<int>();
                        p.BuyStaTimes++;
                        p.Syncs.Add(ShopInfo(p));
                        d = new JsonObject();
                        return true;
                    }
                case "shop/buyStoreGoods":   // ShopSys.do_buy_goods_new -> lgMallMag.CB_BuyResult: P = shop, goods;
                    {                         // 1 too little to pay, 3 sold out, 4 below the shop's level, 5 no such goods
                        NewBuyDay(p, now);
                        int shop, id;
                        int.TryParse(P[0], out shop);
                        if (P.Length < 2 || !int.TryParse(P[1], out id)) id = 0;
                        StoreGoods g = Array.Find(Stock, x => x.Shop == shop && x.Id == id);
                        JsonNode cfg = StoreShop(shop);
                        if (g == null || cfg == null) { code = 5; return true; }
                        int bought;
                        p.StoreBought.TryGetValue(g.Id, out bought);
                        if (bought >= g.CanBuy) { code = 3; return true; }
                        if (p.Level < cfg["minLv"].GetValue<int>()) { code = 4; return true; }
                        if (!Pay(p, g.NeedId, g.NeedQtt)) { code = 1; return true; }
                        p.StoreBought[g.Id] = bought + 1;
                        int have;
                        p.Items.TryGetValue(g.ContentId, out have);
                        p.Items[g.ContentId] = have + g.Count;
                        p.Syncs.Add(new JsonObject { ["t"] = "item", ["i"] = new JsonArray { new JsonObject { ["id"] = g.ContentId, ["qtt"] = have + g.Count } } });
                        p.Syncs.Add(ShopInfo(p));
                        p.Syncs.Add(StoreSync(p));
                        d = new JsonObject();
                        return true;
                    }
                case "shop/refreshStore":   // ShopSys.do_reflash_shop: P = shop; 1 too little to pay, 2 no refreshes left,
                    {                        // 5 no such shop
                        NewBuyDay(p, now);
                        int shop;
                        int.TryParse(P[0], out shop);
                        JsonNode cfg = StoreShop(shop);
                        if (cfg == null) { code = 5; return true; }
                        int times;
                        p.StoreRefreshed.TryGetValue(shop, out times);
                        if (shop == BigMall && times >= VipCfg("vip", p.Vip, "maxRefreshTime")) { code = 2; return true; }
                        if (!Pay(p, cfg["flashneed_id"].GetValue<int>(), RefreshBase * (times + 1))) { code = 1; return true; }
                        p.StoreRefreshed[shop] = times + 1;
                        foreach (StoreGoods g in Stock)
                            if (g.Shop == shop) p.StoreBought.Remove(g.Id);
                        p.Syncs.Add(ShopInfo(p));
                        p.Syncs.Add(StoreSync(p));
                        d = new JsonObject();
                        return true;
                    }
                case "shop/changeName":   // ShopSys.do_changeName: P = the new name; 1 taken, 2 too few diamonds, 3 not a name
                    {
                        string name = string.Join(",", P).Trim();
                        if (name == "" || name.Length > 6) { code = 3; return true; }
                        if (State.NameTaken(p.ServerId, name)) { code = 1; return true; }
                        if (p.Renames > 0)
                        {
                            // UIAvatarInfo shows the price of a change from the buy config's battlefieldSuperAtk
                            int price = Step(Config(7)["battlefieldSuperAtk"], p.Renames);
                            if (p.Diamond < price) { code = 2; return true; }
                            p.Diamond -= price;
                        }
                        p.Name = name;
                        p.Renames++;
                        p.Syncs.Add(ShopInfo(p));
                        // ShopSys.handle_Updata_Yk: the month card's end (none: it is bought with money) and the changes made
                        p.Syncs.Add(new JsonObject { ["t"] = "yk", ["i"] = new JsonObject { ["expire"] = 0, ["nameTime"] = p.Renames } });
                        d = new JsonObject();
                        return true;
                    }
                case "shop/buyGoods":   // ShopSys.ask_buy_local_goods -> do_buy_local_goods: P = goods (the store's), count;
                    {                    // 1 too little to pay, 3 sold out, 4 below the shop's level, 5 no such goods
                        NewBuyDay(p, now);
                        int id, count;
                        StoreGoods g = int.TryParse(P[0], out id) ? Array.Find(Stock, x => x.Id == id) : null;
                        if (g == null || P.Length < 2 || !int.TryParse(P[1], out count) || count <= 0) { code = 5; return true; }
                        int bought;
                        p.StoreBought.TryGetValue(g.Id, out bought);
                        if (bought + count > g.CanBuy) { code = 3; return true; }
                        if (p.Level < StoreShop(g.Shop)["minLv"].GetValue<int>()) { code = 4; return true; }
                        if (!Pay(p, g.NeedId, g.NeedQtt * count)) { code = 1; return true; }
                        p.StoreBought[g.Id] = bought + count;
                        p.Items[g.ContentId] = ItemCount(p, g.ContentId) + g.Count * count;
                        p.Syncs.Add(new JsonObject { ["t"] = "item", ["i"] = new JsonArray { new JsonObject { ["id"] = g.ContentId, ["qtt"] = p.Items[g.ContentId] } } });
                        p.Syncs.Add(ShopInfo(p));
                        p.Syncs.Add(StoreSync(p));
                        d = new JsonObject();
                        return true;
                    }
                case "shop/buySP":      // ShopSys.ask_buy_jnd -> do_buy_jnd: 2 too few diamonds, 3 the skill points full
                    {
                        // the n-th buy of the day costs vip_price's skill_price of row n (ShopSys.get_buy_jnd_price) and
                        // gives the buy config's sp recover_num, while the points are below its recover_max
                        NewBuyDay(p, now);
                        JsonNode sp = Config(7)["sp"];
                        int price = VipCfg("vip_price", Math.Min(p.SpBuys, LastPriceRow), "skill_price");
                        if (p.Sp >= sp["general"]["recover_max"].GetValue<int>()) { code = 3; return true; }
                        if (p.Diamond < price) { code = 2; return true; }
                        p.Diamond -= price;
                        p.Sp += sp["buy"]["recover_num"].GetValue<int>();
                        p.SpBuys++;
                        p.Syncs.Add(ShopInfo(p));
                        d = new JsonObject();
                        return true;
                    }
                case "shop/coupon":     // ShopSys.ask_duihuan_ma -> do_duihuan_ma, which shows a refusal's "msg": P = the code
                    {
                        string key = string.Join(",", P).Trim().ToUpperInvariant();
                        JsonObject r;
                        if (!Coupons.TryGetValue(key, out r)) { code = 1; d = new JsonObject { ["msg"] = "No such code." }; return true; }
                        if (p.Coupons.Contains(key)) { code = 2; d = new JsonObject { ["msg"] = "This code was used." }; return true; }
                        p.Coupons.Add(key);
                        p.Coin += RewardOf(r, "coin");
                        p.Diamond += RewardOf(r, "diamond");
                        p.Sta += RewardOf(r, "sta");
                        p.Syncs.Add(ShopInfo(p));
                        d = new JsonObject();
                        return true;
                    }
                case "mail/mailBox":   // mailMgr.do_mail_init: P = the newest system, reward and player mail ids the client has
                    {
                        int[] after = new int[3];
                        for (int i = 0; i < 3 && i < P.Length; i++) int.TryParse(P[i], out after[i]);
                        JsonArray[] lists = { new JsonArray(), new JsonArray(), new JsonArray() };
                        foreach (Mail m in p.Mails)
                            if (m.Id > after[m.Type] && !m.Taken && (m.ValidTime == 0 || m.BornTime + m.ValidTime > now))
                                lists[m.Type].Add(MailEntry(m));
                        d = new JsonObject { ["system"] = lists[0], ["reward"] = lists[1], ["player"] = lists[2] };
                        return true;
                    }
                case "mail/receiveReward":   // mailMgr.do_mail_receiveReward: 1 no such mail, 2 taken, 3 expired
                    {
                        int id;
                        int.TryParse(P[0], out id);
                        Mail m = p.Mails.Find(x => x.Id == id && x.Type == 1);
                        if (m == null) { code = 1; return true; }
                        if (m.Taken) { code = 2; return true; }
                        if (m.ValidTime != 0 && m.BornTime + m.ValidTime <= now) { code = 3; return true; }
                        m.Taken = true;
                        JsonObject r = m.Reward ?? new JsonObject();
                        p.Coin += RewardOf(r, "coin");
                        p.Diamond += RewardOf(r, "diamond");
                        p.Sta += RewardOf(r, "sta");
                        p.Merit += RewardOf(r, "merit");
                        p.Repute += RewardOf(r, "repute");
                        p.Soul += RewardOf(r, "soul");
                        p.Syncs.Add(ShopInfo(p));
                        d = new JsonObject();
                        return true;
                    }
                case "mail/sendMail":   // mailMgr.ask_mail_send_player_msg: P = world id, base64 text (may hold commas)
                    {
                        int world;
                        string text = P.Length > 1 ? string.Join(",", P, 1, P.Length - 1) : "";
                        Player to = int.TryParse(P[0], out world) ? State.PlayerByWorld(p.ServerId, world) : null;
                        if (to == null) { code = 1; return true; }
                        int len;
                        try { len = Encoding.UTF8.GetString(Convert.FromBase64String(text)).Length; }
                        catch (FormatException) { len = 0; }
                        if (len == 0 || len > MailLength) { code = 2; return true; }
                        State.SendMail(to, new Mail { Type = 2, Title = p.Name, SendHost = p.Name, Describe = text, FromWorldId = p.WorldId });
                        d = new JsonObject();
                        return true;
                    }
            }
            return false;
        }

        // The buy counts start again each UTC day.
        static void NewBuyDay(Player p, long now)
        {
            if (p.BuyDay == now / 86400) return;
            p.BuyDay = now / 86400;
            p.BuyCoinTimes = 0;
            p.BuyStaTimes = 0;
            p.StoreBought.Clear();
            p.StoreRefreshed.Clear();
            p.SpBuys = 0;
            p.SuperCalls = 0;
        }

        // Takes qtt of a resource (heroBase.ask_item_count_by_id's ids); false if the player has less.
        static bool Pay(Player p, int need, int qtt)
        {
            switch (need)
            {
                case 1: if (p.Coin < qtt) return false; p.Coin -= qtt; return true;
                case 2: if (p.Repute < qtt) return false; p.Repute -= qtt; return true;
                case 3: if (p.Merit < qtt) return false; p.Merit -= qtt; return true;
                case 4: if (p.Diamond < qtt) return false; p.Diamond -= qtt; return true;
            }
            return false;
        }

        // The shops of the store config (config DB id 20, storeCfg's categoryList).
        JsonArray StoreShops()
        {
            JsonNode store = Config(20);
            return store == null ? new JsonArray() : store["categoryList"].AsArray();
        }

        // A shop of the store config, null if there is none of that id.
        JsonNode StoreShop(int shop)
        {
            foreach (JsonNode n in StoreShops())
                if (n["id"].GetValue<int>() == shop) return n;
            return null;
        }

        // The "store" sync (ShopSys.sysn_store_data): every shop with its goods and what the player
        // bought of them today.
        JsonObject StoreSync(Player p)
        {
            JsonArray malls = new JsonArray();
            foreach (JsonNode n in StoreShops())
            {
                int shop = n["id"].GetValue<int>();
                JsonArray goods = new JsonArray();
                foreach (StoreGoods g in Stock)
                {
                    if (g.Shop != shop) continue;
                    int bought;
                    p.StoreBought.TryGetValue(g.Id, out bought);
                    goods.Add(new JsonObject
                    {
                        ["id"] = g.Id, ["need_id"] = g.NeedId, ["need_qtt"] = g.NeedQtt, ["type"] = g.Type,
                        ["content_id"] = g.ContentId, ["goods_count"] = g.Count, ["CanBuyNum"] = g.CanBuy, ["HasBuyNum"] = bought,
                    });
                }
                int times;
                p.StoreRefreshed.TryGetValue(shop, out times);
                malls.Add(new JsonObject
                {
                    ["id"] = shop, ["isOpen"] = 1, ["expireTime"] = 0, ["flashTime"] = 0,
                    ["flashneet_qtt"] = RefreshBase * (times + 1), ["refreshedTime"] = times, ["selGoods"] = goods,
                });
            }
            return new JsonObject { ["t"] = "store", ["i"] = new JsonObject { ["event"] = 0, ["list"] = malls } };
        }

        // One resource of a reward (a reward mail's rewardContent, a daily task's reward), 0 if it gives none.
        static int RewardOf(JsonObject r, string key)
        {
            JsonNode n = r[key];
            return n == null ? 0 : n.GetValue<int>();
        }

        // The "info" sync (helpFunction.sysc_net_info), with the day's counts.
        static JsonObject ShopInfo(Player p)
        {
            return new JsonObject { ["t"] = "info", ["i"] = Info(p) };
        }

        // One mail as helpFunction.analyze_mail_system / _reward / _player read it.
        internal static JsonObject MailEntry(Mail m)
        {
            JsonObject o = new JsonObject
            {
                ["id"] = m.Id,
                ["title"] = m.Title,
                ["bornTime"] = m.BornTime,
                ["validTime"] = m.ValidTime,
                ["describe"] = m.Describe,
                ["sendHost"] = m.SendHost,
                ["quality"] = m.Quality,
            };
            if (m.Type == 1)
            {
                o["is_open"] = m.Taken;
                o["icon"] = m.Icon;
                o["rewardContent"] = (m.Reward ?? new JsonObject()).ToJsonString();
            }
            if (m.Type == 2) o["world_id"] = m.FromWorldId;
            return o;
        }
    }
}
