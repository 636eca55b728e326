/*
 * Controls a lava hazard. The onoff property shows or hides the lava's objects and collider. While
 * the collider is enabled, Update raises the magma toward maxheight or lowers it toward zero.
 * Start publishes maxheight to GameMaster. spawnballs creates fireballs, registers them in
 * GameMaster's list and, in lobby mode, aims them at the hill.
 */
using UnityEngine;

public class Lava : MonoBehaviour 
{
    private float damage = 25.0f;
    public float radius = 10.0f;
    public string username = "Map";
    public Collider[] colliders;
    public float startheight;
    public float currentheight;
    public float maxheight;
    public bool rise = true;
    public bool on = false;
    public GameObject magma;
    public GameObject particles;
    public GameObject lavaobject;
    public GameObject Hillobject;
    public GameObject Arrowobject;
    public GameObject fireball;
    public BoxCollider boxcol;
    public GameObject[] terrainlava;

	// Use this for initialization
	void Start () 
    {
        // Remembered so that switching off can drop this transform back to this height.
        startheight = transform.position.y;
        GameMaster.GM.maxlavaheight = maxheight;
	}

    public bool onoff
    {
        get { return on; }
        // Setting onoff is the actual switch, and on only mirrors it. Switching off resets this
        // transform's y to startheight; the magma object's position is not touched here.
        set
        {
            on = value;
            if (on)
            {
                Hillobject.SetActive(true);
                Arrowobject.SetActive(true);
                particles.SetActive(true);
                lavaobject.SetActive(true);
                boxcol.enabled = true;
                foreach (GameObject lavapart in terrainlava)
                {
                    lavapart.SetActive(true);
                }
            }
            else
            {
                transform.position = new Vector3(transform.position.x, startheight, transform.position.z);
                Hillobject.SetActive(false);
                Arrowobject.SetActive(false);
                particles.SetActive(false);
                lavaobject.SetActive(false);
                boxcol.enabled = false;
                foreach (GameObject lavapart in terrainlava)
                {
                    lavapart.SetActive(false);
                }
            }
        }
    }

    void Update()
    {
        // boxcol.enabled stands in for the on state, since onoff always sets both together.
        if (boxcol.enabled) //if lava not inactive,rise up or go down
        {
            if (rise)
            {
                // Magma rises at 0.15 units per second and sinks at 0.3. For example, rising from
                // y 0 to a maxheight of 3 takes 20 seconds. The check comes before the move, so
                // one frame's step can pass maxheight.
                if (magma.transform.position.y <= maxheight)
                {
                    magma.transform.position += new Vector3(0, 0.15f, 0) * Time.deltaTime;
                    currentheight = magma.transform.position.y;
                }
            }
            else
            {
                if (magma.transform.position.y > 0)
                {
                    magma.transform.position -= new Vector3(0, 0.3f, 0) * Time.deltaTime;
                }
            }
        }
    }

    public void spawnballs(Vector3 firearea, float dronespeed, int randomrotate)
    {
        // Every ball is added to the fireballs list, but its target, speed and rotation are set
        // only in lobby mode.
        var ball = Instantiate(fireball, firearea, Quaternion.identity);

        Round_Hunter hunter = ball.GetComponent<Round_Hunter>();

        GameMaster.GM.fireballs.Add(ball.transform);

        if (GameMaster.GM.Lobby)
        {
            hunter.target = GameMaster.GM.Hill.transform;
            hunter.Dronespeed = dronespeed;
            hunter.randomrotate = randomrotate;
        }
    }
}
