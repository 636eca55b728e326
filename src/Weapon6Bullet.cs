using UnityEngine;

public partial class Weapon6Bullet : MonoBehaviour {

	public float Bullet_Lifetime = 0.5f;
	public float damage = 10;
	public float speed = 300f;
	public GameObject explosionPrefab = null;
	public GameObject hitPrefab = null;
	public string Username;
	public bool damagedone = false;
	public bool combo;
	public bool survival;
	public GameObject bulletmesh;
	public TrailRenderer trail;
	private Vector3 direction;

	// Use this for initialization
	void Start () {
		bulletmesh = transform.Find ("Slugs").gameObject;
		hitPrefab = transform.Find ("Trail/Explosion Hit").gameObject;
		explosionPrefab = transform.Find ("Explosion Burst").gameObject;
		explosionPrefab.SetActive(true);
		Username = transform.GetComponent<BulletName>().Name;
		combo = transform.GetComponent<BulletName>().combo;
		survival = transform.GetComponent<BulletName>().survival;
	}

	void Update () {

		//the life of the projectile
		Bullet_Lifetime -= Time.deltaTime;

		if (Bullet_Lifetime <= 0) {
			Explode ();
		}

		//casting a ray to find what the projectile has hit
		Ray ray = new Ray(transform.position, transform.forward);
		RaycastHit hit;

		//we move along the casted ray while doing a raycast for the direction the bullet is going towards.
		//this allows us to make sure we always move where we hit
		int layerMask = 1 << 4;
		layerMask = ~layerMask;
		// Ray length is this frame's travel, e.g. 300 * 0.016 s = 4.8 units.
		if(Physics.Raycast(ray, out hit, Time.deltaTime * speed, layerMask)) {

			//we only want enemies with a collider of function only as a hitbox and not physics. we do .tag
			if(hit.collider.tag == "Bullet")
			{
				return;
			}


			// Stored so OnCollisionEnter can pass the same direction to AddImpact.
			direction = ray.direction;

			// damagedone keeps one bullet from damaging more than once.
			if ((hit.collider.tag == "Enemy" && !damagedone) || (hit.collider.tag == "MyPlayer" && !damagedone)) {
				// Hitbox collider names must be integers; Convert.ToInt32 throws on any other
				// name.
				int hitzone = System.Convert.ToInt32(hit.collider.name);

				// Zone 1 doubles damage (10 -> 20), zone 2 keeps it, zones above 2 divide by 1.5
				// (10 -> 6.67).
				if (hitzone == 1) {damage = damage * 2;}

				if (hitzone > 2) {damage = damage / 1.5f;}
				if(transform.GetComponent<BulletName>().shootscript != null)
					transform.GetComponent<BulletName>().shootscript.hitmark();
				

				PlayerStats thePlayerStats = hit.collider.transform.root.gameObject.GetComponent<PlayerStats>();

				if(thePlayerStats != null) {

					thePlayerStats.combo = combo;
					thePlayerStats.survival = survival;
					// The int cast truncates, so 6.67 deals 6.
					thePlayerStats.TakeDamage((int)damage, Username, gameObject.name);//sets the amount of damage taken from that collider
					thePlayerStats.AddImpact(ray.direction, damage);
					damagedone = true;

					hitPrefab.GetComponent<ParticleSystem>().Play ();
					GetComponent<Rigidbody>().isKinematic = true;
					Explode ();
				}
			}
		}
	}

	void OnCollisionEnter(Collision collision) {

		// Only hitbox colliders on layer 22 deal damage here.
		if((collision.collider.tag == "Enemy" && !damagedone && collision.collider.gameObject.layer == 22) || (collision.collider.tag == "MyPlayer" && !damagedone && collision.collider.gameObject.layer == 22)) {
			int hitzone = System.Convert.ToInt32(collision.collider.name);

			if (hitzone == 1) {damage = damage * 2;}

			if (hitzone > 2) {damage = damage / 1.5f;}
            
			if(transform.GetComponent<BulletName>().shootscript != null)
					transform.GetComponent<BulletName>().shootscript.hitmark();

			PlayerStats thePlayerStats = collision.collider.transform.root.gameObject.GetComponent<PlayerStats>();

			if(thePlayerStats != null) {
				thePlayerStats.combo = combo;
				thePlayerStats.survival = survival;
				thePlayerStats.TakeDamage((int)damage, Username, gameObject.name);//sets the amount of damage taken from that collider
				thePlayerStats.AddImpact(direction, damage);
				damagedone = true;
			}
		}
			// These steps run on every collision, whether or not damage was dealt.
			hitPrefab.GetComponent<ParticleSystem>().Play ();
			GetComponent<Rigidbody>().isKinematic = true;
			Explode ();
	}


		void Explode(){
		// The trail is unparented before Destroy so it outlives the bullet.
		if(hitPrefab != null && trail != null){
			hitPrefab.SetActive(true);
			trail.tag = "Todelete";
			trail.autodestruct = true;
			trail.transform.parent = null;
		}
			Destroy (gameObject);
	}
}
