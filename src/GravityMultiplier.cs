/*
 * Swaps the player's held model for a gravity-multiplier gadget and keeps three separate ammo
 * counts, one for each equipment slot that can hold it. gunon shows the gadget, moves both hands
 * to its grips and loads its settings into the shared Shoot script; gunoff hides the gadget again.
 * bulletcount and bulletminus pick a slot from WeaponNumber and the akimbo flag and copy that
 * slot's count to the shooter or from the ammo slider. Reset refills the slider and all three
 * slots to clipcap.
 */
using UnityEngine;
using UnityEngine.UI;

public class GravityMultiplier : MonoBehaviour {

	public Transform Gadget;
	public Transform Displayweapon;
	public Transform Lhandpos;
	public Transform Rhandpos;
	public Transform Lhand;
	public Transform Rhand;
	public GameObject Bullet;
	public float speed;
	public float bullet_lifetime = 0.1f;
	public float hipspread;
	public float scopespread;
	public float aimacc;
	public int slot1bullets = 2;
	public int slot2bullets = 2;
	public int slot3bullets = 2;
	public int clipcap = 2;
	public float time = 1;
	public float fireRate = 1f;
	public float reloadCooldown = 1f;
	public bool fullauto;
	public Text ammotext;
	public Slider ammo10Slider;
	public GameObject Ammo10;
	public RectTransform StatsPanel;
	public bool equipped = false;
	public AudioClip shoot;
	public AudioClip reload;
	public bool playerIdentity = false;
	public bool dummytest = false;
	public GameObject Aim;
	public Shoot shootscript;
	public Gun_Aim gunaim;
	public Equipment eq;
	public Status stat;
	public ParticleSystem equipflash;
	public ParticleSystem primary;


	void Start () {
		if (dummytest) {
			return;
		}
		playerIdentity = transform.root.GetComponent<MyPlayer_Control> ().Identity;
		Displayweapon.gameObject.SetActive (false);
		// gunoff hides the gadget here only if it starts active; otherwise its guard returns at
		// once.
		gunoff ();
	}
		
	public void gunon(){
		// Calling gunon again while the gadget is shown does nothing.
		if (Gadget.gameObject.activeSelf == true) {
			return;
		}
		Gadget.gameObject.SetActive (true);
		Displayweapon.gameObject.SetActive (false);
		Lhand.position = Lhandpos.position;
		Rhand.position = Rhandpos.position;
		// The grip positions are stored relative to the gadget's grandparent transform and become
		// Gun_Aim's hand defaults.
		gunaim.LHandDefault = Gadget.parent.parent.InverseTransformPoint (Lhandpos.position);
		gunaim.RHandDefault = Gadget.parent.parent.InverseTransformPoint (Rhandpos.position);
		equipflash.Play ();
		Invoke ("stopequipparticle", 0.2f);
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
		// noreload is set true here, while Grapplehook sets it false.
		shootscript.noreload = true;
		shootscript.reloadCD = true;
		shootscript.wepswitch = false;
		if (equipped) {
			primary.Play ();
		}
		shootscript.Charge = false;
		Aim = shootscript.Aim;
		equipped = true;
		// Copies whose Identity flag was false skip the ammo text, the slider and the bullet
		// count.
		if (!playerIdentity) {
			return;
		}
		ammotext.enabled = true;
		Ammo10.SetActive (true);
		ammotext.text = ammo10Slider.value.ToString ();
		shootscript.ammo = ammo10Slider;
		bulletcount ();
	}

	public void gunoff(){
		if (Gadget.gameObject.activeSelf == false) {
			return;
		}
		Gadget.gameObject.SetActive (false);
		// The display model comes back only if the gadget has been equipped at least once.
		if (equipped) {
			Displayweapon.gameObject.SetActive (true);
		}else{
			Displayweapon.gameObject.SetActive (false);
		}
		if (!playerIdentity) {
			return;
		}
		ammotext.enabled = false;
		Ammo10.SetActive (false);
	}

	public void bulletcount(){
		// Akimbo shifts each slot down one WeaponNumber. For example, WeaponNumber 4 picks slot2
		// when akimbo is false and slot3 when it is true. If no case matches, bullets stays
		// unchanged.
		if(eq.WeaponNumber == 3 && stat.akimbo == false || eq.WeaponNumber == 2 && stat.akimbo == true){ // pistol/dpistol
			shootscript.bullets = slot1bullets;
		}
		if(eq.WeaponNumber == 4 && stat.akimbo == false || eq.WeaponNumber == 3 && stat.akimbo == true){ // grapple/gpoint
			shootscript.bullets = slot2bullets;
		}
		if(eq.WeaponNumber == 5 && stat.akimbo == false || eq.WeaponNumber == 4 && stat.akimbo == true){ // gravmulti/tcannon
			shootscript.bullets = slot3bullets;
		}
	}

	public void bulletminus(){
		if(eq.WeaponNumber == 3 && stat.akimbo == false || eq.WeaponNumber == 2 && stat.akimbo == true){ // pistol/dpistol
			// This saves the slider's current value into the active slot, so each slot keeps its
			// own count across switches.
			slot1bullets = (int)ammo10Slider.value;
		}
		if(eq.WeaponNumber == 4 && stat.akimbo == false || eq.WeaponNumber == 3 && stat.akimbo == true){ // grapple/gpoint
			slot2bullets = (int)ammo10Slider.value;
		}
		if(eq.WeaponNumber == 5 && stat.akimbo == false || eq.WeaponNumber == 4 && stat.akimbo == true){ // gravmulti/tcannon
			slot3bullets = (int)ammo10Slider.value;
		}
	}

	public void stopequipparticle(){
		equipflash.Stop ();
	}

	public void Reset(){
		// All three slots are refilled, not only the active one.
		ammo10Slider.value = clipcap;
		slot1bullets = clipcap;
		slot2bullets = clipcap;
		slot3bullets = clipcap;
	}
}
