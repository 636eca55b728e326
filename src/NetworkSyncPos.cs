using UnityEngine;
using UnityEngine.Networking;

public class NetworkSyncPos : NetworkBehaviour {
	public bool position;
	public bool rotation;
	public float rate;
	public float smooth;
	Vector3 pos;
	Vector3 oldpos;
	Quaternion rot;
	Quaternion oldrot;
	// Use this for initialization
	void Start () {
		// Only the local player starts the sync loop; it then calls itself again every rate
		// seconds.
		if (isLocalPlayer)
		{
			sync();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		//Synchronize position over network
		if (!isLocalPlayer) 
		{
			// Remote copies ease toward the last received pose; a larger smooth catches up faster.
			transform.position = Vector3.Lerp (transform.position, pos, smooth * Time.deltaTime);
			transform.rotation = Quaternion.Lerp (transform.rotation, rot, smooth * Time.deltaTime);
		}
	}
	void sync()
	{
		// oldpos and oldrot are set to the current pose just before comparing, so the test
		// compares against the last received pos and rot.
		oldpos = transform.position;
		oldrot = transform.rotation;
		//if the new pos is different than the old pos call command
        if (((position) && (pos != oldpos)) || ((rotation) && (rot != oldrot))) {
			Cmdsyncposrot (transform.position, transform.rotation);
			oldrot = transform.rotation;
			oldpos = transform.position;
		}
		//Invoke sync again after rate seconds
		Invoke ("sync", rate);
	}
	[Command]
	void Cmdsyncposrot(Vector3 posisition, Quaternion rotitation)
	{
		// The server only relays; every client applies the pose in Rpcsyncposrot.
		Rpcsyncposrot (posisition, rotitation);
	}

	[ClientRpc]
	void Rpcsyncposrot(Vector3 posisition, Quaternion rotitation)
	{
		if (pos != oldpos || rot != oldrot) {
			pos = posisition; 
			rot = rotitation;
		}
	}

	void UNetVersion()
	{
	}
}
