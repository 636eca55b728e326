/*
 * Drives an equippable charge rifle: it configures a shared Shoot component on equip and animates
 * the gun's moving parts. gunon shows the gun and places the hands on its grip points. It copies
 * projectile, spread, clip, fire rate, muzzle flare, charge particles and sounds into Shoot with
 * Charge on. For the local player, gunon also shows the first-person gun and ammo UI and sets
 * Shoot's bullets from the slider. gunoff hides the gun and shows the display model once equipped.
 * Update spins the core, shows the line renderer object only while charging, and runs an open
 * animation of Top and Bot while Open is true.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Railgun : MonoBehaviour
{
  public Transform Gun;
  public Transform FPSGun;
  public Transform Displayweapon;
  public GameObject Bullet;
  public float speed;
  public float bullet_lifetime = .2f;
  public float hipspread = 12;
  public float scopespread = 8;
  public float aimacc = 12;
  public int bullets = 2;
  public Transform Lhandpos;
  public Transform Rhandpos;
  public Transform Lhand;
  public Transform Rhand;
  public Text ammotext;
  public Slider ammo13Slider;
  public GameObject Ammo13;
  public RectTransform StatsPanel;
  public bool equipped;
  public AudioClip shoot;
  public AudioClip reload;
  public bool playerIdentity;
  public ParticleSystem Muzzleflare;
  public ParticleSystem chargeparticles;
  public GameObject Top;
  public GameObject Bot;
  public bool Open;
  /// <summary>
  /// When opening, Top moves up and Bot moves down by this many local units.
  /// </summary>
  private float MoveRange = .075f;
  private float MoveSpeed = .75f;
  private Vector3 TopPosition, TopPosition2, BotPosition, BotPosition2;
  /// <summary>
  /// Counts down from 1 while Open is true and is set back to 1 when it reaches zero.
  /// </summary>
  public float timer = 1;
  public float TopjourneyLength;
  public float BotjourneyLength;
  public GameObject core;
  public GameObject lineRenderer;
  public Transform origin;
  public bool charging;
  public Vector3 Aim;
  public Shoot shootscript;
  public Gun_Aim gunaim;
  public ParticleSystem equipflash;
  public ParticleSystem primary;
  public int clipcap = 2;
  public float time = 1;
  public float fireRate = 2;
  public float reloadCooldown = 5;
  public GameObject ammopanel;
  public bool fullauto = true;
  public bool dummytest;

  void Start()
  {
    // Dummy test copies skip all setup, including capturing the part positions and reading
    // playerIdentity.
    if (dummytest == true)
    {
      return;
    }
    // The closed and open positions come from the parts' local positions at Start, so Top and Bot
    // must start in their closed pose.
    TopPosition = Top.transform.localPosition;
    TopPosition2 = new Vector3(TopPosition.x, TopPosition.y + MoveRange, TopPosition.z);
    TopjourneyLength = Vector3.Distance(TopPosition, TopPosition2);
    BotPosition = Bot.transform.localPosition;
    BotPosition2 = new Vector3(BotPosition.x, BotPosition.y - MoveRange, BotPosition.z);
    BotjourneyLength = Vector3.Distance(BotPosition, BotPosition2);
    playerIdentity = gameObject.transform.root.GetComponent<MyPlayer_Control>().Identity;
    Displayweapon.gameObject.SetActive(false);
  }
  void awake()
  {
    charging = false;
  }
  public void Update()
  {
    if (core != null)
    {
      // Turns the core 5 degrees about its local x axis each frame, so the spin speed depends on
      // frame rate.
      core.transform.Rotate(5, 0, 0);
    }
    origin = core.transform;
    if (charging == true)
    {
      if (!lineRenderer.activeSelf)
      {
        lineRenderer.SetActive(true);
        // Re-enables the first MeshRenderer found on the object or its children whenever the
        // object is shown.
        lineRenderer.GetComponentInChildren<MeshRenderer>().enabled = true;
      }
    }
    else
    {
      if (lineRenderer.activeSelf)
      {
        lineRenderer.SetActive(false);
      }
    }
    if (Open == true)
    {

      timer = timer - 1 * Time.deltaTime;
      // Both parts use the same factor, so they move in step. As timer nears zero the factor
      // reaches 0 and they return toward the closed pose; SmoothStep's output up to 2 is clamped
      // by Lerp.
      Top.transform.localPosition = Vector3.Lerp(TopPosition, TopPosition2, Mathf.SmoothStep(0.0f, 2.0f, Mathf.PingPong(-timer / MoveSpeed, 1)));
      Bot.transform.localPosition = Vector3.Lerp(BotPosition, BotPosition2, Mathf.SmoothStep(0.0f, 2.0f, Mathf.PingPong(-timer / MoveSpeed, 1)));
      if (timer <= 0)
      {
        // Snaps both parts closed and rearms timer, so the next Open lasts one second.
        Top.transform.localPosition = TopPosition;
        Bot.transform.localPosition = BotPosition;
        timer = 1;
        Open = false;
      }
    }
  }
  public void gunon()
  {
    // An active gun means it is already equipped, so repeated gunon calls do nothing.
    if (Gun.gameObject.activeSelf)
    { } else
    {
      Gun.gameObject.SetActive(true);
      Displayweapon.gameObject.SetActive(false);
      Lhand.position = Lhandpos.position;
      Rhand.position = Rhandpos.position;
      gunaim.LHandDefault = Gun.parent.parent.InverseTransformPoint(Lhandpos.position);
      gunaim.RHandDefault = Gun.parent.parent.InverseTransformPoint(Rhandpos.position);
      equipflash.Play();
      Invoke("stopequipparticle", .2f);
      // Besides the shared settings, Shoot gets this gun's ammo panel Text, muzzle flare and
      // charge particles.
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
      // noreload is false here, unlike PulseClear and Push_Nade, which set it true.
      shootscript.noreload = false;
      shootscript.reloadCD = true;
      shootscript.wepswitch = false;
      // equipped is still false on the first call, so primary plays only from the second equip on.
      if (equipped == true)
      {
        primary.Play();
      }
      shootscript.chargeshot = chargeparticles;
      shootscript.Charge = true;
      equipped = true;
      if (playerIdentity == true)
      {
        ammotext.enabled = true;
        ammopanel.SetActive(true);
        FPSGun.gameObject.SetActive(true);
        ammotext.text = ammo13Slider.value.ToString();
        shootscript.ammo = ammo13Slider;
        Ammo13.SetActive(true);
        // The truncated slider value becomes Shoot's bullet count directly; this gun keeps no
        // per-slot counts.
        shootscript.bullets = (int)ammo13Slider.value;
        ammopanel.GetComponent<Text>().text = ammo13Slider.value.ToString();
      }
    }
  }
  public void gunoff()
  {
    // Returns when already holstered, so the display model and UI are switched only once.
    if (Gun.gameObject.activeSelf == false)
    {
      return;
    }

    if (Gun.gameObject.activeSelf)
    {
      Gun.gameObject.SetActive(false);
      // gunoff does not clear equipped, so after the first equip the display model shows whenever
      // the gun is holstered.
      if (equipped == true)
      {
        Displayweapon.gameObject.SetActive(true);
      }
      else
      {
        Displayweapon.gameObject.SetActive(false);
      }
      // Only the local player's instance hides the first-person gun, ammo panel and ammo UI.
      if (playerIdentity == true)
      {
        ammotext.enabled = false;
        ammopanel.SetActive(false);
        FPSGun.gameObject.SetActive(false);
        Ammo13.SetActive(false);
      }
    }
  }
  public void stopequipparticle()
  {
    equipflash.Stop();
  }
}
