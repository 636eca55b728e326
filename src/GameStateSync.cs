using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Relays match-wide state through each player's networked object, since only an object with
/// authority can send Commands; the server then rebroadcasts to clients.
/// </summary>
public class GameStateSync : NetworkBehaviour {

	public Status stat;
	public Equipment eq;
	public CameraSwitch camswitch;
	public Soldier_Animator anim;
	public MyPlayer_Control mypc;
	public Customization customization;
	public PlayerStats pstats;
	public PlayerBase pbase;
	public Gamemodes gmodes;
	public Lava magma;
	public MonolithTriggerZone antigrav;
	public WalbreakMaster wallbreak;
	public DroneMiddleman dman;

	void Start(){

	}

	public void initializeLoadstates(){
		// Retries every half second until the game master and its player exist, so the command is
		// never sent before the scene is ready.
		if(GameMaster._GM == null){
			Invoke("initializeLoadstates", 0.5f);
			return;
		}
		else if(GameMaster.GM.player == null){
			Invoke("initializeLoadstates", 0.5f);
			return;
		}
			
		// In the lobby or test scene only the host sends the initial sync; other clients return
		// here.
		if(GameMaster.GM.Lobby && !isServer || GameMaster.GM.TestScene && !isServer){
			return;
		}

		CmdinitializeLoadstates ();
	}

	//set initial states of game master variables that are updated
	[Command]
	public void CmdinitializeLoadstates(){
		// The RPC goes through the game master's own sync component, not this one, so it fires
		// once on that object rather than once per player.
		GameMaster.GM.sync.RpcinitializeLoadstates();
	}

	[ClientRpc]
	public void RpcinitializeLoadstates(){

		if (GameMaster.GM == null) {
			return;
		}

		// Zone references are filled lazily because the lobby has no zone, wall or lava objects.
		if (!GameMaster.GM.Lobby && antigrav == null) {
			antigrav = GameMaster.GM.antigrav;
			wallbreak = GameMaster.GM.wallbreak;
			magma = GameMaster.GM.magma;
		}

		// Only the server holds the authoritative zone and wall state, so only it pushes that
		// state out.
		if(!isServer){
			return;
		}

		if(!GameMaster.GM.Lobby){
			antigrav.syncstate ();
			wallbreak.syncall ();
		}
	}

	public void syncgrav(float time, bool done, int count){
		Cmdsyncgrav (time, done, count);
	}

	[Command]
	public void Cmdsyncgrav(float time, bool done, int count){
		Rpcsyncgrav (time, done, count);
	}

	[ClientRpc]
	public void Rpcsyncgrav(float time, bool done, int count){
		// The update comes through one player's object only (the host's, GameMaster's sync), so
		// every client applies it once, on whichever copy of that object it holds.
		if (antigrav == null) {
			antigrav = GameMaster.GM.antigrav;
			wallbreak = GameMaster.GM.wallbreak;
			magma = GameMaster.GM.magma;
		}

		antigrav.chargetimer = time;
		antigrav.done = done;
		antigrav.playercount = count;
	}

	public void syncwalls(int id, bool state){
		Cmdsyncwalls (id, state);
	}

	[Command]
	public void Cmdsyncwalls(int id, bool state){
		Rpcsyncwalls (id, state);
	}

	[ClientRpc]
	public void Rpcsyncwalls(int id, bool state){
		// As with the zone, every client applies it on its copy of the relaying object. This path
		// never fills wallbreak itself and relies on an earlier initialize or gravity sync having
		// set it.
		wallbreak.sync (id, state);
	}

}
