/*
 * Runs the local player's weapon handling every frame and mirrors each shot to the other clients.
 * LateUpdate drives a fixed chain: input flags, reload timers, cooldowns, spread and scope state,
 * then firing through bang, which spawns the projectile locally with shootie and sends the same
 * arguments through a Command to a ClientRpc that rebuilds it on every other client. A second set
 * of Akimbo fields and methods runs the same cycle for an off-hand gun, but only while stat.akimbo
 * is set and eq.WeaponNumber is below 2. Both guns share the aim point, the combo window, the
 * reload icon and the spawn offset.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class Shoot : NetworkBehaviour
{
    // General
    public Equipment eq;
    public Status stat;
    /// <summary>
    /// aimacc is the spread cap used by bang; AccuracySwitch overwrites it every frame with
    /// hipspread or scopespread.
    /// </summary>
    public float speed = 1000f, bullet_lifetime = 2f, hipspread = 8f, scopespread = 0.5f,
    aimacc = 8f, fireRate, reloadCooldown, equipreload, equipammo, equipfirerate, spraycd;
    /// <summary>
    /// spraycontrol counts shots in the current burst and scales spread, and HandleCoolDown resets
    /// it to 1 once spraycd runs out.
    /// </summary>
    public int bullets = 15, clipcap = 15, spraycontrol = 1;
    public float time = 1f;
    public string playername;

    public Camera mainCam;
    public RaycastHit hit;
    Collider coll;
    /// <summary>
    /// bulletdirection keeps its last value whenever the centre-screen ray hits closer than 8
    /// units, so close hits reuse the previous aim point.
    /// </summary>
    Vector3 lookPos, bulletdirection;

    public GameObject Aim;
    public float bspawnoffset = 1.5f;
    /// <summary>
    /// Canfire blocks shots during reloads and while escaped; Canfirerate blocks them until
    /// fireRate has counted down after a shot; reloadCD is false only while a reload is pending.
    /// </summary>
    public bool wepswitch = false, Canfire = true, Canfirerate = true, reloadCD = true, autoreload = false;

    public CameraSwitch POV;
    public Transform reloadicon;

    // UI
    public RectTransform StatsPanel;
    public Transform Crosshairs;
    public Text ammo3rd;
    public Slider ammo;
    public Text ammopanel;

    // Aiming
    public bool hipBool = true, scopeBool = false, FPScounter;
    public bool fullauto, keepfiring = true, unarmedequip = false;

    // Audio
    public AudioSource audioS;
    public AudioClip scopein, scopeout, reload, shoot;

    // Accuracy
    [SerializeField] public Transform bulletspawn;
    public GameObject Gear;
    public float accuracyvalue, accuracyX, accuracyY;

    //shooting
    public GameObject Projectile;

    /// <summary>
    /// Smoothed frame time that feeds the FPS label in OnGUI.
    /// </summary>
    float deltaTime;

    /// <summary>
    /// shot is set by bang after each shot and cleared only when fireRate reaches zero, so one shot
    /// is allowed per fire-rate cycle.
    /// </summary>
    public bool Shotguneq = false, noreload = false, shot = false, Charge = false;
    public float chargetimer;
    public bool charging = false;
    public ParticleSystem chargeshot;
    public Slider chargebar;

    /// <summary>
    /// combotimer counts down in HandleComboMultiplier, and combo stays true while it is above
    /// zero; shootie and Akimboshootie open a 5 second window.
    /// </summary>
    public float combotimer;
    public bool combo = false;
    public bool survival = false;

    public Soldier_Animator playeranim;
    public ParticleSystem Muzzleflare, equipflash;
    public ParticleSystem primary, sidearm, gadget, gear;

    public LayerMask layerMask;
    public Player_Controller playercontroller;

    public GameControl playerloadout;

    public bool initialized;
    public Image Hitmark;

    // inventory
    public bool equipped = false;
    // Akimbo 

    public bool  FireL = false,   FireR = false;
    /// <summary>
    /// Off-hand counterparts of the primary timers and counters; they are only advanced while the
    /// akimbo chain in LateUpdate runs.
    /// </summary>
    public float AkimbofireRate, AkimboreloadCooldown, Akimboequipreload, Akimboequipammo, Akimboequipfirerate, Akimbospraycd;
    public float Akimboaccuracyvalue, AkimboaccuracyX, AkimboaccuracyY;
    public bool Akimbowepswitch = false, AkimboCanfire = true, AkimboCanfirerate = true, AkimboreloadCD = true, Akimboautoreload = false;
    public AudioClip Akimboreload, Akimboshoot;
    public GameObject AkimboGear;
    [SerializeField] public Transform Akimbobulletspawn;
    public GameObject AkimboProjectile;
    public bool Akimbokeepfiring = true, Akimbonoreload = false, Akimboshot = false;
    public ParticleSystem AkimboMuzzleflare;
    
    public Text Akimboammo3rd;
    public Slider Akimboammo;
    public Text Akimboammopanel;
    public float Akimbospeed = 1000f, Akimbobullet_lifetime = 2f, Akimbohipspread = 8f, Akimboscopespread = 0.5f,
    Akimboaimacc = 8f;

    public int Akimbobullets = 15, Akimboclipcap = 15, Akimbospraycontrol = 1;
    public float Akimbotime = 1f;

    public bool AkimboCharge;
    public float Akimbochargetimer;
    public bool Akimbocharging = false;
    public ParticleSystem Akimbochargeshot;
    public Slider Akimbochargebar;
    public bool Akimbofullauto;

    /// <summary>
    /// Set from outside this class; Rpcneedlebulletrecall only acts on whichever of these is not
    /// null.
    /// </summary>
    public Transform needle1;
    public Transform needle2;

 
    #region Start, Update, etc...

    /// <summary>
    /// The mask is only replaced on the owning client; other copies of the player keep the mask set
    /// on the component.
    /// </summary>
    void Start()
    {
        if (!isLocalPlayer)
        {
            return;
        }

        layerMask = 7446529;
    }

    /// <summary>
    /// LateUpdate is used so input and aim are read after the frame's other updates; remote copies
    /// skip it entirely, and so they never fire on their own.
    /// </summary>
    void LateUpdate()
    {
        //If Player has Local Authority
        if (!isLocalPlayer)
        {
            return;
        }

        if (Hitmark != null)
        {
            if (Hitmark.color.a != 0f)
            {
                Hitmark.CrossFadeAlpha(0f, 0.1f, false);
            }
        }

        if (!equipped)
        {
            return;
        }


        // Order matters: reload and cooldown run before the fire-state and shooting steps, so a
        // reload that finishes this frame can be fired from at once. Akimbo steps come last and
        // reuse the aim point that HandleShooting has just computed.
        HandleComboMultiplier();

        // Blocks only the primary gun; the akimbo state is held back by its own checks against
        // stat.inescape.
        InEscape();

        // Physical FPS counter and key toggle
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        // Handle input
        HandleInputFromPlayer();
        // Handle reload
        HandleReload();
        // Handle cooldowns
        HandleCoolDown();
        //Check if can fire stuck
        CheckIfCanFireIsStuck();
        //Handle Fire State
        Handlefirestate();

        // Accuracy
        AccuracySwitch();

        //Aim Focus
        Focusaim();

        // Firing
        HandleShooting();


        // Akimbo

        if (stat.akimbo && eq.WeaponNumber < 2)
        {
            //Check if can fire stuck
            AkimboCheckIfCanFireIsStuck();
            // Handle cooldowns
            AkimboHandleCoolDown();
            // Handle reload
            AkimboHandleReload();
            // Firing
            AkimboHandleShooting();
        }
    }
    #endregion

    void InEscape()
    {
        if (stat.inescape == true)
        {
            Canfire = false;
        }
    }

    /// <summary>
    /// Maps the two buttons to the two guns. In akimbo mode Fire1 drives the off-hand gun (FireL,
    /// bang(2)) and Fire2 drives the primary (FireR, bang(1)); otherwise the mapping is swapped, so
    /// Fire1 drives the primary.
    /// </summary>
    void Handlefirestate()
    {

        // Pressing a fire button aborts that gun's reload if reloadcancel or Akimboreloadcancel
        // allows it.
        if (Input.GetButtonDown("Fire1"))
        {
            reloadcancel();
            if (stat.akimbo && eq.WeaponNumber < 2)
            {
                FireL = true;
            }
            else
            {
                FireR = true;
            }
        }
        if (Input.GetButtonDown("Fire2"))
        {
            Akimboreloadcancel();
            if (stat.akimbo && eq.WeaponNumber < 2)
            {
                FireR = true;
            }
            else
            {
                FireL = true;
            }
        }


        // Releasing a button clears its fire flag and re-arms keepfiring, which is what lets a
        // semi-automatic gun fire again on the next press.
        if (Input.GetButton("Fire1") == false)
        {
            if (stat.akimbo && eq.WeaponNumber < 2)
            {
                if (FireL)
                {
                    FireL = false;
                }
                if (Akimbokeepfiring != true)
                {
                    Akimbokeepfiring = true;
                }
            }
            else
            {
                if (FireR)
                {
                    FireR = false;
                }
                if (keepfiring != true)
                {
                    keepfiring = true;
                }
            }
        }
        if (Input.GetButton("Fire2") == false)
        {
            if (stat.akimbo && eq.WeaponNumber < 2)
            {
                if (FireR)
                {
                    FireR = false;
                }
                if (keepfiring != true)
                {
                    keepfiring = true;
                }
            }
            else
            {
                if (FireL)
                {
                    FireL = false;
                }
                if (Akimbokeepfiring != true)
                {
                    Akimbokeepfiring = true;
                }
            }

        }

    }

    void HandleShooting()
    {
        // The ray starts at the centre of the viewport, so bullets converge on whatever is under
        // the crosshair.
        Ray ray = mainCam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
        {
            // Hits within 8 units are ignored, which stops a nearby surface from bending the shot
            // sideways out of the barrel.
            if (hit.distance > 8f && stat.specself == false)
            {
                {
                    lookPos = hit.point;
                    bulletdirection = lookPos;
                }
            }
        }
        else
        {
            // On a miss the aim point falls back to the Aim object's position.
            if (stat.specself == false)
            {
                bulletdirection = Aim.transform.position;
            }
        }
        // Fire
        if (FireR && !shot && !Charge)
        {

            // Semi-automatic: one bang per press, because keepfiring is re-armed only when
            // Handlefirestate sees the button released.
            if (fullauto == false)
            {
                if (keepfiring == true)
                {
                    
                    bang(1);
                    keepfiring = false;
                }
            }
            else
            {
                bang(1);
            }
        }

        // Charge weapons do not fire on press; holding the button only sets charging, and the shot
        // waits for the release.
        if (FireR && !shot && Charge)
        {
            charging = true;

            if (eq.Weapon1 == "railgun" && eq.WeaponNumber == 1)
            {
                Gear.GetComponentInChildren<Railgun>().charging = true;
                AudioManager.Instance.PlayRandomAtLocation("WPN", "RailGun_Aim", 2, this.gameObject.transform.position, 0f);
            }

        }


        //Fire Laser
        if (charging && eq.Weapon1 == "railgun" && eq.WeaponNumber == 1)
        {
            Cmdcharginglaser(Aim.transform.position);

            // Charge builds by real seconds and is mirrored to the bar; past 1 second the
            // charged-shot particles start playing.
            chargetimer += 1 * Time.deltaTime;
            chargebar.value = chargetimer;

            if (chargetimer > 1f && eq.Weapon1 == "railgun" && eq.WeaponNumber == 1)
            {
                chargeshot.Play();
            }
        }


        // Only a Fire1 release fires a charged primary, although in akimbo mode the primary is
        // held on Fire2.
        if (Input.GetButtonUp("Fire1") && !shot && Charge)
        {
            if (eq.Weapon1 == "railgun" && eq.WeaponNumber == 1)
            {
                // A short tap is dropped: held for 0.3 s, chargetimer is 0.3, so no shot, and the
                // timer is still reset below.
                if (chargetimer > 0.5f)
                {
                    bang(1);
                }

                chargeshot.Stop();
                Gear.GetComponentInChildren<Railgun>().charging = false;
                Cmdcharginglaseroff();
                AudioManager.Instance.Stop("WPN", "RailGun_Aim");
            }

            else if (eq.WeaponNumber != 1)
            {
                // Charge weapons outside slot 1 fire on release, whatever the charge time.
                bang(1);
            }

            chargetimer = 0;
            chargebar.value = chargetimer;
            charging = false;
        }

    }

    /// <summary>
    /// Besides the combo countdown, this finds bulletspawn under the Gear child "Guns" whenever it
    /// is unassigned, so a swapped gear model gets a spawn point before HandleShooting or bang use
    /// it.
    /// </summary>
    void HandleComboMultiplier()
    {
        if (combotimer > 0)
        {
            combotimer -= 1 * Time.deltaTime;
        }
        if (combotimer <= 0)
        {
            combo = false;
        }


         if (bulletspawn == null)
         {
                    bulletspawn = Gear.transform.Find("Guns");
         }
    }


    void HandleReload()
    {

        // && binds tighter than ||, so this reads as (manual reload with room in the clip, no
        // cooldown pending and reloading allowed) or (an automatic reload queued while firing is
        // blocked). Either way it restarts the cooldown from equipreload.
        if (Input.GetButtonDown("Reload") && bullets < clipcap && reloadCD && !noreload || autoreload == true && Canfire == false)
        {
            Canfire = false;
            reloadCooldown = equipreload;
            reloadCD = false;
            autoreload = false;
        }

        // An empty clip blocks firing; in slot 1 it also queues an automatic reload, which the
        // check above starts on the next frame.
        if (bullets < 1 && !stat.inescape && reloadCooldown <= 0)
        {
            Canfire = false;
            if (eq.WeaponNumber == 1)
            {
                autoreload = true;
            }
        }

        // Counts the reload down and shows the icon. Outside slot 1, firing stays blocked for the
        // whole reload unless the first listed weapon is "shotgun".
        if (reloadCooldown > 0)
        {
            reloadCooldown -= 1 * Time.deltaTime;

            if (!reloadicon.gameObject.activeSelf)
            {
                reloadicon.gameObject.SetActive(true);
            }

            if (eq.WeaponNumber != 1 && eq.weaponlist[0] != "shotgun")
            {
                Canfire = false;
            }
        }
    }

    /// <summary>
    /// Aborts a pending primary reload only when rounds remain and the fire-rate cooldown is over;
    /// with an empty clip the reload carries on.
    /// </summary>
    public void reloadcancel()
    {
        if (bullets > 0 && fireRate <= 0)
        {
            Canfire = true;
            reloadCD = true;
            reloadCooldown = 0f;
            if (reloadicon.gameObject.activeSelf)
            {

                reloadicon.gameObject.SetActive(false);
            }
        }


    }



    void HandleCoolDown()
    {
        // Finishes a reload once the cooldown has run out. reloadCD is false only after a reload
        // was started, so this runs once per reload.
        if (reloadCooldown <= 0 && stat.inescape == false && reloadCD == false)
        {
            reloadCooldown = 0;
            Canfire = true;
            if (reloadicon.gameObject.activeSelf)
            {
                reloadicon.gameObject.SetActive(false);

            }

            // A slot 1 shotgun reloads one shell per cycle and queues autoreload again. Example: 7
            // shells becomes 8; at 8 or more the else branch fills to clipcap instead.
            if (eq.WeaponNumber == 1 && eq.weaponlist[0] == "shotgun" && bullets <= 7)
            {
                bullets += 1;
                ammo.value += 1;
                ammo3rd.text = "" + bullets;
                ammopanel.text = "" + bullets;
                reloadCD = true;
                autoreload = true;
            }
            else
            {
                // Every other gun refills the clip in one step and updates the slider and both
                // ammo texts.
                bullets = clipcap;
                ammo.value = clipcap;
                ammo3rd.text = "" + bullets;
                ammopanel.text = "" + bullets;
                reloadCD = true;
            }

        }

        if (spraycd > 0)
        {
            spraycd -= 1 * Time.deltaTime;

            //Move rotation back to 0
            Quaternion lookrotation = Quaternion.Lerp(bulletspawn.localRotation, Quaternion.identity, 5 * Time.deltaTime);
            // While spraycd runs, the spawn point eases back toward its rest rotation, covering
            // 5·deltaTime of the remaining angle each frame.
            bulletspawn.localRotation = lookrotation;


            // When the burst window ends, the spread accumulators and the shot counter reset, so
            // the next shot starts at the smallest spread.
            if (spraycd <= 0)
            {
                spraycd = 0;
                accuracyX = 0;
                accuracyY = 0;
                spraycontrol = 1;
            }
        }
    }

   

    /// <summary>
    /// Switches between hip and scoped spread; the scope input is ignored in akimbo mode, where
    /// Fire2 fires the primary gun instead.
    /// </summary>
    void AccuracySwitch()
    {
      
        if (Input.GetButtonDown("Fire2") && !stat.inescape &&  !stat.akimbo)
        {
            playeranim.aimspeed = POV.mouseSensitivity;
            scopeBool = true;
            hipBool = false;
            AudioManager.Instance.PlayAtLocation("EventFX", "Scope", 0, gameObject.transform.localPosition);

            // The crosshair is hidden on scoping only for slots 1 and 2 while POV.POVswitch is
            // false, but it is shown again on release for those slots whatever POVswitch is.
            if (eq.WeaponNumber == 1 && POV.POVswitch == false || eq.WeaponNumber == 2 && POV.POVswitch == false)
            {
                Crosshairs.gameObject.SetActive(false);
            }

        }
        if (Input.GetButtonUp("Fire2") && !stat.inescape && !stat.akimbo)
        {
            playeranim.aimspeed = POV.mouseSensitivity;
            hipBool = true;
            scopeBool = false;
            AudioManager.Instance.PlayAtLocation("EventFX", "Scope", 1, gameObject.transform.localPosition);
            if (eq.WeaponNumber == 1 || eq.WeaponNumber == 2)
            {
                Crosshairs.gameObject.SetActive(true);
            }
        }

        // With the default values this gives a spread cap of 8 from the hip and 0.5 when scoped.
        if (hipBool == true)
        {
            aimacc = hipspread;
        }
        if (scopeBool == true)
        {
            aimacc = scopespread;
        }
    }

    /// <summary>
    /// Re-enables firing once no reload is pending, the player is not escaped and ammo remains,
    /// which covers any path that left Canfire false.
    /// </summary>
    void CheckIfCanFireIsStuck()
    {
        if (Canfire == false)
        {
            if (reloadCooldown <= 0 && stat.inescape == false && bullets > 0)
            {

                Canfire = true;
                if (reloadicon.gameObject.activeSelf)
                {

                    reloadicon.gameObject.SetActive(false);
                }
            }
        }


        // fireRate only counts down after a shot has set Canfirerate false; at zero, shot and
        // Canfirerate are cleared so bang can fire again.
        if (fireRate > 0)
        {
            if (Canfirerate == false)
            {
                fireRate -= 1 * Time.deltaTime;
            }
        }

        if (fireRate <= 0)
        {
            fireRate = 0;
            shot = false;
            Canfirerate = true;
        }

    }


    #region Akimbo Functions

    /// <summary>
    /// Uses the same aim ray as HandleShooting and writes the shared hit and bulletdirection, so
    /// both guns aim at the same point.
    /// </summary>
    void AkimboHandleShooting()
    {
        Ray ray = mainCam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
        {
            if (hit.distance > 8f && stat.specself == false)
            {
                lookPos = hit.point;
                bulletdirection = lookPos;
            }
            if (hit.collider == null && stat.specself == false)
            {
                bulletdirection = Aim.transform.position;
            }
        }

        // Akimbokeepfiring is checked here as well, so even a full-auto off-hand gun stops until
        // its button is released once after a semi-auto shot.
        if (FireL && Akimbokeepfiring && !Akimboshot && !AkimboCharge)
        {
            if (Akimbofullauto == false)
            {
                if (Akimbokeepfiring == true)
                {
                    bang(2);

                    Akimbokeepfiring = false;
                }
            }
            else
            {
                bang(2);
            }
        }

        if (FireL && !Akimboshot && AkimboCharge)
        {
            Akimbocharging = true;
        }

        // This Fire1 release clears the off-hand charge, but bang(2) is reached only outside slot
        // 1, whereas this method only runs for slots below 2.
        if (Input.GetButtonUp("Fire1") && !Akimboshot && AkimboCharge)
        {

            if (eq.WeaponNumber != 1)
            {
                bang(2);
            }

            Akimbochargetimer = 0;
            Akimbochargebar.value = Akimbochargetimer;
            Akimbocharging = false;
        }
    }

    /// <summary>
    /// Same precedence as HandleReload, except that a manual reload does not set AkimboCanfire
    /// false, so the off-hand gun stays usable until the empty-clip check below.
    /// </summary>
    void AkimboHandleReload()
    {
        if (Input.GetButtonDown("Reload") && Akimbobullets < Akimboclipcap && AkimboreloadCD && !Akimbonoreload || Akimboautoreload == true && AkimboCanfire == false)
        {
            AkimboreloadCooldown = Akimboequipreload;
            AkimboreloadCD = false;
            Akimboautoreload = false;

        }
        // An empty off-hand clip in slot 1 queues Akimboautoreload, which the check above turns
        // into a reload once AkimboCanfire is false.
        if (Akimbobullets < 1 && stat.inescape == false && AkimboreloadCooldown <= 0)
        {

            AkimboCanfire = false;
            if (eq.WeaponNumber == 1)
            {
                Akimboautoreload = true;
            }
        }

        if (AkimboreloadCooldown > 0)
        {
            AkimboreloadCooldown -= 1 * Time.deltaTime;

            if (!reloadicon.gameObject.activeSelf)
            {
                reloadicon.gameObject.SetActive(true);
            }

            if (eq.WeaponNumber != 1 && eq.weaponlist[0] != "shotgun")
            {
                AkimboCanfire = false;

            }
        }
    }

    /// <summary>
    /// Unlike reloadcancel, this always clears the pending reload and queues Akimboautoreload. With
    /// rounds left, AkimboCanfire is re-enabled so the queued reload does not start; with an empty
    /// clip, the reload restarts from full length on the next AkimboHandleReload.
    /// </summary>
    public void Akimboreloadcancel()
    {
        if (Akimbobullets > 0)
        {
            AkimboCanfire = true;
            if (reloadicon.gameObject.activeSelf)
            {

                reloadicon.gameObject.SetActive(false);
            }
        }

        AkimboreloadCD = true;
        Akimboautoreload = true;
       
        AkimboreloadCooldown = 0f;
    }


    void AkimboHandleCoolDown()
    {
        if (AkimboreloadCooldown <= 0 && stat.inescape == false && AkimboreloadCD == false)
        {
            AkimboreloadCooldown = 0;
            AkimboCanfire = true;
            if (reloadicon.gameObject.activeSelf)
            {
                reloadicon.gameObject.SetActive(false);

            }

                // The off-hand gun always refills its whole clip; it has no shell-by-shell path.
                Akimbobullets = Akimboclipcap;
                Akimboammo.value = Akimboclipcap;
                Akimboammo3rd.text = "" + Akimbobullets;
                Akimboammopanel.text = "" + Akimbobullets;
                AkimboreloadCD = true;

        }

        if (Akimbospraycd > 0)
        {
            Akimbospraycd -= 1 * Time.deltaTime;

            //Move rotation back to 0
            Quaternion lookrotation = Quaternion.Lerp(Akimbobulletspawn.localRotation, Quaternion.identity, 5 * Time.deltaTime);
            Akimbobulletspawn.localRotation = lookrotation;


            if (Akimbospraycd <= 0)
            {
                Akimbospraycd = 0;
                AkimboaccuracyX = 0;
                AkimboaccuracyY = 0;
                Akimbospraycontrol = 1;
            }
        }
    }

    /// <summary>
    /// Off-hand twin of CheckIfCanFireIsStuck, working only on the Akimbo fields.
    /// </summary>
    void AkimboCheckIfCanFireIsStuck()
    {
        if (AkimboCanfire == false)
        {
            if (AkimboreloadCooldown <= 0 && stat.inescape == false && Akimbobullets > 0)
            {

                AkimboCanfire = true;
                if (reloadicon.gameObject.activeSelf)
                {

                    reloadicon.gameObject.SetActive(false);
                }
            }
        }


        if (AkimbofireRate > 0)
        {
            if (AkimboCanfirerate == false)
            {
                AkimbofireRate -= 1 * Time.deltaTime;
            }
        }

        if (AkimbofireRate <= 0)
        {
            AkimbofireRate = 0;
            Akimboshot = false;
            AkimboCanfirerate = true;
        }

    }

    #endregion

    // Miscellaneous
    void HandleInputFromPlayer()
    {
        //FPS Toggle
        if (Input.GetKeyDown(KeyCode.P))
        {
            // P toggles the counter drawn in OnGUI.
            if (FPScounter == false)
            {
                FPScounter = true;
            }
            else if (FPScounter == true)
            {
                FPScounter = false;
            }
        }
    }


    /// <summary>
    /// Plays the firing sound for eq.weaponindex at the player's position; the akimbo gun uses the
    /// same index. Index 8 and any value not listed play nothing.
    /// </summary>
    void WeaponAudioHandler() 
    {

        var weaponlocation = gameObject.transform.position;

        switch (eq.weaponindex)
        {
            case 1:
                {
                    AudioManager.Instance.PlayRandomAtLocation("WPN", "Rifle", 4, weaponlocation, 0f);
                    break;
                }
            case 2:
                {
                    AudioManager.Instance.PlayRandomAtLocation("WPN", "Shotgun", 4, weaponlocation, 0f);
                    break;
                }
            case 3:
                {
                    AudioManager.Instance.PlayRandomAtLocation("WPN", "RailGun_Shoot", 2, weaponlocation, 0f);
                    break;
                }
            case 4:
                {
                    AudioManager.Instance.PlayRandomAtLocation("WPN", "SMG", 3, weaponlocation, 0f);
                    break;
                }
            case 5:
                {
                    AudioManager.Instance.PlayRandomAtLocation("WPN", "SilencedPistol", 4, weaponlocation, 0f);
                    break;
                }
            case 6:
                {
                    AudioManager.Instance.PlayRandomAtLocation("WPN", "ShieldGen", 4, weaponlocation, 1f);
                    AudioManager.Instance.PlayRandomAtLocation("WPN", "ShieldGen_Deploy", 4, weaponlocation, 0f); //Deploy
                    break;
                }
            case 8:
                {
                    break;
                }
            case 9:
                {
                    AudioManager.Instance.PlayAtLocation("WPN", "RotateShield", 1, gameObject.transform.position);
                    break;
                }
            case 10:
                {
                    AudioManager.Instance.PlayRandomAtLocation("WPN", "TeleNade", 4, weaponlocation, 0f);
                    break;
                }
            case 11:
                {
                    AudioManager.Instance.PlayRandomAtLocation("WPN", "Nade", 4, weaponlocation, 0f);
                    break;
                }
            case 12: 
                {
                    AudioManager.Instance.PlayAtLocation("WPN", "SmokeNade_Disperse", 0, weaponlocation);
                    AudioManager.Instance.PlayRandomAtLocation("WPN", "SmokeNade", 4, weaponlocation, 0f);
                    break;
                }
        }
    }

 
    /// <summary>
    /// shoottype 1 fires the primary, 2 fires the off-hand gun. Each path needs its own Canfire,
    /// Canfirerate and ammo checks to pass and the player not to be unarmed.
    /// </summary>
    void bang(int shoottype)
    {
        if (!isLocalPlayer)
        {
            return;
        }

        if (Canfire == true && Canfirerate == true && bullets > 0 && stat.unarmed == false && shoottype == 1)
        {
            // Spread grows with the burst: hip aimacc 8 gives 3.2, 6.4, then 9.6 clamped to 8;
            // scoped 0.5 gives 0.2, 0.4, then 0.5. Yaw kick is random within ±value, and pitch
            // kick always adds the full value.
            accuracyvalue = Mathf.Clamp(spraycontrol * 2 * (aimacc / 5), 0, aimacc);
            accuracyX += Random.Range(-accuracyvalue, accuracyvalue);
            accuracyY += accuracyvalue;
            spraycontrol += 1;
            spraycd = 0.5f;

            // Even when shot blocks the spawn, the spread counters above have already advanced and
            // spraycd is refreshed.
            if (shot == false)
            {

                float shotspeed = speed;
                // Only the primary gets a speed bonus, of twice the player's stored forward
                // momentum; the off-hand shot below always uses Akimbospeed.
                if (eq.WeaponNumber > 0 && eq.secondaryequipped == true)
                {
                    shotspeed = speed + playercontroller.storedmomentum.z * 2;
                }

                // The projectile is spawned here first for immediate feedback, then sent to the
                // server, whose Rpc skips the owner so the bullet is not duplicated.
                shootie(shotspeed, combo, survival, bulletdirection, playername, chargetimer);

                Cmdgunshoot(shotspeed, combo, survival, bulletdirection, playername, chargetimer);
                shot = true;
            }
        }
        // The off-hand shot passes the primary's chargetimer, since the off-hand charge timer is
        // only ever reset.
        if (AkimboCanfire == true && AkimboCanfirerate == true && Akimbobullets > 0 && stat.unarmed == false && shoottype == 2)
        {
            Akimboaccuracyvalue = Mathf.Clamp(Akimbospraycontrol * 2 * (Akimboaimacc / 5), 0, Akimboaimacc);
            AkimboaccuracyX += Random.Range(-Akimboaccuracyvalue, Akimboaccuracyvalue);
            AkimboaccuracyY += Akimboaccuracyvalue;
            Akimbospraycontrol += 1;
            Akimbospraycd = 0.5f;

            if (Akimboshot == false)
            {
                Akimboshootie(Akimbospeed, combo, survival, bulletdirection, playername, chargetimer);

                CmdAkimbogunshoot(Akimbospeed, combo, survival, bulletdirection, playername, chargetimer);

                Akimboshot = true;
            }
        }
    }

    /// <summary>
    /// Local projectile spawn. It aims the spawn point at the target, applies the built-up recoil
    /// to the camera, and charges ammo and fire rate; the bullet carries back a reference to this
    /// component and the shooter's name.
    /// </summary>
    void shootie(float bulletspeed, bool combi, bool survive, Vector3 bulletdirection, string pname, float charge)
    {
        if (!isLocalPlayer)
        {
            return;
        }

        if (Muzzleflare != null)
        {
            Muzzleflare.Play();
        }


        //BulletTrajectory
        bulletspawn.LookAt(bulletdirection);

        // The bullet starts bspawnoffset units (1.5 by default) in front of the spawn point along
        // its new facing.
        Vector3 bulletoffset = bulletspawn.position + bulletspawn.gameObject.transform.forward * bspawnoffset;


        var bullet = Instantiate(Projectile, bulletoffset, bulletspawn.rotation);
        // Recoil is applied as (pitch = accuracyY, yaw = accuracyX) and then zeroed, so each shot
        // kicks the camera only by what built up since the previous one.
        Vector3 AccR = new Vector3(accuracyY, accuracyX, 0);



        accuracyY = 0;
        accuracyX = 0;

        POV.rotatecamera(AccR);

        Vector3 force = new Vector3(0, 0, bulletspeed);
        // The speed is set along the bullet's own forward axis, which LookAt aimed at
        // bulletdirection.
        bullet.GetComponent<Rigidbody>().velocity = bullet.transform.TransformDirection(force);

        BulletName bulletname = bullet.GetComponent<BulletName>();
        bulletname.shootscript = this; //Sends information about this script to shoot script
        bulletname.Name = pname;
        bulletname.combo = combi;
        bulletname.survival = survive;
        bulletname.chargetime = charge;
        bulletname.playerobject = gameObject;
        bulletname.Akimbo = false;
        
        // Firing from slot 3 or above opens a 5 second combo window, which is passed to later
        // bullets from either gun.
        if (eq.WeaponNumber > 2)
        {
            combo = true; 
            combotimer = 5f;
        }

        //Bullet Removal and UI removal
        bullets -= 1;
        ammo.value -= 1;
        ammo3rd.text = "" + bullets;
        ammopanel.text = "" + bullets;
        // Arms the fire-rate cooldown that CheckIfCanFireIsStuck counts down before shot is
        // cleared.
        fireRate = equipfirerate;
        //Cooldown for next shot even if holding button

        Canfirerate = false;
        playeranim.shot();

        //Audio

        WeaponAudioHandler();

    }

    /// <summary>
    /// Runs on the server and only relays the shot to all clients; the server does no ammo or rate
    /// checks.
    /// </summary>
    [Command]
    void Cmdgunshoot(float bulletspeed, bool combi, bool survive, Vector3 bulletdirection, string pname, float charge)
    {
        Rpcgunshoot(bulletspeed, combi, survive, bulletdirection, pname, charge);
    }

    /// <summary>
    /// Rebuilds the owner's projectile on the other clients from the same arguments. Recoil, ammo
    /// and cooldowns are left untouched, because those live only on the owning client.
    /// </summary>
    [ClientRpc]
    void Rpcgunshoot(float bulletspeed, bool combi, bool survive, Vector3 bulletdirection, string pname, float charge)
    {

        //Respawning dont have the projectile yet so instantiating to them at spawn gives them a null prefab
        if(Projectile == null)
        {
            return;
        }

        // The owner already spawned this bullet in shootie.
        if (isLocalPlayer)
        {
            return;
        }

        // The spawn transform is re-aimed on the remote copy so the replicated bullet leaves in
        // the same direction.
        bulletspawn.LookAt(bulletdirection);
        Vector3 bulletoffset = bulletspawn.position + bulletspawn.gameObject.transform.forward * bspawnoffset;

        if(Projectile == null)
        {
            return;
        }

        var bullet = Instantiate(Projectile, bulletoffset, bulletspawn.rotation);
        Vector3 force = new Vector3(0, 0, bulletspeed);
        bullet.GetComponent<Rigidbody>().velocity = bullet.transform.TransformDirection(force);
        BulletName bulletname = bullet.GetComponent<BulletName>();
        bulletname.shootscript = this; //Sends information about this script to shoot script
        bulletname.Name = pname;
        bulletname.combo = combi;
        bulletname.survival = survive;
        bulletname.chargetime = charge;
        bulletname.playerobject = gameObject;
        bulletname.Akimbo = false;

        if (Muzzleflare != null)
        {
            Muzzleflare.Play();
        }


        playeranim.shot();

        WeaponAudioHandler();
    }

    /// <summary>
    /// Off-hand copy of shootie using the Akimbo spawn point, projectile, spread and ammo fields;
    /// it marks the bullet as Akimbo and shares bspawnoffset and the combo window with the primary.
    /// </summary>
    void Akimboshootie(float bulletspeed, bool combi, bool survive, Vector3 bulletdirection, string pname, float charge)
    {
        if (!isLocalPlayer)
        {
            return;
        }

        Akimbobulletspawn.LookAt(bulletdirection);

        if (AkimboMuzzleflare != null)
        {
            AkimboMuzzleflare.Play();
        }

        Vector3 bulletoffset = Akimbobulletspawn.position + Akimbobulletspawn.gameObject.transform.forward * bspawnoffset;


        var bullet = Instantiate(AkimboProjectile, bulletoffset, Akimbobulletspawn.rotation);
        Vector3 AccR = new Vector3(AkimboaccuracyY, AkimboaccuracyX, 0);



        AkimboaccuracyY = 0;
        AkimboaccuracyX = 0;

        POV.rotatecamera(AccR);

        Vector3 force = new Vector3(0, 0, bulletspeed);
        bullet.GetComponent<Rigidbody>().velocity = bullet.transform.TransformDirection(force);

        BulletName bulletname = bullet.GetComponent<BulletName>();
        bulletname.shootscript = this; //Sends information about this script to shoot script
        bulletname.Name = pname;
        bulletname.combo = combi;
        bulletname.survival = survive;
        bulletname.chargetime = charge;
        bulletname.playerobject = gameObject;
        bulletname.Akimbo = true;

        if (eq.WeaponNumber > 2)
        {
            combo = true;
            combotimer = 5f;
        }

        //Bullet Removal and UI removal
        Akimbobullets -= 1;
        Akimboammo.value -= 1;
        Akimboammo3rd.text = "" + Akimbobullets;
        Akimboammopanel.text = "" + Akimbobullets;
        AkimbofireRate = Akimboequipfirerate;
        //Cooldown for next shot even if holding button

        AkimboCanfirerate = false;
        playeranim.shot();

        //Audio

        WeaponAudioHandler();

    }

    /// <summary>
    /// Server relay for off-hand shots, the same as Cmdgunshoot.
    /// </summary>
    [Command]
    void CmdAkimbogunshoot(float bulletspeed, bool combi, bool survive, Vector3 bulletdirection, string pname, float charge)
    {
        RpcAkimbogunshoot(bulletspeed, combi, survive, bulletdirection, pname, charge);
    }

    /// <summary>
    /// Off-hand copy of Rpcgunshoot; it drops the shot if AkimboProjectile is missing and skips the
    /// owner.
    /// </summary>
    [ClientRpc]
    void RpcAkimbogunshoot(float bulletspeed, bool combi, bool survive, Vector3 bulletdirection, string pname, float charge)
    {
        //Respawning dont have the projectile yet so instantiating to them at spawn gives them a null prefab
        if (AkimboProjectile == null)
        {
            return;
        }

        if (isLocalPlayer)
        {
            return;
        }

        Akimbobulletspawn.LookAt(bulletdirection);
        Vector3 bulletoffset = Akimbobulletspawn.position + Akimbobulletspawn.gameObject.transform.forward * bspawnoffset;

        var bullet = Instantiate(AkimboProjectile, bulletoffset, Akimbobulletspawn.rotation);
        Vector3 force = new Vector3(0, 0, bulletspeed);
        bullet.GetComponent<Rigidbody>().velocity = bullet.transform.TransformDirection(force);
        BulletName bulletname = bullet.GetComponent<BulletName>();
        bulletname.shootscript = this; //Sends information about this script to shoot script
        bulletname.Name = pname;
        bulletname.combo = combi;
        bulletname.survival = survive;
        bulletname.chargetime = charge;
        bulletname.playerobject = gameObject;
        bulletname.Akimbo = true;

        if (AkimboMuzzleflare != null)
        {
            AkimboMuzzleflare.Play();
        }


        playeranim.shot();

        WeaponAudioHandler();
    }


    /// <summary>
    /// Sends a recall to the server, which broadcasts it so every client calls startrecall on the
    /// matching needle.
    /// </summary>
    public void needlebulletrecall(int whichneedle)
    {
        Cmdneedlebulletrecall(whichneedle);
    }

    [Command]
    public void Cmdneedlebulletrecall(int whichneedle)
    {
        Rpcneedlebulletrecall(whichneedle);
    }

    /// <summary>
    /// whichneedle 1 targets needle1 and 2 targets needle2; any other value, or an unassigned
    /// needle, does nothing.
    /// </summary>
    [ClientRpc]
    public void Rpcneedlebulletrecall(int whichneedle)
    {
        if (needle1 != null && whichneedle == 1)
        {
            needle1.GetComponent<NeedleBullet>().startrecall();
        }
        if (needle2 != null && whichneedle == 2)
        {
            needle2.GetComponent<NeedleBullet>().startrecall();
        }
    }



    /// <summary>
    /// Only the owner shows the hit marker; LateUpdate issues a fade back to zero on every frame
    /// that follows.
    /// </summary>
    public void hitmark()
    {
        if (!isLocalPlayer)
        {
            return;
        }
        // The fade runs over 0.1 seconds, and LateUpdate's fade call takes over on the next frame.
        Hitmark.CrossFadeAlpha(255f, 0.1f, false);
    }

    /// <summary>
    /// Sent every frame while the railgun charges, so all clients, the owner included, track the
    /// current aim point for the laser.
    /// </summary>
    [Command]
    public void Cmdcharginglaser(Vector3 aimpoint)
    {
        Rpccharginglaser(aimpoint);
    }

    [ClientRpc]
    public void Rpccharginglaser(Vector3 aimpoint)
    {

        Gear.GetComponentInChildren<Railgun>().charging = true;
        Gear.GetComponentInChildren<Railgun>().Aim = aimpoint;
    }

    /// <summary>
    /// Sent once on release to stop the laser on all clients.
    /// </summary>
    [Command]
    public void Cmdcharginglaseroff()
    {
        Rpccharginglaseroff();
    }

    [ClientRpc]
    public void Rpccharginglaseroff()
    {

        Gear.GetComponentInChildren<Railgun>().charging = false;
    }

    /// <summary>
    /// Draws the FPS counter only for the owner.
    /// </summary>
    void OnGUI()
    {
        if (!isLocalPlayer)
        {
            return;
        }

        if (FPScounter)
        {
            int w = Screen.width, h = Screen.height;

            GUIStyle style = new GUIStyle();

            // The label height and font size are 2% of screen height, using integer division: on a
            // 1080-pixel screen both are 21.
            Rect rectfps = new Rect(0, 0, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(0.0f, 1.0f, 1.0f, 1.0f);
            // deltaTime is the smoothed average updated in LateUpdate by 10% of each frame's
            // difference, so a steady 0.02 s frame shows "20.0 ms (50 fps)".
            float msec = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;
            string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
            GUI.Label(rectfps, text, style);
        }

    }

    /// <summary>
    /// Holding the Guard button keeps stat.focus true until the button is released.
    /// </summary>
    void Focusaim()
    {
        if (Input.GetButtonDown("Guard"))
        {
            stat.focus = true;
        }
        if (Input.GetButtonUp("Guard"))
        {
            stat.focus = false;
        }
    }
}
