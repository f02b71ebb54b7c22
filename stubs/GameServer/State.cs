// Stands in for the game server's storage: the accounts and players it keeps in memory.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace GameServer
{
    public class Account
    {
        public int Id;
        public string Email = "";     // empty for a guest not yet bound
        public string Password = "";
        public string GuestKey = "";  // the key a guest signs in with
        public string Channel = "";   // "channel id/channel user id" of an SDK user
        public string Token = "";
        public int LastSrv;
    }

    public class Player
    {
        public int PlayerId;
        public int AccountId;
        public int ServerId;
        public int WorldId;
        public string Name = "";
        public int Role;               // job_ID of the created role, 0 until one is created
        public int Level = 1;
        public int Exp;
        public int Quality = 1;
        public int QLevel;             // the stage of that quality (Packs.Hero.cs)
        public int Coin;
        public int Diamond;
        public int Sta;
        public int Merit;
        public int Repute;
        public int Soul;
        public int Vip;
        public long CreateTime;
        public long StaUpdateTime;
        public string Guide = "0";     // the guide's steps still to do (lgTrainingMag), "0": none but the check
        public int[] Skills = new int[0];
        // the skills' levels and qualities, by place, and the teams (Packs.Hero.cs): team id -> its row
        // (0 the player, -1 an empty place, else a hero's real id) and its captain last; CurTeam 0 until set
        public int[] SkillLvl = { 1, 1, 1, 1 }, SkillQlt = { 1, 1, 1, 1 };
        public Dictionary<int, int[]> Teams = new Dictionary<int, int[]>();
        public int CurTeam;
        public int[] Partners = new int[0];   // the team's helper places (troop/setPartner, Packs.Hero.cs): real ids, 0 an empty one
        public int PackageCount = 50;  // cells of the bag
        // friends and union (Packs.Social.cs): players by PlayerId
        public List<int> Friends = new List<int>();
        public List<int> Inviters = new List<int>();   // who asked this player to be friends
        public int FriendExtend;                       // friend places bought
        public int UnionId;                            // 0 when in no union
        public long LastLogin;                         // unix time of the last init (a union member's last login)
        public int SpeakFree = 5;                      // free world chat messages left today
        // friends' stamina and help (Packs.Social.cs): PlayerIds; the sent and the help taken of FriendDay's UTC day
        public long FriendDay = -1;
        public List<int> StaSentTo = new List<int>();   // friends sent stamina
        public List<int> StaWaiting = new List<int>();  // friends whose stamina waits to be taken
        public List<int> SupportedBy = new List<int>(); // friends whose hero helped in a stage
        public int SparWins;                           // sparring fights with friends won
        // the union window's jobs (Packs.Union.cs): the UTC day of the worships made and the dungeon's tries left,
        // the coin worshippers left to take, the union coin and points, the union fight started (its map, 0 none)
        // and the spoil last bid on
        public long UnionDay = -1;
        public int UnionWorships, UnionTries, WorshipCoin, UnionCoin, UnionScore, UnionFight, UnionBidBoss, UnionBidEquip;
        public System.Text.Json.Nodes.JsonArray Syncs = new System.Text.Json.Nodes.JsonArray();  // the "s" of the next reply
        public Dictionary<int, int> Items = new Dictionary<int, int>();   // the bag (Packs.Item.cs): item id -> count
        public List<Hero> Heroes = new List<Hero>();                      // the heroes (troops) the player has (Packs.Item.cs)
        public Dictionary<int, int> Resources = new Dictionary<int, int>();   // ores and other materials: id -> count (Packs.Item.cs)
        public Dictionary<int, long> FreeCallAt = new Dictionary<int, long>(); // summons (Packs.Item.cs): call type -> when its free call is back
        public Hallow Hallow = new Hallow();                                  // the crests' parts, a new player none (Packs.Heraldry.cs)
        public MapState Maps = new MapState();                                // stages won, elite tries, sweeps, revives (Packs.Map.cs)
        // arena (Packs.Arena.cs)
        public int ArenaRank;                          // 0 until the player first opens the arena
        public int ArenaFights;                        // challenges left today
        public int ArenaBuys;                          // challenge refills bought today
        public long ArenaDay = -1;                     // the UTC day the two counts above belong to
        public int ArenaStreak;                        // wins in a row
        public long ArenaOpenAt;                       // unix time the arena's cooldown ends
        public List<int> ArenaOffered = new List<int>();   // world ids of the opponents last listed
        public int ArenaFoe;                           // world id of the fight started, 0 when none
        public List<System.Text.Json.Nodes.JsonObject> ArenaReports = new List<System.Text.Json.Nodes.JsonObject>();  // newest last
        public long WorshipDay = -1;                   // the UTC day of the leaderboard's worships counted (Packs.Arena.cs)
        public int Worships;
        // daily quests (Packs.Arena.cs)
        public long DailyDay = -1;                     // the UTC day the two below belong to
        public Dictionary<int, int> DailyCounts = new Dictionary<int, int>();   // what was done today, by task type
        public List<int> DailyGot = new List<int>();   // ids of the tasks whose reward was taken today
        public int DailyRefreshes;                     // the day's tasks bought again today
        // battlefield (Packs.Battlefield.cs)
        public long BfDay = -1;                        // the UTC day the tries and today's counts belong to
        public int BfTries;                            // free tries left today
        public int BfWinsToday, BfYesterdayWins;       // won today, and the day before
        public int BfCombo, BfComboDay, BfComboMax;    // wins in a row: now, today's best, the best of all
        public int BfFoe, BfFighting;                  // world ids of the foe matched and of the fight begun, 0 when none
        // expedition (Packs.Expedition.cs)
        public long ExpDay = -1;                       // the UTC day the refreshes left belong to
        public int ExpRefreshes;                       // refreshes left today
        public List<int> ExpFoes = new List<int>();    // world ids of the run's stages' foes, none before the first
        public int ExpProgress, ExpFighting;           // the stage to fight (past the last: all passed), the stage begun
        public List<int> ExpGot = new List<int>();     // stages whose reward was taken
        public Dictionary<int, int> ExpHp = new Dictionary<int, int>();    // the team's health by real id (none: full)
        public List<Dictionary<int, int>> ExpFoeHp = new List<Dictionary<int, int>>();   // each stage's foes' health
        public int ArenaFightsTotal;                   // fights in the arena in all (achievements)
        public List<int> MainlineGot = new List<int>();   // ids of the achievements whose reward was taken
        public System.Text.Json.Nodes.JsonArray SyncsEnd = new System.Text.Json.Nodes.JsonArray();  // the "e" of the next reply (after the callbacks)
        // shop and mail (Packs.Shop.cs)
        public int BuyCoinTimes, BuyStaTimes;          // buys with diamonds today
        public long BuyDay = -1;                       // the UTC day these counts and the store's below belong to
        public List<Mail> Mails = new List<Mail>();
        public Dictionary<int, int> StoreBought = new Dictionary<int, int>();     // mall goods id -> bought today
        public Dictionary<int, int> StoreRefreshed = new Dictionary<int, int>();  // mall id -> refreshes today
        public int Renames;                            // names changed (the first change is free)
        // the shop's other buys (Packs.Shop.cs): skill points and their buys today (reset with BuyDay), the coupon codes used
        public int Sp, SpBuys;
        public int SuperCalls;                         // sacred calls today (Packs.Item.cs), reset with BuyDay
        public List<string> Coupons = new List<string>();
    }

    // One mail of a player's box (mailMgr's mailSystem / mailReward / mailPlayer).
    public class Mail
    {
        public int Id;
        public int Type;               // mailInfo.mailType: 0 system, 1 reward, 2 player
        public long BornTime;
        public int ValidTime;          // seconds, 0 for ever
        public string Title = "", SendHost = "", Describe = "";
        public int Quality = 1;
        public int Icon;
        public int FromWorldId;        // the sender of a player mail
        public System.Text.Json.Nodes.JsonObject Reward;  // what a reward mail gives: coin, diamond, sta, merit, repute, soul
        public bool Taken;             // a reward mail's reward was received
    }

    public class State
    {
        readonly object gate = new object();
        readonly Dictionary<int, Account> accounts = new Dictionary<int, Account>();
        readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
        int nextAccount = 100001;
        int nextPlayer = 1;

        // Same pattern as loginModule.regexEmail on the client.
        static readonly Regex email = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");

        // What a new role starts with, per job (1 fighter, 2 wizard, 3 shooter): the skill ids of
        // the config DB's skill table.
        public static readonly Dictionary<int, int[]> StartSkills = new Dictionary<int, int[]>
        {
            { 1, new[] { 1101, 1102, 1103, 1104 } },
            { 2, new[] { 1201, 1202, 1203, 1204 } },
            { 3, new[] { 1301, 1302, 1303, 1304 } },
        };
        public const int StartCoin = 1000, StartDiamond = 50, StartSta = 120;
        // A new role's guide (lgTrainingMag's steps): the first fight (1), then the main screen's guides 2 to 19.
        public const string NewGuide = "1;2;3;4;5;6;7;8;9;10;11;12;13;14;15;16;17;18;19";
        // The level a new role starts at (the server's command line; 1 unless given), so the screens the
        // client opens at higher levels can be reached.
        public int StartLevel = 1;

        public static string NewToken()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }

        public static bool IsEmail(string s) { return s != null && email.IsMatch(s); }

        public T Locked<T>(Func<T> f) { lock (gate) return f(); }

        // ---- accounts (callers hold the lock through Locked) ----
        public Account NewAccount()
        {
            Account a = new Account { Id = nextAccount++ };
            accounts[a.Id] = a;
            return a;
        }

        public Account AccountById(string id)
        {
            int n;
            Account a;
            if (!int.TryParse(id, out n) || !accounts.TryGetValue(n, out a)) return null;
            return a;
        }

        public Account AccountByEmail(string mail)
        {
            string m = (mail ?? "").Trim().ToLowerInvariant();
            foreach (Account a in accounts.Values)
                if (a.Email != "" && a.Email == m) return a;
            return null;
        }

        public Account AccountByChannel(string channel)
        {
            foreach (Account a in accounts.Values)
                if (a.Channel == channel) return a;
            return null;
        }

        public Account AccountByToken(string token)
        {
            if (string.IsNullOrEmpty(token)) return null;
            foreach (Account a in accounts.Values)
                if (a.Token == token) return a;
            return null;
        }

        // ---- players ----
        public Player PlayerOf(Account a, int serverId)
        {
            foreach (Player p in players.Values)
                if (p.AccountId == a.Id && p.ServerId == serverId) return p;
            Player np = new Player { PlayerId = nextPlayer++, AccountId = a.Id, ServerId = serverId };
            np.WorldId = (serverId % 10000) * 100000 + np.PlayerId;
            players[np.PlayerId] = np;
            return np;
        }

        public Player PlayerById(string id)
        {
            int n;
            Player p;
            if (!int.TryParse(id, out n) || !players.TryGetValue(n, out p)) return null;
            return p;
        }

        public bool NameTaken(int serverId, string name)
        {
            foreach (Player p in players.Values)
                if (p.ServerId == serverId && p.Role != 0 && p.Name == name) return true;
            return false;
        }

        // ---- friends and unions (Packs.Social.cs) ----
        public readonly Dictionary<int, Union> Unions = new Dictionary<int, Union>();
        public int NextUnion = 10001;
        public int Broadcasts;                         // broadcast entries sent, the "last" of the "br" sync

        public IEnumerable<Player> Players { get { return players.Values; } }

        public Player PlayerByWorld(int serverId, int worldId)
        {
            foreach (Player p in players.Values)
                if (p.ServerId == serverId && p.Role != 0 && p.WorldId == worldId) return p;
            return null;
        }

        // ---- mail (Packs.Shop.cs) ----
        int nextMail = 1;

        // Puts a mail in the player's box and syncs it to the player's client with the next reply
        // (mailMgr: "mail" for a player mail, "mailRwd" for a reward mail; system mails come with
        // the box).
        public Mail SendMail(Player to, Mail m)
        {
            m.Id = nextMail++;
            if (m.BornTime == 0) m.BornTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            to.Mails.Add(m);
            if (m.Type != 0)
                to.Syncs.Add(new System.Text.Json.Nodes.JsonObject { ["t"] = m.Type == 1 ? "mailRwd" : "mail", ["i"] = new System.Text.Json.Nodes.JsonArray(GameHost.MailEntry(m)) });
            return m;
        }
    }
}
