/*
 * Swaps the shield between its held model and its holstered display model, and on equipping copies
 * its firing values into the shared Shoot component, so that one shooter fires whichever gadget is
 * out. Start hides both models for a real player. gunon and gunoff each return early when the held
 * model is already in the state asked for, so repeated calls do nothing. The ammo text, the slider
 * and the slot count are touched only when the player's Identity flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The deployable shield generator of the gadget slots (weapon set 3, gear 1). Like the other set-3
/// gadgets it loads its projectile and timings into the player's Shoot on gunon and keeps its own
/// count for each of the three weapon slots it can sit in.
/// </summary>
public class Shield : MonoBehaviour
{
    public Transform Gadget;
    public Transform Displayweapon;
    public Transform Lhandpos;
    public Transform Rhandpos;
    public Transform Lhand;
    public Transform Rhand;
    public GameObject Bullet;
    public float speed = 20f;
    public float bullet_lifetime = 2f;
    public float hipspread;
    public float scopespread;
    public float aimacc;
    public int slot1bullets = 2;
    public int slot2bullets = 2;
    public int slot3bullets = 2;
    public int clipcap = 2;
    public float fireRate = 1f;
    public float reloadCooldown = 1f;
    public bool fullauto;
    public Text ammotext;
    public Slider ammo9Slider;
    public GameObject Ammo9;
    public bool equipped;
    public AudioClip shoot;
    public AudioClip reload;
    public bool playerIdentity;
    public bool dummytest;
    public GameObject Aim;
    public Shoot shootscript;
    public Gun_Aim gunaim;
    public Equipment eq;
    public Status stat;
    public ParticleSystem equipflash;
    public ParticleSystem primary;

    void Start()
    {
        if (dummytest)
        {
            // A dummy copy skips the MyPlayer_Control lookup on its root, and its models stay as
            // placed.
            return;
        }

        playerIdentity = transform.root.GetComponent<MyPlayer_Control>().Identity;
        Displayweapon.gameObject.SetActive(false);
        // equipped is still false at this point, so gunoff also leaves the holstered model hidden.
        gunoff();
    }

    public void gunon()
    {
        // Already shown means already loaded into the shooter.
        if (Gadget.gameObject.activeSelf)
        {
            return;
        }

        Gadget.gameObject.SetActive(true);
        Displayweapon.gameObject.SetActive(false);
        Lhand.position = Lhandpos.position;
        Rhand.position = Rhandpos.position;
        // The hand defaults are stored in the local space of Gadget's grandparent, not in world
        // space.
        gunaim.LHandDefault = Gadget.parent.parent.InverseTransformPoint(Lhandpos.position);
        gunaim.RHandDefault = Gadget.parent.parent.InverseTransformPoint(Rhandpos.position);
        equipflash.Play();
        Invoke("stopequipparticle", 0.2f);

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
        shootscript.reload = reload;
        shootscript.shoot = shoot;
        // The shield is never reloaded; Reset refills it.
        shootscript.noreload = true;
        shootscript.reloadCD = true;
        shootscript.wepswitch = false;
        // equipped becomes true only at the end of gunon, so the very first equip skips this
        // effect and later ones play it.
        if (equipped)
        {
            primary.Play();
        }
        shootscript.Charge = false;
        Aim = shootscript.Aim;
        equipped = true;

        if (!playerIdentity)
        {
            return;
        }

        ammotext.enabled = true;
        Ammo9.SetActive(true);
        // The text shows the slider's current value, and Shoot is given the same slider for its
        // ammo.
        ammotext.text = ammo9Slider.value.ToString();
        shootscript.ammo = ammo9Slider;
        bulletcount();
    }

    public void gunoff()
    {
        if (!Gadget.gameObject.activeSelf)
        {
            return;
        }

        Gadget.gameObject.SetActive(false);
        // Once equipped, the holstered model shows while the shield is off.
        Displayweapon.gameObject.SetActive(equipped);

        if (!playerIdentity)
        {
            return;
        }

        ammotext.enabled = false;
        Ammo9.SetActive(false);
    }

    /// <summary>
    /// Slot 1 is weapon 3 (2 with akimbo), slot 2 weapon 4 (3), slot 3 weapon 5 (4).
    /// </summary>
    public void bulletcount()
    {
        // With akimbo each slot sits one weapon number lower: WeaponNumber 3 means slot 1 without
        // akimbo but slot 2 with it. If no case matches, shootscript.bullets keeps its earlier
        // value.
        if (eq.WeaponNumber == 3 && !stat.akimbo || eq.WeaponNumber == 2 && stat.akimbo)
        {
            shootscript.bullets = slot1bullets;
        }
        if (eq.WeaponNumber == 4 && !stat.akimbo || eq.WeaponNumber == 3 && stat.akimbo)
        {
            shootscript.bullets = slot2bullets;
        }
        if (eq.WeaponNumber == 5 && !stat.akimbo || eq.WeaponNumber == 4 && stat.akimbo)
        {
            shootscript.bullets = slot3bullets;
        }
    }

    public void stopequipparticle()
    {
        equipflash.Stop();
    }

    public void Reset()
    {
        ammo9Slider.value = clipcap;
        slot1bullets = clipcap;
        slot2bullets = clipcap;
        slot3bullets = clipcap;
    }
}
