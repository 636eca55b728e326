/*
 * Steers a Rigidbody drone toward a target. The target is the hill, or the player when
 * fireelectric is set, and is picked up the first time it is null. Each physics step the drone
 * faces the target, pushes forward and reports its distance to the indicator. Beyond 10 units, a
 * normal drone orbits the target on the axis chosen by randomrotate. A fireelectric drone instead
 * dashes to a random waypoint every 1 to 2 seconds. The drone is destroyed when the round timer
 * ends or when it collides with a player, enemy or bullet.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Networking;

public partial class Round_Hunter : MonoBehaviour
{
    public Transform target;
    public float Dronespeed = 50f;
    public float rotate_Timer = 2;
    public float rotate = 1;
    public Rigidbody rbody;
    /// <summary>
    /// 1, 2 and 3 pick the orbit axis. Any other value gives no orbit.
    /// </summary>
    public int randomrotate;
    /// <summary>
    /// Set when a new waypoint is picked and cleared by moveoff 0.5 seconds after Move runs.
    /// </summary>
    private bool move = true;
    private Vector3 waypoint;
    public AudioMixer mixer;
    [Header("Audio")]
    public float maxDistance = 45.0f;
    AudioSource source;
    AudioSource source2;
    public ParticleSystem Explosion;

    public IndicatorUI Indicator;

    public bool fireelectric = false;
	// Use this for initialization

	void Start ()
    {
        source2 = GetComponent<AudioSource>();

    }

    void FixedUpdate()
    {

        if (target == null)
        {
            if (fireelectric == false)
            {
                target = GameMaster.GM.Hill.transform;
            }
            else
            {
                target = GameMaster.GM.player.transform;
            }
            // The step that acquires a target does nothing else, so movement starts on the
            // following physics step.
            return;
        }

        transform.LookAt(target);
        rbody.AddForce(transform.forward * Dronespeed * Time.deltaTime);

        float dist = Vector3.Distance(target.position, transform.position);
        sendtoUI(dist);
        if (dist >= 10f)
        {

            if (fireelectric == false)
            {

                if (randomrotate == 1)
                {
                    // RotateAround takes degrees, so the default speed of 50 orbits at 50 / 200 =
                    // 0.25 degrees per second. Case 3's Vector3.left orbits opposite to case 2.
                    transform.RotateAround(target.transform.position, Vector3.forward, Dronespeed / 200 * Time.deltaTime);

                }
                if (randomrotate == 2)
                {
                    transform.RotateAround(target.transform.position, Vector3.right, Dronespeed / 200 * Time.deltaTime);

                }
                if (randomrotate == 3)
                {
                    transform.RotateAround(target.transform.position, Vector3.left, Dronespeed / 200 * Time.deltaTime);

                }
            }
            else
            {

                if (move)
                {
                    Move(waypoint);
                }

                rotate_Timer -= Time.deltaTime;

                if (rotate_Timer <= 0)

                {

                    // With int arguments, Random.Range excludes the maximum, so offsets run from
                    // -40 to 39.
                    float randomright = Random.Range(-40, 40);
                    float randomup = Random.Range(-40, 40);

                    waypoint = transform.position + transform.right * randomright;

                    waypoint = waypoint + transform.up * randomup;

                    // The waypoint sits 40 units ahead in the drone's own frame, shifted by the
                    // random right and up offsets.
                    waypoint = waypoint + transform.forward * 40;
                    // The int overload returns 1 or 2, so the next waypoint comes after a whole
                    // number of seconds.
                    rotate_Timer = Random.Range(1, 3);


                    move = true;
                }


            }

        }

        // A drone that sinks below y 0 is lifted back to 1.5.
        if (transform.position.y < 0f)
        {
            transform.position = new Vector3(transform.position.x, 1.5f, transform.position.z);
        }

        if (move)
        {
            Move(waypoint);
        }

        if (GameMaster.GM.roundTimer <= 0)

        {
            if (GameMaster.GM.mode == 2)
            {
                // In mode 2, the fireball count drops before the drone is removed.
                GameMaster.GM.fireballnumba -= 1;
            }
            move = false;
            Destroy(gameObject);

        }

   

    }
    public void Move(Vector3 waypoint)
    {

        // A waypoint left at its default has x 0, so Move does nothing until one is picked. A
        // chosen waypoint with x exactly 0 is skipped as well.
        if (waypoint.x == 0)
        {
            return;
        }
        if (!source2.isPlaying)
        {
            source2.Play();
        }

        Vector3 velocity = (waypoint - transform.position);
        // Speed is proportional to the remaining offset. 40 units away with a deltaTime of 0.02
        // gives 40 * 100 * 0.02 = 80 units per second.
        rbody.velocity = velocity * 100 * Time.deltaTime;


        // Each call schedules another moveoff, so move clears 0.5 seconds after the last call that
        // reached this line.
        Invoke("moveoff", 0.5f);

    }

    public void moveoff()
    {
        move = false;
    }

    public void OnCollisionEnter(Collision col)
    {

        if (col.gameObject.tag == "MyPlayer")
        {
            // A drone that hits the player deals a fixed 50 damage, credited to "Map" with the
            // source name "Slugs(Clone)".
            col.gameObject.GetComponent<PlayerStats>().TakeDamage(50, "Map", "Slugs(Clone)");
            Destroy(gameObject);

        }
        if (col.gameObject.tag == "Enemy")
        {
          
            Destroy(gameObject);
        }

        if (col.gameObject.tag == "Bullet")
        {
            // A networked drone (a map or invasion drone, not a fireball) is removed on every
            // client, and the client whose own shot brought it down scores it.
            NetworkIdentity id = GetComponent<NetworkIdentity>();
            // A netId of 0 is UNET's invalid id, so an unspawned drone skips network removal and
            // only explodes locally.
            if (id != null && id.netId.Value != 0)
            {
                GameMaster.GM.dronedestroy(id.netId);
                if (col.gameObject.GetComponent<BulletName>().playerobject == GameMaster.GM.player)
                {
                    GameMaster.GM.dronescoring(1);
                }
            }
            Explosion.gameObject.SetActive(true);
            // The explosion is detached before Destroy, so it keeps playing after the drone is
            // gone.
            Explosion.transform.parent = null;
            Destroy(gameObject);

        }

    }

    public void sendtoUI(float distance)
    {
        if (Indicator != null)
        {

            Indicator.distance = distance;
        }

    }

}
