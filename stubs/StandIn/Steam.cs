// The host's side of the Steam stand-in, for tests only: starting a Steam client (which nothing in
// the start program does) and having it join one of the lobbies that live in this process.
using System.Linq;
using Facepunch.Steamworks;

namespace StandIn
{
    public static class Steam
    {
        /// <summary>From now on a new Client is a running client of this user.</summary>
        public static void Run(string user, ulong steamId)
        {
            Client.runningUser = user;
            Client.runningId = steamId;
        }

        /// <summary>No Steam client runs, as on this machine.</summary>
        public static void Stop()
        {
            Client.runningUser = null;
            Client.current = null;
            Lobby.lobbies.Clear();
        }

        /// <summary>The names of the lobbies made so far.</summary>
        public static string[] Lobbies => Lobby.lobbies.Select(l => l.name).ToArray();

        /// <summary>The running client joins the lobby of that name, as accepting an invite does; the
        /// join is reported by the client's next Update.</summary>
        public static void Join(string lobbyName)
        {
            Client.current.Lobby.Joined(Lobby.lobbies.FirstOrDefault(l => l.name == lobbyName));
        }
    }
}
