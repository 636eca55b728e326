/*
 * Holds the settings of one equippable gadget and pushes them into a shared Shoot component on
 * equip. gunon shows the gadget and moves the hands onto its grip points. It then copies
 * projectile, speed, spread, clip size, fire rate and sounds into Shoot, and for the local player
 * it wires the ammo slider and loads the stored bullet count. gunoff hides the gadget and shows
 * the holstered display model once it has been equipped. Counts are kept for three equipment slots
 * chosen from WeaponNumber and akimbo, and bulletminus copies the slider back into the current
 * slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class PulseClear : MonoBehaviour
{
  public Transform Gadget;
  public Transform Displayweapon;
  public GameObject Bullet;
  public float speed;
  public float hipspread;
  public float scopespread;
  public float aimacc;
  public bool fullauto;
  public Transform Lhandpos;
  public Transform Rhandpos;
  public Transform Lhand;
  public Transform Rhand;
  public Text ammotext;
  public Slider ammo11Slider;
  public GameObject Ammo11;
  public RectTransform StatsPanel;
  public bool equipped;
  public AudioClip shoot;
  public AudioClip reload;
  public bool playerIdentity;
  public GameObject Aim;
  public Shoot shootscript;
  public Gun_Aim gunaim;
  public Equipment eq;
  public Status stat;
  public ParticleSystem equipflash;
  public ParticleSystem primary;
  public bool dummytest;

  public float bullet_lifetime = .1f;
  /// <summary>
  /// Remaining bullets for each of the three slots this gadget can occupy; bulletcount reads them
  /// and bulletminus writes them.
  /// </summary>
  public int slot1bullets = 2;
  public int slot2bullets = 2;
  public int slot3bullets = 2;
  public int clipcap = 2;
  public float time = 1;
  public float fireRate = 1;
  public float reloadCooldown = 1;


  void Start()
  {
    // Dummy test copies skip both the player lookup and the initial gunoff.
    if (dummytest == true)
    {
      return;
    }
    // Read from the root's MyPlayer_Control; only when true does this gadget drive the ammo text,
    // slider and panel.
    playerIdentity = gameObject.transform.root.GetComponent<MyPlayer_Control>().Identity;
    Displayweapon.gameObject.SetActive(false);
    gunoff();
  }



  public void gunon()
  {
    // An active gadget means it is already equipped, so repeated gunon calls do nothing.
    if (Gadget.gameObject.activeSelf)
    {} else
    {
      Gadget.gameObject.SetActive(true);
      Displayweapon.gameObject.SetActive(false);
      Lhand.position = Lhandpos.position;
      Rhand.position = Rhandpos.position;
      // Stores the grip points relative to the gadget's grandparent transform as Gun_Aim's hand
      // defaults.
      gunaim.LHandDefault = Gadget.parent.parent.InverseTransformPoint(Lhandpos.position);
      gunaim.RHandDefault = Gadget.parent.parent.InverseTransformPoint(Rhandpos.position);
      equipflash.Play();
      // The equip flash is stopped 0.2 seconds later by stopequipparticle.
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
      shootscript.fullauto = fullauto;
      shootscript.reload = reload;
      shootscript.shoot = shoot;
      shootscript.noreload = true;
      shootscript.reloadCD = true;
      shootscript.wepswitch = false;
      // equipped is still false on the first call, so primary plays only from the second equip on.
      if (equipped == true)
      {
        primary.Play();
      }
      shootscript.Charge = false;
      Aim = shootscript.Aim;
      equipped = true;
      if (playerIdentity == true)
      {
        ammotext.enabled = true;
        ammotext.text = ammo11Slider.value.ToString();
        shootscript.ammo = ammo11Slider;
        Ammo11.SetActive(true);
        // Runs after the slider is handed to Shoot, so Shoot's bullets take this slot's stored
        // count.
        bulletcount();
      }
    }
  }
  public void gunoff()
  {
    // Returns when already holstered, so the display model and UI are switched only once.
    if (Gadget.gameObject.activeSelf == false)
    {
      return;
    }

    if (Gadget.gameObject.activeSelf)
    {
      Gadget.gameObject.SetActive(false);
      // gunoff does not clear equipped, so after the first equip the display model shows whenever
      // the gadget is holstered.
      if (equipped == true)
      {
        Displayweapon.gameObject.SetActive(true);
      }
      else
      {
        Displayweapon.gameObject.SetActive(false);
      }
      if (playerIdentity == true)
      {
        ammotext.enabled = false;
        Ammo11.SetActive(false);
      }
    }
  }
  public void bulletcount()
  {
    // Slot 1 is WeaponNumber 3, or 2 with akimbo; slot 2 is 4, or 3; slot 3 is 5, or 4. For
    // example, 3 with akimbo selects slot 2. Other numbers change nothing.
    if (eq.WeaponNumber == 3 && stat.akimbo == false || eq.WeaponNumber == 2 && stat.akimbo == true)
    {
      shootscript.bullets = slot1bullets;
    }
    if (eq.WeaponNumber == 4 && stat.akimbo == false || eq.WeaponNumber == 3 && stat.akimbo == true)
    {
      shootscript.bullets = slot2bullets;
    }
    if (eq.WeaponNumber == 5 && stat.akimbo == false || eq.WeaponNumber == 4 && stat.akimbo == true)
    {
      shootscript.bullets = slot3bullets;
    }
  }
  public void bulletminus()
  {
    if (eq.WeaponNumber == 3 && stat.akimbo == false || eq.WeaponNumber == 2 && stat.akimbo == true)
    {
      // The cast truncates the slider value, so 1.9 would be stored as 1.
      slot1bullets = (int)ammo11Slider.value;
    }
    if (eq.WeaponNumber == 4 && stat.akimbo == false || eq.WeaponNumber == 3 && stat.akimbo == true)
    {
      slot2bullets = (int)ammo11Slider.value;
    }
    if (eq.WeaponNumber == 5 && stat.akimbo == false || eq.WeaponNumber == 4 && stat.akimbo == true)
    {
      slot3bullets = (int)ammo11Slider.value;
    }
  }
  public void stopequipparticle()
  {
    equipflash.Stop();
  }
  /// <summary>
  /// Refills the slider and all three slots to clipcap without touching Shoot's bullets until the
  /// next bulletcount. Unity also calls a method named Reset when the component is reset in the
  /// editor.
  /// </summary>
  public void Reset()
  {
    ammo11Slider.value = clipcap;
    slot1bullets = clipcap;
    slot2bullets = clipcap;
    slot3bullets = clipcap;
  }
}
