/*
 * Tracks a networked player's health and shield, applies incoming damage, drives hit and death
 * effects, and resets the player for respawn. Damage enters through TakeDamage, goes to the server
 * as CmdTakeDamage and is broadcast as RpcTakeDamage, so every client runs the same
 * shield-then-health arithmetic; only the victim's local copy registers the kill, dies and resets
 * stats. currentHealth and currentShield are SyncVars whose hooks refresh the bars and, on the
 * local player, set shielddown, which RpcTakeDamage reads to decide whether damage reaches health.
 * Update counts down the hit-effect timers, recharges the shield after a cooldown and applies
 * knockback stored by AddImpact.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class PlayerStats : NetworkBehaviour
{
    public static PlayerStats stats;
    public Status status;

   	public PlayerBase _playerbase;

    /// <summary>
    /// Replicated from the server; resetstats refills currentHealth from this value.
    /// </summary>
    [SyncVar]
    public float maxHealth = 50;
    [SyncVar]
    public float maxShield = 30;

    public bool nameupdate;

    /// <summary>
    /// Set by RpcTakeDamage when health falls to 25 or below; Update plays the warning once and
    /// clears it.
    /// </summary>
    public bool healthLow;
    public bool Death;
    public bool damageM;
	public bool damageS;
    /// <summary>
    /// DamageMarker only starts the effect when this is exactly 0, so a running effect cannot be
    /// retriggered until Update zeroes it again.
    /// </summary>
    public float damageMarkerTimer;
    public bool damageMarkerTimerbool;
    public float ShielddamageMarkerTimer;
    public bool ShielddamageMarkerTimerbool;
    /// <summary>
    /// dead stops further damage in RpcTakeDamage, while Death stops Die from running twice;
    /// resetstats clears both.
    /// </summary>
    public bool dead;
    public bool lavadamage;

    //setup the ability to plug in sounds and effects
    public AudioClip damageSound;
    public AudioClip healthLowSound;
    public GlitchEffect damageGlitch;
    public Material shieldeffect;

    //Set UI Vars.
    public Slider HealthSlider;
    public Slider ShieldSlider;
    public RectTransform StatsPanel;

    public GameObject UIcam;

    public ParticleSystem Electricity;
    
    public GameObject Deathflash;
    /// <summary>
    /// RpcscoreUI adds bonuses to this, shows round(10 * multiplier) and then sets it back to 1.
    /// </summary>
    public float multiplier = 1;
    public bool ricochet;
    public bool combo;
    public bool survival;

    /// <summary>
    /// Seconds alive, reset to 0 on respawn; once past 90 it turns on the survival bonus.
    /// </summary>
    public float livetimer = 2.5f;
    /// <summary>
    /// Seconds before the shield starts recharging; every hit and every full recharge set it to 4.
    /// </summary>
    public float shieldcooldown;
    public bool shielddown;

    [SyncVar(hook = "OnActiveChange")]
    public float currentHealth = 50;
    [SyncVar(hook = "OnActiveChange2")]
    public float currentShield = 30;

    //why did i use string????? please company someone do it, i can't.
    public string whohitme;
    /// <summary>
    /// whohitme is the latest distinct attacker and whohitme2 the one before it; "Map" is never
    /// stored, and both are cleared on respawn.
    /// </summary>
    public string whohitme2;

	public CharacterController character;

	public Player_Controller pc;

    public float mass = 1.75f;
	public float hitForce = 2.5f;
	/// <summary>
	/// Knockback velocity, applied and decayed each frame by Update on the local player.
	/// </summary>
	public Vector3 impact = Vector3.zero;

	public GameObject railgundeath;
	public GameObject Rifledeath;
	public GameObject shotgundeath;
	public GameObject deathflash;
	public GameObject smgdeath;
	public GameObject silencedpistoldeath;
    public GameObject lavadeath;

    //cam to spawn at death
    public Transform Cam;
    public float speed2 = 5;
    public bool initialize;

    public bool isCreated = false;
    /// <summary>
    /// Detached copy of Cam made on death and destroyed two seconds later by camgopoof.
    /// </summary>
    public Transform Instantiatedcam { get; private set; }

    public int repeatcheck = 0;

    private bool startiestart;

    /// <summary>
    /// notshield is the Standard shader, used to hide the force field; shield is taken from the
    /// soldier's renderer in Start.
    /// </summary>
    public Shader notshield, shield;

	public ParticleSystem shieldbreak;

	public Slider healthbar;
	public Slider shieldbar;

    /// <summary>
    /// Makes the break particles play only once per break; cleared when recharging starts.
    /// </summary>
    public bool shieldbroken;

    public CameraSwitch camerascript;
    public Transform scoreUI;
    public ScoreUI scorescript;
    public Text nametag;

    void Start() //initialize shader types
    {
        Material[] mats = transform.Find("Player/Soldier/Digital_Soldier").GetComponent<Renderer>().materials;
        notshield = Shader.Find("Standard");
        foreach (Material mat in mats)
        {
            // If several materials match, the last one wins; with none, shieldeffect keeps its
            // inspector value.
            if (mat.name.Contains("ForceField"))
            {
                shieldeffect = mat;
            }
            // Runs for every material, so shield ends up as the shader of the last material in the
            // array, whatever its name.
            shield = mat.shader;
        }
        shieldeffect.shader = notshield;
        // Delays the real startup by three seconds; until then Update skips frames while no
        // GameMaster exists.
        Invoke("StartforReal", 3f);
    }


    /// <summary>
    /// Every copy marks startup done, but only the local player seeds its bars with the current
    /// values.
    /// </summary>
    void StartforReal() //turn off running the "starup" code again
    {
        startiestart = true;
        
        if (isLocalPlayer == false)
        {
            return;
        }

        healthbar.value = currentHealth;
        shieldbar.value = currentShield;


    }

    // Update is called once per frame
    void Update()
    {
        // Update stops here only while both the GameMaster is missing and startup has not
        // finished.
        if (GameMaster._GM == null && startiestart == false)
        {
            return;
        }

        // Runs once per local player: the server is asked to initialize all clients, and goahead
        // is also set here at once.
        if(GameMaster.GM.player != null && isLocalPlayer )
        {
            if (initialize == false)
            {
                Cmdinitialize();
                GameMaster.GM.goahead = true;

				initialize = true;
            }
        }

		// Runs on every copy, so remote players also see the force field flash; after 0.5 seconds
		// the Standard shader is restored.
		if (ShielddamageMarkerTimerbool == true)
		{
			ShielddamageMarkerTimer -= Time.deltaTime;
            if (ShielddamageMarkerTimer <= 0 && damageS == true)
            {
                shieldeffect.shader = notshield;
                ShielddamageMarkerTimer = 0;
                ShielddamageMarkerTimerbool = false;
                lavadamage = false;
                damageS = false;
            }
        }

        // Everything below only concerns the player this client controls.
        if(isLocalPlayer == false)
        {
            return;
        }

		//move when impacted by something (bullet hit)
		if (impact != Vector3.zero) { //addimpact moves to pcontolloer, if this is the player that was knocked
			// Movement stops once the push is 0.2 or weaker, but the lerp keeps shrinking it; at
			// 60 fps each frame keeps about 92 percent of it.
			if (impact.magnitude > 0.2)
				character.Move(impact*Time.deltaTime);
			impact = Vector3.Lerp(impact, Vector3.zero, 5*Time.deltaTime);
		}

	    //getbase to update base score
		if (_playerbase == null)
		{
			_playerbase = GetComponent<PlayerBase>();
		}
		
        // After the cooldown the shield gains 4 per second, so refilling from 0 to 30 takes 4
        // seconds of wait plus 7.5 seconds of recharge, then it is clamped to the maximum.
        if(currentShield < maxShield) //shield recharging, 4 sec cooldown
        {
        	shieldcooldown -= 1 * Time.deltaTime;
        	if (shieldcooldown <= 0) {
        	    if (shieldbroken){
        	        shieldbroken = false;
        	    }
        		currentShield = currentShield + 4* Time.deltaTime;
        		if (currentShield >= maxShield)
        		{
        		currentShield = maxShield;
        		shieldcooldown = 4;
        		}
        	}
        }

		livetimer += 1 * Time.deltaTime;
		if (livetimer > 90 && !survival)
		{
			survival = true;
			GetComponent<Shoot>().survival = true;
		}

        if (healthLow == true) //play lowhealth warning sound effect
        {
			
			GetComponent<AudioSource>().PlayOneShot(healthLowSound);
            healthLow = false;
        }

        // The health marker is started with only 0.01 seconds, so the glitch effect lasts about
        // one frame.
        if (damageMarkerTimerbool == true)
        {
            damageMarkerTimer -= Time.deltaTime;
            if (damageMarkerTimer <= 0 && damageM == true)
            {
                damageGlitch.enabled = false;
                damageMarkerTimer = 0;
                damageMarkerTimerbool = false;
                lavadamage = false;
                damageM = false;
            }

        }

        // In first-person view the force-field shader is put back every frame, overriding the
        // reset done when the shield marker ends.
        if (camerascript.fpscam == true && shieldeffect.shader != shield)
        {
            shieldeffect.shader = shield;
        }

    }

    [Command]
	public void Cmdinitialize()
	{
		// Runs on the server and relays to every client, where each one initializes its own
		// GameMaster player's name and equipment.
		Rpcinitialize();
	}

	[ClientRpc]
	public void Rpcinitialize()
	{
		GameMaster.GM.goahead = true;
		GameMaster.GM.updatenameplease();
		GameMaster.GM.player.GetComponent<Equipment>().initializeatstart();
	}


	//update name again to attempt to update for others? VERY necessareh on dedis. this is OG srry.
    [Command]
	void CmdRegisterPlayer(string username)
	{
		// Runs on the server and forwards the name to PlayerBase's client RPC so all clients
		// register it.
		_playerbase = GetComponent<PlayerBase>();
		_playerbase.RpcRegisterPlayer(username);

	}

	public void checkdoublename(string username)
	{
		if (isLocalPlayer ==  false)
		{
			return;
		}

        if (username == string.Empty) //this is for winning condition in teamkill
        {
            return;
        }

		// Appends "I" until the name is free and stores it in pName; with "Bob" and "BobI" taken,
		// the player registers as "BobII".
		if (GameMaster.GM.Scores.ContainsKey(username))
		{
            GameMaster.GM.pName = username + "I";
            checkdoublename(GameMaster.GM.pName);
        }
		else
		{
			_playerbase.RegisterPlayer(username);
		}
		
	}

    public void TakeDamage(int amount, string Username, string bulletname)
    {
            // Damage goes through the server so that every client applies the same RpcTakeDamage.
            CmdTakeDamage(amount, Username, bulletname);

    }

    [Command]
	public void CmdTakeDamage(int amount, string Username, string bulletname)
	{
		RpcTakeDamage(amount, Username, bulletname);
	} 

	/// <summary>
	/// Runs on every client's copy of the hit player, so shield, health and effects change
	/// everywhere, while kill and death handling is limited to the victim's local copy.
	/// </summary>
	[ClientRpc]
    //this is primary damage calculations, checks remaining shield vs bulletdmg and bulletype
    public void RpcTakeDamage(int amount, string Username, string bulletname)
    {
        Vector3 noise = gameObject.transform.position;

        if(GameMaster._GM == null)
        {
            return;
        }
        if (GameMaster.GM.stat == null)
        {
            return;
        }

        if (GameMaster.GM.stat.spawnprotection > 0)
        {
            return;
            //i dont know why this check is even here as well as Shoot spawnprotection
        }

        // Trace: A hits, so whohitme becomes A; B hits, so whohitme2 becomes B; C hits, so
        // whohitme2 becomes A and whohitme becomes C, dropping B.
        if (whohitme == null && Username != "Map") 
        {
            whohitme = Username;
            //to try and get former killer, will update if hit
            //OLD SYSTEM before status, keeping for reference
        }
        if(whohitme != null)
        {
            if (Username != whohitme && Username != "Map")
            {
                if (whohitme2 == null)
                {
                    whohitme2 = Username;
                }
            }
        }
        if (whohitme != null && whohitme2 != null)
        {
            if(Username != whohitme && Username != whohitme2 && Username != "Map")
            {
                whohitme2 = whohitme;
                whohitme = Username;
            }
        }
     

        // Damage is applied in modes 1 and 3; in mode 2 only map damage gets through.
        if (GameMaster.GM.mode == 1 || Username == "Map" || GameMaster.GM.mode == 3)
        {

            if (dead == false)
            {
                // Shield is always reduced first and can go negative.
                currentShield = currentShield - amount;
                shieldcooldown = 4;              

                if (shielddown == false)
                {
                    AudioManager.Instance.PlayRandomAtLocation("EventFX", "HurtNoShield", 4, noise, 0);
                    AudioManager.Instance.PlayRandomAtLocation("EventFX", "HurtShield_Glitch", 4, noise, 0);
                    ShieldDamageMarker(); //damage marker first frame
                }
                

				if (currentShield <= 0  && currentShield <= 0 && shieldbroken == false)
				{
					shieldbreak.Play();
					shieldbroken = true;
				}
                //this is where most bullets go through, so low end damage often (RAILGUN removed, in prev version)
                if (currentShield <= 0 && shielddown == true || amount == 49 || amount >= 150)  //GAH was for map damage + starterguns + RAILGUN, removed railgun
                {
                    AudioManager.Instance.PlayRandomAtLocation("EventFX", "HurtNoShield_Glitch", 4, noise, 0);
                    AudioManager.Instance.PlayRandomAtLocation("EventFX", "HurtNoShield_Bottom", 8, noise, 0);
                    currentHealth = currentHealth - amount;

                    if (currentHealth <= 25)
                    {
                        healthLow = true;
                    }


                    if (currentHealth > 1) //this marker works when u hit <ceiling hp but still h > 0> ????????????
                    {
                        DamageMarker(); //only for health damage, not shield. "THE FUCK"
                    }



                    // Only the victim's own client handles the death, so the kill is registered
                    // once.
                    if (currentHealth <= 0 && isLocalPlayer)
                    {

                        // Self-kills and map deaths give no kill credit.
                        if (Username != GameMaster.GM.pName && Username != "Map")
                        {
                            Cmdregister(Username, ricochet, combo, survival);
                        }
						if(GameMaster.GM.mode == 2)
						{
							_playerbase.CmdRegisterdeathscore(GameMaster.GM.pName, livetimer);
						}

                        Die(bulletname);
                        if (camerascript != null) //prevent camera spam
                        {
                            camerascript.dead = true;
                        }
                        dead = true;
                    }
                }
            }
        }


        // In mode 2 the server copy credits both recorded attackers on every lava hit, fatal or
        // not.
        if(GameMaster.GM.mode == 2 && bulletname.Contains("Lava"))
        {
            if(isServer)
            {
                if(whohitme != null)
                {
                    _playerbase.CmdRegisterKill(whohitme, ricochet, combo, survival);
                }
                if (whohitme2 != null)
                {
                    _playerbase.CmdRegisterKill(whohitme2, false, false, survival);
                }
            }
        }
	}

    void OnControllerColliderHit(ControllerColliderHit col)
    {
		// Touching a spawn heals 10 health per second; lavadamage blocks repeated lava hits until
		// a marker timer in Update clears it.
		if (col.gameObject.tag == "Spawn" && currentHealth < maxHealth)
		{
			currentHealth = currentHealth +  10* Time.deltaTime;
		}
		if (col.gameObject.tag == "Lava" && lavadamage == false)
		{
			lavadamage = true;
			TakeDamage(25, "Map", "Lava");
			// Force 150 becomes 450, or 225 outside mode 2, pointing straight up.
			AddImpact(new Vector3(0,50,0), 150);
			pc.gravityvel = 0;
		}
	}

    //edit applied force
	public void AddImpact(Vector3 dir, float force)
	{
		// The direction is normalized, so only force sets the strength, and a new impact replaces
		// any push still decaying.
		force = force *3;
		if(GameMaster.GM.mode != 2)
		{
			force = force/2;
		}
		impact = dir.normalized * force;
	}
	//register a kill to the Dic? just update who killed me i think.... 
	[Command]//calls for kill to update base and single player
	public void Cmdregister(string Username, bool ricochet, bool combo, bool survival)
	{
		// Updates kill records through PlayerBase and shows the score popup on all clients.
		_playerbase.RpcRegisterKill(Username, ricochet, combo, survival);
		
		RpcscoreUI(Username, ricochet, combo, survival);
			//this is good, calls client? 
	}

	//add some client rpcs so we dont lose display bc of fail on single hp bar each time.....
	[ClientRpc]
	public void RpcscoreUI(string Username, bool ricochet, bool combo, bool survival)
	{

		// Bonuses add up; ricochet and combo give 1 + 3 + 2 = 6, shown as a score of 60.
		if(ricochet == true)
		{
			multiplier = multiplier + 3;
		}
		if(combo == true)
		{
			multiplier = multiplier + 2;
		}
		if(survival == true)
		{
			multiplier = multiplier + 5;
		}
		scorescript.score = (int)Mathf.Round(10 * multiplier);
		scoreUI.gameObject.SetActive(true);
		multiplier = 1;

	}

    public void DamageMarker() //if got hit but did not die, damage marker visual effect, used in RpcTakedamage :/
	{
		if (isLocalPlayer == false)
		{
			return;
		}

        // Only starts when no marker is running and the player is still alive enough to see it.
        if (damageMarkerTimer == 0 && currentHealth > 1)
        {
            damageM = true;
            damageMarkerTimerbool = true;
            damageGlitch.enabled = true;
            damageMarkerTimer = 0.01f;
        }



    }
    void OnActiveChange(float updatedActive) //for slider and stats bars ONLY?
    {
        // The hook stores the new value itself before updating the bars.
        currentHealth = updatedActive;
        healthbar.value = currentHealth;
        if (isLocalPlayer == true)
            HealthSlider.value = currentHealth;
        
    }
    void OnActiveChange2(float updatedActive)
    {
        float oldShield = currentShield;
        currentShield = updatedActive;

        shieldbar.value = currentShield;
        if (isLocalPlayer == true)
        {
            // A shield at or below 1 counts as down, which lets RpcTakeDamage send later hits to
            // health.
            if (updatedActive > 1)
            {
                shielddown = false;
            }
            else
            {
                shielddown = true;
            }
            // Only drops that leave some shield show the marker; a drop to 0 or below does not.
            if (updatedActive < oldShield && updatedActive > 0)
            {
                ShieldDamageMarker();
            }
            ShieldSlider.value = currentShield;
        }
    }

	public void ShieldDamageMarker() //visual effect, as above
	{
		// Shows the force field for 0.5 seconds; ignored while a previous flash is still counting
		// down.
		if (ShielddamageMarkerTimer == 0)
		{
			damageS = true;
			ShielddamageMarkerTimerbool = true;
			shieldeffect.shader = shield;
			ShielddamageMarkerTimer = 0.5f;
		}
	}

    
    private void Die(string bulletname)
    {
        if(Death == true)
        {
            return;
        }

		// Later matches override earlier ones, and an unknown name keeps whatever effect was
		// chosen before.
		if (bulletname == "Railgun_Bullet(Clone)")
		{
			Deathflash = railgundeath;
		}
		if (bulletname == "Bullet(Clone)" || bulletname == "DeathCube")
		{
			Deathflash = Rifledeath;
		}
		if (bulletname == "Slugs(Clone)" || bulletname == "Slugs_mini" || bulletname == "Needle(Clone)") //warrior spray DOES NOT WORK + needles
		{
			Deathflash = shotgundeath;
		}
		if (bulletname == "BOOM" || bulletname == "Splash" || bulletname == "Turret_Bullet(Clone)")
		{
			Deathflash = deathflash;
		}
		if (bulletname == "EnforcerBullet(Clone)")
		{
			Deathflash = silencedpistoldeath;
		}
		if (bulletname == "Smallbullet(Clone)" | bulletname == "Lazerbeam") 
		{
			Deathflash = smgdeath;
		}
        if (bulletname == "Lava")
        {
            Deathflash = lavadeath;
        }
		if (Deathflash.activeSelf == false)
		{
			Deathflash.SetActive(true);
		}

		// Clearing first restarts the effect if a previous death's particles are still playing.
		ParticleSystem ps = Deathflash.GetComponent<ParticleSystem>();
		if (ps.isPlaying)
		{
			ps.Clear();
		}
		ps.Play();

		if (isLocalPlayer == false)
        {
            return;
        }

        MyPlayer_Control pControl = transform.GetComponent<MyPlayer_Control>();
        // The camera is detached before stats reset, so the view stays where the player died.
        pControl.spawntimer = 2;
        camswitch();
        pControl.Cmdmakeinvis();
        GetComponent<Equipment>().bulletreset();
        resetstats();
        
        Death = true;
      

    }

    public void resetstats()
    {
        // Plays on every copy; the rest resets only the local player.
        Electricity.Play(false);

        if(isLocalPlayer == false)
        {
            return;
        }

        //makes client "not there" for a bit, turns off hitboc on cam of player. Set spawn will turn it back on
        GetComponent<Relay>().camhitbox.turnon();
        // Health and shield are refilled, and the bars are then set directly instead of waiting
        // for the hooks.
        currentHealth = maxHealth;
        currentShield = maxShield;
        whohitme = null;
        whohitme2 = null;


        dead = false;
        Death = false;
        pc.gravity = true;
        status.slowed = false;
        damageGlitch.enabled = false;

        livetimer = 0;
        survival = false;
        multiplier = 1;
        ricochet = false;
        combo = false;

        currentHealth = maxHealth;
        currentShield = maxShield;
        HealthSlider.value = currentHealth;
        ShieldSlider.value = currentShield;
		GetComponent<Shoot>().Cmdcharginglaseroff();
	}

    void camswitch() { //makes main cam only follow player after death, spawns at it then i think hides in spawn
        if (isLocalPlayer == false)
        {
            return;
        }

        // The detached camera is made only once per death and reused if it still exists.
        if (isCreated == false) {
            Instantiatedcam = Instantiate(Cam, Cam.position, Cam.rotation);
            isCreated = true;
        }
         Instantiatedcam.name = "MaincamDetatch";
         Cam.GetChild(0).gameObject.SetActive(false);
        Instantiatedcam.parent = null;
        cammove();
      }

    void cammove() { //slightly smoother follow of spawn point as ur spawning  i hate the region on the spawn barrier.... it flashes the inside for a sec and fucks up sight
        // The Slerp runs once, moving the camera a fraction of the way toward the player before it
        // is destroyed two seconds later.
        Instantiatedcam.position = Vector3.Slerp(Instantiatedcam.position, transform.position, Time.deltaTime * speed2);
        Invoke("camgopoof", 2);
    }

    void camgopoof() {
        // Returns quietly if the camera is already gone, so a repeated call does nothing.
        if (Instantiatedcam == null)
            return;
         Destroy(Instantiatedcam.gameObject);
         Instantiatedcam = null;
        isCreated = false;
    }
}
