/*
 * Switches a weapon between held and displayed states: gunon activates the held gun, places the
 * hands, and copies this weapon's stats into either the primary or the Akimbo field set of the
 * shared Shoot component. gunoff hides the gun and shows the display model only if the weapon was
 * equipped. Start hides both through gunoff unless dummytest is set. The on-screen ammo text, the
 * first-person model and Ammo2 change only for the local player.
 */
using UnityEngine;
using UnityEngine.UI;

public class Needler : MonoBehaviour {

	//If this is dummy needler set this to true
	public bool dummytest;

	//GameObject for gun that has shoot script on it
	public Transform Gun;

	//For End and Look weapon movements
	public Transform FPSGun;

	//Weapon Displayed
	public Transform Displayweapon;

	//Projectile
	public GameObject Bullet;

	public bool fullauto;
	public bool Akimbo;

	//Reference for Gun_Aim so it can move with the weapon
	public Transform Lhandpos;
	public Transform Rhandpos;

	public Transform Lhand;
	public Transform Rhand;

	//text for ammo
	public Text ammotext;
	public Slider ammo2Slider;

	public GameObject Ammo2;

	public RectTransform StatsPanel;

	//Values for weapon
	public float speed = 500f;

	public float bullet_lifetime = 2f;

	public float hipspread = 3f;

	public float scopespread = 1f;

	public float aimacc = 3f;
	public int bullets = 1;
	public int clipcap = 1;

	public float time = 1f;

	//Time between shots
	public float fireRate = 0.08f;

	//Reload time
	public float reloadCooldown = 5f;

	public bool equipped;

	public AudioClip shoot;
	public AudioClip reload;

	//Check if local player
	public bool playerIdentity;

	public ParticleSystem Muzzleflare;
	public GameObject Aim;

	public Shoot shootscript;
	public Gun_Aim gunaim;

	public ParticleSystem equipflash;

	public ParticleSystem primary;

	public GameObject ammopanel;

	void Start()
	{
		if (dummytest)
		{
			return;
		}
		// Reads the local-player flag from the MyPlayer_Control on the hierarchy root; gunon and
		// gunoff skip the ammo text, FPSGun and Ammo2 when it is false.
		playerIdentity = transform.root.GetComponent<MyPlayer_Control>().Identity;
		// Hidden here directly because gunoff returns early when Gun is already inactive and would
		// then leave the display model as it was.
		Displayweapon.gameObject.SetActive(false);
		gunoff();
	}
	public void gunon()
	{
		if (Gun.gameObject.activeSelf)
		{
			return;
		}
		Gun.gameObject.SetActive(true);
		Displayweapon.gameObject.SetActive(false);
		Lhand.position = Lhandpos.position;
		Rhand.position = Rhandpos.position;
		// Hand defaults are stored in the local space of the gun's grandparent, so Gun_Aim gets
		// them relative to that transform rather than in world space.
		gunaim.LHandDefault = Gun.parent.parent.InverseTransformPoint(Lhandpos.position);
		gunaim.RHandDefault = Gun.parent.parent.InverseTransformPoint(Rhandpos.position);
		equipflash.Play();
		// Invoke finds the method by name, so renaming stopequipparticle breaks the stop after 0.2
		// seconds.
		Invoke("stopequipparticle", 0.2f);
		if (!Akimbo)
		{
			shootscript.ammo = ammo2Slider;
			shootscript.ammopanel = ammopanel.GetComponent<Text>();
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
			shootscript.autoreload = false;
		}
		else
		{
			shootscript.Akimboammo = ammo2Slider;
			shootscript.Akimboammopanel = ammopanel.GetComponent<Text>();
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
			shootscript.Akimboautoreload = false;
		}
		// equipped still holds its value from before this call, so primary plays only when the
		// weapon had already been equipped earlier.
		if (equipped)
		{
			primary.Play();
		}
		if (!Akimbo)
		{
			shootscript.Charge = false;
		}
		else
		{
			shootscript.AkimboCharge = false;
		}
		Aim = shootscript.Aim;
		equipped = true;
		ammopanel.SetActive(true);
		if (!playerIdentity)
		{
			return;
		}
		ammotext.enabled = true;
		ammotext.text = ammo2Slider.value.ToString();
		FPSGun.gameObject.SetActive(true);
		Ammo2.SetActive(true);
		//check if its akimbo
		if (!Akimbo)
		{
			// The cast truncates the slider value, so 7.9 becomes 7 bullets.
			shootscript.bullets = (int)ammo2Slider.value;
		}
		else
		{
			shootscript.Akimbobullets = (int)ammo2Slider.value;
		}
		ammopanel.GetComponent<Text>().text = ammo2Slider.value.ToString();
	}

	public void gunoff()
	{
		if (!Gun.gameObject.activeSelf)
		{
			return;
		}
		Gun.gameObject.SetActive(false);
		// equipped is never cleared in this class, so once gunon has run, every later gunoff shows
		// the display model.
		if (equipped)
		{
			Displayweapon.gameObject.SetActive(true);
		}
		else
		{
			Displayweapon.gameObject.SetActive(false);
		}
		ammopanel.SetActive(false);
		if (!playerIdentity)
		{
			return;
		}
		ammotext.enabled = false;
		FPSGun.gameObject.SetActive(false);
		Ammo2.SetActive(false);
	}

	public void stopequipparticle()
	{
		equipflash.Stop();
	}
}
