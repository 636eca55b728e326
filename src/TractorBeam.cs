/*
 * While on, pulls a player who enters the beam trigger toward this object by moving their
 * CharacterController. It also marks their Status as slowed and turns off their controller's
 * gravity. The hold ends on any of these: the player exits, they get more than 5 units away, the
 * halved offset exceeds 2, or on becomes false. Ending the hold restores slowed and gravity and
 * stops the audio, and Exit also switches the beam off. The first player hooked stays cached in
 * hitplayer, so a later player entering re-flags that first player's Status. The file also defines
 * transform-point helpers that ignore scale.
 */
using UnityEngine;

public partial class TractorBeam : MonoBehaviour {

	public bool on;
	public Transform beam;
	public AudioClip hookimpact;
	public float moveSpeed = 2f;
	public bool hooked;
	public float dist;
	public Status stat;
	public bool enemyContact;

	private GameObject hitplayer;
	private CharacterController hitplayercc;
	private Player_Controller hitplayerc;
	private Vector3 Targetpoint2;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// hitplayer is kept after release, so while off this release block repeats every frame.
		if (!on)
		{
			beam.gameObject.SetActive(false);

			if (hitplayer != null)
			{
				stat = hitplayer.GetComponent<Status>();
				stat.slowed = false;
				enemyContact = false;
				hitplayerc.gravity = true;
				hooked = false;
				GetComponent<AudioSource>().Stop();
			} 

			return;
		}
		else
		{
			if (!beam.gameObject.activeSelf)
			{
				beam.gameObject.SetActive(true);
			}
		}

		if (enemyContact)
		{
			Targetpoint2 = transform.position;
			MoveTowardsTarget(Targetpoint2);
		}

		if (hitplayer != null)
		{
			dist = Vector3.Distance(transform.position, hitplayer.transform.position);

			// A player beyond 5 units is released even without an exit event.
			if (dist > 5f)
			{
				stat = hitplayer.GetComponent<Status>();
				stat.slowed = false;
				enemyContact = false;
				hitplayerc.gravity = true;
				hooked = false;
				GetComponent<AudioSource>().Stop();
			}
		}

	}

	private void OnTriggerEnter(Collider collision)
	{
		if (on == false) {
			return;
		}

		if (collision.gameObject.tag == "MyPlayer")
		{
			if (hitplayer == null)
			{
				hitplayer = collision.transform.root.gameObject;
				hitplayercc = collision.transform.root.gameObject.GetComponent<CharacterController>();
				hitplayerc = collision.transform.root.gameObject.GetComponent<Player_Controller>();
				stat = hitplayer.GetComponent<Status>();
			}
			
			stat.slowed = true;
			enemyContact = true;
			if (hitplayerc != null)
			{
				hitplayerc.gravity = false;
			}
			hooked = true;
			GetComponent<AudioSource>().PlayOneShot(hookimpact);
		}
	}

	private void OnTriggerExit(Collider collision)
	{
		if(collision.gameObject.tag == "MyPlayer" && hitplayer != null)
		{
			stat = hitplayer.GetComponent<Status>();
			stat.slowed = false;
			enemyContact = false;
			hitplayerc.gravity = true;
			hooked = false;
			GetComponent<AudioSource>().Stop();
		}
	}

	public void Exit()
	{
		if (hitplayer != null)
		{
			stat = hitplayer.GetComponent<Status>();
			stat.slowed = false;
			enemyContact = false;
			hitplayerc.gravity = true;
		}

		hooked = false;
		GetComponent<AudioSource>().Stop();
		on = false;
	}

	void MoveTowardsTarget(Vector3 Target)
	{
		if (!enemyContact)
		{
			return;
		}

		// Halving both points halves the offset: a player 3 units away gives 1.5, under the limit
		// of 2, so Exit fires only past 4 units.
		Vector3 deltaPoint = Target / 2 - hitplayer.transform.position / 2;

		if (deltaPoint.magnitude > 2f)
		{
			Exit();
		}

		// Moves at moveSpeed units per second, 2 * 0.02 s = 0.04 units per frame, and stops once
		// within 0.04 real units.
		if (deltaPoint.magnitude > 0.02f)
		{
			deltaPoint = deltaPoint.normalized * moveSpeed;
			hitplayercc.Move(deltaPoint * Time.deltaTime);
		}
	}

}

public static class TransformExtensions
{
	public static Vector3 TransformPointUnscaled(this Transform transform, Vector3 position)
	{
		// Unit scale means the point is rotated and offset but not scaled: local (1,0,0) on an
		// unrotated object at the origin with scale 2 stays (1,0,0), not (2,0,0).
		var localToWorldMatrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
		return localToWorldMatrix.MultiplyPoint3x4(position);
	}

	public static Vector3 InverseTransformPointUnscaled(this Transform transform, Vector3 position)
	{
		// Inverting the same unit-scale matrix undoes TransformPointUnscaled for the same
		// transform.
		var worldToLocalMatrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
		return worldToLocalMatrix.MultiplyPoint3x4(position);
	}
}
