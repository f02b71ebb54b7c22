// Stands in for the game's servers (HTTP game/login server, config file server, notice board and the
// Pomelo chat gate/connector): a console program on 127.0.0.1.
// Usage: GameServer [port] [chatPort] [startLevel]   (defaults 8090 and 3014, the chat gate port the client asks:
// configVerifyMgr.pomeloPort; and 1, the level new roles start at)
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            int chatPort = args.Length > 1 ? int.Parse(args[1]) : 3014;
            string sql = Path.Combine(AppContext.BaseDirectory, "dota_config.sql");

            GameHost host = new GameHost("127.0.0.1", port, chatPort, sql);
            host.State.StartLevel = args.Length > 2 ? int.Parse(args[2]) : 1;
            host.Start();
            Console.WriteLine("game server on http://127.0.0.1:" + port + "/  chat gate/connector on 127.0.0.1:" + chatPort);
            Console.WriteLine("server list: " + host.ServerListUrl + "   config db version " + host.Db.Version + " md5 " + host.Db.ZipMd5);
            Console.WriteLine("new roles start at level " + host.State.StartLevel);

            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => quit.Set();
            quit.WaitOne();
            host.Stop();
            return 0;
        }
    }
}
