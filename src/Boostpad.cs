/*
 * Equips the boost pad by loading its pad projectile, spawn point, timings and sounds into the
 * shared MovementGadget, which does the firing. Unlike Booster, it passes no Boostflare. gunon and
 * gunoff show and hide the held model and, when an ammo slider exists, the ammo UI.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boost pad of the movement-gadget slot (set 6, gear 3). Like Grapplehook it loads its
/// projectile (the pad), spawn point and timings into the player's MovementGadget on gunon.
/// </summary>
public class Boostpad : MonoBehaviour
{
    public GameObject Displayweapon;
    public GameObject Bullet;
    public string gunname = "boostpad";
    public float speed = 20f;
    public float bullet_lifetime = 0.5f;
    public float hipspread;
    public float scopespread;
    public float aimacc;
    public int clipcap = 1;
    public float fireRate = 3f;
    public float reloadCooldown = 3f;
    public bool equipped;
    public Slider ammo17Slider;
    public GameObject Ammo17;
    public AudioClip shoot;
    public AudioClip reload;
    public bool dummytest;
    public Transform bulletspawn;
    public GameObject Aim;
    public MovementGadget shootscript;
    public ParticleSystem equipflash;
    public ParticleSystem primary;

    void Start()
    {
        // dummytest skips hiding the display model at start, leaving it as placed.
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
        // stopequipparticle is called by name through Invoke after 0.2 seconds to end the equip
        // flash.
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
        shootscript.bulletspawn = bulletspawn;
        shootscript.reload = reload;
        shootscript.shoot = shoot;
        // noreload false, reloadCD true and wepswitch false are set on every equip, whatever the
        // previous gadget left.
        shootscript.noreload = false;
        shootscript.reloadCD = true;
        shootscript.wepswitch = false;
        // equipped is still false on the first gunon, so primary plays from the second equip
        // onward.
        if (equipped)
        {
            primary.Play();
        }
        shootscript.Charge = false;
        equipped = true;

        // Remote copies have no ammo slider.
        if (ammo17Slider == null)
        {
            return;
        }

        Aim = shootscript.Aim;
        shootscript.ammo = ammo17Slider;
        Ammo17.SetActive(true);
        // A slider value of 1 casts to 1 bullet; a fractional value such as 0.5 truncates to 0.
        shootscript.bullets = (int)ammo17Slider.value;
    }

    public void gunoff()
    {
        Displayweapon.SetActive(false);
        if (ammo17Slider == null)
        {
            return;
        }

        Ammo17.SetActive(false);
    }

    public void stopequipparticle()
    {
        equipflash.Stop();
    }
}
