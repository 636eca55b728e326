/*
 * Equips and holsters a shotgun on a player rig by toggling its held and display models and
 * copying its firing settings into a shared Shoot component. gunon pushes projectile, speed,
 * spread, fire rate, reload cooldown, clip size and sounds into shootscript and resets its reload
 * and switch flags. Only the local player (playerIdentity) also gets the ammo UI and first-person
 * model, with the shot count loaded from ammo6Slider. gunoff reverses the visibility and UI. Start
 * must run first so playerIdentity comes from the root MyPlayer_Control.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shotgun : MonoBehaviour
{
    public Transform Gun;
    public Transform FPSGun;
    public Transform Displayweapon;
    public float speed = 300f;
    public float bullet_lifetime = 2f;
    public GameObject Bullet;
    public float hipspread = 16;
    public float scopespread = 8;
    public float aimacc = 16;
    public bool fullauto = false;
    public Transform Lhandpos, Rhandpos, Lhand, Rhand;
    public int bullets = 8, clipcap = 8;
    public float time = 1;
    public float fireRate = 1.8f;
    public float reloadCooldown = 0.8f;
    public Text ammotext;
    public Slider ammo6Slider;
    public GameObject Ammo6;
    public RectTransform StatsPanel;
    public bool equipped;
    public AudioClip shoot, reload;
    public bool playerIdentity;
    public ParticleSystem Muzzleflare;
    public GameObject Aim;

    public Shoot shootscript;
    public Gun_Aim gunaim;
    public ParticleSystem equipflash;
    public ParticleSystem primary;
    public GameObject ammopanel;
    public bool dummytest = false;

    /// <summary>
    /// With dummytest set, the root lookup is skipped and playerIdentity keeps its inspector value;
    /// otherwise the root object must carry MyPlayer_Control or this throws.
    /// </summary>
    void Start ()
	{
        if (dummytest == true)
            return;
        playerIdentity = transform.root.GetComponent<MyPlayer_Control>().Identity;
        Displayweapon.gameObject.SetActive (false);
	}

	/// <summary>
	/// Returns early when Gun is already active, so repeated calls do not replay the flash or
	/// overwrite shootscript again.
	/// </summary>
	public void gunon ()
	{
		if (Gun.gameObject.activeSelf)
			return;
		Gun.gameObject.SetActive(true);
		Displayweapon.gameObject.SetActive(false);
		Lhand.position = Lhandpos.position;
		Rhand.position = Rhandpos.position;
		// Hand defaults are stored in the space of Gun's grandparent, so Gun_Aim gets them
		// relative to that transform rather than in world space.
		gunaim.LHandDefault = Gun.parent.parent.InverseTransformPoint (Lhandpos.position);
		gunaim.RHandDefault = Gun.parent.parent.InverseTransformPoint (Rhandpos.position);
        equipflash.Play();
        // Invoke finds stopequipparticle by its string name, so renaming that method stops the
        // flash from ending without any compile error.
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
        // The same fireRate goes into both fireRate and equipfirerate on the Shoot component.
        shootscript.equipfirerate = fireRate;
		shootscript.fullauto = fullauto;
        shootscript.Muzzleflare = Muzzleflare;
        shootscript.reload = reload;
        shootscript.shoot = shoot;
        shootscript.noreload = false;
        shootscript.reloadCD = true;
		shootscript.wepswitch = false;
        // equipped is only set true further down, so the primary effect is skipped on the very
        // first equip and plays on every later one.
        if (equipped)
        {
            primary.Play();
        }
        shootscript.Charge = false;
        Aim = shootscript.Aim;

        equipped = true;

        // Remote copies stop here, so their shootscript keeps whatever ammo fields it had before.
        if (!playerIdentity)
            return;

		ammotext.enabled = true;
        ammopanel.SetActive(true);
        ammotext.text = ammo6Slider.value.ToString();
        shootscript.ammo = ammo6Slider;
        shootscript.ammopanel = ammopanel.GetComponent<Text>();
        shootscript.Shotguneq = true;
		FPSGun.gameObject.SetActive (true);
		Ammo6.SetActive(true);
        // The slider keeps the remaining shots between equips; its float value is truncated to
        // int, e.g. 5.0 gives 5 shots.
        shootscript.bullets = (int)ammo6Slider.value;
        ammopanel.GetComponent<Text>().text = ammo6Slider.value.ToString();
    }

	/// <summary>
	/// equipped is never cleared here, so once the gun has been equipped, holstering shows the
	/// display model instead of hiding it.
	/// </summary>
	public void gunoff ()
	{
		if (!Gun.gameObject.activeSelf)
			return;
		Gun.gameObject.SetActive (false);
        if (equipped)
            Displayweapon.gameObject.SetActive(true);
        else
            Displayweapon.gameObject.SetActive (false);
		
        if (!playerIdentity)
            return;
		ammotext.enabled = false;
        ammopanel.SetActive(false);
        shootscript.Shotguneq = false;
        FPSGun.gameObject.SetActive (false);
		Ammo6.SetActive(false);

	}

    public void stopequipparticle()
    {
        equipflash.Stop();
    }
}
