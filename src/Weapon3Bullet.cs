/*
 * Drives a grappling projectile fired by the player object named in BulletName. A scenery hit
 * fixes a target point and reels the owner toward it. A hit on another player pulls the owner
 * toward that player, and through MoveTowardsTarget2 pulls that player toward the owner, while the
 * bullet snaps to the hooked player each frame. Both movers share reelincheck and stuck. Update
 * calls Explode on timeout, on arrival within 2 units, or on focus or guard for a MyPlayer-tagged
 * owner, and the movers shorten the lifetime on a stall. Explode restores gravity and clears
 * Status.hooked before destroying the bullet.
 */
using UnityEngine;

public partial class Weapon3Bullet : MonoBehaviour
{
	
	public float reelincheck;
	public float stuck;

	private GameObject Player;

	private CharacterController _characterController;
	public Player_Controller playercc;
	public Status stat;
	public float moveSpeed = 50f;

	public bool playerContact;

	public float speed = 200f;
	public AudioClip hookimpact;
	public AudioClip grapplereel;
	public bool hooked;
	public float dist;
	public string pName;
    public bool localplayer;
    private GameObject hitPrefab;

    private GameObject hitplayer;

	private CharacterController hitplayercc;
	private Player_Controller hitplayerc;

	private bool enemyContact;
	private Vector3 Targetpoint, Targetpoint2;

	private BulletName bname;

    /// <summary>
    /// An unhooked shot lasts 0.2 seconds; any hook resets this to 3 seconds.
    /// </summary>
    private float Bullet_Lifetime = 0.2f;

	// Use this for initialization
	void Start()
	{
        hitPrefab = transform.Find("Explosion Hit").gameObject;

        bname = GetComponent<BulletName>();
		pName = bname.Name;
		Player = bname.playerobject;
        // The owner must carry a NetworkIdentity. localplayer decides whether Explode and the
        // scenery hook change the owner's gravity.
        localplayer = Player.GetComponent<UnityEngine.Networking.NetworkIdentity>().isLocalPlayer;

		_characterController = Player.GetComponent<CharacterController>();
		stat = Player.gameObject.GetComponent<Status>();
		playercc = Player.GetComponent<Player_Controller>();


	}

	// Update is called once per frame
	void Update()
	{

		Bullet_Lifetime -= Time.deltaTime;

		if (playerContact == true)
		{

			// With a player hooked, the target follows that player each frame. Otherwise
			// Targetpoint stays the fixed contact point, or the hooked player's last position once
			// MoveTowardsTarget2 has cleared enemyContact.
			if (enemyContact)
			{
				Targetpoint = hitplayer.transform.position;
				MoveTowardsTarget(Targetpoint); 
			}
			else
			{
				MoveTowardsTarget(Targetpoint);
			}
		}

		// && binds before ||. Expiry, arrival within 2 units once hooked, or focus or guard on a
		// MyPlayer-tagged owner each ends the hook.
		if (Bullet_Lifetime <= 0 || dist <= 2f && hooked == true || stat.focus && stat.gameObject.tag == "MyPlayer" || stat.guard && stat.gameObject.tag == "MyPlayer")
        {
			Explode();
        }

        // hitplayer is never cleared, so the bullet stays on the hooked player until it is
        // destroyed.
        if (hitplayer != null)
        {
            transform.position = hitplayer.transform.position;
        }

        if (enemyContact)
        {
            Targetpoint2 = Player.transform.position;
            MoveTowardsTarget2(Targetpoint2);
        }

    }

    void OnCollisionEnter(Collision collision)
	{
		transform.Find("Particles").gameObject.SetActive(false);

		// Contacts whose root has the owner's name are ignored.
		if (collision.transform.root.gameObject.name != pName)
		{

			if (collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "MyPlayer")
			{
				hitplayer = collision.transform.root.gameObject;

				hitplayercc = collision.transform.root.gameObject.GetComponent<CharacterController>();
				hitplayerc = collision.transform.root.gameObject.GetComponent<Player_Controller>();

				// Player hook: the target loses gravity, the life resets to 3 seconds, and the
				// SphereCollider is switched off.
				stat.hooked = true;

				enemyContact = true;
				if (hitplayerc != null)
				{
					hitplayerc.gravity = false;
					playercc.jump = true;
					print(playercc.jump);
				}

				hooked = true;
				GetComponent<AudioSource>().PlayOneShot(hookimpact);
				GetComponent<AudioSource>().PlayOneShot(grapplereel);
				Bullet_Lifetime = 3f;
				playerContact = true;
				if (playercc != null)
				{
					playercc.gravity = false;
					playercc.jump = true;
					print(playercc.jump);
				}
				transform.GetComponent<SphereCollider>().enabled = false;
			}


			// For any of these tags the body turns kinematic and stat.hooked is set. The contact
			// point, the 3-second life and the gravity change apply only when this object is
			// tagged Bullet.
			if (collision.gameObject.tag == "Map" || collision.gameObject.tag == "Spawn" || collision.gameObject.tag == "Hornet" || collision.gameObject.tag == "Turtle" || collision.gameObject.tag == "MovingRocks")
			{
				GetComponent<Rigidbody>().isKinematic = true;
				hooked = true;
				stat.hooked = true;
				if (gameObject.tag == "Bullet")
				{
                    hitPrefab.SetActive(true);
                    hitPrefab.transform.LookAt(transform.position + collision.contacts[0].normal);
                    hitPrefab.GetComponent<ParticleSystem>().Play();

                    ContactPoint contact = collision.contacts[0];
					GetComponent<AudioSource>().PlayOneShot(hookimpact);
					GetComponent<AudioSource>().PlayOneShot(grapplereel);
					Targetpoint = contact.point;
					Bullet_Lifetime = 3f;
					playerContact = true;
					transform.GetComponent<SphereCollider>().enabled = false;
                    if (localplayer)
                    {

                        playercc.gravity = false;
                        playercc.jump = true;
                    }
				}
			}
		}

	}

	void OnTriggerEnter(Collider trigger)
	{
		// When the hook meets a trigger on the owner's object, reeling stops and the hook ends
		// within 0.1 seconds.
		if (trigger.gameObject.name == pName)
		{

			if (hooked == true)
			{
				Bullet_Lifetime = 0.1f;
				playerContact = false;
			}
		}
	}


	void Explode()
	{
        // Gravity is restored on whichever side lost it, and the owner's hooked flag is cleared in
        // both branches.
        if (localplayer)
        {

            playercc.gravity = true;
            stat.hooked = false;
		}
		if (hitplayerc != null)
		{
			hitplayerc.gravity = true;
			stat.hooked = false;
		}

        Destroy(gameObject);

	}

	void MoveTowardsTarget(Vector3 Target)
    {

		Vector3 direction = Target - Player.transform.position;
		dist = Vector3.Distance(Target, Player.transform.position);

		// At moveSpeed 50 the owner moves about 0.83 units per 1/60-second frame. From 30 units
		// away, ignoring obstacles, the 2-unit check in Update is met after roughly 34 frames.
		if (direction.magnitude > 0.01f)
		{
			Vector3 pull = direction.normalized * moveSpeed;
			_characterController.Move(pull * Time.deltaTime);
		}


		// An unchanged distance to the target is taken as no progress; after 0.15 seconds of it
		// in a row while grounded the hook releases.
		if (direction.magnitude == reelincheck)
        {
			stuck += 1f * Time.deltaTime;
			// The flags must equal Below exactly, so touching a wall at the same time prevents the
			// release.
			if (stuck >= 0.15f && _characterController.collisionFlags == CollisionFlags.Below)
            {
				// The hook is not destroyed here; the short remaining life lets Update call
				// Explode a few frames later.
				Bullet_Lifetime = 0.05f;
				playerContact = false;
                
            }
		}
		else
		{
			stuck = 0f;
		}

        reelincheck = direction.magnitude;

	}

    /// <summary>
    /// Pulls the hooked player toward the owner with the same stuck counter and reelincheck. A
    /// grounded stall drops only enemyContact, and the owner keeps reeling toward the last
    /// Targetpoint.
    /// </summary>
    void MoveTowardsTarget2(Vector3 Target)
    {

        Vector3 direction = Target - hitplayer.transform.position;

        if (direction.magnitude > 0.01f)
        {
            Vector3 pull = direction.normalized * moveSpeed;
            hitplayercc.Move(pull * Time.deltaTime);
        }

        if (direction.magnitude == reelincheck)
        {
            stuck += 1f * Time.deltaTime;
            if (stuck >= 0.15f && hitplayercc.collisionFlags == CollisionFlags.Below)
            {
                enemyContact = false;
                
            }
        }
        else
        {
            stuck = 0f;
        }

        reelincheck = direction.magnitude;

    }


}
