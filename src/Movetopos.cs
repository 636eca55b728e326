/*
 * Moves a Rigidbody toward a goal and back by velocity. While startmove is set, each frame it aims
 * at targetobj's current pose, or at the pose recorded in Start when floaty is set, and drives the
 * body with a velocity proportional to the remaining offset. Within 0.5 units it stops, turns
 * kinematic, flips floaty and clears startmove, so each trip ends by itself and the next one heads
 * the other way. Update and LateUpdate hold the same body, and updatemode picks which of them
 * runs.
 */
using UnityEngine;

public partial class Movetopos : MonoBehaviour
{
	
    public bool startmove;
    public bool floaty;
    public int speed;
    public Transform targetobj;
    public Rigidbody rb;
    public Bobbing bob;
    public MeshCollider[] meshcol;
    private Vector3 startpos, startrot, targetpos, targetrot, totarget;

    public float distance;

    public int updatemode;

    void Start()
    {
        updatemode = Random.Range(1, 2);
        rb = GetComponent<Rigidbody>();
			

        // The start pose is captured once here, and every floaty trip returns to it, so later
        // moves of the object do not change it.
        startpos = transform.position;
        startrot = transform.localEulerAngles;

        targetpos = targetobj.position;
        targetrot = targetobj.localEulerAngles;

        totarget = transform.position - targetpos;
        distance = Vector3.Distance(targetobj.position, transform.position);
    }
    
    void Update()
    {
        if (updatemode != 1) { return; }
        if (startmove == true)
        {
            if (floaty == true)
            {
                targetpos = startpos;
                targetrot = startrot;

                totarget = targetpos - transform.position;
                distance = Vector3.Distance(targetpos, transform.position);
            }
            else
            {

                targetpos = targetobj.position;
                targetrot = targetobj.localEulerAngles;
                totarget = targetpos - transform.position;
                distance = Vector3.Distance(targetpos, transform.position);
            }

            // Velocity is the offset times speed times deltaTime, so it shrinks as the body nears
            // its goal: an offset of (4,0,0), speed 10 and a 0.02 s frame give (0.8,0,0).
            if (distance >= 0.5f)
            {
                if (rb.isKinematic)
                {
                    rb.isKinematic = false;
                }

                rb.velocity = totarget * speed * Time.deltaTime;

                // A Lerp factor of 1 returns targetrot itself, so the rotation is set outright
                // each frame rather than eased.
                transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, targetrot, 1f);
            }
            else
            {
                rb.velocity = Vector3.zero;
                if (rb.isKinematic == false)
                {
                    rb.isKinematic = true;
                }
                // Flipping floaty makes the next trip go the other way: after reaching targetobj,
                // the next goal is the start pose.
                floaty = !floaty;
                startmove = false;
            }
        }
    }

    void LateUpdate()
    {
        if (updatemode != 2) { return; }

        if (startmove == true)
        {
            if (floaty == true)
            {
                targetpos = startpos;
                targetrot = startrot;

                totarget = targetpos - transform.position;
                distance = Vector3.Distance(targetpos, transform.position);
            }
            else
            {

                targetpos = targetobj.position;
                targetrot = targetobj.localEulerAngles;
                totarget = targetpos - transform.position;
                distance = Vector3.Distance(targetpos, transform.position);
            }

            if (distance >= 0.5f)
            {
                if (rb.isKinematic)
                {
                    rb.isKinematic = false;
                }

                rb.velocity = totarget * speed * Time.deltaTime;

                transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, targetrot, 1f);
            }
            else
            {
                rb.velocity = Vector3.zero;
                if (rb.isKinematic == false)
                {
                    rb.isKinematic = true;
                }
                floaty = !floaty;
                startmove = false;
            }
        }
    }
}
