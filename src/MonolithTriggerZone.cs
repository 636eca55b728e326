/*
 * Charges a meter while tagged players or enemies stand in the trigger, and floats the tagged
 * rocks once the meter reaches 200. The trigger callbacks keep playercount. Update adds charge at
 * playercount per second or drains it at 3 per second when the zone is empty, and mirrors the
 * value to the slider. Reaching maxcharge sets done, starts every rock moving and syncs the state
 * through GameMaster. Draining back to zero after that sends floated rocks back and syncs again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MonolithTriggerZone : MonoBehaviour
{
    #region Public Fields

    public int playercount;
    public bool startcharge;
    public float chargetimer;
    public Slider TriggerSlider;
    public GameObject [] floatyGameobj;
    public List<Movetopos> floatyobj;
    public bool done;
    #endregion
    #region Private Fields
    private int maxcharge = 200;
    #endregion

    #region Public Methods

    #endregion
    #region Private Methods
    void Start()
    {
        // The rock list is built once at Start, so rocks tagged later are not included.
        floatyGameobj = GameObject.FindGameObjectsWithTag("MovingRocks");
        foreach (GameObject rock in floatyGameobj)
        {
            floatyobj.Add(rock.GetComponent<Movetopos>());
        }
    }
    void Update()
    {
        if (playercount > 0)
        {

            // The charge rate scales with occupants: two occupants add 2 per second and reach 200
            // in 100 seconds, while one takes 200 seconds.
            chargetimer += playercount * Time.deltaTime;
            TriggerSlider.value = chargetimer;
        }
        else
        {
            if (chargetimer > 0.0f)
            {
                // Draining at 3 per second empties a full meter of 200 in about 67 seconds.
                chargetimer -= 3 * Time.deltaTime;
                TriggerSlider.value = chargetimer;
                if (chargetimer <= 0.0f)
                {
                    chargetimer = 0.0f;
                    startcharge = false;
                    if (done)
                    {
                        startmoveback();
                        syncstate();
                        done = false;
                    }
                }
            }
        }

        // The done flag makes the start move and sync happen once per full charge, and the Count
        // check skips this when no rocks were found.
        if (chargetimer >= maxcharge && !done && floatyobj.Count>0)
        {
            done =true;
            startmove();
            syncstate();
        }
    }

    public void startmove()
    {
        foreach (Movetopos rock in floatyobj)
        {
            rock.startmove = true;
        }
    }

    /// <summary>
    /// Sends back only the rocks that have floated (floaty), so a map change leaves resting rocks
    /// where they are.
    /// </summary>
    public void startmoveback()
    {
        foreach (Movetopos rock in floatyobj)
        {
            if (rock.floaty)
            {
                rock.startmove = true;
            }
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "MyPlayer" || col.tag == "Enemy")
           playercount++;
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "MyPlayer" || col.tag == "Enemy")
            playercount--;
    }

    public void syncstate()
    {
        // Sends the charge value, the done flag and the occupant count so other machines can match
        // the zone.
        GameMaster.GM.sync.syncgrav(chargetimer, done, playercount);
    }
    #endregion
    #region Delegates
    #endregion

}
