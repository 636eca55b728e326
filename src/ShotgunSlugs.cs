/*
 * Moves a fired slug and applies its damage. On start it launches along its own axes, copies the
 * shooter's name, flags and Shoot reference from the parent's BulletName onto its own, and then
 * detaches. Each frame it counts down its lifetime and raycasts ahead by the distance it will
 * cover that frame, so fast slugs register hits between physics steps; OnCollisionEnter handles
 * contacts directly. Both paths share damagedone, so a slug damages a PlayerStats target at most
 * once, and both double damage on high hits against the capsule. Explode releases the trail and
 * destroys the slug.
 */
using UnityEngine;

public partial class ShotgunSlugs : MonoBehaviour
{

    public GameObject explosionPrefab;
    public GameObject hitPrefab;
    public float Bullet_Lifetime = 0.5f;
    public float damage = 25;
    public float speed = 300;
    public string Username;
    public bool damagedone;
    public bool combo, survival;
    public GameObject bulletmesh;
    public TrailRenderer trail;
    public Shoot shootscript;
    public BulletName bulletname;
    private Vector3 direction, center;

    void Start()
    {
        // Velocity is speed along local forward plus sideways terms taken from the rotation
        // quaternion's x and y components, then converted to world space.
        Vector3 force = new Vector3(transform.localRotation.x, transform.localRotation.y, speed);
        GetComponent<Rigidbody>().velocity = transform.TransformDirection(force);
        // The parent must carry BulletName; its values are copied onto this object's own
        // BulletName before the parent link is cut below.
        Username = transform.parent.GetComponent<BulletName>().Name;
        combo = transform.parent.GetComponent<BulletName>().combo;
        survival = transform.parent.GetComponent<BulletName>().survival;
        shootscript = transform.parent.GetComponent<BulletName>().shootscript;
        bulletname = GetComponent<BulletName>();
        bulletname.Name = Username;
        bulletname.combo = combo;
        bulletname.survival = survival;
        bulletname.shootscript = shootscript;
        transform.parent = null;
        // Child objects are found by path, so renaming "Slugs", "Trail/Explosion Hit" or
        // "Explosion Burst" makes these lines throw.
        bulletmesh = transform.Find("Slugs").gameObject;
        hitPrefab = transform.Find("Trail/Explosion Hit").gameObject;
        explosionPrefab = transform.Find("Explosion Burst").gameObject;
        explosionPrefab.SetActive(true);
    }

    void Update()
    {
        // With the default 0.5 s the slug explodes on the first frame where the accumulated
        // deltaTime reaches half a second.
        Bullet_Lifetime -= Time.deltaTime;
        if (Bullet_Lifetime <= 0)
            Explode();
        Ray ray = new Ray(transform.position, transform.forward);

        // 1 << 22 selects layer 22 alone; inverting it makes the ray test every layer except 22.
        int layerMask = 1 << 22;
        layerMask = ~layerMask;
        RaycastHit hit;
        // Ray length equals this frame's travel, e.g. 0.02 s at speed 300 is 6 units.
        if (Physics.Raycast(ray, out hit, Time.deltaTime * speed, layerMask))
        {
            if (hit.collider.tag == "Bullet")
                return;
            // Saved so OnCollisionEnter can push the target along the slug's path; it stays the
            // zero vector if no ray has hit yet.
            direction = ray.direction;

            // && binds tighter than ||, so this means an Enemy or MyPlayer tag, each with
            // damagedone still false.
            if (hit.collider.tag == "Enemy" && damagedone == false || hit.collider.tag == "MyPlayer" && damagedone == false)
            {
                if(shootscript != null)
                {
                    shootscript.hitmark();
                }
                // The hit collider must have a CapsuleCollider, or center is read from null and
                // throws.
                center = hit.collider.GetComponent<CapsuleCollider>().center;
                PlayerStats player = hit.collider.gameObject.GetComponent<PlayerStats>();
                if (player != null)
                {
                    // Local capsule center goes to world space; a hit above it and more than 0.8
                    // units away doubles damage, e.g. 25 becomes 50 before the int cast.
                    center = hit.transform.TransformPoint(center);
                    if (hit.point.y > center.y)
                    {
                        float distance = Vector3.Distance(center, hit.point);
                        if (distance > 0.8f)
                        {
                            damage = damage * 2;
                        }
                    }
                    player.combo = combo;
                    player.survival = survival;
                    player.TakeDamage((int)damage, Username, gameObject.name);
                    player.AddImpact(ray.direction, damage);
                    // damagedone is set only when PlayerStats exists; a tagged collider without it
                    // still triggers hitmark but leaves the slug able to deal damage later.
                    damagedone = true;
                }
            }
        }
    }

    /// <summary>
    /// Mirrors the raycast logic using the first contact point, and uses the direction saved by the
    /// last ray hit.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Enemy" && damagedone == false || collision.collider.tag == "MyPlayer" && damagedone == false)
        {
            if(shootscript != null)
            {
                shootscript.hitmark();
            }
            center = collision.collider.GetComponent<CapsuleCollider>().center;
            PlayerStats player = collision.collider.gameObject.GetComponent<PlayerStats>();
            if (player != null)
            {
                center = collision.transform.TransformPoint(center);
                if (collision.contacts[0].point.y > center.y)
                {
                    float distance = Vector3.Distance(center, collision.contacts[0].point);
                    if (distance > 0.8f)
                    {
                        damage = damage * 2;
                    }
                }
                player.combo = combo;
                player.survival = survival;
                player.TakeDamage((int)damage, Username, gameObject.name);
                player.AddImpact(direction, damage);
                damagedone = true;
            }
        }
        // Contact with another bullet neither plays the hit effect nor explodes.
        if (collision.gameObject.tag == "Bullet")
            return;
        hitPrefab.GetComponent<ParticleSystem>().Play();
        // Making the body kinematic stops physics from moving it further before the destroy takes
        // effect.
        GetComponent<Rigidbody>().isKinematic = true;
        Explode();
    }

    private void Explode()
    {
        // The trail is detached and set to autodestruct so it can fade after the slug is
        // destroyed; if either reference is missing, the trail goes with the slug.
        if(hitPrefab != null && trail != null)
        {
            hitPrefab.SetActive(true);
            trail.tag = "Todelete";
            trail.autodestruct = true;
            trail.transform.parent = null;
        }

        Destroy(gameObject);
    }
}
