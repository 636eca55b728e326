// Stand-in for the NetworkLobby asset's LobbyManager, a NetworkManager, with the two additions the
// game calls: the player's name and a join of the UNet match whose id a Steam lobby carries.
using UnityEngine.Networking.Match;
using UnityEngine.Networking.Types;

namespace Prototype.NetworkLobby
{
    public class LobbyManager : UnityEngine.Networking.NetworkManager
    {
        public string playername;

        public void jointhroughsteam(ulong matchId)
        {
            StartMatchMaker();
            matchMaker.JoinMatch((NetworkID)matchId, "", "", "", 0, 0, OnMatchJoined);
        }

        void OnMatchJoined(bool success, string extendedInfo, MatchInfo info)
        {
            if (success) StartClient(info);
        }
    }
}
