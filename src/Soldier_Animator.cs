/*
 * Drives the character's Animator from movement and equipment state. sendstates copies flags from
 * the Player_Controller and the gun-aim component into fields, and checkstate writes those fields
 * to the Animator as parameters. Each frame on the local player only, Update pushes speeds,
 * movement and mouse rotation, then blends layer 1's weight toward 0 when running fast on the
 * ground. Methods that write to the Animator, except Aim_and_Move, look it up under
 * "Player/Soldier" when unset and then call themselves again to continue. All of them skip their
 * writes while the player object is inactive.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Soldier_Animator : NetworkBehaviour
{
    // Source status
    private Player_Controller PC;
    public Status stat;
    public Gun_Aim gunaim;

    // Public variables
    public float mouseSensitivity = 5f;
    public float updownLimitrange = 80f;
    public GameObject player;

    // Animator
    public Animator anim;
    public float RotSpeedY;
    public float rotation;
    public float Fspeed;
    public float Sspeed;
    public bool moving;
    public bool falling;
    public bool jumpB;
    public bool mirror;
    public bool dashL;
    public bool dashR;
    public bool dashB;
    public bool walljumpright;
    public bool walljumpleft;
    public bool walljumpforward;
    public bool slide;
    public bool sprintslide;
    public bool airdash;
    public bool crouch;
    public bool boost;
    // Equipping
    public bool equip;
    public bool meleeequipped;
    public bool nadeequipped;
    public bool unequipped;
    public int mattack;
    public int guard;
    public bool nadecook;
    public bool invertY;

    //Aim/Move toggle
    private float aim = 1f;
    public float aimspeed = 10f;

    NetworkAnimator netAnim;

    // Use this for initialization
    void Start()
    {
        checkstate();
      
    }


    public override void OnStartLocalPlayer()
	{
		if (netAnim == null) {
			netAnim = GetComponent<NetworkAnimator> ();
		}

		// The numbers are Animator parameter indices, not names: they follow the parameter order
		// in the Animator Controller, so reordering parameters there changes which ones are
		// auto-sent.
		netAnim.SetParameterAutoSend (0, true);
		netAnim.SetParameterAutoSend (1, true);
		netAnim.SetParameterAutoSend (2, true);
		netAnim.SetParameterAutoSend (18, true);
		netAnim.SetParameterAutoSend (20, true);

	}

	/// <summary>
	/// Repeats the index list from OnStartLocalPlayer; changing one list without the other sends
	/// different parameters depending on which hook ran.
	/// </summary>
	public override void PreStartClient()
	{
		if (netAnim == null) {
			netAnim = GetComponent<NetworkAnimator> ();
		}
		netAnim.SetParameterAutoSend (0, true);
		netAnim.SetParameterAutoSend (1, true);
		netAnim.SetParameterAutoSend (2, true);
		netAnim.SetParameterAutoSend (18, true);
		netAnim.SetParameterAutoSend (20, true);

	}

    // Update is called once per frame
    void Update()
    {
		// Only the owning client writes its own state into the Animator here; other copies get
		// parameters through the NetworkAnimator.
		if (!isLocalPlayer) {
			return;
		}

			// Do constant animations
			Animthisshit();



			// Aim / Move
			Aim_and_Move();

    }

    // Takes states from attached scripts
    public void sendstates()
    {
        // On first use the Player_Controller is fetched and the method calls itself again, so the
        // copy below still runs in this same call.
        if (PC == null)
        {
            PC = GetComponent<Player_Controller>();
            sendstates();
            return;
        }
        else
        {
            // mirror comes from gunaim rather than PC, so gunaim must be assigned before this
            // runs.
            mirror = gunaim.mirror;
            jumpB = PC.jump;
            dashL = PC.dashL;
            dashR = PC.dashR;
            dashB = PC.dashB;
            sprintslide = PC.sprintslide;
            slide = PC.slide;
            crouch = PC.crouch;
            walljumpforward = PC.walljumpforward;
            walljumpleft = PC.walljumpleft;
            walljumpright = PC.walljumpright;
            // The Animator's Airdash flag is fed from PC.jumpdash.
            airdash = PC.jumpdash;
            // gunaim.turnoff simply follows equip, refreshed each time sendstates runs.
            if (equip)
            {
                gunaim.turnoff = true;
            }
            else
            {
                gunaim.turnoff = false;
            }
            // Fields reach the Animator only through checkstate, so code that sets equip, weapon
            // or guard fields directly must call checkstate or sendstates afterwards.
            checkstate();
        }
    }
    public void checkstate()
    {
        if (anim == null)
        {
            // The Animator sits on the child at "Player/Soldier"; if that path changes, Find
            // returns null and GetComponent throws.
            anim = transform.Find("Player/Soldier").GetComponent<Animator>();
			checkstate ();
            return;
        }
        else
        {
			// While the player is inactive nothing is written, so the Animator keeps its old
			// values until a call after reactivation.
			if (!player.activeSelf) {
				return;
			}

            // Sends crucial triggers that are needed for certain animations to work. (animator needs to know)
            anim.SetBool("Mirror", mirror);
            anim.SetBool("Jump", jumpB);
            anim.SetBool("DashL", dashL);
            anim.SetBool("DashR", dashR);
            anim.SetBool("DashB", dashB);
            anim.SetBool("WJR", walljumpright);
            anim.SetBool("WJL", walljumpleft);
            anim.SetBool("WJF", walljumpforward);
            anim.SetBool("Airdash", airdash);
            anim.SetBool("Slide", slide);
            anim.SetBool("Sprintslide", sprintslide);
            anim.SetBool("Crouch", crouch);
            anim.SetBool("Boost", boost);
            anim.SetBool("Equip", equip);
            anim.SetBool("MeleeEquipped", meleeequipped);
            anim.SetBool("NadeEquipped", nadeequipped);
            anim.SetBool("Unequipped", unequipped);
            // Guard is sent as an int; boost, equip, meleeequipped, nadeequipped, unequipped and
            // guard are not filled by sendstates and are sent as they stand.
            anim.SetInteger("Guard", guard);

        }
    }
    private void Animthisshit()
    {
        if (anim == null)
        {
            anim = transform.Find("Player/Soldier").GetComponent<Animator>();
			Animthisshit ();
			return;
        }
        else
        {
			if (!player.activeSelf) {
				return;
			}

            // Sends constant axial animational data constantly to the animator.
            anim.SetFloat("FSpeed", Fspeed);
            anim.SetFloat("SSpeed", Sspeed);
            anim.SetBool("Moving", moving);
            anim.SetBool("Falling", falling);

            // While specself is held (Alt, in Status) Mouse keeps its last value; while sprinting
            // it is forced to 0.
            if (!stat.specself)
            {
                if (!stat.sprint)
                {
                    anim.SetFloat("Mouse", rotation);
                }
                else
                {
                    anim.SetFloat("Mouse", 0);
                }
            }
        }
    }
    public void meleeattack(int combo)
	{
		if (anim == null)
		{
			anim = transform.Find("Player/Soldier").GetComponent<Animator>();
			meleeattack (combo);
			return;
		}
		else
		{
			if (!player.activeSelf) {
				return;
			}
			// mattack is kept equal to the combo number last sent to the Animator.
			mattack = combo;
			anim.SetInteger("MeleeAttack", combo);
		}
	}
    // Next 3 are self explanatory (equipments)
    public void shot()
    {
        if (anim == null)
        {
            anim = transform.Find("Player/Soldier").GetComponent<Animator>();
			shot ();
			return;
        }
        else
        {
			if (!player.activeSelf) {
				return;
			}
            // A trigger is consumed by the Animator once used, so each call fires the animation
            // once.
            anim.SetTrigger("Fire");
        }
    }

    public void Cook()
    {
        if (anim == null)
        {
            anim = transform.Find("Player/Soldier").GetComponent<Animator>();
			Cook ();
			return;
        }
        else
        {
			if (!player.activeSelf) {
				return;
			}
            // Cook takes no argument; set nadecook first, then call Cook.
            anim.SetBool("NadeCook", nadecook);
        }
    }
    public void Throw()
    {
        if (anim == null)
        {
            anim = transform.Find("Player/Soldier").GetComponent<Animator>();
			Throw ();
			return;
        }
        else
        {
			if (!player.activeSelf) {
				return;
			}
            anim.SetTrigger("NadeThrow");
        }
    }

    // Aims or stops aiming animation depending on velocity (the effect of the walk/run modifier.)
    private void Aim_and_Move()
    {
		// anim is used without the lookup here, so this depends on Animthisshit having set it
		// earlier in the same Update.
		if (!isLocalPlayer) {
			return;
		}
		if (!player.activeSelf) {
			return;
		}
        // Example: at Fspeed 20 on the ground the target is 0, so layer 1 fades out; at 10, or
        // while jumping, it fades back to 1. aimspeed is the velocity that SmoothDamp updates, so
        // its value of 10 only seeds the first frame.
        if (Fspeed > 15 && jumpB == false)
        {
            aim = Mathf.SmoothDamp(aim, 0, ref aimspeed, 0.1f);
            anim.SetLayerWeight(1, aim);
        }
        else
        {
            aim = Mathf.SmoothDamp(aim, 1, ref aimspeed, 0.1f);
            anim.SetLayerWeight(1, aim);
        }
    }
}
