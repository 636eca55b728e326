/*
 * Runs a free-flying spectator camera. Pressing O schedules Onme or Offme two seconds later, and
 * the camera is also switched off automatically once the round timer runs out. Onme hides the
 * player, shows the camera and frees the rigidbody; Offme reverses this and arms the respawn.
 * While the camera is on, LateUpdate pushes the rigidbody with forces along the view. After a
 * click on an object, or cycling GameMaster's players with POV, it instead follows that target and
 * orbits it. Status.inescape, flipped by Escape here, blocks the toggle and all flying input.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class SpectateCam : NetworkBehaviour {
    public GameObject specCam;

    public Rigidbody rbody;

    public MyPlayer_Control playercontrol;
    public PlayerStats playerstat;
    public AudioListener Listener;

    public Status stat;


    public Transform target;

    public int players;
    private float rotationUD;
    private float rotationLR;

    private float rotationy;
    private float rotationx;
    private float speed = 500;
    private float defaultspeed = 500;
    private float Z;
    private float X;
    private float Y;
    public bool on;
    private float mouseSensitivity = 5f;
    private bool invertY = true;
    private float currentdistance = 20f;
    private Vector3 offset;
    private Vector3 theforce;


    public bool camon;
    public bool clamp = true;
    public bool spectate;

    public LayerMask layerMask;
    public RaycastHit hit;
    public Camera thiscam;
    private void Start()
    {
        // Layers 22, 15 and 13; clicks select only colliders on these layers.
        layerMask = (1<<22)+(1<<15)+(1<<13);
    }
    void LateUpdate()
    {
        // cancel invoke to prevent spamming
        if (Input.GetKeyDown(KeyCode.O) && GameMaster.GM.namecamstuff.activeSelf == false || on && GameMaster.GM.roundTimer <= 1f && GameMaster.GM.gamemodeon == true)
        {
            if (!on)
            {
                if (stat.inescape == false)
                {
                    // CancelInvoke drops a pending Onme or Offme, so two presses within 2 s leave
                    // only the last request; on flips now, while camon changes only when the
                    // invoke runs.
                    CancelInvoke();
                    Invoke("Onme", 2f);
                    on = true;
                }


            }
            else
            {
                if (stat.inescape == false)
                {
                    CancelInvoke();
                    Invoke("Offme", 2f);
                    on = false;
                }


            }
        }

        if (camon)
        {
            if (Input.GetButtonDown("Fire1"))
            {
                // Ray through the centre of the screen.
                Ray ray = thiscam.ViewportPointToRay(new Vector3(0.5F, 0.5F, 0));
              
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
                {
                    // For enemies the root transform is followed, so the whole character is
                    // tracked rather than the part whose collider was hit.
                    if (hit.transform.root.tag == "Enemy")
                    {
                        spectate = true;

                        // Stored negative because it becomes the camera's local z behind the
                        // pivot: a hit 30 units away gives local z -30.
                        currentdistance = -hit.distance;
                        offset = transform.position - hit.transform.root.position;
                        target = hit.transform.root;
                    }
                    else
                    {
                        spectate = true;

                        currentdistance = -hit.distance;
                        offset = transform.position - hit.transform.position;
                        target = hit.transform;
                    }

                    // The sphere collider stays off while following; Fire2 turns it back on.
                    GetComponent<SphereCollider>().enabled = false;

                }
            }
            if (Input.GetButtonDown("Fire2"))
            {
                spectate = false;
                target = null;
                GetComponent<SphereCollider>().enabled = true;
            }
            // Index 0 is skipped, because the counter wraps to 1. Example with 3 entries: 1, 2,
            // then 3 wraps to 1. Count must exceed 1 so that index 1 exists.
            if (Input.GetButtonDown("POV" ) && GameMaster.GM.players.Count >1){
                players++;
              if (players >= GameMaster.GM.players.Count)
                {
                    players = 1;
                }
                target = GameMaster.GM.players[players];
                spectate = true;
                currentdistance = -Vector3.Distance(transform.position, target.position);
                offset = transform.position - target.position;
            }
            // Keeps the camera within ±1300 on x and z and between 5 and 1300 in height; L turns
            // the limit off.
            if (clamp == true)
            {
                Vector3 trans = transform.position;
                trans.x = Mathf.Clamp(trans.x, -1300f, 1300);
                trans.z = Mathf.Clamp(trans.z, -1300f, 1300);
                trans.y = Mathf.Clamp(trans.y, 5f, 1300f);
                transform.position = trans;
            }
            // Escape flips the flag shared through Status, pausing all input below and blocking
            // the O toggle.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                stat.inescape = !stat.inescape;
            }
          if (stat.inescape == false)
            { 
            if (Input.GetKeyDown(KeyCode.I))
            {
                invertY = !invertY;
            }
            if (Input.GetKeyDown(KeyCode.L))
            {
                clamp = !clamp;
            }
            // invertY starts true, so by default the subtracting branch runs. Lerp with t = 1
            // returns its target, so rotationx and rotationy just equal the accumulated values.
            if (!invertY)
            {
                rotationLR += (Input.GetAxis("Mouse X") / 2) * mouseSensitivity;
                rotationUD += (Input.GetAxis("Mouse Y") / 2) * mouseSensitivity;
                rotationx = Mathf.Lerp(rotationx, rotationLR, 1f);
                rotationy = Mathf.Lerp(rotationy, rotationUD, 1f);
            }
            else
            {
                rotationLR += (Input.GetAxis("Mouse X") / 2) * mouseSensitivity;
                rotationUD -= (Input.GetAxis("Mouse Y") / 2) * mouseSensitivity;
                rotationx = Mathf.Lerp(rotationx, rotationLR, 1f);
                rotationy = Mathf.Lerp(rotationy, rotationUD, 1f);

            }

            // Speed changes only on press and release: Run gives 1500 and Crouch gives 100, and
            // releasing either restores 500 even if the other is still held.
            if (Input.GetButtonDown("Run"))
            {
                speed = defaultspeed * 3;
            }
            if (Input.GetButtonUp("Run"))
            {
                speed = defaultspeed;
            }

            if (Input.GetButtonDown("Crouch"))
            {
                speed = defaultspeed / 5;
            }
            if (Input.GetButtonUp("Crouch"))
            {
                speed = defaultspeed;
            }

           

            if (Input.GetAxis("Vertical") != 0)
            {
                Z = speed * Input.GetAxis("Vertical");
            }
            if ((Input.GetAxis("Vertical") == 0))
            {
                Z = 0;
            }

            if (Input.GetAxis("Horizontal") != 0)
            {
                X = speed * Input.GetAxis("Horizontal");
            }
            if ((Input.GetAxis("Horizontal") == 0))
            {
                X = 0;
            }

            // Jump and Guard give half the speed up or down, 250 at the default speed; releasing
            // either sets it to zero.
            if (Input.GetButtonDown("Jump"))
            {
                Y = speed / 2;
            }
            if (Input.GetButtonUp("Jump"))
            {
                Y = 0;
            }
            if (Input.GetButtonDown("Guard"))
            {
                Y = -speed / 2;
            }
            if (Input.GetButtonUp("Guard"))
            {
                Y = 0;
            }
            // The pivot moves 6×deltaTime of the way to the target each frame, about 10% at 60
            // fps. Horizontal, Jump and Guard turn the pivot by value/500, one degree per frame at
            // full axis and default speed. Mouse rotation keeps accumulating unused here, so
            // leaving follow mode snaps to it.
            if (spectate)
            {
                if (target != null)
                {
                    if (Input.GetAxis("Vertical") != 0)
                    {
                        currentdistance += (Input.GetAxis("Vertical")/10);
                    }

                    transform.position = Vector3.Lerp(transform.position, target.position, 6 * Time.deltaTime);
                    specCam.transform.localPosition = new Vector3(0,0,currentdistance);

                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x + Y / 500f, transform.localEulerAngles.y + (X / 500f)*-1f, 0);
                }
                else
                {
                    // The target is gone: this lerp runs once, and from the next frame the
                    // free-flight branch zeroes the local position outright.
                    spectate = false;

                    specCam.transform.localPosition = Vector3.Lerp(specCam.transform.localPosition, Vector3.zero, 6 * Time.deltaTime);
                }


            }
            else
            {

                if (specCam.transform.localPosition != Vector3.zero)
                {
                    specCam.transform.localPosition = Vector3.zero;
                    
                }
                // The force is built in camera space and rotated into world space, so forward
                // pushes wherever the camera looks, including up or down.
                transform.localRotation = Quaternion.Euler(rotationy, rotationx, 0);
                theforce = new Vector3(X, Y, Z);
                theforce = (transform.rotation * theforce);
                rbody.AddForce(theforce);
            }
        }
        }
    }
    /// <summary>
    /// Runs 2 s after the toggle. Cursor.lockState is assigned twice, and the later Confined value
    /// is the one kept.
    /// </summary>
    public void Onme()
    {
        print("hi");
        playercontrol.CallCmdmakeinvis();
        specCam.SetActive(true);

        rbody.isKinematic = false;
        camon = true;


        

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = false;
        if (GameMaster.GM.theWatchers != null)
        {
            GameMaster.GM.watchersOn();
        }
    }

    public void Offme()
    {
        camon = false;
        // Arms respawn on the player controller with a 2 s timer.
        playercontrol.spawntimer = 2f;
        playercontrol.canspawn = true;
        specCam.SetActive(false);
        // Keeps yaw but clears pitch and roll, and makes the rigidbody kinematic so forces no
        // longer move it.
        transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
        rbody.isKinematic = true;
        if (GameMaster.GM.theWatchers != null)
        {
            GameMaster.GM.watchersOff();
        }


    }
}
