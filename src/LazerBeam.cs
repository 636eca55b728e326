/*
 * Runs a laser trap. A forward ray on a fixed layer mask sets the beam length and the drawn line,
 * and damages the local player once per cast. A countdown in Update fires the ray again: after 1
 * second when the hit is within 50 units, or after 5 seconds with the beam hidden when the hit is
 * farther.
 */
using UnityEngine;

public partial class LazerBeam : MonoBehaviour 
{
    public GameObject beamStart;
    public GameObject beamEnd;
    public GameObject beam;
    public Transform Lazer;
    public LineRenderer line;
    public RaycastHit hit;
    public LayerMask layerMask;
    public float beamEndOffset = 1.0f; //How far from the raycast hit point the end effect is positioned
    public float textureScrollSpeed = 8.0f; //How fast the texture scrolls along the beam
    public float textureLengthScale = 3.0f; //Length of the beam texture
    public bool damagedone = false;
    public bool on = false;
    public float distance;
    private float dps = 1.0f;
    private int damage = 10;
    private Vector3 end;

    void Start()
    {
        // Combines layers 10, 15, 16, 18, 20 and 22 into one mask.
        layerMask = (1 << 10) | (1 << 15) | (1 << 16) | (1 << 18) | (1 << 20) | (1 << 22);
        line.positionCount = 2;
    }

    void Awake()
    {
        // Awake runs before Start, so this first cast happens before Start sets layerMask and
        // positionCount.
        FIRINGMAHLAZAH();
    }

    // Update is called once per frame
    void Update()
    {
        // beamEnd is placed along its parent's local z at the last cast's distance, and the line
        // is redrawn between start and end every frame.
        beamEnd.transform.localPosition = new Vector3(0, 0, distance);

        //Set the line renderer position
        Vector3 startPosition = beamStart.transform.position;
        Vector3 endPosition = beamEnd.transform.position;
        line.SetPosition(0, startPosition);
        line.SetPosition(1, endPosition);

        // The countdown runs while dps is positive and fires a new cast when it reaches zero. A
        // cast that hits nothing leaves dps at or below zero with on set, so this condition still
        // holds and the cast repeats every frame.
        if (dps > 0 || (on && dps <= 0)) //turn on off laser timer
        {
            dps -= Time.deltaTime;

            if (dps <= 0)
            {
                if (damagedone)
                {
                    // Clearing damagedone before each new cast allows one more hit, so a player
                    // who stays in a near beam takes 10 damage about once per second.
                    damagedone = false;
                }
                on = false;
                FIRINGMAHLAZAH();
            }
        }
    }

    public void FIRINGMAHLAZAH()
    {
        on = true;
        Ray ray = new Ray(transform.position, transform.forward);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
        {
            if (hit.distance < 50)
            {
                if (!Lazer.gameObject.activeSelf)
                {
                    Lazer.gameObject.SetActive(true);
                }

                // The end effect sits beamEndOffset units short of the hit point, measured back
                // along the ray.
                end = hit.point - (ray.direction * beamEndOffset);
                distance = Vector3.Distance(beamStart.transform.position, end);

                // The texture repeats once per textureLengthScale units, so a 12-unit hit gives a
                // scale of 4. The offset scrolls only when a cast runs, not every frame.
                line.sharedMaterial.mainTextureScale = new Vector2(hit.distance / textureLengthScale, 1);
                line.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * textureScrollSpeed, 0);

                if (hit.collider.transform.root.gameObject.tag == "MyPlayer" && !damagedone)
                {
                    // Only the copy whose MyPlayer_Control reports Identity takes damage, so each
                    // client damages only its own player.
                    if (hit.collider.transform.root.gameObject.GetComponent<MyPlayer_Control>().Identity)
                    {
                        hit.collider.transform.root.gameObject.GetComponent<PlayerStats>().TakeDamage(damage, "Map", "Lazerbeam");
                        damagedone = true;
                    }
                }
                dps = 1.0f;
            }
            else
            {
                distance = 0;

                if (Lazer.gameObject.activeSelf)
                {
                    Lazer.gameObject.SetActive(false);
                }
                dps = 5.0f;
            }
        }
    }
}
