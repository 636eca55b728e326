/*
 * Copies scan data from CameraSwitch into the HUD each frame. Each part runs only when its UI
 * field is set. The grapple indicator shows while the grapple gadget can fire and the scanned
 * distance is above 0 and at most 100. The charge slider mirrors Shoot's charge bar, and the
 * detection image turns green when CameraSwitch reports a player and red otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scopescan : MonoBehaviour
{
    public CameraSwitch caminfo;
    public Shoot shootie;
    public MovementGadget gadget;
    public Text nameinfo;
    public Text distanceinfo;
    public Slider stat1;
    public Slider stat2;
    public Slider chargeinfo;
    public Image detection;
    public Image grapplerange;
    public Equipment eq;
    public bool isplayer;
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {

        if(grapplerange != null)
        {
            if (eq.Gadget == "grapple" && gadget.Canfire)
            {

                // A distance of 0 counts as nothing in view, so 100 shows the indicator but 0
                // hides it.
                if (caminfo.distanceinfo <= 100 && caminfo.distanceinfo !=0)
                {
                    // The enabled state is written only when it changes, so the Image is not
                    // touched every frame.
                    if (grapplerange.enabled == false)
                    {
                        grapplerange.enabled = true;
                    }
                }

                else
                {
                    if (grapplerange.enabled == true)
                    {
                        grapplerange.enabled = false;
                    }
                }
            }

            else
            {
                if (grapplerange.enabled == true)
                {
                    grapplerange.enabled = false;
                }
            }
        }

        if (nameinfo != null)
        {
            // Set every frame while the name field exists, so CameraSwitch keeps its scan flag on
            // as long as this HUD is shown.
            caminfo.scanobjects = true;
            nameinfo.text = caminfo.nameinfo;
            distanceinfo.text = caminfo.distanceinfo.ToString();
            stat1.value = caminfo.stat1;
            stat2.value = caminfo.stat2;

        }


        if(chargeinfo !=null)
        {
            chargeinfo.value = shootie.chargebar.value;

            isplayer = caminfo.detectplayer;

            if(isplayer)
            {
                detection.color = Color.green;
            }
            else
            {
                detection.color = Color.red;
            }

        }

    }
}
