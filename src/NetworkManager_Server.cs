/*
 * When the client disconnects, it stops the hub's networking. It then either counts a restart and
 * schedules the loader's turnoff in five seconds, or destroys GameControl and reloads the current
 * scene.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class NetworkManager_Server : NetworkManager {

	//Called on the client when disconnected
	public override void OnClientDisconnect(NetworkConnection connection)
	{
		GameMaster.GM.hub.OnDestroy();
		if (GameMaster.GM.load != null)
		{
		GameMaster.GM.load.restartCount++;
		GameMaster.GM.load.CancelInvoke();
		GameMaster.GM.load.Invoke("turnoff", 5);
		}
		else
		{
		GameObject dest = GameObject.Find("GameControl");
		int level = SceneManager.GetActiveScene().buildIndex;
		Destroy(dest);
		SceneManager.LoadScene(level);
		}
	}
}
