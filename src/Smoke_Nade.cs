/*
 * Equips a smoke grenade onto a Gadget component and keeps separate counts for three equipment
 * slots. gunon swaps the crosshair for the throw path, copies throw settings into the Gadget,
 * marks the animator, and for the local player shows the ammo UI and calls bulletcount.
 * bulletcount loads the active slot's count into the Gadget, and bulletminus writes the slider
 * back into that slot; both hide the display model at zero. The active slot comes from
 * eq.WeaponNumber, shifted down by one when stat.akimbo is set. Reset refills every slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class Smoke_Nade : MonoBehaviour
{
    public Transform Nade;
    public Transform Displaynade;
    public float speed = 50f;
    public float bullet_lifetime = 2f;
    public GameObject Bullet;
    public float hipspread;
    public float scopespread;
    public float aimacc;
    public bool fullauto;
    public Transform Lhandpos, Rhandpos, Lhand, Rhand;
    /// <summary>
    /// One count per grenade slot, all starting at clipcap.
    /// </summary>
    public int slot1bullets = 2, slot2bullets = 2, slot3bullets = 2,  clipcap = 2;
    public float time = 1;
    public float fireRate = 0.5f;
    public float reloadCooldown = 1f;
    public Text ammotext;
    public Slider ammo8Slider;
    public GameObject Ammo8;
    public RectTransform StatsPanel;
    public bool equipped;
    public AudioClip shoot, reload;
    public bool playerIdentity;
    public GameObject Aim;

    public Gadget shootscript;
    public Gun_Aim gunaim;
    public Equipment eq;
    public Status stat;
    public Soldier_Animator playeranim;
    public ParticleSystem equipflash;
    public Transform crosshairs, nadepath, nadepath2;
    public bool dummytest = false;

    void Start()
	{
        if (dummytest == true)
            return;
        playerIdentity = transform.root.GetComponent<MyPlayer_Control>().Identity;
	}

	/// <summary>
	/// Equip state is keyed on Displaynade being active, since this gadget has no separate held
	/// model.
	/// </summary>
	public void gunon ()
	{
		if (Displaynade.gameObject.activeSelf)
			return;
        // Crosshairs are optional; when assigned, the two throw path objects replace them while
        // the grenade is held.
        if (crosshairs != null)
        {
            crosshairs.gameObject.SetActive(false);
            nadepath.gameObject.SetActive(true);
            nadepath2.gameObject.SetActive(true);
        }
        
        equipflash.Play();
        Invoke("stopequipparticle", 0.2f);

        shootscript.ammo = ammo8Slider;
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
        // noreload is set true here, unlike the guns.
        shootscript.noreload = true;
        shootscript.reloadCD = true;
        shootscript.wepswitch = false;
        shootscript.Charged = true;
        Aim = shootscript.Aim;
        

        equipped = true;
        Displaynade.gameObject.SetActive(true);
        playeranim.nadeequipped = true;
        // checkstate runs after the flag changes so the animator picks up the grenade stance.
        playeranim.checkstate();

        if (!playerIdentity)
            return;

        ammotext.enabled = true;
        ammotext.text = ammo8Slider.value.ToString();
        Ammo8.SetActive(true);
        bulletcount();
    }

	/// <summary>
	/// Returns only when the model is hidden and the grenade is unequipped, so gunoff still runs if
	/// bulletcount hid the model at zero while equipped.
	/// </summary>
	public void gunoff ()
	{
		if (!Displaynade.gameObject.activeSelf && !equipped)
			return;
        if (crosshairs != null)
        {
            crosshairs.gameObject.SetActive(true);
            nadepath.gameObject.SetActive(false);
            nadepath2.gameObject.SetActive(false);
        }
        Displaynade.gameObject.SetActive (false);
        equipped = false;
        playeranim.nadeequipped = false;
        playeranim.checkstate();

        if (!playerIdentity)
            return;

		ammotext.enabled = false;
		Ammo8.SetActive(false);

	}

    public void bulletcount()
    {
        // Slot mapping: WeaponNumber 3 without akimbo or 2 with akimbo is slot 1, and likewise 4/3
        // and 5/4 for slots 2 and 3; for a given akimbo value at most one branch matches, and
        // other numbers leave bullets unchanged.
        if (eq.WeaponNumber == 3 && stat.akimbo != true || eq.WeaponNumber == 2 && stat.akimbo == true)
        {
            shootscript.bullets = slot1bullets;
            if(slot1bullets == 0)
            {
                // An empty slot hides the held grenade even though it is still equipped.
                Displaynade.gameObject.SetActive(false);
            }
        }

        if (eq.WeaponNumber == 4 && stat.akimbo != true || eq.WeaponNumber == 3 && stat.akimbo == true)
        {
            shootscript.bullets = slot2bullets;
            if (slot2bullets == 0)
            {
                Displaynade.gameObject.SetActive(false);
            }
        }

        if (eq.WeaponNumber == 5 && stat.akimbo != true || eq.WeaponNumber == 4 && stat.akimbo == true)
        {
            shootscript.bullets = slot3bullets;
            if (slot3bullets == 0)
            {
                Displaynade.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Uses the same slot mapping as bulletcount but copies the slider's truncated value into the
    /// slot instead of reading from it.
    /// </summary>
    public void bulletminus()
    {
        if (eq.WeaponNumber == 3 && stat.akimbo != true || eq.WeaponNumber == 2 && stat.akimbo == true)
        {
            slot1bullets = (int)ammo8Slider.value;
            if (slot1bullets == 0)
            {
                Displaynade.gameObject.SetActive(false);
            }
        }
        if (eq.WeaponNumber == 4 && stat.akimbo != true || eq.WeaponNumber == 3 && stat.akimbo == true)
        {
            slot2bullets = (int)ammo8Slider.value;
            if (slot2bullets == 0)
            {
                Displaynade.gameObject.SetActive(false);
            }
        }
        if (eq.WeaponNumber == 5 && stat.akimbo != true || eq.WeaponNumber == 4 && stat.akimbo == true)
        {
            slot3bullets = (int)ammo8Slider.value;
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
    /// Refills the slider and all three slots to clipcap (2 by default). Unity also calls a method
    /// named Reset in the editor when the component is added or reset, so ammo8Slider must be
    /// assigned by then.
    /// </summary>
    public void Reset()
    {
        ammo8Slider.value = clipcap;
        slot1bullets = clipcap;
        slot2bullets = clipcap;
        slot3bullets = clipcap;
    }
}
