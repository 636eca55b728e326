/*
 * Shows or hides a melee hit-indicator sprite from the player's animator state, and turns an
 * Attack request into a timed damage window. Update reads animator parameters and chooses whether
 * detection is visible for this attacktype. When Attack is set, On runs after startdelay: it
 * enables dmg, plays effects and sound, and schedules Off 0.5 seconds later. The trigger callbacks
 * tint the indicator red while a tagged collider from another root object overlaps it.
 */
using UnityEngine;
using UnityEngine.UI;


public partial class Meleeactivate : MonoBehaviour
{
    public int attacktype;
    public bool Attack;
    public bool detectoractive;
    public float startdelay;
    public ParticleSystem effects;
    public GameObject obj;
    public GameObject dmg;
    public AudioSource sound;
    public SpriteRenderer detection;



  



    public Animator playeranim;

    int guard;
    bool meleeequipped;
    bool jumpB;
    int mattack;
    bool slide;
    /// <summary>
    /// Taken in Start so OnTriggerExit can put back the sprite's original tint after a red
    /// highlight.
    /// </summary>
    Color defaultdetectcolor;



    void Start()
    {
        sound = GetComponent<AudioSource>();
        effects = GetComponent<ParticleSystem>();
        defaultdetectcolor = detection.color;
    }
    void Update()
    {

        if (playeranim == null)
            return;
        

        // Animator values are refreshed only while some key is held; otherwise the last read
        // values stay. For example, after all keys are released, mattack keeps its previous
        // number.
        if (Input.anyKey)
        {
            guard = playeranim.GetInteger("Guard");
            meleeequipped = playeranim.GetBool("MeleeEquipped");
            jumpB = playeranim.GetBool("Jump");
            mattack = playeranim.GetInteger("MeleeAttack");
            slide = playeranim.GetBool("Slide");
        }

        // Guarding or having no melee weapon hides the indicator and cuts any running damage
        // window. Off runs only if the indicator was visible. The early return also skips Attack
        // handling, so a pending Attack stays true until these conditions clear.
        if(guard>0 || !meleeequipped)
        {
            if(detection.enabled == true)
            {
                Off();
                detection.enabled = false;
            }
            return;
        }


        // Each attacktype maps to one animator condition and is checked only while no attack is
        // pending. Type 1 needs no melee attack, jump or slide; 2, 3, 5 and 6 need mattack 1, 2, 4
        // and 5; 7 needs a jump; 8 needs a slide; 4 always hides the indicator.
        if (attacktype == 1 && Attack == false)
        {

            if (mattack == 0 && jumpB == false && slide == false)
            {
                detection.enabled = true;
            }
            else
            {
                detection.enabled = false;
            }

        }

        if (attacktype == 2 && Attack == false)
        {
            if (mattack == 1)
            {
                detection.enabled = true;
            }
            else
            {
                detection.enabled = false;
            }
        }

        if (attacktype == 3 && Attack == false)
        {


            if (mattack == 2)
            {
                detection.enabled = true;
            }
            else
            {
                detection.enabled = false;
            }
        }

        if (attacktype == 4 && Attack == false)
        {
            detection.enabled = false;
            
        }

        if(attacktype ==5 && Attack ==false)
        {
            if (mattack == 4)
            {
                detection.enabled = true;
            }
            else
            {
                detection.enabled = false;
            }
        }

        if (attacktype == 6 && Attack == false)
        {
            if(mattack == 5)
            {
                detection.enabled = true;
            }
            else
            {
                detection.enabled = false;
            }
        }

        if(attacktype == 7&& Attack ==false)
        {
            if (jumpB == true)
            {
                detection.enabled = true;
            }
            else
            {
                detection.enabled = false;
            }
        }

        if (attacktype == 8 && Attack == false)
        {
            if (slide == true)
            {
                detection.enabled = true;
            }
            else
            {
                detection.enabled = false;
            }
        }


        if (Attack == false)
            return;
        if (effects == null)
        {
            effects = GetComponent<ParticleSystem>();
        }


        if (sound == null)
        {
            sound = GetComponent<AudioSource>();
        }



        // Clearing Attack right after scheduling means one request gives exactly one On call.
        Invoke("On",startdelay);
        Attack = false;

    }

    public void On()
    {

        dmg.SetActive(true);
        effects.Play();
        sound.Play();
        // The damage window always lasts 0.5 seconds after On, whatever startdelay is; Off stops
        // the sound but not the particles.
        Invoke ("Off",0.5f);
    }


    public void Off()
    {

        sound.Stop();
        dmg.SetActive(false);
    }


    void OnTriggerEnter(Collider col)
    {

        // Comparing root object names keeps colliders from the same hierarchy from highlighting
        // the indicator.
        if(col.tag == "Enemy" || col.tag =="MyPlayer")
        if (col.transform.root.gameObject.name != transform.root.name)
        {
            detection.color = Color.red;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Enemy" || col.tag == "MyPlayer")
            if (col.transform.root.gameObject.name != transform.root.name)
            {
                detection.color = defaultdetectcolor;
            }

    }
}
