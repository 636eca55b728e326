/*
 * Drives the player's camera every frame: mouse look, third- and first-person views, shoulder
 * swapping, aim zoom, field-of-view tweening, pulling the third-person camera in front of walls,
 * and recoil kicks. LateUpdate runs the whole pipeline in order. It reads look input into
 * rotationUD and rotationLR, turns the body and the camera parent, places Camchild and Cam,
 * handles the view and aim buttons, tweens fieldOfView, and adds any recoil last, which the next
 * frame's look step then consumes. POVswitch true means third person, and NewposX/Y/Z are the
 * third-person target offsets. Other components call rotatecamera, movecameffect, mousesensitivity
 * and the cursor methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;

public class CameraSwitch : MonoBehaviour
{
    public GameObject Campapa;
    public GameObject Cam;
    public GameObject Camchild;
    public Camera camspecs;
    public GameObject Pivot;
    public float mouseSensitivity = 5f;
    /// <summary>
    /// Divisor for mouse deltas: a value of 2 halves the turn rate, and a negative value reverses
    /// it.
    /// </summary>
    public float scopesense = 1f;
    /// <summary>
    /// Accumulated pitch in degrees, clamped to plus or minus updownLimitrange. Negative values
    /// look up, and both the look step and the recoil step write it.
    /// </summary>
    public float rotationUD;
    /// <summary>
    /// While spectating, this is an accumulated yaw. Otherwise it is this frame's turn delta,
    /// including recoil.
    /// </summary>
    float rotationLR;
    float rotationy;
    /// <summary>
    /// Last applied yaw. The next frame subtracts it from rotationLR to isolate recoil that was
    /// added after the look step.
    /// </summary>
    float rotationx;
    float updownLimitrange = 80f;
    CursorLockMode wantedMode;
    public bool invertY;
    public Transform UIwep3rd;
    /// <summary>
    /// The UI* vectors below are the mirrored layouts used on the left shoulder. The matching
    /// Start* fields capture the scene layout in Start so that switching back can restore it.
    /// </summary>
    Vector3 UIwepPos = new Vector3(-0.78f, 0.38f, 0f);
    Vector3 StartUIwepPos;
    public Transform UIgadget3rd;
    Vector3 UIgadgetPos = new Vector3(0.7f, 0.4f, -0.076f);
    Vector3 StartUIgadgetPos;
    public Transform UIstat3rd;
    Vector3 UIstatPos = new Vector3(1.36f, 1.04f, 0f);
    Vector3 StartUIstatPos;
    public Transform UIsword3rd;
    Vector3 UIswordPos = new Vector3(-1f, 0f, 0f);
    Vector3 StartUIswordPos;
    Vector3 UIswordScale = new Vector3(-1f, 1f, 1f);
    Vector3 StartUIswordScale;
    /// <summary>
    /// Camera3rd is the position Cam snaps to when returning to third person. NewposX/Y/Z are the
    /// targets it then eases toward: X flips sign on a shoulder swap, and Y and Z change for aiming
    /// and movement effects.
    /// </summary>
    Vector3 Camera3rd = new Vector3(0.72f, 0.58f, -4f);
    float NewposX = 0.72f;
    float NewposY = 0.58f;
    float NewposZ = -4f;
    float moveup;
    Vector3 moveuppos;
    Vector3 desiredCameraPos;
    Vector3 hitpoint;
    public bool fpscam;
    bool thirdcam;
    public bool shoulderswitch = true;
    /// <summary>
    /// Remembers the chosen shoulder while in first person, which resets the active side; false
    /// means the mirrored left side.
    /// </summary>
    public bool shoulderswitchold = true;
    public bool POVswitch = true;
    /// <summary>
    /// Forces a switch to first person on the next LateUpdate, but only when the view is currently
    /// third person.
    /// </summary>
    public bool forcepov;
    public bool cant3rd;
    Vector3 FPSpivot = new Vector3(-0.024f, 0.564f, 0.315f);
    Vector3 ScopedPivot = new Vector3(0.1f, 0.566f, 0.569f);
    Vector3 CameraFPS = new Vector3(0f, 0.153f, 0.11f);
    Vector3 CameraFPSScoped = new Vector3(0f, 0.23f, 0.5f);

    Vector3 StartUIstatRot = new Vector3(0f, -15f, 0f);
    Vector3 UIstatRot = new Vector3(0f, 15f, 0f);

    public Camsway fpsaimcam;
    public Shoot Shootscript;
    public Status stat;
    public PlayerStats pstats;
    public int wepeq;
    public bool zdown;
    public bool switchdone = true;
    public float minDistance = 0;
    float maxDistance = 5;
    public bool wallSensor = false;
    float distance;

    /// <summary>
    /// While tweening, fieldOfView equals SmoothStep(minimum, maximum, t). FOVchange true widens
    /// toward maximum and false narrows toward minimum; FOVstop freezes the tween until some code
    /// clears it.
    /// </summary>
    public float minimum = 60.0F;
    public float maximum = 90.0F;
    /// <summary>
    /// A full sweep of t from 0 to 1 takes 0.3 seconds.
    /// </summary>
    float duration = 0.3f;
    public float t = 0.0f;
    public bool FOVchange, FOVstop = true, Scoped;

    public float defaultmousesense, scopedmousesense;
    public Player_Controller playerc;
    public Soldier_Animator soldier;
    public bool dead;
    public Gun_Aim gunaimthing;
    public bool melee;
    public bool move;
    public float Ymoveval;
    public float Xmoveval;
    public float defaultYpos = 0.58f, lowpos, sidepos = 0.25f;
    public bool recoil, recoildone;
    Vector3 movevalue;
    Vector3 lookthere;
    Vector3 returntozero;
    public float recoilspeed = 5f;
    public bool inescape;
    public GameObject Player;
    public Transform Head;

    public bool scanobjects;
    public float distanceinfo;
    public string nameinfo;
    public float stat1, stat2;
    public bool detectplayer;

    public RaycastHit hit;
    public RaycastHit hit2;

    public LayerMask layerMask;
    public LayerMask layerMaskDolly;
    public Transform Compass;
    public Transform Gradian;
    public Transform gadgethud;
    public Transform camhud;
    public Transform fpshud;
    public Transform crosshairs;
    Vector3 defaultpos = new Vector3(0, 0.43f, 0f);
    public OLDTVTube tubede3rd, tubefps;
    public OLDTVScreen screen3rd, screenfps;
    /// <summary>
    /// Slider callback. Scoped sensitivity is half, so a slider value of 6 gives 6 normally and 3
    /// while aiming. mouseSensitivity changes at once, even while scoped.
    /// </summary>
    public void mousesensitivity(Slider slider)
    {
        mouseSensitivity = slider.value;
        defaultmousesense = slider.value;
        scopedmousesense = slider.value / 2;
    }
    /// <summary>
    /// Caches components and the default UI transforms. It starts in third person with the
    /// first-person HUD and sway off, and leaves the cursor visible and confined.
    /// </summary>
    void Start()
    {
        // Both masks are built from layer bits. The look ray includes layer 13, which the dolly
        // linecast leaves out.
        layerMask = (1 << 0) | (1 << 13) | (1 << 16) | (1 << 20) | (1 << 21);

        layerMaskDolly = (1 << 0) | (1 << 16) | (1 << 20) | (1 << 21);


        // MouseLock and OnApplicationFocus return early until this root reference is set.
        Player = transform.root.gameObject;
        StartUIwepPos = UIwep3rd.localPosition;
        StartUIgadgetPos = UIgadget3rd.localPosition;
        StartUIstatPos = UIstat3rd.localPosition;
        StartUIswordPos = UIsword3rd.localPosition;
        StartUIswordScale = UIsword3rd.localScale;
        Shootscript = GetComponent<Shoot>();
        playerc = GetComponent<Player_Controller>();
        camspecs = Camchild.GetComponent<Camera>();
        Pivot.transform.localPosition = defaultpos;
        fpsaimcam = Pivot.GetComponent<Camsway>();
        fpsaimcam.fps = false;
        fpshud.gameObject.SetActive(false);
        fpscam = false;
        thirdcam = true;
        defaultmousesense = mouseSensitivity;
        scopedmousesense = mouseSensitivity / 2;
        MouseUnlock();
    }

    void LateUpdate()
    {
        // eulerAngles reports a negative pitch as 360 minus it: -45 reads as 315. This range
        // therefore hides the compass at pitches from about -30 to -110 degrees, which means
        // looking up.
        if (Campapa.transform.eulerAngles.x > 250f && Campapa.transform.eulerAngles.x < 330f)
        {

            if (Compass.gameObject.activeSelf == true)
            {
                Compass.gameObject.SetActive(false);
            }
        }
        else
        {
            // The compass reappears only outside spectate mode.
            if (Compass.gameObject.activeSelf == false && !stat.specself)
            {
                Compass.gameObject.SetActive(true);
            }
        }


        Ray ray = camspecs.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

        // A miss leaves hitpoint, distanceinfo and the scan fields at their last values.
        if (Physics.Raycast(ray, out hit2, Mathf.Infinity, layerMask))
        {
            hitpoint = hit2.point;
            distanceinfo = hit2.distance;
            if (scanobjects)
            {
                if (hit2.collider.tag == ("Enemy"))
                {

                    // The name comes from the root object and the stats from the collider's direct
                    // parent. If that parent has no PlayerStats, detectplayer and stat1/stat2 keep
                    // their previous values.
                    nameinfo = hit2.collider.transform.root.name;

                    PlayerStats stats = hit2.collider.transform.parent.GetComponent<PlayerStats>();
                    if (stats != null)
                    {
                        stat1 = stats.currentHealth;
                        stat2 = stats.currentShield;
                        detectplayer = true;

                    }
                }
                else
                {
                    nameinfo = "- - -";
                    detectplayer = false;
                }

            }
        }

        // This reads rotationUD from the previous frame, before this frame's input and clamp.
        soldier.rotation = -rotationUD;

        if (Input.GetKeyDown(KeyCode.I) && !inescape)
        {
            invertY = !invertY;
        }
        if (!inescape)
        {
            if (invertY)
            {
                // Example: Mouse Y of 1 with scopesense 1 and sensitivity 5 subtracts 2.5 degrees
                // (looking up). Inverted, the divisor is negated, so it adds 2.5.
                rotationUD -= ((Input.GetAxis("Mouse Y") / -scopesense) * (mouseSensitivity / 2));
            }
            else
            {
                rotationUD -= ((Input.GetAxis("Mouse Y") / scopesense) * (mouseSensitivity / 2));
            }

            // In spectate mode yaw accumulates and rotates only the camera parent. Otherwise
            // rotationLR is this frame's delta, plus the recoil added to it after the last look
            // (rotationLR - rotationx), applied to the body by transform.Rotate.
            if (stat.specself)
            {
                rotationLR -= ((Input.GetAxis("Mouse X") / -scopesense) * (mouseSensitivity / 2));

                if (fpscam)
                {
                    // With updownLimitrange at 80, spectator yaw in first person is limited to the
                    // range -50 to 110 degrees.
                    rotationLR = Mathf.Clamp(rotationLR, -updownLimitrange + 30, updownLimitrange + 30);
                }
            }
            else
            {
                rotationLR = rotationLR - rotationx + ((Input.GetAxis("Mouse X") / scopesense) * (mouseSensitivity / 2));
            }
            rotationUD = Mathf.Clamp(rotationUD, -updownLimitrange, updownLimitrange);

            // Lerp clamps its factor to 1, so both lines copy the targets outright. This is what
            // makes rotationLR - rotationx at the yaw step equal the recoil added since.
            rotationx = Mathf.Lerp(rotationx, rotationLR, 2);
            rotationy = Mathf.Lerp(rotationy, rotationUD, 2);

            rotationy = Mathf.Clamp(rotationy, -updownLimitrange, updownLimitrange);

            if (stat.specself)
            {
                // The activeSelf check hides the HUD once, rather than every frame.
                if (camhud.gameObject.activeSelf == true)
                {
                    camhud.gameObject.SetActive(false);
                    gadgethud.gameObject.SetActive(false);
                    Compass.gameObject.SetActive(false);
                    Gradian.gameObject.SetActive(false);
                    crosshairs.gameObject.SetActive(false);
                }
                Campapa.transform.localRotation = Quaternion.Euler(rotationy, rotationx, 0);
            }
            else
            {
                if (camhud.gameObject.activeSelf == false && !fpscam)
                {
                    camhud.gameObject.SetActive(true);
                    gadgethud.gameObject.SetActive(true);
                    Compass.gameObject.SetActive(true);
                    Gradian.gameObject.SetActive(true);
                    crosshairs.gameObject.SetActive(true);
                }
                // Rotate is relative, so the body turns by this frame's delta. The camera parent
                // keeps only pitch.
                transform.Rotate(0, rotationx, 0);
                Campapa.transform.localRotation = Quaternion.Euler(rotationy, 0, 0);
            }
        }

        // Handled once, because the flag is cleared at the end. It unscopes and restores the
        // unaimed framing and tween range for whichever view is active.
        if (dead)
        {
            Scoped = false;
            if (thirdcam)
            {
                NewposY = 0.58f;
                NewposZ = -4f;
                mouseSensitivity = defaultmousesense;
                minimum = 35f;
                maximum = 60f;
                FOVchange = true;
                FOVstop = false;
            }
            if (fpscam)
            {
                camspecs.cullingMask &= ~(1 << 11);
                camspecs.cullingMask |= (1 << 12);
                mouseSensitivity = defaultmousesense;
                camspecs.fieldOfView = 60;

                minimum = 10f;
                maximum = 60f;
                FOVchange = true;
                FOVstop = false;
                Pivot.transform.localPosition = FPSpivot;
                Cam.transform.localPosition = CameraFPS;
            }
            dead = false;
        }

        // In third person, Camchild rises with the absolute pitch. For example, rotationUD of -60
        // gives 0.5 when scoped (60/100/1.2) and 0.375 otherwise (60/100/1.6).
        if (POVswitch)
        {
            if (POVswitch && Scoped)
            {
                // A rotationUD of exactly 0 leaves moveup at its previous value.
                if (rotationUD < 0f)
                {
                    moveup = (rotationUD * -1f) / 100f / 1.2f;
                }
                if (rotationUD > 0f)
                {
                    moveup = rotationUD / 100f / 1.2f;
                }
                moveuppos = new Vector3(Camchild.transform.localPosition.x, moveup, Camchild.transform.localPosition.z);
                // A Lerp factor of 1 assigns moveuppos directly.
                Camchild.transform.localPosition = Vector3.Lerp(Camchild.transform.localPosition, moveuppos, 1f);
            }
            else
            {
                if (rotationUD < 0f)
                {
                    moveup = (rotationUD * -1f) / 100f / 1.6f;
                }
                if (rotationUD > 0f)
                {
                    moveup = rotationUD / 100f / 1.6f;
                }
                moveuppos = new Vector3(Camchild.transform.localPosition.x, moveup, Camchild.transform.localPosition.z);
                Camchild.transform.localPosition = Vector3.Lerp(Camchild.transform.localPosition, moveuppos, 1f);
            }

        }
        else
        {
            Camchild.transform.localPosition = Vector3.zero;
        }



        if (POVswitch)
        {
            // The probe end point is 4.5 units behind Cam's local position, mapped through Cam's
            // own transform.
            desiredCameraPos = Cam.transform.TransformPoint(Cam.transform.localPosition.x, Cam.transform.localPosition.y, Cam.transform.localPosition.z - 4.5f);


            Debug.DrawLine(Cam.transform.position, desiredCameraPos, Color.green);
            if (Physics.Linecast(Cam.transform.position, desiredCameraPos, out hit, layerMaskDolly))
            {


                // Hits nearer than 4.1 pull the camera forward. A hit at 1.5 gives clamp(1.0) =
                // 1.0, so distance is 3, and the z target becomes -4 + 3 = -1.
                if (hit.distance < 4.1f)
                {
                    Debug.DrawLine(Cam.transform.position, desiredCameraPos, Color.green);
                    distance = Mathf.Clamp(hit.distance - 0.5f, minDistance, maxDistance);
                    // Rounds to hundredths so small hit jitter does not move the target.
                    distance = Mathf.Round(distance * 100f) / 100f;
                    distance = 4 - distance;

                    wallSensor = true;


                }
            }
            else
            {
                // A clear line removes the pull-in. A hit at 4.1 or farther keeps the previous
                // distance.
                distance = 0;
            }


            if (move)
            {
                NewposY = Ymoveval;
            }
            // The easing factor is 15 × deltaTime, so at 60 fps the camera covers a quarter of the
            // remaining gap each frame.
            float x = Mathf.Lerp(Cam.transform.localPosition.x, NewposX, 15f * Time.deltaTime);
            float y = Mathf.Lerp(Cam.transform.localPosition.y, NewposY, 15f * Time.deltaTime);
            float z = Mathf.Lerp(Cam.transform.localPosition.z, NewposZ + distance, 15f * Time.deltaTime);

            Cam.transform.localPosition = new Vector3(x, y, z);
        }




        if (Input.GetButtonDown("Shoulderswitch") && POVswitch)
        {
            if (shoulderswitch)
            {

                // Negating NewposX moves the eased camera to the other shoulder: 0.72 becomes
                // -0.72 and back again.
                NewposX = -NewposX;
                playerc.shoulderswitch = true;
                gunaimthing.shoulderswitch = true;
                gunaimthing.mirror = true;
                soldier.sendstates();
                shoulderswitch = false;
                shoulderswitchold = false;
                UIwep3rd.localPosition = UIwepPos;
                UIgadget3rd.localPosition = UIgadgetPos;
                UIstat3rd.localPosition = UIstatPos;
                UIstat3rd.localEulerAngles = UIstatRot;
                UIsword3rd.localPosition = UIswordPos;
                UIsword3rd.localScale = UIswordScale;

            }
            else
            {

                NewposX = NewposX * -1;
                gunaimthing.shoulderswitch = false;
                gunaimthing.mirror = false;
                soldier.sendstates();
                playerc.shoulderswitch = false;
                shoulderswitch = true;
                shoulderswitchold = true;
                UIwep3rd.localPosition = StartUIwepPos;
                UIgadget3rd.localPosition = StartUIgadgetPos;
                UIstat3rd.localPosition = StartUIstatPos;
                UIstat3rd.localEulerAngles = StartUIstatRot;
                UIsword3rd.localPosition = StartUIswordPos;
                UIsword3rd.localScale = StartUIswordScale;


            }
        }
        // Triggered by the POV button unless third person is barred, or by forcepov while in third
        // person.
        if ((Input.GetButtonDown("POV") && !cant3rd) || (forcepov && POVswitch))
        {


            if (POVswitch)
            {
                // Entering first person always returns to the right side. shoulderswitchold stays
                // false, so the mirrored side can be restored on the way back.
                if (!shoulderswitchold)
                {
                    NewposX = NewposX * -1;
                    gunaimthing.shoulderswitch = false;
                    gunaimthing.mirror = false;
                    soldier.sendstates();
                    playerc.shoulderswitch = false;
                    shoulderswitch = true;

                }
                Head.gameObject.SetActive(false);
                fpshud.gameObject.SetActive(true);
                Gradian.gameObject.SetActive(true);
                camhud.gameObject.SetActive(false);
                gadgethud.gameObject.SetActive(false);


                tubede3rd.enabled = false;
                screen3rd.enabled = false;
                tubefps.enabled = true;
                screenfps.enabled = true;
                fpscam = true;
                thirdcam = false;
                Pivot.transform.localPosition = FPSpivot;
                Cam.transform.localPosition = CameraFPS;

                fpsaimcam.fps = true;
                POVswitch = false;
                // If the player is already aiming a weapon with wepeq below 3 and not sprinting,
                // first person starts on the scoped pivot and mask.
                if (Scoped && wepeq < 3 && !stat.sprint)
                {

                    camspecs.cullingMask &= ~(1 << 12);
                    camspecs.cullingMask |= (1 << 11);
                    if (!stat.sprint)
                    {

                        mouseSensitivity = scopedmousesense;
                        minimum = 10f;
                        maximum = 60f;
                        FOVchange = false;
                        FOVstop = false;


                    }
                    Pivot.transform.localPosition = ScopedPivot;
                    Cam.transform.localPosition = CameraFPSScoped;
                }
                // Forced entry widens the view from 60 toward 70 and shows the damage marker if
                // health is not zero.
                if (forcepov)
                {
                    minimum = 60f;
                    maximum = 70f;
                    FOVchange = true;
                    FOVstop = false;


                    if (pstats.currentHealth != 0)
                    {
                        pstats.DamageMarker();
                    }
                    // After 0.15 seconds, resettofpsfov reverses the tween, so the view narrows
                    // back toward 60.
                    Invoke("resettofpsfov", .15f);

                }
                forcepov = false;
            }
            else
            {
                // This restores the mirrored shoulder if it was active before first person, with the
                // controller's swapped dash sides.
                if (!shoulderswitchold)
                {
                    NewposX = NewposX * -1;
                    shoulderswitch = true;
                    gunaimthing.shoulderswitch = true;
                    gunaimthing.mirror = true;
                    soldier.sendstates();
                    playerc.shoulderswitch = true;

                    shoulderswitch = false;
                }
                pstats.shieldeffect.shader = pstats.notshield;
                Head.gameObject.SetActive(true);
                fpshud.gameObject.SetActive(false);

                Gradian.gameObject.SetActive(true);
                camhud.gameObject.SetActive(true);
                gadgethud.gameObject.SetActive(true);
                tubede3rd.enabled = true;
                screen3rd.enabled = true;
                tubefps.enabled = false;
                screenfps.enabled = false;
                // Puts the mask bits back to the third-person set, undoing any scope change made
                // in first person.
                camspecs.cullingMask |= (1 << 10);
                camspecs.cullingMask &= ~(1 << 11);
                camspecs.cullingMask |= (1 << 12);
                fpscam = false;
                thirdcam = true;
                Pivot.transform.localPosition = defaultpos;
                // Cam snaps to Camera3rd and then eases toward NewposX/Y/Z in later frames.
                Cam.transform.localPosition = Camera3rd;
                fpsaimcam.fps = false;
                POVswitch = true;
                if (Scoped)
                {
                    // Returning while still aiming keeps the close over-the-shoulder framing.
                    NewposY = 0.214f;
                    NewposZ = -0.53f;
                    if (!stat.sprint)
                    {

                        mouseSensitivity = defaultmousesense;
                        minimum = 35f;
                        maximum = 60f;

                        FOVchange = false;
                        FOVstop = false;
                    }
                }



            }


        }


        if (Input.GetButtonDown("Fire2") && !melee && !stat.akimbo)
        {
            Scoped = true;
            mouseSensitivity = scopedmousesense;
            if (thirdcam)
            {
                // Aiming in third person eases the camera close in (y 0.214, z -0.53). It also
                // narrows the view toward 35 unless sprinting.
                NewposY = 0.214f;
                NewposZ = -0.53f;

                if (!stat.sprint)
                {

                    minimum = 35f;
                    maximum = 60f;
                    FOVchange = false;
                    FOVstop = false;
                }
            }
            // In first person, only weapons with wepeq below 3 switch to the scoped pivot and
            // mask; others only lower sensitivity.
            if (fpscam && wepeq < 3 && !stat.sprint)
            {
                camspecs.cullingMask &= ~(1 << 12);
                camspecs.cullingMask |= (1 << 11);
                if (!stat.sprint)
                {

                    minimum = 10f;
                    maximum = 60f;
                    FOVchange = false;
                    FOVstop = false;
                }
                Pivot.transform.localPosition = ScopedPivot;
                Cam.transform.localPosition = CameraFPSScoped;
            }
        }
        if (Input.GetButtonUp("Fire2") && !melee && !stat.akimbo)
        {
            Scoped = false;
            mouseSensitivity = defaultmousesense;
            if (thirdcam)
            {
                NewposY = 0.58f;
                NewposZ = -4f;
                minimum = 35f;
                maximum = 60f;
                FOVchange = true;
                FOVstop = false;
            }
            if (fpscam)
            {
                camspecs.cullingMask &= ~(1 << 11);
                camspecs.cullingMask |= (1 << 12);

                // Snapping to 60 puts the view at maximum, so the widening tween below does not
                // run.
                camspecs.fieldOfView = 60;
                minimum = 10f;
                maximum = 60f;
                FOVchange = true;
                FOVstop = false;
                Pivot.transform.localPosition = FPSpivot;
                Cam.transform.localPosition = CameraFPS;
            }
        }


        // t moves by deltaTime/0.3 per frame, about 0.056 at 60 fps. The sweep therefore takes
        // around 18 frames, and it stops once fieldOfView reaches the bound.
        if (FOVchange && camspecs.fieldOfView < maximum && !FOVstop)
        {
            t += Time.deltaTime / duration;
            t = Mathf.Clamp(t, 0, 1);
            camspecs.fieldOfView = Mathf.SmoothStep(minimum, maximum, t);
        }
        if (!FOVchange && camspecs.fieldOfView > minimum && !FOVstop)
        {
            t -= Time.deltaTime / duration;
            t = Mathf.Clamp(t, 0, 1);
            camspecs.fieldOfView = Mathf.SmoothStep(minimum, maximum, t);
        }


        // After a range change, a view outside the new range snaps to 60 and freezes the tween.
        // The next code that assigns a range also clears FOVstop.
        if ((camspecs.fieldOfView < minimum && !FOVstop) || (camspecs.fieldOfView > maximum && !FOVstop))
        {
            camspecs.fieldOfView = 60f;
            FOVstop = true;
        }

        // Recoil runs in two phases, chosen only by movevalue.x. The kick phase divides by
        // recoilspeed until x is 0.02 or less. It then swaps to returntozero and divides by 1.3
        // each frame while rotating back.
        if (recoil)
        {

            if (movevalue.x > 0.02f && !recoildone)
            {
                // Example: value.x of 2 gives movevalue.x of 6 and recoilspeed of 2.5. Pitch then
                // moves up by 2.4, 0.96, 0.38 and so on, about 4 degrees in total.
                movevalue = movevalue / recoilspeed;
            }
            if (movevalue.x <= 0.02f && !recoildone)
            {
                // Switching phase reverses the direction. The return magnitude starts at a quarter
                // of the original kick.
                movevalue = returntozero;
                recoildone = true;

            }
            if (movevalue.x > 0.02f && recoildone)
            {
                movevalue = movevalue / 1.3f;
            }
            if (movevalue.x <= 0.02f && recoildone)
            {
                movevalue = Vector3.zero;
                returntozero = Vector3.zero;
                recoildone = false;
                recoil = false;

            }
            if (!recoildone)
            {
                // Changes here land in rotationLR and rotationUD after the look step, so they take
                // effect next frame.
                rotationLR = rotationLR + movevalue.y;
                rotationUD = rotationUD - movevalue.x;
            }
            else
            {
                rotationLR = rotationLR + -movevalue.y;
                rotationUD = rotationUD - -movevalue.x;
            }
        }
    }
    /// <summary>
    /// Narrowing target used by the forced first-person flash: the view eases from the 60–70 range
    /// back toward 60.
    /// </summary>
    public void resettofpsfov()
    {
        minimum = 60f;
        maximum = 70f;
        FOVchange = false;
        FOVstop = false;
    }
    /// <summary>
    /// The kick is tripled for the first phase. A stronger vertical kick also decays faster,
    /// because recoilspeed grows with value.x. A kick with value.x of about 0.0067 or less ends at
    /// once and applies no rotation.
    /// </summary>
    public void rotatecamera(Vector3 value)
    {

        recoildone = false;
        lookthere = Vector3.zero;
        //start position to value
        movevalue = value * 3;
        //start position back to zero
        returntozero = value / 4;
        recoilspeed = 1.5f + (value.x / 2);
        recoil = true;

    }


    /// <summary>
    /// 0 restores the default height and stops the override, 1 eases toward lowpos, and any other
    /// value does nothing.
    /// </summary>
    public void movecameffect(int positionswitch)
    {
        switch (positionswitch)
        {
            case 0:
                move = false;
                NewposY = defaultYpos;

                break;
            case 1:
                Ymoveval = lowpos;
                move = true;

                break;
        }

    }
    /// <summary>
    /// Only acts once Start has set Player and while the root is active. It also leaves spectate
    /// mode.
    /// </summary>
    public void MouseLock()
    {
        if (Player == null)
            return;

        if (Player.activeSelf)
        {
            stat.specself = false;
            Cursor.lockState = CursorLockMode.None;
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

    }
    public void MouseUnlock()
    {

        Cursor.lockState = CursorLockMode.None;
        Cursor.lockState = CursorLockMode.Confined;
       Cursor.visible = true;

    }
    /// <summary>
    /// hasFocus is not read, so gaining and losing focus both lock the cursor and leave spectate
    /// mode.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (Player == null)
            return;

        if (Player.activeSelf)
        {
            stat.specself = false;
            Cursor.lockState = CursorLockMode.None;
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

    }

    /// <summary>
    /// pauseStatus is not read, so both pausing and resuming show and confine the cursor.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;


    }
}
