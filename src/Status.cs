/*
 * Holds per-player state flags read by the animator and spectator camera, and runs the
 * spawn-protection and slow timers. Each frame, specself follows the Alt button. Spawn protection
 * counts down to 0 with its particle object shown, and the slowed flag makes the player controller
 * recompute its speed.
 */
using UnityEngine;

public class Status : MonoBehaviour {
    public Player_Controller pc;
    public bool wasgrounded;
    public bool slidedone;
    public bool specself;
    public bool walk;
    public bool sprint;
    public bool crouch;
    public bool jump;
    public bool fall;
    public bool walljumpingL, walljumpingR, walljumpingF;
    public bool dashingL, dashingR, dashingB;
    public bool sliding;
    public bool focus;
    public bool melee;
    public int swordcombo1, swordcombo2;
    public bool jumpattack;
    public bool slideattack;
    public bool akimbo;
    public bool guard;
    public bool unarmed;
    public bool stunned, burning, shocked, flashed, deafened, hooked, slowed, teleport;
    public ParticleSystem stunnedparticles, landparticles, burningparticles, shockedparticles,flashedparticles;
    public GameObject spawnparticles;
    public bool inescape;
    public float spawnprotection;
    public float slowedspeed = 5f;
	
	// Update is called once per frame
	void Update () {
        if (Input.GetButtonDown("Alt"))
        {
            specself = true;
        }
        if (Input.GetButtonUp("Alt"))
        {
            specself = false;
        }
        
        // Example: spawning sets 2, so the particles show for about 2 s; the value can end a
        // little below 0, which the else branch treats as finished.
        if (spawnprotection > 0)
        {
            if (!spawnparticles.activeSelf)
            {
                spawnparticles.SetActive(true);
            }
            spawnprotection -= (1 * Time.deltaTime);
        }
        else
        {
            if (spawnparticles.activeSelf)
            {
                spawnparticles.SetActive(false);
            }


        }
        // setspeed runs every frame its condition holds. Slowed tests vermovementSpeed above 5,
        // while not slowed tests forwardSpeed exactly 5, so it keeps running until those speeds
        // change.
        if (slowed)
        {
            if (pc.vermovementSpeed > 5f)
            {
                pc.setspeed();
            }
        }
        else
        {
            if (pc.forwardSpeed == 5f)
            {
                pc.setspeed();
            }
        }
    }

    public void land()
    {
        landparticles.Play();
    }
    public void stunon(float timer)
    {
        
        stunnedparticles.Play();
        // Each call queues its own stunoff, so with overlapping stuns the first one due stops the
        // particles.
        Invoke("stunoff", timer);
    }
  
    public void stunoff()
    {
        stunnedparticles.Stop();
    }
    public void spawning()
    {
        spawnprotection = 2f;
    }
}
