/*
 * Fires a movement-gadget projectile, grapple or booster, for the local player and replays the
 * shot on other clients. LateUpdate runs the reload countdown shown on the ammo slider. On the
 * MovementGadget button it raycasts from the screen centre to choose a target, then calls bang.
 * bang spawns the projectile locally with shootie and asks the server, through Cmdgunshoot, to
 * replay it on remote clients with Rpcgunshoot. The shot flag blocks further fires until the
 * cooldown started in shootie has run out.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class MovementGadget : NetworkBehaviour
{
    #region Public Fields

    public Shoot shootscript;
    public Status stat;

    public float fireRate;
    public float reloadCooldown;
    public float equipreload;
    public float equipammo;
    public float equipfirerate;
    public string playername;
    public Camera mainCam;
    RaycastHit hit;
    Collider coll;
    Vector3 lookPos;
    Vector3 bulletdirection;

    public GameObject Aim;
    public bool wepswitch;
    public bool autoreload;
    public bool scopeBool;
    public bool unarmedequip;
    public bool Charge;
    public bool charging;
    public float chargetimer;
    public RectTransform StatsPanel;
    public Canvas crossHair;
    public Slider ammo;
    public AudioSource audioS;
    public AudioClip reload;
    public AudioClip shoot;

    public GameObject Gear;

    [SerializeField]
    public Transform bulletspawn;


    public string Gadget;
    public GameObject Projectile;


    public float speed = 1000f;
    public float bullet_lifetime = 2f;
    public float hipspread = 8f;
    public float scopespread = 0.5f;
    public float aimacc = 8f;
    public int bullets = 15;
    public int clipcap = 15;
    public float time = 1f;
    public bool Canfire = true;
    public bool reloadCD = true;
    public bool hipBool = true;


    public bool noreload;
    public bool shot;


    public Soldier_Animator playeranim;

     public ParticleSystem Muzzleflare;
    public ParticleSystem gadget;

    public GameObject Boostflare;




    public LayerMask layerMask;

    public Player_Controller playercontroller;
    public GameControl playerloadout;

    public Image Hitmark;

    public Transform grapplehandle;
    public Transform boosthandle;

  
    #endregion
    #region Private Fields
    #endregion

    #region Public Methods
    void Start()
    {
        // Only the local player sets up references here. Remote instances get audioS and
        // playeranim lazily in LateUpdate, which Rpcgunshoot needs.
        if (!isLocalPlayer)
            return;

        shootscript = GetComponent<Shoot>();

        // Overwrites any Inspector value with a fixed bit mask that selects the layers the aim
        // raycast can hit.
        layerMask = 7446529;

        playercontroller = GetComponent<Player_Controller>();

        audioS = GetComponent<AudioSource>();
    }

    void LateUpdate()
    {
        if (audioS == null)
        {
            audioS = GetComponent<AudioSource>();
        }


        if (playeranim == null)
        {
            playeranim = GetComponent<Soldier_Animator>();
        }


        if (!isLocalPlayer)
            return;

        if(reloadCooldown > 0)
        {
            reloadCooldown -= 1 * Time.deltaTime;
            // Shows reload progress as a percentage; with equipreload 2 and 0.5 seconds left, (2 -
            // 0.5) / 2 * 100 = 75.
            ammo.value = ((equipreload - reloadCooldown) / equipreload) * 100f;
        }

         // reloadCD is false only after a shot, so this block runs once per shot when the cooldown
         // ends: it re-enables firing, plays the reload clip and clears shot.
         if (reloadCooldown <= 0 && stat.inescape == false && reloadCD == false)
        {
            reloadCooldown = 0;
            ammo.value = ((equipreload - reloadCooldown) / equipreload) * 100f;
            Canfire = true;
            audioS.PlayOneShot(reload);
            shot = false;
            reloadCD = true;
        }
        
        if (Canfire == false && stat.inescape == false && reloadCooldown <= 0)
        {
            Canfire = true;
        }

            // The else below belongs to the raycast: on a miss, the target is the Aim object's
            // position. bang is called whether or not anything was hit.
            if (Input.GetButtonDown("MovementGadget") && shot == false && playercontroller.inescape == false)
        {
            


                Ray ray = mainCam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));


                if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
                {

                    if (bulletspawn == null)
                    {
                        bulletspawn = Gear.transform.Find("BulletSpawnPoint");
                    }

                    // Hits closer than 8 units, or while specself is set, leave bulletdirection at
                    // its previous value.
                    if (hit.distance > 8f && stat.specself == false)
                    {
                    

                    lookPos = hit.point;

                    bulletdirection = lookPos;

                    }
                    
        }
        else if(stat.specself == false)
                {
                    bulletdirection = Aim.transform.position;
                    
                    
                }

                 bang();


        }
    }
       

    void bang()
    {

        if (!isLocalPlayer)
            return;

        if (Canfire == true && shot == false)
        {
            // Speed is along local z and becomes world velocity through the projectile's rotation.
            // For a grapple, bulletspawn first turns toward bulletdirection; a booster flies along
            // bulletspawn's current forward.
            Vector3 bulletVector = new Vector3(0, 0, speed);


            shootie(bulletVector,bulletdirection,playername);

            // The shooter spawns its projectile at once, and Rpcgunshoot skips the local player,
            // so it never gets a second copy.
            Cmdgunshoot(bulletVector,bulletdirection,playername);

            // Stays true until the reload completion block in LateUpdate clears it.
            shot = true;




        }




    }

    public void shootie(Vector3 bulletVector, Vector3 bulletdirection,string pname)
    {


        if (Muzzleflare != null && Gadget == "grapple")
        {
            bulletspawn.LookAt(bulletdirection);
            Muzzleflare.Play();
        }

        if (Boostflare != null && Gadget == "booster")
        {
          
            Boostflare.SetActive(true);
        }

        
        playeranim.shot();

        audioS.PlayOneShot(shoot);


        GameObject bullet = Instantiate(Projectile, bulletspawn.position, bulletspawn.rotation);

        bullet.tag = "Bullet";


        bullet.GetComponent<Rigidbody>().velocity = bullet.transform.TransformDirection(bulletVector);

        // The projectile carries the shooter's name and object so whatever it hits can tell who
        // fired it.
        BulletName bulletName = bullet.GetComponent<BulletName>();
        bulletName.Name = pname;
        bulletName.playerobject = gameObject;

        // Marks a combo on the Shoot component that lasts 5 seconds.
        shootscript.combo = true;
        shootscript.combotimer = 5f;


         // Starts the cooldown, and clearing reloadCD lets the completion block in LateUpdate run
         // once when it ends.
         reloadCooldown = equipreload;


        reloadCD = false;

        
        
    }

    [Command]
    void Cmdgunshoot(Vector3 bulletVector, Vector3 bulletdirection, string pname)
    {
        Rpcgunshoot(bulletVector, bulletdirection, pname);
    }

    [ClientRpc]
    void Rpcgunshoot(Vector3 bulletVector, Vector3 bulletdirection, string pname)
    {
        if (Projectile == null)
            return;

        // The owner already played the shot in shootie.
        if (isLocalPlayer)
            return;

        if (Muzzleflare != null && Gadget == "grapple")
        {
            bulletspawn.LookAt(bulletdirection);
            Muzzleflare.Play();
        }

        if (Boostflare != null && Gadget == "booster")
        {
            Boostflare.SetActive(true);
        }

        playeranim.shot();

        audioS.PlayOneShot(shoot);

        if (Projectile == null)
            return;

        GameObject bullet = Instantiate(Projectile, bulletspawn.position, bulletspawn.rotation);

        bullet.tag = "Bullet";

        bullet.GetComponent<Rigidbody>().velocity = bullet.transform.TransformDirection(bulletVector);

        BulletName bulletName = bullet.GetComponent<BulletName>();
        bulletName.Name = pname;
        bulletName.playerobject = gameObject;
    }



   
    #endregion
    #region Private Methods

    #endregion
    #region Delegates
    #endregion

}
