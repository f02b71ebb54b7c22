// Stands in for the game server's packs of the friends, chat and union panels.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    // A union as the server keeps it; Notice is the Base64 text the client sends and decodes.
    public class Union
    {
        public int Id;
        public int ServerId;
        public string Name = "";
        public int Icon;
        public int Type;
        public int MinLv;
        public string Notice = "";
        public int Level = 1;
        public int Leader;                               // PlayerId
        public List<int> Elders = new List<int>();       // PlayerIds of the elders (member_job 2)
        public List<int> Members = new List<int>();      // PlayerIds, the leader first
    }

    public partial class GameHost
    {
        const int SpeakCost = 5;            // diamonds for a world message once the free ones are spent (UIChatMag.SendMesg)

        // Returns false for a route this file does not serve.
        bool SocialPack(Player p, string route, string[] P, out JsonObject d, out int code)
        {
            d = null;
            code = 0;
            int n;
            switch (route)
            {
                // ---- friends: friendMgr's handlers ----
                case "friend/init":     // handle_friendList: my_info, friends, inviters
                    {
                        JsonArray friends = new JsonArray(), inviters = new JsonArray();
                        NewFriendDay(p);
                        foreach (int id in p.Friends) friends.Add(FriendEntry(State.PlayerById(id.ToString()), p));
                        foreach (int id in p.Inviters) inviters.Add(FriendEntry(State.PlayerById(id.ToString())));
                        d = new JsonObject { ["my_info"] = new JsonObject { ["friend_max_add"] = p.FriendExtend.ToString() }, ["friends"] = friends, ["inviters"] = inviters };
                        return true;
                    }
                case "friend/invite":   // handle_inviteFriend: P = world id; the asked player sees it in inviters.
                                        // Refused: 1 nobody of that id, 2 a friend already, 3 asked already,
                                        // 4 / 5 my / their friend places full, 6 oneself
                    {
                        Player o = int.TryParse(P[0], out n) ? State.PlayerByWorld(p.ServerId, n) : null;
                        if (o == null) code = 1;
                        else if (o == p) code = 6;
                        else if (p.Friends.Contains(o.PlayerId)) code = 2;
                        else if (o.Inviters.Contains(p.PlayerId)) code = 3;
                        else if (p.Friends.Count >= FriendMax(p)) code = 4;
                        else if (o.Friends.Count >= FriendMax(o)) code = 5;
                        else
                        {
                            o.Inviters.Add(p.PlayerId);
                            o.Syncs.Add(Sync("friendInvite", new JsonArray(FriendEntry(p))));
                        }
                        return true;
                    }
                case "friend/processInvitation":    // handle_receiveInvitation: P = world id, 1 accept / 2 ignore.
                                                    // Refused: 3 no such invitation, 6 a friend already, 1 / 7 my / their places full
                    {
                        Player o = P.Length == 2 && int.TryParse(P[0], out n) ? State.PlayerByWorld(p.ServerId, n) : null;
                        if (o == null || !p.Inviters.Contains(o.PlayerId)) { code = 3; return true; }
                        if (P[1] == "1")
                        {
                            if (p.Friends.Contains(o.PlayerId)) { code = 6; return true; }
                            if (p.Friends.Count >= FriendMax(p)) { code = 1; return true; }
                            if (o.Friends.Count >= FriendMax(o)) { code = 7; return true; }
                            p.Friends.Add(o.PlayerId);
                            o.Friends.Add(p.PlayerId);
                            o.Inviters.Remove(p.PlayerId);
                            o.Syncs.Add(Sync("friendAdd", new JsonArray(FriendEntry(p))));
                        }
                        else if (P[1] != "2") { code = 3; return true; }
                        p.Inviters.Remove(o.PlayerId);
                        return true;
                    }
                case "friend/delete":   // handle_deleteFirend: P = world id; 2 not a friend
                    {
                        Player o = int.TryParse(P[0], out n) ? State.PlayerByWorld(p.ServerId, n) : null;
                        if (o == null || !p.Friends.Contains(o.PlayerId)) { code = 2; return true; }
                        p.Friends.Remove(o.PlayerId);
                        o.Friends.Remove(p.PlayerId);
                        o.Syncs.Add(Sync("friendDelete", new JsonArray(p.WorldId)));
                        return true;
                    }

                // ---- friends' stamina, sparring and support (FriendListEvent's buttons, the role watch's fight
                // button, the dungeon stage's helper) ----
                case "friend/presentSta":   // handle_sendSta: P = world id; a gift a friend a day, taken by that friend.
                                            // Refused: 2 not a friend, 3 sent today already
                    {
                        Player o = FriendOf(p, P[0]);
                        if (o == null) { code = 2; return true; }
                        NewFriendDay(p);
                        if (p.StaSentTo.Contains(o.PlayerId)) { code = 3; return true; }
                        p.StaSentTo.Add(o.PlayerId);
                        if (!o.StaWaiting.Contains(p.PlayerId)) o.StaWaiting.Add(p.PlayerId);
                        return true;
                    }
                case "friend/receiveSta":   // handle_receiveSta adds friendSendStaCount itself. Refused: 2 not a friend,
                                            // 4 nothing sent
                    {
                        Player o = FriendOf(p, P[0]);
                        if (o == null) { code = 2; return true; }
                        if (!p.StaWaiting.Remove(o.PlayerId)) { code = 4; return true; }
                        p.Sta += StaGift;
                        return true;
                    }
                case "friend/fight":    // handle_qiecuo_over: P = world id, 1 won / 0 lost; 1 not a friend
                    {
                        Player o = FriendOf(p, P[0]);
                        if (o == null || P.Length != 2) { code = 1; return true; }
                        if (P[1] == "1") p.SparWins++;
                        d = new JsonObject();
                        return true;
                    }
                case "friend/mercenaryInfo":    // supportSys.handle_support: the strongest players of the server who are
                                                // not friends, hired for coin (the friends come from the friends' list)
                    {
                        JsonArray hired = new JsonArray();
                        foreach (Player o in State.Players.Where(o => o.ServerId == p.ServerId && o.Role != 0 && o != p && !p.Friends.Contains(o.PlayerId))
                            .OrderByDescending(o => o.Level).Take(Mercenaries))
                        {
                            JsonObject e = ArenaFoeInfo(o);
                            e["coin_need"] = HirePrice(o);
                            hired.Add(e);
                        }
                        d = new JsonObject { ["mercenaryInfos"] = hired };
                        return true;
                    }

                case "friend/extendMaxCount":   // handle_extendFriendCount: one more place for base + delta x (places bought + 1)
                                                // diamonds (friendMgr.getExtendFriendCost); 1 all bought, 2 too few diamonds
                    {
                        JsonNode buy = Config(7)["friendMax"]["buy"];
                        int price = (int)buy["price"]["base"] + (int)buy["price"]["delta"] * (p.FriendExtend + 1);
                        if (p.FriendExtend >= (int)buy["max"]) code = 1;
                        else if (p.Diamond < price) code = 2;
                        else
                        {
                            p.Diamond -= price;
                            p.FriendExtend++;
                        }
                        return true;
                    }

                // ---- the speaker: ShopSys.ask_player_speak, P = message, 1 a speaker item / 2 diamonds; the
                // message goes to every player of the server as a broadcast entry. Refused: 1 no speaker, 2 too few diamonds
                case "broadcast/playerMsg":
                    {
                        string msg = string.Join(",", P, 0, P.Length - 1);
                        if (P[P.Length - 1] == "1")
                        {
                            if (ItemCount(p, SpeakerItem) < 1) { code = 1; return true; }
                            TakeItem(p, SpeakerItem, 1);
                        }
                        else
                        {
                            int cost = SpeakerPrice();
                            if (p.Diamond < cost) { code = 2; return true; }
                            p.Diamond -= cost;
                            p.Syncs.Add(ShopInfo(p));
                        }
                        Broadcast(p.ServerId, SpeakerMsg, p.Name + ";" + p.Quality, msg);
                        return true;
                    }

                // ---- world chat: speakSys.report_speak_to_master_svr ----
                case "mail/chat":       // the free ones left and the balance go back in the "info" sync
                    if (p.SpeakFree > 0) p.SpeakFree--;
                    else if (p.Diamond >= SpeakCost) p.Diamond -= SpeakCost;
                    else { code = 1; return true; }
                    p.Syncs.Add(ShopInfo(p));
                    return true;

                // ---- union: unionSys's handlers; its state reaches the client as the "union" and
                // "worldUnion" syncs (unionSys.sync_union_data / sync_worldUnion_data) ----
                case "union/init":      // do_union_init reads is_join
                    {
                        Union u = MyUnion(p);
                        if (u != null) p.Syncs.Add(Sync("union", UnionSync(u)));
                        if (u != null) p.Syncs.Add(PlayerUnionSync(p, DateTimeOffset.UtcNow.ToUnixTimeSeconds()));   // the member's worships and tries (Packs.Union.cs)
                        p.Syncs.Add(Sync("worldUnion", new JsonObject { ["canJoin"] = CanJoin(p) }));
                        d = new JsonObject { ["is_join"] = u != null ? 1 : 0 };
                        return true;
                    }
                case "union/randUnions":    // do_find_union_can_join shows list_can_join as the sync left it
                    p.Syncs.Add(Sync("worldUnion", new JsonObject { ["canJoin"] = CanJoin(p) }));
                    return true;
                case "union/find":      // do_find_union_by_id: unions, empty when there is none of that id
                    {
                        Union u;
                        JsonArray found = new JsonArray();
                        if (int.TryParse(P[0], out n) && State.Unions.TryGetValue(n, out u) && u.ServerId == p.ServerId) found.Add(UnionBrief(u));
                        d = new JsonObject { ["unions"] = found };
                        return true;
                    }
                case "union/create":    // do_create_union: P = name, icon, condition, level, notice (Base64).
                                        // Refused: 1 in a union already, 2 the name taken, 3 below create_lvl, too few
                                        // diamonds or a malformed request
                    {
                        int icon, type, minLv;
                        string name = P[0].Trim();
                        if (MyUnion(p) != null) { code = 1; return true; }
                        if (P.Length != 5 || name == "" || !int.TryParse(P[1], out icon) || !int.TryParse(P[2], out type) || !int.TryParse(P[3], out minLv)) { code = 3; return true; }
                        foreach (Union x in State.Unions.Values)
                            if (x.ServerId == p.ServerId && x.Name == name) { code = 2; return true; }
                        int cost = UnionRule("create_need");
                        if (p.Level < UnionRule("create_lvl") || p.Diamond < cost) { code = 3; return true; }
                        p.Diamond -= cost;
                        Union u = new Union { Id = State.NextUnion++, ServerId = p.ServerId, Name = name, Icon = icon, Type = type, MinLv = minLv, Notice = P[4], Leader = p.PlayerId };
                        u.Members.Add(p.PlayerId);
                        State.Unions[u.Id] = u;
                        p.UnionId = u.Id;
                        p.Syncs.Add(Sync("union", UnionSync(u)));
                        p.Syncs.Add(PlayerUnionSync(p, DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
                        p.Syncs.Add(ShopInfo(p));
                        return true;
                    }
                case "union/join":      // do_join_union: P = union id. Refused: 1 in a union already, 2 no such union,
                                        // 3 full, 4 below the union's level (condition 1), 5 it takes no one (condition 2)
                    {
                        Union u;
                        if (MyUnion(p) != null) { code = 1; return true; }
                        if (!int.TryParse(P[0], out n) || !State.Unions.TryGetValue(n, out u) || u.ServerId != p.ServerId) { code = 2; return true; }
                        if (u.Members.Count >= UnionRule("maxMember")) { code = 3; return true; }
                        if (u.Type == 2) { code = 5; return true; }
                        if (u.Type == 1 && p.Level < u.MinLv) { code = 4; return true; }
                        u.Members.Add(p.PlayerId);
                        p.UnionId = u.Id;
                        SyncMembers(u);
                        p.Syncs.Add(PlayerUnionSync(p, DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
                        return true;
                    }
                case "union/quit":      // do_quite_union; the leader hands the union to the next member, the last one closes it
                    {
                        Union u = MyUnion(p);
                        if (u == null) { code = 1; return true; }
                        u.Members.Remove(p.PlayerId);
                        p.UnionId = 0;
                        if (u.Members.Count == 0) { State.Unions.Remove(u.Id); return true; }
                        if (u.Leader == p.PlayerId) u.Leader = u.Members[0];
                        SyncMembers(u);
                        return true;
                    }
                case "union/members":   // do_member_new_info: the members with their last login as update_member_last_login reads them
                    {
                        Union u = MyUnion(p);
                        if (u == null) { code = 1; return true; }
                        JsonArray members = new JsonArray();
                        foreach (int id in u.Members)
                        {
                            Player m = State.PlayerById(id.ToString());
                            members.Add(string.Join(",", m.Name, m.WorldId, m.Level, m.Quality, m.Role, Job(u, id), m.LastLogin));
                        }
                        d = new JsonObject { ["members"] = members };
                        return true;
                    }
                case "union/appoint":   // do_appoint_union_member: P = world id, new rank (2 elder, 1 member, 3 leader: the
                                        // leader steps down to member). Refused: 1 not the leader, 2 no such member,
                                        // 5 elders full (zh_count_max)
                    {
                        Union u = MyUnion(p);
                        Player o = int.TryParse(P[0], out n) ? State.PlayerByWorld(p.ServerId, n) : null;
                        if (u == null || u.Leader != p.PlayerId) { code = 1; return true; }
                        if (o == null || o == p || !u.Members.Contains(o.PlayerId) || P.Length != 2) { code = 2; return true; }
                        u.Elders.Remove(o.PlayerId);
                        if (P[1] == "2")
                        {
                            if (u.Elders.Count >= UnionRule("zh_count_max")) { code = 5; return true; }
                            u.Elders.Add(o.PlayerId);
                        }
                        else if (P[1] == "3") u.Leader = o.PlayerId;
                        else if (P[1] != "1") { code = 2; return true; }
                        SyncMembers(u);
                        return true;
                    }
                case "union/kickout":   // do_kick_union_member: P = world id; the leader puts out anyone, an elder only
                                        // members. Refused: 1 not allowed, 2 no such member
                    {
                        Union u = MyUnion(p);
                        Player o = int.TryParse(P[0], out n) ? State.PlayerByWorld(p.ServerId, n) : null;
                        if (u == null || o == null || o == p || !u.Members.Contains(o.PlayerId)) { code = 2; return true; }
                        if (Job(u, p.PlayerId) < 2 || Job(u, o.PlayerId) >= Job(u, p.PlayerId)) { code = 1; return true; }
                        u.Members.Remove(o.PlayerId);
                        u.Elders.Remove(o.PlayerId);
                        o.UnionId = 0;
                        // the one put out reads id 0 as having left (unionSys.apply_union_ID)
                        o.Syncs.Add(Sync("union", new JsonObject { ["id"] = 0, ["name"] = "", ["icon"] = 0, ["level"] = 0, ["type"] = 0, ["minLv"] = 0,
                            ["maxCount"] = 0, ["currentCount"] = 0, ["refreshPlayerName"] = "", ["notice"] = "", ["members"] = new JsonArray() }));
                        SyncMembers(u);
                        return true;
                    }
                case "union/updateNotice":  // do_modify_union_gonggao: P = the notice, Base64; 1 not the leader or an elder
                    {
                        Union u = MyUnion(p);
                        if (u == null || Job(u, p.PlayerId) < 2) { code = 1; return true; }
                        u.Notice = P[0];
                        SyncMembers(u);
                        return true;
                    }
                case "union/modify":    // do_modify_union: P = icon, condition, level; 1 not the leader or an elder, 2 malformed
                    {
                        Union u = MyUnion(p);
                        int icon, type, minLv;
                        if (u == null || Job(u, p.PlayerId) < 2) { code = 1; return true; }
                        if (P.Length != 3 || !int.TryParse(P[0], out icon) || !int.TryParse(P[1], out type) || !int.TryParse(P[2], out minLv)) { code = 2; return true; }
                        u.Icon = icon;
                        u.Type = type;
                        u.MinLv = minLv;
                        SyncMembers(u);
                        return true;
                    }
            }
            return false;
        }

        const int StaGift = 1;              // stamina a friend's gift gives (friendMgr.friendSendStaCount)
        const int Mercenaries = 5;          // players offered as helpers (friendMgr's oneTimesSupportFriendCount)
        const int SpeakerItem = 1092, SpeakerMsg = 99001;   // itemPackMgr.xlb_item_id; the xiaolaba row of a player's message
        const int CallMsg = 99002;          // the xiaolaba row of the server's announcement of a new hero called up

        // The world id's player when a friend of p, else null.
        Player FriendOf(Player p, string worldId)
        {
            int n;
            Player o = int.TryParse(worldId, out n) ? State.PlayerByWorld(p.ServerId, n) : null;
            return o != null && p.Friends.Contains(o.PlayerId) ? o : null;
        }

        // A new UTC day: no stamina sent and no friend's help taken yet.
        static void NewFriendDay(Player p)
        {
            if (p.FriendDay == Today()) return;
            p.FriendDay = Today();
            p.StaSentTo.Clear();
            p.SupportedBy.Clear();
        }

        // The stand-in's price of a hired player: 100 coin a level.
        static int HirePrice(Player o) { return 100 * o.Level; }

        // map/start's helper (P: area, pos, type, world id, 1 a friend): a friend helps once a day, another
        // player is paid for (the client hires only with the coin for it, UIDuEmployMag.CB_BT_UseThisworldPlayer).
        void Hire(Player p, string[] P)
        {
            if (P.Length < 5) return;
            NewFriendDay(p);
            Player o = FriendOf(p, P[3]);
            if (o != null && P[4] == "1") { p.SupportedBy.Add(o.PlayerId); return; }
            int n;
            o = int.TryParse(P[3], out n) ? State.PlayerByWorld(p.ServerId, n) : null;
            if (o == null) return;
            p.Coin -= Math.Min(p.Coin, HirePrice(o));
            p.Syncs.Add(ShopInfo(p));
        }

        // The diamonds a speaker message costs without the item (the xiaolaba row's required).
        int SpeakerPrice()
        {
            using (Microsoft.Data.Sqlite.SqliteConnection c = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                Microsoft.Data.Sqlite.SqliteCommand cmd = c.CreateCommand();
                cmd.CommandText = "SELECT required FROM xiaolaba WHERE id = $id";
                cmd.Parameters.AddWithValue("$id", SpeakerMsg);
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        // A broadcast entry (xiaoLaBaSys.analyze_broadcast: the xiaolaba row's id and its up to three parts,
        // "-1" for none) to every player of the server, in the "br" sync of each one's next reply.
        public void Broadcast(int serverId, int id, string part1, string part2 = "-1", string part3 = "-1")
        {
            int last = ++State.Broadcasts;
            foreach (Player o in State.Players)
                if (o.ServerId == serverId && o.Role != 0)
                    o.Syncs.Add(Sync("br", new JsonObject { ["last"] = last.ToString(),
                        ["v"] = new JsonArray(new JsonObject { ["id"] = id, ["1"] = part1, ["2"] = part2, ["3"] = part3 }) }));
        }

        // A member's rank (member_job): 3 the leader, 2 an elder, 1 a member.
        static int Job(Union u, int playerId) { return playerId == u.Leader ? 3 : u.Elders.Contains(playerId) ? 2 : 1; }

        // The union as it now is, to each member.
        void SyncMembers(Union u)
        {
            foreach (int id in u.Members)
                State.PlayerById(id.ToString()).Syncs.Add(Sync("union", UnionSync(u)));
        }

        int UnionRule(string key) { return (int)Config(19)[key]; }

        // Friend places: the buyCfg's first ones and those bought.
        int FriendMax(Player p) { return (int)Config(7)["friendMax"]["general"]["init"] + p.FriendExtend; }

        static JsonObject Sync(string t, JsonNode i) { return new JsonObject { ["t"] = t, ["i"] = i }; }

        // A player as friendMgr.createFriend / createFriendByInvite read it; to a friend (me) with the day's
        // stamina waiting from f (sta_r), sent to f (sta_p) and f's help taken (supp).
        static JsonObject FriendEntry(Player f, Player me = null)
        {
            Func<List<int>, int> has = l => me != null && l.Contains(f.PlayerId) ? 1 : 0;
            JsonObject skill = new JsonObject();
            for (int i = 0; i < 4; i++)
                skill[(i + 1).ToString()] = new JsonObject { ["id"] = i < f.Skills.Length ? f.Skills[i] : 0, ["level"] = 1, ["qlt"] = 1 };
            return new JsonObject
            {
                ["world_id"] = f.WorldId,
                ["role"] = f.Role,
                ["level"] = f.Level,
                ["quality"] = f.Quality,
                ["qlevel"] = f.QLevel,
                ["equip"] = new JsonObject(),
                ["skill"] = skill,
                ["hallow"] = new JsonObject { ["current"] = 0, ["items"] = new JsonArray() },
                ["name"] = f.Name,
                ["combat_point"] = 0,
                ["sta_r"] = has(me?.StaWaiting),
                ["supp"] = has(me?.SupportedBy),
                ["sta_p"] = has(me?.StaSentTo),
            };
        }

        Union MyUnion(Player p)
        {
            Union u;
            return p.UnionId != 0 && State.Unions.TryGetValue(p.UnionId, out u) ? u : null;
        }

        // The unions of the player's server that still take members (unionSys._param_union).
        JsonArray CanJoin(Player p)
        {
            JsonArray a = new JsonArray();
            foreach (Union u in State.Unions.Values)
                if (u.ServerId == p.ServerId && u.Id != p.UnionId && u.Members.Count < UnionRule("maxMember")) a.Add(UnionBrief(u));
            return a;
        }

        JsonObject UnionBrief(Union u)
        {
            return new JsonObject
            {
                ["id"] = u.Id,
                ["name"] = u.Name,
                ["icon"] = u.Icon,
                ["level"] = u.Level,
                ["type"] = u.Type,
                ["minLv"] = u.MinLv,
                ["maxCount"] = UnionRule("maxMember"),
                ["currentCount"] = u.Members.Count,
                ["notice"] = u.Notice,
            };
        }

        // unionSys.sync_union_data: the brief plus the members "name,world_id,lvl,quality,job,member_job,points".
        JsonObject UnionSync(Union u)
        {
            JsonObject o = UnionBrief(u);
            JsonArray members = new JsonArray();
            foreach (int id in u.Members)
            {
                Player m = State.PlayerById(id.ToString());
                members.Add(string.Join(",", m.Name, m.WorldId, m.Level, m.Quality, m.Role, Job(u, id), 0));
            }
            o["members"] = members;
            o["refreshPlayerName"] = TriesBuyer(u);    // who bought the dungeon's tries today (Packs.Union.cs)
            return o;
        }
    }
}
