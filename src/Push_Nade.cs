/*
 * Equips a throwable push grenade through a shared Gadget component. gunon swaps the crosshairs
 * for two throw-path objects and copies projectile, speed, lifetime, spread, clip size and sounds
 * into Gadget. It also shows the held grenade and updates the soldier animator. For the local
 * player, it additionally wires the ammo slider and loads the stored count. gunoff reverses this
 * and clears equipped. Counts are kept for three slots picked by WeaponNumber and akimbo, and a
 * slot at zero hides the held grenade.
 */
using UnityEngine;
using UnityEngine.UI;

public class Push_Nade : MonoBehaviour
{

  public Transform Displaynade;
  public GameObject Bullet;
  public float speed = 50;
  public float bullet_lifetime = 2;
  public float hipspread;
  public float scopespread;
  public float aimacc;
  public bool fullauto;
  public Transform Lhandpos;
  public Transform Rhandpos;
  public Transform Lhand;
  public Transform Rhand;
  public Text ammotext;
  public Slider ammo15Slider;
  public GameObject Ammo15;
  public RectTransform StatsPanel;
  public bool equipped;
  /// <summary>
  /// Remaining grenades for each of the three slots; bulletcount reads them into Gadget and
  /// bulletminus writes them back.
  /// </summary>
  public int slot1bullets = 2;
  public int slot2bullets = 2;
  public int slot3bullets = 2;
  public AudioClip shoot;
  public AudioClip reload;
  public bool playerIdentity;
  public GameObject Aim;
  public Gadget shootscript;
  public Gun_Aim gunaim;
  public Equipment eq;
  public Status stat;
  public int clipcap = 2;
  public float time = 1;
  public float fireRate = .5f;
  public float reloadCooldown = 1;
  public Soldier_Animator playeranim;
  public ParticleSystem equipflash;
  public bool dummytest;
  public Transform crosshairs;
  public Transform nadepath;
  public Transform nadepath2;


  void Start()
  {
    // Dummy test copies skip the MyPlayer_Control lookup, so playerIdentity keeps its assigned
    // value.
    if (dummytest == true)
    {
      return;
    }
    playerIdentity = gameObject.transform.root.GetComponent<MyPlayer_Control>().Identity;
  }

  public void gunon()
  {

    // A visible held grenade counts as already equipped, so gunon then does nothing.
    if (Displaynade.gameObject.activeSelf)
    { } else
    {
      // crosshairs is optional; when it is null, nadepath and nadepath2 are left untouched as
      // well.
      if (crosshairs != null)
      {
        crosshairs.gameObject.SetActive(false);
        nadepath.gameObject.SetActive(true);
        nadepath2.gameObject.SetActive(true);
      }


      equipflash.Play();
      Invoke("stopequipparticle", .2f);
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
      // Called after nadeequipped is set, so checkstate reads the updated flag.
      playeranim.checkstate();
      if (playerIdentity == true)
      {
        shootscript.ammo = ammo15Slider;
        ammotext.enabled = true;
        ammotext.text = ammo15Slider.value.ToString();
        Ammo15.SetActive(true);
        // When the current slot is empty, bulletcount hides Displaynade again right after it was
        // shown.
        bulletcount();
      }
    }
  }
  public void gunoff()
  {
    // Returns only when the held grenade is hidden and equipped is false.
    if (Displaynade.gameObject.activeSelf == false && equipped == false)
    {
      return;
    }

    if (Displaynade.gameObject.activeSelf || equipped)
    {
      if (crosshairs != null)
      {
        crosshairs.gameObject.SetActive(true);
        nadepath.gameObject.SetActive(false);
        nadepath2.gameObject.SetActive(false);
      }
      Displaynade.gameObject.SetActive(false);
      // With equipped cleared and the grenade hidden, further gunoff calls return early until the
      // next gunon.
      equipped = false;
      playeranim.nadeequipped = false;
      playeranim.checkstate();
      if (playerIdentity == true)
      {
        ammotext.enabled = false;
        Ammo15.SetActive(false);
      }
    }
  }
  public void bulletcount()
  {
    // Slot 1 is WeaponNumber 3, or 2 with akimbo; slot 2 is 4, or 3; slot 3 is 5, or 4. Any other
    // number changes nothing.
    if (eq.WeaponNumber == 3 && stat.akimbo == false || eq.WeaponNumber == 2 && stat.akimbo == true)
    {
      shootscript.bullets = slot1bullets;
	  // An empty slot hides Displaynade. After that, gunoff still puts the grenade away (it is
	  // equipped) and the next gunon runs the full equip again.
	  if (slot1bullets == 0)
	  {
        Displaynade.gameObject.SetActive(false);
	  }
    }
    if (eq.WeaponNumber == 4 && stat.akimbo == false || eq.WeaponNumber == 3 && stat.akimbo == true)
    {
      shootscript.bullets = slot2bullets;
	  if (slot2bullets == 0)
	  {
        Displaynade.gameObject.SetActive(false);
	  }
    }
    if (eq.WeaponNumber == 5 && stat.akimbo == false || eq.WeaponNumber == 4 && stat.akimbo == true)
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
    if (eq.WeaponNumber == 3 && stat.akimbo == false || eq.WeaponNumber == 2 && stat.akimbo == true)
    {
      // The slider holds the live count, truncated to int and stored in the current slot; reaching
      // zero hides the held grenade.
      slot1bullets = (int)ammo15Slider.value;
	  if (slot1bullets == 0)
	  {
        Displaynade.gameObject.SetActive(false);
	  }
    }
    if (eq.WeaponNumber == 4 && stat.akimbo == false || eq.WeaponNumber == 3 && stat.akimbo == true)
    {
      slot2bullets = (int)ammo15Slider.value;
	  if (slot2bullets == 0)
	  {
        Displaynade.gameObject.SetActive(false);
	  }
    }
    if (eq.WeaponNumber == 5 && stat.akimbo == false || eq.WeaponNumber == 4 && stat.akimbo == true)
    {
      slot3bullets = (int)ammo15Slider.value;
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
  /// Refills the slider and every slot to clipcap but does not reshow a hidden grenade; the next
  /// gunon does that. Unity also calls a method named Reset in the editor.
  /// </summary>
  public void Reset()
  {
    ammo15Slider.value = clipcap;
    slot1bullets = clipcap;
    slot2bullets = clipcap;
    slot3bullets = clipcap;
  }


}
