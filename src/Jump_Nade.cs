/*
 * Equips and unequips a grenade-style weapon. gunon copies this weapon's settings into the Gadget
 * shooter, shows the grenade model, swaps the crosshairs for the path markers and updates the
 * animator; gunoff reverses the visuals. Ammo is kept in three counters, one per equipment slot.
 * bulletcount pushes the active slot's counter into the shooter, and bulletminus reads it back
 * from the ammo slider. UI changes happen only when the root's MyPlayer_Control reports Identity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class Jump_Nade : MonoBehaviour 
{
    public Transform Displaynade;
	public GameObject Bullet;
    public float speed = 50f;
    public float bullet_lifetime = 2f;
    public float hipspread = 0.08f;
    public float scopespread = 0.01f;
    public float aimacc = 0.01f;

    public bool fullauto = false; //Semi, fully automatic - true
    /// <summary>
    /// There is one counter per slot the grenade can sit in, and Reset fills all three to clipcap.
    /// </summary>
    public int slot1bullets = 2;
    public int slot2bullets = 2;
    public int slot3bullets = 2;
    public int clipcap = 2;
    public float time = 1.0f;
    public float fireRate = 0.5f;
    public float reloadCooldown = 1.0f;

    public Transform Lhandpos;
    public Transform Rhandpos;
    public Transform Lhand;
    public Transform Rhand;
    public Text ammotext;
    public Slider ammo4Slider;
    public GameObject Ammo4; //the ammo ui slider in player 
    public RectTransform StatsPanel;
    public bool equipped;
    public AudioClip shoot;
    public AudioClip reload;

    public bool playerIdentity;
    public GameObject Aim; //the aim marker in player
    public Gadget shootscript;
    public Gun_Aim gunaim;
    public Equipment eq;
    public Status stat;
    public Soldier_Animator playeranim;
    public ParticleSystem equipflash;

    public Transform crosshairs;
    public Transform nadepath;
    public Transform nadepath2;

    public bool dummytest;

    // Use this for initialization
    void Start () 
    {
        // dummytest skips reading Identity from the root's MyPlayer_Control, so playerIdentity
        // keeps its inspector value.
        if (dummytest)
            return;

        playerIdentity = transform.root.GetComponent<MyPlayer_Control>().Identity;
	}

    public void gunon()
    {
        // The active grenade model acts as the equipped check, so a second gunon call does
        // nothing.
        if (Displaynade.gameObject.activeSelf)
            return;

        if (crosshairs != null)
        {
            crosshairs.gameObject.SetActive(false);
            nadepath.gameObject.SetActive(true);
            nadepath2.gameObject.SetActive(true);
        }

        equipflash.Play(); //the equip gun particle flash
        // The equip flash is stopped after 0.2 seconds.
        Invoke("stopequipparticle", 0.2f);
        // All shooter settings are rewritten on each equip. fireRate fills both fireRate and
        // equipfirerate, and reloadCooldown goes to equipreload.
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
        shootscript.reload = reload;
        shootscript.shoot = shoot;
        shootscript.noreload = true;
        shootscript.reloadCD = true;
        shootscript.wepswitch = false;
        shootscript.Charged = true;
        Aim = shootscript.Aim;
        equipped = true;
        Displaynade.gameObject.SetActive(true);
        playeranim.nadeequipped = true;
        playeranim.checkstate();

        //ui set
        if (!playerIdentity)
        {
            // Copies without Identity stop here, so the text, slider and ammo are left untouched.
            return;
        }

        ammotext.enabled = true;
        ammotext.text = ammo4Slider.value.ToString();
        // The slider becomes the shooter's ammo display, and bulletcount then loads the active
        // slot's count into it.
        shootscript.ammo = ammo4Slider;
        Ammo4.SetActive(true);
        bulletcount();
    }

    public void gunoff()
    {
        // Returns only when the model is hidden and equipped is false. If either is still set,
        // unequipping proceeds.
        if (!Displaynade.gameObject.activeSelf && !equipped)
            return;

        if (crosshairs != null)
        {
            crosshairs.gameObject.SetActive(true);
            nadepath.gameObject.SetActive(false);
            nadepath2.gameObject.SetActive(false);
        }

        Displaynade.gameObject.SetActive(false);
        equipped = false;
        playeranim.nadeequipped = false;
        playeranim.checkstate();

        //ui set
        if (!playerIdentity)
        {
            return;
        }

        ammotext.enabled = false;
        Ammo4.SetActive(false);
    }

    public void bulletcount()
    {
        // WeaponNumber 3, 4 and 5 select slots 1, 2 and 3; with akimbo each shifts down by one, so
        // 3 with akimbo is slot 2. Because && binds tighter than ||, each test reads as (3 and not
        // akimbo) or (2 and akimbo). An empty slot hides the model.
        if (eq.WeaponNumber == 3 && !stat.akimbo || eq.WeaponNumber == 2 && stat.akimbo)
        {
            shootscript.bullets = slot1bullets;
            if (slot1bullets == 0)
            {
                Displaynade.gameObject.SetActive(false);
            }
        }
        if (eq.WeaponNumber == 4 && !stat.akimbo || eq.WeaponNumber == 3 && stat.akimbo)
        {
            shootscript.bullets = slot2bullets;
            if (slot2bullets == 0)
            {
                Displaynade.gameObject.SetActive(false);
            }
        }
        if (eq.WeaponNumber == 5 && !stat.akimbo || eq.WeaponNumber == 4 && stat.akimbo)
        {
            shootscript.bullets = slot3bullets;
            if (slot3bullets == 0)
            {
                Displaynade.gameObject.SetActive(false);
            }
        }
    }

    public void bulletminus()
    {
        if (eq.WeaponNumber == 3 && !stat.akimbo || eq.WeaponNumber == 2 && stat.akimbo)
        {
            // Reads the slider value back into the active slot's counter, truncated to int.
            slot1bullets = (int)ammo4Slider.value;
            if (slot1bullets == 0)
            {
                Displaynade.gameObject.SetActive(false);
            }
        }
        if (eq.WeaponNumber == 4 && !stat.akimbo || eq.WeaponNumber == 3 && stat.akimbo)
        {
            slot2bullets = (int)ammo4Slider.value;
            if (slot2bullets == 0)
            {
                Displaynade.gameObject.SetActive(false);
            }
        }
        if (eq.WeaponNumber == 5 && !stat.akimbo || eq.WeaponNumber == 4 && stat.akimbo)
        {
            slot3bullets = (int)ammo4Slider.value;
            if (slot3bullets == 0)
            {
                Displaynade.gameObject.SetActive(false);
            }
        }
    }

    public void stopequipparticle()
    {
        equipflash.Stop();
    }

    public void Reset()
    {
        // Refills the slider and all three slot counters to clipcap.
        ammo4Slider.value = clipcap;
        slot1bullets = clipcap;
        slot2bullets = clipcap;
        slot3bullets = clipcap;
    }
}
