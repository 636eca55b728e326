using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The player's thrower for the grenade slots, the smaller twin of Shoot. Grenade, Jump_Nade,
/// Smoke_Nade and Push_Nade load their projectile, ammo slider and timings into it on gunon and
/// Equipment marks it equipped. Holding Fire1 cooks the grenade (charging), releasing throws it
/// toward the crosshair with the hip or aimed (Fire2) spread; the equipped grenade's bulletminus
/// then stores what is left in its slot. After a throw, Charged comes back once fireRate has run
/// down.
/// </summary>
public class Gadget : NetworkBehaviour
{
    public Equipment eq;
    public Status stat;
    public Shoot shootscript;
    public Soldier_Animator playeranim;
    public AudioSource audioS;
    public Camera mainCam;
    // Where the grenade leaves the hand.
    public Transform bulletspawn;
    public float bspawnoffset = 1.5f;
    public LayerMask layerMask;
    public GameObject Aim;

    // Loaded by the equipped grenade.
    public GameObject Projectile;
    public float speed = 50f;
    public float bullet_lifetime = 2f;
    public float hipspread = 1f;
    public float scopespread = 0.1f;
    public float aimacc = 1f;
    public int clipcap = 2;
    public float fireRate;
    public float equipreload;
    public float equipfirerate;
    public AudioClip reload;
    public AudioClip shoot;
    public bool noreload = true;
    public bool reloadCD = true;
    public bool wepswitch;
    public bool Charged = true;
    public Slider ammo;
    public int bullets;

    public bool charging;
    public bool equipped;
    public bool Canfire = true;
    public float reloadCooldown;

    RaycastHit hit;
    Vector3 bulletdirection;

    void Start()
    {
        eq = GetComponent<Equipment>();
        stat = GetComponent<Status>();
        shootscript = GetComponent<Shoot>();
        playeranim = GetComponent<Soldier_Animator>();
        audioS = GetComponent<AudioSource>();
        // The same camera and aim marker as the guns.
        mainCam = shootscript.mainCam;
        Aim = shootscript.Aim;

        if (!isLocalPlayer)
        {
            return;
        }

        layerMask = 7446529;
    }

    void LateUpdate()
    {
        if (!isLocalPlayer || !equipped)
        {
            return;
        }

        // The grenades set Charged on equip, so the first throw needs no wait.
        if (!Charged)
        {
            fireRate -= Time.deltaTime;
            if (fireRate <= 0f)
            {
                fireRate = 0f;
                Charged = true;
            }
        }

        HandleReload();

        Canfire = bullets > 0 && reloadCD && !stat.inescape;

        aimacc = Input.GetButton("Fire2") ? scopespread : hipspread;

        if (Input.GetButtonDown("Fire1") && Canfire && Charged)
        {
            charging = true;
            playeranim.nadecook = true;
            playeranim.Cook();
        }

        // Equipment clears charging when the weapon changes, which drops the cooked grenade.
        if (Input.GetButtonUp("Fire1") && charging)
        {
            charging = false;
            playeranim.nadecook = false;
            playeranim.Cook();

            if (Canfire)
            {
                throwgadget();
            }
        }
    }

    // Only for a gadget that allows reloading; the grenades all set noreload.
    void HandleReload()
    {
        if (Input.GetButtonDown("Reload") && !noreload && reloadCD && bullets < clipcap)
        {
            reloadCD = false;
            reloadCooldown = equipreload;
        }

        if (!reloadCD)
        {
            reloadCooldown -= Time.deltaTime;
            if (reloadCooldown <= 0f)
            {
                reloadCooldown = 0f;
                bullets = clipcap;
                ammo.value = clipcap;
                audioS.PlayOneShot(reload);
                reloadCD = true;
            }
        }
    }

    void throwgadget()
    {
        // Toward what the crosshair points at beyond 8 units, otherwise toward the aim marker.
        Ray ray = mainCam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask) && hit.distance > 8f)
        {
            bulletdirection = hit.point;
        }
        else
        {
            bulletdirection = Aim.transform.position;
        }

        bulletspawn.LookAt(bulletdirection);
        Vector3 position = bulletspawn.position + bulletspawn.forward * bspawnoffset;
        Quaternion rotation = bulletspawn.rotation * Quaternion.Euler(Random.Range(-aimacc, aimacc), Random.Range(-aimacc, aimacc), 0f);

        gadgetshoot(position, rotation, shootscript.playername, shootscript.combo, shootscript.survival);
        Cmdgadgetshoot(position, rotation, shootscript.playername, shootscript.combo, shootscript.survival);

        // A gadget throw starts a combo, as in Shoot and MovementGadget.
        shootscript.combo = true;
        shootscript.combotimer = 5f;

        bullets -= 1;
        ammo.value = bullets;
        fireRate = equipfirerate;
        Charged = false;

        bulletminus();
    }

    void gadgetshoot(Vector3 position, Quaternion rotation, string pname, bool combi, bool survive)
    {
        GameObject bullet = Instantiate(Projectile, position, rotation);
        bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * speed;

        BulletName bname = bullet.GetComponent<BulletName>();
        bname.Name = pname;
        bname.playerobject = gameObject;
        bname.shootscript = shootscript;
        bname.combo = combi;
        bname.survival = survive;
        bname.Akimbo = false;

        playeranim.Throw();
        audioS.PlayOneShot(shoot);
    }

    [Command]
    void Cmdgadgetshoot(Vector3 position, Quaternion rotation, string pname, bool combi, bool survive)
    {
        Rpcgadgetshoot(position, rotation, pname, combi, survive);
    }

    /// <summary>
    /// The other copies throw their own grenade; the thrower already has one.
    /// </summary>
    [ClientRpc]
    void Rpcgadgetshoot(Vector3 position, Quaternion rotation, string pname, bool combi, bool survive)
    {
        // A copy that has just respawned has no projectile loaded yet.
        if (isLocalPlayer || Projectile == null)
        {
            return;
        }

        gadgetshoot(position, rotation, pname, combi, survive);
    }

    // The slider now holds the slot's count; the grenade that is in hand writes it back.
    void bulletminus()
    {
        switch (eq.weaponindex)
        {
            case 10:
                eq.Guns.GetComponentInChildren<Jump_Nade>().bulletminus();
                break;
            case 11:
                eq.Guns.GetComponentInChildren<Grenade>().bulletminus();
                break;
            case 12:
                eq.Guns.GetComponentInChildren<Smoke_Nade>().bulletminus();
                break;
            case 15:
                eq.Guns.GetComponentInChildren<Push_Nade>().bulletminus();
                break;
        }
    }
}
