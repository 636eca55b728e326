/*
 * Equips the booster by copying its projectile, spawn point, flare, timings and sounds into the
 * shared MovementGadget, which does the firing. Whichever gadget last ran gunon decides what
 * MovementGadget fires. gunon and gunoff show and hide the held model and, on the local player,
 * the ammo UI.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The booster of the movement-gadget slot (set 6, gear 2). Like Grapplehook it loads its
/// projectile, spawn point, flare and timings into the player's MovementGadget on gunon; the
/// MovementGadget shows the flare when it fires with Gadget "booster".
/// </summary>
public class Booster : MonoBehaviour
{
    public GameObject Displayweapon;
    public GameObject Bullet;
    public string gunname = "booster";
    public float speed = 50f;
    public float bullet_lifetime = 0.5f;
    public float hipspread;
    public float scopespread;
    public float aimacc;
    public int clipcap = 1;
    public float fireRate = 3f;
    public float reloadCooldown = 3f;
    public bool equipped;
    public Slider ammo14Slider;
    public GameObject Ammo14;
    public AudioClip shoot;
    public AudioClip reload;
    public bool dummytest;
    public GameObject Boostflare;
    public Transform bulletspawn;
    public GameObject Aim;
    public MovementGadget shootscript;
    public ParticleSystem equipflash;
    public ParticleSystem primary;

    void Start()
    {
        if (dummytest)
        {
            return;
        }

        Displayweapon.SetActive(false);
    }

    public void gunon()
    {
        Displayweapon.SetActive(true);
        equipflash.Play();
        // The equip flash plays for 0.2 seconds. stopequipparticle is reached by name through
        // Invoke, so renaming that method would leave the flash running.
        Invoke("stopequipparticle", 0.2f);

        shootscript.Gadget = gunname;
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
        shootscript.Boostflare = Boostflare;
        shootscript.bulletspawn = bulletspawn;
        shootscript.reload = reload;
        shootscript.shoot = shoot;
        shootscript.noreload = false;
        shootscript.reloadCD = true;
        shootscript.wepswitch = false;
        // primary plays only when equipped is already true, so the first gunon skips it and every
        // later one plays it.
        if (equipped)
        {
            primary.Play();
        }
        shootscript.Charge = false;
        equipped = true;

        // Remote copies have no ammo slider.
        if (ammo14Slider == null)
        {
            return;
        }

        // Aim is read back from MovementGadget; it is the only value in gunon that flows from
        // there into this component.
        Aim = shootscript.Aim;
        shootscript.ammo = ammo14Slider;
        Ammo14.SetActive(true);
        // The slider's float value is truncated into the bullet count, so a slider at 1 gives 1
        // bullet and anything below 1 gives 0.
        shootscript.bullets = (int)ammo14Slider.value;
    }

    public void gunoff()
    {
        Displayweapon.SetActive(false);
        if (ammo14Slider == null)
        {
            return;
        }

        Ammo14.SetActive(false);
    }

    public void stopequipparticle()
    {
        equipflash.Stop();
    }
}
