/*
 * Push grenade projectile that waits startdelay seconds, then counts down Nade_Lifetime. It arms
 * its trigger below 0.1 seconds, or on its first collision, which also freezes its Rigidbody.
 * After the delay, a trigger hit with a player or enemy knocks that root away with pushforce. A
 * Bullet-tagged hit other than Sword or Damage freezes that root's Rigidbody. Either hit shows and
 * scales the effect and destroys the grenade half a second later.
 */
using UnityEngine;

public partial class Pushnade : MonoBehaviour
{
	public float Nade_Lifetime = 2.5f;
	public float pushforce = 100;
	public float radius = 10;
	public BoxCollider trigger;
	public Transform effect;
	public bool push;
	public bool start;
	public Collider[] colliders;
	public float startdelay= .5f;
	private Vector3 scalesize = new Vector3(30, 30, 30);
	void Start()
	{

	}

	void Update()
	{



		
		if(startdelay > 0)
		{
			startdelay -= 1 * Time.deltaTime;
			return;
		}
		if(push == true)
		{
			effect.localScale = Vector3.Lerp (transform.localScale , scalesize, 175f * Time.deltaTime);
		}
		if (Nade_Lifetime > -60)
		{
			Nade_Lifetime -= Time.deltaTime;
		}
		if (Nade_Lifetime < .1f && start == false)
		{
			
			start = true;
			trigger.enabled = true;
		}
		if (Nade_Lifetime < -60)
		{
			Invoke("die", .5f);
		}
	}
	void OnTriggerEnter(Collider collision)
	{
		if(startdelay > 0)
		{
			return;
		}
			if (collision.transform.tag == "MyPlayer" || collision.transform.tag == "Enemy")
			{
				Vector3 direction = (collision.transform.root.position - transform.position).normalized;
				// A target exactly at the grenade's position normalizes to zero, so it is pushed
				// straight up instead.
				if (direction == Vector3.zero)
				{
					direction = Vector3.up;
				}
				collision.transform.root.GetComponent<PlayerStats>().AddImpact(direction, pushforce);
               effect.gameObject.SetActive(true);
				push = true;
				Invoke("die", .5f);
			}
			
			if (collision.transform.tag == "Bullet" && collision.gameObject.name != "Sword" && collision.gameObject.name != "Damage")
			{
				Rigidbody nadephys = collision.transform.root.GetComponent<Rigidbody>();
				if (nadephys != null)
				{
					nadephys.isKinematic = true;
				}
				effect.gameObject.SetActive(true);
				push = true;
				Invoke("die", .5f);

			}	
	}
	void OnCollisionEnter(Collision col)
	{
		if(startdelay > 0 )
		{
			return;
		}
		GetComponent<Rigidbody>().isKinematic = true;
        start = true;
        trigger.enabled = true;
	}
	
	public void die()
	{
		Destroy(gameObject);
	}
}
