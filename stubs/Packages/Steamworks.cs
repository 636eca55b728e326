// Stand-in for Facepunch.Steamworks, a sign-in service: no Steam client runs here, so a new Client
// is not valid and the game takes its no-Steam path. Only a test's own call (StandIn.Steam.Run)
// makes a running client; its lobbies live in this process and their callbacks come from Update.
using System;
using System.Collections.Generic;

namespace Facepunch.Steamworks
{
    public static class Config
    {
        internal static string platform;
        public static void ForUnity(string platformName) { platform = platformName; }
    }

    public class Client : IDisposable
    {
        /// <summary>The user of the running Steam client, when a test has started one.</summary>
        internal static string runningUser;
        internal static ulong runningId;
        internal static Client current;

        public Client(uint appId)
        {
            IsValid = runningUser != null;
            if (!IsValid) return;
            Username = runningUser;
            SteamId = runningId;
            Lobby = new Lobby();
            current = this;
        }

        public bool IsValid { get; private set; }
        public string Username { get; private set; }
        public ulong SteamId { get; private set; }
        public Lobby Lobby { get; private set; }

        /// <summary>Runs the callbacks that are due, as the client's pump does.</summary>
        public void Update() { Lobby?.Pump(); }

        public void Dispose() { IsValid = false; }
    }

    public class Lobby
    {
        public enum Type { Public, Private }

        internal sealed class Data
        {
            public ulong id;
            public string name = "";
            public Type type;
            public int maxMembers;
        }

        internal static readonly List<Data> lobbies = new List<Data>();
        static ulong nextId = 1;
        readonly Queue<Action> due = new Queue<Action>();
        internal Data current;

        public Action<bool> OnLobbyCreated;
        public Action<bool> OnLobbyJoined;

        public void Create(Type lobbyType, int maxMembers)
        {
            Data d = new Data { id = nextId++, type = lobbyType, maxMembers = maxMembers };
            lobbies.Add(d);
            current = d;
            due.Enqueue(() => OnLobbyCreated?.Invoke(true));
        }

        /// <summary>The current lobby's name, kept in its data as the service keeps it.</summary>
        public string Name
        {
            get { return current == null ? "" : current.name; }
            set { if (current != null) current.name = value; }
        }

        internal void Joined(Data d)
        {
            current = d;
            due.Enqueue(() => OnLobbyJoined?.Invoke(d != null));
        }

        internal void Pump()
        {
            while (due.Count > 0) due.Dequeue()();
        }
    }
}
