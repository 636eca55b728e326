/*
 * Sets up and spawns a networked player under the UNet API. Start splits copies into the local
 * player and remote ones, which are tagged Enemy and stripped of listed scripts and objects, and
 * it hides the local body. Five seconds later, StartforReal registers the local player's
 * components with GameMaster. Update counts down spawntimer and calls SpawnMyPlayer, which picks a
 * start position and asks the server through Cmdmakevis to show the player; the server answers
 * with Rpcmakevis, so makevis runs on each client's copy.
 */
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;

public partial class MyPlayer_Control : NetworkBehaviour
    {

    private NetworkInstanceId playerNetID;
    private Transform mytransform;

    public GameObject[] objecttoturnon;
    public GameObject[] objecttodelete;
    /// <summary>
    /// Components destroyed on remote copies only.
    /// </summary>
    public MonoBehaviour[] scriptstodelete;
    /// <summary>
    /// Switched with the body: disabled while hidden and enabled by makevis, on the local player
    /// only.
    /// </summary>
    public MonoBehaviour[] scripts;

    public List<NetworkStartPosition> spawnPoints = new List<NetworkStartPosition>();
    /// <summary>
    /// Chosen spawn position. SpawnMyPlayer reads Vector3.zero as unset, and findspawn sets it to
    /// GameMaster's position when no start positions exist outside FFA.
    /// </summary>
    private Vector3 spawnPoint;

    private GameObject standbyCamera;
    private GameObject chatCamera;
    public GameObject UIcamobj;

    public float spawntimer;
    /// <summary>
    /// False while spawntimer runs, and set back to true when Update spawns, so each countdown
    /// spawns once. With the default true, nothing spawns from Update until spawntimer is raised
    /// above zero.
    /// </summary>
    public bool canspawntimer = true;
    public bool canspawn;

    public bool Identity;

    public Reflectionprobebake probe;
    /// <summary>
    /// Set by the first move to a spawn point; in the lobby, later spawns lift the player instead.
    /// </summary>
    public bool firstspawn;

    public Camera playercam;
    public Camera UIcam;
    public GameObject music;
    public Transform quitmenu;
    public Transform tabmenu;
    public GameObject _player;
    public Transform playerChat;
    public Transform TargetIcon;
    public PlayerBase pBase;
    public Gamemodes gMode;
    public Player_Controller pControl;
    public Status stat;
    public PlayerStats pStat;
    public DroneMiddleman dMan;
    public CameraSwitch camSwitch;
    public GameStateSync gameStateSync;

    private void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        Identity = transform.GetComponent<NetworkIdentity>().isLocalPlayer;

        foreach (GameObject toturn in objecttoturnon)
        {
            toturn.SetActive(true);
        }
        // Moves every Enemybody and Gun whose root is already tagged Enemy onto layer 13.
        Changelayerbody();
        Changelayergun();

        if (!isLocalPlayer)
        {
            gameObject.tag = "Enemy";
            Destroy(GetComponent<AudioListener>());
            Destroy(GetComponent<SphereCollider>());
            foreach (MonoBehaviour todelete in scriptstodelete)
            {
                Destroy(todelete);
            }
            foreach (GameObject todelete in objecttodelete)
            {
                Destroy(todelete);
            }
            Destroy(GetComponent<AudioListener>());
        }

        // Every copy hides the menus; only the local player drops its own target icon and is
        // tagged MyPlayer, so remote copies stay Enemy.
        GetComponent<SphereCollider>().enabled = false;
        if (isLocalPlayer)
        {
            Destroy(TargetIcon.gameObject);
        }
        quitmenu.gameObject.SetActive(false);
        tabmenu.gameObject.SetActive(false);

        if (isLocalPlayer)
        {
            gameObject.tag = "MyPlayer";
        }
        initializevis();
        // StartforReal is called by name after five seconds, so renaming that method silently
        // stops this Invoke.
        Invoke("StartforReal", 5.0f);

    }

    void StartforReal()
    {
        // Runs for every copy, local or remote, so each player shown (a remote copy; the local
        // player is still hidden until its first spawn) counts as alive once.
        if (_player.activeSelf)
        {
            GameMaster.GM.alivenumber++;
        }

        if (isLocalPlayer == true)
        {
            // probe must be found here before any spawn, since SpawnMyPlayer calls
            // probe.reflection; an object tagged reflection has to exist by now.
            probe = GameObject.FindGameObjectWithTag("reflection").GetComponent<Reflectionprobebake>();
            GameMaster.GM.pbase = pBase;
            GameMaster.GM.gmode = gMode;
            GameMaster.GM.player = gameObject;
            GameMaster.GM.myPlayer = this;
            GameMaster.GM.pc = pControl;
            GameMaster.GM.stat = stat;
            GameMaster.GM.thestats = pStat;
            GameMaster.GM.dman = dMan;
            GameMaster.GM.playerchat = playerChat;
            GameMaster.GM.sync = gameStateSync;
            GameMaster.GM.load.die();
        }
        // Both initializers run on every copy, remote ones included.
        gMode.initialize();
        gameStateSync.initializeLoadstates();
    }

    public void Changelayerbody()
    {
        // Scans the whole scene on each call, so it also relayers parts of players created
        // earlier; parts under a root tagged anything else keep their layer.
        GameObject[] bodies = GameObject.FindGameObjectsWithTag("Enemybody");
        foreach (GameObject body in bodies)
        {
            if (body.transform.root.tag == "Enemy")
            {
                body.layer = 13;
            }
        }
    }

    public void Changelayergun()
    {
        GameObject[] guns = GameObject.FindGameObjectsWithTag("Gun");

        foreach (GameObject gun in guns)
        {
            if (gun.transform.root.tag == "Enemy")
            {
                gun.layer = 13;
            }
        }
    }

    public override void OnStartLocalPlayer()
    {
        // Grants this client authority over its own player object.
        GetComponent<NetworkIdentity>().localPlayerAuthority = true;
    }

    private void Update()
    {
        if (!isLocalPlayer)
        {
            return;
        }
        // Checks the _GM field first, so nothing here touches GameMaster before it exists, then
        // keeps the name-camera listener off while it is on.
        if (GameMaster._GM != null && GameMaster.GM.namecamlistener.enabled == true)
        {
            GameMaster.GM.namecamlistener.enabled = false;

        }

        // Example: spawntimer 3 falls to zero after about three seconds and is clamped to 0. If
        // canspawn and GameMaster's startreadyforspawn are set, one spawn follows, and
        // canspawntimer blocks another until the timer is raised again.
        if (spawntimer > 0)
        {
            spawntimer -= 1f * Time.deltaTime;
            canspawntimer = false;
        }
        else if (spawntimer <= 0)
        {
            spawntimer = 0;
            if (canspawntimer == false && canspawn == true && GameMaster.GM.startreadyforspawn == true)
            {
                canspawntimer = true;
                SpawnMyPlayer();
            }
        }

    }

    public void findspawn()
    {
        // Rebuilds the list from every NetworkStartPosition in the scene; in FFA with none found,
        // spawnPoint keeps its previous value.
        spawnPoints.Clear();
        NetworkStartPosition[] foundSpawnPoints = FindObjectsOfType<NetworkStartPosition>();
        foreach (NetworkStartPosition foundSpawnPoint in foundSpawnPoints)
        {
            spawnPoints.Add(foundSpawnPoint);
        }
        if (spawnPoints.Count <= 0 && GameMaster.GM.mode != (int)GameMaster.gamemodes.FFA)
        {
            spawnPoint = GameMaster.GM.transform.position;
        }


    }

    public void spectatecamoff()
    {
        GameMaster.GM.standbyCamera.gameObject.SetActive(false);
        GameMaster.GM.chatCamera.gameObject.SetActive(true);
        GameMaster.GM.ChatText.gameObject.SetActive(true);
        camSwitch.MouseLock();
    }

    public void spectatecamon()
    {
        GameMaster.GM.standbyCamera.gameObject.SetActive(true);
        GameMaster.GM.chatCamera.gameObject.SetActive(true);
        GameMaster.GM.ChatText.gameObject.SetActive(true);
        camSwitch.MouseUnlock();
        // The name input panel is hidden only when no timed spawn is pending or the player may not
        // spawn.
        if (canspawntimer == true || canspawn == false)
        {
            GameMaster.GM.nameInputPanel.gameObject.SetActive(false);
        }
    }

    public void SpawnMyPlayer()
    {
        if (!isLocalPlayer)
        {
            return;
        }
        // Update sets canspawntimer true just before calling, so a timed spawn passes this check.
        if (canspawn == false && canspawntimer == false)
        {
            return;
        }
        probe.reflection();
        spectatecamoff();
        // There are three cases. With an empty list, a stored spawnPoint is kept. With entries, a
        // random one is picked; int Random.Range excludes its upper bound, so the index runs from
        // 0 to Count-1. With neither, findspawn refills the list and the spawn is retried in 0.1
        // s.
        if (spawnPoints.Count == 0 && spawnPoint != Vector3.zero)
        {

        }
        else if (spawnPoints.Count > 0)
        {
            spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Count)].transform.position;
        }
        else
        {
            findspawn();
            Invoke("SpawnMyPlayer", 0.1f);

            return;
        }

        // Vector3.zero means no spawn point only when none was found: a start position may stand
        // at the origin.
        if (spawnPoint != Vector3.zero || spawnPoints.Count > 0)
        {
            GetComponent<PlayerStats>().resetstats();
            // Asks the server to show the player; on a host the command runs at once, and
            // otherwise makevis runs here only after a network round trip.
            CallCmdmakevis();
              
            GetComponent<PlayerStats>().Death = false;
            // In the lobby after the first spawn, the player is lifted 250 units from where it
            // stands instead of being moved to spawnPoint.
            if (GameMaster.GM.Lobby == true && firstspawn == true)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + 250, transform.position.z);
            }
            else
            {
                transform.position = spawnPoint;
                firstspawn = true;
            }
            GameMaster.GM.stat.spawning();

        }
        else
        {
            SpawnMyPlayer();

        }

    }

    [Command]
    public void Cmdmakeinvis()
    {
        // Server side: relays the hide request to the clients as an RPC.
        CallRpcmakeinvis();
    }
    [ClientRpc]
    public void Rpcmakeinvis()
    {
        makeinvis();
    }

    public void makeinvis()
    {
        // alivenumber drops only once the round is spawn-ready, and only for a player shown, as
        // makevis raises it only for a player hidden: hiding a hidden player counts no death.
        if (GameMaster.GM.startreadyforspawn == true && _player.activeSelf)
        {
            GameMaster.GM.alivenumber--;
        }
        // Scripts and NetworkAnimator are switched off only on the local player; remote copies
        // just hide the body and controller.
        _player.SetActive(false);
        GetComponent<CharacterController>().enabled = false;

        if (isLocalPlayer == true)
        {
            foreach (MonoBehaviour script in scripts)
            {
                script.enabled = false;
            }
            GetComponent<NetworkAnimator>().enabled = false;
        }
    }


    [Command]
    public void Cmdmakevis()
    {
        // Server side: relays the show request to the clients, so makevis runs on each copy of
        // this player.
        CallRpcmakevis();
    }
    [ClientRpc]
    public void Rpcmakevis()
    {
        makevis();
    }
    public void makevis()
    {
        // Counting only a hidden player keeps repeated show calls from counting it twice.
        if (!_player.activeSelf)
        {
            GameMaster.GM.alivenumber++;
        }
        _player.SetActive(true);
        GetComponent<CharacterController>().enabled = true;
        if (isLocalPlayer == true)
        {
            // Cameras and music are turned on whenever playercam is not yet active and enabled.
            if (playercam.isActiveAndEnabled == false)
            {
                playercam.enabled = true;
                UIcam.enabled = true;
                if (music != null)
                {
                    music.SetActive(true);
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                script.enabled = true;
            }
            GetComponent<NetworkAnimator>().enabled = true;
            camSwitch.MouseLock();
        }
    }

    /// <summary>
    /// The local player starts hidden with its control scripts off until SpawnMyPlayer shows it;
    /// remote copies start shown.
    /// </summary>
    public void initializevis()
    {
        if (!isLocalPlayer)
        {
            _player.SetActive(true);
            GetComponent<CharacterController>().enabled = true;
        }
        else
        {
            _player.SetActive(false);
            GetComponent<CharacterController>().enabled = false;

            foreach (MonoBehaviour script in scripts)
            {
                script.enabled = false;
            }
            GetComponent<NetworkAnimator>().enabled = false;

        }
    }

    void UNetVersion()
    {

    }
    /// <summary>
    /// These handlers are registered by the static constructor and called for incoming messages.
    /// Each checks that it runs on the matching side, logging otherwise, and ignores the reader
    /// because these calls carry no arguments.
    /// </summary>
    protected static void InvokeCmdCmdmakeinvis(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command Cmdmakeinvis called on client.");
            return;
        }
        ((MyPlayer_Control)obj).Cmdmakeinvis();
    }
    protected static void InvokeCmdCmdmakevis(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command Cmdmakevis called on client.");
            return;
        }
        ((MyPlayer_Control)obj).Cmdmakevis();
    }
    /// <summary>
    /// On a host the command runs directly; a pure client writes a header, the registered id and
    /// this object's netId, then sends them on channel 0.
    /// </summary>
    public void CallCmdmakeinvis()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function Cmdmakeinvis called on server.");
            return;
        }
        if (base.isServer)
        {
            Cmdmakeinvis();
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)MyPlayer_Control.kCmdCmdmakeinvis);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        base.SendCommandInternal(networkWriter, 0, "Cmdmakeinvis");
    }
    public void CallCmdmakevis()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function Cmdmakevis called on server.");
            return;
        }
        if (base.isServer)
        {
            Cmdmakevis();
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)MyPlayer_Control.kCmdCmdmakevis);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        base.SendCommandInternal(networkWriter, 0, "Cmdmakevis");
    }
    protected static void InvokeRpcRpcmakeinvis(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC Rpcmakeinvis called on server.");
            return;
        }
        ((MyPlayer_Control)obj).Rpcmakeinvis();
    }
    protected static void InvokeRpcRpcmakevis(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC Rpcmakevis called on server.");
            return;
        }
        ((MyPlayer_Control)obj).Rpcmakevis();
    }
    /// <summary>
    /// Only the server may send this; the message goes to the clients observing this object.
    /// </summary>
    public void CallRpcmakeinvis()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function Rpcmakeinvis called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)MyPlayer_Control.kRpcRpcmakeinvis);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "Rpcmakeinvis");
    }
    public void CallRpcmakevis()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function Rpcmakevis called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)MyPlayer_Control.kRpcRpcmakevis);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "Rpcmakevis");
    }
    /// <summary>
    /// Registers the four handlers under their ids before any instance exists, so incoming commands
    /// and RPCs find them; the ids must match those the Call methods write.
    /// </summary>
    static MyPlayer_Control()
    {
        NetworkBehaviour.RegisterCommandDelegate(typeof(MyPlayer_Control), MyPlayer_Control.kCmdCmdmakeinvis, new NetworkBehaviour.CmdDelegate(MyPlayer_Control.InvokeCmdCmdmakeinvis));
        NetworkBehaviour.RegisterCommandDelegate(typeof(MyPlayer_Control), MyPlayer_Control.kCmdCmdmakevis, new NetworkBehaviour.CmdDelegate(MyPlayer_Control.InvokeCmdCmdmakevis));
        NetworkBehaviour.RegisterRpcDelegate(typeof(MyPlayer_Control), MyPlayer_Control.kRpcRpcmakeinvis, new NetworkBehaviour.CmdDelegate(MyPlayer_Control.InvokeRpcRpcmakeinvis));
        NetworkBehaviour.RegisterRpcDelegate(typeof(MyPlayer_Control), MyPlayer_Control.kRpcRpcmakevis, new NetworkBehaviour.CmdDelegate(MyPlayer_Control.InvokeRpcRpcmakevis));
        NetworkCRC.RegisterBehaviour("MyPlayer_Control", 0);
    }
    /// <summary>
    /// Ids that pair each message with its handler; sender and receiver must agree on them.
    /// </summary>
    private static int kCmdCmdmakeinvis = -583936254;
    private static int kRpcRpcmakeinvis = 2118099948;
    private static int kCmdCmdmakevis = 1179291655;
    private static int kRpcRpcmakevis = -346386575;

    /// <summary>
    /// This object has no synced state: serialization writes nothing and reports no change, and
    /// deserialization reads nothing.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return false;
    }
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {

    }
}
