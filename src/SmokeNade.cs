/*
 * Runs a thrown smoke grenade: after startdelay seconds it plays a dispersal sound whose source
 * follows the grenade, stops smoke emission once under 8 seconds of life remain, and destroys
 * itself at zero. While the local player's root is inside its trigger, the damage glitch overlay
 * is on and glitch sounds play; leaving the trigger or the grenade's destruction turns both off.
 */
using UnityEngine;

public partial class SmokeNade : MonoBehaviour
{
    ParticleSystem smoke;
    public float Nade_Lifetime = 30;
	public bool streams = true;
	public float speed = 50f;
	public float startdelay = 1;
	public string Username;
    public GameObject player;
    GameObject mySource;
    bool isPlaying;
    bool isInSmoke;
    PlayerStats glitchy;
    Vector3 myPos;

    void Start ()
	{
		Username = transform.GetComponent<BulletName> ().Name;
        isPlaying = false;
    }

	void Update ()
	{
		// Nothing else runs during the delay, and the trigger handlers also ignore contacts until
		// it ends.
		if (startdelay > 0) 
		{
			startdelay -= 1f * Time.deltaTime;
			return;
		}
		myPos = gameObject.transform.position;
		Nade_Lifetime -= Time.deltaTime;
        // The sound is started once and the object named SmokeNade_Disperse is then moved to the
        // grenade every frame.
        if (isPlaying == false)
        {
            mySource = GameObject.Find("SmokeNade_Disperse");
            AudioManager.Instance.PlayAtLocationWithPitchVariation("WPN", "SmokeNade_Disperse", 0, myPos, UnityEngine.Random.Range(0.96f, 1.03f), 1, true);
            isPlaying = true;
        }
        mySource.transform.position = myPos;
        // With the defaults (1 s delay, 30 s life) emission stops 23 s after spawn and the grenade
        // is destroyed at 31 s.
        if (Nade_Lifetime< 8)
        {
            AudioManager.Instance.Stop("WPN", "SmokeNade_Disperse");

            ParticleSystem smoke = gameObject.transform.Find("Smoke").GetComponent<ParticleSystem>();
            smoke.emissionRate = 0;

            if (Nade_Lifetime < 0)
        	{
            	Explode();
        	}
        }
        if (isInSmoke == true)
        {
            // Called every frame while the player stays inside.
            AudioManager.Instance.PlayRandomSequenceIn2D("WPN", "SmokeNade_Glitch", 12);
        }
    }

	void OnTriggerEnter(Collider trigger)
	{
		if(startdelay >0)
			return;
		
	    // Matches on the root's tag, so any child collider of the player counts.
	    if(trigger.transform.root.tag == "MyPlayer")
		{
            isInSmoke = true;
            AudioManager.Instance.AttachToPlayer("SmokeNade_Glitch");
            GameMaster.GM.thestats.damageGlitch.enabled = true;
		}
    }

	void OnTriggerExit(Collider trigger)
	{
		if(startdelay >0)
			return;
		
		if (trigger.transform.root.tag == "MyPlayer") 
		{
            isInSmoke = false;
            AudioManager.Instance.Stop("WPN", "SmokeNade_Glitch");
            GameMaster.GM.thestats.damageGlitch.enabled = false;
        }
    }

    /// <summary>
    /// Clears the overlay and glitch sound in case the player is still inside when the grenade
    /// disappears.
    /// </summary>
    void Explode()
    {
        GameMaster.GM.thestats.damageGlitch.enabled = false;
        AudioManager.Instance.Stop("WPN", "SmokeNade_Glitch");
        Destroy(gameObject);
	}
}
