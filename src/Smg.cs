/*
 * Equips and holsters an SMG the same way as the other weapon scripts, but sends its settings
 * either to the main fields on Shoot or to the Akimbo-prefixed set, chosen by the Akimbo flag, so
 * an off-hand copy can have its own ammo, fire rate and projectile. gunon writes one field set,
 * clears that set's charge flag and loads that set's bullets from ammo2Slider for the local
 * player. The ammo panel is toggled for every copy, while the ammo text, first-person model and
 * Ammo2 only change for the local player. Start holsters the gun after reading playerIdentity.
 */
using UnityEngine;
using UnityEngine.UI;

public class Smg : MonoBehaviour
{
    public Transform Gun;

    public Transform FPSGun;
    public Transform Displayweapon;
    public float speed = 500f;
    public float bullet_lifetime = 2f;
    public GameObject Bullet;
    public float hipspread = 3;
    public float scopespread = 1;
    public float aimacc = 3;
    public bool fullauto = true;
    /// <summary>
    /// Picks which field set on Shoot this gun feeds; two Smg components can therefore fill both
    /// sets of one Shoot.
    /// </summary>
    public bool Akimbo;
    public Transform Lhandpos, Rhandpos, Lhand, Rhand;
    public int bullets = 16, clipcap = 16;
    public float time = 1;
    public float fireRate = 0.08f;
    public float reloadCooldown = 1.5f;
    public Text ammotext;
    public Slider ammo2Slider;
    public GameObject Ammo2;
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


    void Start()
	{
        if (dummytest == true)
            return;
        playerIdentity = transform.root.GetComponent<MyPlayer_Control>().Identity;
        Displayweapon.gameObject.SetActive(false);
        // If Gun starts active this holsters it; equipped is still false then, so the display
        // model also stays hidden.
        gunoff();
	}

	public void gunon ()
	{
		if (Gun.gameObject.activeSelf)
			return;
		Gun.gameObject.SetActive(true);
		Displayweapon.gameObject.SetActive(false);
		Lhand.position = Lhandpos.position;
		Rhand.position = Rhandpos.position;
		gunaim.LHandDefault = Gun.parent.parent.InverseTransformPoint (Lhandpos.position);
		gunaim.RHandDefault = Gun.parent.parent.InverseTransformPoint (Rhandpos.position);
        equipflash.Play();
        Invoke("stopequipparticle", 0.2f);
		// Main set: ammo slider and panel are bound here along with the firing settings, and
		// autoreload is enabled.
		if (Akimbo == false)
		{
			shootscript.ammo = ammo2Slider;
			shootscript.ammopanel = ammopanel.GetComponent<Text> ();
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
            shootscript.autoreload = true;
		}
		
		else
		{
			// The Akimbo set receives exactly the same values, including its own ammo slider and
			// panel text.
			shootscript.Akimboammo = ammo2Slider;
			shootscript.Akimboammopanel = ammopanel.GetComponent<Text> ();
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
            shootscript.Akimboautoreload = true;
		}
        if (equipped)
        {
            primary.Play();
        }
        // Only the charge flag belonging to the chosen set is cleared, leaving the other hand's
        // state alone.
        if (Akimbo == false)
        {
            shootscript.Charge = false;
        }
        else
        {
            shootscript.AkimboCharge = false;
        }
        Aim = shootscript.Aim;

        equipped = true;
        // Unlike the UI below, the ammo panel is shown before the identity check, so remote copies
        // activate it too.
        ammopanel.SetActive(true);

        if (!playerIdentity)
            return;

		ammotext.enabled = true;
        FPSGun.gameObject.SetActive(true);
        Ammo2.SetActive(true);
        ammotext.text = ammo2Slider.value.ToString();
        
        
		// The shot count goes into the matching set, truncated from the slider's float value.
		if(Akimbo == false)
		{
			shootscript.bullets = (int)ammo2Slider.value;
		}
		else
		{
			shootscript.Akimbobullets = (int)ammo2Slider.value;
		}
        ammopanel.GetComponent<Text>().text = ammo2Slider.value.ToString();
    }

	/// <summary>
	/// equipped stays true after the first equip, so holstering then always shows the display
	/// model.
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

        ammopanel.SetActive(false);

        if (!playerIdentity)
            return;
		ammotext.enabled = false;
        FPSGun.gameObject.SetActive (false);
		Ammo2.SetActive(false);

	}

    public void stopequipparticle()
    {
        equipflash.Stop();
    }
}
