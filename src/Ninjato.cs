/*
 * Drives a melee weapon: each attack method selects an Attacklist entry, arms its Meleeactivate,
 * sets attackstance, drops the guard, enables the hit colliders and schedules punchoff to undo all
 * of it. While animate is set, Update lunges the character toward the stored aim point or straight
 * ahead. Contacts compare the target's Melee guardstance with attackstance: an unguarded or
 * opposite-stance target takes zone-scaled damage, while a matching guard calls the target's
 * Guardhit. Guard, Guardhit and Blockrecover move playeranim.guard between held values 1 and 2 and
 * recoil values 3 and 4, and gunon and gunoff swap the drawn sword for the display weapon.
 */
using UnityEngine;

public partial class Ninjato : MonoBehaviour {
	//Melee or weapon transforms
	public Transform Sword;
	public Transform Displayweapon;
	public Transform[] Attacklist;
	public Transform currentattack;
	/// <summary>
	/// Set on the first damaging contact so later contacts in the same swing are ignored; only
	/// punchoff clears it.
	/// </summary>
	bool hit;
	/// <summary>
	/// dmg is scaled in place by hit zone and restored to 30 by punchoff; moveSpeed decays during a
	/// lunge and is reset to maxspeed there too.
	/// </summary>
	float dmg = 30.0f, maxspeed = 15f, moveSpeed = 15f;
	Vector3 Targetpoint, speed;
	public float blockrecovery = 0.2f;
	public bool equipped;

	public Melee meleescript;
	public Player_Controller pc;
	public BoxCollider hittrigger;
	public BoxCollider hitbox;
	public bool animate;
    public float speeds;
    public Transform Parrybox;
	public int attackstance;            //Parry
	public Melee guardcheck;
	public ParticleSystem slashConfirm;
    public float reelincheck;
    public float stuck;
    public CharacterController _characterController;
    public Transform Player;
    public int Attackstate1;
    public int Attackstate2;
    public Soldier_Animator playeranim;
    public Gun_Aim gunaim;
    public Transform crosshairs;
    //Testing
    public bool dummytest;
    public bool playerIdentity;

    void Start()
    {
        // A test dummy skips the lookup, so playerIdentity keeps its Inspector value and the root
        // needs no MyPlayer_Control.
        if (dummytest == true) return;
        playerIdentity = gameObject.transform.root.GetComponent<MyPlayer_Control>().Identity;
    }
    void Update()
    {
        if (animate == true)
        {
            MoveTowardsTarget(Targetpoint);
        }
    }
    public void slash1(int combo, Vector3 Aim) {
        // Cancelling the previous swing's pending reset keeps it from closing this swing's hit
        // window early.
        CancelInvoke ("punchoff");
        if (playerIdentity == true)
        {
            playeranim.meleeattack(combo);
            // Stores the lunge target that Update steers toward while animate is true.
            Targetpoint = Aim;
            animate = true;
        }
		// Combo 3 arms every Meleeactivate under its entry; the other combos map to
		// Attacklist[combo - 1], so combo 1 uses index 0.
		if(combo == 3){		//Triple stab
			Meleeactivate[] meleelist = Attacklist[combo - 1].GetComponentsInChildren<Meleeactivate>();
			foreach(Meleeactivate melee in meleelist){
				melee.Attack = true;
			}
		}
		else Attacklist[combo - 1].GetComponent<Meleeactivate> ().Attack = true;
		currentattack = Attacklist[combo -1];
		attackstance = 1;
		// Attacking ends any guard and hides the Parrybox.
		Guardoff ();
		hittrigger.enabled = true;
		hitbox.enabled = true;
		Invoke ("punchoff", 0.5f + combo / 10);
    }
    public void slash2(int combo){		//Wrist Blade slash
        CancelInvoke("punchoff");
        if (playerIdentity == true)
        {
            // Wrist blade combos are offset: combo 1 plays animation 4 and uses Attacklist[3].
            playeranim.meleeattack(3 + combo);
            // A zero target makes MoveTowardsTarget drive forward along the player's facing
            // instead of toward a point.
            Targetpoint = Vector3.zero;
            animate = true;
        }
        Attacklist[2 + combo].GetComponent<Meleeactivate>().Attack = true;
        currentattack = Attacklist[2 + combo];
		attackstance = 2;
		Guardoff ();
		// Changes the controller height for the swing; delayccheightchange restores it after 0.8
		// s, and a new swing does not cancel that call.
		pc.setCCheight (true);
		hittrigger.enabled = true;
		hitbox.enabled = true;
		Invoke ("punchoff", 0.5f + combo / 10);
		Invoke ("delayccheightchange", 0.8f);
	}
	public void Slideslash(int combo){
		CancelInvoke ("punchoff");
        if (playerIdentity == true)
        {
            playeranim.meleeattack(combo);
        }
        Attacklist[combo - 1].GetComponent<Meleeactivate> ().Attack = true;
		currentattack = Attacklist[combo -1];
		attackstance = 2;
		Guardoff ();
		// Re-enabled after Guardoff has hidden it, so the slide keeps a parry box for its 0.9 s
		// window.
		Parrybox.gameObject.SetActive (true);
		hitbox.enabled = true;
		hittrigger.enabled = true;
		Invoke ("punchoff", 0.9f);
	}
	public void Jumpslash(int combo){
		CancelInvoke ("punchoff");
        if (playerIdentity == true)
        {
            playeranim.meleeattack(combo);
            // Launches the character upward through the controller's vertical velocity.
            pc.gravityvel = 35;
        }
		Attacklist[combo - 1].GetComponent<Meleeactivate> ().Attack = true;
		currentattack = Attacklist[combo -1];
		attackstance = 1;
		Guardoff ();
		hitbox.enabled = true;
		hittrigger.enabled = true;
		Invoke ("punchoff", 0.9f);
	}
	//Parry Code
	public void Guard(int stance){
        playeranim.guard = stance;
        if (playerIdentity == true)
        {
            playeranim.checkstate();
        }
		Parrybox.gameObject.SetActive (true);
    }
	public void Guardoff(){
        playeranim.guard = 0;
        if (playerIdentity == true)
        {
            playeranim.checkstate();
        }
		Parrybox.gameObject.SetActive (false); 
    }
	public void Guardhit(){			//Blocked attack
        // Block recoil is only tracked for the local player's own animator.
        if (playerIdentity == false) return;
        // Restarts a pending recovery; the swing's own punchoff and delayccheightchange still run.
        CancelInvoke("Blockrecover");
		// Held guard 1 becomes recoil 3 and 2 becomes 4; Blockrecover maps them back after
		// blockrecovery seconds, 0.2 by default.
		if (playeranim.guard == 1) {
            playeranim.guard = 3;
		}
		if (playeranim.guard == 2) {
            playeranim.guard = 4;
		}
		Invoke ("Blockrecover", blockrecovery);
    }
	public void Blockrecover(){		//Done blocked recovering 
		if (playeranim.guard == 3) {
			playeranim.guard = 1;
		}if (playeranim.guard == 4) {
			playeranim.guard = 2;
		}
    }
	public void punchoff(){
		attackstance = 0;
		Parrybox.gameObject.SetActive (false);
		hittrigger.enabled = false;
		hitbox.enabled = false;
		hit = false;
		dmg = 30;		//So you dont ruin your damage to parrying first
        speeds = 0;
        animate = false;
        moveSpeed = maxspeed;
    }
	public void delayccheightchange(){
		pc.setCCheight (false);
    }
	void OnTriggerEnter(Collider col){ 	//Player weapons
		if (hit == true)		return; //Already hit something
		string targetName = col.transform.root.gameObject.name;
		string ownerName = transform.root.gameObject.name;
		// Only colliders on layer 22 whose root is tagged Enemy or MyPlayer count as fighters;
		// anything else falls through to the turret check.
		if ((col.transform.root.tag == "Enemy" && col.gameObject.layer == 22) || col.transform.root.tag == "MyPlayer" && col.gameObject.layer == 22) {			//Dont hit self
			//Parry Checks
			if (targetName != ownerName) {
				guardcheck = col.transform.root.gameObject.GetComponent<Melee> ();
				// The hit lands when the defender guards 1 against stance 2, guards 2 against
				// stance 1, or is not guarding; any other pairing, such as matching stances, goes
				// to the defender's Guardhit instead.
				if (guardcheck.guardstance == 1 && attackstance == 2 || (guardcheck.guardstance == 2 && attackstance == 1 ||guardcheck.guardstance == 0)) {
					if (slashConfirm.isPlaying == true)
						slashConfirm.Clear ();
					//Place the particles
					slashConfirm.transform.position = col.transform.root.position;
					slashConfirm.Play ();
					PlayerStats damagescript = col.transform.root.gameObject.GetComponent<PlayerStats> ();
					// The struck collider's name is parsed as its zone number, so it must be an
					// integer string or Convert.ToInt32 throws. From 30, zone 1 deals 60, zone 2
					// deals 30 and zone 3 or above deals 20.
					int zone = System.Convert.ToInt32 (col.gameObject.name);
					if (zone == 1)			//Headshot
						dmg = dmg * 2;
					if (zone > 2)			//boots & arms
						dmg = dmg / 1.5f;
					print (targetName);
					hit = true;
					damagescript.TakeDamage ((int)dmg, ownerName, "EnforcerBullet(Clone)");
				} else {
					guardcheck.Guardhit ();
				}
			}
		}
		else if (col.transform.root.name == "Turret_Hornet(Clone)" || col.transform.root.name == "Turret_Turtle(Clone)") {
			Turret_Core script = col.transform.root.GetComponent<Turret_Core> ();
			script.Health -= 150;
			script.nadedamage = true;
		}
	}

	void OnCollisionEnter(Collision collision){ 	//Player weapons
		if (hit == true)                        return; //Already hit something
		string targetName = collision.transform.root.gameObject.name;
		string ownerName = transform.root.gameObject.name;
		if ((collision.collider.transform.root.tag == "Enemy" && collision.collider.gameObject.layer == 22)
			|| collision.collider.transform.root.tag == "MyPlayer" && collision.collider.gameObject.layer == 22) {			//That's not itself and layer is Hitbox
			//Parry Checks
			if (targetName != ownerName) {
				guardcheck = collision.collider.transform.root.gameObject.GetComponent<Melee>();
				if (guardcheck.guardstance == 1 && attackstance == 2 || (guardcheck.guardstance == 2 && attackstance == 1 || guardcheck.guardstance == 0)) {
					print(targetName);
					if (slashConfirm.isPlaying == true) slashConfirm.Clear();
					// The effect is placed at the first contact point rather than at the target's
					// root as in the trigger path.
					slashConfirm.transform.position = collision.contacts[0].point;
					slashConfirm.Play();
					PlayerStats damagescript = collision.collider.transform.root.gameObject.GetComponent<PlayerStats>();
					int zone = System.Convert.ToInt32(collision.gameObject.name);
					if (zone == 1)			//Headshot
						dmg = dmg * 2;
					if (zone > 2)			//boots & arms
						dmg = dmg / 1.5f;
					hit = true;
					damagescript.TakeDamage((int)dmg, ownerName, "EnforcerBullet(Clone)");
				}
				else {
					PlayerStats collisionScript = collision.collider.transform.root.gameObject.GetComponent<PlayerStats>();
					// Vector from the struck object toward this weapon, passed with the current
					// dmg to the defender's AddImpact.
					Vector3 impactVelocity = transform.position - collision.transform.position;
					collisionScript.AddImpact(impactVelocity, dmg);
					guardcheck.Guardhit();
				}
			}
		}
		else if (collision.collider.transform.root.name == "Turret_Hornet(Clone)" || collision.collider.transform.root.name == "Turret_Turtle(Clone)") {
			Turret_Core script = collision.collider.transform.root.GetComponent<Turret_Core>();
			//Nade damage check
			script.Health -= 150;
			script.nadedamage = true;
		}
	}
    public void gunon()
    {
        // crosshairs is optional; the null check lets the weapon run without one.
        if (crosshairs != null)
        {
            crosshairs.gameObject.SetActive(false);
        }
		Sword.gameObject.SetActive (true);
		Displayweapon.gameObject.SetActive (false);
		equipped = true;
        playeranim.meleeequipped = true;
        playeranim.checkstate();
    }
    public void gunoff()
    {
        if (crosshairs != null)
        {
            crosshairs.gameObject.SetActive(true);
        }
		Sword.gameObject.SetActive (false);
		// The stowed display weapon shows only if equipped has been set, which gunon does.
		if (equipped == true) {
			Displayweapon.gameObject.SetActive (true);
		} else {
			Displayweapon.gameObject.SetActive (false);
		}
        playeranim.meleeequipped = false;
        playeranim.checkstate();
    }
    private void MoveTowardsTarget(Vector3 Target)
    {
        // Vector3.zero means no target point: slash2 uses it to request a straight forward lunge.
        if (Target != Vector3.zero)
        {
            // Gravity is suspended during a lunge unless the animator reports a jump.
            if (playeranim.jumpB == false)
            {
                pc.gravityvel = 0;
            }
            Vector3 posDiff = Target - Player.transform.position;
            if (posDiff.magnitude > 0.01f)
            {
                // Speed decays exponentially: at 60 fps each frame keeps 95%, so 15 drops to 14.25
                // after one frame.
                moveSpeed -= (moveSpeed * 3) * Time.deltaTime;
                posDiff = posDiff.normalized * (moveSpeed);
                _characterController.Move(posDiff * Time.deltaTime);
            }
            // A posDiff magnitude equal to last frame's reelincheck counts as no progress; stuck
            // accumulates that time, and after 0.15 s against a side collision the lunge stops.
            if (posDiff.magnitude == reelincheck)
            {
                stuck += 1 * Time.deltaTime;
                if (stuck >= 0.15f && _characterController.collisionFlags == CollisionFlags.Sides)
                {
                    animate = false;
                }
            }
            reelincheck = posDiff.magnitude;
        }
        else
        {
            // Moves forward at maxspeed along the player's rotation, with pc.gravityvel as the
            // vertical component.
            speed = new Vector3(0f, pc.gravityvel, maxspeed);
            speed = Player.transform.rotation * speed;
            _characterController.Move(speed * Time.deltaTime);

        }
    }
}
