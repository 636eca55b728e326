using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Moves the visible player to a random network start position and switches from the standby camera
/// to the chat camera.
/// </summary>
public class Spawn_Player : NetworkBehaviour
{

	private NetworkStartPosition[] spawnPoints;
	public GameObject standbyCamera;
    public GameObject chatCamera;
	
	void Start ()
	{
		// Spawn points are collected only on the local player's instance, so on other instances
		// the array stays null.
		if (isLocalPlayer) {
			spawnPoints = FindObjectsOfType<NetworkStartPosition>();
		}
	}

	[ClientRpc]
	public void RpcSpawnMyPlayer ()
	{
		// Only the local player's instance, which collected the spawn points, moves its player.
		if (!isLocalPlayer) {
			return;
		}

		standbyCamera.SetActive (false);
        chatCamera.SetActive(true);
        chatCamera.transform.Find("StatsPanel/Chat/ChatText").gameObject.SetActive(true);

		// set a random position from our spawn points
		Vector3 spawnPoint = Vector3.zero;

				if (spawnPoints != null && spawnPoints.Length > 0) {
			
					// The upper bound of Random.Range(int, int) is exclusive, so every index
					// 0..Length-1 can be chosen.
					spawnPoint = spawnPoints [Random.Range(0, spawnPoints.Length)].transform.position;
                print(spawnPoint);

			}


		// make the player visible and move it to the spawn point
		GameObject visiblePlayer = GameObject.FindGameObjectWithTag("MyPlayer");
        // The player is found by the "MyPlayer" tag, which throws if no tagged object exists.
        visiblePlayer.GetComponent<MyPlayer_Control>().CallCmdmakevis();
        visiblePlayer.transform.position =  spawnPoint;

        print(visiblePlayer.transform.position);
        print(spawnPoint);
    }
    }
