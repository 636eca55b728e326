/*
 * Drives a networked character's movement each frame through a CharacterController: gravity,
 * ground detection by a downward ray, walking, sprinting, double-tap dashes, crouch slides, wall
 * jumps and stun. Only the local player's instance reads input and moves. Remote copies only
 * replay dash particles from animator flags. Movement flags are mirrored into a Status component
 * and passed on through Soldier_Animator by sendstate, which runs after most state changes. Setup
 * is deferred six seconds after Start, and Update does nothing until then. A server command and
 * client RPC pair forces a fast fall, and another applies a stun whose length scales with fall
 * height.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityStandardAssets.ImageEffects;

[RequireComponent(typeof(CharacterController))]
public partial class Player_Controller : NetworkBehaviour {

    /// <summary>
    /// Fetched lazily in Update from the object named GameManager and used for the positional dash
    /// sounds.
    /// </summary>
    AudioManager audioMan;
    public CharacterController cc;
    /// <summary>
    /// vermovementSpeed and hormovementSpeed scale the forward and strafe input axes. setspeed,
    /// sprinting and wall jumps overwrite them. forwardSpeed and sideSpeed hold this frame's scaled
    /// input and are read again next frame to detect diagonal movement.
    /// </summary>
    public float defaultspeed = 10f, sprintspeed = 16f, waljumpairspeed = 13f, vermovementSpeed = 10f, hormovementSpeed = 10f, forwardSpeed, sideSpeed, crouchspeed = 6f;
    /// <summary>
    /// Initial upward gravityvel of a jump. It becomes 31.25 (25 × 1.25) when jumping out of a
    /// slide or crouch.
    /// </summary>
    float jumpSpeed = 25f;
    public bool crouch, sprinttrue;
    /// <summary>
    /// Double-tap detection: presses of each axis are counted inside one shared clickTimer window
    /// of 0.2 seconds.
    /// </summary>
    public float clickCountv, clickCounth, clickTimer;
    /// <summary>
    /// crouchvalue becomes the y of the crouched collider center built in StartforReal.
    /// </summary>
    public float defaultheight = 2.3f, jumpheight = 2.3f, crouchheight = 2f, crouchvalue = -0.1f;
    /// <summary>
    /// changecc selects which height the collider eases toward at the end of Update. movementcancel
    /// ends a wall-jump boost early and is cleared at the end of each frame.
    /// </summary>
    public bool changecc, movementcancel, gravmulti;
    /// <summary>
    /// momentumdampen grows while airborne, so the pull toward carried momentum fades over time. It
    /// returns to 1 whenever that air branch is not taken.
    /// </summary>
    float gravitySpeed = 4.5f, momentumdampen = 1f;
    /// <summary>
    /// Vertical velocity in units per second and the y of every move vector. It is held at -2 while
    /// grounded.
    /// </summary>
    public float gravityvel;
    public float boostdirection;
    public bool jump;
    /// <summary>
    /// Wall jumps made since jumpCount was last reset. A wall jump needs it below 1, and it resets
    /// on landing or when the controller touched nothing during the last Move.
    /// </summary>
    public float jumpCount;
    public bool gravity = true, wallgrab, ledge;
    /// <summary>
    /// backDash and sideDash are the local z and x speeds of the current dash. slidedashX and
    /// slidedashZ are the world-space slide velocity.
    /// </summary>
    float backDash, sideDash, slidedashX, slidedashZ;
    /// <summary>
    /// Multiplier on gravity acceleration only.
    /// </summary>
    public float smooth = 1f;
    public bool dash, jumpdash, jumpslide, sprintslide, slide;
    /// <summary>
    /// dashTimer counts down the 0.15-second dash and is reset to 0.15 when it expires. slidetimer
    /// counts down the slide duration.
    /// </summary>
    public float slidespeed, Stamina = 100f, dashTimer = 0.15f, slidetimer;
    /// <summary>
    /// cooldown is the time after a dash before side or back dashes are allowed again.
    /// staminaregenBuffer counts the seconds since stamina was last spent, and regeneration starts
    /// after 0.8 of them.
    /// </summary>
    public float cooldown, staminaregenBuffer;
    public bool dashCooldown, staminaregendbufferbool;
    public LayerMask layerMask;
    RaycastHit hit;
    public bool grounded;
    public float groundtoolow;
    public bool toolow;
    /// <summary>
    /// groundoffset is the height above the ground point that snapping aims for. slopeangle above
    /// slopelimit is not grounded. slidefriction is the push along the ground normal on slopes of
    /// 70 degrees and steeper.
    /// </summary>
    float groundoffset = 1.6f, slopelimit = 55f, slidefriction = 5f;
    /// <summary>
    /// Written only by controller contacts well below the body, so it keeps its last value until
    /// another such contact.
    /// </summary>
    public float slopeangle;
    Vector3 speed, currentposition, momentum, avgmomentum, groundnormal, slidedirection, boost, hitRelative, crouchstatevalue;
    public Vector3 centervalue, myLastPosition, storedmomentum;
    /// <summary>
    /// Captured when a left, right or backward wall jump starts, so the boost keeps the facing of
    /// that moment even if the player turns.
    /// </summary>
    Quaternion walljumprot;
    public GameObject jumpring;
    public Slider StaminaSlider;
    public RectTransform StatsPanel;
    /// <summary>
    /// Zeroes movement input and blocks jumping, crouching and dashes. It is set while stunned.
    /// </summary>
    public bool inescape;

    public AudioClip jump_sound;
    public AudioClip points_sound;
    public AudioClip land_sound;
    public AudioClip dash_sound;
    public AudioClip walljump_sound;
    public AudioClip Run;

    public ParticleSystem dashparticleL;
    public ParticleSystem dashparticleR;
    public ParticleSystem sprintparticles;
    public ParticleSystem Electricity;

    public float points = 1;
    public GameObject Player;
    public string killingPlayer;
    public bool kConfirmed;
    public VignetteAndChromaticAberration Vignette;
    public GameObject UICam;
    public GameObject playerchat;
    public PlayerBase _Playerbase;
    public float stunduration;
    public bool stunned;
    public GameObject stun;
    public Soldier_Animator soldier;
    public bool dashL;
    public bool dashR;
    public bool dashB;
    public bool walljumpleft;
    public bool walljumpright;
    public bool walljumpforward;
    public bool walljumpbackward;
    /// <summary>
    /// Remaining time of the current wall-jump boost. walljumpactivatestuff sets it to 1, and
    /// expiry or cancellation sets it to 0.4.
    /// </summary>
    public float i = 0.75f;
    public Shoot shootie;
    public Equipment eq;
    public Status stat;
    public CameraSwitch camswitch;
    public GameObject maincam;
    public Gun_Aim gunaim;
    /// <summary>
    /// Swaps which dash flag and particle a given horizontal direction uses.
    /// </summary>
    public bool shoulderswitch;
    public Transform quitmenu;

    /// <summary>
    /// Keeps Update inert until StartforReal has run.
    /// </summary>
    bool started;

    // Use this for initialization
    void Start () {
        // During these six seconds every copy's Update returns immediately.
        Invoke("StartforReal", 6f);
    }

    void StartforReal()
    {
        // Every copy sets started, so a remote copy's Update reaches its dash-particle branch; only
        // the local player's instance initializes the rest.
        started = true;
        if (!isLocalPlayer)
        {
            return;
        }
        // The crouched center keeps centervalue's x and z and uses crouchvalue as its y.
        crouchstatevalue = new Vector3(centervalue.x, crouchvalue, centervalue.z);
        camswitch = GetComponent<CameraSwitch>();
        soldier = GetComponent<Soldier_Animator>();
        // Checks for footstep sounds every half second for the whole life of the object.
        InvokeRepeating("PlaySound", 0, 0.5f);
        kConfirmed = false;
        Vignette = UICam.GetComponent<VignetteAndChromaticAberration>();
        ParticleSystem Electricity = transform.Find("Player/Electricity").GetComponent<ParticleSystem>();
        Electricity.enableEmission = false;
        jumpring = transform.Find("Particles/Walljump").gameObject;
        cc = GetComponent<CharacterController>();
        layerMask = 3244033;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!started)
        {
            return;
        }
        if (!isLocalPlayer)
        {
            // Remote copies rely on animator flags synced from the owner. DashR plays the left
            // particle and DashL the right, matching the pairing the local dash code uses. Clear
            // first makes a burst that is still playing restart.
            if (soldier.anim.GetBool("DashR"))
            {
                if (dashparticleL.isPlaying)
                {
                    dashparticleL.Clear();
                }
                dashparticleL.Play();
            }
            if (soldier.anim.GetBool("DashL"))
            {
                if (dashparticleR.isPlaying)
                {
                    dashparticleR.Clear();
                }
                dashparticleR.Play();
            }
            return;
        }
        if (audioMan == null)
        {
            audioMan = GameObject.Find("GameManager").GetComponent<AudioManager>();
        }
        if (_Playerbase == null)
        {
            _Playerbase = this.GetComponent<PlayerBase>();
            _Playerbase.Playerlist = this.gameObject;
        }
        StaminaSlider.value = Stamina;
        // The quit menu stays open only while Escape is held: the press opens it and unlocks the
        // mouse, and the release closes it and locks the mouse again.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            quitmenu.gameObject.SetActive(true);
            GameMaster.GM.blockall();
            Vignette.intensity = 4;
            camswitch.MouseUnlock();
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            quitmenu.gameObject.SetActive(false);
            GameMaster.GM.blockalloff();
            Vignette.intensity = 0.15f;
            camswitch.MouseLock();
        }
        // Each airborne frame adds gravity × 4.5 × dt × smooth. With a gravity y of -9.81 and
        // smooth at 1, that is about -44 per second. Accumulation stops once gravityvel is below
        // -100, so it can overshoot that by one frame's step.
        if (!grounded && gravity && gravityvel >= -100)
        {
            gravityvel += Physics.gravity.y * gravitySpeed * Time.deltaTime * smooth;
        }
        if (!gravity)
        {
            gravityvel = 0;
        }

        // The ray starts at the transform origin and has no length limit. Whether it counts as
        // ground is decided by distance and by the slope angle from the last contact.
        Ray ray = new Ray(this.transform.position, -transform.up);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
        {

            float distance = Vector3.Distance(this.transform.position, hit.point);
            // grounded is first set from the slope angle alone. The distance test below then
            // clears it when the ground point is more than 1.6 away.
            if (slopeangle <= slopelimit)
            {
                grounded = true;
            }
            else
            {
                grounded = false;
            }
            // Reached only on a slope steeper than slopelimit with the ground within 1.6. It
            // records the ground height used by the snapping step.
            if(distance <= 1.6f && !grounded)
            {
                groundtoolow = hit.point.y;
                if (distance <= 1.8f)
                {
                    toolow = true;
                }
                else
                {
                    toolow = false;
                }
            }
            if(distance > 1.6f && grounded)
            {
                grounded = false;
                groundtoolow = 0f;
                toolow = false;
            }
        }
        // Landing restores the standing collider, clears wall-jump flags and jumpCount, and resets
        // speed unless sprinting. The land sound reads stat.fall from the previous frame, because
        // it is recomputed just below.
        if (grounded && jump && !stat.hooked)
        {
            walljumpleft = false;
            walljumpright = false;
            walljumpforward = false;
            walljumpbackward = false;

            cc.height = defaultheight;
            cc.center = new Vector3(0.13f, -0.3f, 0.13f);
            if (!sprinttrue)
            {
                setspeed();
            }
            if (stat.fall)
            {
                GetComponent<AudioSource>().PlayOneShot(land_sound);
            }
            jumpCount = 0;
            jump = false;
            camswitch.movecameffect(0);
            sendstate();
            stat.wasgrounded = !jump;
        }
        // A small constant downward speed keeps the controller pressed against the ground between
        // frames.
        if (grounded && gravityvel != -2 && !jump)
        {
            gravityvel = -2f;
        }
        // A fall begins only once downward speed passes 10, so short hops never count as falls.
        if (!grounded && gravityvel < -10)
        {
            stat.fall = true;
            soldier.falling = true;
        }
        else
        {
            stat.fall = false;
            soldier.falling = false;
        }
        // Grounded is not checked here. Instead, jump stays true until landing resets it, which
        // blocks a second press. slidetimer below 0.2 allows jumping only near the end of a slide
        // or outside one.
        if (!jump && Input.GetButtonDown("Jump") && slidetimer < 0.2f && !stat.slowed && !inescape)
        {
            jump = true;
            // The jump collider has its center raised from -0.3 to -0.1.
            cc.height = jumpheight;
            cc.center = new Vector3(0.13f, -0.1f, 0.13f);
            camswitch.movecameffect(1);
            sendstate();
            GetComponent<AudioSource>().PlayOneShot(jump_sound);
            if (slide || sprintslide || crouch)
            {
                gravityvel = jumpSpeed * 1.25f;
            }
            else
            {
                gravityvel = jumpSpeed;
            }
        }
        if (!inescape)
        {
            // The test is true whenever both values from the previous frame are nonzero. Diagonal
            // input is then divided by 1.25: full input on both axes at speed 10 gives 8 and 8, a
            // length of about 11.3 instead of 14.1. The animator receives the undivided values.
            if ((forwardSpeed > 0 && sideSpeed > 0) || (forwardSpeed < 0 && sideSpeed < 0) || (forwardSpeed > 0 && sideSpeed < 0) || (forwardSpeed < 0 && sideSpeed > 0))
            {
                forwardSpeed = Input.GetAxis("Vertical") * vermovementSpeed / 1.25f;
                sideSpeed = Input.GetAxis("Horizontal") * hormovementSpeed / 1.25f;
                soldier.Sspeed = sideSpeed * 1.25f;
                soldier.Fspeed = forwardSpeed * 1.25f;
                if (soldier.Fspeed == 0 && soldier.Sspeed == 0)
                {
                    soldier.moving = false;
                }
                else
                {
                    soldier.moving = true;
                }
            }
            else
            {
                forwardSpeed = Input.GetAxis("Vertical") * vermovementSpeed;
                sideSpeed = Input.GetAxis("Horizontal") * hormovementSpeed;
                soldier.Sspeed = sideSpeed;
                soldier.Fspeed = forwardSpeed;
                if(soldier.Fspeed == 0 && soldier.Sspeed == 0)
                {
                    soldier.moving = false;
                }
                else
                {
                    soldier.moving = true;
                }
            }
        }
        else
        {
            forwardSpeed = 0;
            sideSpeed = 0;
        }
        // The normal move vector is rebuilt only outside wall jumps. During a wall jump the boost
        // block below moves the controller instead.
        if (!walljumpleft && !walljumpright && !walljumpforward && !walljumpbackward)
        {
            if (toolow)
            {
                // Snapping sets gravityvel to the gap between the recorded ground y and the target
                // height. Lerp with t = 1 returns that gap directly. For example, ground at 0 and
                // a position y of 1.2 give -2.8.
                if (groundtoolow != transform.position.y + groundoffset && !jump && grounded)
                {
                    float newgravityvel = groundtoolow - (transform.position.y + groundoffset);
                    gravityvel = Mathf.Lerp(gravityvel, newgravityvel, 1);
                }
            }
            speed = new Vector3(sideSpeed, gravityvel, forwardSpeed);
            speed = transform.rotation * speed;
        }

        // Measured horizontal velocity comes from the position change since last frame. Averaging
        // it with the previous average halves the weight of older frames each frame.
        currentposition = transform.position;
        float velocityX = (currentposition.x - myLastPosition.x) / Time.deltaTime;
        float velocityZ = (currentposition.z - myLastPosition.z) / Time.deltaTime;
        momentum = new Vector3(velocityX, 0, velocityZ);
        momentum = (avgmomentum + momentum) / 2;
        storedmomentum = momentum;
        avgmomentum = momentum;
        // Air momentum applies while jumping or falling with no axis fully held. The move is
        // pulled toward the measured momentum, clamped to ±19.2, by (speed − momentum) /
        // momentumdampen. At dampen 1 the horizontal speed equals the momentum, and at 2 it lies
        // halfway between momentum and input. The y of momentum is zeroed so gravityvel is
        // untouched.
        if (jump && !stat.hooked && !stat.teleport && !walljumpbackward && !walljumpleft && !walljumpright && Input.GetAxis("Vertical") < 1f && Input.GetAxis("Vertical") > -1f && Input.GetAxis("Horizontal") < 1f && Input.GetAxis("Horizontal") > -1f && stat.spawnprotection <= 0 || stat.fall && !stat.hooked && !stat.teleport && !walljumpbackward && !walljumpleft && !walljumpright && Input.GetAxis("Vertical") < 1f && Input.GetAxis("Vertical") > -1f && Input.GetAxis("Horizontal") < 1f && Input.GetAxis("Horizontal") > -1f && stat.spawnprotection <= 0)
        {
            momentumdampen += 0.5f * Time.deltaTime;
            momentum.x = Mathf.Clamp(momentum.x, -sprintspeed * 1.2f, sprintspeed * 1.2f);
            momentum.z = Mathf.Clamp(momentum.z, -sprintspeed * 1.2f, sprintspeed * 1.2f);
            momentum = speed - momentum;
            momentum.y = 0;
            speed -= momentum / momentumdampen;
        }
        else
        {
            momentumdampen = 1f;
        }
        myLastPosition = transform.position;

        // A new press of the forward or back axis on the ground, without Run, cancels sprinting.
        if (grounded && !Input.GetButtonDown("Run") && Input.GetButtonDown("Vertical"))
        {
            sprinttrue = false;
            sprintparticles.Stop();
        }
        if (cc.collisionFlags == CollisionFlags.None && jumpCount > 0)
        {
            jumpCount = 0;
        }
        // The cooldown counts down only while dashCooldown is set, and the flag clears once the
        // value goes below zero.
        if (cooldown > 0 && dashCooldown)
        {
            cooldown -= 1 * Time.deltaTime;
        }
        if (cooldown < 0)
        {
            dashCooldown = false;
        }

        if (Input.GetButtonDown("Vertical"))
        {
            clickCountv++;
            clickTimer = 0.2f;
        }
        // Sprinting drains 10 stamina per second and blocks regeneration. Running out of stamina
        // ends the sprint.
        if (sprinttrue)
        {
            Stamina -= 10 * Time.deltaTime;
            staminaregendbufferbool = false;
        }
        if (Stamina < 0)
        {
            sprinttrue = false;
            sprintparticles.Stop();
            stat.sprint = sprinttrue;
            setspeed();
        }
        if (staminaregendbufferbool)
        {
            staminaregenBuffer += Time.deltaTime;
        }
        else
        {
            staminaregenBuffer = 0;
        }
        // Regeneration adds 20 per second once 0.8 seconds have passed since stamina was last
        // spent. The cap is tested before adding, so stamina can end slightly above 100.
        if (!dash && !sprinttrue && vermovementSpeed < 25)
        {
            if (Stamina > 100)
            {
                staminaregendbufferbool = false;
            }
            else
            {
                staminaregendbufferbool = true;
                if (staminaregenBuffer > 0.8)
                {
                    Stamina += 20 * Time.deltaTime;
                }
            }
        }
        if (clickTimer > 0)
        {
            clickTimer -= 1 * Time.deltaTime;
        }
        // Both axes share the timer, so an expired window resets both counts. A second press
        // within 0.2 seconds makes a count reach 2.
        if (clickTimer < 0)
        {
            clickCountv = 0;
            clickCounth = 0;
        }
        // A double tap of the vertical axis or a Run press triggers this, and only while gravity
        // is on.
        if (Input.GetButtonDown("Vertical") && clickTimer > 0 && clickCountv == 2 && !inescape && gravity || Input.GetButtonDown("Run") && !inescape && gravity)
        {
            // Forward starts a sprint at 16 forward and 6 sideways. In the air it also adds a
            // forward dash at 25 that costs 10 stamina. On the ground only the sprint drain
            // applies.
            if (Input.GetAxisRaw("Vertical") > 0 && Stamina > 0 && !slide && !sprintslide && !crouch && !stat.slowed)
            {
                if (jump)
                {
                    jumpdash = true;
                    dash = true;
                    backDash = 25f;
                    clickCountv = 0;
                    clickTimer = 0;
                    Stamina -= 10;
                    staminaregendbufferbool = false;
                    boostdirection = 0;
                    walljumpleft = false;
                    walljumpright = false;
                    walljumpforward = false;
                    walljumpbackward = false;
                    sendstate();
                    audioMan.PlayRandomAtLocation("EventFX", "Dash", 4, gameObject.transform.position);
                }
                sprintparticles.Play();
                vermovementSpeed = sprintspeed;
                sprinttrue = true;
                stat.sprint = sprinttrue;
                hormovementSpeed = 6;
                clickCountv = 0;
                clickTimer = 0;
            }
            // A backward dash moves at -25 along local z for 10 stamina. It is blocked during
            // cooldown and needs more than 10 stamina.
            if (Input.GetAxisRaw("Vertical") < 0 && !dashCooldown && Stamina > 10 && !stat.slowed)
            {
                dashB = true;
                dash = true;
                audioMan.PlayRandomAtLocation("EventFX", "Dash", 4, gameObject.transform.position);
                backDash = -25.0f;
                clickCountv = 0;
                clickTimer = 0;
                Stamina -= 10;
                staminaregendbufferbool = false;
                boostdirection = 0;
                sendstate();
            }
        }
        // Sprinting ends when Vertical or Run is released, or on the ground when something has
        // lowered vermovementSpeed below sprint speed, such as setspeed after a crouch.
        if (Input.GetButtonUp("Vertical") || Input.GetButtonUp("Run") || sprinttrue && !jump && vermovementSpeed < sprintspeed)
        {
            sprintparticles.Stop();
            sprinttrue = false;
            stat.sprint = sprinttrue;
            setspeed();
        }
        if (Input.GetButtonDown("Horizontal"))
        {
            clickCounth++;
            clickTimer = 0.2f;
        }
        // A Run press can fire this together with the forward branch above when both axes are
        // held.
        if (Input.GetButtonDown("Horizontal") && clickTimer > 0 && clickCounth == 2 && !inescape || Input.GetButtonDown("Run") && !inescape)
        {
            // Right input sets dashR and the left particle, unless shoulderswitch swaps both.
            if (Input.GetAxisRaw("Horizontal") > 0 && !dashCooldown && Stamina > 10 && !stat.slowed)
            {
                if(!shoulderswitch)
                {
                    dashR = true;
                    sendstate();
                    dashparticleL.Play(true);
                }
                else
                {
                    dashL = true;
                    sendstate();
                    dashparticleR.Play(true);
                }
                dash = true;
                audioMan.PlayRandomAtLocation("EventFX", "Dash", 4, gameObject.transform.position);
                sideDash = 25f;
                clickCounth = 0;
                clickTimer = 0;
                Stamina -= 10;
                staminaregendbufferbool = false;
                boostdirection = 0;
                sendstate();
            }
            // A left dash also cancels any wall jump. Its flags were already sent inside the
            // shoulderswitch branch.
            if (Input.GetAxisRaw("Horizontal") < 0 && !dashCooldown && Stamina > 10 && !stat.slowed)
            {
                if (!shoulderswitch)
                {
                    dashL = true;
                    sendstate();
                    dashparticleR.Play(true);
                }
                else
                {
                    dashR = true;
                    sendstate();
                    dashparticleL.Play(true);
                }
                dash = true;
                audioMan.PlayRandomAtLocation("EventFX", "Dash", 4, gameObject.transform.position);
                sideDash = -25.0f;
                clickCounth = 0;
                clickTimer = 0;
                Stamina -= 10;
                staminaregendbufferbool = false;
                boostdirection = 0;
                walljumpleft = false;
                walljumpright = false;
                walljumpforward = false;
                walljumpbackward = false;
            }
        }
        // A dash replaces the walking vector with the dash vector and keeps gravityvel. At 25
        // units per second over 0.15 seconds, it covers about 3.75 units.
        if (dash && !inescape)
        {
            speed = new Vector3(sideDash, gravityvel, backDash);
            speed = transform.rotation * speed;
            dashTimer-= 1 * Time.deltaTime;
        }
        // Expiry clears every dash flag and starts a 0.2-second cooldown.
        if(dashTimer < 0)
        {
            dashTimer = 0.15f;
            sideDash = 0.0f;
            backDash = 0.0f;
            dash = false;
            cooldown = 0.2f;
            dashCooldown = true;
            dashL = false;
            dashR = false;
            dashB = false;
            jumpdash = false;
            sendstate();
        }
        // On slopes of 40 to 70 degrees, each horizontal component gains |v| × sign(normal) / 7 ×
        // angle / 10. At 50 degrees, x = 10 and a positive normal x give about 7.14 extra, pushing
        // downhill.
        if (slopeangle >= 40 && slopeangle < 70)
        {
            speed.x += Mathf.Abs(speed.x) * Mathf.Sign(groundnormal.x) / 7 * (slopeangle / 10);
            speed.z += Mathf.Abs(speed.z) * Mathf.Sign(groundnormal.z) / 7 * (slopeangle / 10);
        }
        // On slopes of 70 degrees or more, while touching something, horizontal input is replaced
        // by the ground normal scaled by 5, which pushes the player off the slope.
        if (slopeangle >= 70 && cc.collisionFlags != CollisionFlags.None)
        {
            speed.x = groundnormal.x * slidefriction;
            speed.z = groundnormal.z * slidefriction;
        }
        // This is the main move each frame. Slides and wall jumps each add their own Move below.
        cc.Move(speed * Time.deltaTime);


        if (Input.GetButtonDown("Crouch") && !inescape && !jump)
        {
            if (crouch)
            {
                crouch = false;
                setCCheight(false);
                sendstate();
                setspeed();
                cc.center = centervalue;
                cc.height = defaultheight;
            }
            else
            {
                // Below 20 stamina the press returns from Update, which skips every later step for
                // this frame.
                if(Stamina < 20)
                {
                    return;
                }
                setCCheight(true);
                crouch = true;
                // A sprint slide moves at 40 units per second along facing for 0.5 seconds, costs
                // 20 stamina and ends sprinting. Because crouch is already true, setspeed applies
                // crouch speed.
                if (sprinttrue && !jump && slidetimer <= 0)
                {
                    sprintslide = true;
                    sendstate();
                    Vector3 slidedash = (transform.forward*40);
                    slidedashX = slidedash.x;
                    slidedashZ = slidedash.z;
                    slidetimer = 0.5f;
                    Stamina -= 20;
                    staminaregendbufferbool = false;
                    sprintparticles.Stop();
                    sprinttrue = false;
                    stat.sprint = sprinttrue;
                    setspeed();
                }
                // A plain slide starts only after no sprint slide was started this frame, because
                // that one sets slidetimer to 0.5. It moves at 10 and costs 5.
                if (forwardSpeed > 0 && !sprinttrue && !jump && slidetimer <= 0)
                {
                    slide = true;
                    sendstate();
                    Vector3 slidedash = (transform.forward*10);
                    slidedashX = slidedash.x;
                    slidedashZ = slidedash.z;
                    slidetimer = 0.5f;
                    Stamina -= 5;
                    staminaregendbufferbool = false;
                }
                if(forwardSpeed == 0 && sideSpeed == 0)
                {
                    crouch = true;
                    setspeed();
                    sendstate();
                }
            }
        }

        if (sprintslide || slide || jumpslide)
        {
            // Each world component loses the same amount toward zero, so the slide slows down
            // whichever way it heads.
            slidedashX -= Mathf.Sign(slidedashX) * 1.5f * Time.deltaTime;
            slidedashZ -= Mathf.Sign(slidedashZ) * 1.5f * Time.deltaTime;
            slidedirection = new Vector3(slidedashX, gravityvel, slidedashZ);
            speed = Vector3.zero;
            cc.Move(slidedirection * Time.deltaTime);
            slidetimer -= 1 * Time.deltaTime;
            // At expiry the slide has lost 0.75 per component. If the player is idle on the
            // ground, they stay crouched at crouch speed.
            if (slidetimer < 0)
            {
                slidetimer = 0;
                slidedashX = 0;
                slidedashZ = 0;
                sprintslide = false;
                slide = false;
                jumpslide = false;
                stat.slidedone = false;
                sendstate();
                if (grounded && !dash && !jump && !sprinttrue)
                {
                    crouch = true;
                    setspeed();
                    sendstate();
                }
            }
        }
        // Dashing, jumping, guarding or any melee attack value above 0 except 8 cancels a crouch.
        // Speed is restored only if it is still at crouch speed and the player is not sprinting.
        if (dash || jump || (soldier.mattack > 0 && soldier.mattack != 8 || soldier.guard > 0))
        {
            if (crouch)
            {
                crouch = false;
                sendstate();
                setCCheight(false);
                if (hormovementSpeed == crouchspeed && !sprinttrue)
                {
                    setspeed();
                }
            }
        }
        // While stunduration is positive, input stays blocked and the stun object is shown. The
        // first frame after it runs out undoes both once.
        if (stunduration > 0)
        {
            stunned = true;
            stun.SetActive(true);
            stunduration -= 1 * Time.deltaTime;
            inescape = true;
            stat.inescape = true;
            stat.stunned = true;
        }
        else if (stunned)
        {
            stun.SetActive(false);
            inescape = false;
            stunned = false;
            stat.stunned = false;
        }
        // Only left, right and backward wall jumps get a boost here. A forward one relies only on
        // the upward 35 set in walljumpactivatestuff.
        if (walljumpleft || walljumpright || walljumpbackward)
        {
            if (dash || movementcancel)
            {
                boostdirection = 0;
                i = 0.4f;
                walljumpleft = false;
                walljumpright = false;
                walljumpforward = false;
                walljumpbackward = false;
                sendstate();
            }
            if (walljumpleft)
            {
                boostdirection = 12;
                // The boost is 12 away from the wall plus input clamped toward it. For example,
                // sideSpeed 10 is clamped to 5, giving 17.
                boost = new Vector3(boostdirection + Mathf.Clamp(sideSpeed, -1, 5), gravityvel, forwardSpeed);
            }
            if (walljumpright)
            {
                boostdirection = -12;
                boost = new Vector3(boostdirection + Mathf.Clamp(sideSpeed, -5, 1), gravityvel, forwardSpeed);
            }
            if (walljumpbackward)
            {
                boostdirection = 12;
                boost = new Vector3(sideSpeed, gravityvel, boostdirection + Mathf.Clamp(forwardSpeed, -5, 1));
            }
            boost = walljumprot * boost;
            speed = Vector3.zero;
            cc.Move(boost * Time.deltaTime);
            boost = Vector3.Lerp(boost, Vector3.zero, 20000f * Time.deltaTime);
            // The boost lasts as long as i does after activation sets it to 1.
            i -= Time.deltaTime;
            if (i < 0)
            {
                i = 0.4f;
                walljumpleft = false;
                walljumpright = false;
                walljumpforward = false;
                walljumpbackward = false;
                sendstate();
            }
        }

        if (movementcancel)
        {
            movementcancel = false;
        }

        // Each frame the collider moves halfway toward its target. Height 2.3 heading to 2 goes
        // 2.15, then 2.075, and so on.
        if (changecc)
        {
            if (cc.height != crouchheight)
            {
                cc.center = Vector3.Lerp(cc.center, crouchstatevalue, 0.5f);
                cc.height = Mathf.Lerp(cc.height, crouchheight, 0.5f);


            }
        }
        else if (cc.height != defaultheight)
        {
            cc.center = Vector3.Lerp(cc.center, centervalue, 0.5f);
            cc.height = Mathf.Lerp(cc.height, defaultheight, 0.5f);

        }
    }
    /// <summary>
    /// Copies the local movement flags into Status and asks Soldier_Animator to send them on.
    /// sliding is true when any of the three slide kinds is active.
    /// </summary>
    public void sendstate()
    {
        stat.sprint = sprinttrue;
        stat.crouch = crouch;
        stat.jump = jump;

        stat.walljumpingL = walljumpleft;
        stat.walljumpingR = walljumpright;
        stat.walljumpingF = walljumpforward;

        stat.dashingL = dashL;
        stat.dashingR = dashR;
        stat.dashingB = dashB;
        if (slide || jumpslide || sprintslide)
        {
            stat.sliding = true;
        }

        if (!slide && !jumpslide && !sprintslide)
        {
            stat.sliding = false;
        }

        soldier.sendstates();
    }

    /// <summary>
    /// Only selects the target height. The actual resize happens gradually at the end of Update,
    /// and the camera effect runs only for the local player.
    /// </summary>
    public void setCCheight(bool onoff)
    {
        if (onoff)
        {
            if(isLocalPlayer)
            {
                camswitch.movecameffect(1);
            }
            changecc = true;
        }
        else
        {
            if (isLocalPlayer)
            {
                camswitch.movecameffect(0);
            }
            changecc = false;
        }
    }

    /// <summary>
    /// Slowed is checked after crouch, so it wins with 3. Otherwise crouch gives 6 and the default
    /// gives 10.
    /// </summary>
    public void setspeed()
    {
        if (crouch)
        {
            vermovementSpeed = crouchspeed;
            hormovementSpeed = crouchspeed;
        }
        if (stat.slowed)
        {
            vermovementSpeed = 3;
            hormovementSpeed = 3;
        }
        if (!crouch && !stat.slowed)
        {
            vermovementSpeed = defaultspeed;
            hormovementSpeed = defaultspeed;
        }
    }

    /// <summary>
    /// Move calls this for each contact during the move. Contacts more than 0.8 below the local
    /// origin update the ground normal and slope angle.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (!isLocalPlayer)
        {
            return;
        }
        hitRelative = this.transform.InverseTransformPoint(hit.point);
        if (hitRelative.y < -0.8)
        {
            groundnormal = hit.normal;
            slopeangle = Vector3.Angle(Vector3.up, groundnormal);
        }

        if (walljumpleft || walljumpright || walljumpforward || !walljumpbackward)
        {
            walljumpright = false;
            walljumpleft = false;
            walljumpforward = false;
            walljumpbackward = false;
        }
        if (jump)
        {
            wallgrab = true;
        }
        // A wall jump needs Jump pressed during a contact while airborne in a jump, not dashing,
        // with no wall jump used yet and at least 10 stamina. The contact's local position picks
        // the direction. The ranges are checked in order, and a later match overwrites the flags
        // of an earlier one.
        if (Input.GetButtonDown("Jump") && jumpCount < 1 && Stamina >= 10 && !dash && jump && !grounded)
        {
            // A contact in front of the player gives a forward wall jump. It does not capture
            // walljumprot, since the boost block ignores the forward flag.
            if (hitRelative.z > 0.2f && hitRelative.z < 0.6f)
            {
                jumpring.transform.position = hit.point;
                jumpring.transform.LookAt(this.transform.position + hit.normal);
                walljumpactivatestuff();
                walljumpright = false;
                walljumpleft = false;
                walljumpforward = true;
                walljumpbackward = false;
            }
            if (hitRelative.z < 0.1f && hitRelative.x > -0.4f)
            {
                walljumprot = transform.rotation;
                jumpring.transform.position = hit.point;
                jumpring.transform.LookAt(this.transform.position + hit.normal);
                walljumpactivatestuff();
                walljumpright = false;
                walljumpleft = false;
                walljumpforward = false;
                walljumpbackward = true;
            }
            if (hitRelative.x <= -0.1f)
            {
                walljumprot = transform.rotation;
                jumpring.transform.position = hit.point;
                jumpring.transform.LookAt(this.transform.position + hit.normal);
                walljumpactivatestuff();
                walljumpright = false;
                walljumpleft = true;
                walljumpforward = false;
                walljumpbackward = false;
            }
            if (hitRelative.x >= 0.3f)
            {
                walljumprot = transform.rotation;
                jumpring.transform.position = hit.point;
                jumpring.transform.LookAt(this.transform.position + hit.normal);
                walljumpactivatestuff();
                walljumpleft = false;
                walljumpright = true;
                walljumpforward = false;
                walljumpbackward = false;
            }
            soldier.sendstates();
        }
    }
    /// <summary>
    /// Launches upward at 35, costs 10 stamina, sets both air speeds to 13 and delays regeneration.
    /// The ring is nudged 0.5 along its local z, and i = 1 gives the boost one second.
    /// </summary>
    public void walljumpactivatestuff()
    {
        jumpCount++;
        gravityvel = 35;
        Stamina -= 10;
        GetComponent<AudioSource>().PlayOneShot(walljump_sound);
        jumpring.GetComponent<ParticleSystem>().Play();
        vermovementSpeed = waljumpairspeed;
        hormovementSpeed = waljumpairspeed;
        staminaregendbufferbool = false;
        jumpring.transform.localPosition = new Vector3(jumpring.transform.localPosition.x, jumpring.transform.localPosition.y, jumpring.transform.localPosition.z + 0.5f);
        i = 1;
    }

    void lastPos()
    {
        myLastPosition = cc.transform.localPosition;
    }

    /// <summary>
    /// Runs every 0.5 seconds from InvokeRepeating. It plays a footstep when either axis is held on
    /// the ground.
    /// </summary>
    void PlaySound()
    {
        if (Input.GetButton("Vertical") && grounded && !inescape || Input.GetButton("Horizontal") && grounded && !inescape)
        {
            GetComponent<AudioSource>().PlayOneShot(Run);
        }
    }

    /// <summary>
    /// Runs on the server and relays to every client through the ClientRpc.
    /// </summary>
    [Command]
    public void Cmdgravitymultiplier()
    {
        Rpcgravitymultiplier();
    }
    [ClientRpc]
    public void Rpcgravitymultiplier()
    {
        gravmulti = true;
        gravity = true;
        // -500 is set directly. The -100 check in Update only stops further accumulation and does
        // not clamp this value.
        gravityvel = -500;
        stat.land();
        Invoke("gravmultioff", 2);

    }
    public void gravmultioff()
    {
        gravmulti = false;
    }
    /// <summary>
    /// The server relays the stun to every client. Only the local player's Update counts it down,
    /// because remote copies return early.
    /// </summary>
    [Command]
    public void Cmdstun(float fallheight)
    {
        Rpcstun(fallheight);
    }
    [ClientRpc]
    public void Rpcstun(float fallheight)
    {
        // Stun seconds are fallheight / 100, so a fall height of 250 stuns for 2.5 seconds.
        stat.stunon(fallheight / 100);
        stunned = true;
        stunduration = fallheight / 100;
    }
}
