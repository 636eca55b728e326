/*
 * A rotating-shield gadget that equips onto the shared Shoot component the way a gun does, but
 * with reloading disabled. It keeps a separate round count for each equipment slot it can occupy.
 * gunon copies the gadget's stats into Shoot, and for the local player it loads the current slot's
 * count through bulletcount. bulletminus saves the slider value back into that slot's count. Reset
 * refills the slider and all three slots to clipcap.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rotateshield : MonoBehaviour
{
    public float speed = 50f;
    public float bullet_lifetime = 2;
    public float hipspread = 0f;
    public float scopespread = 0f;
    public float aimacc = 0f;
    /// <summary>
    /// One saved count per slot, so copies in different slots keep separate ammo.
    /// </summary>
    public int slot1bullets = 2;
    public int slot2bullets = 2;
    public int slot3bullets = 2;
    public int clipcap = 2;
    public float time = 1;
    public float fireRate = 0.5f;
    public float reloadCooldown = 0;
    public bool fullauto = true;

    public Transform Gadget;
    public Transform Displayweapon;

    public GameObject Bullet;
    public Transform Lhandpos;
    public Transform Rhandpos;
    public Transform Lhand;
    public Transform Rhand;

    public Text ammotext;
    public Slider ammo12Slider;
    public GameObject Ammo12;


    public RectTransform StatsPanel;

    public bool equipped;

    public AudioClip shoot;
    public AudioClip reload;

    public bool playerIdentity;

    public GameObject Aim;
    public Shoot shootscript;
    public Gun_Aim gunaim;
    public Equipment eq;
    public Status stat;

    public ParticleSystem equipflash;
    public ParticleSystem primary;

    public bool dummytest;

    // Use this for initialization
    void Start ()
    {
        if (dummytest)
            return;

        playerIdentity = transform.root.GetComponent<MyPlayer_Control>().Identity;
        Displayweapon.gameObject.SetActive(false);

        // gunoff acts only if the gadget object starts active. Because equipped is still false,
        // the display model stays hidden.
        gunoff();
    }


    public void gunon()
    {
        if (Gadget.gameObject.activeSelf)
            return;

        Gadget.gameObject.SetActive(true);
        Displayweapon.gameObject.SetActive(false);

        equipflash.Play();
        Invoke("stopequipparticle", .2f);


        Lhand.position = Lhandpos.position;
        Rhand.position = Rhandpos.position;

        gunaim.LHandDefault = Gadget.parent.parent.InverseTransformPoint(Lhandpos.position);
        gunaim.RHandDefault = Gadget.parent.parent.InverseTransformPoint(Rhandpos.position);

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
        // noreload is true here, so ammo comes back only through Reset.
        shootscript.noreload = true;
        shootscript.reloadCD = true;
        shootscript.wepswitch = false;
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

        ammotext.text = ammo12Slider.value.ToString();
        shootscript.ammo = ammo12Slider;
        
        Ammo12.SetActive(true);
        // Loads the current slot's saved count into Shoot after the slider is wired.
        bulletcount();

    }


    public void gunoff()
    {
        if (!Gadget.gameObject.activeSelf)
            return;

        Gadget.gameObject.SetActive(false);
        if (equipped)
        {
            Displayweapon.gameObject.SetActive(true);
        }
        else
        {
            Displayweapon.gameObject.SetActive(false);
        }

        if (!playerIdentity)
            return;

        ammotext.enabled = false;
     
        Ammo12.SetActive(false);

    }
    public void bulletcount()
    {

        // && binds tighter than ||. Without akimbo, weapon numbers 3, 4 and 5 map to slots 1, 2
        // and 3. With akimbo each shifts down by one, so number 3 with akimbo reads slot 2. Other
        // numbers leave Shoot's bullets unchanged.
        if (eq.WeaponNumber == 3 && !stat.akimbo || eq.WeaponNumber == 2 && stat.akimbo)
            shootscript.bullets = slot1bullets;

        if (eq.WeaponNumber == 4 && !stat.akimbo || eq.WeaponNumber == 3 && stat.akimbo)
            shootscript.bullets = slot2bullets;

        if (eq.WeaponNumber == 5 && !stat.akimbo||  eq.WeaponNumber == 4 && stat.akimbo)
            shootscript.bullets = slot3bullets;

    }

    /// <summary>
    /// Uses the same number-to-slot mapping as bulletcount, writing the slider value into the
    /// current slot's count.
    /// </summary>
    public void bulletminus()
    {
        if (eq.WeaponNumber == 3 && !stat.akimbo || eq.WeaponNumber == 2 && stat.akimbo)
            slot1bullets = (int)ammo12Slider.value;

        if (eq.WeaponNumber == 4 && !stat.akimbo || eq.WeaponNumber == 3 && stat.akimbo)
            slot2bullets = (int)ammo12Slider.value;

        if (eq.WeaponNumber == 5 && !stat.akimbo || eq.WeaponNumber == 4 && stat.akimbo)
            slot3bullets = (int)ammo12Slider.value;

    }

    public void stopequipparticle()

    {
        equipflash.Stop();
    }

    /// <summary>
    /// Unity also calls a method named Reset in the editor when the component is added or reset, so
    /// this also runs there and touches the slider.
    /// </summary>
    public void Reset()
    {
        ammo12Slider.value = clipcap;
        slot1bullets = clipcap;
        slot2bullets = clipcap;
        slot3bullets = clipcap;

    }
}
