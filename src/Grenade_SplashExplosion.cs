/*
 * Deals splash damage when a qualifying collider enters the trigger: an Enemy, MyPlayer or Hornet
 * tag, or a name containing shield or Turret_core. It then sweeps a sphere of radius around
 * itself, damaging and knocking back each player root once and killing any turret core in range.
 * The attacker name is read in Start from the root's BulletName and passed to TakeDamage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


public class Grenade_SplashExplosion : MonoBehaviour
{

    public Collider[] colliders;
    public LayerMask enemyLayer;
    public float damage = 80;

    public float radius = 25;

    public string Username;
    /// <summary>
    /// Holds every player already hit for this object's lifetime, so later trigger entries skip
    /// them.
    /// </summary>
    HashSet<PlayerStats> damaged = new HashSet<PlayerStats>();

    // Use this for initialization
    void Start()
    {
        Username = this.transform.root.GetComponent<BulletName>().Name;

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Enemy" || other.gameObject.tag == "MyPlayer" || other.gameObject.tag == "Hornet" || other.name.Contains("shield") || other.name.Contains("Turret_core"))
        {
            if(other.gameObject.tag == "MyPlayer")
            {
                // The hit marker goes through the parent's BulletName shooter, not the root's.
                transform.parent.GetComponent<BulletName>().shootscript.hitmark();
            }


            // Damage only goes to Enemy or MyPlayer colliders, once for each player over the
            // blast, however many of its colliders are in range.
            colliders = Physics.OverlapSphere(transform.position, radius);

            foreach (Collider collide in colliders)
            {

                if (collide.gameObject.tag == "Enemy" || collide.gameObject.tag == "MyPlayer")
                {
                    PlayerStats p = collide.transform.root.GetComponent<PlayerStats>();
                    if (p != null && damaged.Add(p))
                    {
                            // damage is cast to int, so the default of 80 is dealt as 80.
                            p.TakeDamage((int)damage, Username, "Splash");

                            Vector3 dir = (collide.transform.root.position - transform.position);
                            // Knockback is a fixed 51, whatever damage is set to, pointed from the
                            // blast centre to the player's root.
                            p.AddImpact(dir, 51f);
                    }
                }

                // Turret cores are matched by name, not tag, and are not tracked in damaged, so
                // each trigger entry calls Die again on any core still in range.
                if (collide.name.Contains("Turret_core"))
                {
                    collide.GetComponentInChildren<Turret_Weak>().Die();
                }


            }
        }       else
        {
            return;
        }
    }
}
