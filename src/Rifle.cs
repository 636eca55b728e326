/*
 * Holds the rifle's firing stats and equips or stows it on the player's shared Shoot component.
 * gunon shows the gun, snaps the hands to its grips and copies every stat, sound and the
 * projectile into Shoot. For the local player it also restores the ammo UI from the rifle's
 * slider. gunoff hides the gun and swaps in the display model. Start needs a MyPlayer_Control on
 * the root unless dummytest is set.
 */
using UnityEngine;
using UnityEngine.UI;
public class Rifle : MonoBehaviour
{
    public float speed = 1000;
    public float bullet_lifetime = 2;
    public float hipspread = 8;
    public float scopespread = 3;
    public float aimacc = 8;
    public int bullets = 15;
    public int clipcap = 15;
    public float time = 1;
    public float fireRate = 0.75f;
    public float reloadCooldown = 2;
    public bool fullauto = true;


    public Transform Gun;
    public Transform FPSGun;
    public Transform Displayweapon;

    public GameObject Bullet;
    public Transform Lhandpos;
    public Transform Rhandpos;
    public Transform Lhand;
    public Transform Rhand;

    public Text ammotext;
    public Slider ammo1Slider;
    public GameObject Ammo1_1;


    public RectTransform StatsPanel;

    public bool equipped;

    public AudioClip shoot;
    public AudioClip reload;

    public bool playerIdentity;
    public ParticleSystem Muzzleflare;

    public GameObject Aim;
    public Shoot shootscript;
    public Gun_Aim gunaim;
    public ParticleSystem equipflash;
    public ParticleSystem primary;
    public GameObject ammopanel;

    public bool dummytest;

	// Use this for initialization
	void Start ()
    {
        if (dummytest)
            return;

        playerIdentity = transform.root.GetComponent<MyPlayer_Control>().Identity;
        Displayweapon.gameObject.SetActive(false);

    }


    public void gunon()
    {
        // Returning while the gun is already active keeps repeated calls from replaying the flash
        // or resetting Shoot.
        if (Gun.gameObject.activeSelf)
            return;

        Gun.gameObject.SetActive(true);
        Displayweapon.gameObject.SetActive(false);
        Lhand.position = Lhandpos.position;
        Rhand.position = Rhandpos.position;

        // Grip positions are stored as local points of the gun's grandparent transform, so Gun_Aim
        // gets defaults that move with that transform.
        gunaim.LHandDefault = Gun.parent.parent.InverseTransformPoint(Lhandpos.position);
        gunaim.RHandDefault = Gun.parent.parent.InverseTransformPoint(Rhandpos.position);

        equipflash.Play();
        // Invoke calls stopequipparticle by name after 0.2 seconds, so the method name must stay
        // in step with this string.
        Invoke("stopequipparticle", .2f);

        // Shoot is shared, so these fields hold whatever the last gunon call wrote. The weapon
        // equipped last decides how shots behave.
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

        // Unlike Rotateshield, which sets noreload to true, the rifle leaves reloading available.
        shootscript.noreload = false;
        shootscript.reloadCD = true;
        shootscript.wepswitch = false;

        // equipped only becomes true after this check, so the primary particle plays on re-equips
        // and not on the first equip.
        if (equipped)
        {
            primary.Play();
        }
        shootscript.Charge = false;

        Aim = shootscript.Aim;
        equipped = true;

        // Remote copies stop here, so only the local player's HUD and first-person model are
        // touched.
        if (!playerIdentity)
        {
            return;
        }

        ammotext.enabled = true;
        ammopanel.SetActive(true);
        ammotext.text = ammo1Slider.value.ToString();
        shootscript.ammo = ammo1Slider;
        shootscript.ammopanel = ammopanel.GetComponent<Text>();
        FPSGun.gameObject.SetActive(true);
        Ammo1_1.SetActive(true);
        // The remaining rounds live in the slider between equips and are read back into Shoot each
        // time the rifle comes out.
        shootscript.bullets = (int)ammo1Slider.value;
        ammopanel.GetComponent<Text>().text = ammo1Slider.value.ToString();
       

    }


    public void gunoff()
    {
        if (!Gun.gameObject.activeSelf)
            return;


        Gun.gameObject.SetActive(false);


        // The display model appears only once the rifle has been equipped at least once.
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

        FPSGun.gameObject.SetActive(false);

        Ammo1_1.SetActive(false);
        ammotext.enabled = false;
        ammopanel.SetActive(false);

    }

    public void stopequipparticle()

    {
        equipflash.Stop();
    }
}
