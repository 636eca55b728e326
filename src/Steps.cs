/*
 * Plays the footstep sound when this trigger touches something, at most once per contact and only
 * after moving at least 1 unit since the last step played; any trigger exit re-arms it.
 */
using UnityEngine;

public partial class Steps : MonoBehaviour {
    public bool soundplaying;
    public AudioSource sound;
    private Vector3 oldpos;

	// Use this for initialization
	void Start () {
        sound = GetComponent<AudioSource>();
	}

    void OnTriggerEnter(Collider collision)
    {
      
            if (!soundplaying)
            {
                // oldpos starts at the origin, so the first contact plays unless the object is
                // within 1 unit of it.
                float distance = Vector3.Distance(oldpos, transform.position);
                if (distance >= 1f)
                {
                    sound.Play();
                    soundplaying = true;
                    oldpos = transform.position;
                }
            }
         
    }

    void OnTriggerExit(Collider collision)
    {
       
            // Any exit re-arms, even while another collider still overlaps.
            soundplaying = false;
        
       
    }
}
