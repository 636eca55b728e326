/*
 * Turns a shared Gadget shooter into a grenade launcher. gunon copies this grenade's projectile,
 * spread, clip, fire-rate and sound settings onto shootscript, shows the grenade model and
 * throw-path guides, and flags the animator; gunoff reverses the visuals. Ammo is kept in three
 * slot counters: bulletcount pushes the current slot's count into the shooter, and bulletminus
 * reads it back from ammo7Slider. The slot comes from eq.WeaponNumber, shifted down by one when
 * stat.akimbo is set, and a slot at zero hides Displaynade. Ammo UI is touched only when
 * playerIdentity is true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


public class Grenade : MonoBehaviour
{
    public Transform Displaynade;

    public GameObject Bullet;
    public float speed = 50;

    public float bullet_lifetime = 2;

    public float hipspread = 1f;

    public float scopespread = .1f;

    public float aimacc = .1f;

    /// <summary>
    /// Remaining grenades per equipment slot; bulletcount and bulletminus choose which one is live.
    /// </summary>
    public int slot1bullets = 2;
    public int slot2bullets = 2;
    public int slot3bullets = 2;

    public bool fullauto = false;

    public int clipcap = 2;


    public Transform Lhandpos;

    public Transform Rhandpos;

    public Transform Lhand;

    public Transform Rhand;

    public float time = 1f;

    public float fireRate = 0.5f;

    public float reloadCooldown = 1f;

    public Text ammotext;

    public Slider ammo7Slider;

    public GameObject Ammo7;

    public RectTransform StatsPanel;

    public bool equipped = false;

    public AudioClip shoot;

    public AudioClip reload;

    /// <summary>
    /// Filled in Start from the root's MyPlayer_Control.Identity and gates all ammo UI work in
    /// gunon and gunoff.
    /// </summary>
    public bool playerIdentity;

    public GameObject Aim;
    public Gadget shootscript;
    public Gun_Aim gunaim;
    public Equipment eq;
    public Status stat;
    public Soldier_Animator playeranim;
    public ParticleSystem equipflash;


    public Transform crosshairs;
    public Transform nadepath;
    public Transform nadepath2;

    /// <summary>
    /// When true, Start returns early, so playerIdentity keeps its inspector value and no
    /// MyPlayer_Control is needed on the root.
    /// </summary>
    public bool dummytest = false;

    void Start()
    {
        if(dummytest)
        {
            return;
        }

        playerIdentity = gameObject.transform.root.GetComponent<MyPlayer_Control>().Identity;
    }

    public void gunon()
    {
        // An active model means the grenade is already out. A repeat call returns before
        // re-copying settings or replaying the flash.
        if (Displaynade.gameObject.activeSelf)
        {
            return;
        }

        // crosshairs is optional. When it is set, nadepath and nadepath2 must be set too, since
        // they are switched with it.
        if(crosshairs != null)
        {
            crosshairs.gameObject.SetActive(false);
            nadepath.gameObject.SetActive(true);
            nadepath2.gameObject.SetActive(true);
        }
        
        equipflash.Play();
        // Invoke finds the method by its string name, so renaming stopequipparticle silently stops
        // the flash from ending 0.2 s later.
        Invoke("stopequipparticle", 0.2f);

        shootscript.Projectile = Bullet.gameObject;
        shootscript.speed = speed;
        shootscript.bullet_lifetime = bullet_lifetime;
        shootscript.hipspread = hipspread;
        shootscript.scopespread = scopespread;
        shootscript.aimacc = aimacc;

        shootscript.clipcap = clipcap;
        // fireRate goes to both fireRate and equipfirerate, while reloadCooldown is stored as
        // equipreload.
        shootscript.fireRate = fireRate;
        shootscript.equipreload = reloadCooldown;
        shootscript.equipfirerate = fireRate;

        shootscript.reload = reload;
        shootscript.shoot = shoot; 

        //mag reset
        shootscript.noreload = true;
        shootscript.reloadCD = true;
        shootscript.wepswitch = false;
        shootscript.Charged = true;
        
        Aim = shootscript.Aim;

        equipped = true;
        Displaynade.gameObject.SetActive(true);
        playeranim.nadeequipped = true;
        // checkstate runs after nadeequipped is set so the animator reads the new value.
        playeranim.checkstate();



        // Copies that are not the local player stop here, after the shared visual and shooter
        // setup.
        if (!playerIdentity)
        {
            return;
        }

        ammotext.enabled = true;

        ammotext.text = ammo7Slider.value.ToString();

        // The slider becomes the shooter's ammo display, and bulletminus later reads the slot
        // count back from it.
        shootscript.ammo = ammo7Slider;

        Ammo7.SetActive(true);

        // This runs last, so an empty slot hides Displaynade again straight after it was shown.
        bulletcount();



    }

    /// <summary>
    /// Mirrors gunon; it is skipped when the model is hidden and the grenade is not equipped, so a
    /// grenade whose slot reached zero (which hides the model) is still put away.
    /// </summary>
    public void gunoff()
    {
        if (!Displaynade.gameObject.activeSelf && !equipped)
        {
            return;
        }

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

        // Only the local player owns the ammo text and Ammo7 panel.
        if (!playerIdentity)
        {
            return;
        }

        ammotext.enabled = false;

        Ammo7.SetActive(false);


    }

    public void bulletcount()
    {
        // && binds tighter than ||. Without akimbo, weapon numbers 3, 4 and 5 map to slots 1, 2
        // and 3; with akimbo, 2, 3 and 4 do. For example, WeaponNumber 4 selects slot2 normally
        // but slot3 with akimbo. Any other number matches no branch and leaves shootscript.bullets
        // as it was.
        if (eq.WeaponNumber == 3 && !stat.akimbo || eq.WeaponNumber == 2 && stat.akimbo)
        {
            shootscript.bullets = slot1bullets;
            if(slot1bullets == 0)
            {
                // Hiding the model at zero ammo makes the next gunon call run the full equip again.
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

    /// <summary>
    /// Uses the same slot mapping as bulletcount but the other way round: the slider's current
    /// value is cast to int and stored in the matched slot.
    /// </summary>
    public void bulletminus()
    {
        if (eq.WeaponNumber == 3 && !stat.akimbo || eq.WeaponNumber == 2 && stat.akimbo)
        {
            slot1bullets = (int)ammo7Slider.value;
            if (slot1bullets == 0)
            {
                Displaynade.gameObject.SetActive(false);
            }

        }
        if (eq.WeaponNumber == 4 && !stat.akimbo || eq.WeaponNumber == 3 && stat.akimbo)
        {
            slot2bullets = (int)ammo7Slider.value;
            if (slot2bullets == 0)
            {
                Displaynade.gameObject.SetActive(false);
            }
        }
        if (eq.WeaponNumber == 5 && !stat.akimbo || eq.WeaponNumber == 4 && stat.akimbo)
        {
            slot3bullets = (int)ammo7Slider.value;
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

    /// <summary>
    /// Refills the slider and all three slots to clipcap without re-showing Displaynade. Unity also
    /// calls a method named Reset in the editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        ammo7Slider.value = clipcap;
        slot1bullets = clipcap;
        slot2bullets = clipcap;
        slot3bullets = clipcap;
    }

}
