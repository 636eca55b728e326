using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sits on the networked player and relays drone requests to the server: the map drone of the
/// current map (through its DroneMaster), the invasion waves of mode 1 that come out of the
/// invasion portal, and the removal of drones that were shot down. The server's own copy, found
/// through GameMaster.GM.dman, keeps the drone lists, like Gamemodes does with the hill.
/// </summary>
public class DroneMiddleman : NetworkBehaviour {

	public DroneMaster dmaster;
	public GameObject attackdrone;
	public int dronewavenumba;
	public bool invasionmode;
	public float dronedelay = 5f;
	public float wavedelay = 30f;

	List<GameObject> mapdrones = new List<GameObject>();
	List<GameObject> attackdrones = new List<GameObject>();
	int dronesleft;

	// Every client runs MapChange, so only the server spawns and clears the map drone.
	public void spawndrone(){
		if(!isServer){
			return;
		}
		mapdrones.Add(dmaster.spawndrone());
	}

	public void killallMapdrones(){
		if(!isServer){
			return;
		}
		killall(mapdrones);
	}

	// In a match every client runs checkinvader, so only the host starts the waves; a lobby
	// invasion is started by the player who chose it, who may be a client.
	public void startspawn(){
		if(!isServer && !invasionmode){
			return;
		}
		Cmdstartspawn(dronewavenumba);
	}

	[Command] public void Cmdstartspawn(int numba){
		GameMaster.GM.dman.spawnwave(numba);
	}

	public void spawnwave(int numba){
		dronewavenumba = numba;
		dronesleft = numba;
		CancelInvoke("spawnattackdrone");
		spawnattackdrone();
	}

	// One drone every dronedelay seconds; once a wave is out, the next one, as large, follows after
	// wavedelay. It goes on until killallAttackdrones ends the mode.
	void spawnattackdrone(){
		Transform portal = GameMaster.GM.invasionportal.transform;
		GameObject drone = Instantiate(attackdrone, portal.position, portal.rotation);
		NetworkServer.Spawn(drone);
		attackdrones.Add(drone);

		dronesleft--;
		float next = dronedelay;
		if(dronesleft <= 0){
			dronesleft = dronewavenumba;
			next = wavedelay;
		}
		RpcNextdrone(next);
		Invoke("spawnattackdrone", next);
	}

	[ClientRpc] public void RpcNextdrone(float time){
		GameMaster.GM.nextdrone = time;
	}

	public void killallAttackdrones(){
		invasionmode = false;
		CmdkillallAttackdrones();
	}

	[Command] public void CmdkillallAttackdrones(){
		DroneMiddleman server = GameMaster.GM.dman;
		server.CancelInvoke("spawnattackdrone");
		server.dronesleft = 0;
		server.killall(server.attackdrones);
		server.RpcNextdrone(0f);
	}

	// A drone shot down on any client reports itself here, so the server removes it everywhere.
	public void destroydrone(NetworkInstanceId drone){
		Cmddestroydrone(drone);
	}

	[Command] public void Cmddestroydrone(NetworkInstanceId drone){
		// Several clients can report the same drone; the later reports find it gone.
		GameObject deaddrone = ClientScene.FindLocalObject(drone);
		if(deaddrone != null){
			NetworkServer.Destroy(deaddrone);
		}
	}

	void killall(List<GameObject> drones){
		foreach(GameObject drone in drones){
			if(drone != null){
				NetworkServer.Destroy(drone);
			}
		}
		drones.Clear();
	}
}
