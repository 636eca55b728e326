/*
 * Fires one instant railgun shot when the object spawns and then fades its beam out. Start copies
 * the shooter's name, gear, mode flags and charge time from the BulletName on the same object,
 * then scales the damage by the charge time. kill draws the beam and casts one ray along the
 * object's forward direction. The nearest player hit-zone collider takes the damage, and any
 * Turret_core it crosses loses health. Update then fades the beam material each frame and destroys
 * the object once the fade value runs low.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class Railgun_Bullet : MonoBehaviour
{
    public string Username;
    public float speed;
    public bool survival;
    public bool combo;
    /// <summary>
    /// Set after the first player takes damage, so only the nearest qualifying collider along the
    /// sorted ray deals damage.
    /// </summary>
    public bool damagedone;

    private LineRenderer lineRenderer;
    /// <summary>
    /// Drops by 2 per second from 1, so the beam lasts about (1 - 0.08) / 2 = 0.46 seconds before
    /// Explode removes it.
    /// </summary>
    private float fade = 1f;
    private Vector3 destination, direction;
    private Color finalValue;

    public Transform origin;

    public GameObject gear;

    public bool explode;

    public float damage = 30f;

    public Material mat;

    public BulletName bulletstuff;

    public float chargetime;

	// Use this for initialization
	void Start ()
    {
        print(transform.rotation);
        lineRenderer = GetComponent<LineRenderer>();
        mat = lineRenderer.material;
        lineRenderer.widthMultiplier = 0.2f;

        bulletstuff = transform.GetComponent<BulletName>();

        Username = bulletstuff.Name;
        gear = bulletstuff.shootscript.Gear;

        combo = bulletstuff.combo;
        survival = bulletstuff.survival;
        chargetime = bulletstuff.chargetime;

        origin = transform;
        destination = transform.position + transform.forward * 10000;
        
        // Must run before kill, which reads the scaled value. For example, a charge time of 0.5
        // turns the base 30 into 15.
        damage = damage * chargetime;
        kill();
    }

    void kill()
    {
        gear.GetComponentInChildren<Railgun>().Open = true;

        lineRenderer.SetPosition(0, origin.position);
        lineRenderer.SetPosition(1, destination);

        Ray ray = new Ray(transform.position, transform.forward);
        Vector3 myray = transform.forward * 10000;
        
        Debug.DrawRay(transform.position, myray, Color.red);

        RaycastHit[] hits;
        // 1 << 2 is 4, the bit for Unity's built-in Ignore Raycast layer. Inverting it lets the
        // ray hit every other layer.
        int layerMask = 1 << 2;
        layerMask = ~layerMask;

        // RaycastAll returns hits in no guaranteed order, so they are sorted nearest first and the
        // nearest player takes the damage.
        hits = Physics.RaycastAll(ray, Mathf.Infinity, layerMask);
        System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));

        direction = ray.direction;
        for (int i = 0; i < hits.Length; i++)
        {
            RaycastHit hit = hits[i];

            // && binds tighter than ||, so either an Enemy or a MyPlayer tag qualifies, each only
            // on layer 22 and only while no damage has been done yet.
            if (hit.collider.tag == "Enemy" && damagedone == false && hit.collider.gameObject.layer == 22 || hit.collider.tag=="MyPlayer" && damagedone == false && hit.collider.gameObject.layer == 22)
            {
                // The hit zone's collider is named by its number, as the other rounds read it.
                int hitzone = System.Convert.ToInt32(hit.collider.name);
                // Zone 1 doubles the damage, zones above 2 divide it by 1.5, and zone 2 leaves it
                // unchanged. At full charge 30 becomes 60 in zone 1 or 20 in zone 3.
                if(hitzone == 1)
                {
                    damage *= 2;
                }

                if(hitzone > 2)
                {
                    damage /= 1.5f;
                }

                transform.GetComponent<BulletName>().shootscript.hitmark();
                PlayerStats hurt = hit.collider.transform.root.gameObject.GetComponent<PlayerStats>();
                
                if (hurt != null)
                {
                    hurt.combo = combo;
                    hurt.survival = survival;

                    // The float damage is truncated to an int for TakeDamage, while AddImpact gets
                    // the unrounded value.
                    hurt.TakeDamage((int)damage, Username, gameObject.name);
                    hurt.AddImpact(ray.direction, damage);
                    damagedone = true;

                }


            }

            // Checked for every hit, apart from damagedone, so a ray through a player still
            // reaches a turret core behind it. The 200 is not scaled by charge.
            if (hit.collider.name == "Turret_core")
            {
                hit.collider.transform.root.GetComponent<Turret_Core>().killer = Username;
                hit.collider.transform.root.GetComponent<Turret_Core>().Health -= 200f;                
            }

        }

    }

  	
    // Update is called once per frame
    public void Update ()
    {
        if (fade <= .08f)

        {
            Explode();

        }

        else

        {
            fade = fade - 2f * Time.deltaTime;
            // Multiplying the whole color scales all four channels, alpha included, so the beam
            // dims and turns transparent together.
            finalValue = new Color(1f, 0.92f, 0.016f, 2f) * fade;

            mat.SetColor("_Color", finalValue);
        }
	}


    public void Explode ()
    {
        print(transform.rotation);

        Destroy(gameObject);
    }
}
