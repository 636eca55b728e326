/*
 * Shows and hides a sprite marker and an optional child info object. A non-detailed marker turns
 * on once when the target comes within the far range and once more within the close range, and
 * each time it is hidden again offtimer seconds later through Invoke. A detailed marker starts on,
 * is toggled with the Melee button while its mesh is visible, and hides when that mesh leaves
 * view. While active, the marker copies the target's rotation and grows with distance.
 */
using UnityEngine;

public class IndicatorUI : MonoBehaviour 
{
    public Transform target;
    public int offtimer;

    public bool activate = false;

    public bool dontscale;
    public float distance;
    public float detectionrangefar;
    public float detectionrangeclose;
    public bool faractivated;
    public bool closeactivated;
    public bool rangefound;
    public float startsize;

    public MeshRenderer mrender;
    public SpriteRenderer graphics;
    public Transform info;

    public bool stayon;
    public bool noinfo;
    public bool detailedinfo;

    public bool stayoff;

	// Use this for initialization
	void Start () 
    {
        // The x scale at start is the base size for the distance scaling in Update.
        startsize = transform.localScale.x;

        if (detailedinfo)
        {
            turnmeon();
            // offoff sets stayoff, so after its first timeout a detailed marker stays hidden until
            // Melee turns it back on.
            Invoke("offoff", offtimer);
        }
        else
        {
            graphics = GetComponent<SpriteRenderer>();

            // The first child, if any, becomes the info object and noinfo is cleared. With no
            // child, noinfo keeps its inspector value.
            if (transform.childCount>0)
            {
                noinfo = false;
                info = transform.GetChild(0);
            }

            off();
        }
	}

    void Update()
    {
        if (GameMaster._GM == null)
            return;

        if (detailedinfo && mrender.isVisible)
        {
            // Hiding sets stayoff and cancels pending Invoke calls, so a queued off or offoff
            // won't fire later. Showing clears stayoff.
            if(Input.GetButtonDown("Melee"))
            {
                if (activate)
                {
                    stayoff = true;
                    CancelInvoke();
                    off();
                }
                else
                {
                    stayoff = false;
                    turnmeon();                    
                }
            }
        }

        if (!stayon && !detailedinfo)
        {
            // The distance != 0 check skips frames before distance is first computed. The distance
            // tested here is last frame's value, because it is recomputed further down. Each range
            // fires only once per flag, so a target moving from 30 to 5 units away, with ranges 25
            // and 10, shows the marker twice.
            if (distance < detectionrangefar && distance != 0 && faractivated == false)
            {
                turnmeon();
                faractivated = true;
            }

            if (distance < detectionrangeclose && distance != 0 && closeactivated == false)
            {
                turnmeon();
                closeactivated = true;
            }
        }

        if (mrender != null)
        {
            // When the mesh is off-screen the method returns early, so there is no distance,
            // rotation or scale update that frame.
            if (!mrender.isVisible)
            {
                if (!stayoff && detailedinfo && info.gameObject.activeSelf && activate)
                {
                    off();
                }
                return;
            }
            else
            {
                if (!stayoff && detailedinfo && !info.gameObject.activeSelf && !activate)
                {
                    turnmeon();
                }
            }
        }

        if (target == null && GameMaster.GM.player != null)
        {
            // Without an assigned target, the player's CameraSwitch camera child is used. If there
            // is no player yet, the frame is skipped.
            target = GameMaster.GM.player.transform.GetComponent<CameraSwitch>().Camchild.transform;
        }
        else if (target == null)
        {
            return;
        }

        // rangefound freezes distance at its last value.
        if (!rangefound)
        {
            distance = Vector3.Distance(target.position, transform.position);
        }

        if (!activate)
            return;

        transform.rotation = target.transform.rotation;

        if (!dontscale)
        {
            // With startsize 1 at a distance of 60 the scale is 3. Below 20 units the clamp holds
            // the scale at startsize, and 100 is the cap.
            float scaleD = startsize * (distance / 20);
            scaleD = Mathf.Clamp(scaleD, startsize, 100);
            transform.localScale = new Vector3(scaleD, scaleD, scaleD);
        }
    }

    void turnmeon()
    {
        graphics.enabled = true;
        if (!noinfo)
        {
            info.gameObject.SetActive(true);
        }
        activate = true;

        // Each turnmeon queues its own off call, which hides the marker offtimer seconds later
        // unless stayon is set.
        Invoke("off", offtimer);
    }

    public void off()
    {
        // stayon keeps the marker visible against off. offoff does not check it.
        if (stayon)
            return;

        graphics.enabled = false;
        if (!noinfo)
        {
            info.gameObject.SetActive(false);
        }
        activate = false;
    }

    public void offoff()
    {
        stayoff = true;
        graphics.enabled = false;
        if (!noinfo)
        {
            info.gameObject.SetActive(false);
        }
        activate = false;
    }
}
