/*
 * Runs the game modes on each networked player object: the touchdown chip and goal, the lava hill
 * with fireball waves, invader drones, the course, and arena duels. Most actions go from a client
 * through a [Command] to the server, then through a [ClientRpc] to every copy of this player on
 * every client. Each Rpc changes the shared state on GameMaster.GM (mode, timers, player lists,
 * target) on its own client, so all clients end up the same. Some loops run themselves again with
 * Invoke (initialize, findtarget, UpdateClientsPos). isLocalPlayer checks inside Rpcs keep
 * spawning, arrows and the local mode to the owner's copy, while the other clients show a coloured
 * mode marker.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;


public class Gamemodes : NetworkBehaviour {
	public PlayerBase pbase;
	public PlayerStats pstats;
	public DroneMiddleman dman;
	public Pointyarrow pointypoint;
	public Transform Pointyarrow;
	/// <summary>
	/// While true, UpdateClientsPos stops sending the chip's pose to clients.
	/// </summary>
	public bool pickedupchip;
	/// <summary>
	/// Half-width of the square the chip respawns in. The int Random.Range excludes its maximum, so
	/// with 50, x and z fall in -50..49.
	/// </summary>
	public int range = 50;
	/// <summary>
	/// Grows with frame time while the course is running, and is forced back to 1 on every frame
	/// the player is at or below height 11.
	/// </summary>
	public float floortouchtimer;
	public bool coursestart;
	public GameObject[] goalspawn;
	public GameObject[] hillspawn;
	public GameObject[] fireballspawn;
	int fireballstospawn;
	/// <summary>
	/// Scratch index shared by every random spawn-point pick in this class.
	/// </summary>
	int index;
	public Transform modemarkerBlue;
	public Transform modemarkerRed;
	public Transform modemarkerPurple;
	/// <summary>
	/// Only the y component is read, as the chip's drop height.
	/// </summary>
	public Vector3 chipspawn = new Vector3 (0,300,0);
	public GameObject arena;
	public GameObject Lavawin;
	public GameObject Timetrialwin;
	public GameObject Invaderwin;
	public bool initialized;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(GameMaster._GM == null){
			return;
		}
		// In the test scene, once the round timer runs out with a mode active, the local player
		// tears the mode down and calls Victory. Clearing gamemodeon stops this block from running
		// again on the next frame.
		if(GameMaster.GM.TestScene && GameMaster.GM.roundTimer <= 0 && GameMaster.GM.gamemodeon && isLocalPlayer){
			Cmdmodemarkeroff();
			GameMaster.GM.mode = 0;
			GameMaster.GM.lava.GetComponent<Lava>().onoff = false;
			dman.killallAttackdrones();
			if(GameMaster.GM.Waypoint){
				GameMaster.GM.Waypoint.SetActive(false);
			}
			coursestart = false;
			GameMaster.GM.gamemodeon = false;
			pbase.roundtima.stop = true;
			GameMaster.GM.roundTimer = 0;
			GameMaster.GM.Victory();
		}
		if(coursestart){
			floortouchtimer += 1*Time.deltaTime;
			if(transform.position.y <= 11){
				floortouchtimer = 1;
			}
		}
	}

	/// <summary>
	/// Retries every 0.5s until GameMaster and its player exist. initialized is set only when the
	/// call reaches Cmdinitialize, so later calls do nothing.
	/// </summary>
	public void initialize(){
		if(initialized){
			return;
		}
		if(GameMaster._GM == null){
			Invoke("initialize", 0.5f);
			return;
		}
		if(GameMaster.GM.player == null){
			Invoke("initialize", 0.5f);
			return;
		}
		// && binds tighter than ||, so in the lobby or the test scene only the server goes on.
		if(GameMaster.GM.Lobby && !isServer || GameMaster.GM.TestScene && !isServer){
			return;
		}
		initialized = true;
		Cmdinitialize();
	}
	[Command] public void Cmdinitialize(){
		// Map 0 with mode 0 counts as unset, and clients are sent map 2 and mode 1 instead.
		if (GameMaster.GM.map == 0 && GameMaster.GM.mode == 0){
			Rpcinitialize (2, 1);
		} else {
			Rpcinitialize (GameMaster.GM.map, GameMaster.GM.mode);
		}
	}
	[ClientRpc] public void Rpcinitialize(int map, int mode){
		if(GameMaster.GM.player == null){
			return;
		}
		// Skips mapsync and modesync when this client already has the map and mode.
		if(GameMaster.GM.map == map && GameMaster.GM.mode == mode){
			return;
		}
		GameMaster.GM.mapsync(map);
		GameMaster.GM.modesync(mode);
	}


	public void endtimer(){
		if (!isServer) {return;}
		CmdStartendtimer (GameMaster.GM.endScreen);
	}

	public void starttimer(){
		if (!isServer) {return;}
		CmdStartCountdown (GameMaster.GM.roundTimer);
	}

	[Command] public void CmdStartCountdown(double CountdownTimerStart){
		if (!isServer) {return;}
		RpcStartCountdown (CountdownTimerStart);
	}

	/// <summary>
	/// The local timer only moves down. If 120 is sent while the local value is 118, it stays 118.
	/// If 100 is sent, it becomes 100. roundStart is set only when time remains.
	/// </summary>
	[ClientRpc] public void RpcStartCountdown(double CountdownTimerStart){
		if (CountdownTimerStart > GameMaster.GM.roundTimer) {
			CountdownTimerStart = GameMaster.GM.roundTimer;
		}
		if (CountdownTimerStart <= GameMaster.GM.roundTimer) {
			GameMaster.GM.roundTimer = (float)CountdownTimerStart;
		}
		if (GameMaster.GM.roundTimer > 0) {
			GameMaster.GM.roundStart = true;
		}
	}

	[Command] public void CmdStartendtimer(double endTimerStart){
		if (!isServer) {return;}
		RpcStartendtimer (endTimerStart);
	}

	/// <summary>
	/// Same rule as the countdown, keeping the smaller value. When the sent value is larger, the
	/// client sends its own smaller value back through the server.
	/// </summary>
	[ClientRpc] public void RpcStartendtimer(double endTimerStart){
		if (endTimerStart > GameMaster.GM.endScreen) {
			endTimerStart = GameMaster.GM.endScreen;
			CmdStartendtimer (endTimerStart);
		}
		if (endTimerStart <= GameMaster.GM.endScreen) {
			GameMaster.GM.endScreen = (float)endTimerStart;
		}
	}

	/// <summary>
	/// Server-only loop that runs every second and retries while no players are listed. Outside the
	/// lobby it draws 1..Count, because the int maximum is excluded. Rpcfindtarget then subtracts
	/// 1, so with 3 players the target is 0..2.
	/// </summary>
	public void findtarget(){
		if(!isServer){
			return;
		}
		if(GameMaster.GM.players.Count == 0){
			Invoke("findtarget", 1f);
			return;
		}
		if(!GameMaster.GM.Lobby){
			// The tick count is cast to int before being used as the seed.
			UnityEngine.Random.seed = (int) System.DateTime.Now.Ticks;
			Cmdfindtarget(UnityEngine.Random.Range(1,GameMaster.GM.players.Count+1));
		} else {
			if(GameMaster.GM.mode == 1){
				Cmdfindtarget(UnityEngine.Random.Range(1,GameMaster.GM.invaderlist.Count));
			}
			if(GameMaster.GM.mode == 2){
				Cmdfindtarget(UnityEngine.Random.Range(1,GameMaster.GM.lavalist.Count));
			}
			if(GameMaster.GM.mode == 3){
				Cmdfindtarget(UnityEngine.Random.Range(1,GameMaster.GM.course.Count));
			}
		}
		Invoke("findtarget", 1f);
	}

	[Command] public void Cmdfindtarget(int numba){
		Rpcfindtarget (numba);
	}

	[ClientRpc] public void Rpcfindtarget(int numba){
		numba--;
		GameMaster.GM.target = numba;
	}

//facilitate goal touchdown
	public void StartGoal(){
		CmdStartGoal ();
	}

	[Command] public void CmdStartGoal(){
		RpcStartGoal ();
	}

	/// <summary>
	/// Only the host's own player object picks the goal spawn, so one random position is chosen and
	/// sent to everyone.
	/// </summary>
	[ClientRpc] public void RpcStartGoal(){
		if (isLocalPlayer) {
			if (isServer) {
				goalspawn = GameObject.FindGameObjectsWithTag ("Goalspawn");
				index = UnityEngine.Random.Range (0, goalspawn.Length);
				Vector3 area = goalspawn [index].transform.position;
				Cmdmovegoaltoarea (area);
			}
		}
	}

	[Command] public void Cmdmovegoaltoarea(Vector3 area){
		Rpcmovegoaltoarea (area);
	}


	/// <summary>
	/// Every client moves the goal, but only the owner points its arrow at it.
	/// </summary>
	[ClientRpc] public void Rpcmovegoaltoarea(Vector3 area){
		if (isLocalPlayer) {
			pointypoint.objective = GameMaster.GM.Goal.transform;
			Pointyarrow.gameObject.SetActive (true);
		}
		GameMaster.GM.Goal.GetComponent<TouchdownGoal> ().movetoarea (area);
	}
//facilitate MoveTo chip
	public void UpdateClientsPos(){
		if(!isServer){
			return;
		}
		if(!pickedupchip){
			RpcSyncedPos (GameMaster.GM.thechip.transform.position, GameMaster.GM.thechip.transform.rotation);
		}
		Invoke ("UpdateClientsPos", 2);
	}

	[ClientRpc] public void RpcSyncedPos(Vector3 syncedPos, Quaternion syncedRotation){
		GameMaster.GM.thechip.transform.position = syncedPos;
		GameMaster.GM.thechip.transform.rotation = syncedRotation;
	}
//Attackvirus
	public void VirusAttack (int playerindex){
		CmdVirusAttack (playerindex);
	}

	[Command] public void CmdVirusAttack (int playerindex){
		RpcVirusAttack (playerindex);
	}

	[ClientRpc] public void RpcVirusAttack(int playerindex){
		AttackVirus av = GameMaster.GM.thechip.GetComponentInChildren<Touchdownchip>().virusprotocol;
		av.attackprotocol(playerindex);
	}

//move goal area moveto new spawnpoint
	public void movegoalarea(){
		Cmdmovegoalarea ();
	}
	
	/// <summary>
	/// Runs on the server, using the goalspawn array that RpcStartGoal filled on the host.
	/// </summary>
	[Command] public void Cmdmovegoalarea(){
		index = UnityEngine.Random.Range(0,goalspawn.Length);
		Vector3 area = goalspawn[index].transform.position;
		Rpcmovegoalarea (area);
	}
//Detach Chip
	public void detach(){
		Cmddetach ();
	}

	[Command] public void Cmddetach(){
		Rpcdetach ();
	}

	/// <summary>
	/// If the cached chip reference is null, it is found by tag and stored on GM before detaching.
	/// </summary>
	[ClientRpc] public void Rpcdetach(){
		if (GameMaster.GM.thechip == null) {
			GameMaster.GM.thechip = GameObject.FindGameObjectWithTag ("Chip");
			GameMaster.GM.thechip.GetComponentInChildren<Touchdownchip> ().detatch ();
		} else {
			GameMaster.GM.thechip.GetComponentInChildren<Touchdownchip> ().detatch ();
		}
	}
//Attach Chip
	public void attach(int grabber){
		Cmdattach (grabber);
	}

	[Command] public void Cmdattach (int grabber){
		Rpcattach (grabber);
	}

	[ClientRpc] public void Rpcattach (int grabber){
		GameMaster.GM.thechip.GetComponentInChildren<Touchdownchip> ().attach (grabber);
	}

//Chip touchDown move to new spawnpoint
	public void movechiparea(){
		Cmdmovechiparea ();
	}
	
	/// <summary>
	/// The server picks x and z in [-range, range) at the chipspawn height. It moves its own chip,
	/// then sends the same position so every client uses one spot.
	/// </summary>
	[Command] public void Cmdmovechiparea(){
		Vector3 area = new Vector3 (UnityEngine.Random.Range(-range, range), chipspawn.y, UnityEngine.Random.Range(-range, range));
		if (GameMaster.GM.thechip == null) {
			GameMaster.GM.thechip = GameObject.FindGameObjectWithTag ("Chip");
			GameMaster.GM.thechip.GetComponentInChildren<Touchdownchip> ().moveto (area);
		} else {
			GameMaster.GM.thechip.GetComponentInChildren<Touchdownchip> ().moveto (area);
		}
		Rpcmovechiparea (area);
	}

	[ClientRpc] public void Rpcmovechiparea(Vector3 area){
		if (GameMaster.GM.thechip == null) {
			GameMaster.GM.thechip = GameObject.FindGameObjectWithTag ("Chip");
			GameMaster.GM.thechip.GetComponentInChildren<Touchdownchip> ().moveto (area);
		} else {
			GameMaster.GM.thechip.GetComponentInChildren<Touchdownchip> ().moveto (area);
		}
	}
	
	/// <summary>
	/// Returns on every non-server client, so only the host moves the goal and clears hasscored.
	/// </summary>
	[ClientRpc] public void Rpcmovegoalarea(Vector3 area){
		if(!isServer){
			return;
		}
		GameMaster.GM.Goal.GetComponent<TouchdownGoal> ().movetoarea (area);
		GameMaster.GM.Goal.GetComponent<TouchdownGoal> ().hasscored = false;
	}

//move debris around
	public void debrispos(){
		// Only non-server clients create an offset. The int Random.Range gives X and Z in -5..4.
		if (!isServer) {
			float X = UnityEngine.Random.Range(-5, 5);
			float Z = UnityEngine.Random.Range(-5, 5);
			Vector3 pos = new Vector3 (X, 0, Z);
			Cmddebrispos (pos);
		}
	}

	[Command] public void Cmddebrispos(Vector3 pos){
		Rpcdebrispos (pos);
	}

	[ClientRpc] public void Rpcdebrispos(Vector3 pos){
		GameMaster.GM.debrispos = pos;
	}
//lava fireballs/hill is here
	public void StartFireAndUpload(){
		CmdStartFireAndUpload ();
	}

	[Command] public void CmdStartFireAndUpload(){
		RpcStartFireAndUpload ();
	}

	/// <summary>
	/// Every client stores the fireball and hill spawn points before the hill move is requested.
	/// </summary>
	[ClientRpc] public void RpcStartFireAndUpload(){
		fireballspawn = GameObject.FindGameObjectsWithTag ("Fireballspawn");
		hillspawn = GameObject.FindGameObjectsWithTag ("Hillspawn");

		Cmdmovehilltoarea ();
	}

	[Command] public void Cmdmovehilltoarea(){
		// Hands off to GM.gmode's instance, not this one.
		GameMaster.GM.gmode.movehillarea ();
	}

	/// <summary>
	/// Draws random hill spawns again and again until one is at or above the lava surface. It then
	/// sends that position and clears all fireballs.
	/// </summary>
	public void movehillarea(){
		if(!isServer){
			return;
		}
		index = UnityEngine.Random.Range(0, hillspawn.Length);
		float lavalevel = GameMaster.GM.lava.transform.position.y;
		if(hillspawn[index].transform.position.y < lavalevel){
			movehillarea();
			return;
		}
		Vector3 area = hillspawn[index].transform.position;
		Rpcmovehilltoarea (area);
		KillAllFireBalls();
	}

	/// <summary>
	/// Destroys every tracked fireball first and clears the list afterwards, so the list is never
	/// changed during the loop. Then it resets the attack flag.
	/// </summary>
	public void KillAllFireBalls(){
		foreach(Transform fireball in GameMaster.GM.fireballs){
			Destroy(fireball.gameObject);
		}
		GameMaster.GM.fireballs.Clear();
		GameMaster.GM.fireballsattack = false;
	}

	public void fireballwavespawn(){
		// Returns only when the mode is off and also not lava, so it runs if either holds.
		if(!GameMaster.GM.gamemodeon && GameMaster.GM.mode != 2){
			return;
		}
		fireballstospawn = UnityEngine.Random.Range(2,7);
		// Spawns 2..6 fireballs per player. For example, 4 × 3 players gives 12.
		fireballstospawn = Mathf.RoundToInt(fireballstospawn * GameMaster.GM.players.Count);
		spawnfireballs(fireballstospawn);
	}


	/// <summary>
	/// Recursive, one fireball per call. Each one gets its own spawn point, a speed of 2500..3499
	/// and a rotate value of 1..3.
	/// </summary>
	public void spawnfireballs(int numba){
		if(!GameMaster.GM.gamemodeon && GameMaster.GM.mode != 2){
			return;
		}
		index = UnityEngine.Random.Range(0, fireballspawn.Length);
		Vector3 firearea = fireballspawn[index].transform.position;
		float Dronespeed = UnityEngine.Random.Range(2500, 3500);
		int randomrotate = UnityEngine.Random.Range(1,4);
		spawnfireball(firearea,Dronespeed,randomrotate);
		numba--;
		if(numba > 0){
			spawnfireballs(numba);
		}
	}

	[ClientRpc] public void Rpcmovehilltoarea(Vector3 area){
		if(isLocalPlayer){
			pointypoint.objective = GameMaster.GM.Hill.transform;
			Pointyarrow.gameObject.SetActive (true);
		}
		GameMaster.GM.Hill.GetComponent<Hill>().movetoarea(area);
	}

	public void spawnfireball(Vector3 firearea,float Dronespeed, int randomrotate){
		Cmdspawnfireball (firearea,Dronespeed,randomrotate);
	}

	[Command] public void Cmdspawnfireball(Vector3 firearea,float Dronespeed, int randomrotate){
		Rpcspawnfireball (firearea,Dronespeed,randomrotate);
	}

	
	[ClientRpc] public void Rpcspawnfireball(Vector3 firearea,float Dronespeed, int randomrotate){
		// Each client keeps its own count and stops spawning once it goes past 15 × alivenumber.
		if(GameMaster.GM.fireballnumba <= 15 * GameMaster.GM.alivenumber){
			GameMaster.GM.fireballnumba++;
			GameMaster.GM.lava.GetComponent<Lava>().spawnballs(firearea,Dronespeed,randomrotate);
		}
	}

//Activate other gamemodes
	public void checkinvader(){
		if(GameMaster.GM.mode == 1){
			dman.dronewavenumba = 12;
			dman.startspawn();
		}
	}

	/// <summary>
	/// Only the owner can start a mode, and only when no round timer is running.
	/// </summary>
	public void activatemode(int mode){
		if(!isLocalPlayer){
			return;
		}
		if(GameMaster.GM.roundTimer > 0){
			return;
		}
		if(mode == 1){
			Cmdinvader();
		}
		if(mode == 2){
			Cmdotherlavamode();
		}
		if(mode == 3){
			Cmdcourse();
		}
	}


	[Command] public void Cmdotherlavamode(){
		Rpcotherlavamode();
	}

	[Command] public void Cmdinvader(){
		Rpcinvader();
	}

	[Command] public void Cmdcourse(){
		Rpccourse();
	}

	/// <summary>
	/// The owner switches to mode 1, adds its name to invaderlist on all clients, zeroes its score,
	/// starts a 600s round and starts the drone waves. Other clients show a purple marker on this
	/// player.
	/// </summary>
	[ClientRpc] public void Rpcinvader(){
		if(isLocalPlayer){
			Invoke("findtarget",1f);
			GameMaster.GM.mode = 1;
			Cmdnametolist(1,gameObject.name);
			GameMaster.GM.Scores[gameObject.name] = 0;
			GameMaster.GM.gamemodeon = true;
			GameMaster.GM.roundStart = true;
			GameMaster.GM.roundTimer = 600;
			dman.invasionmode = true;
			dman.dronewavenumba = 12;
			dman.startspawn();
			GameMaster.GM.invasionportal.SetActive(true);
			pbase.roundtima.stop = false;
			if(GameMaster.GM.myPlayer != null){
				GameMaster.GM.myPlayer.findspawn();
			}
			GameMaster.GM.SpawnMe();
		}else{
			modemarkerBlue.gameObject.SetActive(false);
			modemarkerRed.gameObject.SetActive(false);
			modemarkerPurple.gameObject.SetActive(true);
		}
	}

	[ClientRpc] public void Rpcotherlavamode(){
		// Spawn lists are refreshed on every client before the owner asks for the hill move.
		hillspawn = GameObject.FindGameObjectsWithTag ("Hillspawn");
		fireballspawn = GameObject.FindGameObjectsWithTag ("Fireballspawn");
		if(isLocalPlayer){
			GameMaster.GM.mode = 2;
			Cmdnametolist(2,gameObject.name);
			GameMaster.GM.Scores[gameObject.name] = 0;
			GameMaster.GM.lava.GetComponent<Lava>().onoff = true;
			pointypoint.objective = GameMaster.GM.Hill.transform;
			GameMaster.GM.gamemodeon = true;
			GameMaster.GM.roundStart = true;
			GameMaster.GM.gmode.Cmdmovehilltoarea();
			GameMaster.GM.roundTimer = 600;
			pbase.roundtima.stop = false;
			Invoke("findtarget",1f);
			if(GameMaster.GM.myPlayer != null){
				GameMaster.GM.myPlayer.findspawn();
			}
			GameMaster.GM.SpawnMe();
		}else{
			modemarkerBlue.gameObject.SetActive(false);
			modemarkerRed.gameObject.SetActive(true);
			modemarkerPurple.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same setup as the other modes, but it turns on the waypoint and starts the floor-touch timer
	/// used in Update.
	/// </summary>
	[ClientRpc] public void Rpccourse(){
		if(isLocalPlayer){
			GameMaster.GM.mode = 3;
			Cmdnametolist(3,gameObject.name);
			GameMaster.GM.Scores[gameObject.name] = 0;
			GameMaster.GM.gamemodeon = true;
			GameMaster.GM.roundStart = true;
			GameMaster.GM.roundTimer = 600;
			GameMaster.GM.Waypoint.SetActive(true);
			coursestart = true;
			if(GameMaster.GM.myPlayer != null){
				GameMaster.GM.myPlayer.findspawn();
			}
			GameMaster.GM.SpawnMe();
		}else{
			modemarkerBlue.gameObject.SetActive(true);
			modemarkerRed.gameObject.SetActive(false);
			modemarkerPurple.gameObject.SetActive(false);
		}
	}

	[Command] public void CmdEndLobbyGame(){
		RpcEndLobbyGame ();
	}

	[ClientRpc] public void RpcEndLobbyGame(){
		modemarkerBlue.gameObject.SetActive(false);
		modemarkerRed.gameObject.SetActive(false);
		modemarkerPurple.gameObject.SetActive(false);
	}

	[Command] public void Cmdnametolist(int mode, string name){
		Rpcnametolist(mode, name);
	}

	/// <summary>
	/// Players are looked up by object name, so the name must match exactly one live object on each
	/// client.
	/// </summary>
	[ClientRpc] public void Rpcnametolist(int mode, string name){
		if(mode == 1){
			Transform player = GameObject.Find(name).transform;
			GameMaster.GM.invaderlist.Add(player);
		}
		if(mode == 2){
			Transform player = GameObject.Find(name).transform;
			GameMaster.GM.lavalist.Add(player);
		}
		if(mode == 3){
			Transform player = GameObject.Find(name).transform;
			GameMaster.GM.course.Add(player);
		}
	}
	
	[Command] public void Cmdmodemarkeroff(){
		Rpcmodemarkeroff();
	}

	[ClientRpc] public void Rpcmodemarkeroff(){
		modemarkerBlue.gameObject.SetActive(false);
		modemarkerRed.gameObject.SetActive(false);
		modemarkerPurple.gameObject.SetActive(false);
	}

	[Command] public void CmdArena(string challenger){
		RpcArena(challenger);
	}

	/// <summary>
	/// The first challenger fills player1 and the next fills player2, and the counter goes up on
	/// every call. Above 2, the wall comes up, and its collider is turned on only for copies that
	/// are neither fighter. The fighters' local players switch to mode 4.
	/// </summary>
	[ClientRpc] public void RpcArena(string challenger){
		if(arena == null) {arena = GameMaster.GM.Arena;}
		GameMaster.GM.playernumberarena ++;
		if(GameMaster.GM.player1 == string.Empty) {
			GameMaster.GM.player1 = challenger;
			arena.GetComponent<Arena>().fightannounce(GameMaster.GM.player1);
		}
		else if(GameMaster.GM.player2 == string.Empty) {
			GameMaster.GM.player2 = challenger;
			arena.GetComponent<Arena>().fightannounce(GameMaster.GM.player2);
		}
		if(GameMaster.GM.playernumberarena > 2) {
			GameMaster.GM.arenabattle = true;
			GameMaster.GM.Arenawall.SetActive(true);
			if(GameMaster.GM.player1 != gameObject.name && GameMaster.GM.player2 != gameObject.name) {
				GameMaster.GM.Arenawall.GetComponent<SphereCollider>().enabled = true;
			}
		}
		if(isLocalPlayer && challenger == GameMaster.GM.player1 || isLocalPlayer && challenger == GameMaster.GM.player2){
			GameMaster.GM.mode = 4;
		}
	}

	[Command] public void CmdArenaleave(string challenger){
		RpcArenaleave(challenger);
	}

	/// <summary>
	/// Frees the slot matching the challenger and announces the KO. When 1 or fewer remain, the
	/// counter is set to 1 and the wall is taken down. The arena is reset on every call.
	/// </summary>
	[ClientRpc] public void RpcArenaleave(string challenger){
		GameMaster.GM.playernumberarena --;
		GameMaster.GM.arenabattle = false;
		if(isLocalPlayer && challenger == GameMaster.GM.player1 || isLocalPlayer && challenger == GameMaster.GM.player2){
			GameMaster.GM.mode = 0;
		}
		if(challenger == GameMaster.GM.player1){
			arena.GetComponent<Arena>().KO(GameMaster.GM.player1);	
			GameMaster.GM.player1 = string.Empty;
		}
		if(challenger == GameMaster.GM.player2){
			arena.GetComponent<Arena>().KO(GameMaster.GM.player2);	
			GameMaster.GM.player2 = string.Empty;
		}
		if(GameMaster.GM.playernumberarena <= 1) {
			GameMaster.GM.playernumberarena = 1;
			if(GameMaster.GM.playernumberarena < 1) {
				GameMaster.GM.playernumberarena = 0;
			}
			GameMaster.GM.Arenawall.SetActive(false);
			GameMaster.GM.Arenawall.GetComponent<SphereCollider>().enabled = false;
		}
		arena.GetComponent<Arena>().reset();
	}

	/// <summary>
	/// Finds the player by object name and closes its client connection, which only exists on the
	/// server.
	/// </summary>
	public void kickplayer(string username) {
		GameObject.Find(username).GetComponent<NetworkIdentity>().connectionToClient.Disconnect();
	}

	public void hostleave(){
		if(isServer){
			Cmdhostleave();
		}
	}

	[Command] public void Cmdhostleave() {
		Rpchostleave();
	}

	/// <summary>
	/// Non-host clients put their player under GameControl, so destroying GameControl removes both.
	/// Then they load scene index 2.
	/// </summary>
	[ClientRpc] public void Rpchostleave() {
		if(isServer) {return;}
		GameObject gc = GameObject.Find("GameControl");
		GameMaster.GM.player.transform.parent = gc.transform;
		Destroy(gc);
		SceneManager.LoadScene(2);
	}

	[Command] public void CmdReward(int reward){
		RpcReward(reward);
	}

	/// <summary>
	/// Every client applies the same reward through GameMaster.
	/// </summary>
	[ClientRpc] public void RpcReward(int reward){
		GameMaster.GM.AnonReward(reward);
	}
}
