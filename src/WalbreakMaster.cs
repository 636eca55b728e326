using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Breakable walls of the map; a wall's id is its index in walls. The server breaks a wall that a
/// bullet (tag "Bullet") runs into and rebuilds it after rebuildtime; each change goes out through
/// GameStateSync.syncwalls and comes back to every client as sync(id, state), state true meaning
/// the wall stands.
/// </summary>
public class WalbreakMaster : MonoBehaviour
{
    public GameObject[] walls;
    public float rebuildtime = 60f;

    void Update()
    {
        if (!NetworkServer.active || GameMaster._GM == null || GameMaster.GM.sync == null)
        {
            return;
        }

        GameObject[] bullets = GameObject.FindGameObjectsWithTag("Bullet");

        for (int i = 0; i < walls.Length; i++)
        {
            if (!walls[i].activeSelf)
            {
                continue;
            }

            Bounds wall = walls[i].GetComponent<Collider>().bounds;
            // A bullet stops at the wall's surface, so one that touches it counts as a hit.
            wall.extents += Vector3.one * 0.05f;
            foreach (GameObject bullet in bullets)
            {
                Collider col = bullet.GetComponent<Collider>();
                if (col != null && wall.Intersects(col.bounds))
                {
                    GameMaster.GM.sync.syncwalls(i, false);
                    StartCoroutine(rebuild(i));
                    break;
                }
            }
        }
    }

    IEnumerator rebuild(int id)
    {
        yield return new WaitForSeconds(rebuildtime);
        GameMaster.GM.sync.syncwalls(id, true);
    }

    /// <summary>
    /// Run by the server when a player loads in, so the newcomer sees every wall as it stands.
    /// </summary>
    public void syncall()
    {
        for (int i = 0; i < walls.Length; i++)
        {
            GameMaster.GM.sync.syncwalls(i, walls[i].activeSelf);
        }
    }

    public void sync(int id, bool state)
    {
        walls[id].SetActive(state);
    }
}
