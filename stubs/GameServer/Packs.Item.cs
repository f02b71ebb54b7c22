// Stands in for the game server's packs of the items, heroes and equipment panels.
using System.Text.Json.Nodes;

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
            }
            return false;
        }
    }
}
