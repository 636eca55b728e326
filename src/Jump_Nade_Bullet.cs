/*
 * Runs a thrown teleport grenade. After startdelay it counts down Nade_Lifetime, turns on sparkles
 * near the end and, for the local thrower, disables gravity and detaches a copy of the main camera
 * that eases toward the grenade. At zero the local thrower is moved to the grenade's position with
 * a particle effect and a sound, the camera copy is destroyed, and the grenade destroys itself.
 * Thrower details come from the BulletName component on the same object. Other clients' copies run
 * only the timer, the sparkles and the self-destruction.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class Jump_Nade_Bullet : MonoBehaviour
{
    private ParticleSystem Sparkles;
    public float Nade_Lifetime = 1.0f;
    public int startSize = 3;
    public float startdelay = 1.0f;
    public GameObject Player;
    public Player_Controller playercc;
    public Status stat;
    public bool playerContact = false;
    public GameObject boom;
    private float currentLerpTime = 0.0f;
    private float lerpTime = .2f;
    public Transform Cam;
    public Transform Instantiatedcam { get; private set; }
    public bool isCreated = false;
    public float speed2 = 5f;
    public float speed = 50.0f;
    float startTime;
    float journeyLength;
    Vector3 Soldier, baseScale, baseScale2, targetScale;
    public string pName;
    public bool localplayer;
    public GameObject telepad;
    public BulletName bname;

    void Start()
    {
        bname = GetComponent<BulletName>();
        // A child named Telepoint is required; it is shown and levelled just before the teleport.
        telepad = transform.Find("Telepoint").gameObject;
        pName = bname.Name;
        Player = bname.playerobject;
        localplayer = Player.GetComponent<NetworkIdentity>().isLocalPlayer;

        Cam = Player.transform.Find("Player/MainCam");

        playercc = Player.GetComponent<Player_Controller>();
        stat = Player.GetComponent<Status>();
        Sparkles = GetComponentInChildren<ParticleSystem>();
        Sparkles.enableEmission = false;
        Soldier = Player.transform.Find("Player/Soldier").transform.localScale;

        baseScale = Player.transform.Find("Player/Soldier").localScale;
        baseScale2 = baseScale;
        // With startSize 3, targetScale is one third of the soldier's base scale.
        targetScale = baseScale / startSize;
    }

    void Update()
    {
        if (startdelay > 0)
        {
            // Nothing else runs until startdelay seconds have passed.
            startdelay -= 1.0f * Time.deltaTime;
            return;
        }

        Nade_Lifetime -= Time.deltaTime;

        //Change size
        if (Nade_Lifetime < 0.5 && Nade_Lifetime > 0.4)
        {
            Sparkles.enableEmission = true;
            if (localplayer)
                playercc.gravity = false;
        }
        // Under 0.3 seconds this block runs every frame, and perc rises from 0 to 1 over lerpTime
        // (0.2 s); for example, 0.1 s in gives 0.5. The result is stored in the Soldier field.
        if (Nade_Lifetime < 0.3)
        {
            if (Cam != null)
            {
                camswitch();
            }
            if (localplayer)
            {
                currentLerpTime += Time.deltaTime;

                if (currentLerpTime > lerpTime)
                {
                    currentLerpTime = lerpTime;
                }

                telepad.transform.rotation = Quaternion.Euler(-90, 0, 0);
                boom.SetActive(true);
                telepad.SetActive(true);

                float perc = currentLerpTime / lerpTime;
                Soldier = Vector3.Lerp(baseScale, targetScale, perc);
            }
        }
        //explode here
        if (Nade_Lifetime <= 0)
        {
            if (localplayer)
            {
                playercc.gravity = true;
                stat.teleport = false; //stop boost
                // Gravity is restored and teleport is cleared before Jump sets it again.
                // myLastPosition records the position before the move.
                playercc.myLastPosition = Player.transform.position;
            }
            Jump();
        }
    }

    void Jump()   //the jump hit the target
    {
        if (localplayer)
        {
            stat.teleport = true;
            Player.transform.Find("Particles/Teleport").GetComponent<ParticleSystem>().Play(true); //particle effect
            Player.transform.position = transform.position;
            Soldier = Vector3.Lerp(baseScale, baseScale2, Time.deltaTime);
            AudioManager.Instance.PlayRandomAtLocation("WPN", "TeleNadeTeleport", 4, gameObject.transform.position, 0);
            // The camera copy exists by now, because the under-0.3 block runs earlier in the same
            // Update whenever Cam was found.
            Destroy(Instantiatedcam.gameObject);
        }
        Explode();
    }

    void camswitch()
    {
        if (!localplayer)
            return;

        if (isCreated == false)
        {
            // isCreated makes the copy only once; later calls just rename, unparent and move it.
            Instantiatedcam = Instantiate(Cam, Cam.position, Cam.rotation);
            isCreated = true;
        }
        Instantiatedcam.name = "MaincamDetatch";
        Instantiatedcam.parent = null;

        cammove();
    }

    void cammove()
    {
        if (!localplayer)
            return;
        // The interpolation factor is deltaTime * speed2, which is 0.05 at 100 fps with speed2 at
        // 5.
        Instantiatedcam.position = Vector3.Slerp(Instantiatedcam.position, transform.position, Time.deltaTime * speed2);
    }

    void Explode()
    {
        Destroy(gameObject);
    }
}
