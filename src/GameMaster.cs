/*
 * Runs the match loop for one scene as a singleton. Update counts roundTimer down and ends the
 * round through EndGame, or EndLobbyGame in the lobby. It then counts the result screen down
 * through endScreen and calls NextGame, which rotates to the next map and mode. Maps and modes are
 * switched in pairs, MapOff then MapChange and ModeOff then ModeChange; these turn scene objects
 * on and off, point the drone manager at the active map's DroneMaster, place the Spawnmaster and
 * respawn the local player. Network sync calls and passed votes reach the same switch methods, and
 * the fields mode, map, roundStart, gameOver and gamemodeon carry the round's phase between them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using Assets.Scripts.Networking.Hub;

public class GameMaster : MonoBehaviour   {

    /// <summary>
    /// Set by the first Awake to run and read through the GM property.
    /// </summary>
    public static GameMaster _GM;
    public HubManager hub;

    /// <summary>
    /// When true, SpawnMe respawns the player even if the player's own spawn state would have it
    /// skip.
    /// </summary>
    public bool startreadyforspawn;
    private bool initializemainframe;
    private bool playerInitialized;

    public int playernumber;
    /// <summary>
    /// In modes 1 and 2, a count of zero while players is not empty cuts the round short (see
    /// Update).
    /// </summary>
    public int alivenumber;
    public int myNymber;
    public AudioSource[] mapAudio;
    public GameObject[] multiPass;

    public int target = 1;
    public int lavatarget;
    public int invadertarget;
    public bool fireballsattack;
    /// <summary>
    /// The mode 2 early-end check in Update only runs once the lava object has risen to this
    /// height.
    /// </summary>
    public float maxlavaheight;

    public bool gameOver;
    /// <summary>
    /// Seconds left on the result screen: EndGame sets 60 and a passed map or mode vote sets 5.
    /// </summary>
    public float endScreen;

    public bool gamemodeon;
    /// <summary>
    /// Set to 1, 2 or 3 by ModeChange and back to 0 by EndGame and EndLobbyGame; Update, MapChange
    /// and Victory branch on it.
    /// </summary>
    public int mode;
    // mode 0 (no mode running, as after EndGame) is the free-for-all.
    public enum gamemodes { FFA = 0 }
    /// <summary>
    /// 1, 2 or 3 for NVMap, Taiyo or Monolith as set by MapChange, and 0 after a round ends.
    /// </summary>
    public int map;
    /// <summary>
    /// Raised once by each ModeChange and once by EndGame, so a finished round followed by NextGame
    /// adds two.
    /// </summary>
    private int roundnumber;
    public int playernumberarena;
    public bool cubedropping;

    public int fireballnumba;
    public float nextdrone;

    public bool mPass;
    public string clearance;
    public GameObject Platinumpass;

    public string pName;
    public ulong steamid;
    public bool nosteam;
    public bool arenabattle;
    public string player1;
    public string player2;

    public GameObject player;
    public PlayerBase pbase;
    public Gamemodes gmode;
    public MyPlayer_Control  myPlayer;
    public Player_Controller pc;
    public PlayerStats thestats;
    public Status stat;
    public DroneMiddleman dman;
    public GameStateSync sync;
    public DroneMaster dmaster;
    /// <summary>
    /// Reset to 0 whenever a vote passes, whenever ChangeMap or ChangeGame runs, and when a kick
    /// vote names a different player.
    /// </summary>
    public int Votecount;
    public Vote voter;
    public bool goahead;
    public Modeinfo modeinfo;
    public int modeforvote;
    public int mapforvote;
    /// <summary>
    /// Target of the running kick vote; a vote naming anyone else restarts the count.
    /// </summary>
    private string playerToKick;

    /// <summary>
    /// Keyed by player name. Its Count is the player count for every vote, and Victory needs pName
    /// to be a key.
    /// </summary>
    public Dictionary<string, int> Scores = new Dictionary<string, int>();
    public List<Transform> players = new List<Transform>();
    public List<Transform> lavalist = new List<Transform>();
    public List<Transform> invaderlist = new List<Transform>();
    public List<Transform> course = new List<Transform>();
    public List<Transform> fireballs = new List<Transform>();

    public Transform playerchat;
    public Transform nameInputPanel;
    public Transform sceneCam;
    public Transform standbyCamera;
    public Transform chatCamera;
    public Transform ChatText;

    public GameObject Chip;
    public GameObject thechip;
    public GameObject lava;
    public GameObject Goal;
    public GameObject Hill;
    public GameObject invasionportal;
    public GameObject Waypoint;

    public GameObject Arena;
    public GameObject Arenawall;

    public GameObject Deathcubedropper;

    public GameObject Fallensky;
    public Vector3 debrispos;
    public MonolithTriggerZone antigrav;
    public WalbreakMaster wallbreak;
    public Lava magma;
    public Reflectionprobebake probe;

    public GameObject Taiyo;
    public GameObject NVMap;
    public GameObject Monolith;
    public GameObject namecamstuff;
    public AudioListener namecamlistener;

    public GameObject GameOver_Canvas;
    public GameObject roundoverpanel;

    public Chat chatText;
    public bool Lobby;
    public bool TestScene;
    public PostProcessSettings postprocess;
    public int ArenaVictor;

    /// <summary>
    /// NextGame raises both toggles before using them, so the first NextGame picks map 3 (2 + 1)
    /// and mode 2 (1 + 1).
    /// </summary>
    private int modeToggle = 1;
    private int mapToggle = 2;

    /// <summary>
    /// Seconds left in the round; NextGame refills it from timeLimit.
    /// </summary>
    public float roundTimer = 600f;
    public float timeLimit = 600f;
    public bool roundStart = true;

    /// <summary>
    /// Seconds left on the banner that a passed mode vote starts, counted down in Update.
    /// </summary>
    public float changetimer;
    public Text changetimeUI;

    public Transform theWatchers;

    public Text scoreboard;

    public Loading load;

    /// <summary>
    /// The first instance keeps itself in _GM and any later one destroys its own GameObject. The
    /// chosen player name is the one later registered by updatenameplease and looked up in Scores
    /// by Victory.
    /// </summary>
    void Awake()
    {
        if (_GM == null)
        {
            _GM = this;
        }
        else
        {
            Destroy(gameObject);
        }

        load = GameObject.FindGameObjectWithTag("Loading").GetComponent<Loading>();

        // The Steam name when Steam runs, else the name the player entered at start-up, is the one
        // registered in the match.
        pName = SteamUnetMiddleman.steam != null && !SteamUnetMiddleman.steam.noclient ? SteamUnetMiddleman.steam.pname : PlayerPrefs.GetString("PlayerName");

        if (load != null)
        {
            load.gamemasterexists = true;
        }

    }

    /// <summary>
    /// Returns _GM even when it is null, after printing a message, so callers must cope with null.
    /// </summary>
    public static GameMaster GM
    {
        get
        {
            if (_GM == null)
            {
                print("Shieet _playerlist missing");
            }
            return _GM;
        }
    }

    /// <summary>
    /// Nothing runs until myPlayer has been assigned.
    /// </summary>
    void Update()
    {
        if (myPlayer == null)
        {
            return;
        }

        // Runs once, on the first frame in the "Mainframe" scene. Zeroing roundTimer makes the
        // end-of-round branch below fire on this same frame, provided the round block runs and
        // gameOver is false.
        if (!initializemainframe)
        {
            if (SceneManager.GetActiveScene().name == "Mainframe")
            {
                hub.CancelInvoke();

                roundTimer = 0f;

                initializemainframe = true;
            }
        }

        // Outside the lobby the round logic always runs; in the lobby it runs only while a mode is
        // on.
        if (!Lobby || gamemodeon)
        {

            // roundStart is false between EndGame and NextGame, so the timer holds at 0 on the
            // result screen.
            if (roundTimer > 0f && roundStart)
            {
                roundTimer -= 1f * Time.deltaTime;

                // The last 120 seconds; in mode 1 the cube dropper is started on each frame while
                // cubedropping is false.
                if (roundTimer <= 120f)
                {
                    if (mode == 1)
                    {
                        if (!cubedropping)
                        {
                            if (!Lobby)
                            {
                                Deathcubedropper.SetActive(true);
                                Deathcubedropper.GetComponent<Cubedropper>().drop();
                            }
                        }

                        // Everyone dead with players still listed: the timer drops to 1 so the
                        // round ends a second later. The roundTimer > 1 test keeps a shorter timer
                        // from being raised.
                        if (alivenumber <= 0 && roundTimer > 1f)
                        {
                            if (players.Count > 0)
                            {
                                roundTimer = 1f;
                            }
                        }
                    }
                }
            }

            // In the last 5 seconds the local player may no longer spawn.
            if (roundTimer <= 5f)
            {
                myPlayer.canspawn = false;
            }

            // gameOver keeps EndGame to one call per round. EndLobbyGame clears gamemodeon
            // instead, which drops the lobby out of this whole block.
            if (roundTimer <= 0f)
            {
                if (!gameOver)
                {
                    if (Lobby)
                    {
                        EndLobbyGame();
                    }
                    else
                    {
                        EndGame();
                    }
                }
            }

            // In the lobby endScreen is not counted down.
            if (endScreen > 0f)
            {
                if (!Lobby)
                {
                    endScreen -= 1f * Time.deltaTime;
                    Text roundoverpanelutxt = roundoverpanel.GetComponentInChildren<Text>(true);
                    roundoverpanelutxt.text = "Round is almost over " + endScreen.ToString("F2");
                }

                // After EndGame sets 60, NextGame runs 60 seconds later. A vote mid-round sets 5,
                // but roundStart is still true, so that countdown only feeds the panel text.
                if (endScreen <= 0f && !roundStart)
                {
                    NextGame();
                }
            }

            // On the first frame of the banner the mode info objects are hidden and the label
            // shown; the label is hidden again once the timer reaches 0.
            if (changetimer > 0f)
            {
                if (!Lobby)
                {
                    if (!changetimeUI.gameObject.activeSelf)
                    {
                        modeinfo.turnoffobjects();
                        changetimeUI.gameObject.SetActive(true);
                    }

                    changetimeUI.text = changetimer.ToString("0.00");
                    changetimer -= 1f * Time.deltaTime;
                    if (changetimer <= 0f)
                    {
                        changetimer = 0f;
                        if (changetimeUI.gameObject.activeSelf)
                        {
                            changetimeUI.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        // Cooldown only; this class counts it down but does not read it.
        if (nextdrone > 0f)
        {
            nextdrone -= 1f * Time.deltaTime;
        }

        // The same early end as in mode 1, but for mode 2 and only once the lava has reached
        // maxlavaheight.
        if (magma.magma.transform.position.y >= maxlavaheight)
        {
            if (mode == 2)
            {
                if (alivenumber <= 0 && roundTimer > 1f)
                {
                    if (players.Count > 0)
                    {
                        roundTimer = 1f;
                    }
                }
            }
        }
           
    }

    /// <summary>
    /// Needs goahead and a non-empty name. While pbase is missing it retries itself every 2
    /// seconds; once it registers the name and starts the mode, it clears goahead so it runs only
    /// once per request.
    /// </summary>
    public void updatenameplease()
    {
        if (!goahead || pName == string.Empty)
        {
            return;
        }
        
        if (pbase == null)
        {
            Invoke("updatenameplease", 2f);
            return;
        }

        pbase.RegisterPlayer(pName);

        gmode.starttimer();
        gmode.initialize();
        player.GetComponent<Customization>().initializeatstart();
        player.GetComponent<Equipment>().initializeatstart();

        goahead = false;
    }

    /// <summary>
    /// Pushes each stored score into the score panel; skipped in the lobby.
    /// </summary>
    public void InitializeScore()
    {
        if (Lobby)
        {
            return;
        }

        foreach (string username in Scores.Keys)
        {
            int score = Scores[username];
            pbase.updatescore(username, score);
        }
    }

    /// <summary>
    /// Applies a synced map number unless it is already current, this is a test scene or this is
    /// the lobby. MapOff must come first, because MapChange returns early when the target map
    /// object is already active.
    /// </summary>
    public void mapsync(int mapsync)
    {
        if (Lobby)
        {
            return;
        }

        if  (mapsync == map || TestScene)
        {
            return;
        }

        MapOff();
        MapChange(mapsync);
    }

    /// <summary>
    /// Applies a synced mode the same way; ModeOff first switches off the objects of the mode being
    /// left.
    /// </summary>
    public void modesync(int modetosync)
    {
        if (Lobby)
        {
            return;
        }

        if (modetosync == mode || TestScene)
        {
            return;
        }

        ModeOff();
        ModeChange(modetosync);
    }

    /// <summary>
    /// Once the vote passes, a 5-second countdown shows and ChangeMap runs 5 seconds later using
    /// mapforvote.
    /// </summary>
    public void VoteMapChange(int mapnumber)
    {
        if (Lobby)
        {
            return;
        }

        // Map, mode, next-game and kick votes all share Votecount. A vote passes once at least half
        // of the players have voted, so with 5 players 3 votes are needed, and with 0 or 1 player
        // every vote passes at once.
        Votecount += 1;

        // Every name in Scores counts as a player.
        int MapPlayerCount = Scores.Count;

        if (Votecount * 2 >= MapPlayerCount)
        {
            endScreen = 5f;
            mapforvote = mapnumber;
            Invoke("ChangeMap", 5f);
            Votecount = 0;
        }
    }

    /// <summary>
    /// Uses the same threshold as the map vote; passing also starts the 5-second changetimer banner
    /// and stores the mode for ChangeGame.
    /// </summary>
    public void VoteGameChange(int votemodenumber)
    {
        if (Lobby)
        {
            return;
        }

        Votecount += 1;

        int ModePlayerCount = Scores.Count;

        // Like the map vote, this one resets Votecount once it passes, so further votes within the
        // 5 seconds before ChangeGame runs don't schedule it again.
        if (Votecount * 2 >= ModePlayerCount)
        {
            endScreen = 5f;
            modeforvote = votemodenumber;
            changetimer = 5f;
            Invoke("ChangeGame", 5f);
            Votecount = 0;
        }
    }

    /// <summary>
    /// Called by name through Invoke; it reads mapforvote when it runs, not when the vote passed.
    /// </summary>
    public void ChangeMap()
    {
        if (Lobby)
        {
            return;
        }

        Votecount = 0;
        MapOff();
        MapChange(mapforvote);
    }

    /// <summary>
    /// Called by name through Invoke after a passed mode vote, with modeforvote as it stands at
    /// that time.
    /// </summary>
    public void ChangeGame()
    {
        if (Lobby)
        {
            return;
        }

        Votecount = 0;
        ModeOff();
        ModeChange(modeforvote);
    }

    /// <summary>
    /// This vote only moves the game on from the result screen, where roundStart is false after
    /// EndGame. Mid-round, a passed vote just resets the count and endScreen.
    /// </summary>
    public void VoteNextGame()
    {
        if (Lobby)
        {
            return;
        }

        Votecount += 1;

        int ModePlayerCount = Scores.Count;

        if (Votecount * 2 >= ModePlayerCount)
        {
            // Setting endScreen to 0 skips the rest of the result screen countdown, so the next
            // round starts now (Update only counts a result screen down while endScreen > 0).
            endScreen = 0f;
            Votecount = 0;
            if (!roundStart)
            {
                NextGame();
            }
        }
    }

    /// <summary>
    /// Lets the player spawn and spawns them, turns on the end timer and checks for a reward 2
    /// seconds later.
    /// </summary>
    public void PostGameStart()
    {
        myPlayer.canspawn = true;
        myPlayer.SpawnMyPlayer();

        modeinfo.EndTimerOn();

        Invoke("Victory", 2.0f);
    }


    /// <summary>
    /// Example: with 4 players a kick passes on the second vote (2 * 2 &gt;= 4); with 3 players it
    /// also needs two votes (1 * 2 &lt; 3). With 2 or fewer players it never passes.
    /// </summary>
    public void Kick(string username)
    {
        if (username != string.Empty)
        {
            if (username.Length > 9)
            {
                username = username.Substring(9); //remove "/kick on" this is because the user doesnt require to type in Kick onto the chat as it will be added automatically     
                                    
                // Every entry in Scores is checked; only the one equal to the name is a match.
                foreach (string name in Scores.Keys)
                {
                    if (username == name) //name checks between the usernames in scores and the user name input
                    {
                        if (playerToKick != username)
                        {
                            Votecount = 0;
                        }
                        
                        playerToKick = username; //this is to make sure that the vote redudancy is working
                        voter.kick(username);
                    }
                }

            }      
        }

        // A name that matches no player in Scores is no vote.
        if (playerToKick != username)
        {
            return;
        }

        Votecount += 1;

        int PlayerCount = Scores.Count; //counts the total players found in the lobby

        if (Votecount * 2 >= PlayerCount && PlayerCount > 2) //checks that at least half of all current players have voted yes. Also the PlayerCount has to be greater than two, so if two people the vote should not work
        {
            gmode.kickplayer(username); //kick player functioned called in GameMode script
            Votecount = 0; //player vote has reached the limited and this vote is no longer valid
        }
    
    }

    /// <summary>
    /// EndGame already ran ModeOff, so only the map is switched off here. The map changes before
    /// the mode while mode is still 0, so MapChange puts the Spawnmaster at ground level and
    /// ModeChange then raises it for mode 2.
    /// </summary>
    void NextGame()
    {
        roundTimer = timeLimit;

        gmode.starttimer();

        pbase.ResetScorePanel();

        endScreen = 0f;
        roundoverpanel.gameObject.SetActive(false);

        mapToggle += 1;
        // Rotates 1 to 2 to 3 and back to 1; for example 3 + 1 = 4 wraps to 1.
        if (mapToggle > 3)
        {
            mapToggle = 1;
        }
        MapOff();
        MapChange (mapToggle);

        modeToggle += 1;
        if (modeToggle > 3)
        {
            modeToggle = 1;
        }

        ModeChange(modeToggle);

        roundStart = true;

        GameOver_Canvas.SetActive(false);
        gameOver = false;
    }

    /// <summary>
    /// Runs once per round (gameOver guards it). It freezes the timer, shows the game-over canvas
    /// and a 60-second result screen, and blocks spawning until NextGame.
    /// </summary>
    void EndGame()
    {
        pbase.EndGameScore();

        // Clearing map does not switch the map object off; NextGame's MapOff does that.
        mode = 0;
        map = 0;

        roundTimer = 0f;
        roundStart = false;

        ModeOff();

        myPlayer.spectatecamon();

        GameOver_Canvas.SetActive(true);

        nameInputPanel.gameObject.SetActive(false);

        if (thechip != null)
        {
            thechip.SetActive(false);
        }

        myPlayer.CallCmdmakeinvis();

        endScreen = 60f;
        myPlayer.canspawn = false;
        roundoverpanel.gameObject.SetActive(true);
        roundnumber += 1;

        gmode.endtimer();

        gameOver = true;
    }

    /// <summary>
    /// Victory runs first, while mode still holds the finished mode, because it chooses the pass by
    /// mode and gives none for mode 0.
    /// </summary>
    void EndLobbyGame()
    {
        Victory();

        mode = 0;
        map = 0;

        roundTimer = 0f;
        roundStart = false;
        gamemodeon = false;
        pbase.roundtima.stop = true;

        ModeOff();


        gmode.CmdEndLobbyGame();
    }

    public void dronedestroy(NetworkInstanceId drone)
    {
        dman.destroydrone(drone);
    }

    /// <summary>
    /// Switches all three maps off, so the next MapChange finds its target inactive and goes ahead.
    /// </summary>
    void MapOff()
    {
        antigrav.startmoveback();
        NVMap.SetActive(false);
        Taiyo.SetActive(false);
        Monolith.SetActive(false);
    }

    /// <summary>
    /// Each case returns in the lobby or when its map is already active. Otherwise it activates the
    /// map, points the drone manager at that map's DroneMaster, clears map drones and respawns the
    /// player. Only map 1 spawns a drone here, and any number other than 1, 2 or 3 changes nothing.
    /// </summary>
    void MapChange(int mapnumber)
    {
        switch (mapnumber)
        {
            case 1:

                if (Lobby)
                {
                    return;
                }

                if (NVMap.activeSelf)
                {
                    return;
                }

                map = 1;
                NVMap.SetActive(true);
                dmaster = NVMap.GetComponent<DroneMaster>();
                dman.dmaster = dmaster;
                dman.killallMapdrones();
                dman.spawndrone();

                // Mode 2 lifts the Spawnmaster 200 units, the same height ModeChange uses for mode
                // 2.
                if (mode == 2)
                {
                    GameObject.FindGameObjectWithTag("Spawnmaster").transform.localPosition = new Vector3(0f, 200f, 0f);
                }
                else
                {
                    GameObject.FindGameObjectWithTag("Spawnmaster").transform.localPosition = new Vector3(0f, 0f, 0f);
                }

                probe.reflection();

                if (myPlayer != null)
                {
                    myPlayer.findspawn();
                }

                if (!playerInitialized)
                {
                    playerInitialized = true;
                }

                SpawnMe();

                break;

            case 2:

                if (Lobby)
                {
                    return;
                }

                if (Taiyo.activeSelf)
                {
                    return;
                }

                map = 2;
                Taiyo.SetActive(true);
                dmaster = Taiyo.GetComponent<DroneMaster>();
                dman.dmaster = dmaster;
                dman.killallMapdrones();

                if (mode == 2)
                {
                    GameObject.FindGameObjectWithTag("Spawnmaster").transform.localPosition = new Vector3(0f, 200f, 0f);
                }
                else
                {
                    GameObject.FindGameObjectWithTag("Spawnmaster").transform.localPosition = new Vector3(0f, 0f, 0f);
                }

                probe.reflection();

                if (myPlayer != null)
                {
                    myPlayer.findspawn();
                }

                if (!playerInitialized)
                {
                    playerInitialized = true;
                }


                SpawnMe();
                break;

            case 3:
               
                if (Lobby)
                {
                    return;
                }

                if (Monolith.activeSelf)
                {
                    return;
                }

                map = 3;
                Monolith.SetActive(true);
                dmaster = Monolith.GetComponent<DroneMaster>();
                dman.dmaster = dmaster;
                dman.killallMapdrones();

                if (mode == 2)
                {
                    GameObject.FindGameObjectWithTag("Spawnmaster").transform.localPosition = new Vector3(0f, 200f, 0f);
                }
                else
                {
                    GameObject.FindGameObjectWithTag("Spawnmaster").transform.localPosition = new Vector3(0f, 0f, 0f);
                }

                probe.reflection();

                if (myPlayer != null)
                {
                    myPlayer.findspawn();
                }

                if (!playerInitialized)
                {
                    playerInitialized = true;
                }


                SpawnMe();
                break;

        }
    }

    /// <summary>
    /// Switches off the objects of every mode at once, whichever one was running; the mode field is
    /// left as it is.
    /// </summary>
    public void ModeOff()
    {
        dman.killallAttackdrones();
      
        invasionportal.SetActive(false);
        magma.onoff = false;

        if (Lobby)
        {
            Waypoint.SetActive(false);
        }
        if (!Lobby)
        {
            Goal.GetComponent<TouchdownGoal>().onoff = false;          
            Fallensky.GetComponent<Fallenskydebris>().debrisoff();
        }

    }

    /// <summary>
    /// Each case turns the mode on, restarts the round timer panel, sets mode, places the
    /// Spawnmaster and respawns the local player. Numbers other than 1, 2 or 3 do nothing.
    /// </summary>
    void ModeChange(int modenumber)
    {
        switch (modenumber)
        {
            case 1:
                if (modenumber == 1)
                {
                    // The 30-second delay matches the warning shown to the player.
                    gmode.Invoke("checkinvader", 30f);
                    player.GetComponent<Wallet>().warning("Drones invading in 30 seconds");

                    pbase.roundtima.stop = false;
                    gamemodeon = true;
                    invasionportal.SetActive(true);

                    mode = 1;
                    roundnumber += 1;
                    // Reset to ground level, since a previous mode 2 may have left it raised.
                    GameObject.FindGameObjectWithTag("Spawnmaster").transform.localPosition = new Vector3(0f, 0f, 0f);
                    modeinfo.Dm();

                    if (myPlayer != null)
                    {
                        myPlayer.findspawn();
                    }

                    SpawnMe();
                    gmode.Invoke("findtarget", 1.0f);

                    if (thechip != null)
                    {
                        thechip.SetActive(false);
                    }
                }
                break;

            case 2:
                if (modenumber == 2)
                {
                    gmode.StartFireAndUpload();
                    gamemodeon = true;
                    pbase.roundtima.stop = false;
                    mode = 2;
                    roundnumber += 1;
                    // Players spawn 200 units up in mode 2, the same offset MapChange uses when
                    // mode is 2.
                    GameObject.FindGameObjectWithTag("Spawnmaster").transform.localPosition = new Vector3(0f, 200f, 0f);
                    magma.onoff = true;        
                    modeinfo.lava();

                    if (myPlayer != null)
                    {
                        myPlayer.findspawn();
                    }

                    SpawnMe();
                    gmode.Invoke("findtarget", 1.0f);

                    if (thechip != null)
                    {
                        thechip.SetActive(false);
                    }
                }
                break;

            case 3:
                if (modenumber == 3)
                {
                    gmode.StartGoal();

                    gamemodeon = true;
                    pbase.roundtima.stop = false;
                    Fallensky.GetComponent<Fallenskydebris>().debrison();       
                    mode = 3;
                    roundnumber += 1;
                    GameObject.FindGameObjectWithTag("Spawnmaster").transform.localPosition = new Vector3(0f, 0f, 0f);
                    Goal.GetComponent<TouchdownGoal>().onoff = true;
                    modeinfo.data();
                    // The chip is placed before the player's spawn point is found.
                    SpawnChip();

                    if (myPlayer != null)
                    {
                        myPlayer.findspawn();
                    }

                    SpawnMe();
                }
                break;
        }
    }

    /// <summary>
    /// Reuses a chip found by its tag and keeps it in thechip; otherwise it builds one at
    /// gmode.chipspawn and gives it the pbase reference.
    /// </summary>
    private void SpawnChip()
    {
        GameObject currentchip = GameObject.FindGameObjectWithTag("Chip");

        if (currentchip == null)
        {
            //spawn chip
            GameObject newchip =  Instantiate(Chip, gmode.chipspawn, Quaternion.identity);
            newchip.SetActive(true);
            newchip.GetComponentInChildren<Touchdownchip>().pbase = pbase;
            thechip = newchip;
        }
        else
        {
            currentchip.SetActive(true);
            thechip = currentchip;
        }

        // Clients get the chip position 2 seconds later, through a call made by name.
        gmode.Invoke("UpdateClientsPos", 2f);
    }


    public void dronescoring(int deaddrones)
    {
        pbase.registerdronepoints(deaddrones);
    }

    /// <summary>
    /// The reward needs at least 1000 points and a running mode. For example, a score of 1250 in
    /// mode 2 spawns multiPass[1] 2 units in front of the player.
    /// </summary>
    public void Victory()
    {
        int victorypass = 1000;

        int score = GM.Scores[pName];

        if (score >= victorypass)
        {
            if (mode != 0)
            {
                Vector3 pos = player.transform.position + (player.transform.forward * 2f); 
                // multiPass is indexed by mode - 1, so it needs one entry for each of modes 1 to
                // 3.
                GameObject win = Instantiate(multiPass[mode - 1], pos, Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// passnumba is 1-based: 1 spawns multiPass[0].
    /// </summary>
    public void AnonReward(int passnumba)
    {
        Vector3 pos = player.transform.position + (player.transform.forward * 2f);
        GameObject win = Instantiate(multiPass[passnumba-1], pos, Quaternion.identity);
      
    }

    /// <summary>
    /// The parameter hides the mode field, which this call leaves unchanged.
    /// </summary>
    public void activatemode(int mode)
    {
        gmode.activatemode(mode);
        myPlayer.firstspawn = false;
    }

    /// <summary>
    /// Skips only when all three hold: no start override, the spawn timer has run out and spawning
    /// is off. After EndGame, for example, canspawn is false, so the player stays down unless
    /// startreadyforspawn is set.
    /// </summary>
    public void SpawnMe()
    {
        if (!startreadyforspawn && myPlayer.spawntimer <= 0f && !myPlayer.canspawn)
        {
            return;
        }

        myPlayer.makeinvis();
        myPlayer.spawntimer = 3f;
        myPlayer.canspawn = true;
    }

    /// <summary>
    /// Locks input, camera switching, chat and the crosshair; blockalloff undoes each of these.
    /// </summary>
    public void blockall()
    {
        pc.inescape = true;
        pc.camswitch.enabled = false;
        chatCamera.gameObject.SetActive(false);
        playerchat.gameObject.SetActive(false);
        player.GetComponent<Shoot>().Crosshairs.gameObject.SetActive(false);
        stat.inescape = true;
    }

    public void blockalloff()
    {
        pc.inescape = false;
        pc.camswitch.enabled = true;
        chatCamera.gameObject.SetActive(true);
        playerchat.gameObject.SetActive(true);
        // Restoring the chat camera alone is not enough; the chat's own visibility is refreshed as
        // well.
        chatText.chatvisibility();
        player.GetComponent<Shoot>().Crosshairs.gameObject.SetActive(true);
        stat.inescape = false;
    }

    public void voteend()
    {
        voter.voteendgame();
    }

    public void watchersOn()
    {
        theWatchers.gameObject.SetActive(true);  
    }

    public void watchersOff()
    {
        theWatchers.gameObject.SetActive(false);
    }

}
