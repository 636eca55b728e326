/*
 * Turns one weapon on and off and passes its stats to the shared Shoot component. Start reads
 * whether the owning player is the local one from MyPlayer_Control, hides the display model and
 * holsters the weapon. gunon shows the gun, moves both hands to its grip points, plays an equip
 * flash that stops 0.2 s later, then copies every stat into either the main or the Akimbo set of
 * fields on shootscript, chosen by Akimbo. Only for the local player does it also show the
 * first-person model and ammo UI and load the bullet count from the slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enforcer : MonoBehaviour
{
    public Transform Gun, FPSGun, Displayweapon;

    public GameObject Bullet;

    public bool fullauto = false, Akimbo = false;

    public Transform Lhandpos;
    public Transform Rhandpos;

    public Transform Lhand;
    public Transform Rhand;

    public Text ammotext;
    public Slider ammo5Slider;
    public GameObject Ammo5;

    public RectTransform StatsPanel;
    /// <summary>
    /// These values are not used here directly; gunon copies them into shootscript each time the
    /// weapon is equipped, so changing them later has no effect until the next gunon.
    /// </summary>
    public float speed = 400f,
        bullet_lifetime = 2f,
        hipspread = 1.5f,
        scopespread = 1f,
        aimacc = 1.5f,
        time = 1f,
        fireRate = .05f,
        reloadCooldown = 1f;

    public int bullets = 7, clipcap = 7;

    public bool equipped = false;

    public AudioClip shoot;
    public AudioClip reload;

    /// <summary>
    /// Set in Start from the root's MyPlayer_Control; when false, gunon and gunoff leave the
    /// first-person model and ammo UI untouched.
    /// </summary>
    public bool playerIdentity = false;
    public GameObject Aim;
    public Shoot shootscript;
    public Gun_Aim gunaim;

    public ParticleSystem equipflash, primary;

    public GameObject ammopanel;
    public ParticleSystem Muzzleflare;

    public bool dummytest = false;
    // Use this for initialization

    void Start()
    {
        // With dummytest set, Start does nothing, so playerIdentity keeps its Inspector value and
        // the weapon keeps its scene state.
        if (dummytest) return;
        playerIdentity = transform.root.GetComponent<MyPlayer_Control>().Identity;
        Displayweapon.gameObject.SetActive(false);
        // gunoff returns at once if Gun is already inactive, so this call only holsters a gun that
        // starts out active.
        gunoff();
    }
    public void gunon()
    {
        // Equipping an already active gun, or equipping while this object is disabled, does
        // nothing, so repeated calls do not replay the flash or reset shootscript.
        if (Gun.gameObject.activeSelf == true || !gameObject.activeSelf)
            return;
        ammopanel.SetActive(true);
        Gun.gameObject.SetActive(true);
        Displayweapon.gameObject.SetActive(false);
        Lhand.position = Lhandpos.position;
        Rhand.position = Rhandpos.position;
        // The grip points are stored in the local space of Gun's grandparent, so the hand rest
        // positions stay correct as that rig moves.
        gunaim.LHandDefault = Gun.parent.parent.InverseTransformPoint(Lhandpos.position);
        gunaim.RHandDefault = Gun.parent.parent.InverseTransformPoint(Rhandpos.position);
        equipflash.Play();
        // Invoke finds the method by its name string, so renaming stopequipparticle silently stops
        // the flash from ending.
        Invoke("stopequipparticle", 0.2f);
        if (!Akimbo)
        {
            shootscript.ammo = ammo5Slider;
            shootscript.ammopanel = ammopanel.GetComponent<Text>();
            shootscript.Projectile = Bullet.gameObject;
            shootscript.speed = speed;
            shootscript.bullet_lifetime = bullet_lifetime;
            shootscript.hipspread = hipspread;
            shootscript.scopespread = scopespread;
            shootscript.aimacc = aimacc;
            shootscript.clipcap = clipcap;
            shootscript.fireRate = fireRate;
            shootscript.equipreload = reloadCooldown;
            shootscript.equipfirerate = fireRate;
            shootscript.fullauto = fullauto;
            shootscript.Muzzleflare = Muzzleflare;
            shootscript.reload = reload;
            shootscript.shoot = shoot;
            shootscript.noreload = false;
            shootscript.reloadCD = true;
            shootscript.wepswitch = false;
        }
        else
        {
            shootscript.Akimboammo = ammo5Slider;
            shootscript.Akimboammopanel = ammopanel.GetComponent<Text>();
            shootscript.AkimboProjectile = Bullet.gameObject;
            shootscript.Akimbospeed = speed;
            shootscript.Akimbobullet_lifetime = bullet_lifetime;
            shootscript.Akimbohipspread = hipspread;
            shootscript.Akimboscopespread = scopespread;
            shootscript.Akimboaimacc = aimacc;
            shootscript.Akimboclipcap = clipcap;
            shootscript.AkimbofireRate = fireRate;
            shootscript.Akimboequipreload = reloadCooldown;
            shootscript.Akimboequipfirerate = fireRate;
            shootscript.Akimbofullauto = fullauto;
            shootscript.AkimboMuzzleflare = Muzzleflare;
            shootscript.Akimboreload = reload;
            shootscript.Akimboshoot = shoot;
            shootscript.Akimbonoreload = false;
            shootscript.AkimboreloadCD = true;
            shootscript.Akimbowepswitch = false;
        }
        
        // equipped is only set true further down, so primary plays on every equip except the
        // first.
        if (equipped == true)
            primary.Play();
        if (!Akimbo)
        {
            shootscript.Charge = false;
        }
        else
        {
            shootscript.AkimboCharge = false;
        }
        Aim = shootscript.Aim;
        equipped = true;
        if (!playerIdentity)
        {

            return;
        }
        
        ammotext.enabled = true;
        FPSGun.gameObject.SetActive(true);
        Ammo5.SetActive(true);
        ammotext.text = ammo5Slider.value.ToString();
        if (!Akimbo)
        {
            // The slider value is cast to int, which drops any fraction; for example 6.7 becomes 6
            // bullets.
            shootscript.bullets = (int)ammo5Slider.value;
        }
        else
        {
            shootscript.Akimbobullets = (int)ammo5Slider.value;
        }
        ammopanel.GetComponent<Text>().text = ammo5Slider.value.ToString();
    }

    public void gunoff()
    {
        if (Gun.gameObject.activeSelf == false)
            return;
        Gun.gameObject.SetActive(false);
        // equipped stays true after the first gunon, so from then on the display model takes the
        // gun's place when holstered.
        if (equipped)
            Displayweapon.gameObject.SetActive(true);
        else
            Displayweapon.gameObject.SetActive(false);
        ammopanel.SetActive(false);
        if (!playerIdentity)
        {
            return;
        }
        ammotext.enabled = false;
        FPSGun.gameObject.SetActive(false);
        Ammo5.SetActive(false);
    }

    public void stopequipparticle()
    {
        equipflash.Stop();
    }
}
