/*
 * Turns a shared MovementGadget shooter into a grapple when equipped and hides the grapple again
 * when put away. gunon copies this component's projectile, spread, clip and timing settings onto
 * shootscript, then, if an ammo slider is assigned, connects that slider and reads the remaining
 * ammo from it. gunoff hides the display model and the ammo panel. The equip flash is stopped 0.2
 * seconds later by a delayed call to stopequipparticle.
 */
using UnityEngine;
using UnityEngine.UI;

public class Grapplehook : MonoBehaviour {

	public GameObject grapple;
	public GameObject Displayweapon;
	public GameObject Bullet;
	public string gunname = "grapple";
	public float speed = 200f;
	public float bullet_lifetime = 1.5f;
	public float hipspread = 0.1f;
	public float scopespread = 0.1f;
	public float aimacc = 0.1f;
	public int bullets = 2;
	public int clipcap = 2;
	public float time = 1f;
	public float fireRate = 3f;
	public float reloadCooldown = 3.5f;
	public bool equipped = false;
	public bool fullauto = false;
	public Slider ammo3Slider;
	public GameObject Ammo3;
	public RectTransform StatsPanel;
	public AudioClip shoot;
	public AudioClip reload;
	public bool playerIdentity = false;
	public bool dummytest = false;
	public ParticleSystem Muzzleflare;
	public Transform bulletspawn;
	public GameObject Aim;
	public MovementGadget shootscript;
	public ParticleSystem equipflash;
	public ParticleSystem primary;

	void Start () {

		// Dummy copies keep their display model as set in the scene and never read Identity.
		if (dummytest) {
			return;
		}
		playerIdentity = transform.root.GetComponent<MyPlayer_Control> ().Identity;
		Displayweapon.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {


	}

	public void gunon(){
		Displayweapon.SetActive (true);

		equipflash.Play ();
		Invoke ("stopequipparticle", 0.2f);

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
		shootscript.Muzzleflare = Muzzleflare;
		shootscript.bulletspawn = bulletspawn;
		shootscript.reload = reload;
		shootscript.shoot = shoot;
		shootscript.noreload = false;
		shootscript.reloadCD = true;
		shootscript.wepswitch = false;
		// primary plays only when equipping again: on the first gunon, equipped is still false,
		// and it is set true just below.
		if (equipped) {
			primary.Play ();
		}
		shootscript.Charge = false;
		equipped = true;
		// Without a slider, Aim and the ammo wiring are skipped, but the shooter settings above
		// still apply.
		if (ammo3Slider == null) {
			return;
		}
		Aim = shootscript.Aim;
		shootscript.ammo = ammo3Slider;
		Ammo3.SetActive (true);
		// The slider keeps the clip between equips, so its value becomes the shooter's bullet
		// count, truncated to an int.
		shootscript.bullets = (int)ammo3Slider.value;
	}

	public void gunoff(){
		Displayweapon.SetActive (false);
		if (ammo3Slider == null) {
			return;
		}
		Ammo3.SetActive (false);
	}

	public void stopequipparticle(){
		equipflash.Stop ();
	}
}
