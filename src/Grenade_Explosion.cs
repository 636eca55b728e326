using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Direct-blast damage: when a player enters its trigger, it damages every PlayerStats root within
/// radius.
/// </summary>
public class Grenade_Explosion : MonoBehaviour
{
    public Collider[] colliders;
    public LayerMask enemyLayer;
    public float damage = 100;
    public float radius = 10;
    public string Username;
    HashSet<PlayerStats> damaged = new HashSet<PlayerStats>();


    // Use this for initialization
    void Start()
    {
        // The thrower's name comes from the BulletName on the root; it is used to credit the
        // damage.
        Username = this.transform.root.GetComponent<BulletName>().Name;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Enemy" || other.gameObject.tag == "MyPlayer")
        {
            if (other.gameObject.tag == "MyPlayer")
            {
                transform.parent.GetComponent<BulletName>().shootscript.hitmark();
            }



            // Each tagged collider entering the trigger runs a new overlap; a player it has
            // already hit is passed over, so one blast hits each player once.
            colliders = Physics.OverlapSphere(transform.position, radius);

            foreach (Collider collide in colliders)
            {
                PlayerStats p = collide.transform.root.GetComponent<PlayerStats>();
                if (p != null && damaged.Add(p))
                {
                    p.TakeDamage((int)damage, Username, gameObject.name);

                    Vector3 dir = (collide.transform.root.position - transform.position);
                    // Knockback is damage/3 clamped to 0 to 15; the default 100 damage gives 15.
                    float force = Mathf.Clamp(damage / 3f, 0, 15);
                    p.AddImpact(dir, force);


                }
            }
        }
    }

}
