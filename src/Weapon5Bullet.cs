/*
 * Drives a non-bouncing round that deals damage by two routes. Each frame a ray as long as one
 * frame's travel at speed 900 looks ahead for a player collider, and OnCollisionEnter handles
 * direct contacts. Either route damages once through PlayerStats. Every collision ends in Explode,
 * which shows the hit effect and detaches the trail when both are set, then destroys the bullet.
 */
using UnityEngine;

public partial class Weapon5Bullet : MonoBehaviour
{

	public GameObject explosionPrefab;
    public GameObject hitPrefab;
    public bool particlespawn;
	public string Username;
	public bool damagedone;
    public bool survival;
    public bool combo;

	public TrailRenderer trail;

    public float Bullet_Lifetime = 1.5f;
    float damage = 20f;
    float speed = 900f;
    Vector3 direction;

    void Start()
    {
		Username = transform.GetComponent<BulletName>().Name;
		combo = transform.GetComponent<BulletName>().combo;
		survival = transform.GetComponent<BulletName>().survival;

	}

    void Update()
    {
		Bullet_Lifetime -= Time.deltaTime;

		if (Bullet_Lifetime <= 0f)
		{
			Explode();
		}

		Ray ray = new Ray(transform.position, transform.forward);
		RaycastHit hit;
		// Inverting 1 << 4 makes the ray test every layer except 4.
		int layermask = 1 << 4;
		layermask = ~layermask;
		// At 900 units per second and a 1/60-second frame, the ray reaches 15 units.
		if (Physics.Raycast(ray, out hit, Time.deltaTime * speed, layermask))
		{
			direction = ray.direction;
			// Unlike the collision route, this path needs only an Enemy or MyPlayer tag, with no
			// layer-22 check.
			if (hit.collider.tag == "Enemy" && damagedone == false || hit.collider.tag == "MyPlayer" && damagedone == false)
			{

				// Base damage 20 becomes 40 for a collider named 1, and about 13.3 (13 after the
				// int cast) for names above 2.
				int headshotcheck = System.Convert.ToInt32(hit.collider.name);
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

				var hurt = hit.collider.transform.root.gameObject.GetComponent<PlayerStats>();
				if (hurt != null)
				{
                    hurt.combo = combo;
                    hurt.survival = survival;
                    hurt.TakeDamage((int)damage, Username, gameObject.name);

					hurt.AddImpact(ray.direction, damage);
					damagedone = true;
					// A raycast hit ends the bullet only when PlayerStats is found on the target's
					// root.
					hitPrefab.GetComponent<ParticleSystem>().Play();
					GetComponent<Rigidbody>().isKinematic = true;
					Explode();
				}

			}
		}



    }
	void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.tag == "Enemy" && damagedone == false && collision.collider.gameObject.layer == 22 || collision.collider.tag == "MyPlayer" && damagedone == false && collision.collider.gameObject.layer == 22)
		{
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

            var hurt = collision.collider.transform.root.gameObject.GetComponent<PlayerStats>();
			if (hurt != null)
			{
                hurt.combo = combo;
                hurt.survival = survival;
                hurt.TakeDamage((int)damage, Username, gameObject.name);

				hurt.AddImpact(direction, damage);
				damagedone = true;
			}

		}
		// This runs for every collision, whether or not it dealt damage.
		hitPrefab.GetComponent<ParticleSystem>().Play();
		GetComponent<Rigidbody>().isKinematic = true;

		Explode();

	}
    void Explode()
    {
		
		// If either reference is missing, the bullet is simply destroyed with no effect or trail
		// handling.
		if (hitPrefab != null && trail != null)
        {
            hitPrefab.SetActive(true);

			trail.tag = "Todelete";
			trail.autodestruct = true;
			trail.transform.parent = null;
        }
        Destroy(gameObject);
    }
}
