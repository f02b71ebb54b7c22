// Stands in for the game server's packed requests (packItem {id, M, A, P} posted to
// index.php/Request/unpack/): each pack gets a code and the "d" its packItemCallback reads.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class GameHost
    {
        // packMgr's form: token, player_id, data = JSON list of {id, M, A, P, E}; the reply is
        // {"r": code, "d": [{id, r, d}]} with one entry for each pack, in the order sent.
        JsonObject Unpack(int sid, Dictionary<string, string> form)
        {
            JsonArray packs;
            try { packs = JsonNode.Parse(F(form, "data")) as JsonArray; }
            catch (JsonException) { packs = null; }
            if (packs == null) return R(1);

            return State.Locked(() =>
            {
                Player p = State.PlayerById(F(form, "player_id"));
                Account a = p == null ? null : State.AccountById(p.AccountId.ToString());
                bool ok = a != null && p.ServerId == sid && a.Token != "" && a.Token == F(form, "token");
                JsonArray results = new JsonArray();
                foreach (JsonNode n in packs)
                {
                    JsonObject pk = n as JsonObject;
                    if (pk == null) continue;
                    int code = 9003;
                    JsonObject d = ok ? Pack(p, Str(pk["M"]), Str(pk["A"]), Str(pk["P"]), out code) : null;
                    results.Add(new JsonObject { ["id"] = pk["id"]?.DeepClone(), ["r"] = code, ["d"] = d ?? new JsonObject() });
                }
                JsonObject reply = new JsonObject { ["r"] = ok ? 0 : 9003, ["d"] = results };
                if (ok && p.Syncs.Count > 0) { reply["s"] = p.Syncs; p.Syncs = new JsonArray(); }  // sync entries kept for this player
                if (ok && p.SyncsEnd.Count > 0) { reply["e"] = p.SyncsEnd; p.SyncsEnd = new JsonArray(); }  // those applied after the callbacks
                return reply;
            });
        }

        static string Str(JsonNode n) { return n == null ? "" : n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString(); }

        // One pack: returns d and sets the code its callback switches on (0 = done).
        JsonObject Pack(Player p, string m, string a, string param, out int code)
        {
            string[] P = param.Split(',');
            code = 0;
            switch (m.ToLowerInvariant() + "/" + a)
            {
                case "player/create":   // gameModule.ask_CreateAvatar -> handleNatMsg_game.handle_create_avatar
                    {
                        if (p.Role != 0) { code = 4; return null; }
                        string name = P[0].Trim();
                        int job;
                        if (name == "") { code = 1; return null; }
                        if (name.Length > 6) { code = 5; return null; }
                        if (P.Length < 2 || !int.TryParse(P[1], out job) || !State.StartSkills.ContainsKey(job)) { code = 3; return null; }
                        if (State.NameTaken(p.ServerId, name)) { code = 2; return null; }
                        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                        p.Name = name;
                        p.Role = job;
                        p.Level = State.StartLevel;
                        p.Exp = 0;
                        p.Coin = State.StartCoin;
                        p.Diamond = State.StartDiamond;
                        p.Sta = State.StartSta;
                        p.Skills = State.StartSkills[job];
                        p.Guide = State.NewGuide;       // the new player's guide, all of its steps to do
                        p.CreateTime = now;
                        p.StaUpdateTime = now;
                        p.SyncsEnd.Add(DailyState(p));      // the day's tasks and the achievements, as init gives them (a task finished at once)
                        p.SyncsEnd.Add(MainlineState(p));
                        LoginSyncs(p);
                        return Full(p);
                    }
                case "player/init":     // gameModule.ask_me_info -> handleNatMsg_game.handle_user_info
                    if (p.Role == 0) { code = 1; return null; }
                    p.Syncs.Clear();    // those kept since an earlier session are stale (a friend's row as it was then): the login gives all anew
                    p.LastLogin = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    p.SyncsEnd.Add(DailyState(p));      // the day's tasks and the achievements (Packs.Arena.cs)
                    p.SyncsEnd.Add(MainlineState(p));
                    LoginSyncs(p);
                    return Full(p);
                case "player/setGuide": // heroBase.ask_save_guide: the steps still to do ("2;5;9", or "Null" when none)
                    if (P[0] == "") { code = 1; return null; }
                    p.Guide = P[0];
                    return new JsonObject();
                case "player/sync":     // netSyncMgr.handle_send_sync_info: nothing changed meanwhile but the server's time
                    p.Syncs.Add(WorldTimeSync());
                    return new JsonObject();
                case "package/init":    // itemPackMgr.handle_package_init
                    return new JsonObject { ["packageCount"] = p.PackageCount };
            }
            // The main screen's panels, one file each (Packs.<Panel>.cs).
            string route = m.ToLowerInvariant() + "/" + a;
            JsonObject panel;
            if (RewardPack(p, route, P, out panel, out code)) return panel;   // the sign-in rewards (Packs.Reward.cs)
            if (HeroPack(p, route, P, out panel, out code)) return panel;   // before the items: the player's own stage
            if (ItemPack(p, route, P, out panel, out code) || ShopPack(p, route, P, out panel, out code)
                || UnionPack(p, route, P, out panel, out code)   // before the union's own: the union window's jobs (Packs.Union.cs)
                || SocialPack(p, route, P, out panel, out code) || ArenaPack(p, route, P, out panel, out code)
                || EquipPack(p, route, P, out panel, out code)
                || HeraldryPack(p, route, P, out panel, out code)
                || MapPack(p, route, P, out panel, out code)
                || BattlefieldPack(p, route, P, out panel, out code)     // the battlefield (Packs.Battlefield.cs)
                || ExpeditionPack(p, route, P, out panel, out code)     // the expedition (Packs.Expedition.cs)
                || TrialPack(p, route, P, out panel, out code))    // the trial (Packs.Trial.cs)
                return panel;
            // Not served by the stand-in: a code no callback treats as done.
            code = 404;
            return null;
        }

        // The player's "info" (heroBase.init_net_msg_info, helpFunction.initPlyerInfo).
        static JsonObject Info(Player p)
        {
            return new JsonObject
            {
                ["name"] = p.Name,
                ["num"] = p.WorldId.ToString(),
                ["role"] = p.Role.ToString(),
                ["level"] = p.Level.ToString(),
                ["quality"] = p.Quality.ToString(),
                ["qlevel"] = p.QLevel.ToString(),
                ["exp"] = p.Exp.ToString(),
                ["coin"] = p.Coin.ToString(),
                ["diamond"] = p.Diamond.ToString(),
                ["sta"] = p.Sta.ToString(),
                ["merit"] = p.Merit.ToString(),
                ["repute"] = p.Repute.ToString(),
                ["soul"] = p.Soul.ToString(),
                ["vip_level"] = p.Vip.ToString(),
                ["world_id"] = p.WorldId.ToString(),
                ["sta_update_time"] = p.StaUpdateTime.ToString(),
                ["create_time"] = p.CreateTime.ToString(),
                ["world_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(),
                ["status"] = "1",                     // 0 would be chat-banned (UIChatMag.SendMesg)
                ["guide"] = p.Guide,
                ["hero_max_base"] = "10",
                ["hero_max_add"] = "0",
                ["expe_coin"] = "0",
                ["union_score"] = "0",
                ["sp"] = p.Sp.ToString(),           // skill points and their buys today (Packs.Shop.cs)
                ["vip_sp"] = p.BuyDay == Today() ? p.SpBuys : 0,
                ["sp_update_time"] = p.StaUpdateTime.ToString(),
                ["star"] = "0",
                ["chat"] = p.SpeakFree.ToString(),   // free world chat messages left today (Packs.Social.cs)
                // the day's buys (Packs.Shop.cs) and arena refills (Packs.Arena.cs), none on a new day
                ["vip_buy_coin"] = p.BuyDay == Today() ? p.BuyCoinTimes : 0,
                ["vip_buy_sta"] = p.BuyDay == Today() ? p.BuyStaTimes : 0,
                ["vip_refresh_arena"] = p.ArenaDay == Today() ? p.ArenaBuys : 0,
                // the day's sweeps and revives (Packs.Map.cs)
                ["vip_map_over"] = p.Maps.Day == Today() ? p.Maps.Sweeps : 0,
                ["vip_reborn"] = p.Maps.Day == Today() ? p.Maps.Revives : 0,
            };
        }

        // What the client has besides the player once in: the heroes, the ores and the free calls
        // (Packs.Item.cs), the mall's shops with the day's buys (Packs.Shop.cs).
        void LoginSyncs(Player p)
        {
            p.Syncs.Add(WorldTimeSync());    // the server's time (dailyLog.WorldTime: the arena's and the trial's waits count from it)
            // the day's free world messages (dailyLog.today_speak_times), before the callbacks: after them its guide would
            // undo the step the new role's first fight has just taken
            p.Syncs.Add(new JsonObject { ["t"] = "info", ["i"] = Info(p) });
            p.SyncsEnd.Add(new JsonObject { ["t"] = "troop", ["i"] = new JsonArray(p.Heroes.ConvertAll(h => (JsonNode)TroopEntry(h)).ToArray()) });
            p.SyncsEnd.Add(TeamSync(p));     // the teams of those heroes (Packs.Hero.cs)
            p.SyncsEnd.Add(WorshipSync(p, DateTimeOffset.UtcNow.ToUnixTimeSeconds()));   // the day's worships (Packs.Arena.cs)
            p.SyncsEnd.Add(OreSync(p));
            p.SyncsEnd.Add(new JsonObject { ["t"] = "freeTicket", ["i"] = Tickets(p) });
            NormalEquipSyncs(p);    // the heroes' equipment (Packs.Equip.cs), after the heroes
            NewBuyDay(p, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            p.SyncsEnd.Add(StoreSync(p));
            p.SyncsEnd.Add(SuperCallSync(p));       // the day's sacred calls (Packs.Item.cs)
            p.SyncsEnd.Add(SignState(p));           // the month's login days (Packs.Reward.cs)
        }

        // systerm_helper.sysn_net_configs: the server's time.
        static JsonObject WorldTimeSync()
        {
            return new JsonObject { ["t"] = "configs", ["i"] = new JsonObject { ["world_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() } };
        }

        public static long Today() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400; }

        // The whole player as Player/init and Player/create return it (handleNatMsg_game); not static: the map
        // progress reads the config DB (Packs.Map.cs).
        JsonObject Full(Player p)
        {
            JsonObject skill = new JsonObject();
            for (int i = 0; i < 4; i++)
                skill[(i + 1).ToString()] = new JsonObject { ["id"] = i < p.Skills.Length ? p.Skills[i] : 0, ["level"] = p.SkillLvl[i], ["qlt"] = p.SkillQlt[i] };
            return new JsonObject
            {
                ["info"] = Info(p),
                ["data"] = new JsonObject { ["skill"] = skill, ["item"] = ItemList(p), ["soul"] = GoddessInit() },   // the heroes' souls (Packs.Hero.cs)
                ["map"] = MapInit(p),           // the stages' stars and elite tries (Packs.Map.cs)
                ["hallow"] = HallowInit(p),     // the heraldry (Packs.Heraldry.cs)
                ["hero"] = new JsonArray(),
                ["heroStatus"] = new JsonArray(),
                ["captain"] = "",
                ["config"] = new JsonObject
                {
                    ["SendPackTime"] = 300,
                    ["tavern"] = new JsonArray(),
                    ["XiaolabaTime"] = 60,
                    ["ChatTime"] = 10,
                    ["arenalifeModify"] = 1,
                    ["SoBattlelifeModify"] = 1,
                    ["beforeCDTIme"] = 0,
                    ["summonEvent"] = false,
                    ["battleBG"] = "",
                },
            };
        }
    }
}
