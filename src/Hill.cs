/*
 * Runs a moving hill goal. The first MyPlayer to enter while hasscored is false becomes the holder
 * in Name, scores at once through score(), and starts a 30 s countdown in delaytimer. When the
 * countdown ends, a holder still recorded gets an occupancy bonus and Gamemodes is asked to move
 * the hill. movetoarea then relocates it, records the travel distance that score() rewards, and
 * clears the scoring flags. playernumba counts Enemy colliders inside plus the holder, and entries
 * stop the Lava rising while moves restart it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hill : MonoBehaviour
{
    public string Name;

    public GameObject goalarea;

    public Gamemodes gmode;

    public PlayerBase scoring;

    public ParticleSystem scorewoosh;

    public Lava magma;

    /// <summary>
    /// Starting at 30 means no countdown runs until an entry resets it to 0.
    /// </summary>
    private float delaytimer = 30f;

    public bool hasscored = false;

    public bool fastestscoremulti = false;
    public bool fasterscoremulti = false;
    public bool fastscoremulti = false;

    public float goaltimer = 0;

    public float distance;

    public int playernumba = 0;

    public Text timer;

    public Slider timebar;

    void FixedUpdate()
    {
        // The scorer and game mode are fetched lazily from GameMaster.GM when unassigned.
        if (scoring == null)
        {
            scoring = GameMaster.GM.pbase;
        }
        if (gmode == null)
        {
            gmode = GameMaster.GM.gmode;
        }
        // The timer shows as MM:SS; a goaltimer of 125 gives 02:05.
        string minutes = Mathf.Floor(goaltimer / 60).ToString("00");
        string seconds = Mathf.Floor(goaltimer % 60).ToString("00");

        timer.text = minutes + ":" + seconds;

        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this adds physics-step
        // time.
        goaltimer += Time.deltaTime;


        if (delaytimer < 30)
        {
            delaytimer += 1 * Time.deltaTime;

            timebar.value = delaytimer;

            if (delaytimer >= 30)
            {
                delaytimer = 30;
                // Name is set to empty when the holder leaves, which skips the bonus.
                if (Name != string.Empty)
                {
                    // Pays 50 per counted occupant, capped at 200: 3 occupants pay 150, and 5 pay
                    // 200.
                    int bonus = 50 * playernumba;
                    if (bonus >= 200)
                    {
                        bonus = 200;
                    }

                    scoring.CmdRegisterScore(Name, bonus);
                }
                gmode.Cmdmovehilltoarea();
            }
        }
    }

    public void movetoarea(Vector3 area)
    {

        distance = Vector3.Distance(transform.position, area);
        if (magma == null)
        {
            magma = transform.root.GetComponent<Lava>();
            magma.rise = true;
        }
        else
        {
            magma.rise = true;
        }

        if (!GameMaster.GM.Lobby)
        {
            // Outside the lobby the distance is multiplied by 10, which raises score() results
            // tenfold before its caps.
            distance = distance * 10;
        }

        goaltimer = 0;

        transform.position = area;
        // A holder still inside is left behind by the move; its leaving no longer matches Name, so
        // the one count its entry added is taken back here.
        if (!string.IsNullOrEmpty(Name))
        {
            playernumba -= 1;
        }
        Name = null;

        fastestscoremulti = false;
        fasterscoremulti = false;
        fastscoremulti = false;
        hasscored = false;
    }

    public void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "MyPlayer" && !hasscored)
        {
            // Each scoring entry also starts a fireball wave.
            GameMaster.GM.fireballsattack = true;
            gmode.fireballwavespawn();
            magma.rise = false;
            playernumba += 1;
            hasscored = true;
            Name = col.transform.root.name;
            scorewoosh.Play();

            score();

            // Restarting delaytimer at 0 begins the 30 s countdown in FixedUpdate.
            delaytimer = 0;
        }

        if (col.gameObject.tag == "Enemy")
        {
            magma.rise = false;
            playernumba += 1;

        }

    }

    public void OnTriggerExit(Collider col)
    {
        // Only the holder leaving clears the holder and takes back the one count its entry added;
        // other players entering were not counted.
        if (col.gameObject.tag == "MyPlayer" && col.transform.root.name == Name)
        {
            Name = string.Empty;
            playernumba -= 1;
        }

        if (col.gameObject.tag == "Enemy")
        {
            playernumba -= 1;
        }

    }

    public void score()
    {
        // The distance is cast to int before integer division. With distance 1000 reached in 20 s,
        // 1000/25 gives 40, and all three time bonuses apply with truncation: 50, 62, then 77.
        // With playernumba at 2 that becomes 77/1.8, or 42. A score of 0 becomes 10, and more than
        // 3 occupants always gives a flat 100.
        int score = (int)distance / 25;

        if (score <= 0)
        {
            score = 10;
        }

        if (goaltimer <= 30)
        {
            score = (int)(score * 1.25f);
        }

        if (goaltimer <= 60)
        {
            score = (int)(score * 1.25f);
        }

        if (goaltimer <= 90)
        {
            score = (int)(score * 1.25f);
        }

        if (playernumba == 2)
        {
            score = (int)(score / 1.8f);
        }

        if (playernumba == 3)
        {
            score = (int)(score / 2.6f);
        }

        if (playernumba > 3)
        {
            score = 100;
        }


        scoring.CmdRegisterScore(Name, score);
    }

}
