/*
 * In-game menu handlers. They toggle the quick options panel and the hints, with opening one
 * hiding the other. They also leave a networked game by stopping the host, destroying the lobby
 * and network manager objects, and loading a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class IngameMenu : NetworkBehaviour //USE UNET
{
    public Image Hints;
    public bool hinttoggle = true;
    public GameObject Quickoptions;
    public bool optionstoggle;
    public Button backButton;

    public GameObject LobbyManager;
    public GameObject networkmanager;

    // Use this for initialization
    void Start()
    {
        LobbyManager = GameObject.Find("LobbyManager");
        networkmanager = GameObject.Find("NetworkManager");
    }

    public void Options()
    {
        // Opening or closing options always switches the hints off and clears their toggle.
        hinttoggle = false;
        Hints.enabled = false;
        optionstoggle = !optionstoggle; //toggle options screen
        Quickoptions.SetActive(optionstoggle);
    }

    public void Hintonoff()
    {
        Quickoptions.SetActive(false);
        hinttoggle = !hinttoggle; //toggle hint on or off
        Hints.enabled = hinttoggle;
    }

    public void Leavegame(int sceneToChangeTo)
    {
        NetworkManager.singleton.StopHost();

        Destroy(LobbyManager);
        Destroy(networkmanager);

        // The menu's root is reparented under GameMaster's lava object before shutdown and the
        // scene load.
        transform.root.parent = GameMaster.GM.lava.transform;
        
        NetworkManager.Shutdown();

        // In lobby mode scene 0 is loaded and sceneToChangeTo is ignored.
        if (GameMaster.GM.Lobby)
        {
            SceneManager.LoadScene(0);
        }
        else
        {
            SceneManager.LoadScene(sceneToChangeTo);
        }
    }
}
