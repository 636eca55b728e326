/*
 * Drives a lighter bouncing round, with base damage 10 and speed 500. At Start it takes the
 * shooter data from BulletName. Each frame a forward raycast stores the reflection and the
 * ricochet choice, which later contacts follow. A layer-22 player collider is damaged once, and a
 * scenery contact without ricochet is kicked away and ended by Explode. Its ricochet window is
 * ±0.8, so far more glancing angles ricochet.
 */
using UnityEngine;

public partial class Weapon2Bullet : MonoBehaviour
{
    public GameObject hitPrefab;
    public string Username;
    public Rigidbody rb;
    public bool bounce;
    public bool ricochet;
    public bool damagedone;
    public bool survival;
    public bool combo;

    public GameObject bulletmesh;

    public TrailRenderer trail;

    public float Bullet_Lifetime = 1.5f;
    public float damage = 10f;
    public float speed = 500f;

	public RaycastHit hit;
	public LayerMask layerMask;
	private Vector3 direction, reflectiondir;

    void Start()
    {

		rb = GetComponent<Rigidbody>();

		Username = transform.GetComponent<BulletName>().Name;
		combo = transform.GetComponent<BulletName>().combo;
		survival = transform.GetComponent<BulletName>().survival;
        
		Ray ray = new Ray(transform.position, transform.forward);

		// The casts in Update depend on this single assignment.
		layerMask = (1 << 15) | (1 << 11) | (1 << 25) | (1 << 30);
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
		{
			direction = ray.direction;
			reflectiondir = Vector3.Reflect(ray.direction, hit.normal);

			if (hit.collider.tag == "Map" || hit.collider.tag == "Spawn" || hit.collider.tag == "Hornet" || hit.collider.tag == "Turtle")
			{
				if (transform.tag == "Bullet")
				{
					// For example, direction (0.7, 0, 0.71) against normal (-1, 0, 0) reflects to
					// (-0.7, 0, 0.71). -0.7 is inside ±0.8, so this ricochets. Only reflected
					// components larger than 0.8 in size fail.
					if (hit.normal.x > 0.1 || hit.normal.x < -0.1)
					{
						if (reflectiondir.x < 0.8f && reflectiondir.x > -0.8f)
						{
							bounce = true;
							ricochet = true;
						}
					}
					if (hit.normal.y > 0.1 || hit.normal.y < -0.1)
					{
						if (reflectiondir.y < 0.8f && reflectiondir.y > -0.8f)
						{
							bounce = true;
							ricochet = true;
						}
					}
					if (hit.normal.z > 0.1 || hit.normal.z < -0.1)
					{
						if (reflectiondir.z < 0.8f && reflectiondir.z > -0.8f)
						{
							bounce = true;
							ricochet = true;
						}
					}
					// This runs only while bounce is false, so after the first qualifying frame it
					// never runs again and cannot reset ricochet.
					if (bounce == false && Bullet_Lifetime > 0.1f)
					{
						bounce = true;
						ricochet = false;
					}

				}
			}
		}
    }


    void Update()
    {
		Ray ray = new Ray(transform.position, transform.forward);
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
		{
			direction = ray.direction;
			reflectiondir = Vector3.Reflect(ray.direction, hit.normal);

			if (hit.collider.tag == "Map" || hit.collider.tag == "Spawn" || hit.collider.tag == "Hornet" || hit.collider.tag == "Turtle")
			{
				if (transform.tag == "Bullet")
				{
					if (hit.normal.x > 0.1 || hit.normal.x < -0.1)
					{
						if (reflectiondir.x < 0.8f && reflectiondir.x > -0.8f)
						{
							bounce = true;
							ricochet = true;
						}
					}
					if (hit.normal.y > 0.1 || hit.normal.y < -0.1)
					{
						if (reflectiondir.y < 0.8f && reflectiondir.y > -0.8f)
						{
							bounce = true;
							ricochet = true;
						}
					}
					if (hit.normal.z > 0.1 || hit.normal.z < -0.1)
					{
						if (reflectiondir.z < 0.8f && reflectiondir.z > -0.8f)
						{
							bounce = true;
							ricochet = true;
						}
					}
					if (bounce == false && Bullet_Lifetime > 0.1f)
					{
						bounce = true;
						ricochet = false;
					}

				}
			}
		}

		// This only lowers the lifetime; a value already under 0.1 is left alone.
		if (speed < 50f && Bullet_Lifetime > 0.1f)
		{
			Bullet_Lifetime = 0.1f;
		}

        Bullet_Lifetime -= Time.deltaTime;

        if (Bullet_Lifetime <= 0f)
        {
            Explode();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (hitPrefab != null)
        {
			hitPrefab.transform.LookAt(transform.position + collision.contacts[0].normal);
            hitPrefab.SetActive(true);
            hitPrefab.GetComponent<ParticleSystem>().Play();
        }

		if (ricochet)
		{
			// Starting at 500 and roughly halving (250, 125, 62.5, 31.25), the fourth ricochet
			// brings speed under 50.
			speed = speed / (2f + Time.deltaTime);
			rb.velocity = reflectiondir * speed;
			transform.forward = reflectiondir;
		}

        // Grouped by precedence as: tag Enemy or MyPlayer, with no damage dealt yet, and on layer
        // 22.
        if (collision.collider.tag == "Enemy" && damagedone == false && collision.collider.gameObject.layer == 22 || collision.collider.tag == "MyPlayer" && damagedone == false && collision.collider.gameObject.layer == 22)
        {
            // Collider names must be integer strings. With base damage 10, a name of 1 gives 20,
            // and a name of 3 or more gives about 6.67, truncated to 6 by the cast.
            int headshotcheck = System.Convert.ToInt32(collision.collider.name);
            if (headshotcheck == 1)
            {
                damage = damage * 2;
            }
            if (headshotcheck > 2)
            {
                damage = damage / 1.5f;
            }

            if (transform.GetComponent<BulletName>().shootscript != null)
            {
                transform.GetComponent<BulletName>().shootscript.hitmark();
            }

            // PlayerStats is found on the root, so any layer-22 child collider reaches it. The
            // ricochet, combo and survival flags are set before TakeDamage is called.
            var hurt = collision.collider.transform.root.gameObject.GetComponent<PlayerStats>();
            if (hurt != null)
            {
				hurt.ricochet = ricochet;
                hurt.combo = combo;
                hurt.survival = survival;
                hurt.TakeDamage((int)damage, Username, gameObject.name);

                hurt.AddImpact(direction, damage);
                damagedone = true;
                if (hurt.currentShield <= 0)
                {
                    if (hitPrefab != null)
                    {
                        hitPrefab.GetComponent<ParticleSystem>().Play();
                    }
                    GetComponent<Rigidbody>().isKinematic = true;
                    Explode();
                }
            }

        }
		
        if (ricochet == false)
        {

            // A contact tagged Enemy or MyPlayer, or on layer 22, skips this path; only other
            // surfaces get the short kick and the delayed Explode.
            if (collision.collider.tag != "Enemy" && collision.collider.tag != "MyPlayer" && collision.collider.gameObject.layer != 22)
            {
                
                rb.velocity = reflectiondir * 10f;
                transform.forward = reflectiondir;
                Invoke("Explode", 0.2f);

            }

        }


    }

    void Explode()
    {
		if (trail != null)
        {
            
			// Unparenting keeps the trail alive after Destroy removes the bullet; it is tagged
			// Todelete and set to autodestruct.
			trail.tag = "Todelete";
			trail.autodestruct = true;
			trail.transform.parent = null;
        }
        Destroy(gameObject);
    }
}
