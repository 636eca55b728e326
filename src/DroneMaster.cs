using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sits on a map's root object and spawns that map's drone at one of the map's drone spawn points.
/// GameMaster.MapChange points the drone middleman at the DroneMaster of the map it shows; only the
/// server calls spawndrone.
/// </summary>
public class DroneMaster : MonoBehaviour
{
    public GameObject drone;
    public Transform[] dronespawns;

    public GameObject spawndrone()
    {
        Transform point = dronespawns[Random.Range(0, dronespawns.Length)];
        GameObject newdrone = Instantiate(drone, point.position, point.rotation);
        NetworkServer.Spawn(newdrone);
        return newdrone;
    }
}
