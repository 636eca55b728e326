/*
 * Feeds scan readouts for an object. A player's name is resolved first, then its health and shield
 * are polled from the root PlayerStats every 0.5 seconds. Other objects report their height
 * instead. Update counts an elapsed timer up and shows GameMaster's next drone value when those
 * text fields are set.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScanObjInfo : MonoBehaviour
{
    public string objname;
    public float height;
    public float health;
    public float shield;
    public float Timer;

    public bool isplayer;

    public Text nameinfo;
    public Text distance;
    public Text timetimer;
    public Text dronetimer;
    public Slider healthinfo;
    public Slider shieldinfo;
    // Use this for initialization
    void Start ()
    {
        if(isplayer)
        {
            // For players the stats loop starts only inside getname, once a real name is found.
            getname();

            return;
        }
        getstats();
    }

    void Update()
    {
        if(timetimer != null)
        {
            Timer += 1*Time.deltaTime;
            timetimer.text = Timer.ToString();
        }

        if (dronetimer != null)
        {
            dronetimer.text = GameMaster.GM.nextdrone.ToString();
        }

    }

    public void getstats()
    {


        if (isplayer == true)
        {
            PlayerStats stats = transform.root.gameObject.GetComponent<PlayerStats>();

            health = stats.currentHealth;
            shield = stats.currentShield;

            if (nameinfo != null)
            {
                nameinfo.text = objname;
                healthinfo.value = health;
                shieldinfo.value = shield;
            }
        }

        else
        {
            height = transform.position.y;
            if (distance != null)
            {

                distance.text = height.ToString();
            }

        }

        // getstats reschedules itself every 0.5 seconds, so the readouts keep refreshing with no
        // Update polling.
        Invoke("getstats", .5f);

    }

    public void getname()
    {
        // While the root is still named "MyPlayer", the name lookup retries every 5 seconds.
        if(transform.root.name != "MyPlayer")
        {
            objname = transform.root.name;
            getstats();
        }
        
        else
        {
            Invoke("getname",5);
        }


    }



}
