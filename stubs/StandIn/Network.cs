// The host's side of the UNET stand-in: starting this process as host and adding players, as a
// NetworkManager does when a host starts and its clients ask for their players.
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace StandIn
{
    public static class Network
    {
        /// <summary>Starts the host (server and client at once) and spawns the networked objects
        /// already in the scene.</summary>
        public static void Host()
        {
            NetworkHost.server = true;
            NetworkHost.client = true;
            if (!NetworkHost.connections.Any(c => c.local)) NetworkHost.connections.Add(new NetworkConnection { local = true });
            foreach (NetworkIdentity id in Object.FindObjectsOfType<NetworkIdentity>()) NetworkHost.Spawn(id.gameObject, null);
        }

        /// <summary>The host's own client loses its connection, as when the network drops.</summary>
        public static void Drop()
        {
            NetworkHost.connections.First(c => c.local).Disconnect();
        }

        /// <summary>Makes a player from the prefab for a connection and spawns it: the host's own
        /// local player, or another player as the host sees it.</summary>
        public static GameObject AddPlayer(GameObject prefab, bool local, Vector3 position)
        {
            NetworkConnection conn = local ? NetworkHost.connections.First(c => c.local)
                : new NetworkConnection { connectionId = NetworkHost.connections.Count };
            if (!local) NetworkHost.connections.Add(conn);
            GameObject player = Object.Instantiate(prefab, position, Quaternion.identity);
            NetworkHost.Spawn(player, conn);
            NetworkIdentity id = player.GetComponent<NetworkIdentity>();
            id.localPlayer = local;
            foreach (NetworkBehaviour b in player.GetComponents<NetworkBehaviour>())
            {
                b.PreStartClient();
                if (local) b.OnStartLocalPlayer();
            }
            return player;
        }
    }
}
