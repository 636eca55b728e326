using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drops death cubes over the map in the last 120 seconds of mode 1. GameMaster turns it on and
/// calls drop() each frame until cubedropping is set, which drop() does. Each client drops its own
/// cubes and a cube only hurts that client's player; the cubes stop and the dropper turns itself
/// off when the round or the mode ends, so the next mode 1 round drops again.
/// </summary>
public class Cubedropper : MonoBehaviour
{
    public GameObject cube;
    public float range = 100f;
    public float droprate = 1f;
    public float cubesize = 2f;
    public float cubelifetime = 10f;
    public int damage = 100;

    private List<Transform> cubes = new List<Transform>();

    public void drop()
    {
        GameMaster.GM.cubedropping = true;
        InvokeRepeating("dropcube", 0f, droprate);
    }

    void dropcube()
    {
        // Cubes fall from the dropper's height anywhere within range of it on x and z.
        Vector3 pos = transform.position + new Vector3(Random.Range(-range, range), 0f, Random.Range(-range, range));
        GameObject newcube = Instantiate(cube, pos, Quaternion.identity);
        newcube.SetActive(true);
        cubes.Add(newcube.transform);
        Destroy(newcube, cubelifetime);
    }

    void Update()
    {
        if (GameMaster.GM.mode != 1 || GameMaster.GM.roundTimer <= 0f)
        {
            stop();
            return;
        }

        cubes.RemoveAll(x => x == null);

        // A cube that touches the local player deals its damage once and is gone.
        foreach (Transform c in cubes)
        {
            Collider[] hits = Physics.OverlapSphere(c.position, cubesize);
            foreach (Collider hit in hits)
            {
                if (hit.transform.root.gameObject == GameMaster.GM.player)
                {
                    GameMaster.GM.player.GetComponent<PlayerStats>().TakeDamage(damage, "Map", "DeathCube");
                    Destroy(c.gameObject);
                    break;
                }
            }
        }
    }

    void stop()
    {
        CancelInvoke("dropcube");
        foreach (Transform c in cubes)
        {
            if (c != null)
            {
                Destroy(c.gameObject);
            }
        }
        cubes.Clear();
        GameMaster.GM.cubedropping = false;
        gameObject.SetActive(false);
    }
}
