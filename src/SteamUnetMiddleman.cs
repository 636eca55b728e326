using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Facepunch.Steamworks;
using System.IO;
using UnityEngine.Networking.Match;
using Prototype.NetworkLobby;

/// <summary>
/// Starts the Steam client, keeps one instance alive across scene loads, and passes the match ID
/// between Steam lobbies and the UNet lobby manager.
/// </summary>
public class SteamUnetMiddleman : MonoBehaviour {

    //SteamUnet
    public static SteamUnetMiddleman steam;
    public LobbyManager lobbymanager;
    public uint AppId;
    private Facepunch.Steamworks.Client client;

    //GUI
    public string pname;
    public ulong steamid;
    public ulong unitymatchid;
    public bool stahp;
    public bool noclient;


    void Start()
    {
        // Later copies destroy themselves and stop here, so only the first starts a Steam client.
        if (steam == null)
        {
            Object.DontDestroyOnLoad(gameObject);
            steam = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        //Unet
        if (AppId == 0)
            throw new System.Exception("You need to set the AppId to your game");

        Config.ForUnity(Application.platform.ToString());
        try
        {
            // Steamworks reads the app id from this file in the working directory when run outside
            // Steam; failing to write it is only logged.
            System.IO.File.WriteAllText("steam_appid.txt", AppId.ToString());
        }
        catch (System.Exception e)
        {
            // Give a warning to the user.
            Debug.LogWarning("Couldn't write steam_appid.txt: " + e.Message);
        }



        //Steam
        client = new Facepunch.Steamworks.Client(AppId);

        // If something goes wrong, just set steamworks to null
        if (!client.IsValid)
        {
            // Setting stahp tells StartSplash to require a typed name instead of the Steam
            // username.
            client = null;
            stahp = true;
            noclient = true;
            Debug.LogWarning("Couldn't initialize Steam");
            return;
        }

        Debug.Log("Steam Initialized: " + client.Username + " / " + client.SteamId);
        pname = client.Username;
        steamid = client.SteamId;
        client.Lobby.Create(Lobby.Type.Public, 10);
    }
    

    public void hostlobby()
    {
        if (client == null)
        {
            stahp = true;
            noclient = true;
            Debug.LogWarning("Couldn't initialize Steam");
            return;
        }
        if (lobbymanager == null)
        {
            lobbymanager = GameObject.FindGameObjectWithTag("Lobbymanager").GetComponent<LobbyManager>();
        }
        // The UNet match that the lobby manager hosts is the one the Steam lobby hands on.
        unitymatchid = (ulong)lobbymanager.matchInfo.networkId;
        client.Lobby.Create(Lobby.Type.Public, 10);
        // The callback is assigned after Create is called, so a result reported before the next
        // Update still reaches it.
        client.Lobby.OnLobbyCreated = (success) =>
        {
            if (success)
            {
                Debug.Log("Successfully made a lobby!");
                // The lobby name carries the UNet match ID so joiners can connect through UNet.
                client.Lobby.Name = unitymatchid.ToString();
            }   
            else
            {
                Debug.Log("Couldn't create a lobby!");
            }

        };
        lobbymanager.playername = client.Username;
    }
    // Update is called once per frame
    void Update () {
        if (client == null)
        { 
            return; 
            
        }
       
        // The join handler is reassigned every frame, which only replaces the same delegate.
        client.Lobby.OnLobbyJoined = (success) =>
        {
            if (success)
            {
                Debug.Log("Successfully joined a lobby!");
                if (SceneManager.GetActiveScene().name != "LobbyScene")
                {
                    // LoadScene finishes at the end of this frame, so the lobby scene's lobby
                    // manager is looked up, and joined through, on the next.
                    SceneManager.LoadScene(3);
                    StartCoroutine(joinlobbyscene());
                    return;
                }
                // The name is the UNet match ID, a 64-bit number.
                lobbymanager.jointhroughsteam(ulong.Parse(client.Lobby.Name));
            }
            else
            {
                Debug.Log("Couldn't joined a lobby!");
            }

        };


        try 
        {
            // Pumps Steam callbacks; all the lobby handlers run from inside this call.
            client.Update();
        }
        finally
        {

        }
    }

    IEnumerator joinlobbyscene()
    {
        yield return null;
        lobbymanager = GameObject.FindGameObjectWithTag("Lobbymanager").GetComponent<LobbyManager>();
        lobbymanager.jointhroughsteam(ulong.Parse(client.Lobby.Name));
    }

    void OnDestroy()
    {
        if( client != null )
        {
            client.Dispose();
            client = null;
        }
    }
}
