/*
 * Projectile that reacts to touching any trigger. It collects every collider within radius, asks
 * the root Player_Controller of each one tagged Enemy or MyPlayer to change gravity, shows the
 * flare and schedules its own destruction five seconds later.
 */
using UnityEngine;
using UnityEngine.Networking;

public class GravityMulti_Bullet : MonoBehaviour {

	public Transform MyPlayer;
	public float radius = 25f;
	public float fallheight;
	public Collider[] colliders;
	public string pName;
	public ParticleSystem Muzzleflare;

	// Use this for initialization
	void Start () {
		pName = GetComponent<BulletName> ().Name;
		transform.localRotation = Quaternion.identity;
	}

	void LateUpdate () {
		if (MyPlayer != null) {
			// After a hit on a MyPlayer object, the bullet keeps its x and z and follows that
			// player one unit above.
			transform.position = new Vector3(transform.position.x, MyPlayer.position.y + 1, transform.position.z);
		}
	}

	void OnTriggerEnter(Collider trigger){
		colliders = Physics.OverlapSphere(transform.position, radius);
		foreach(Collider proximitycolliders in colliders)
		{
			if (proximitycolliders.gameObject.tag == "Enemy" || proximitycolliders.gameObject.tag == "MyPlayer") {
				
				proximitycolliders.transform.root.GetComponent<Player_Controller> ().Cmdgravitymultiplier ();
				// This is set before the stun check below, so each stun in the same pass uses the
				// bullet's current height.
				fallheight = transform.position.y;

				if (proximitycolliders.gameObject.tag == "MyPlayer") {
					MyPlayer = proximitycolliders.gameObject.transform;
				}
					
				Muzzleflare.gameObject.SetActive (true);

				Invoke("Die", 5f);
			}
			// Enemies are also stunned unless their name matches the shooter's name or their root
			// is the local player.
			if (proximitycolliders.gameObject.name != pName) {
				if (proximitycolliders.gameObject.tag == "Enemy") {
					if (!proximitycolliders.transform.root.GetComponent<NetworkIdentity> ().isLocalPlayer) {
						proximitycolliders.transform.root.GetComponent<Player_Controller> ().Cmdstun (fallheight);
					}
				}
			}
		}
	}

	void Die(){
		Destroy (gameObject);
	}
}
